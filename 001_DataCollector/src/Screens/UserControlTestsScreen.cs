/*
 * Lets the user switch six URL categories on or off and edit a grid of custom URLs, each with a
 * category. AddFlags turns the screen's state into command-line style flags, and LoadSettings
 * turns such flags back into the screen's state. ImportUrls and ExportUrls read and write the grid
 * as text lines of the form url|CODE. categoryMap and categoryMapReverse translate between the
 * category names shown in the grid's combo column and the two-letter codes used in flags and
 * files, so their keys must match those combo items exactly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace DataCollector.Screens
{
	public partial class UserControlTestsScreen : UserControl
	{
        /// <summary>
        /// Filled by ValidateControls with entries of the form url|category, where category is the
        /// display name rather than the code, and duplicates are left out.
        /// </summary>
        public List<string> customUrlList = new List<string>();

        /// <summary>
        /// Maps a display name to its code for AddFlags and ExportUrls; a grid value that is not a
        /// key here makes the indexer throw KeyNotFoundException.
        /// </summary>
        public Dictionary<string,string> categoryMap = new Dictionary<string,string>();
        /// <summary>
        /// Maps a code back to its display name for LoadSettings, while GetCategory does the same
        /// lookup by scanning categoryMap.
        /// </summary>
        public Dictionary<string,string> categoryMapReverse = new Dictionary<string,string>();

        public UserControlTestsScreen(MainForm mainForm)
        {
            InitializeComponent();
            _mainForm = mainForm; // store a reference to the mainform

            BackColor = System.Drawing.SystemColors.Window;

            // At this point the only row is the grid's row for new entries, so it starts out
            // showing the first category, Entertainment.
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dgv.Rows[0].Cells["CategoryColumn"];
            cell.Value = cell.Items[0];

            categoryMap.Add("Entertainment","EN");
            categoryMap.Add("Pornography","PN");
            categoryMap.Add("Shareware","SW");
            categoryMap.Add("Social Media","SM");
            categoryMap.Add("Warez","WZ");
            categoryMap.Add("Web Mail","WM");

            categoryMapReverse.Add("EN", "Entertainment");
            categoryMapReverse.Add("PN", "Pornography");
            categoryMapReverse.Add("SW", "Shareware");
            categoryMapReverse.Add("SM", "Social Media");
            categoryMapReverse.Add("WZ", "Warez");
            categoryMapReverse.Add("WM", "Web Mail");
            
        }

        private void button1_Click(object sender, EventArgs e)
        {
            MessageBox.Show(""+dgv.Columns[1].Width);
        }
	
        private void dgv_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                // Rows.Add inserts rows above the new-entry row, so the last index is always that
                // row, and imported values keep their own category. Cast or index errors are
                // swallowed.
                int lastRow = dgv.Rows.Count - 1;
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dgv.Rows[lastRow].Cells["CategoryColumn"];
                cell.Value = cell.Items[0];
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the list from scratch on each call and always returns true. Rows with a null or
        /// blank URL are skipped, and URL and category are trimmed. For example, two rows " a.com "
        /// / Warez give the single entry a.com|Warez.
        /// </summary>
        public bool ValidateControls()
        {
            customUrlList.Clear();
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.Cells[0].Value == null) continue;
                string url = row.Cells[0].Value.ToString();
                url = url.Trim();
                if (url == "") continue;

                string category = row.Cells[1].Value.ToString();
                category = category.Trim();

                string urlEntry = url + "|" + category;
                if (!customUrlList.Contains(urlEntry))
                    customUrlList.Add(urlEntry);
            }

            return true;
        }

        /// <summary>
        /// Each unchecked box adds its matching skip flag. Custom rows are joined as ",url|CODE",
        /// and Substring(1) drops the leading comma. For example, rows a.com/Warez and b.com/Web
        /// Mail add "-customurls" followed by "a.com|WZ,b.com|WM". Unlike ValidateControls, URLs
        /// are not trimmed here.
        /// </summary>
        public void AddFlags(List<string> flags)
        {
            if (!entertainmentCheckBox.Checked) flags.Add("-skipentertainment");
            if (!socialMediaCheckBox.Checked) flags.Add("-skipsocialmedia");
            if (!pornographyCheckBox.Checked) flags.Add("-skipporn");
            if (!warezCheckBox.Checked) flags.Add("-skipwarez");
            if (!webMailCheckBox.Checked) flags.Add("-skipwebmail");
            if (!sharewareCheckBox.Checked) flags.Add("-skipshareware");

            string customUrlValue = "";
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // The new-entry row has a null URL, so it is skipped here.
                if (row.Cells[0].Value == null || row.Cells[1].Value == null) continue;

                string url = row.Cells[0].Value.ToString();
                string category = row.Cells[1].Value.ToString();
                customUrlValue += "," + url + "|" + categoryMap[category];
            }

            customUrlValue = customUrlValue.Trim();
            if(customUrlValue != "")
            {
                flags.Add("-customurls");
                flags.Add(customUrlValue.Substring(1));
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                // Commits the cell being edited, so a value still being typed counts in the check
                // below.
                dgv.EndEdit();
            }
            catch { }

            bool haveData = false;

            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.Cells[0].Value != null && row.Cells[1].Value != null)
                {
                    haveData = true;
                    break;
                }
            }

            // Export and Remove All are enabled only when at least one row has both cells filled.
            // Import is always available.
            if (haveData)
            {
                exportListToolStripMenuItem.Enabled = true;
                removeAllToolStripMenuItem.Enabled = true;
            }
            else
            {
                exportListToolStripMenuItem.Enabled = false;
                removeAllToolStripMenuItem.Enabled = false;
            }
        }

        private void importListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportUrls();
        }

    
        private void exportListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportUrls();
        }

        /// <summary>
        /// Each non-blank line is split on '|'. The part after the first '|' is a code that
        /// GetCategory turns into a name, and a missing or unknown code gives Entertainment. For
        /// example, "x.com|SM" adds x.com with Social Media, and "y.com" adds y.com with
        /// Entertainment. The catch on each line lets the rest of the file load when one line
        /// fails.
        /// </summary>
        private void ImportUrls()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.InitialDirectory = @"c:\";
            openFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string[] lines = File.ReadAllLines(openFileDialog.FileName);
                    foreach (string line in lines)
                    {
                        try
                        {
                            string sline = line.Trim();
                            if (sline.Length < 1) continue;

                            string[] parts = sline.Split('|');
                            string url = parts[0];
                            string cat = "Entertainment";
                            if (parts.Length > 1) cat = GetCategory(parts[1]);
                            dgv.Rows.Add(url, cat);
                        } catch {}
                    }
                } catch {}
            }           
        }

        /// <summary>
        /// Writes the same url|CODE lines that ImportUrls reads. A row whose category has no code
        /// is dropped by its own catch. Trim removes the trailing newline, and when no row has
        /// data, no file is created or overwritten.
        /// </summary>
        private void ExportUrls()
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = "urllist.txt";
                saveFileDialog.Filter = "txt Files (*.txt)|*.txt";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;

                if (saveFileDialog.ShowDialog() != DialogResult.OK) return;
                string fileName = saveFileDialog.FileName;
                string data = "";
                foreach(DataGridViewRow row in dgv.Rows)
                {
                    try
                    {
                        if (row.Cells[0].Value == null || row.Cells[1].Value == null) continue;
                        string url = row.Cells[0].Value.ToString();
                        string cat = row.Cells[1].Value.ToString();
                        data += url + "|" + categoryMap[cat] + Environment.NewLine;
                    } catch {}
                }

                data = data.Trim();
                if (data != "")
                {
                    FileInfo finfo = new FileInfo(fileName);
                    StreamWriter swriter = finfo.CreateText();
                    swriter.Write(data);
                    swriter.Close();
                }

            } catch {}
        }

        /// <summary>
        /// Returns the display name for a code by scanning categoryMap's values, falling back to
        /// Entertainment.
        /// </summary>
        private string GetCategory(string cat)
        {
            foreach (KeyValuePair<string, string> de in categoryMap)
            {
                if (cat == de.Value) return de.Key;
            }
            return "Entertainment";
        }

        private void removeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dgv.Rows.Clear();
        }

        /// <summary>
        /// Attaching any handler stops the grid from showing its default error dialog, for example
        /// for a combo value not in the column's Items.
        /// </summary>
        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Does the reverse of AddFlags. The grid is cleared first, and each box ends up checked
        /// unless its skip flag is present. The custom value is split on ',' and then on '|'.
        /// Entries that do not have exactly two parts are ignored, and an unknown code is shown as
        /// Entertainment. The catch leaves any rows added before a failure in place.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            dgv.Rows.Clear();
            try
            {
                if (!MainForm.HaveFlag(flags, "-skipentertainment")) entertainmentCheckBox.Checked = true;
                else entertainmentCheckBox.Checked = false;

                if (!MainForm.HaveFlag(flags, "-skipsocialmedia")) socialMediaCheckBox.Checked = true;
                else socialMediaCheckBox.Checked = false;

                if (!MainForm.HaveFlag(flags, "-skipporn")) pornographyCheckBox.Checked = true;
                else pornographyCheckBox.Checked = false;

                if (!MainForm.HaveFlag(flags, "-skipwarez")) warezCheckBox.Checked = true;
                else warezCheckBox.Checked = false;

                if (!MainForm.HaveFlag(flags, "-skipwebmail")) webMailCheckBox.Checked = true;
                else webMailCheckBox.Checked = false;

                if(!MainForm.HaveFlag(flags, "-skipshareware")) sharewareCheckBox.Checked = true;
                else sharewareCheckBox.Checked = false;

                string customUrlValue = MainForm.GetFlagValue(flags, "-customurls");
                if (customUrlValue != "")
                {
                    string[] urls = customUrlValue.Split(',');
                    foreach (string url in urls)
                    {
                        string[] entry = url.Split('|');
                        if (entry.Length == 2)
                        {
                            if (categoryMapReverse.ContainsKey(entry[1]))
                                dgv.Rows.Add(entry[0], categoryMapReverse[entry[1]]);
                            else
                                dgv.Rows.Add(entry[0], categoryMapReverse["EN"]);
                        }
                    }

                }
            }
            catch { }

        }
	}
}
