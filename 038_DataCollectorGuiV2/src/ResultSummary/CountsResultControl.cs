using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DataCollectorGuiV2.ResultSummary
{
    /// <summary>
    /// A titled block of labelled counts in the results summary, saved as "name: value" lines
    /// (the auto layout) or as one delimited row.
    /// </summary>
    public class CountsResultControl : UserControl
    {
        string title;
        string[] names;
        Label[] values;

        protected CountsResultControl(string title, params string[] names)
        {
            this.title = title;
            this.names = names;
            values = new Label[names.Length];
            Font = new Font("Calibri", 11F);
            Size = new Size(560, 28 + 22 * names.Length);
            Label titleLabel = new Label();
            titleLabel.Text = title;
            titleLabel.Font = new Font("Calibri", 12F, FontStyle.Bold);
            titleLabel.Location = new Point(0, 0);
            titleLabel.AutoSize = true;
            Controls.Add(titleLabel);
            for (int i = 0; i < names.Length; i++)
            {
                Label name = new Label();
                name.Text = names[i] + ":";
                name.Location = new Point(20, 26 + 22 * i);
                name.AutoSize = true;
                values[i] = new Label();
                values[i].Text = "0";
                values[i].Location = new Point(220, 26 + 22 * i);
                values[i].AutoSize = true;
                Controls.Add(name);
                Controls.Add(values[i]);
            }
        }

        protected void SetCounts(params int[] counts)
        {
            for (int i = 0; i < counts.Length && i < values.Length; i++) values[i].Text = counts[i].ToString();
        }

        public void SaveToFile(StreamWriter streamWriter, bool includeHeaders, string delimiter)
        {
            if (delimiter == "<auto>")
            {
                streamWriter.WriteLine(title + ":");
                for (int i = 0; i < names.Length; i++) streamWriter.WriteLine("   " + (names[i] + ":").PadRight(20) + values[i].Text);
                return;
            }
            if (includeHeaders) streamWriter.WriteLine(string.Join(delimiter, names));
            string[] row = new string[values.Length];
            for (int i = 0; i < values.Length; i++) row[i] = values[i].Text;
            streamWriter.WriteLine(string.Join(delimiter, row));
        }
    }

    public class NonAdResultControl : CountsResultControl
    {
        public NonAdResultControl() : base("Non-AD Devices", "Computers", "Printers")
        {
        }

        public void SetValues(int computers, int printers)
        {
            SetCounts(computers, printers);
        }
    }

    public class ServersResultControl : CountsResultControl
    {
        public ServersResultControl() : base("Servers", "SQL Servers", "Web Servers", "Time Servers", "Exchange Servers")
        {
        }

        public void SetValues(int sql, int web, int time, int exchange)
        {
            SetCounts(sql, web, time, exchange);
        }
    }
}
