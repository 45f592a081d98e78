// Stand-in for the PowerShell host (System.Management.Automation): the PowerShell that 008 sends, run in-process --
// a param() block bound to the arguments; statements separated by ';' or lines; $var = ...; if (...) { } else { };
// pipelines of commands with -Name value, -Switch and -Switch:value parameters; values that are quoted strings,
// barewords, numbers, $variables and (pipelines) with .Member after them, @{hashtables}, {script blocks} and comma
// lists. Commands: Out-Null, Select-Object (-First, properties, * and @{Name=;Expression={}}), Import-Module, and the
// connection and Exchange cmdlets of Organisation.cs; any other is not recognized.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management.Automation.Runspaces;
using System.Text;

namespace System.Management.Automation
{
    /// <summary>A command as called: its name, named and positional arguments.</summary>
    internal class Call
    {
        public string Name;
        public Dictionary<string, object> Named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public List<object> Positional = new List<object>();
        public PSDataCollection<ErrorRecord> Errors;

        public object Arg(string name, int position = -1)
        {
            object v;
            if (Named.TryGetValue(name, out v)) return v;
            return position >= 0 && position < Positional.Count ? Positional[position] : null;
        }

        public string Text(string name, int position = -1)
        {
            object v = Arg(name, position);
            return v == null ? null : v.ToString();
        }

        /// <summary>The command's error: it stops the script under -ErrorAction Stop, else it is recorded.</summary>
        public List<object> Fail(string message)
        {
            if (string.Equals(Text("ErrorAction"), "Stop", StringComparison.OrdinalIgnoreCase)) throw new RuntimeException(message);
            Errors.Add(new ErrorRecord(message));
            return new List<object>();
        }
    }

    internal class Script
    {
        enum Kind { Word, String, Number, Variable, Parameter, Punct, End }

        class Token
        {
            public Kind Kind;
            public string Text;
            public bool Colon;  // -Name:value
            public bool Spaced; // whitespace before it
        }

        class Block
        {
            public List<Token> Tokens;
        }

        static readonly Token EndToken = new Token { Kind = Kind.End, Text = "" };

        List<Token> tokens;
        int pos;
        Runspace runspace;
        PSDataCollection<ErrorRecord> errors;

        public Script(string text, Runspace runspace, PSDataCollection<ErrorRecord> errors) : this(Tokenize(text), runspace, errors) { }

        Script(List<Token> tokens, Runspace runspace, PSDataCollection<ErrorRecord> errors)
        {
            this.tokens = tokens;
            this.runspace = runspace;
            this.errors = errors;
        }

        /// <summary>Runs the script with these arguments; returns its output.</summary>
        public List<object> Run(List<object> args)
        {
            if (IsWord("param"))
            {
                pos++;
                Expect("(");
                for (int i = 0; !Accept(")"); i++)
                {
                    Token v = Next();
                    if (v.Kind != Kind.Variable) throw Unexpected(v);
                    runspace.Variables[v.Text] = i < args.Count ? args[i] : null;
                    Accept(",");
                }
            }
            List<object> output = new List<object>();
            while (pos < tokens.Count)
            {
                if (!Accept(";")) output.AddRange(Statement());
            }
            return output;
        }

        List<object> Statement()
        {
            if (Peek().Kind == Kind.Variable && pos + 1 < tokens.Count && tokens[pos + 1].Kind == Kind.Punct && tokens[pos + 1].Text == "=")
            {
                string name = Next().Text;
                pos++;
                runspace.Variables[name] = Unwrap(Statement());
                return new List<object>();
            }
            if (IsWord("if"))
            {
                pos++;
                Expect("(");
                bool condition = IsTrue(Unwrap(Pipeline()));
                Expect(")");
                Block then = ReadBlock(), otherwise = null;
                if (IsWord("else"))
                {
                    pos++;
                    otherwise = ReadBlock();
                }
                Block taken = condition ? then : otherwise;
                return taken == null ? new List<object>() : new Script(taken.Tokens, runspace, errors).Run(new List<object>());
            }
            return Pipeline();
        }

        List<object> Pipeline()
        {
            List<object> items = Peek().Kind == Kind.Word ? Command(new List<object>()) : Enumerate(Value());
            while (Accept("|")) items = Command(items);
            return items;
        }

        bool AtCommandEnd()
        {
            Token t = Peek();
            return t.Kind == Kind.End || (t.Kind == Kind.Punct && (t.Text == ";" || t.Text == "|" || t.Text == ")"));
        }

