/*
 * Entry point that passes the command-line arguments and the executable's folder to
 * DataCollection.Run, printing any exception to the console.
 */
using SecurityDetective;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SecurityDetectiveDataCollector
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                List<string> _args = new List<string>(args);
                // The folder comes from the executable's path rather than the current working
                // directory.
                string dataPath = Path.GetDirectoryName(Application.ExecutablePath);
                DataCollection.Run(_args, dataPath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
    }

}
