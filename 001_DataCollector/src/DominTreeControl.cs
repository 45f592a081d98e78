/*
 * Shows domains and their OU hierarchies as a checkbox tree so a user can pick whole domains or
 * single OUs, and converts that pick to and from a "domain,ou,ou;domain" settings string and
 * command-line flags. A typical flow runs in this order: LoadSettings fills selectedDomainList
 * from saved text, SetDomains builds the tree and pre-checks those selections, and the check
 * handlers track the user's edits. ValidateControls then reads the tree back into
 * selectedDomainList, which AddFlags and GetOuList format. Node text colour carries the selection
 * state: black is unselected, selectedColor is chosen, partialColor is an ancestor of a chosen
 * node, and grey is a descendant locked under a chosen parent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Utility.DomainController;
using System.Drawing;

using Microsoft.Win32;

namespace DataCollector {
    public partial class DominTreeControl : UserControl {
        /// <summary>
        /// Primary domain set by ValidateControls: the first selected domain, or the first tree
        /// node when all domains are used.
        /// </summary>
        public string domain = "";
        /// <summary>
        /// Shared by LoadSettings, SetDomains, ValidateControls, AddFlags and GetOuList; a domain
        /// with an empty ouList stands for the whole domain, otherwise its entries are lower-cased
        /// OU paths such as "sales/east".
        /// </summary>
        public List<DcDomain> selectedDomainList = new List<DcDomain>();         
        /// <summary>
        /// Set by ValidateControls: true when domains are not specified, false otherwise.
        /// </summary>
        public bool allDomains = false;
        /// <summary>
        /// ValidateControls and GetSelectedOuEndPoints read selection back from ForeColor, not
        /// Checked, so these two colours must differ from each other and from Black and GrayText.
        /// </summary>
        public Color selectedColor = Color.DarkGreen;
        public Color partialColor = Color.DarkOrange;
        /// <summary>
        /// Descendants locked under a checked parent; BeforeCheck cancels user clicks on them and
        /// UnCheckAndEnableAllChildNodes releases them.
        /// </summary>
        List<TreeNode> disabledNodes = new List<TreeNode>();
        /// <summary>
        /// Node references recorded by GetExpandedNodes and re-expanded by SetExpandedNodes.
        /// </summary>
        List<TreeNode> expandedNodes = new List<TreeNode>();
        public DominTreeControl() {
            InitializeComponent();
        }
        /// <summary>
        /// Rebuilds the tree from domainList and then re-applies selectedDomainList, so selections
        /// loaded by LoadSettings must be in place before this call. The caller's list is sorted in
        /// place by DomainComparer.
        /// </summary>
        public void SetDomains(List<DcDomain> domainList) {
            
            DomainComparer dc = new DomainComparer();
            domainList.Sort(dc);

            treeView1.Nodes.Clear();
            TreeNode node;            
            foreach (DcDomain domain in domainList) {
                // add domain to list.                
                node = treeView1.Nodes.Add(domain.domainName);
                node.ForeColor = Color.Black;
                // Tag holds the name used for lookups, and FindNodeByTag matches it
                // case-insensitively against saved names.
                node.Tag = domain.domainName;
                // add ous to the node if any.
                foreach (string ou in domain.ouList) {
                    AddNodeToTree(node, ou);
                }
            }
           
            // Selecting all of the passed in OUS
            foreach (DcDomain selectedDomain in selectedDomainList) {             
                // Only top-level nodes are searched, so a saved name can match a domain but never
                // an OU.
                TreeNode domainNode = FindNodeByTag(treeView1, selectedDomain.domainName);
                if (domainNode == null) continue;
                TreeNode ouNode;
                // An empty OU list means the whole domain was chosen: the domain is checked and
                // every OU under it is locked grey.
                if (selectedDomain.ouList.Count == 0) {
                    // When selected domain then  select the whole domain.
                    domainNode.ForeColor = selectedColor;
                    domainNode.Checked = true;
                    // Setting Checked from code raises AfterCheck with TreeViewAction.Unknown,
                    // which the handler ignores, so colours and locking are applied here directly.
                    CheckAndDisableAllChildNodes(domainNode);
                }
                foreach (string ou in selectedDomain.ouList) {
                    // Saved OUs are lower-cased full paths, matched case-insensitively against the
                    // full-path tags that AddNodeToTree stores, so "sales/east" finds the node
                    // tagged "Sales/East".
                    ouNode = FindNodeByTag(domainNode, ou);
                    if (ouNode == null) continue;
                    ouNode.ForeColor = selectedColor;
                    ouNode.Checked = true;
                    // Marks every ancestor as partial, up to and including the domain node, so
                    // GetSelectedOuEndPoints will descend to this OU.
                    SetPartialParentNode(ouNode.Parent);
                }                
            }
            // Expands checked nodes and their ancestors so restored selections are visible.
            ExpandAllSelectedNodes();
        }
        /// <summary>
        /// Linear, case-insensitive search of top-level nodes only; returns null when none match.
        /// </summary>
        private TreeNode FindNodeByTag(TreeView tv, string tag) {
            foreach (TreeNode node in tv.Nodes) {
                if (node.Tag.ToString().ToLower() == tag.ToLower())
                    return node;
            }
            return null;
        }
        /// <summary>
        /// Depth-first search through every descendant of parentNode, not parentNode itself;
        /// returns the first case-insensitive tag match, or null.
        /// </summary>
        private TreeNode FindNodeByTag(TreeNode parentNode, string tag) {
            TreeNode resultNode = null;
            foreach (TreeNode node in parentNode.Nodes) {
                if (node.Tag.ToString().ToLower() == tag.ToLower()) return node; 
                resultNode = FindNodeByTag(node, tag);
                if (resultNode != null) return resultNode;                                
            }
            return null;
        }
        /// <summary>
        /// Creates any missing nodes along a slash-separated OU path under domainNode and returns
        /// the last one. For example, "Sales/East" looks for tag "Sales" under the domain and
        /// creates it if absent, then looks for tag "Sales/East" under that node. The new node
        /// shows only "East", but its tag keeps the full path. Because matching ignores case,
        /// "sales/east" later reuses the same nodes.
        /// </summary>
        private TreeNode AddNodeToTree(TreeNode domainNode, string ou) {
            string[] ous = ou.Split('/');
            TreeNode ouNode = null;
            string tag = "";
            TreeNode searchNode = domainNode;
            // Find or build all the nodes down to the end point.
            for (int i = 0; i < ous.Length; i++) {
                // The tag is the path to this node.
                if (i == 0) tag = ous[i]; else tag = tag + "/" + ous[i];
                // Because tags carry the whole path prefix, a segment with the same name in
                // another branch is never matched.
                ouNode = FindNodeByTag(searchNode, tag);
                // If we couldn't find the node then it doesn't exist and needs to be created.
                if (ouNode == null) {
                    ouNode = new TreeNode(ous[i]);
                    ouNode.ForeColor = Color.Black;
                    ouNode.Tag = tag;
                    searchNode.Nodes.Add(ouNode);
                }
                // Reset the node we are searching within.
                searchNode = ouNode;
            }
            return ouNode;
        }       
        /// <summary>
        /// Recursively checks every descendant and locks it grey with ImageIndex 1; the Contains
        /// test keeps each node in disabledNodes only once when a subtree is locked again.
        /// </summary>
        private void CheckAndDisableAllChildNodes(TreeNode treeNode) {
            foreach (TreeNode node in treeNode.Nodes) {
                node.Checked = true;
                if (!disabledNodes.Contains(node)) {
                    node.ForeColor = System.Drawing.SystemColors.GrayText;                    
                    node.ToolTipText = "Cannot modify the child of a selected parent node.";
                    node.ImageIndex = 1;
                    disabledNodes.Add(node);
                }
                if (node.Nodes.Count > 0)
                    CheckAndDisableAllChildNodes(node);
            }
        }
        /// <summary>
        /// Recursively checks every descendant without colouring or locking it.
        /// </summary>
        private void CheckAllChildNodes(TreeNode treeNode) {
            foreach (TreeNode node in treeNode.Nodes) {
                node.Checked = true;
                if (node.Nodes.Count > 0)
                    CheckAllChildNodes(node);
            }
        }
        /// <summary>
        /// Recursively unchecks every descendant and leaves colours and locks as they are.
        /// </summary>
        private void UnCheckAllChildNodes(TreeNode treeNode) {
            foreach (TreeNode node in treeNode.Nodes) {
                node.Checked = false;
                if (node.Nodes.Count > 0)
                    UnCheckAllChildNodes(node);
            }
        }
        /// <summary>
        /// Unchecks every descendant. Only the locked ones are restored to black text, have their
        /// tooltip cleared, get ImageIndex 2 and lose their lock.
        /// </summary>
        private void UnCheckAndEnableAllChildNodes(TreeNode treeNode) {
            foreach (TreeNode node in treeNode.Nodes) {
                node.Checked = false;
                if (disabledNodes.Contains(node)) {
                    node.ForeColor = System.Drawing.Color.Black;
                    node.ToolTipText = "";
                    node.ImageIndex = 2;
                    disabledNodes.Remove(node);
                }
                if (node.Nodes.Count > 0)
                    UnCheckAndEnableAllChildNodes(node);
            }                        
        }
        /// <summary>
        /// Checks node and each ancestor up to the root; a null node ends the recursion.
        /// </summary>
        private void CheckParentNode(TreeNode node) {
            if (node == null) return;
            node.Checked = true;
            if (node.Parent != null)
                CheckParentNode(node.Parent);                                    
        }
        /// <summary>
        /// Colours node and every ancestor up to the root as partial, leaving their Checked state
        /// as it is.
        /// </summary>
        private void SetPartialParentNode(TreeNode node) {            
            if (node == null) return;
            node.ForeColor = partialColor;
            node.ToolTipText = "Has sub-nodes checked.";
            SetPartialParentNode(node.Parent);
        }
        /// <summary>
        /// Reacts only to user checks made by mouse or keyboard; changes made from code arrive as
        /// Unknown and are skipped, which also keeps the child updates below from re-entering this
        /// handler. Checking a node locks its subtree and marks its ancestors partial, while
        /// unchecking releases the subtree and turns the node black. Exceptions are swallowed.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e) {
            try {
                if (e.Action != TreeViewAction.Unknown) {
                    if (e.Node.Nodes.Count > 0) {
                        if (e.Node.Checked)
                            CheckAndDisableAllChildNodes(e.Node);
                        else
                           UnCheckAndEnableAllChildNodes(e.Node);
                    }
                    if (e.Node.Checked == true) {
                        e.Node.ForeColor = selectedColor;
                        // A checked parent would already have locked this node, so only an
                        // unchecked parent needs the partial marking.
                        if (e.Node.Parent != null)
                            if (e.Node.Parent.Checked == false)
                                SetPartialParentNode(e.Node.Parent);
                    }
                    else e.Node.ForeColor = Color.Black;                        
                }

            }
            catch {

            }
        }        
        /// <summary>
        /// Walks upward, unchecking each node whose children are all unchecked, and stops at the
        /// first one that still has a checked child.
        /// </summary>
        private void UncheckParentNodesIfNoChildrenChecked(TreeNode node) {
            if (node == null) return;
            bool hasChecked = false;
            foreach (TreeNode childNode in node.Nodes) {
                if (childNode.Checked) {
                    hasChecked = true;
                    break;
                }
            }
            if (!hasChecked) {
                node.Checked = false;
                UncheckParentNodesIfNoChildrenChecked(node.Parent);
            }
        }
        
        /// <summary>
        /// Reads the tree back into selectedDomainList and sets domain and allDomains, returning an
        /// error message or an empty string on success. AddFlags and GetOuList read the list this
        /// fills, so this must run first.
        /// </summary>
        public string ValidateControls(bool specifyDomains) {
            if (treeView1.Nodes.Count < 1) return "No domains found!";
                        
            allDomains = false;
            selectedDomainList.Clear();
            // Selecting specific domains.
            if (specifyDomains) {
                // looping through the domains.
                foreach (TreeNode domainNode in treeView1.Nodes) {                    
                    // The domain should only be added if an OU from it has been
                    // selected including if the domain has been selected.
                    if (domainNode.ForeColor == Color.Black ) 
                        continue;

                    // adding the domain with its selected ous to the list.
                    DcDomain domain = new DcDomain();
                    domain.domainName = domainNode.Text;
                    // A fully selected domain has only grey OUs, so nothing is collected and the
                    // empty list stands for the whole domain.
                    GetSelectedOuEndPoints(domainNode, ref domain.ouList);
                    selectedDomainList.Add(domain);
                }
                if (selectedDomainList.Count < 1) {
                    return "No OUs selected!";
                }

                // Setting first domain as primary domain.
                domain = selectedDomainList[0].domainName;
            }
            else {
                // Setting all domains as all.
                allDomains = true;
                // Setting first domain as primary domain.
                domain = treeView1.Nodes[0].Text; 
            }
            return "";
        }
        /// <summary>
        /// Appends "-adous" and a "domain,ou,ou;domain" value when specific domains are chosen;
        /// with all domains, or with an empty selection, nothing is added. For example, A with OUs
        /// "x" and "y/z", followed by B with none, gives "A,x,y/z;B", the same format LoadSettings
        /// parses.
        /// </summary>
        public void AddFlags(List<string> flags, bool specifyDomains) {
            // specified domains
            if (specifyDomains) {
                // looping though the selected domains.
                if (selectedDomainList.Count < 1) return;
                string domainlist = "";
                for (int i = 0; i < selectedDomainList.Count; i++) {
                    DcDomain domain = selectedDomainList[i];
                    if (i == 0) domainlist = domain.domainName;
                    else domainlist = domainlist + ";" + domain.domainName;
                    // looping through its ous.
                    for (int j = 0; j < domain.ouList.Count; j++) {
                       domainlist = domainlist + "," + domain.ouList[j];
                    }                    
                }
                if (domainlist != "") {
                    flags.Add("-adous");
                    flags.Add(domainlist);
                }
            }
        }
        /// <summary>
        /// Parses a saved selection string into selectedDomainList and checks the matching radio
        /// button; an empty string means all domains and leaves the list empty. Each ';' part is a
        /// domain name followed by ','-separated OUs, which are lower-cased and each added once.
        /// Exceptions are swallowed, keeping whatever was parsed so far.
        /// </summary>
        public void LoadSettings(string data, ref RadioButton radioButtonDomainsAll, ref RadioButton radioButtonDomainsSpecify) {
            //default: empty
            //specify: domain1;domain2.example,ou1_1,ou1_2;domain2,ou2_1,ou2_2
            try {
                DcDomain currentDomain;
                selectedDomainList.Clear();
                string[] domains;
                string[] domainSettings;
                if (data == "") {
                    // Doing all domains
                    radioButtonDomainsAll.Checked = true;
                }
                else {
                    // Doing specifed domains.
                    radioButtonDomainsSpecify.Checked = true;

                    domains = data.Split(';');
                    foreach (string domainData in domains) {
                        domainSettings = domainData.Split(',');
                        currentDomain = new DcDomain();
                        // The first comma field is the domain name; a part with no commas gives a
                        // domain with no OUs, which stands for the whole domain.
                        currentDomain.domainName = domainSettings[0];
                        for(int i = 1; i < domainSettings.Length; i++){
                            // Avoiding duplicates.                                
                            if (!currentDomain.ouList.Contains(domainSettings[i].ToLower()))
                                currentDomain.ouList.Add(domainSettings[i].ToLower());
                        }                            
                        selectedDomainList.Add(currentDomain);
                    }                        
                }                   
            }
            catch {                
            }
        }
        /// <summary>
        /// Depth-first walk that records every expanded node in this subtree, parents before
        /// children.
        /// </summary>
        private void GetExpandedNodes(TreeNode node) {        
            if (node.IsExpanded)
                expandedNodes.Add(node);
            
            foreach (TreeNode childNode in node.Nodes) 
                GetExpandedNodes(childNode);
        }
        /// <summary>
        /// Replaces the saved snapshot with the nodes that are expanded now.
        /// </summary>
        public void GetExpandedNodes() {
            expandedNodes.Clear();
            foreach (TreeNode node in treeView1.Nodes)
                GetExpandedNodes(node);            
        }
        /// <summary>
        /// Re-expands the node objects saved by GetExpandedNodes; each Expand is guarded so one
        /// failure does not stop the rest.
        /// </summary>
        public void SetExpandedNodes() {
            foreach (TreeNode node in expandedNodes) {
                try {
                    node.Expand();
                }
                catch {
                }
            }
        }

        private void expandLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            treeView1.ExpandAll();
        }

        private void collapseLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            treeView1.CollapseAll();
        }

        /// <summary>
        /// Returns the text of the first top-level node, or "nodomain" when the tree is empty and
        /// the index throws.
        /// </summary>
        public string GetFirstDomain() {
            string firstDomain;
            try {
                firstDomain = treeView1.Nodes[0].Text;
            }
            catch {
                firstDomain = "nodomain";
            }
            return firstDomain;
        }
        /// <summary>
        /// Expands every checked node plus all of its ancestors, and collapses nothing.
        /// </summary>
        private void ExpandAllSelectedNodes() {
            foreach (TreeNode node in treeView1.Nodes)
                ExpandAllSelectedNodes(node);

        }
        private void ExpandAllParentNodes(TreeNode node) {
            if (node == null) return;
            node.Expand();
            ExpandAllParentNodes(node.Parent);
        }        
        /// <summary>
        /// Visits every node, including the children of unchecked nodes, because a checked OU may
        /// sit below unchecked ones.
        /// </summary>
        private void ExpandAllSelectedNodes(TreeNode treeNode) {
            if (treeNode == null) return;
            if (treeNode.Checked) {
                treeNode.Expand();
                ExpandAllParentNodes(treeNode.Parent);
            }
            foreach (TreeNode node in treeNode.Nodes) {
                ExpandAllSelectedNodes(node);
            }
        }      
        /// <summary>
        /// True only when node and every descendant are checked, stopping at the first unchecked
        /// one; for example, a checked node with an unchecked grandchild returns false.
        /// </summary>
        private bool AllChildrenChecked(TreeNode node) {
            // If this node isn't checked then it doesn't have all children checked.
            if (!node.Checked) return false;
            // Else asssume all checked
            bool allChecked = true;
            // Loop through each child node.
            foreach (TreeNode childNode in node.Nodes) {
                // Are they checked?
                allChecked = AllChildrenChecked(childNode);                
                if (!allChecked) break;                    
            }
            return allChecked;
        }
       
        /// <summary>
        /// Collects the OUs to save under node. A selected child adds its lower-cased full-path tag
        /// and is not descended into, a partial child is searched recursively, and black or grey
        /// children add nothing. For example, a partial "Sales" holding a selected "Sales/East"
        /// yields "sales/east".
        /// </summary>
        private void GetSelectedOuEndPoints(TreeNode node, ref List<string> ouList) {
            foreach (TreeNode childNode in node.Nodes) {
                // skipping any unselected.
                if (childNode.ForeColor == Color.Black) {
                    continue;
                }                 
                // adds the node if it is selected.
                if (childNode.ForeColor == selectedColor) 
                    ouList.Add(childNode.Tag.ToString().ToLower());
                
                // If the node is partial then it checks its children and add them
                // if applicable.
                else if (childNode.ForeColor == partialColor)
                    GetSelectedOuEndPoints(childNode, ref ouList);                
            }
        }
        private bool NodeIsDisabled(TreeNode node) {
            return disabledNodes.Contains(node);
        }

        /// <summary>
        /// Cancels user clicks on locked nodes, while changes made from code (Action Unknown)
        /// always go through.
        /// </summary>
        private void treeView1_BeforeCheck(object sender, TreeViewCancelEventArgs e) {
            if (e.Action != TreeViewAction.Unknown) {
                e.Cancel = NodeIsDisabled(e.Node);
            }
        }

        private void selectedLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            ExpandAllSelectedNodes();
        }

        /// <summary>
        /// Flattens the selection into "domain/ou" strings, or just the domain name when the whole
        /// domain is selected; for example, A with no OUs and B with "sales/east" give "A" and
        /// "B/sales/east".
        /// </summary>
        public List<string> GetOuList() {
            List<string> ouList = new List<string>();
            foreach (DcDomain domain in selectedDomainList) {
                if(domain.ouList.Count == 0)
                    ouList.Add(domain.domainName);
                foreach (string ou in domain.ouList) {
                    ouList.Add(domain.domainName + "/" + ou);
                }
            }
            return ouList;
        }
    }
}