        List<object> Command(List<object> input)
        {
            Token name = Next();
            if (name.Kind != Kind.Word) throw Unexpected(name);
            Call call = new Call { Name = name.Text, Errors = errors };
            while (!AtCommandEnd())
            {
                Token t = Peek();
                if (t.Kind != Kind.Parameter)
                {
                    call.Positional.Add(Value());
                    continue;
                }
                pos++;
                call.Named[t.Text] = t.Colon || !(AtCommandEnd() || Peek().Kind == Kind.Parameter) ? Value() : true;
            }

            switch (call.Name.ToLowerInvariant())
            {
                case "out-null":
                    return new List<object>();
                case "select-object":
                    return SelectObject(call, input);
                case "import-module":
                    if (!string.Equals(call.Text("Name", 0), "ExchangeOnlineManagement", StringComparison.OrdinalIgnoreCase))
                        return call.Fail("The specified module '" + call.Text("Name", 0) + "' was not loaded because no valid module file was found in any module directory.");
                    return new List<object>();
            }
            return Organisation.Invoke(call, runspace) ?? call.Fail("The term '" + call.Name + "' is not recognized as the name of a cmdlet, function, " +
                "script file, or operable program. Check the spelling of the name, or if a path was included, verify that the path is correct and try again.");
        }

