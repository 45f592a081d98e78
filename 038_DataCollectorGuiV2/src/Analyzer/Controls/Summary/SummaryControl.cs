/*
 * Shows a four-section summary (Active Directory, SQL Server, network computers, push deploy) of
 * counts gathered elsewhere, each section being a group box with one panel of caption/value label
 * rows. The constructor builds the layout, then hides each section's panel and adds a "Waiting on
 * results..." loading control to each group box. Each Update method writes new counts into the
 * value labels and then calls SetRunningControls, which shows the loading control while running is
 * true and the results panel once it is false. UpdateAd also switches to a workgroup message when
 * the connection text starts with "N/A".
 */
using DataCollectorGuiV2.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Analyzer.Controls.Summary
{
    public class SummaryControl : UserControl
    {
        private MyGroupBox adGroupBox;
        private MyGroupBox sqlGroupBox;
        private MyGroupBox networkComputersGroupBox;
        private Panel networkComputersPanel;
        private Panel panel2;
        private Label regLabel;
        private Label label9;
        private Label wmiLabel;
        private Label label11;
        private Label pingableLabel;
        private Label label13;
        private Panel networkComputersPanel2;
        private Label noneLabel;
        private Label label6;
        private Label partialLabel;
        private Label label4;
        private Label fullLabel;
        private Label label3;
        private Panel networkComputersPanel1;
        private Label totalIpsLabel;
        private Label label1;
        private MyGroupBox pushGroupBox;
        private Panel pushPanel;
        private Panel panel3;
        private Label pushFailLabel;
        private Label label10;
        private Label pushSuccessLabel;
        private Label label14;
        private Panel sqlPanel;
        private Label sqlResultsLabel;
        private Label label7;
        private Panel adPanel;
        private Panel adTopPanel;
        private Label loginErrLabel;
        private Label adConnectLlabel;
        private Label label2;
        private Panel panel5;
        private Label adSaLabel;
        private Label label19;
        private Label adUsersLabel;
        private Label label17;
        private Label adComputersLabel;
        private Label label8;
        private Label adDomainsLabel;
        private Label label16;
        private Panel panel7;
        private Label adTsLabel;
        private Label label30;
        private Label adDcsLlabel;
        private Label label32;
        private Label adExchangeLabel;
        private Label label34;
        private Label adPrintersLabel;
        private Label label36;
        private Panel panel6;
        private Label adDnsLabel;
        private Label label22;
        private Label adOusLabel;
        private Label label24;
        private Label adGpLabel;
        private Label label26;
        private Label adGroupsLabel;
        private Label label28;
        private Panel panel1;
        private Label totalIpsPushLabel;
        private Label label5;
        private Label wgLabel;

        /// <summary>
        /// Owning analyzer form, stored by the constructor.
        /// </summary>
        AnalyzerForm af;






        /// <summary>
        /// Builds the fixed layout: group boxes at y = 20, 175, 255 and 380, each with one panel as
        /// its only child, and 20-pixel rows of left-docked labels. Left docking places controls in
        /// reverse of the order they are added, so each row adds its value label before its caption
        /// and the caption ends up at x = 0. Reordering the Add calls reorders the text on screen.
        /// </summary>
        private void InitializeComponent()
        {
            pushGroupBox = new MyGroupBox();
            pushPanel = new Panel();
            panel1 = new Panel();
            totalIpsPushLabel = new Label();
            label5 = new Label();
            panel3 = new Panel();
            pushFailLabel = new Label();
            label10 = new Label();
            pushSuccessLabel = new Label();
            label14 = new Label();
            networkComputersGroupBox = new MyGroupBox();
            networkComputersPanel = new Panel();
            panel2 = new Panel();
            regLabel = new Label();
            label9 = new Label();
            wmiLabel = new Label();
            label11 = new Label();
            pingableLabel = new Label();
            label13 = new Label();
            networkComputersPanel2 = new Panel();
            noneLabel = new Label();
            label6 = new Label();
            partialLabel = new Label();
            label4 = new Label();
            fullLabel = new Label();
            label3 = new Label();
            networkComputersPanel1 = new Panel();
            totalIpsLabel = new Label();
            label1 = new Label();
            sqlGroupBox = new MyGroupBox();
            sqlPanel = new Panel();
            sqlResultsLabel = new Label();
            label7 = new Label();
            adGroupBox = new MyGroupBox();
            adPanel = new Panel();
            wgLabel = new Label();
            panel5 = new Panel();
            adSaLabel = new Label();
            label19 = new Label();
            adUsersLabel = new Label();
            label17 = new Label();
            adComputersLabel = new Label();
            label8 = new Label();
            adDomainsLabel = new Label();
            label16 = new Label();
            panel7 = new Panel();
            adTsLabel = new Label();
            label30 = new Label();
            adDcsLlabel = new Label();
            label32 = new Label();
            adExchangeLabel = new Label();
            label34 = new Label();
            adPrintersLabel = new Label();
            label36 = new Label();
            panel6 = new Panel();
            adDnsLabel = new Label();
            label22 = new Label();
            adOusLabel = new Label();
            label24 = new Label();
            adGpLabel = new Label();
            label26 = new Label();
            adGroupsLabel = new Label();
            label28 = new Label();
            adTopPanel = new Panel();
            loginErrLabel = new Label();
            adConnectLlabel = new Label();
            label2 = new Label();
            pushGroupBox.SuspendLayout();
            pushPanel.SuspendLayout();
            panel1.SuspendLayout();
            panel3.SuspendLayout();
            networkComputersGroupBox.SuspendLayout();
            networkComputersPanel.SuspendLayout();
            panel2.SuspendLayout();
            networkComputersPanel2.SuspendLayout();
            networkComputersPanel1.SuspendLayout();
            sqlGroupBox.SuspendLayout();
            sqlPanel.SuspendLayout();
            adGroupBox.SuspendLayout();
            adPanel.SuspendLayout();
            panel5.SuspendLayout();
            panel7.SuspendLayout();
            panel6.SuspendLayout();
            adTopPanel.SuspendLayout();
            SuspendLayout();
            // 
            // pushGroupBox
            // 
            pushGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pushGroupBox.Controls.Add(pushPanel);
            pushGroupBox.Font = new Font("Calibri", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            pushGroupBox.ForeColor = Color.FromArgb(51, 51, 51);
            pushGroupBox.Location = new Point(20, 380);
            pushGroupBox.Name = "pushGroupBox";
            pushGroupBox.Size = new Size(725, 88);
            pushGroupBox.TabIndex = 3;
            pushGroupBox.TabStop = false;
            pushGroupBox.Text = "Push Deploy";
            // 
            // pushPanel
            // 
            pushPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pushPanel.Controls.Add(panel1);
            pushPanel.Controls.Add(panel3);
            pushPanel.Location = new Point(15, 30);
            pushPanel.Name = "pushPanel";
            pushPanel.Size = new Size(700, 42);
            pushPanel.TabIndex = 0;
            // 
            // panel1
            // 
            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel1.Controls.Add(totalIpsPushLabel);
            panel1.Controls.Add(label5);
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(700, 20);
            panel1.TabIndex = 7;
            // 
            // totalIpsPushLabel
            // 
            totalIpsPushLabel.AutoSize = true;
            totalIpsPushLabel.Dock = DockStyle.Left;
            totalIpsPushLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            totalIpsPushLabel.Location = new Point(190, 0);
            totalIpsPushLabel.Name = "totalIpsPushLabel";
            totalIpsPushLabel.Size = new Size(17, 19);
            totalIpsPushLabel.TabIndex = 1;
            totalIpsPushLabel.Text = "0";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Dock = DockStyle.Left;
            label5.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label5.Location = new Point(0, 0);
            label5.Name = "label5";
            label5.Size = new Size(190, 19);
            label5.TabIndex = 0;
            label5.Text = "Total IP Addresses Scanned:";
            // 
            // panel3
            // 
            panel3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel3.Controls.Add(pushFailLabel);
            panel3.Controls.Add(label10);
            panel3.Controls.Add(pushSuccessLabel);
            panel3.Controls.Add(label14);
            panel3.Location = new Point(0, 22);
            panel3.Name = "panel3";
            panel3.Size = new Size(700, 20);
            panel3.TabIndex = 6;
            // 
            // pushFailLabel
            // 
            pushFailLabel.AutoSize = true;
            pushFailLabel.Dock = DockStyle.Left;
            pushFailLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            pushFailLabel.Location = new Point(262, 0);
            pushFailLabel.Name = "pushFailLabel";
            pushFailLabel.Size = new Size(17, 19);
            pushFailLabel.TabIndex = 3;
            pushFailLabel.Text = "0";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Dock = DockStyle.Left;
            label10.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label10.Location = new Point(202, 0);
            label10.Name = "label10";
            label10.Size = new Size(60, 19);
            label10.TabIndex = 2;
            label10.Text = "; Failed:";
            // 
            // pushSuccessLabel
            // 
            pushSuccessLabel.AutoSize = true;
            pushSuccessLabel.Dock = DockStyle.Left;
            pushSuccessLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            pushSuccessLabel.Location = new Point(185, 0);
            pushSuccessLabel.Name = "pushSuccessLabel";
            pushSuccessLabel.Size = new Size(17, 19);
            pushSuccessLabel.TabIndex = 1;
            pushSuccessLabel.Text = "0";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Dock = DockStyle.Left;
            label14.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label14.Location = new Point(0, 0);
            label14.Name = "label14";
            label14.Size = new Size(185, 19);
            label14.TabIndex = 0;
            label14.Text = "Overall Status - Successful:";
            // 
            // networkComputersGroupBox
            // 
            networkComputersGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            networkComputersGroupBox.Controls.Add(networkComputersPanel);
            networkComputersGroupBox.Font = new Font("Calibri", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            networkComputersGroupBox.ForeColor = Color.FromArgb(51, 51, 51);
            networkComputersGroupBox.Location = new Point(20, 255);
            networkComputersGroupBox.Name = "networkComputersGroupBox";
            networkComputersGroupBox.Size = new Size(725, 120);
            networkComputersGroupBox.TabIndex = 2;
            networkComputersGroupBox.TabStop = false;
            networkComputersGroupBox.Text = "Network Computers";
            // 
            // networkComputersPanel
            // 
            networkComputersPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            networkComputersPanel.Controls.Add(panel2);
            networkComputersPanel.Controls.Add(networkComputersPanel2);
            networkComputersPanel.Controls.Add(networkComputersPanel1);
            networkComputersPanel.Location = new Point(15, 30);
            networkComputersPanel.Name = "networkComputersPanel";
            networkComputersPanel.Size = new Size(700, 75);
            networkComputersPanel.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel2.Controls.Add(regLabel);
            panel2.Controls.Add(label9);
            panel2.Controls.Add(wmiLabel);
            panel2.Controls.Add(label11);
            panel2.Controls.Add(pingableLabel);
            panel2.Controls.Add(label13);
            panel2.Location = new Point(0, 53);
            panel2.Name = "panel2";
            panel2.Size = new Size(700, 20);
            panel2.TabIndex = 6;
            // 
            // regLabel
            // 
            regLabel.AutoSize = true;
            regLabel.Dock = DockStyle.Left;
            regLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            regLabel.Location = new Point(352, 0);
            regLabel.Name = "regLabel";
            regLabel.Size = new Size(17, 19);
            regLabel.TabIndex = 5;
            regLabel.Text = "0";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Dock = DockStyle.Left;
            label9.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label9.Location = new Point(278, 0);
            label9.Name = "label9";
            label9.Size = new Size(74, 19);
            label9.TabIndex = 4;
            label9.Text = "; Registry:";
            // 
            // wmiLabel
            // 
            wmiLabel.AutoSize = true;
            wmiLabel.Dock = DockStyle.Left;
            wmiLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            wmiLabel.Location = new Point(261, 0);
            wmiLabel.Name = "wmiLabel";
            wmiLabel.Size = new Size(17, 19);
            wmiLabel.TabIndex = 3;
            wmiLabel.Text = "0";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Dock = DockStyle.Left;
            label11.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label11.Location = new Point(209, 0);
            label11.Name = "label11";
            label11.Size = new Size(52, 19);
            label11.TabIndex = 2;
            label11.Text = "; WMI:";
            // 
            // pingableLabel
            // 
            pingableLabel.AutoSize = true;
            pingableLabel.Dock = DockStyle.Left;
            pingableLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            pingableLabel.Location = new Point(192, 0);
            pingableLabel.Name = "pingableLabel";
            pingableLabel.Size = new Size(17, 19);
            pingableLabel.TabIndex = 1;
            pingableLabel.Text = "0";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Dock = DockStyle.Left;
            label13.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label13.Location = new Point(0, 0);
            label13.Name = "label13";
            label13.Size = new Size(192, 19);
            label13.TabIndex = 0;
            label13.Text = "Protocol Accessibility - Ping:";
            // 
            // networkComputersPanel2
            // 
            networkComputersPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            networkComputersPanel2.Controls.Add(noneLabel);
            networkComputersPanel2.Controls.Add(label6);
            networkComputersPanel2.Controls.Add(partialLabel);
            networkComputersPanel2.Controls.Add(label4);
            networkComputersPanel2.Controls.Add(fullLabel);
            networkComputersPanel2.Controls.Add(label3);
            networkComputersPanel2.Location = new Point(0, 27);
            networkComputersPanel2.Name = "networkComputersPanel2";
            networkComputersPanel2.Size = new Size(700, 20);
            networkComputersPanel2.TabIndex = 5;
            // 
            // noneLabel
            // 
            noneLabel.AutoSize = true;
            noneLabel.Dock = DockStyle.Left;
            noneLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            noneLabel.Location = new Point(384, 0);
            noneLabel.Name = "noneLabel";
            noneLabel.Size = new Size(17, 19);
            noneLabel.TabIndex = 5;
            noneLabel.Text = "0";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Dock = DockStyle.Left;
            label6.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label6.Location = new Point(296, 0);
            label6.Name = "label6";
            label6.Size = new Size(88, 19);
            label6.TabIndex = 4;
            label6.Text = "; No Access:";
            // 
            // partialLabel
            // 
            partialLabel.AutoSize = true;
            partialLabel.Dock = DockStyle.Left;
            partialLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            partialLabel.Location = new Point(279, 0);
            partialLabel.Name = "partialLabel";
            partialLabel.Size = new Size(17, 19);
            partialLabel.TabIndex = 3;
            partialLabel.Text = "0";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Dock = DockStyle.Left;
            label4.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label4.Location = new Point(205, 0);
            label4.Name = "label4";
            label4.Size = new Size(74, 19);
            label4.TabIndex = 2;
            label4.Text = "; Partially:";
            // 
            // fullLabel
            // 
            fullLabel.AutoSize = true;
            fullLabel.Dock = DockStyle.Left;
            fullLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            fullLabel.Location = new Point(188, 0);
            fullLabel.Name = "fullLabel";
            fullLabel.Size = new Size(17, 19);
            fullLabel.TabIndex = 1;
            fullLabel.Text = "0";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Dock = DockStyle.Left;
            label3.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label3.Location = new Point(0, 0);
            label3.Name = "label3";
            label3.Size = new Size(188, 19);
            label3.TabIndex = 0;
            label3.Text = "Overall Accessibility - Fully:";
            // 
            // networkComputersPanel1
            // 
            networkComputersPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            networkComputersPanel1.Controls.Add(totalIpsLabel);
            networkComputersPanel1.Controls.Add(label1);
            networkComputersPanel1.Location = new Point(0, 0);
            networkComputersPanel1.Name = "networkComputersPanel1";
            networkComputersPanel1.Size = new Size(700, 20);
            networkComputersPanel1.TabIndex = 4;
            // 
            // totalIpsLabel
            // 
            totalIpsLabel.AutoSize = true;
            totalIpsLabel.Dock = DockStyle.Left;
            totalIpsLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            totalIpsLabel.Location = new Point(190, 0);
            totalIpsLabel.Name = "totalIpsLabel";
            totalIpsLabel.Size = new Size(17, 19);
            totalIpsLabel.TabIndex = 1;
            totalIpsLabel.Text = "0";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Dock = DockStyle.Left;
            label1.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.Location = new Point(0, 0);
            label1.Name = "label1";
            label1.Size = new Size(190, 19);
            label1.TabIndex = 0;
            label1.Text = "Total IP Addresses Scanned:";
            // 
            // sqlGroupBox
            // 
            sqlGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            sqlGroupBox.Controls.Add(sqlPanel);
            sqlGroupBox.Font = new Font("Calibri", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            sqlGroupBox.ForeColor = Color.FromArgb(51, 51, 51);
            sqlGroupBox.Location = new Point(20, 175);
            sqlGroupBox.Name = "sqlGroupBox";
            sqlGroupBox.Size = new Size(725, 68);
            sqlGroupBox.TabIndex = 1;
            sqlGroupBox.TabStop = false;
            sqlGroupBox.Text = "MS SQL Server";
            // 
            // sqlPanel
            // 
            sqlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            sqlPanel.Controls.Add(sqlResultsLabel);
            sqlPanel.Controls.Add(label7);
            sqlPanel.Location = new Point(15, 30);
            sqlPanel.Name = "sqlPanel";
            sqlPanel.Size = new Size(700, 20);
            sqlPanel.TabIndex = 5;
            // 
            // sqlResultsLabel
            // 
            sqlResultsLabel.AutoSize = true;
            sqlResultsLabel.Dock = DockStyle.Left;
            sqlResultsLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            sqlResultsLabel.Location = new Point(89, 0);
            sqlResultsLabel.Name = "sqlResultsLabel";
            sqlResultsLabel.Size = new Size(17, 19);
            sqlResultsLabel.TabIndex = 1;
            sqlResultsLabel.Text = "0";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Dock = DockStyle.Left;
            label7.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label7.Location = new Point(0, 0);
            label7.Name = "label7";
            label7.Size = new Size(89, 19);
            label7.TabIndex = 0;
            label7.Text = "SQL Servers:";
            // 
            // adGroupBox
            // 
            adGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            adGroupBox.Controls.Add(adPanel);
            adGroupBox.Font = new Font("Calibri", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adGroupBox.ForeColor = Color.FromArgb(51, 51, 51);
            adGroupBox.Location = new Point(20, 20);
            adGroupBox.Name = "adGroupBox";
            adGroupBox.Size = new Size(725, 150);
            adGroupBox.TabIndex = 0;
            adGroupBox.TabStop = false;
            adGroupBox.Text = "Active Directory";
            // 
            // adPanel
            // 
            adPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            adPanel.Controls.Add(wgLabel);
            adPanel.Controls.Add(panel5);
            adPanel.Controls.Add(panel7);
            adPanel.Controls.Add(panel6);
            adPanel.Controls.Add(adTopPanel);
            adPanel.Location = new Point(15, 30);
            adPanel.Name = "adPanel";
            adPanel.Size = new Size(700, 100);
            adPanel.TabIndex = 0;
            // 
            // wgLabel
            // 
            wgLabel.AutoSize = true;
            wgLabel.Dock = DockStyle.Left;
            wgLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            wgLabel.Location = new Point(0, 0);
            wgLabel.Name = "wgLabel";
            wgLabel.Size = new Size(303, 19);
            wgLabel.TabIndex = 4;
            wgLabel.Text = "Workgroup Environment (No Active Directory)";
            // 
            // panel5
            // 
            panel5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel5.Controls.Add(adSaLabel);
            panel5.Controls.Add(label19);
            panel5.Controls.Add(adUsersLabel);
            panel5.Controls.Add(label17);
            panel5.Controls.Add(adComputersLabel);
            panel5.Controls.Add(label8);
            panel5.Controls.Add(adDomainsLabel);
            panel5.Controls.Add(label16);
            panel5.Location = new Point(0, 35);
            panel5.Name = "panel5";
            panel5.Size = new Size(700, 20);
            panel5.TabIndex = 1;
            // 
            // adSaLabel
            // 
            adSaLabel.AutoSize = true;
            adSaLabel.Dock = DockStyle.Left;
            adSaLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adSaLabel.Location = new Point(400, 0);
            adSaLabel.Name = "adSaLabel";
            adSaLabel.Size = new Size(17, 19);
            adSaLabel.TabIndex = 8;
            adSaLabel.Text = "0";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Dock = DockStyle.Left;
            label19.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label19.Location = new Point(270, 0);
            label19.Name = "label19";
            label19.Size = new Size(130, 19);
            label19.TabIndex = 7;
            label19.Text = "; Service Accounts:";
            // 
            // adUsersLabel
            // 
            adUsersLabel.AutoSize = true;
            adUsersLabel.Dock = DockStyle.Left;
            adUsersLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adUsersLabel.Location = new Point(253, 0);
            adUsersLabel.Name = "adUsersLabel";
            adUsersLabel.Size = new Size(17, 19);
            adUsersLabel.TabIndex = 6;
            adUsersLabel.Text = "0";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Dock = DockStyle.Left;
            label17.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label17.Location = new Point(195, 0);
            label17.Name = "label17";
            label17.Size = new Size(58, 19);
            label17.TabIndex = 5;
            label17.Text = "; Users:";
            // 
            // adComputersLabel
            // 
            adComputersLabel.AutoSize = true;
            adComputersLabel.Dock = DockStyle.Left;
            adComputersLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adComputersLabel.Location = new Point(178, 0);
            adComputersLabel.Name = "adComputersLabel";
            adComputersLabel.Size = new Size(17, 19);
            adComputersLabel.TabIndex = 4;
            adComputersLabel.Text = "0";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Dock = DockStyle.Left;
            label8.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label8.Location = new Point(87, 0);
            label8.Name = "label8";
            label8.Size = new Size(91, 19);
            label8.TabIndex = 3;
            label8.Text = "; Computers:";
            // 
            // adDomainsLabel
            // 
            adDomainsLabel.AutoSize = true;
            adDomainsLabel.Dock = DockStyle.Left;
            adDomainsLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adDomainsLabel.Location = new Point(70, 0);
            adDomainsLabel.Name = "adDomainsLabel";
            adDomainsLabel.Size = new Size(17, 19);
            adDomainsLabel.TabIndex = 1;
            adDomainsLabel.Text = "0";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Dock = DockStyle.Left;
            label16.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label16.Location = new Point(0, 0);
            label16.Name = "label16";
            label16.Size = new Size(70, 19);
            label16.TabIndex = 0;
            label16.Text = "Domains:";
            // 
            // panel7
            // 
            panel7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel7.Controls.Add(adTsLabel);
            panel7.Controls.Add(label30);
            panel7.Controls.Add(adDcsLlabel);
            panel7.Controls.Add(label32);
            panel7.Controls.Add(adExchangeLabel);
            panel7.Controls.Add(label34);
            panel7.Controls.Add(adPrintersLabel);
            panel7.Controls.Add(label36);
            panel7.Location = new Point(0, 79);
            panel7.Name = "panel7";
            panel7.Size = new Size(700, 20);
            panel7.TabIndex = 3;
            // 
            // adTsLabel
            // 
            adTsLabel.AutoSize = true;
            adTsLabel.Dock = DockStyle.Left;
            adTsLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adTsLabel.Location = new Point(556, 0);
            adTsLabel.Name = "adTsLabel";
            adTsLabel.Size = new Size(17, 19);
            adTsLabel.TabIndex = 8;
            adTsLabel.Text = "0";
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Dock = DockStyle.Left;
            label30.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label30.Location = new Point(452, 0);
            label30.Name = "label30";
            label30.Size = new Size(104, 19);
            label30.TabIndex = 7;
            label30.Text = "; Time Servers:";
            // 
            // adDcsLlabel
            // 
            adDcsLlabel.AutoSize = true;
            adDcsLlabel.Dock = DockStyle.Left;
            adDcsLlabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adDcsLlabel.Location = new Point(435, 0);
            adDcsLlabel.Name = "adDcsLlabel";
            adDcsLlabel.Size = new Size(17, 19);
            adDcsLlabel.TabIndex = 6;
            adDcsLlabel.Text = "0";
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Dock = DockStyle.Left;
            label32.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label32.Location = new Point(289, 0);
            label32.Name = "label32";
            label32.Size = new Size(146, 19);
            label32.TabIndex = 5;
            label32.Text = "; Domain Controllers:";
            // 
            // adExchangeLabel
            // 
            adExchangeLabel.AutoSize = true;
            adExchangeLabel.Dock = DockStyle.Left;
            adExchangeLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adExchangeLabel.Location = new Point(272, 0);
            adExchangeLabel.Name = "adExchangeLabel";
            adExchangeLabel.Size = new Size(17, 19);
            adExchangeLabel.TabIndex = 4;
            adExchangeLabel.Text = "0";
            // 
            // label34
            // 
            label34.AutoSize = true;
            label34.Dock = DockStyle.Left;
            label34.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label34.Location = new Point(138, 0);
            label34.Name = "label34";
            label34.Size = new Size(134, 19);
            label34.TabIndex = 3;
            label34.Text = "; Exchange Servers:";
            // 
            // adPrintersLabel
            // 
            adPrintersLabel.AutoSize = true;
            adPrintersLabel.Dock = DockStyle.Left;
            adPrintersLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adPrintersLabel.Location = new Point(121, 0);
            adPrintersLabel.Name = "adPrintersLabel";
            adPrintersLabel.Size = new Size(17, 19);
            adPrintersLabel.TabIndex = 1;
            adPrintersLabel.Text = "0";
            // 
            // label36
            // 
            label36.AutoSize = true;
            label36.Dock = DockStyle.Left;
            label36.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label36.Location = new Point(0, 0);
            label36.Name = "label36";
            label36.Size = new Size(121, 19);
            label36.TabIndex = 0;
            label36.Text = "Network Printers:";
            // 
            // panel6
            // 
            panel6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel6.Controls.Add(adDnsLabel);
            panel6.Controls.Add(label22);
            panel6.Controls.Add(adOusLabel);
            panel6.Controls.Add(label24);
            panel6.Controls.Add(adGpLabel);
            panel6.Controls.Add(label26);
            panel6.Controls.Add(adGroupsLabel);
            panel6.Controls.Add(label28);
            panel6.Location = new Point(0, 58);
            panel6.Name = "panel6";
            panel6.Size = new Size(700, 20);
            panel6.TabIndex = 2;
            // 
            // adDnsLabel
            // 
            adDnsLabel.AutoSize = true;
            adDnsLabel.Dock = DockStyle.Left;
            adDnsLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adDnsLabel.Location = new Point(377, 0);
            adDnsLabel.Name = "adDnsLabel";
            adDnsLabel.Size = new Size(17, 19);
            adDnsLabel.TabIndex = 8;
            adDnsLabel.Text = "0";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Dock = DockStyle.Left;
            label22.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label22.Location = new Point(273, 0);
            label22.Name = "label22";
            label22.Size = new Size(104, 19);
            label22.TabIndex = 7;
            label22.Text = "; DNS Records:";
            // 
            // adOusLabel
            // 
            adOusLabel.AutoSize = true;
            adOusLabel.Dock = DockStyle.Left;
            adOusLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adOusLabel.Location = new Point(256, 0);
            adOusLabel.Name = "adOusLabel";
            adOusLabel.Size = new Size(17, 19);
            adOusLabel.TabIndex = 6;
            adOusLabel.Text = "0";
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Dock = DockStyle.Left;
            label24.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label24.Location = new Point(207, 0);
            label24.Name = "label24";
            label24.Size = new Size(49, 19);
            label24.TabIndex = 5;
            label24.Text = "; OUs:";
            // 
            // adGpLabel
            // 
            adGpLabel.AutoSize = true;
            adGpLabel.Dock = DockStyle.Left;
            adGpLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adGpLabel.Location = new Point(190, 0);
            adGpLabel.Name = "adGpLabel";
            adGpLabel.Size = new Size(17, 19);
            adGpLabel.TabIndex = 4;
            adGpLabel.Text = "0";
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Dock = DockStyle.Left;
            label26.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label26.Location = new Point(76, 0);
            label26.Name = "label26";
            label26.Size = new Size(114, 19);
            label26.TabIndex = 3;
            label26.Text = "; Group Policies:";
            // 
            // adGroupsLabel
            // 
            adGroupsLabel.AutoSize = true;
            adGroupsLabel.Dock = DockStyle.Left;
            adGroupsLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adGroupsLabel.Location = new Point(59, 0);
            adGroupsLabel.Name = "adGroupsLabel";
            adGroupsLabel.Size = new Size(17, 19);
            adGroupsLabel.TabIndex = 1;
            adGroupsLabel.Text = "0";
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Dock = DockStyle.Left;
            label28.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label28.Location = new Point(0, 0);
            label28.Name = "label28";
            label28.Size = new Size(59, 19);
            label28.TabIndex = 0;
            label28.Text = "Groups:";
            // 
            // adTopPanel
            // 
            adTopPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            adTopPanel.Controls.Add(loginErrLabel);
            adTopPanel.Controls.Add(adConnectLlabel);
            adTopPanel.Controls.Add(label2);
            adTopPanel.Location = new Point(0, 0);
            adTopPanel.Name = "adTopPanel";
            adTopPanel.Size = new Size(700, 20);
            adTopPanel.TabIndex = 0;
            // 
            // loginErrLabel
            // 
            loginErrLabel.AutoSize = true;
            loginErrLabel.Dock = DockStyle.Left;
            loginErrLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            loginErrLabel.ForeColor = Color.Red;
            loginErrLabel.ImageAlign = ContentAlignment.MiddleRight;
            loginErrLabel.Location = new Point(197, 0);
            loginErrLabel.Name = "loginErrLabel";
            loginErrLabel.Size = new Size(103, 19);
            loginErrLabel.TabIndex = 2;
            loginErrLabel.Text = "Error Message";
            // 
            // adConnectLlabel
            // 
            adConnectLlabel.AutoSize = true;
            adConnectLlabel.Dock = DockStyle.Left;
            adConnectLlabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adConnectLlabel.Location = new Point(165, 0);
            adConnectLlabel.Name = "adConnectLlabel";
            adConnectLlabel.Size = new Size(32, 19);
            adConnectLlabel.TabIndex = 1;
            adConnectLlabel.Text = "YES";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Dock = DockStyle.Left;
            label2.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label2.Location = new Point(0, 0);
            label2.Name = "label2";
            label2.Size = new Size(165, 19);
            label2.TabIndex = 0;
            label2.Text = "Connection Established:";
            // 
            // SummaryControl
            // 
            BackColor = Color.White;
            Controls.Add(pushGroupBox);
            Controls.Add(networkComputersGroupBox);
            Controls.Add(sqlGroupBox);
            Controls.Add(adGroupBox);
            Name = "SummaryControl";
            Size = new Size(765, 671);
            pushGroupBox.ResumeLayout(false);
            pushPanel.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            networkComputersGroupBox.ResumeLayout(false);
            networkComputersPanel.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            networkComputersPanel2.ResumeLayout(false);
            networkComputersPanel2.PerformLayout();
            networkComputersPanel1.ResumeLayout(false);
            networkComputersPanel1.PerformLayout();
            sqlGroupBox.ResumeLayout(false);
            sqlPanel.ResumeLayout(false);
            sqlPanel.PerformLayout();
            adGroupBox.ResumeLayout(false);
            adPanel.ResumeLayout(false);
            adPanel.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            adTopPanel.ResumeLayout(false);
            adTopPanel.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Chooses which child of a group box is visible: the results panel p when not running, the
        /// group box's second child when running. InitializeComponent adds the panel as the only
        /// child, so index 1 relies on the constructor's AddLoadingControl call having added the
        /// next one. Each branch hides and re-shows only when its target is hidden, so repeated
        /// updates in the same state change nothing.
        /// </summary>
        private void SetRunningControls(Panel p, GroupBox g, bool running)
        {
            if (!running)
            {
                if (!p.Visible)
                {
                    AnalyzerForm.HideAllControls(g);
                    p.Visible = true;
                }
            }
            else
            {
                if (!g.Controls[1].Visible)
                {
                    AnalyzerForm.HideAllControls(g);
                    g.Controls[1].Visible = true;
                }
            }
        }



        #region API
        public SummaryControl(AnalyzerForm analyzerForm)
        {
            InitializeComponent();

            af = analyzerForm;

            // Every section starts in the running state and waits there until an Update call
            // passes false.
            bool running = true;
            AnalyzerForm.HideAllControls(networkComputersGroupBox);
            AnalyzerForm.AddLoadingControl(networkComputersGroupBox, "Waiting on results...", running, Color.White);
            AnalyzerForm.HideAllControls(pushGroupBox);
            AnalyzerForm.AddLoadingControl(pushGroupBox, "Waiting on results...", running, Color.White);
            AnalyzerForm.HideAllControls(adGroupBox);
            AnalyzerForm.AddLoadingControl(adGroupBox, "Waiting on results...", running, Color.White);
            AnalyzerForm.HideAllControls(sqlGroupBox);
            AnalyzerForm.AddLoadingControl(sqlGroupBox, "Waiting on results...", running, Color.White);
            // Clears the designer placeholder "Error Message" so that no error text appears before
            // the first AD update.
            loginErrLabel.Text = "";
        }

        public void UpdateAd(string connected, string errMsg, int domains, int computers, int users
            , int sas, int groups, int gps, int ous, int dns, int nps, int exchage, int dcs, int tss, bool running)
        {
            loginErrLabel.Text = errMsg;
            adConnectLlabel.Text = connected;
            adDomainsLabel.Text = domains.ToString() ?? "";
            adComputersLabel.Text = computers.ToString() ?? "";
            adUsersLabel.Text = users.ToString() ?? "";
            adSaLabel.Text = sas.ToString() ?? "";
            adGroupsLabel.Text = groups.ToString() ?? "";
            adGpLabel.Text = gps.ToString() ?? "";
            adOusLabel.Text = ous.ToString() ?? "";
            adDnsLabel.Text = dns.ToString() ?? "";
            adPrintersLabel.Text = nps.ToString() ?? "";
            adExchangeLabel.Text = exchage.ToString() ?? "";
            adDcsLlabel.Text = dcs.ToString() ?? "";
            adTsLabel.Text = tss.ToString() ?? "";

            // The error label is hidden only for the exact text "YES". Any other text shows it,
            // although in the "N/A" case the branch below hides the whole row that holds it.
            if (adConnectLlabel.Text == "YES")
            {
                loginErrLabel.Visible = false;
            }
            else
            {
                loginErrLabel.Visible = true;

            }

            // A connection text starting with "N/A" is the workgroup case. adPanel is shown
            // whatever running is, all its rows are hidden and only the workgroup message remains.
            // For example, "N/A" with running true still shows the message rather than the loading
            // control.
            if (connected.StartsWith("N/A"))
            {
                adPanel.Visible = true;
                AnalyzerForm.HideAllControls(adPanel);
                wgLabel.Visible = true;
            }
            else
            {
                // Any other text hides the workgroup message and uses the normal loading/results
                // switch.
                wgLabel.Visible = false;

                SetRunningControls(adPanel, adGroupBox, running);
            }
        }

        public void UpdateInternet(string msg, string internetConnected, string ndtResults, string whoisResults, bool running)
        {
        }

        public void UpdateNetworkComputers(string msg, int total, int pingable, int wmi, int reg, int fullAccess
            , int partialAccess, int noAccess, bool running)
        {

            // Counts are written even while running, so they are already current when the panel is
            // revealed.
            totalIpsLabel.Text = total.ToString() ?? "";
            pingableLabel.Text = pingable.ToString() ?? "";
            wmiLabel.Text = wmi.ToString() ?? "";
            regLabel.Text = reg.ToString() ?? "";
            fullLabel.Text = fullAccess.ToString() ?? "";
            noneLabel.Text = noAccess.ToString() ?? "";
            partialLabel.Text = partialAccess.ToString() ?? "";

            // A call with running true keeps the waiting control; the first call with running
            // false reveals all three rows of counts.
            SetRunningControls(networkComputersPanel, networkComputersGroupBox, running);
        }


        public void UpdateSql(string msg, int count, bool running)
        {
            sqlResultsLabel.Text = count.ToString() ?? "";

            SetRunningControls(sqlPanel, sqlGroupBox, running);
        }

        public void UpdatePush(string msg, int total, int success, int failed, bool running)
        {
            totalIpsPushLabel.Text = total.ToString() ?? "";
            pushSuccessLabel.Text = success.ToString() ?? "";
            pushFailLabel.Text = failed.ToString() ?? "";

            // Push results follow the same switch: the two rows appear only once a call passes
            // running as false.
            SetRunningControls(pushPanel, pushGroupBox, running);
        }
        #endregion

        private void adPanel_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
