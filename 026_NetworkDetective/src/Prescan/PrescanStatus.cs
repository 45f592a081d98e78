/*
 * Tracks three prescan status strings, reports whether they differ from an earlier snapshot,
 * copies a snapshot's values in, and formats log lines.
 */
using System;
using System.Collections.Generic;

namespace NetworkDetective.Prescan
{
	public class PrescanStatus
	{
		public string ActiveDirectory = "";
		public string Internet = "";
		public string RemoteAccess = "";

		public void Reset()
		{
			ActiveDirectory = "";
			Internet = "";
			RemoteAccess = "";
		}

		/// <summary>
		/// Comparisons ignore case, so "Up" against "UP" counts as unchanged; any exception, such
		/// as a null prevStatus, is swallowed and the method returns false.
		/// </summary>
		public bool StatusChanged(PrescanStatus prevStatus)
		{
			try
			{
				if (String.Compare(this.ActiveDirectory, prevStatus.ActiveDirectory, true) != 0)
				{
					return true;
				}

				if (String.Compare(this.Internet, prevStatus.Internet, true) != 0)
				{
					return true;
				}

				if (String.Compare(this.RemoteAccess, prevStatus.RemoteAccess, true) != 0)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
			}

			return false;
		}

		/// <summary>
		/// A null status throws on the first copy, which is caught, leaving all three fields
		/// unchanged.
		/// </summary>
		public void UpdateStatus(PrescanStatus status)
		{
			try
			{
				ActiveDirectory = status.ActiveDirectory;
				this.Internet = status.Internet;
				this.RemoteAccess = status.RemoteAccess;
			}
			catch (Exception ex)
			{
			}
		}

		public List<string> GetLogLines()
		{
			List<string> logLines = new List<string>();
			logLines.Add("Active Directory: " + this.ActiveDirectory);
			logLines.Add("RemoteAccess: " + this.RemoteAccess);
			return logLines;
		}
	} // end class
} // end namespace
