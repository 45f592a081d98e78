/*
 * User control shown after a cancel. Its one button asks the main form, passed into the
 * constructor, to restart.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;


using Microsoft.Win32;


namespace DataCollector.Screens
{
    public partial class CanceledScreen : UserControl
    {
        MainForm _mainForm;

        public CanceledScreen(MainForm mainForm)
        {
            InitializeComponent();
            _mainForm = mainForm;
            this.BackColor = SystemColors.Window;
        }

        private void buttonStartAgain_Click(object sender, EventArgs e)
        {
            _mainForm.Restart();
        }
    }
}
