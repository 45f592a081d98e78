/*
 * Holds one system slot's name, slot, status and usage, and is matched by Name alone.
 */
namespace NetworkAssessment {
	public class SystemSlot: Diffable {
		/// <summary>
		/// Fields start empty, so getters return an empty string rather than null until they are
		/// set.
		/// </summary>
		private string name = string.Empty;
		private string slot = string.Empty;
		private string status = string.Empty;
		private string usage = string.Empty;

		public string Name { get { return name; } set { name = value; } }
		public string Slot { get { return slot; } set { slot = value; } }
		public string Status { get { return status; } set { status = value; } }
		public string Usage { get { return usage; } set { usage = value; } }

		public override string[] GetMatchProperties() {
			string[] properties = { "Name"};
			return properties;
		}
	}
}
