/*
 * Plain data holders: one access-control entry as three strings, and a file name with an existence
 * flag and its list of entries.
 */
using System.Collections.Generic;

namespace SecurityDetective
{
	public class FileAce
	{
		public string type = "";
		public string rights = "";
		public string identity = "";
		public FileAce() {}
	}

	internal class FileSecuritySettings
	{
		public string filename = "";
		public bool fileExists = false;
		public List<FileAce> aceList = new List<FileAce>();
	}
}
