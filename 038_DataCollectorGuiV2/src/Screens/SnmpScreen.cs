/*
 * Lets the user edit SNMP settings for the wizard: a list of community strings, a flag for also
 * querying devices that don't answer ping, and a timeout in seconds. LoadSettings copies these
 * from the shared WizardData into the controls, and OnFinish writes the edited values back.
 * Entries reach the list by typing and pressing Add or Enter, by importing a text file, or by
 * Reset, which leaves only "public". Pressing Delete in the list removes the selected entries.
 */
using DataCollectorGuiV2.Wizard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Screens
{
	public class SnmpScreen : WizardScreen
	{
		private Label notesLabel;

		private Label waterLabel;

		private Label dwLabel;

		private Button resetButton;

		private Controls.MyCheckBox nonPingableCheckBox;

		private Button importButton;

		private Button clearButton;

		private Controls.MyListBox snmpListBox;

		private Controls.MyTextBox addTextBox;

		private Controls.MyGroupBox myGB1;

		private Label label1;

		private Controls.MyNumericUpDown timeoutNumericUpDown;

		private Button addButton;

		private Button defaultButton;

		private IContainer components = null;

		public SnmpScreen()
		{
			InitializeComponent();
			screenTitle = "SNMP Information";
		}

		private void waterLabel_Click(object sender, EventArgs e)
		{
			addTextBox.Focus();
			ActiveControl = addTextBox;
		}

		private void addTextBox_TextChanged(object sender, EventArgs e)
		{
			// The gray label is a placeholder over the text box, shown only while the box is
			// empty.
			waterLabel.Visible = addTextBox.Text.Length < 1;
		}

		private void clearButton_Click(object sender, EventArgs e)
		{
			snmpListBox.Items.Clear();
		}

		private void importButton_Click(object sender, EventArgs e)
		{
			ImportSnmp();
		}

		private void resetButton_Click(object sender, EventArgs e)
		{
			snmpListBox.Items.Clear();
			snmpListBox.Items.Add("public");
		}

		public void ImportSnmp()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "TXT|*.txt";
			openFileDialog.Title = "Import File";
			openFileDialog.RestoreDirectory = true;
			openFileDialog.ShowDialog();
			// Cancelling the dialog leaves FileName empty, so nothing is imported.
			if (openFileDialog.FileName != "")
			{
				ImportSnmpFromFile(openFileDialog.FileName);
			}
		}

		/// <summary>
		/// Each line is trimmed and duplicates within the file are dropped, but lines are not
		/// checked against entries already in the list. Blank lines become one "" entry, which
		/// OnFinish later skips. ReadAllLines fails before anything is added, so a read error
		/// leaves the list unchanged.
		/// </summary>
		public void ImportSnmpFromFile(string filename)
		{
			try
			{
				List<string> list = new List<string>();
				string[] array = File.ReadAllLines(filename);
				foreach (string text in array)
				{
					string text2 = text.Trim();
					if (!list.Contains(text2))
					{
						list.Add(text2);
					}
				}
				foreach (string item in list)
				{
					snmpListBox.Items.Add(item);
				}
			}
			catch
			{
			}
		}

		private void dwLabel_Click(object sender, EventArgs e)
		{
			nonPingableCheckBox.Checked = !nonPingableCheckBox.Checked;
		}

		private void defaultLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
		}

		private void AddSnmp()
		{
			// The text is trimmed first, so "  private " is stored as "private". An entry that is
			// already listed is not added again, but the box is cleared either way.
			addTextBox.Text = addTextBox.Text.Trim();
			if (!(addTextBox.Text == ""))
			{
				if (!snmpListBox.Items.Contains(addTextBox.Text))
				{
					snmpListBox.Items.Add(addTextBox.Text);
				}
				addTextBox.Text = "";
				addTextBox.SelectionStart = 0;
			}
		}

		private void addTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
			{
				AddSnmp();
			}
		}

		public override bool OnShow()
		{
			addTextBox.Focus();
			ActiveControl = addTextBox;
			return base.OnShow();
		}

		private void snmpListBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				// The selection is copied first because removing items while looping over
				// SelectedItems would change the collection being looped over.
				List<string> list = new List<string>();
				foreach (string selectedItem in snmpListBox.SelectedItems)
				{
					list.Add(selectedItem);
				}
				foreach (string item in list)
				{
					snmpListBox.Items.Remove(item);
				}
			}
		}

		private void addLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
		}

		public override bool OnFinish()
		{
			// Clearing first keeps repeated finishes from appending the same entries again.
			WizardData.snmpList.Clear();
			foreach (string item in snmpListBox.Items)
			{
				string text = item.Trim();
				if (!(text == ""))
				{
					WizardData.snmpList.Add(text);
				}
			}
			WizardData.snmpNonPingable = nonPingableCheckBox.Checked;
			// The control's range of 1 to 60 keeps this value within int range.
			WizardData.snmpTimeoutSeconds = (int)timeoutNumericUpDown.Value;
			return base.OnFinish();
		}

		public override void LoadSettings()
		{
			snmpListBox.Items.Clear();
			foreach (string snmp in WizardData.snmpList)
			{
				snmpListBox.Items.Add(snmp);
			}
			nonPingableCheckBox.Checked = WizardData.snmpNonPingable;
			// A stored value outside the control's range of 1 to 60 makes this setter throw.
			timeoutNumericUpDown.Value = WizardData.snmpTimeoutSeconds;
			base.LoadSettings();
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			AddSnmp();
		}

		private void defaultButton_Click(object sender, EventArgs e)
		{
			// This is the same value of 10 that the designer sets at start-up.
			timeoutNumericUpDown.Value = 10m;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			notesLabel = new System.Windows.Forms.Label();
			waterLabel = new System.Windows.Forms.Label();
			dwLabel = new System.Windows.Forms.Label();
			resetButton = new System.Windows.Forms.Button();
			nonPingableCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
			importButton = new System.Windows.Forms.Button();
			clearButton = new System.Windows.Forms.Button();
			snmpListBox = new DataCollectorGuiV2.Controls.MyListBox();
			addTextBox = new DataCollectorGuiV2.Controls.MyTextBox();
			myGB1 = new DataCollectorGuiV2.Controls.MyGroupBox();
			defaultButton = new System.Windows.Forms.Button();
			timeoutNumericUpDown = new DataCollectorGuiV2.Controls.MyNumericUpDown();
			label1 = new System.Windows.Forms.Label();
			addButton = new System.Windows.Forms.Button();
			myGB1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)timeoutNumericUpDown).BeginInit();
			SuspendLayout();
			notesLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			notesLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			notesLabel.Location = new System.Drawing.Point(0, 0);
			notesLabel.Name = "notesLabel";
			notesLabel.Size = new System.Drawing.Size(630, 42);
			notesLabel.TabIndex = 27;
			notesLabel.Text = "SNMP community strings are used to try to determine information about devices detected during the IP Range scan. Enter any additional community strings used on this network.";
			waterLabel.AutoSize = true;
			waterLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			waterLabel.ForeColor = System.Drawing.Color.Gray;
			waterLabel.Location = new System.Drawing.Point(5, 53);
			waterLabel.Name = "waterLabel";
			waterLabel.Size = new System.Drawing.Size(160, 19);
			waterLabel.TabIndex = 62;
			waterLabel.Text = "Read Community String";
			waterLabel.Click += new System.EventHandler(waterLabel_Click);
			dwLabel.AutoSize = true;
			dwLabel.Font = new System.Drawing.Font("Calibri", 14f);
			dwLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			dwLabel.Location = new System.Drawing.Point(46, 66);
			dwLabel.Name = "dwLabel";
			dwLabel.Size = new System.Drawing.Size(562, 23);
			dwLabel.TabIndex = 58;
			dwLabel.Text = "Attempt SNMP against non-pingable devices (slower but more accurate)";
			dwLabel.Click += new System.EventHandler(dwLabel_Click);
			resetButton.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
			resetButton.Font = new System.Drawing.Font("Calibri", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			resetButton.Location = new System.Drawing.Point(378, 162);
			resetButton.Name = "resetButton";
			resetButton.Size = new System.Drawing.Size(178, 40);
			resetButton.TabIndex = 61;
			resetButton.Text = "Reset to Default";
			resetButton.UseVisualStyleBackColor = false;
			resetButton.Click += new System.EventHandler(resetButton_Click);
			nonPingableCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
			nonPingableCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
			nonPingableCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			nonPingableCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			nonPingableCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			nonPingableCheckBox.Font = new System.Drawing.Font("Calibri", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			nonPingableCheckBox.Location = new System.Drawing.Point(22, 66);
			nonPingableCheckBox.Name = "nonPingableCheckBox";
			nonPingableCheckBox.Size = new System.Drawing.Size(31, 23);
			nonPingableCheckBox.TabIndex = 59;
			nonPingableCheckBox.Text = " ";
			nonPingableCheckBox.UseVisualStyleBackColor = true;
			importButton.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
			importButton.Font = new System.Drawing.Font("Calibri", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			importButton.Location = new System.Drawing.Point(194, 162);
			importButton.Name = "importButton";
			importButton.Size = new System.Drawing.Size(178, 40);
			importButton.TabIndex = 57;
			importButton.Text = "Import from Text File";
			importButton.UseVisualStyleBackColor = false;
			importButton.Click += new System.EventHandler(importButton_Click);
			clearButton.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
			clearButton.Font = new System.Drawing.Font("Calibri", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			clearButton.Location = new System.Drawing.Point(0, 162);
			clearButton.Name = "clearButton";
			clearButton.Size = new System.Drawing.Size(178, 40);
			clearButton.TabIndex = 56;
			clearButton.Text = "Clear All Entries";
			clearButton.UseVisualStyleBackColor = false;
			clearButton.Click += new System.EventHandler(clearButton_Click);
			snmpListBox.BorderColor = System.Drawing.Color.FromArgb(150, 59, 3);
			snmpListBox.Font = new System.Drawing.Font("Calibri", 14f);
			snmpListBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			snmpListBox.FormattingEnabled = true;
			snmpListBox.ItemHeight = 23;
			snmpListBox.Items.AddRange(new object[1] { "public" });
			snmpListBox.Location = new System.Drawing.Point(0, 84);
			snmpListBox.Name = "snmpListBox";
			snmpListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			snmpListBox.Size = new System.Drawing.Size(627, 73);
			snmpListBox.TabIndex = 60;
			snmpListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(snmpListBox_KeyDown);
			addTextBox.BorderColor = System.Drawing.Color.FromArgb(150, 59, 3);
			addTextBox.Font = new System.Drawing.Font("Calibri", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			addTextBox.Location = new System.Drawing.Point(0, 47);
			addTextBox.Name = "addTextBox";
			addTextBox.Size = new System.Drawing.Size(546, 31);
			addTextBox.TabIndex = 54;
			addTextBox.TextChanged += new System.EventHandler(addTextBox_TextChanged);
			addTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(addTextBox_KeyDown);
			myGB1.Controls.Add(defaultButton);
			myGB1.Controls.Add(timeoutNumericUpDown);
			myGB1.Controls.Add(label1);
			myGB1.Controls.Add(dwLabel);
			myGB1.Controls.Add(nonPingableCheckBox);
			myGB1.Font = new System.Drawing.Font("Calibri", 15.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			myGB1.Location = new System.Drawing.Point(0, 214);
			myGB1.Name = "myGB1";
			myGB1.Size = new System.Drawing.Size(627, 92);
			myGB1.TabIndex = 63;
			myGB1.TabStop = false;
			myGB1.Text = "Advanced SNMP Options";
			defaultButton.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
			defaultButton.Font = new System.Drawing.Font("Calibri", 14f);
			defaultButton.Location = new System.Drawing.Point(321, 24);
			defaultButton.Name = "defaultButton";
			defaultButton.Size = new System.Drawing.Size(117, 33);
			defaultButton.TabIndex = 65;
			defaultButton.Text = "Use Default";
			defaultButton.UseVisualStyleBackColor = false;
			defaultButton.Click += new System.EventHandler(defaultButton_Click);
			timeoutNumericUpDown.BorderColor = System.Drawing.Color.FromArgb(150, 59, 3);
			timeoutNumericUpDown.Font = new System.Drawing.Font("Calibri", 14f);
			timeoutNumericUpDown.Location = new System.Drawing.Point(234, 26);
			timeoutNumericUpDown.Maximum = new decimal(new int[4] { 60, 0, 0, 0 });
			timeoutNumericUpDown.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
			timeoutNumericUpDown.Name = "timeoutNumericUpDown";
			timeoutNumericUpDown.Size = new System.Drawing.Size(81, 30);
			timeoutNumericUpDown.TabIndex = 64;
			timeoutNumericUpDown.Value = new decimal(new int[4] { 10, 0, 0, 0 });
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font("Calibri", 14f);
			label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			label1.Location = new System.Drawing.Point(20, 28);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(208, 23);
			label1.TabIndex = 60;
			label1.Text = "SNMP Timeout (seconds):";
			addButton.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
			addButton.Font = new System.Drawing.Font("Calibri", 14f);
			addButton.Location = new System.Drawing.Point(552, 46);
			addButton.Name = "addButton";
			addButton.Size = new System.Drawing.Size(75, 32);
			addButton.TabIndex = 64;
			addButton.Text = "Add";
			addButton.UseVisualStyleBackColor = false;
			addButton.Click += new System.EventHandler(addButton_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.BackColor = System.Drawing.Color.White;
			base.Controls.Add(addButton);
			base.Controls.Add(myGB1);
			base.Controls.Add(waterLabel);
			base.Controls.Add(resetButton);
			base.Controls.Add(importButton);
			base.Controls.Add(clearButton);
			base.Controls.Add(snmpListBox);
			base.Controls.Add(addTextBox);
			base.Controls.Add(notesLabel);
			base.Name = "SnmpScreen";
			base.Size = new System.Drawing.Size(630, 308);
			myGB1.ResumeLayout(false);
			myGB1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)timeoutNumericUpDown).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
