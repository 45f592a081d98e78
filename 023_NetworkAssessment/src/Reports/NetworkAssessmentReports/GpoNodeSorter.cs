namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	#region Using Statements
	using System.Collections;
	using System.Windows.Forms;
	#endregion

	/// <summary>
	/// The node sorter.
	/// </summary>
	public class GpoNodeSorter : IComparer
	{
		/// <summary>
		/// The compare.
		/// </summary>
		/// <param name="x">
		/// The x.
		/// </param>
		/// <param name="y">
		/// The y.
		/// </param>
		/// <returns>
		/// The <see cref="int"/>.
		/// </returns>
		public int Compare(object x, object y)
		{
			// Both arguments must be TreeNode instances, because the node counts below are read
			// without a null check.
			var tx = x as TreeNode;
			var ty = y as TreeNode;

			if (tx.Nodes.Count == 0 && ty.Nodes.Count > 0)
			{
				return 0;
			}

			// A node with children ranks after a node without children.
			if (tx.Nodes.Count > 0 && ty.Nodes.Count == 0)
			{
				return 1;
			}

			if (tx.Name == null || ty.Name == null)
			{
				return 0;
			}

			// Orders by the displayed Text, not by Name, using a culture-sensitive comparison.
			var compare = string.Compare(tx.Text.ToString(), ty.Text.ToString());
			return compare;
		}
	}
}
