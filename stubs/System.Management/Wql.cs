// Stand-in for WMI (System.Management): the WQL the collectors send -- SELECT columns or * FROM a class, with a
// WHERE of =, <>, !=, <, >, <=, >=, LIKE, IS [NOT] NULL, AND, OR, NOT and parentheses -- run over the instances
// of the host-description file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
    internal class Wql
    {
        public string ClassName;
        public List<string> Columns; // null for *
        List<string> tokens = new List<string>();
        int pos;
        int whereStart = -1;

        public Wql(string query)
        {
            Tokenize(query ?? "");
            Expect("SELECT");
            if (Peek() == "*") { pos++; }
            else
            {
                Columns = new List<string>();
                do { Columns.Add(Next()); } while (Accept(","));
            }
            Expect("FROM");
            ClassName = Next();
            if (Accept("WHERE")) whereStart = pos;
            else if (Peek() != null) throw new ManagementException("Invalid query ");
        }

        /// <summary>Whether an instance (property name -> value, names case-insensitive) meets the WHERE clause.</summary>
        public bool Matches(Func<string, object> property)
        {
            if (whereStart < 0) return true;
            pos = whereStart;
            bool result = Or(property);
            if (Peek() != null) throw new ManagementException("Invalid query ");
            return result;
        }

        bool Or(Func<string, object> p)
        {
            bool r = And(p);
            while (Accept("OR")) r |= And(p);
            return r;
        }

        bool And(Func<string, object> p)
        {
            bool r = Not(p);
            while (Accept("AND")) r &= Not(p);
            return r;
        }

        bool Not(Func<string, object> p)
        {
            if (Accept("NOT")) return !Not(p);
            if (Accept("("))
            {
                bool r = Or(p);
                Expect(")");
                return r;
            }
            string name = Next();
            object value = p(name);
            if (Accept("IS"))
            {
                bool not = Accept("NOT");
                Expect("NULL");
                return (value == null) != not;
            }
            bool notLike = Accept("NOT");
            if (notLike || Accept("LIKE"))
            {
                if (notLike) Expect("LIKE");
                string pattern = Literal(Next()) as string ?? "";
                return value != null && Like(Convert.ToString(value, CultureInfo.InvariantCulture), pattern) != notLike;
            }
            string op = Next();
            object literal = Literal(Next());
            if (value == null || literal == null) return false;
            int c = Compare(value, literal);
            switch (op)
            {
                case "=": return c == 0;
                case "<>": case "!=": return c != 0;
                case "<": return c < 0;
                case ">": return c > 0;
                case "<=": return c <= 0;
                case ">=": return c >= 0;
            }
            throw new ManagementException("Invalid query ");
        }

        /// <summary>Compares a property value with a literal: as numbers or booleans where both are, else as text, ignoring case.</summary>
        public static int Compare(object value, object literal)
        {
            if (value is bool || literal is bool)
            {
                bool a, b;
                if (bool.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), out a) && bool.TryParse(Convert.ToString(literal, CultureInfo.InvariantCulture), out b))
                    return a.CompareTo(b);
            }
            double x, y;
            string sv = Convert.ToString(value, CultureInfo.InvariantCulture), sl = Convert.ToString(literal, CultureInfo.InvariantCulture);
            if (!(value is string && literal is string) && double.TryParse(sv, NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && double.TryParse(sl, NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return x.CompareTo(y);
            return string.Compare(sv, sl, StringComparison.OrdinalIgnoreCase);
        }

        static bool Like(string value, string pattern)
        {
            StringBuilder re = new StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char ch = pattern[i];
                if (ch == '%') re.Append(".*");
                else if (ch == '_') re.Append('.');
                else if (ch == '[')
                {
                    int end = pattern.IndexOf(']', i + 1);
                    if (end < 0) { re.Append("\\["); continue; }
                    string set = pattern.Substring(i + 1, end - i - 1);
                    re.Append('[').Append(set.StartsWith("^") ? "^" + Regex.Escape(set.Substring(1)) : Regex.Escape(set)).Append(']');
                    i = end;
                }
                else re.Append(Regex.Escape(ch.ToString()));
            }
            return Regex.IsMatch(value, re.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        static object Literal(string token)
        {
            if (token == null) throw new ManagementException("Invalid query ");
            if (token.Length > 0 && (token[0] == '\'' || token[0] == '"')) return token.Substring(1);
            if (string.Equals(token, "TRUE", StringComparison.OrdinalIgnoreCase)) return true;
            if (string.Equals(token, "FALSE", StringComparison.OrdinalIgnoreCase)) return false;
            if (string.Equals(token, "NULL", StringComparison.OrdinalIgnoreCase)) return null;
            double d;
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            throw new ManagementException("Invalid query ");
        }

        // Tokens: words, operators, punctuation; a quoted string becomes its quote character followed by its text.
        void Tokenize(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '\'' || c == '"')
                {
                    StringBuilder sb = new StringBuilder().Append(c);
                    for (i++; i < s.Length && s[i] != c; i++)
                    {
                        if (s[i] == '\\' && i + 1 < s.Length) i++;
                        sb.Append(s[i]);
                    }
                    if (i >= s.Length) throw new ManagementException("Invalid query ");
                    i++;
                    tokens.Add(sb.ToString());
                }
                else if ("<>!=".IndexOf(c) >= 0)
                {
                    int n = i + 1 < s.Length && "<>=".IndexOf(s[i + 1]) >= 0 && c != '=' ? 2 : 1;
                    tokens.Add(s.Substring(i, n));
                    i += n;
                }
                else if ("(),*".IndexOf(c) >= 0) { tokens.Add(c.ToString()); i++; }
                else
                {
                    int start = i;
                    while (i < s.Length && !char.IsWhiteSpace(s[i]) && "'\"<>!=(),*".IndexOf(s[i]) < 0) i++;
                    tokens.Add(s.Substring(start, i - start));
                }
            }
        }

        string Peek() { return pos < tokens.Count ? tokens[pos] : null; }

        string Next()
        {
            if (pos >= tokens.Count) throw new ManagementException("Invalid query ");
            return tokens[pos++];
        }

        bool Accept(string word)
        {
            if (pos < tokens.Count && string.Equals(tokens[pos], word, StringComparison.OrdinalIgnoreCase)) { pos++; return true; }
            return false;
        }

        void Expect(string word)
        {
            if (!Accept(word)) throw new ManagementException("Invalid query ");
        }
    }
}
