using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.ResultSummary
{
    /// <summary>
    /// Asks how to save a grid: which columns, with or without headers, and the delimiter
    /// ("&lt;auto&gt;" is the readable layout, else comma, tab or semicolon).
    /// </summary>
    public class SaveForm : Form
    {
        CheckedListBox columnsList = new CheckedListBox();
        CheckBox headersCheckBox = new CheckBox();
        ComboBox delimiterComboBox = new ComboBox();
        DataGridView dgv;

        public SaveForm(DataGridView dgv, bool includeHeaders)
        {
            this.dgv = dgv;
            Text = "Save";
            Font = new Font("Calibri", 11F);
            Size = new Size(360, 420);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;

            columnsList.Location = new Point(12, 12);
            columnsList.Size = new Size(320, 220);
            columnsList.CheckOnClick = true;
            foreach (DataGridViewColumn c in dgv.Columns)
                if (c.Visible) columnsList.Items.Add(c.HeaderText, true);
            headersCheckBox.Text = "Include headers";
            headersCheckBox.Checked = includeHeaders;
            headersCheckBox.Location = new Point(12, 242);
            headersCheckBox.AutoSize = true;
            delimiterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            delimiterComboBox.Items.AddRange(new object[] { "<auto>", ",", "<tab>", ";" });
            delimiterComboBox.SelectedIndex = 0;
            delimiterComboBox.Location = new Point(12, 272);
            Button ok = new Button();
            ok.Text = "Save";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(156, 330);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(246, 330);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { columnsList, headersCheckBox, delimiterComboBox, ok, cancel });
        }

        /// <summary>The header texts of the columns left unticked.</summary>
        public List<string> GetExcludedColumns()
        {
            List<string> excluded = new List<string>();
            for (int i = 0; i < columnsList.Items.Count; i++)
                if (!columnsList.GetItemChecked(i)) excluded.Add((string)columnsList.Items[i]);
            return excluded;
        }

        public bool IncludeHeaders()
        {
            return headersCheckBox.Checked;
        }

        public string GetDelimiter()
        {
            string d = (string)delimiterComboBox.SelectedItem;
            return d == "<tab>" ? "\t" : d;
        }
    }
}