        List<object> SelectObject(Call call, List<object> input)
        {
            List<object> items = input;
            object first = call.Arg("First");
            if (first != null) items = items.GetRange(0, Math.Min(items.Count, Convert.ToInt32(first)));
            object property = call.Arg("Property", 0);
            if (property == null) return items;
            List<object> rows = new List<object>();
            foreach (object item in items)
            {
                PSObject row = new PSObject();
                foreach (object p in Enumerate(property))
                {
                    Dictionary<string, object> calculated = p as Dictionary<string, object>;
                    if (calculated != null)
                    {
                        object name, expression;
                        calculated.TryGetValue("Name", out name);
                        calculated.TryGetValue("Expression", out expression);
                        Block block = expression as Block;
                        row.Add(name.ToString(), block != null ? Unwrap(RunBlock(block, item)) : Member(item, expression.ToString()));
                    }
                    else if (p.ToString() == "*")
                    {
                        PSObject o = item as PSObject;
                        if (o != null)
                            foreach (PSPropertyInfo pi in o.Properties) row.Add(pi.Name, pi.Value);
                    }
                    else row.Add(p.ToString(), Member(item, p.ToString()));
                }
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>Runs a script block with $_ set to the item.</summary>
        List<object> RunBlock(Block block, object item)
        {
            object saved = Variable("_");
            runspace.Variables["_"] = item;
            try { return new Script(block.Tokens, runspace, errors).Run(new List<object>()); }
            finally { runspace.Variables["_"] = saved; }
        }

        object Value()
        {
            object v = Primary();
            if (!IsPunct(",")) return v;
            List<object> list = new List<object> { v };
            while (Accept(",")) list.Add(Primary());
            return list.ToArray();
        }

        object Primary()
        {
            Token t = Next();
            object v;
            if (t.Kind == Kind.String || t.Kind == Kind.Word) return t.Text;
            if (t.Kind == Kind.Number) return int.Parse(t.Text);
            if (t.Kind == Kind.Variable) v = Variable(t.Text);
            else if (t.Kind == Kind.Punct && t.Text == "(")
            {
                v = Unwrap(Pipeline());
                Expect(")");
            }
            else if (t.Kind == Kind.Punct && t.Text == "{")
            {
                pos--;
                return ReadBlock();
            }
            else if (t.Kind == Kind.Punct && t.Text == "@{") return Hashtable();
            else throw Unexpected(t);
            while (IsPunct(".") && !Peek().Spaced)
            {
                pos++;
                v = Member(v, Next().Text);
            }
            return v;
        }

        Dictionary<string, object> Hashtable()
        {
            Dictionary<string, object> h = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            while (!Accept("}"))
            {
                if (Accept(";")) continue;
                string key = Next().Text;
                Expect("=");
                h[key] = Value();
            }
            return h;
        }

        /// <summary>{ ... } as a block of its tokens, to be run later.</summary>
        Block ReadBlock()
        {
            Expect("{");
            int start = pos, depth = 1;
            for (; pos < tokens.Count; pos++)
            {
                Token t = tokens[pos];
                if (t.Kind != Kind.Punct) continue;
                if (t.Text == "{" || t.Text == "@{") depth++;
                else if (t.Text == "}" && --depth == 0) break;
            }
            if (depth != 0) throw new RuntimeException("Missing closing '}' in statement block.");
            Block block = new Block { Tokens = tokens.GetRange(start, pos - start) };
            pos++;
            return block;
        }

        object Variable(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "true": return true;
                case "false": return false;
                case "null": return null;
                case "pid": return Process.GetCurrentProcess().Id;
            }
            object v;
            return runspace.Variables.TryGetValue(name, out v) ? v : null;
        }

        /// <summary>A property of an object.</summary>
        static object Member(object v, string name)
        {
            PSObject o = v as PSObject;
            if (o == null) return null;
            PSPropertyInfo p = o.Properties[name];
            return p == null ? null : p.Value;
        }

        static List<object> Enumerate(object v)
        {
            return v is object[] ? new List<object>((object[])v) : new List<object> { v };
        }

        static object Unwrap(List<object> items)
        {
            return items.Count == 0 ? null : items.Count == 1 ? items[0] : items.ToArray();
        }

        internal static bool IsTrue(object v)
        {
            if (v == null) return false;
            if (v is bool) return (bool)v;
            if (v is string) return ((string)v).Length > 0;
            if (v is int) return (int)v != 0;
            return true;
        }

        Token Peek() { return pos < tokens.Count ? tokens[pos] : EndToken; }

        Token Next()
        {
            if (pos >= tokens.Count) throw new RuntimeException("Unexpected end of the script.");
            return tokens[pos++];
        }

        bool IsPunct(string text) { return Peek().Kind == Kind.Punct && Peek().Text == text; }

        bool IsWord(string text) { return Peek().Kind == Kind.Word && string.Equals(Peek().Text, text, StringComparison.OrdinalIgnoreCase); }

        bool Accept(string text)
        {
            if (!IsPunct(text)) return false;
            pos++;
            return true;
        }

        void Expect(string text)
        {
            if (!Accept(text)) throw Unexpected(Peek());
        }

        static Exception Unexpected(Token t)
        {
            return new RuntimeException(t.Kind == Kind.End ? "Unexpected end of the script." : "Unexpected token '" + t.Text + "' in expression or statement.");
        }

        static List<Token> Tokenize(string s)
        {
            List<Token> list = new List<Token>();
            bool spaced = true;
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c) && c != '\n')
                {
                    i++;
                    spaced = true;
                    continue;
                }
                Token prev = list.Count > 0 ? list[list.Count - 1] : null;
                Token t = new Token { Kind = Kind.Punct, Spaced = spaced };
                spaced = false;
                if (c == '\'' || c == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    for (i++; i < s.Length && !(s[i] == c && (i + 1 >= s.Length || s[i + 1] != c)); i++)
                    {
                        if (s[i] == c) i++;
                        sb.Append(s[i]);
                    }
                    if (i >= s.Length) throw new RuntimeException("The string is missing the terminator: " + c + ".");
                    i++;
                    t.Kind = Kind.String;
                    t.Text = sb.ToString();
                }
                else if (c == '$')
                {
                    int start = ++i;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
                    t.Kind = Kind.Variable;
                    t.Text = s.Substring(start, i - start);
                }
                else if (c == '@' && i + 1 < s.Length && s[i + 1] == '{')
                {
                    t.Text = "@{";
                    i += 2;
                }
                else if (c == '\n' || "(){};|,=".IndexOf(c) >= 0 || (c == '.' && !t.Spaced && prev != null && (prev.Kind == Kind.Variable || prev.Text == ")")))
                {
                    t.Text = c == '\n' ? ";" : c.ToString();
                    i++;
                }
                else if (c == '-' && i + 1 < s.Length && char.IsLetter(s[i + 1]))
                {
                    int start = ++i;
                    while (i < s.Length && char.IsLetterOrDigit(s[i])) i++;
                    t.Kind = Kind.Parameter;
                    t.Text = s.Substring(start, i - start);
                    if (i < s.Length && s[i] == ':')
                    {
                        t.Colon = true;
                        i++;
                    }
                }
                else
                {
                    // A bareword; after '.', a member name.
                    bool member = prev != null && prev.Kind == Kind.Punct && prev.Text == ".";
                    int start = i;
                    while (i < s.Length && !char.IsWhiteSpace(s[i]) && "(){};|,='\"".IndexOf(s[i]) < 0 && !(member && s[i] == '.')) i++;
                    t.Text = s.Substring(start, i - start);
                    int n;
                    t.Kind = int.TryParse(t.Text, out n) ? Kind.Number : Kind.Word;
                }
                list.Add(t);
            }
            return list;
        }
    }
}
