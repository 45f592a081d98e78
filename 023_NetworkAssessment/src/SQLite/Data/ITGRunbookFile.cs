namespace NetworkAssessment.SQLite.Data
{
	/// <summary>
	/// Represents a runbook file found on a computer
	/// </summary>
    public class ITGRunbookFile
    {
		/// <summary>
		/// Represents the short computer name
		/// </summary>
        public string ComputerName { get; set; }
		/// <summary>
		/// Represents the computer.Id for the matching id
		/// </summary>
        public int ComputerId { get; set; }
        /// <summary>
        /// The path of the runbook file found on that computer.
        /// </summary>
        public string File { get; set; }

		/// <summary>
		/// Default constructor
		/// </summary>
		public ITGRunbookFile()
		{
		}
    }
}
