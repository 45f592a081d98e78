using System;
using System.Drawing;
using System.Windows.Forms;
using DataCollectorGuiV2.Controls;

namespace DataCollectorGuiV2.Screens.ScanTypeScreens
{
    /// <summary>The deep scan's file options: include zip files, include PDF files and the PDF timeout (1-60 minutes).</summary>
    public class AdvancedDeepScanOptions : Form
    {
        MyCheckBox zipCheckBox = new MyCheckBox();
        MyCheckBox pdfCheckBox = new MyCheckBox();
        MyNumericUpDown pdfNumericUpDown = new MyNumericUpDown();

        public AdvancedDeepScanOptions()
        {
            Text = "Advanced Deep Scan Options";
            Font = new Font("Calibri", 11F);
            Size = new Size(380, 220);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            zipCheckBox.Text = "Scan inside zip files";
            zipCheckBox.Location = new Point(16, 16);
            zipCheckBox.AutoSize = true;
            pdfCheckBox.Text = "Scan PDF files";
            pdfCheckBox.Location = new Point(16, 48);
            pdfCheckBox.AutoSize = true;
            pdfCheckBox.CheckedChanged += (s, e) => pdfNumericUpDown.Enabled = pdfCheckBox.Checked;
            Label timeoutLabel = new Label();
            timeoutLabel.Text = "PDF timeout (minutes):";
            timeoutLabel.Location = new Point(36, 82);
            timeoutLabel.AutoSize = true;
            pdfNumericUpDown.Minimum = 1;
            pdfNumericUpDown.Maximum = 60;
            pdfNumericUpDown.Value = 5;
            pdfNumericUpDown.Location = new Point(200, 80);
            pdfNumericUpDown.Width = 60;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(260, 130);
            AcceptButton = ok;
            Controls.AddRange(new Control[] { zipCheckBox, pdfCheckBox, timeoutLabel, pdfNumericUpDown, ok });
        }

        public void SetState(bool includePdf, bool includeZip, int pdfTimeout)
        {
            pdfCheckBox.Checked = includePdf;
            zipCheckBox.Checked = includeZip;
            pdfNumericUpDown.Value = Math.Min(60, Math.Max(1, pdfTimeout));
            pdfNumericUpDown.Enabled = includePdf;
        }

        public bool GetZip()
        {
            return zipCheckBox.Checked;
        }

        public bool GetPdf()
        {
            return pdfCheckBox.Checked;
        }

        public int GetPdfTimeout()
        {
            return (int)pdfNumericUpDown.Value;
        }
    }
}
