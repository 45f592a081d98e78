/*
 * Dialog that shows only the red labels for the collections flagged with no computers, stacks them
 * from the top and sizes itself to fit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataCollector
{
    public partial class ValidationErrorForm : Form
    {
        public ValidationErrorForm(MainForm mf, bool ndcError, bool ldcError, bool sdcError)
        {
            InitializeComponent();
            this.Icon = mf.Icon;
            const int errorLabelIncrement = 23;
            // Running y offset where each shown label takes the next slot. With only ldc and sdc
            // flagged, they land at 32 and 55, and the bottom label lands at 78.
            int errorCount = 32;
            if (ndcError)
            {
                ndcErrorLabel.Location = new Point(12, errorCount);
                ndcErrorLabel.Visible = true;
                errorCount += errorLabelIncrement;
            }
            if (ldcError)
            {
                ldcErrorLabel.Location = new Point(12, errorCount);
                ldcErrorLabel.Visible = true;
                errorCount += errorLabelIncrement;
            }
            if (sdcError)
            {
                sdcErrorLabel.Location = new Point(12, errorCount);
                sdcErrorLabel.Visible = true;
                errorCount += errorLabelIncrement;
            }

            bottomLabel.Location = new Point(12, errorCount);
            // Leaves room for the bottom-anchored OK button, so the height in that example is 78 +
            // 95 = 173.
            errorCount += 95;
            this.Size = new Size(this.Size.Width, errorCount);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
