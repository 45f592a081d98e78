/*
 * Extends the command-line arguments through the parser's stdin helper, then hands them and the
 * running executable's folder to DataCollection.Run.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NetworkDetective;


namespace NetworkDetectiveDataCollector {
	class Program {

		static void Main(string[] args) {
			args = Utility.CmdlineArgs.CmdlineArgParser.StdinAppendToArgs(args);
			List<string> argsWithPath = new List<string>(args);
			string strPath = Path.GetDirectoryName(Application.ExecutablePath);
			DataCollection.Run(argsWithPath, strPath, false);
		}
	}
}
