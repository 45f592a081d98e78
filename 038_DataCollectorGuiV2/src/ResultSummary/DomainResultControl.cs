/*
 * Shows one domain's result counts in a WinForms control with two group boxes: computer
 * accessibility and Active Directory object totals. Counts arrive either as integers from the
 * caller or by counting SQLite rows filtered on the domain id. Each count lives only in its
 * label's Text, so SaveToFile writes whatever was last set, or the designer text "0000" if nothing
 * was set. DomainSummary is a plain bundle of per-domain counters that start at zero.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using NetworkDetectiveHelper;

namespace DataCollectorGuiV2.ResultSummary
{
    public class DomainSummary
    {
        public string name = "";
        public int computersTotal = 0;
        public int computersAccessible = 0;
        public int computersNonAccessible = 0;
        public int issueWmi = 0;
        public int issueReg = 0;

        public int domainControllers = 0;
        public int exchangeServers = 0;
        public int serviceAccounts = 0;
        public int groupPolicies = 0;
        public int groups = 0;
        public int users = 0;
        public int services = 0;
        public int ous = 0;
        public int dnsRecords = 0;
        public int printers = 0;
    }

    public class DomainResultControl : UserControl
    {
        private Label label1;
        private Label domainLabel;
        private GroupBox groupBox1;
        private Label badComputers;
        private Label goodComputers;
        private Label totalComputers;
        private Label registryIssues;
        private Label wmiIssues;
        private Label label11;
        private Label label12;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label label13;
        private GroupBox groupBox2;
        private Label groupPolicies;
        private Label label9;
        private Label serviceAccounts;
        private Label exchangeServers;
        private Label dcs;
        private Label label15;
        private Label label16;
        private Label label17;
        private Label printers;
        private Label label19;
        private Label dnsRecords;
        private Label label21;
        private Label ous;
        private Label services;
        private Label users;
        private Label label25;
        private Label label26;
        private Label label27;
        private Label groups;
        private Label label14;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first because it creates domainLabel. Before that call the
        /// field is null and setting Text would throw. The name replaces the designer's placeholder
        /// text.
        /// </summary>
        public DomainResultControl(string name)
        {
            InitializeComponent();

            this.domainLabel.Text = name;
        }

        /// <summary>
        /// Each int becomes text through string concatenation, so 1234 shows as "1234" with no
        /// grouping. The labels are right-aligned, so the digits line up on the right.
        /// </summary>
        public void SetComputerValues(int computersTotal, int computerAccessible, int computersNonAccessible, int issuesWmi, int issuesRemoteRegistry)
        {
            this.totalComputers.Text = "" + computersTotal;
            this.goodComputers.Text = "" + computerAccessible;
            this.badComputers.Text = "" + computersNonAccessible;
            this.wmiIssues.Text = "" + issuesWmi;
            this.registryIssues.Text = "" + issuesRemoteRegistry;
        }

        /// <summary>
        /// The parameter order differs from the on-screen layout, and the domain controller count
        /// comes last. The printers label is hidden (Visible = false), so printersCount is stored
        /// but not shown, although SaveToFile still writes it.
        /// </summary>
        public void SetAdValues(int dnsRecordsCount, int exchangeServersCount, int groupPoliciesCount, int groupsCount, int ousCount, int printersCount, int serviceAccountsCount, int servicesCount, int usersCount, int domainControlsCount)
        {
            this.dnsRecords.Text = "" + dnsRecordsCount;
            this.exchangeServers.Text = "" + exchangeServersCount;
            this.groupPolicies.Text = "" + groupPoliciesCount;
            this.groups.Text = "" + groupsCount;
            this.ous.Text = "" + ousCount;
            this.printers.Text = "" + printersCount;
            this.serviceAccounts.Text = "" + serviceAccountsCount;
            this.services.Text = "" + servicesCount;
            this.users.Text = "" + usersCount;
            this.dcs.Text = "" + domainControlsCount;
        }

        /// <summary>
        /// The numbers are read back from the labels, so the file matches what the control shows.
        /// The caller owns streamWriter: it is neither flushed nor closed here.
        /// </summary>
        public void SaveToFile(System.IO.StreamWriter streamWriter, bool includeHeaders, string delimiter)
        {
            if (includeHeaders == true)
            {
                if (delimiter == "<auto>")
                {
                    // With "<auto>", the method writes an indented block whose padding aligns the
                    // values, for example "      Total:          42".
                    streamWriter.WriteLine("Domain: " + this.domainLabel.Text);
                    streamWriter.WriteLine("   Computers:         ");
                    streamWriter.WriteLine("      Total:          " + this.totalComputers.Text);
                    streamWriter.WriteLine("      Accessible:     " + this.goodComputers.Text);
                    streamWriter.WriteLine("      Non-Accessible: " + this.badComputers.Text);
                    streamWriter.WriteLine("      Non-Accessible Because: ");
                    streamWriter.WriteLine("         WMI:             " + this.wmiIssues.Text);
                    streamWriter.WriteLine("         Remote Registry: " + this.registryIssues.Text);
                    streamWriter.WriteLine("   Active Directory: ");
                    streamWriter.WriteLine("      Domain Controller: " + this.dcs.Text);
                    streamWriter.WriteLine("      Exchange Servers:  " + this.exchangeServers.Text);
                    streamWriter.WriteLine("      Service Accounts:  " + this.serviceAccounts.Text);
                    streamWriter.WriteLine("      Groups Policies:   " + this.groupPolicies.Text);
                    streamWriter.WriteLine("      Groups:            " + this.groups.Text);
                    streamWriter.WriteLine("      Users:             " + this.users.Text);
                    streamWriter.WriteLine("      Services:          " + this.services.Text);
                    streamWriter.WriteLine("      OUs:               " + this.ous.Text);
                    streamWriter.WriteLine("      DNS Records:       " + this.dnsRecords.Text);
                    streamWriter.WriteLine("      Printers:          " + this.printers.Text);
                }
                else
                {
                    streamWriter.WriteLine("      Printers:          " + this.printers.Text);
                }
            }
            else
            {
            }
        }

        /// <summary>
        /// Builds each filter by concatenating the id, so domainId 3 gives "domainId = 3". One temp
        /// variable is passed by ref to every call. Printers is not queried, so that label keeps
        /// its earlier text.
        /// </summary>
        public void SetAdValues(SQLiteHelper.SQLiteDatabase db, int domainId, string domainName)
        {
            int temp = 0;

            db.GetCountFromTable("dnsArecords", "domainId = " + domainId, ref temp);
            this.dnsRecords.Text = "" + temp;

            db.GetCountFromTable("groupPolicies", "domainId = " + domainId, ref temp);
            this.groupPolicies.Text = "" + temp;

            db.GetCountFromTable("groups", "domainId = " + domainId, ref temp);
            this.groups.Text = "" + temp;

            db.GetCountFromTable("exchangeServers", "domainId = " + domainId, ref temp);
            this.exchangeServers.Text = "" + temp;

            db.GetCountFromTable("ous", "domainId = " + domainId, ref temp);
            this.ous.Text = "" + temp;

            db.GetCountFromTable("serviceAccounts", "domainId = " + domainId, ref temp);
            this.serviceAccounts.Text = "" + temp;

            db.GetCountFromTable("users", "domainId = " + domainId, ref temp);
            this.users.Text = "" + temp;

            db.GetCountFromTable("domainControllers", "domainId = " + domainId, ref temp);
            this.dcs.Text = "" + temp;

            // Presetting "0" means an empty result or an unparsable count shows 0 instead of a
            // stale value.
            this.services.Text = "0";
            System.Data.DataTable tempdt = new System.Data.DataTable();
            // Services are counted through computers, because the join matches computers on
            // domainId. For example, two computers in domain 3 with 4 and 5 services give 9.
            string tempS = db.GetDataTable("select count(*) from services as a join computers as b on (b.id = a.computerId and b.domainId = " + domainId + ")", ref tempdt);
            if (tempdt.Rows.Count > 0)
            {
                // TryParse keeps a non-numeric cell from throwing. When it fails, the label keeps
                // the preset "0".
                if (int.TryParse(SqliteHelper.GetStringFromDataRow(tempdt.Rows[0], 0), out temp))
                    this.services.Text = "" + temp;
            }
        }
        
        /// <summary>
        /// In the code shown, components stays null, so the guard skips it. base.Dispose releases
        /// the child controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Creates every label, nests them in the two group boxes, and places them at fixed pixel
		/// positions. SuspendLayout and ResumeLayout batch the layout work until all controls are
		/// added. Printers and its caption start hidden.
		/// </summary>
		private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.domainLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.badComputers = new System.Windows.Forms.Label();
            this.goodComputers = new System.Windows.Forms.Label();
            this.totalComputers = new System.Windows.Forms.Label();
            this.registryIssues = new System.Windows.Forms.Label();
            this.wmiIssues = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groups = new System.Windows.Forms.Label();
            this.groupPolicies = new System.Windows.Forms.Label();
            this.serviceAccounts = new System.Windows.Forms.Label();
            this.exchangeServers = new System.Windows.Forms.Label();
            this.dcs = new System.Windows.Forms.Label();
            this.printers = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.dnsRecords = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.ous = new System.Windows.Forms.Label();
            this.services = new System.Windows.Forms.Label();
            this.users = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Domain:";
            // 
            // domainLabel
            // 
            this.domainLabel.AutoSize = true;
            this.domainLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.domainLabel.Location = new System.Drawing.Point(56, 4);
            this.domainLabel.Name = "domainLabel";
            this.domainLabel.Size = new System.Drawing.Size(48, 13);
            this.domainLabel.TabIndex = 1;
            this.domainLabel.Text = "corp.example";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.badComputers);
            this.groupBox1.Controls.Add(this.goodComputers);
            this.groupBox1.Controls.Add(this.totalComputers);
            this.groupBox1.Controls.Add(this.registryIssues);
            this.groupBox1.Controls.Add(this.wmiIssues);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(12, 20);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(296, 63);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Computers";
            // 
            // badComputers
            // 
            this.badComputers.Location = new System.Drawing.Point(85, 45);
            this.badComputers.Name = "badComputers";
            this.badComputers.Size = new System.Drawing.Size(33, 13);
            this.badComputers.TabIndex = 19;
            this.badComputers.Text = "0000";
            this.badComputers.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // goodComputers
            // 
            this.goodComputers.Location = new System.Drawing.Point(85, 32);
            this.goodComputers.Name = "goodComputers";
            this.goodComputers.Size = new System.Drawing.Size(33, 13);
            this.goodComputers.TabIndex = 18;
            this.goodComputers.Text = "0000";
            this.goodComputers.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // totalComputers
            // 
            this.totalComputers.Location = new System.Drawing.Point(85, 19);
            this.totalComputers.Name = "totalComputers";
            this.totalComputers.Size = new System.Drawing.Size(33, 13);
            this.totalComputers.TabIndex = 17;
            this.totalComputers.Text = "0000";
            this.totalComputers.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // registryIssues
            // 
            this.registryIssues.Location = new System.Drawing.Point(256, 45);
            this.registryIssues.Name = "registryIssues";
            this.registryIssues.Size = new System.Drawing.Size(33, 13);
            this.registryIssues.TabIndex = 24;
            this.registryIssues.Text = "0000";
            this.registryIssues.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // wmiIssues
            // 
            this.wmiIssues.Location = new System.Drawing.Point(256, 32);
            this.wmiIssues.Name = "wmiIssues";
            this.wmiIssues.Size = new System.Drawing.Size(33, 13);
            this.wmiIssues.TabIndex = 23;
            this.wmiIssues.Text = "0000";
            this.wmiIssues.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(158, 45);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(102, 13);
            this.label11.TabIndex = 22;
            this.label11.Text = "Remote Registry:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(196, 32);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(64, 13);
            this.label12.TabIndex = 21;
            this.label12.Text = "WMI:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 45);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(84, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Non-Accessible:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(20, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Accessible:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(17, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 16);
            this.label2.TabIndex = 14;
            this.label2.Text = "Total:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(130, 19);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(133, 13);
            this.label13.TabIndex = 20;
            this.label13.Text = "Non-Accessible Because:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.groups);
            this.groupBox2.Controls.Add(this.groupPolicies);
            this.groupBox2.Controls.Add(this.serviceAccounts);
            this.groupBox2.Controls.Add(this.exchangeServers);
            this.groupBox2.Controls.Add(this.dcs);
            this.groupBox2.Controls.Add(this.printers);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.dnsRecords);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.ous);
            this.groupBox2.Controls.Add(this.services);
            this.groupBox2.Controls.Add(this.users);
            this.groupBox2.Controls.Add(this.label25);
            this.groupBox2.Controls.Add(this.label26);
            this.groupBox2.Controls.Add(this.label27);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Location = new System.Drawing.Point(12, 89);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(296, 90);
            this.groupBox2.TabIndex = 21;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Active Directory";
            // 
            // groups
            // 
            this.groups.Location = new System.Drawing.Point(109, 71);
            this.groups.Name = "groups";
            this.groups.Size = new System.Drawing.Size(33, 13);
            this.groups.TabIndex = 23;
            this.groups.Text = "0000";
            this.groups.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupPolicies
            // 
            this.groupPolicies.Location = new System.Drawing.Point(109, 58);
            this.groupPolicies.Name = "groupPolicies";
            this.groupPolicies.Size = new System.Drawing.Size(33, 13);
            this.groupPolicies.TabIndex = 21;
            this.groupPolicies.Text = "0000";
            this.groupPolicies.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // serviceAccounts
            // 
            this.serviceAccounts.Location = new System.Drawing.Point(109, 45);
            this.serviceAccounts.Name = "serviceAccounts";
            this.serviceAccounts.Size = new System.Drawing.Size(33, 13);
            this.serviceAccounts.TabIndex = 19;
            this.serviceAccounts.Text = "0000";
            this.serviceAccounts.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // exchangeServers
            // 
            this.exchangeServers.Location = new System.Drawing.Point(109, 32);
            this.exchangeServers.Name = "exchangeServers";
            this.exchangeServers.Size = new System.Drawing.Size(33, 13);
            this.exchangeServers.TabIndex = 18;
            this.exchangeServers.Text = "0000";
            this.exchangeServers.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // dcs
            // 
            this.dcs.Location = new System.Drawing.Point(109, 19);
            this.dcs.Name = "dcs";
            this.dcs.Size = new System.Drawing.Size(33, 13);
            this.dcs.TabIndex = 17;
            this.dcs.Text = "0000";
            this.dcs.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // printers
            // 
            this.printers.Location = new System.Drawing.Point(256, 71);
            this.printers.Name = "printers";
            this.printers.Size = new System.Drawing.Size(33, 13);
            this.printers.TabIndex = 33;
            this.printers.Text = "0000";
            this.printers.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.printers.Visible = false;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(172, 71);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(84, 13);
            this.label19.TabIndex = 32;
            this.label19.Text = "Printers:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label19.Visible = false;
            // 
            // dnsRecords
            // 
            this.dnsRecords.Location = new System.Drawing.Point(256, 58);
            this.dnsRecords.Name = "dnsRecords";
            this.dnsRecords.Size = new System.Drawing.Size(33, 13);
            this.dnsRecords.TabIndex = 31;
            this.dnsRecords.Text = "0000";
            this.dnsRecords.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(172, 58);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(84, 13);
            this.label21.TabIndex = 30;
            this.label21.Text = "DNS Records";
            this.label21.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ous
            // 
            this.ous.Location = new System.Drawing.Point(256, 45);
            this.ous.Name = "ous";
            this.ous.Size = new System.Drawing.Size(33, 13);
            this.ous.TabIndex = 29;
            this.ous.Text = "0000";
            this.ous.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // services
            // 
            this.services.Location = new System.Drawing.Point(256, 32);
            this.services.Name = "services";
            this.services.Size = new System.Drawing.Size(33, 13);
            this.services.TabIndex = 28;
            this.services.Text = "0000";
            this.services.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // users
            // 
            this.users.Location = new System.Drawing.Point(256, 19);
            this.users.Name = "users";
            this.users.Size = new System.Drawing.Size(33, 13);
            this.users.TabIndex = 27;
            this.users.Text = "0000";
            this.users.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(172, 45);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(84, 13);
            this.label25.TabIndex = 26;
            this.label25.Text = "OUs:";
            this.label25.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(169, 32);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(87, 13);
            this.label26.TabIndex = 25;
            this.label26.Text = "Services:";
            this.label26.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(187, 19);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(69, 16);
            this.label27.TabIndex = 24;
            this.label27.Text = "Users:";
            this.label27.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(20, 71);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(90, 13);
            this.label14.TabIndex = 22;
            this.label14.Text = "Groups:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(13, 58);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(97, 13);
            this.label9.TabIndex = 20;
            this.label9.Text = "Group Policies:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(13, 45);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(97, 13);
            this.label15.TabIndex = 16;
            this.label15.Text = "Service Accounts:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(10, 32);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(100, 13);
            this.label16.TabIndex = 15;
            this.label16.Text = "Exchange Servers:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(7, 19);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(103, 13);
            this.label17.TabIndex = 14;
            this.label17.Text = "Domain Controllers:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // DomainResultControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.domainLabel);
            this.Controls.Add(this.label1);
            this.Name = "DomainResultControl";
            this.Size = new System.Drawing.Size(311, 184);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
