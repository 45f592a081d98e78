/*
 * Appends command-line text piped on standard input to a program's argument array. The text is
 * split with the shell's own argument rules through CommandLineToArgvW. StdinAppendToArgs reads
 * stdin only when input is redirected and MyUtility.ArgHave does not report SILENT. It hands the
 * trimmed text to CmdlineStrToArgs and adds the pieces after the existing arguments. Any exception
 * leaves the original array untouched.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Utility.CmdlineArgs
{
    public static class CmdlineArgParser
    {
        public static readonly string SILENT = "-silent";

        public static string[] StdinAppendToArgs(string[] args)
        {
            // Only redirected input is read, so an interactive console never blocks here waiting
            // for typed text.
            if (!MyUtility.ArgHave(args, SILENT) && Console.IsInputRedirected)
            {
                // Check for stdin
                try
                {
                    using (var stdin = new System.IO.StreamReader(Console.OpenStandardInput(), Console.InputEncoding))
                    {
                        List<string> newargs = new List<string>(args);
                        string stdinput = stdin.ReadToEnd().Trim();
                        // For example, piped text a "b c" splits into two arguments, a and b c,
                        // which land after the existing ones.
                        string[] cmdlineargs = CmdlineStrToArgs(stdinput);
                        newargs.AddRange(cmdlineargs);
                        args = newargs.ToArray();
                    }
                }
                catch
                { }
            }

            return args;
        }

        public static string[] CmdlineStrToArgs(string cmdlineStr)
        {
            int numargs;
            // The API returns one LocalAlloc'd block holding numargs pointers to wide strings.
            IntPtr argvPtr = CommandLineToArgvW(cmdlineStr, out numargs);
            if (argvPtr == IntPtr.Zero)
            {
                // Win32Exception with no arguments picks up the last Win32 error, which
                // SetLastError = true keeps for the marshaller.
                throw new ArgumentException("CmdlineStrToArgs failed.", new Win32Exception());
            }
            try
            {
                var argv = new string[numargs];
                for (int i = 0; i < numargs; i++)
                {
                    // Each pointer sits at offset i * IntPtr.Size, so the read works in both 32-
                    // and 64-bit processes.
                    argv[i] = Marshal.PtrToStringUni(Marshal.ReadIntPtr(argvPtr, i * IntPtr.Size));
                }
                return argv;
            }
            finally
            {
                // The strings are already copied into managed memory, so the block is freed even
                // if a copy throws.
                LocalFree(argvPtr);
            }
        }

        [DllImport("shell32.dll", SetLastError = true)]
        private static extern IntPtr CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string lpCmdLine, out int pNumArgs);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr hMem);
    }
}
