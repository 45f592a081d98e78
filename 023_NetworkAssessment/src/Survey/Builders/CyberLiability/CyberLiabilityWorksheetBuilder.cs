/*
 * Builds the cyber-liability worksheet survey from the answers in an insurance picker survey,
 * adding only the questions tied to the insurance titles that were checked there. Generate reads
 * the checked titles through GetSelectedInsurances and then calls the five category builders in a
 * fixed order. Each builder tests the title list before adding each topic and adds its category to
 * the survey only when it holds at least one topic. When no title is checked, a single placeholder
 * category is added instead. The handling-of-data builder also reads the assessment data to
 * prefill one answer with antivirus names reported per computer. That step builds a
 * detect-by-service list on the shared assessment object and clears it again before returning.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CyberLiability
{
    /// <summary>
    /// Static builder with no instance state besides the DEBUG flag. Every topic it creates carries
    /// a fixed string Id such as "CLQ-057". Lookups by id, like the GetTopicWithId call in
    /// GetSelectedInsurances, depend on those strings staying unchanged. Every category method
    /// follows one pattern: create a Category, add topics conditionally, then attach it to the
    /// survey only if it ended up non-empty.
    /// </summary>
    public class CyberLiabilityWorksheetBuilder
    {
        /// <summary>
        /// Static flag, false as shown. When true, Generate renders the finished survey to text,
        /// and several list tables get a sample row so the table layout can be seen without typing
        /// data. Being static, it affects every call in the process at once.
        /// </summary>
        private static bool DEBUG = false;

        /// <summary>
        /// Entry point that returns a new survey; the picker survey is only read, not changed. The
        /// assessment data and the saved service names are not used here directly. They are passed
        /// on to the handling-of-data builder, which needs them for the antivirus prefill. The
        /// result always has at least one category, either the insurer-driven ones or the
        /// placeholder.
        /// </summary>
        public static Survey.Model.Survey Generate(Survey.Model.Survey insurancePickerSurvey, AssessmentData ad, string[] savedServices)
        {
            Survey.Model.Survey clSurvey = new Survey.Model.Survey();
            clSurvey.Name = CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET;
            clSurvey.Instructions = "";
            clSurvey.FormType = Survey.Model.Survey.InFormType.Mixed;
            clSurvey.Module = Survey.Model.Survey.InFormModule.CyberLiability;

            // The returned list holds the label text of every checked row, plus an appended axis
            // title when the "other" row was checked. Every later Contains test compares against
            // these strings exactly, so a table label must match a CyberLiabilityConstants title
            // character for character to enable its questions.
            List<string> selectedInsurances = GetSelectedInsurances(insurancePickerSurvey);

            // A count above zero does not guarantee that any title matches a known constant. Even
            // so, the sensitive data category adds several topics unconditionally, so the
            // worksheet still gets at least that category.
            if (selectedInsurances.Count > 0)
            {
                // The call order fixes the order of categories in the survey, and so the order
                // shown to the user and the section numbers assigned at the end. Swapping two
                // calls here renumbers every topic that follows.
                AddSensitiveDataCategory(clSurvey, selectedInsurances);
                AddThirdPartiesCategory(clSurvey, selectedInsurances);
                // This is the only builder that receives the assessment data. It may call
                // GetAntivirusesAntispywaresNewlineSeparated, which builds and then clears state
                // on that object. Callers should not expect the detect-by-service list to survive
                // this call.
                AddHandlingOfDataCategory(clSurvey, selectedInsurances, ad, savedServices);
                AddPoliciesProceduresAndDocumentationCategory(clSurvey, selectedInsurances);
                AddEmployeeAccessTrainingAndProceduresCategory(clSurvey, selectedInsurances);
            }
            else
            {
                // The placeholder is added only when the selection list is empty, so the survey is
                // never returned with zero categories.
                AddEmptyCategory(clSurvey);
            }
            // Called after every category, including the placeholder, is in place, so whatever it
            // sets reaches each topic built above. The individual IsMandatory assignments inside
            // the builders come before this call and are applied again here with the same value.
            SurveyHelper.SetAllTopicsMandatory(clSurvey, true);

            // Debug-only rendering of the finished survey as text; the string is left in a local
            // for inspection and has no effect on the returned survey.
            if (DEBUG)
            {
                string surveyText = SurveyHelper.GetTextOutput(clSurvey);
            }

            // Numbering runs last so that it sees the final set and order of categories and
            // topics. Adding topics after this point would leave them without section numbers, or
            // out of sequence with numbers already filled.
            clSurvey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return clSurvey;
        }

        /// <summary>
        /// Returns the distinct antivirus product names found across all computers in the
        /// assessment data, sorted and joined with Environment.NewLine. It returns an empty string
        /// when nothing is found. The survey argument is not read. The assessment data is modified
        /// during the call: a detect-by-service list is built at the start and cleared at the end.
        /// </summary>
        public static string GetAntivirusesAntispywaresNewlineSeparated(Survey.Model.Survey survey, AssessmentData ad, string[] savedServices)
        {
            List<string> avasAsList = new List<string>();
            string avasAsString = "";

            // Builds the per-service detection list from the saved service names before any
            // computer is queried. GetEndpointSoftware is handed the same savedServices for each
            // computer, and the list is cleared again after the loop.
            ad.BuildDetectByServiceList(savedServices);

            // Iterates the integer keys of the computer-name dictionary; only the ids are needed,
            // since GetEndpointSoftware looks each computer up by id. With no computers, the loop
            // body never runs and the result is an empty string.
            foreach (int computerId in ad.GetAllComputerNames().Keys)
            {
                // Fresh lists for each computer, so products from one machine are not fed back
                // into GetEndpointSoftware for the next. Names carry over between computers only
                // through avasAsList.
                List<SecurityCenter> activeAVs = new List<SecurityCenter>();
                List<SecurityCenter> inactiveAVs = new List<SecurityCenter>();
                List<SecurityCenter> activeASs = new List<SecurityCenter>();
                List<SecurityCenter> inactiveASs = new List<SecurityCenter>();

                // The four lists are passed by ref and filled per computer, split into active and
                // inactive antivirus and antispyware entries. Names are collected below from the
                // two antivirus lists.
                ad.GetEndpointSoftware(computerId, ref activeAVs, ref inactiveAVs, ref activeASs, ref inactiveASs, savedServices);

                // Active and inactive products are merged into one list, so a product installed
                // but disabled still shows. List.Contains uses ordinal string equality, so
                // "Defender" and "defender" would both be kept, while the same name from two
                // computers is kept once.
                foreach (var item in activeAVs)
                {
                    if (!avasAsList.Contains(item.Name))
                    {
                        avasAsList.Add(item.Name);
                    }
                }

                foreach (var item in inactiveAVs)
                {
                    if (!avasAsList.Contains(item.Name))
                    {
                        avasAsList.Add(item.Name);
                    }
                }
            }
            // Clears the list built at the start of the method, leaving the assessment data's
            // detect-by-service list empty for later callers.
            ad.detectByServiceList.Clear();

            // Sorting uses the default string comparer, so the result is alphabetical regardless
            // of which computer reported a name first. For example, "Beta AV" from computer 1 and
            // "Alpha AV" from computer 2 give "Alpha AV", a newline, then "Beta AV". A single name
            // yields that name with no newline.
            avasAsList.Sort();
            avasAsString = String.Join(Environment.NewLine, avasAsList);
            return avasAsString;
        }

        /// <summary>
        /// Reads the picker's checklist table in two passes over the topics found for id
        /// "SELECTED_INSURANCE_CHECKLIST_TABLE". Cell 0 of each row is the checked state and cell 1
        /// the insurance label. It returns labels in row order, with the axis title appended last
        /// when "other" is checked and axis is not already listed. With no matching topic, it
        /// returns an empty list.
        /// </summary>
        public static List<string> GetSelectedInsurances(Survey.Model.Survey insurancePickerSurvey)
        {
            List<string> selectedInsurances = new List<string>();

            //check for other insurance
            bool isOtherInsuranceSelected = false;
            // First pass: it only finds out whether the "other" row is checked. Its effect, adding
            // the axis title, has to wait until the checked labels have been collected, so it can
            // be skipped when axis is already present.
            foreach (var insuranceChecklistTopic in SurveyHelper.GetTopicWithId(insurancePickerSurvey, "SELECTED_INSURANCE_CHECKLIST_TABLE"))
            {
                foreach (var insuranceChecklistRow in insuranceChecklistTopic.Table.Rows)
                {
                    // A null cell value becomes "" and simply fails the comparison. The match
                    // ignores case under the current culture, so a label of "other" in any casing
                    // is recognised.
                    if ((insuranceChecklistRow.Cells[1].Value?.ToString() ?? "").Equals(CyberLiabilityConstants.INSURANCE_TITLE_OTHER, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if ((insuranceChecklistRow.Cells[0].Value?.ToString() ?? "").Equals("TRUE", StringComparison.CurrentCultureIgnoreCase))
                        {
                            isOtherInsuranceSelected = true;
                        }
                        // Stops scanning this topic's rows at the first "other" row, whether or
                        // not it is checked. A later duplicate "other" row in the same table is
                        // never examined.
                        break;
                    }
                }
            }

            // Second pass collects every checked label, including the "other" label itself.
            // Duplicates are not filtered, so the same label checked in two matching topics
            // appears twice. Contains tests later give the same answer either way.
            foreach (var insuranceChecklistTopic in SurveyHelper.GetTopicWithId(insurancePickerSurvey, "SELECTED_INSURANCE_CHECKLIST_TABLE"))
            {
                foreach (var insuranceChecklistRow in insuranceChecklistTopic.Table.Rows)
                {
                    // The checked state is compared as text, so a boolean true, whose ToString is
                    // "True", matches "TRUE" under the case-insensitive comparison, as does the
                    // string "true". False, null or any other text leaves the row out.
                    if ((insuranceChecklistRow.Cells[0].Value?.ToString() ?? "").Equals("TRUE", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A checked row whose label cell is null adds an empty string. That entry
                        // counts toward the Count check in Generate but matches no title constant.
                        selectedInsurances.Add(insuranceChecklistRow.Cells[1].Value?.ToString() ?? "");
                    }
                }
            }

            //add axis if we need to
            if (!selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS))
            {
                // Contains here uses exact string equality, unlike the case-insensitive match in
                // the first pass. For example, checked rows "A" and the "other" label yield ["A",
                // other, axis title]. When axis is already checked, nothing is appended, so it
                // appears only once.
                if (isOtherInsuranceSelected)
                {
                    selectedInsurances.Add(CyberLiabilityConstants.INSURANCE_TITLE_AXIS);
                }
            }

            // The list is a new instance on every call; callers may add or remove entries without
            // affecting the picker survey.
            return selectedInsurances;
        }

        /// <summary>
        /// Builds the "Sensitive Data" category. Several topics (CLQ-001, 002, 006, 007, 008, 009
        /// and 010) are added regardless of selection. The others depend on specific titles. With
        /// only the axis title selected, for instance, the topics are 001, 002, 003, 006, 007, 008,
        /// 009 and 010, and the checklist in 002 has seven rows.
        /// </summary>
        public static void AddSensitiveDataCategory(Survey.Model.Survey clSurvey, List<string> selectedInsurances)
        {
            // The category Id is a fixed key like the topic ids; the Enabled flag is set true on
            // every category built in this class.
            Survey.Model.Category category = new Survey.Model.Category() { Name = "Sensitive Data", Id = "TYPE_OF_SENSITIVE_DATA", Enabled = true };

            // Hand-built multiple-choice topic rather than AddYesNoTopic. The choices are added in
            // the order Yes then No, so index 0 is Yes, which matters for any follow-up later hung
            // off Choices[0].
            Survey.Model.Topic c1t1 = new Survey.Model.Topic() { Name = "Information Security Infrastructure and Organization", Id = "CLQ-001", Instructions = "Does your company have an information security infrastructure and organization? Attach organizational charts or policy and procedure documents indicating the establishment of an information security infrastructure and organization.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            c1t1.IsMandatory = true;
            c1t1.Choices.Add(new Survey.Model.Choice() { Label = "Yes" });
            c1t1.Choices.Add(new Survey.Model.Choice() { Label = "No" });

            category.Topics.Add(c1t1);
            
            // Checklist table: the rows come from AddInformTableChecklistRow, and the user only
            // ticks boxes. Permissions None keeps the row set to exactly the labels listed here.
            Survey.Model.Topic c1t2 = new Survey.Model.Topic() { Name = "Sensitive Data Checklist", Id = "CLQ-002", Style = SurveyHelper.TopicStyle.Table };
            c1t2.Instructions = "Do you collect, store, process and/or transmit any Sensitive Data on your computer system (check all that apply below)?";

            // Column order is checkbox first, then a read-only key column holding the label. Rows
            // added by the helper must line up with this order, and GetSelectedInsurances reads
            // its own picker table with the same layout (cell 0 checked state, cell 1 label).
            c1t2.Table = new InformTable();
            c1t2.Table.Permissions = SurveyHelper.TablePermissions.None;
            c1t2.Table.Columns = new List<InformTableColumn>();
            c1t2.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = " ", IsRequired = false });
            c1t2.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = " ", IsKey = true });
            c1t2.Table.Rows = new List<InformTableRow>();

            SurveyHelper.AddInformTableChecklistRow(c1t2.Table, "Credit Card Information");
            SurveyHelper.AddInformTableChecklistRow(c1t2.Table, "Healthcare Information");
            SurveyHelper.AddInformTableChecklistRow(c1t2.Table, "Trade Secrets");
            SurveyHelper.AddInformTableChecklistRow(c1t2.Table, "Customer Information (Names, Addresses, Email, Social Security Number)");
            // This optional row sits between the customer and money rows. Its presence shifts the
            // position of every later row, so code that reads this table should go by the key
            // label, not by index. It gives eight rows when present and seven otherwise.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                SurveyHelper.AddInformTableChecklistRow(c1t2.Table, "Usernames and Passwords");
            }            
            SurveyHelper.AddInformTableChecklistRow(c1t2.Table, "Money/Securities Information");
            SurveyHelper.AddInformTableChecklistRow(c1t2.Table, "Intellectual Property Assets");
            SurveyHelper.AddInformTableChecklistRow(c1t2.Table, "Employee/HR Information");
            
            category.Topics.Add(c1t2);

            // Free-form count question; the helper attaches it to the category, so it lands after
            // the checklist in topic order. It appears when either of two titles is selected, and
            // once only when both are.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddFreeFormTopic(category, "Number of Protected Records", "CLQ-003", "Total number of protected records in your care, custody, or control:", new List<string>());
            }

            // Separate from CLQ-003 and keyed to a different title; selecting all three titles
            // shows both count questions, one after the other.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                SurveyHelper.AddFreeFormTopic(category, "Number of Unique Individuals", "CLQ-004", "Maximum number of unique individuals for whom you collect, store or process any personal information?", new List<string>());
            }

            // Only one row set is used. When Teltavio is selected, its eight frameworks win, and the
            // Travelers branch (HIPAA only) runs only when Teltavio is absent. For example, Teltavio
            // plus Travelers gives the eight Teltavio rows, with HIPAA among them.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Only built when at least one of the two titles is present, and the inner
                // branches then always add at least one row. The table therefore never reaches the
                // survey empty.
                Survey.Model.Topic c1t5 = new Survey.Model.Topic() { Name = "Regulatory or Compliance Frameworks", Id = "CLQ-005", Style = SurveyHelper.TopicStyle.Table };
                c1t5.Instructions = "Is your company compliant with any of the following regulatory or compliance frameworks? (check all that apply and indicate most recent date of compliance)";

                c1t5.Table = new InformTable();
                // CanAddRows lets the user add frameworks beyond the preset rows; the preset rows
                // are starting content, not a closed list as in the checklists above.
                c1t5.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
                // columns
                c1t5.Table.Columns = new List<InformTableColumn>();
                // Three columns in order: the framework name as the key, a compliance checkbox,
                // and a free-text date. Every preset row below adds its three cells in that same
                // order: name string, false, then an empty string.
                c1t5.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Regulatory or Compliance Framework", IsKey = true, IsRequired = false });
                c1t5.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = "Achieved Compliance", Width = 200, IsRequired = false });
                c1t5.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Most Recent Date of Compliance", IsRequired = false });
                // rows
                c1t5.Table.Rows = new List<InformTableRow>();
                
                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
                {
                    // Each preset row starts unchecked with an empty date, so a framework counts
                    // as compliant only after the user ticks it. Adding a framework here means
                    // adding all three cells; a shorter row would not line up with the three
                    // columns.
                    InformTableRow row1 = new InformTableRow();
                    row1.Cells.Add(new InformTableCell() { Value = "ISO 17999" });
                    row1.Cells.Add(new InformTableCell() { Value = false });
                    row1.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c1t5.Table.Rows.Add(row1);

                    InformTableRow row2 = new InformTableRow();
                    row2.Cells.Add(new InformTableCell() { Value = "SOX" });
                    row2.Cells.Add(new InformTableCell() { Value = false });
                    row2.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c1t5.Table.Rows.Add(row2);
                    
                    InformTableRow row3 = new InformTableRow();
                    row3.Cells.Add(new InformTableCell() { Value = "PCI-DSS" });
                    row3.Cells.Add(new InformTableCell() { Value = false });
                    row3.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c1t5.Table.Rows.Add(row3);
                    
                    InformTableRow row4 = new InformTableRow();
                    row4.Cells.Add(new InformTableCell() { Value = "HITECH" });
                    row4.Cells.Add(new InformTableCell() { Value = false });
                    row4.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c1t5.Table.Rows.Add(row4);
                    
                    InformTableRow row5 = new InformTableRow();
                    row5.Cells.Add(new InformTableCell() { Value = "HIPAA" });
                    row5.Cells.Add(new InformTableCell() { Value = false });
                    row5.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c1t5.Table.Rows.Add(row5);
                    
                    InformTableRow row6 = new InformTableRow();
                    row6.Cells.Add(new InformTableCell() { Value = "GLBA" });
                    row6.Cells.Add(new InformTableCell() { Value = false });
                    row6.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c1t5.Table.Rows.Add(row6);
                    
                    InformTableRow row7 = new InformTableRow();
                    row7.Cells.Add(new InformTableCell() { Value = "SSAE" });
                    row7.Cells.Add(new InformTableCell() { Value = false });
                    row7.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c1t5.Table.Rows.Add(row7);
                    
                    InformTableRow row8 = new InformTableRow();
                    row8.Cells.Add(new InformTableCell() { Value = "FISMA" });
                    row8.Cells.Add(new InformTableCell() { Value = false });
                    row8.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c1t5.Table.Rows.Add(row8);
                }
                else if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
                {
                    // Single preset row for this branch; the user can still add others because the
                    // table allows added rows.
                    InformTableRow row1 = new InformTableRow();
                    row1.Cells.Add(new InformTableCell() { Value = "HIPAA" });
                    row1.Cells.Add(new InformTableCell() { Value = false });
                    row1.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c1t5.Table.Rows.Add(row1);
                }
                
                category.Topics.Add(c1t5);
            }

            // Always added. Its list follow-up, CLQ-006a, is attached to index 0, which is Yes
            // given the order the choices are added here.
            Survey.Model.Topic c1t6 = new Survey.Model.Topic() { Name = "Industry Security Frameworks", Id = "CLQ-006", Instructions = "Does your company leverage any industry security frameworks for confidentiality, integrity and availability (e.g., NIST, COBIT)?", Style = SurveyHelper.TopicStyle.MultipleChoice };
            c1t6.IsMandatory = true;
            c1t6.Choices.Add(new Survey.Model.Choice() { Label = "Yes" });
            c1t6.Choices.Add(new Survey.Model.Choice() { Label = "No" });

            // One-column list the user fills by adding rows; no rows are preset outside DEBUG.
            Survey.Model.Topic c1t6a = new Survey.Model.Topic() { Name = "List of Industry Security Frameworks", Id = "CLQ-006a", Style = SurveyHelper.TopicStyle.Table };
            c1t6a.Instructions = "Please list industry security frameworks you leverage:";

            c1t6a.Table = new InformTable();
            c1t6a.Table.Columns = new List<InformTableColumn>();
            c1t6a.Table.Columns.Add(new InformTableColumn() { Header = "Name of Industry Security Framework", ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "", IsRequired = false });

            c1t6a.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;

            // Sample row for debugging only; with DEBUG false as shown, the table starts empty.
            if (DEBUG)
            {
                InformTableRow c1t6a_testRow = new InformTableRow();
                c1t6a_testRow.Cells.Add(new InformTableCell() { Value = "CLQ-006 TEST" });
                c1t6a.Table.Rows.Add(c1t6a_testRow);
            }

            // The follow-up is attached before the parent is added to the category; only the
            // parent goes into category.Topics, and the list is reached through the Yes choice.
            c1t6.Choices[0].FollowUpTopics.Add(c1t6a);
            category.Topics.Add(c1t6);

            Survey.Model.Topic c1t7 = new Survey.Model.Topic() { Name = "Outside Security or Privacy Groups", Id = "CLQ-007", Instructions = "Is your company an active member in outside security or privacy groups (e.g., ISAC, IAPP, ISACA)?", Style = SurveyHelper.TopicStyle.MultipleChoice };
            c1t7.IsMandatory = true;
            c1t7.Choices.Add(new Survey.Model.Choice() { Label = "Yes" });
            c1t7.Choices.Add(new Survey.Model.Choice() { Label = "No" });
            
            Survey.Model.Topic c1t7a = new Survey.Model.Topic() { Name = "List of Outside Security or Privacy Groups", Id = "CLQ-007a", Style = SurveyHelper.TopicStyle.Table };
            c1t7a.Instructions = "Please list outside security or privacy groups:";

            c1t7a.Table = new InformTable();
            c1t7a.Table.Columns = new List<InformTableColumn>();
            c1t7a.Table.Columns.Add(new InformTableColumn() { Header = "Name of Outside Security or Privacy Group", ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "", IsRequired = false });

            c1t7a.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;

            if (DEBUG)
            {
                InformTableRow c1t7a_testRow = new InformTableRow();
                c1t7a_testRow.Cells.Add(new InformTableCell() { Value = "CLQ-007a TEST" });
                c1t7a.Table.Rows.Add(c1t7a_testRow);
            }

            c1t7.Choices[0].FollowUpTopics.Add(c1t7a);
            category.Topics.Add(c1t7);

            // Second fixed checklist, with the same two-column layout and None permissions as
            // CLQ-002; its four rows do not depend on the selection.
            Survey.Model.Topic c1t8 = new Survey.Model.Topic() { Name = "Sensitive Data Processed", Id = "CLQ-008", Style = SurveyHelper.TopicStyle.Table };
            c1t8.Instructions = "Is any Sensitive Data processed, stored, inputted, collected or otherwise handled on or in any of the following assets under your control or authorization?";

            c1t8.Table = new InformTable();
            c1t8.Table.Permissions = SurveyHelper.TablePermissions.None;
            c1t8.Table.Columns = new List<InformTableColumn>();
            c1t8.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = " ", IsRequired = false });
            c1t8.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = " ", IsKey = true });
            c1t8.Table.Rows = new List<InformTableRow>();

            SurveyHelper.AddInformTableChecklistRow(c1t8.Table, "Websites");
            SurveyHelper.AddInformTableChecklistRow(c1t8.Table, "Computer Systems");
            SurveyHelper.AddInformTableChecklistRow(c1t8.Table, "Laptops, personal portable or mobile devices");
            SurveyHelper.AddInformTableChecklistRow(c1t8.Table, "Physical files and premises");
            
            category.Topics.Add(c1t8);
            
            // The Yes answer opens two follow-ups, a list of data and locations and the incident
            // response plan question.
            Survey.Model.Topic c1t9 = new Survey.Model.Topic() { Name = "Sensitive Information in Custody", Id = "CLQ-009", Instructions = "Do you know what sensitive or private information is in your custody along with whose info it is, where it is, and how to contact those individuals if their information is breached?", Style = SurveyHelper.TopicStyle.MultipleChoice };
            c1t9.IsMandatory = true;
            c1t9.Choices.Add(new Survey.Model.Choice() { Label = "Yes" });
            c1t9.Choices.Add(new Survey.Model.Choice() { Label = "No" });

            Survey.Model.Topic c1t9a = new Survey.Model.Topic() { Name = "List of Sensitive Information in Custody", Id = "CLQ-009a", Style = SurveyHelper.TopicStyle.Table };
            c1t9a.Instructions = "List the nature of sensitive or private information in your custody.";

            c1t9a.Table = new InformTable();
            c1t9a.Table.Columns = new List<InformTableColumn>();
            c1t9a.Table.Columns.Add(new InformTableColumn() { Header = "Nature of sensitive or private information", ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "", IsRequired = false });
            c1t9a.Table.Columns.Add(new InformTableColumn() { Header = "Location", ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "", IsRequired = false });

            c1t9a.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;

            if (DEBUG)
            {
                InformTableRow c1t9a_testRow = new InformTableRow();
                c1t9a_testRow.Cells.Add(new InformTableCell() { Value = "CLQ-009a TESTA" });
                c1t9a_testRow.Cells.Add(new InformTableCell() { Value = "CLQ-009a TESTB" });
                c1t9a.Table.Rows.Add(c1t9a_testRow);
            }

            // Although it looks like a standalone question, CLQ-009b is only reachable as a
            // follow-up of CLQ-009 Yes; it never goes into category.Topics directly.
            Survey.Model.Topic c1t9b = new Survey.Model.Topic() { Name = "Incident Response Plan", Id = "CLQ-009b", Instructions = "Do you have an Incident Response Plan? If so, please attach.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            c1t9b.IsMandatory = true;
            c1t9b.Choices.Add(new Survey.Model.Choice() { Label = "Yes" });
            c1t9b.Choices.Add(new Survey.Model.Choice() { Label = "No" });

            // Follow-ups are added in this order, so the list (009a) comes before the incident
            // response question (009b) under the Yes answer.
            c1t9.Choices[0].FollowUpTopics.Add(c1t9a);
            c1t9.Choices[0].FollowUpTopics.Add(c1t9b);
            category.Topics.Add(c1t9);

            // Always added, and the last topic of this category in every selection.
            SurveyHelper.AddFreeFormTopic(category, "Global IT Security Budget", "CLQ-010", "What percentage of your total global IT budget is allocated to security?", new List<string>());

            // Because several topics above are unconditional, this check passes every time this
            // method runs, so the sensitive data category is present whenever any title is
            // selected.
            if (category.Topics.Count > 0)
            {
                clSurvey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Builds the "Third Parties" category. Each block tests the title list on its own and
        /// appends in code order, so the final order of topics is fixed regardless of which titles
        /// are selected. When no block matches, the category is left out of the survey entirely.
        /// </summary>
        public static void AddThirdPartiesCategory(Survey.Model.Survey clSurvey, List<string> selectedInsurances)
        {
            Survey.Model.Category category = new Survey.Model.Category() { Name = "Third Parties", Id = "THIRD_PARTIES", Enabled = true };
            
            // The six consecutive blocks that start here test the same title separately. All six
            // appear together or not at all, in the order CLQ-011 to CLQ-016xl.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddFreeFormTopic(category, "Percentage of Work Subcontracted to Others", "CLQ-011", "What percentage of the Applicant's business involves subcontracting work to others?", new List<string>());
            }
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Errors and Omissions Insurance from Subcontractors", "CLQ-012", "Does the Applicant require evidence of the errors and omissions insurance from subcontractors? (Please attach copies of evidence of errors and insurance)", new List<string>());
            }
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Here the follow-up hangs from Choices[1], not index 0 as in most of this class.
                // Its prompt asks why written contracts are not used, so it is meant for the
                // negative answer.
                Survey.Model.Topic c3t11 = SurveyHelper.AddYesNoTopic(category, "Written Contracts with Clients", "CLQ-013", "Does the Applicant use a written contract with clients? (Please attach copies of written contracts)", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c3t11.Choices[1], "Explanation - Written Contract Not Used", "CLQ-013a", "Please explain why you do not use a written contract with clients", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Contracts - Attorney Review", "CLQ-014", "Does an attorney review such contracts prior to use?", new List<string>());
            }
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Hold Harmless Clauses", "CLQ-015", "Does the standard contract contain hold harmless clauses for the benefit of the Applicant?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // The "xl" suffix keeps this id distinct from the Teltavio question CLQ-016 below,
                // which can appear in the same category.
                SurveyHelper.AddYesNoTopic(category, "Consent to Hold Harmless/Indemnify Others", "CLQ-016xl", "Does the Applicant agree to hold harmless/indemnify others?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                // This id can share the category with CLQ-016xl above when both titles are
                // selected; the follow-up 016a asks for the responsible person under the first
                // choice.
                Survey.Model.Topic c3t16 = SurveyHelper.AddYesNoTopic(category, "Third Party Technology Service Providers Security", "CLQ-016", "Is there an individual responsible for the security of the company information that resides at third party technology service providers?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c3t16.Choices[0], "Third Party Technology Service Providers Security - Responsible Individual", "CLQ-016a", "Enter the name of the responsible individual:", new List<string>());
            }

            // Either of the two titles enables it, and it is added once even when both are
            // selected, since each block adds at most one topic.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                SurveyHelper.AddYesNoTopic(category, "Payment Processing", "CLQ-017", "Do you process payments on behalf of others, including eCommerce transactions?", new List<string>());
            }

            // The two topics CLQ-018 and CLQ-019 share one condition but sit in separate blocks,
            // so a change to one condition does not carry over to the other.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Protected Personal Information or Protected Healthcare Information", "CLQ-018", "Do you collect, input, store, process, or maintain any Protected Personal Information or Protected Healthcare Information Records for third party corporate entities? ", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Third Party Corporate Confidential Information", "CLQ-019", "Do you store, process or maintain any third party corporate confidential information?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Third Party - Information Sharing", "CLQ-020", "Does the Applicant share private or personal information gathered from customers (by the Applicant or others) with third parties?", new List<string>());
            }

            // Follow-up 021a is attached to the first choice and asks for the firm or staff names.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                Survey.Model.Topic c3t21 = SurveyHelper.AddYesNoTopic(category, "Outsourced Information Security", "CLQ-021", "Do you outsource your information security to a firm specializing in information security or have staff responsible for and trained in information security?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c3t21.Choices[0], "List of Information Security Staff", "CLQ-021a", "Enter the name of firm or staff member(s):", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION)
                || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT)
                || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS)
                || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Four titles enable this question; its follow-up table of outsourced services is
                // attached to the first choice.
                Survey.Model.Topic c3t22 = SurveyHelper.AddYesNoTopic(category, "Outsourced Network, Computer System, Information Security", "CLQ-022", "Do you outsource any part of your network, computer system or information security functions?", new List<string>());

                // Three columns: a read-only service key, an "Outsourced" checkbox and a vendor
                // name text field. The preset rows below fill exactly three cells in that order.
                Survey.Model.Topic c3t22a = new Survey.Model.Topic() { Name = "Outsourced Security Services ", Id = "CLQ-022a", Style = SurveyHelper.TopicStyle.Table };
                c3t22a.Instructions = "Indicate which services are being provided and the vendor's name:";

                c3t22a.Table = new InformTable();
                c3t22a.Table.Columns = new List<InformTableColumn>();
                c3t22a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Service", IsKey = true });
                c3t22a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = "Outsourced", Width = 200, IsRequired = false });
                c3t22a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Vendor Name", IsRequired = false });

                c3t22a.Table.Rows = new List<InformTableRow>();
                // Six fixed service rows, each starting unchecked with an empty vendor. The
                // service label sits in the read-only key column, so the user can tick and name a
                // vendor but not rename the service.
                InformTableRow rowA = new InformTableRow();
                rowA.Cells.Add(new InformTableCell() { Value = "Data Center Hosting" });
                rowA.Cells.Add(new InformTableCell() { Value = false });
                rowA.Cells.Add(new InformTableCell() { Value = string.Empty });

                c3t22a.Table.Rows.Add(rowA);

                InformTableRow rowB = new InformTableRow();
                rowB.Cells.Add(new InformTableCell() { Value = "Managed Security" });
                rowB.Cells.Add(new InformTableCell() { Value = false });
                rowB.Cells.Add(new InformTableCell() { Value = string.Empty });
                c3t22a.Table.Rows.Add(rowB);

                InformTableRow rowC = new InformTableRow();
                rowC.Cells.Add(new InformTableCell() { Value = "Data Processing" });
                rowC.Cells.Add(new InformTableCell() { Value = false });
                rowC.Cells.Add(new InformTableCell() { Value = string.Empty });
                c3t22a.Table.Rows.Add(rowC);

                InformTableRow rowD = new InformTableRow();
                rowD.Cells.Add(new InformTableCell() { Value = "Application Service Provider" });
                rowD.Cells.Add(new InformTableCell() { Value = false });
                rowD.Cells.Add(new InformTableCell() { Value = string.Empty });
                c3t22a.Table.Rows.Add(rowD);

                InformTableRow rowE = new InformTableRow();
                rowE.Cells.Add(new InformTableCell() { Value = "Alert Log Monitoring" });
                rowE.Cells.Add(new InformTableCell() { Value = false });
                rowE.Cells.Add(new InformTableCell() { Value = string.Empty });
                c3t22a.Table.Rows.Add(rowE);

                InformTableRow rowF = new InformTableRow();
                rowF.Cells.Add(new InformTableCell() { Value = "Offsite Backup and Storage" });
                rowF.Cells.Add(new InformTableCell() { Value = false });
                rowF.Cells.Add(new InformTableCell() { Value = string.Empty });
                c3t22a.Table.Rows.Add(rowF);

                // Only the parent CLQ-022 is in category.Topics; the table is reached through the
                // first choice.
                c3t22.Choices[0].FollowUpTopics.Add(c3t22a);
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Follow-up 023a is attached to the first choice and asks for the provider list.
                Survey.Model.Topic c3t23 = SurveyHelper.AddYesNoTopic(category, "Cloud Service Providers", "CLQ-023", "Does the Applicant currently use a Cloud Service Provider in the course of business operations?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c3t23.Choices[0], "List of Cloud Service Providers", "CLQ-023a", "List all Cloud Service Providers.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                // new question
                Survey.Model.Topic c3t24 = new Survey.Model.Topic() { Name = "Third Party Technology Providers Regulatory Requirements", Id = "CLQ-024", Checked = false, Style = SurveyHelper.TopicStyle.MultipleChoice };
                // Hand-built instead of using AddYesNoTopic so that a third "N/A" answer can be
                // offered; Choices[0] is Yes because of the order of the adds below.
                c3t24.Instructions = "Do you require third party technology providers meet required regulatory requirements (e.g., PCI-DSS, HIPAA, SOX, etc.)?";
                // A fresh, empty Tags list is set here; the helper-built topics receive their tag
                // lists through the last argument of the SurveyHelper calls.
                c3t24.Tags = new List<string>();
                c3t24.IsMandatory = true;
                c3t24.Choices.Add(new Survey.Model.Choice() { Label = "Yes" });
                c3t24.Choices.Add(new Survey.Model.Choice() { Label = "No" });
                c3t24.Choices.Add(new Survey.Model.Choice() { Label = "N/A" });
                category.Topics.Add(c3t24);

                // new list
                Survey.Model.Topic c3t24a = new Survey.Model.Topic() { Name = "List of Third Party Technology Providers and Regulatory Requirements ", Id = "CLQ-024a", Style = SurveyHelper.TopicStyle.Table };
                // Four-column list: provider name, a "Meets Requirements" checkbox, and text
                // fields for the verified date and who verified it. The user adds all rows.
                c3t24a.Instructions = "List all third-party technology service providers and indicate if they meet required regulatory requirements.";

                // CanAddRows is set and the row list is created explicitly, so the table starts
                // with zero rows unless DEBUG adds the sample row.
                c3t24a.Table = new InformTable();
                c3t24a.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
                c3t24a.Table.Columns = new List<InformTableColumn>();
                c3t24a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Service Provider Name" });
                c3t24a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = "Meets Requirements", Width = 200 });
                c3t24a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Verified Date" });
                c3t24a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Verified By" });
                c3t24a.Table.Rows = new List<InformTableRow>();

                // The sample row supplies four cells (text, false, empty, empty) to match the four
                // columns declared above.
                if (DEBUG)
                {
                    InformTableRow c3t24a_testRow = new InformTableRow();
                    c3t24a_testRow.Cells.Add(new InformTableCell() { Value = "CLQ-024a TEST" });
                    c3t24a_testRow.Cells.Add(new InformTableCell() { Value = false });
                    c3t24a_testRow.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c3t24a_testRow.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c3t24a.Table.Rows.Add(c3t24a_testRow);
                }

                // The list opens only on Yes; answering No or N/A leaves it hidden.
                c3t24.Choices[0].FollowUpTopics.Add(c3t24a);
            }

            // The two blocks for CLQ-025 and CLQ-026 share one title; they appear together or not
            // at all.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                SurveyHelper.AddYesNoTopic(category, "Third Party Contracts Security Provisions", "CLQ-025", "Do third party contracts include security provisions? Attach contracts or portions related to security provisions.", new List<string>());
            }
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                SurveyHelper.AddYesNoTopic(category, "Third Party Security Standards", "CLQ-026", "Does your company enforce security standards for third parties that connect to your network? ", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                // Yes opens a two-column list of providers and the date of their last audit; the
                // user adds the rows.
                Survey.Model.Topic c3t27 = SurveyHelper.AddYesNoTopic(category, "Third Party Security Assessments or Audits", "CLQ-027", "Does your company perform assessments or audits to ensure third party technology providers meet company security requirements?", new List<string>());

                // Both columns are free text, with empty default values and IsRequired false.
                Survey.Model.Topic c3t27a = new Survey.Model.Topic() { Name = "List of Third Party Security Audits", Id = "CLQ-027a", Style = SurveyHelper.TopicStyle.Table };
                c3t27a.Instructions = "List all third-party technology service providers and when the last audit was completed.";

                c3t27a.Table = new InformTable();
                c3t27a.Table.Columns = new List<InformTableColumn>();
                c3t27a.Table.Columns.Add(new InformTableColumn() { Header = "Service Provider Name", ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "", IsRequired = false });
                c3t27a.Table.Columns.Add(new InformTableColumn() { Header = "Last Audit Completed", ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "", IsRequired = false });

                c3t27a.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;

                if (DEBUG)
                {
                    InformTableRow c3t27a_testRow = new InformTableRow();
                    c3t27a_testRow.Cells.Add(new InformTableCell() { Value = "CLQ-027a TEST" });
                    c3t27a_testRow.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c3t27a.Table.Rows.Add(c3t27a_testRow);
                }

                c3t27.Choices[0].FollowUpTopics.Add(c3t27a);
            }
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                SurveyHelper.AddYesNoTopic(category, "Third Party Contract Review and Approval Process", "CLQ-028", "Does your company have a formal process for reviewing and approving contracts with third party technology service providers? Please attach appropriate documentation.", new List<string>());
            }

            // Yes opens a list of providers with an indemnification checkbox and a text field for
            // who verified it.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                Survey.Model.Topic c3t29 = SurveyHelper.AddYesNoTopic(category, "Third Party Sensitive or Confidential Information Controls", "CLQ-029", "Do you enter into written agreement for such third-party services that address care, use, and control of sensitive or confidential information?", new List<string>());

                // CanAddRows with an explicitly created, empty row list; the debug row supplies
                // three cells for the three columns.
                Survey.Model.Topic c3t29a = new Survey.Model.Topic() { Name = "Third Party Contracts - Indemnification", Id = "CLQ-029a", Style = SurveyHelper.TopicStyle.Table };
                c3t29a.Instructions = "Do the written agreements provide you with indemnification in the event of a breach of such third-party service provider's systems, networks or other assets?";

                c3t29a.Table = new InformTable();
                c3t29a.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
                c3t29a.Table.Columns = new List<InformTableColumn>();
                c3t29a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Service Provider Name" });
                c3t29a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = "Indemnification Provided", Width = 200 });
                c3t29a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Verified By" });
                c3t29a.Table.Rows = new List<InformTableRow>();

                if (DEBUG)
                {
                    InformTableRow c3t29a_testRow = new InformTableRow();
                    c3t29a_testRow.Cells.Add(new InformTableCell() { Value = "CLQ-029a TEST" });
                    c3t29a_testRow.Cells.Add(new InformTableCell() { Value = false });
                    c3t29a_testRow.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c3t29a.Table.Rows.Add(c3t29a_testRow);
                }

                c3t29.Choices[0].FollowUpTopics.Add(c3t29a);
            }

            // Plain yes/no question with no follow-up.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                SurveyHelper.AddYesNoTopic(category, "Service Provider Contracts - Hold Harmless and Indemnification", "CLQ-030", "Do contracts with service providers include hold harmless and indemnification agreements? Attach agreements or relevant sections.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                // The follow-up list under Yes has three columns: provider, a column headed "Date
                // of Last Review", and reviewer.
                Survey.Model.Topic c3t31 = SurveyHelper.AddYesNoTopic(category, "Third Party Data Protection Reviews", "CLQ-031", "Does the company perform reviews at least annually of the company's third-party service providers to ensure they adhere to company requirements for data protection?", new List<string>());
                // Its Id "TOPICID" does not follow the CLQ numbering used elsewhere in this class;
                // anything that looks topics up by id must use that exact string.
                Survey.Model.Topic c3t31a = new Survey.Model.Topic() { Name = "List Data Protection Review ", Id = "TOPICID", Style = SurveyHelper.TopicStyle.Table };
                c3t31a.Instructions = "List data protection review dates.";

                c3t31a.Table = new InformTable();
                c3t31a.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
                c3t31a.Table.Columns = new List<InformTableColumn>();
                c3t31a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Service Provider Name" });
                c3t31a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = "Date of Last Review", Width = 200 });
                c3t31a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Reviewed By" });
                c3t31a.Table.Rows = new List<InformTableRow>();

                if (DEBUG)
                {
                    InformTableRow c3t31a_testRow = new InformTableRow();
                    c3t31a_testRow.Cells.Add(new InformTableCell() { Value = "CLQ-031 TEST" });
                    c3t31a_testRow.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c3t31a_testRow.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c3t31a.Table.Rows.Add(c3t31a_testRow);
                }

                c3t31.Choices[0].FollowUpTopics.Add(c3t31a);
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                SurveyHelper.AddYesNoTopic(category, "Vendor Liability Insurance", "CLQ-032", "Does your company require all vendors to maintain liability insurance? Attach Policy and Procedures and indicate relevant section in notes.", new List<string>());
            }

            // The prompt asks the user to note where records are kept, but only a yes/no topic is
            // created, with no free-form follow-up.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS))
            {
                SurveyHelper.AddYesNoTopic(category, "Third Party - Evidence of Network Security and Privacy Liability Coverage", "CLQ-033", "Do you require third parties to provide evidence of network security and privacy liability coverage? If yes, please note where those records are kept.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Three titles enable it. Yes opens a three-column list of providers with review
                // date and reviewer.
                Survey.Model.Topic c3t34 = SurveyHelper.AddYesNoTopic(category, "Computer Service Provider Security Policies and Procedures", "CLQ-034", "Do you require computer service providers who may have access to confidential information or PII to demonstrate adequate security policies and procedures?", new List<string>());

                Survey.Model.Topic c3t34a = new Survey.Model.Topic() { Name = "List of Computer Service Providers and Security Policies and Procedures Review", Id = "CLQ-034a", Style = SurveyHelper.TopicStyle.Table };
                c3t34a.Instructions = "List computer service providers and security policies and procedures review dates.";

                c3t34a.Table = new InformTable();
                c3t34a.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
                c3t34a.Table.Columns = new List<InformTableColumn>();
                c3t34a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Service Provider Name" });
                c3t34a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = "Date of Last Review", Width = 200 });
                c3t34a.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Reviewed By" });
                c3t34a.Table.Rows = new List<InformTableRow>();

                if (DEBUG)
                {
                    InformTableRow c3t34a_testRow = new InformTableRow();
                    c3t34a_testRow.Cells.Add(new InformTableCell() { Value = "CLQ-034a TEST" });
                    c3t34a_testRow.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c3t34a_testRow.Cells.Add(new InformTableCell() { Value = string.Empty });
                    c3t34a.Table.Rows.Add(c3t34a_testRow);
                }

                c3t34.Choices[0].FollowUpTopics.Add(c3t34a);
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                // Hand-built with four answers: Yes, No, and two answers that each explain why the
                // question does not apply. No follow-ups are attached.
                Survey.Model.Topic c3t35 = new Survey.Model.Topic() { Name = "Healthcare Information Exchanges", Id = "CLQ-035", Instructions = "If the Applicant is in the healthcare industry, does the Applicant host, operate or manage a Healthcare Information Exchange on which other organizations may store PHI?", Checked = false, Style = SurveyHelper.TopicStyle.MultipleChoice };
                c3t35.Tags = new List<string>();
                c3t35.IsMandatory = true;
                c3t35.Choices.Add(new Survey.Model.Choice() { Label = "Yes" });
                c3t35.Choices.Add(new Survey.Model.Choice() { Label = "No" });
                c3t35.Choices.Add(new Survey.Model.Choice() { Label = "Applicant is not in the healthcare industry" });
                c3t35.Choices.Add(new Survey.Model.Choice() { Label = "Applicant does not operate or manage a Healthcare Information Exchange" });
                category.Topics.Add(c3t35);
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                Survey.Model.Topic c3t37 = SurveyHelper.AddYesNoTopic(category, "Vendor Data Security", "CLQ-037", "Do you require all vendors to whom you outsource data processing or hosting functions (e.g., data backup, application service providers, etc.) to demonstrate adequate security of their computer systems?", new List<string>());
                // Yes opens a multiple-choice follow-up with six methods of verification, built
                // from the string array in the order given.
                Survey.Model.Topic c3t37a = SurveyHelper.AddMultipleChoiceFollowupTopic(c3t37.Choices[0], "Vendor Data Security  - Method of Verification", "CLQ-037a", "Please indicate method of verification:", new List<string>(), new string[] {
                "No",
                "Vendor must supply SAS 70 or CICA Section 5970",
                "Vendor shared assessments (BITS)",
                "N/A",
                "Security is assessed by internal staff",
                "Other"
            });
                // Index 5 is the sixth entry of the array above, "Other". Inserting or reordering
                // entries in that array changes which answer opens this free-form description.
                Survey.Model.Topic c3t37_fu1 = SurveyHelper.AddFreeFormFollowupTopic(c3t37a.Choices[5],
                "Other Method of Verification",
                    "CLQ-037b", "Please describe:", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Yes opens two follow-ups in order: the free-form date of the last audit (038a),
                // then a yes/no question on whether recommendations were implemented (038b).
                Survey.Model.Topic c3t38 = SurveyHelper.AddYesNoTopic(category, "Third Party Audit or Monitoring", "CLQ-038", "Have the Applicant's internal networks and/or Computer Systems been subject to third party audit or monitoring?", new List<string>());
                Survey.Model.Topic c3t38a = SurveyHelper.AddFreeFormFollowupTopic(c3t38.Choices[0], "Third Party Audit - Most Recent Audit", "CLQ-038a", "When was the last audit? Attach list of improvements and recommendations.", new List<string>());
                Survey.Model.Topic c3t38b = SurveyHelper.AddYesNoFollowupTopic(c3t38.Choices[0], "Third Party Audit - Improvements and Recommendations Implementation", "CLQ-038b", "Have all improvements and recommendations been implemented? Attach relevant documentation.", new List<string>());
            }

            // With no matching block, for example when only titles that none of these conditions
            // test are selected, the category is left out of the survey.
            if (category.Topics.Count > 0)
            {
                clSurvey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Builds the "Handling of Data" category in the same conditional pattern. This is the only
        /// category method that needs the assessment data and saved service list: it uses them to
        /// prefill CLQ-057a. Topic order follows the code.
        /// </summary>
        public static void AddHandlingOfDataCategory(Survey.Model.Survey clSurvey, List<string> selectedInsurances, AssessmentData ad, string[] savedServices)
        {
            Survey.Model.Category category = new Survey.Model.Category() { Name = "Handling of Data", Id = "HANDLING_OF_DATA", Enabled = true };

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Yes opens a free-form description of the process; three titles enable the pair.
                Survey.Model.Topic c5t39 = SurveyHelper.AddYesNoTopic(category, "Sensitive Data Management Process", "CLQ-039", "Do you have a process to manage access to Sensitive Data including timely account termination?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t39.Choices[0], "Sensitive Data Management Process Details", "CLQ-039a", "Please describe:", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Plain yes/no topic without follow-ups; enabled by either of two titles.
                SurveyHelper.AddYesNoTopic(category, "Former Employee Access Termination", "CLQ-040", "Is all associated computer access terminated when an employee leaves the company?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                // CLQ-041 and CLQ-042 below ask similar account management questions but are keyed
                // to different titles; both appear when both titles are selected.
                SurveyHelper.AddYesNoTopic(category, "User Account Management Processes", "CLQ-041", "Does the company have processes established that ensure the proper addition, deletion and modification of user accounts and associated access rights?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                SurveyHelper.AddYesNoTopic(category, "User Account Management Process", "CLQ-042", "Does your company have a process for managing user accounts?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Yes opens two free-form follow-ups in order: the firewall vendor (043a), then
                // the update procedure (043b).
                Survey.Model.Topic c5t43 = SurveyHelper.AddYesNoTopic(category, "Firewall", "CLQ-043", "Does the Applicant have up-to-date, active firewall technology?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t43.Choices[0], "Firewall Vendor", "CLQ-043a", "Which firewall vendor is used?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t43.Choices[0], "Firewall Update Procedure", "CLQ-043b", "What is the current procedure for updating the firewall?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Anti-virus", "CLQ-044", "Does the Applicant currently have in place updated anti-virus software active?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Anti-virus Installation", "CLQ-045", "Is anti-virus installed on all of the Applicant's computer systems, including laptops, personal computers and networks?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_BCS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Five titles enable this topic; its follow-up under Yes asks which technologies
                // are used.
                Survey.Model.Topic c5t46 = SurveyHelper.AddYesNoTopic(category, "External Computer Systems - Firewall and Intrusion Prevention", "CLQ-046", "Do your external computer systems (e.g., commercial websites and mobile devices) use firewall and intrusion prevention systems?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t46.Choices[0], "Intrusion Prevention Security Technologies", "CLQ-046a", "Please identify the security technologies used:", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS))
            {
                // Either of the two titles enables this single yes/no topic.
                SurveyHelper.AddYesNoTopic(category, "Password Management Process", "CLQ-047", "Does your company enforce a password management process?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                SurveyHelper.AddYesNoTopic(category, "Password Complexity", "CLQ-048", "Does the company enforce passwords that are at least seven characters and contain both numeric and alphabetic characters?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                SurveyHelper.AddYesNoTopic(category, "Password Expiration", "CLQ-049", "Are procedures in place regarding the creation and periodic updating of passwords?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "User and Password Procedure Documentation", "CLQ-050", "Does the Applicant have a formal documented user and password procedure in place? Attach documentation.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                SurveyHelper.AddYesNoTopic(category, "Multi-Factor Login", "CLQ-051", "Does Applicant currently have in place Multi-Factor login for privileged access? Attach documentation or screenshots.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                SurveyHelper.AddYesNoTopic(category, "Critical System Security Testing", "CLQ-052", "Do critical systems receive full security testing before deployment? Attach proof of latest tests.", new List<string>());
            }
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                SurveyHelper.AddYesNoTopic(category, "System Security Considerations", "CLQ-053", "When a new system is developed or purchased, are security considerations taken into account? Attach relevant procedures document.", new List<string>());
            }
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                SurveyHelper.AddYesNoTopic(category, "Production Security Review", "CLQ-054", "Are new applications and non-cosmetic changes reviewed for security vulnerabilities prior to migration to production? Attach relevant procedures document.", new List<string>());
            }
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                SurveyHelper.AddYesNoTopic(category, "Separation of Development Systems", "CLQ-055", "Are staging, test, and development systems kept separate from production systems? Attach network diagram indicating the separation of staging, test, development, and production systems.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                Survey.Model.Topic c5t56 = SurveyHelper.AddYesNoTopic(category, "Technical Security Configuration Documentation", "CLQ-056", "Is there technical security configuration documentation for the technologies or major business applications in your company?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t56.Choices[0], "Technical Security Configuration Documentation Location", "CLQ-056a", "Where is the documentation stored?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Five titles enable this question. Only when it is added does the assessment data
                // get queried for antivirus names below.
                Survey.Model.Topic c5t57 = SurveyHelper.AddYesNoTopic(category, "Security Products", "CLQ-057", "Does your computer system (including e-mail and remote access) use security products that address viruses, worms, Trojans and other malware?", new List<string>());
                Survey.Model.Topic c5t57a = SurveyHelper.AddFreeFormFollowupTopic(c5t57.Choices[0], "Security Products Used", "CLQ-057a", "Please identify the technologies used:", new List<string>());
                // Prefills the follow-up answer with the newline-separated, sorted antivirus names
                // from the assessment data. With none found, the response is an empty string, so
                // the user types the answer. The call also builds and clears the detect-by-service
                // list on the assessment data.
                c5t57a.Response = CyberLiabilityWorksheetBuilder.GetAntivirusesAntispywaresNewlineSeparated(clSurvey, ad, savedServices);
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                Survey.Model.Topic c5t58 = SurveyHelper.AddYesNoTopic(category, "Virus Controls and Filtering", "CLQ-058", "Do you implement virus controls and filtering on all systems?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_BCS))
            {
                Survey.Model.Topic c5t59 = SurveyHelper.AddYesNoTopic(category, "Anti-virus and Firewall Updates", "CLQ-059", "Do you have anti-virus software and firewalls in place that are regularly updated (at least quarterly)?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                SurveyHelper.AddYesNoTopic(category, "Anti-malware", "CLQ-060", "Does the company install and update an anti-malware solution on all systems commonly affected by malicious software (particularly personal computers and servers)?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                SurveyHelper.AddYesNoTopic(category, "Retired Software or Hardware", "CLQ-061", "Does the company use any software or hardware that has been officially retired (i.e., considered 'end- of-life') by the manufacturer (e.g., Windows XP)?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                Survey.Model.Topic c5t62 = SurveyHelper.AddYesNoTopic(category, "Timely Installation of Critical Patches", "CLQ-062", "Are critical patches installed within thirty (30) days of release?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                Survey.Model.Topic c5t63 = SurveyHelper.AddYesNoTopic(category, "Physical Security", "CLQ-063", "Do you have physical security program in place to prohibit and track unauthorized access to your computer system and data center?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t63.Choices[0], "Physical Security Program Details", "CLQ-063a", "Please describe the physical security program. Attach additional documentation if available.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS))
            {
                SurveyHelper.AddYesNoTopic(category, "Automated Patch Management", "CLQ-064", "Do you have an automated patch management program?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                Survey.Model.Topic c5t65 = SurveyHelper.AddYesNoTopic(category, "Unauthorized Access Detection", "CLQ-065", "Do you have a way to detect unauthorized access or attempts to access sensitive information?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t65.Choices[0], "Unauthorized Access Detection Details", "CLQ-065a", "Please describe how you detect unauthorized access or attempts to access sensitive information.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS))
            {
                // Default wording, used when neither override title below is selected. For
                // example, a selection with only the XL group title keeps this sentence.
                string intrusionDetectionQuestion = "Does the Applicant use intrusion detection software to detect unauthorized access to internal networks and Computer Systems?";
                // The overrides run in order, so when Axis and Teltavio are both selected, the Teltavio
                // wording wins because it is assigned last. Only one Intrusion Detection topic is
                // ever added.
                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS))
                {
                    intrusionDetectionQuestion = "Do you have Real-time network monitoring for possible intrusions or abnormalities?";
                }
                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
                {
                    intrusionDetectionQuestion = "Does the company have an intrusion detection solution that detects and alerts an individual or group responsible for reviewing malicious activity on the company network?";
                }
                // Added once with whichever wording survived the overrides above; its follow-up
                // under Yes asks for the intrusion detection software in use.
                Survey.Model.Topic c5t66 = SurveyHelper.AddYesNoTopic(category, "Intrusion Detection", "CLQ-066", intrusionDetectionQuestion, new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t66.Choices[0], "Intrusion Detection Software", "CLQ-066a", "What intrusion detection software are you using?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddFreeFormTopic(category, "Security Software Upgrade Process", "CLQ-067", "Describe the process for upgrading security software (i.e. how often and by whom):", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                SurveyHelper.AddYesNoTopic(category, "Physical Access", "CLQ-068", "Does the company have entry controls that limit and monitor physical access to company facilities (e.g., offices, data centers, etc.)? Attach photos of entry controls.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                Survey.Model.Topic c5t69 = SurveyHelper.AddYesNoTopic(category, "Network Changes", "CLQ-069", "Do you control and track all changes to your network to ensure that it remains secure?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t69.Choices[0], "Network Change Tracking", "CLQ-069a", "How are changes tracked?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                Survey.Model.Topic c5t70 = SurveyHelper.AddYesNoTopic(category, "Network Security Controls", "CLQ-070", "Do you have a procedure to test or audit network security controls?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t70.Choices[0], "Network Security Controls Details", "CLQ-070a", "Please describe. Attach additional documents if available.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                SurveyHelper.AddYesNoTopic(category, "Internet/DMZ Security", "CLQ-071", "Are systems in your Internet/DMZ environment secured?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                SurveyHelper.AddYesNoTopic(category, "Secured Internal System", "CLQ-072", "Are internal systems secured? ", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                Survey.Model.Topic c5t73 = SurveyHelper.AddYesNoTopic(category, "Network Access Controls", "CLQ-073", "Are controls in place to secure network access?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t73.Choices[0], "Network Access Controls Details", "CLQ-073a", "Please describe. Attach additional documents if available.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                Survey.Model.Topic c5t74 = SurveyHelper.AddYesNoTopic(category, "Open Source Software Updates", "CLQ-074", "Does the company update open source software (e.g., Java, Linux, PHP, Python, OpenSSL) that is not commercially supported for known security vulnerabilities?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t74.Choices[0], "Open Source Software Updates Details", "CLQ-074a", "Please describe. Attach additional documents if available.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                SurveyHelper.AddYesNoTopic(category, "Factory Default Settings", "CLQ-075", "Do you replace factory default settings to ensure your information security systems are securely configured?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                Survey.Model.Topic c5t76 = SurveyHelper.AddYesNoTopic(category, "Vulnerability Assessment", "CLQ-076", "Do you have a proactive vulnerability assessment program that monitors for breaches and ensures timely updates of anti-virus signatures and critical security patches?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddFreeFormTopic(category, "Virus Signature Updates", "CLQ-077", "How often are virus signatures updated?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                SurveyHelper.AddYesNoTopic(category, "Patch Management Procedures", "CLQ-078", "Does the Applicant currently have in place patch management procedures?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                Survey.Model.Topic c5t79 = SurveyHelper.AddYesNoTopic(category, "Commercial Software Updates", "CLQ-079", "Does the company update (e.g., patch, upgrade) commercial software for known security vulnerabilities per the manufacturer advice?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                Survey.Model.Topic c5t80 = SurveyHelper.AddYesNoTopic(category, "Multi-Factor Authentication", "CLQ-080", "Does the company use multi-factor authentication for remote network access originating from outside the company network by employees and third parties (e.g., VPN, remote desktop)?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t80.Choices[0], "Multi-Factor Authentication Details", "CLQ-080a", "Please describe. Attach additional documents if available.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Remote Access Limited to VPN", "CLQ-081", "Does the Applicant currently have in place remote access limited to VPN?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                Survey.Model.Topic c5t82 = SurveyHelper.AddYesNoTopic(category, "Mobile Device Unauthorized Access", "CLQ-082", "Does the company have a solution to protect mobile devices (e.g., Laptops, iPhones, iPads, Android, Tablets) to prevent unauthorized access in the event the device is lost or stolen?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t82.Choices[0], "Mobile Device Unauthorized Access Solution Details", "CLQ-082a", "Please describe. Attach additional documents if available.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                Survey.Model.Topic c5t83 = SurveyHelper.AddYesNoTopic(category, "Laptop or Web Server Sensitive Data", "CLQ-083", "Does the Applicant store sensitive data on laptops or web servers?", new List<string>());
                SurveyHelper.AddYesNoFollowupTopic(c5t83.Choices[0], "Laptop or Web Server Sensitive Data Encryption", "CLQ-083a", "Is the data encrypted?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // new question
                Survey.Model.Topic c5t84 = SurveyHelper.AddYesNoTopic(category, "Encryption Tools", "CLQ-084", "Do you have encryption tools to ensure integrity and confidentiality of Sensitive Data including data on removable media (e.g., CDs, DVD, tapes, disk drives, USB devices etc.)? If 'Yes', please describe technologies used:", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c5t84.Choices[0], "Encryption Tools Details", "CLQ-084a", "Please describe technologies used. Attach additional documents if available.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // new table
                Survey.Model.Topic c5t85 = new Survey.Model.Topic() { Name = "List of Encrypted Privacy Information ", Id = "CLQ-085", Style = SurveyHelper.TopicStyle.Table };
                // Checklist whose rows depend on the selection; the outer condition lists exactly
                // the titles that enable at least one row below, so the table always gets one or
                // more rows.
                c5t85.Table = new InformTable();
                c5t85.Table.Permissions = SurveyHelper.TablePermissions.None;
                c5t85.Table.Columns = new List<InformTableColumn>();
                c5t85.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = " " });
                c5t85.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = " ", IsKey = true });
                c5t85.Table.Rows = new List<InformTableRow>();

                // Rows are tested independently, so one title can add several. A travelers-only
                // selection gives three rows (at rest, in transit, mobile). A teltavio-only
                // selection gives four (in transit, mobile, enterprise, third party), and all five
                // titles together give all five rows.
                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
                {
                    SurveyHelper.AddInformTableChecklistRow(c5t85.Table, "Data is at rest");
                }

                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) ||
                    selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                    selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
                {
                    SurveyHelper.AddInformTableChecklistRow(c5t85.Table, "Transmitted over public networks (e.g. the Internet), in transit");
                }

                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                    selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                    selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                    selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
                {
                    SurveyHelper.AddInformTableChecklistRow(c5t85.Table, "Stored on mobile assets (e.g. laptops, phones, tablets, flash drives)");
                }

                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                    selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
                {
                    SurveyHelper.AddInformTableChecklistRow(c5t85.Table, "Stored on enterprise assets (e.g. databases, file shares, backups)");
                }

                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
                {
                    SurveyHelper.AddInformTableChecklistRow(c5t85.Table, "Stored with 3rd party services (e.g. cloud)");
                }

                // The wording follows the row count. An axis-only selection gives two rows
                // (mobile, enterprise) and the "Check all that apply" text. A sysatra-only
                // selection gives one row (mobile) and the shorter text, since there is nothing to
                // choose among.
                if (c5t85.Table.Rows.Count > 1)
                {
                    c5t85.Instructions = "Does your company encrypt Privacy Information when: (Check all that apply)";
                }
                else
                {
                    c5t85.Instructions = "Does your company encrypt Privacy Information when:";
                }
                
                // Added after its rows and instructions are final; it has no parent question and
                // appears directly in the category.
                category.Topics.Add(c5t85);
            }
            
            // The six consecutive blocks for CLQ-086 to CLQ-091 all test the same title, so they
            // appear as a group in that order.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Portable Data Storage", "CLQ-086", "Are users able to store data to the hard drive of portable computers or portable media devices such as USB drives?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddFreeFormTopic(category, "Portable Data Storage Security", "CLQ-087", "Describe any additional controls the Applicant has implemented to protect data stored on portable devices:", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Portable Data Storage Encryption", "CLQ-088", "Are tapes and other portable media containing backup materials encrypted?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Offsite Portable Data Storage", "CLQ-089", "Are tapes or other portable media stored offsite using secured transportation and secured facilities?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Offsite Portable Data Storage Transportation Logs", "CLQ-090", "If stored offsite, are transportation logs maintained?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Onsite Portable Data Storage Physical Security Controls", "CLQ-091", "If stored onsite, please describe physical security controls", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                Survey.Model.Topic c5t92 = SurveyHelper.AddYesNoTopic(category, "Remote Access Encryption", "CLQ-092", "Do you authenticate and encrypt all remote access to your network and require all such access to be from systems at least as secure as your own? Check N/A if you do not allow remote access to your systems.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                Survey.Model.Topic c5t93 = SurveyHelper.AddYesNoTopic(category, "Wireless Network Security", "CLQ-093", "On your wireless networks, do you use security at least as strong as WPA authentication and encryption? Check N/A if you do not use wireless networks.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                SurveyHelper.AddYesNoTopic(category, "External Network Privacy Information Security", "CLQ-094", "Does your company store Privacy Information on a secure network zone that is segmented from internal network?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                Survey.Model.Topic c5t95 = SurveyHelper.AddYesNoTopic(category, "Configuration Management", "CLQ-095", "Does your company perform configuration management?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                Survey.Model.Topic c5t96 = SurveyHelper.AddYesNoTopic(category, "System Logs", "CLQ-096", "Do you maintain system logs?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                Survey.Model.Topic c5t97 = SurveyHelper.AddYesNoTopic(category, "System Log Security Review", "CLQ-097", "Are system logs reviewed for security related events?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Multiple choice with five fixed answers; no follow-up is attached, so choosing
                // "Other" asks nothing further.
                Survey.Model.Topic c5t98 = SurveyHelper.AddMultipleChoiceTopic(category, "System Log Review Frequency", "CLQ-098", "Are system logs reviewed daily, weekly, monthly?", new List<string>(), new string[] { "Daily", "Weekly", "Monthly", "Other", "N/A" });
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                Survey.Model.Topic c5t99 = SurveyHelper.AddYesNoTopic(category, "Network Change Tracking", "CLQ-099", "Do you control and track all changes to your network to ensure that it remains secure?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Yes opens a yes/no follow-up on PCI DSS compliance; four titles enable the pair.
                Survey.Model.Topic c5t100 = SurveyHelper.AddYesNoTopic(category, "Credit Card Transactions", "CLQ-100", "Do you process, store, or handle credit card transactions?", new List<string>());
                SurveyHelper.AddYesNoFollowupTopic(c5t100.Choices[0], "PCI DSS Compliance", "CLQ-100a", "Are you compliant with Payment Card Industry Data Security Standards (PCI DSS)?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Three-level chain: Yes on CLQ-101 shows 101a, and Yes on 101a shows 101b. Each
                // level is reachable only through the first choice of its parent.
                Survey.Model.Topic c5t101 = SurveyHelper.AddYesNoTopic(category, "Website Sensitive Data", "CLQ-101", "Do your Websites use Sensitive Data?", new List<string>());
                Survey.Model.Topic c5t101a = SurveyHelper.AddYesNoFollowupTopic(c5t101.Choices[0], "Application Vulnerability Tests", "CLQ-101a", "Are vulnerability tests performed on all applications?", new List<string>());
                SurveyHelper.AddYesNoFollowupTopic(c5t101a.Choices[0], "Application Vulnerability Tests Compliance", "CLQ-101b", "Were you found to be in compliance? Upload latest findings.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Travelers also gets CLQ-066 above when selected, so both intrusion detection
                // questions appear, with this one last in the category.
                SurveyHelper.AddYesNoTopic(category, "Intrusion Detection Software", "CLQ-153", "Does the Applicant currently have in place intrusion detection software?", new List<string>());
            }

            // With no matching block, the category is left out of the survey.
            if (category.Topics.Count > 0)
            {
                clSurvey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Builds the "Policies, Procedures and Documentation" category. Several topics nest
        /// follow-ups whose presence depends on a narrower set of titles than the parent's. A
        /// parent question can therefore appear with fewer follow-ups for some selections.
        /// </summary>
        public static void AddPoliciesProceduresAndDocumentationCategory(Survey.Model.Survey clSurvey, List<string> selectedInsurances)
        {
            Survey.Model.Category category = new Survey.Model.Category() { Name = "Policies, Procedures and Documentation", Id = "POLICIES_PROCEDURES_AND_DOCUMENTATION", Enabled = true };

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                Survey.Model.Topic c6t102 = SurveyHelper.AddYesNoTopic(category, "Policies and Procedures Implementation", "CLQ-102", "Do you implement policies and procedures to ensure compliance with legislative, regulatory and/or contractual privacy requirements that govern your industry?", new List<string>());
                // The follow-up hangs from Choices[1], the second answer, since it asks which
                // requirements are still pending.
                SurveyHelper.AddFreeFormFollowupTopic(c6t102.Choices[1], "Compliance Requirements Pending", "CLQ-102a", "Please describe which requirements are still pending?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                Survey.Model.Topic c6t103 = SurveyHelper.AddYesNoTopic(category, "Risk Management Procedures", "CLQ-103", "Does the Applicant have any risk management procedures in place (please attach a copy of procedures)?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                SurveyHelper.AddYesNoTopic(category, "Privacy Information Storage and Transmission Documentation", "CLQ-104", "Does the company maintain documentation that clearly identifies the storage and transmission of all Privacy Information?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                Survey.Model.Topic c6t105 = SurveyHelper.AddYesNoTopic(category, "Third Party Information Sharing Privacy Policy", "CLQ-105", "Does your privacy policy allow you to share information with third parties?", new List<string>());
                // Yes opens a yes/no follow-up on vendor defense and indemnification.
                SurveyHelper.AddYesNoFollowupTopic(c6t105.Choices[0], "Vendor Contracts - Defense and Indemnification", "CLQ-105a", "Do your contracts with vendors and others with whom you share or store Sensitive Data require the other party to defend and indemnify you for legal liability arising from any release or disclosure of the information due to the negligence of the vendor or other party?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Seven titles enable this single yes/no question, the widest condition in this
                // category along with CLQ-116.
                SurveyHelper.AddYesNoTopic(category, "Business Continuity Plan and Disaster Recovery Plan", "CLQ-106", "Does your organization have a Business Continuity (BCP) and Disaster Recovery (DR) plan?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Business Continuity/Disaster Recovery Plan Testing", "CLQ-107", "Was your Business Continuity/Disaster Recovery Plan tested during the past year or however often it is tested?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS))
            {
                SurveyHelper.AddFreeFormTopic(category, "Expected Downtime for Critical Business Systems", "CLQ-108", "What is the greatest expected downtime (in hours) for critical business systems?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Multiple choice with three fixed time ranges and no follow-up.
                SurveyHelper.AddMultipleChoiceTopic(category, "Operations Restoration Time", "CLQ-109", "How long does it take to restore your operations after a computer attack or other loss/corruption of data?", new List<string>(), new string[]
                    { "12 hrs or less", "12 to 24 hrs", "more than 24 hrs" });
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Five titles show CLQ-110; the alternative-options follow-up below is added only
                // for two of them.
                Survey.Model.Topic c6t110 = SurveyHelper.AddYesNoTopic(category, "Security Incident Response Plan", "CLQ-110", "Do you have a security incident response plan in case of a security breach?", new List<string>());

                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                    selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
                {
                    // Second-level chain: CLQ-110 Yes shows CLQ-111, and CLQ-111 Yes shows the
                    // free-form explanation 111a. Selecting only axis, for example, shows CLQ-110
                    // with no follow-up.
                    Survey.Model.Topic c6t111 = SurveyHelper.AddYesNoFollowupTopic(c6t110.Choices[0], "Security Incident Response Plan Alternative Options", "CLQ-111", "Does your security incident response plan include alternative options to account for incapacitated third-party outsourcing providers which you depend on?", new List<string>());
                    SurveyHelper.AddFreeFormFollowupTopic(c6t111.Choices[0], "Security Incident Response Plan Alternative Option Details", "CLQ-111a", "If \"Yes,\" explain:", new List<string>());
                }
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                SurveyHelper.AddYesNoTopic(category, "Company Property Security and Acceptable Use Policy", "CLQ-112", "Do you have a company policy governing security and acceptable use of company property?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Computer Use Policies", "CLQ-113", "Does the Applicant have computer use policies?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Computer Security Policy", "CLQ-114", "Does the Applicant have a computer security policy?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Laptop Security Policy", "CLQ-115", "Does the Applicant maintain a laptop security policy?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Seven titles enable the parent question; the attorney review chain below is
                // limited to three of them.
                Survey.Model.Topic c6t116 = SurveyHelper.AddYesNoTopic(category, "Information Security Policy and Privacy Policy", "CLQ-116", "Do you have a comprehensive Information Security Policy and Privacy Policy that is updated and enforced on continual basis? Attach a copy of the privacy policy.", new List<string>());

                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                    selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP) ||
                    selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
                {
                    // Yes on CLQ-116 opens CLQ-117, and Yes on CLQ-117 opens 117a for the
                    // attorney's name.
                    Survey.Model.Topic c6t117 = SurveyHelper.AddYesNoFollowupTopic(c6t116.Choices[0], "Privacy Policy Review", "CLQ-117", "Has your Privacy Policy been reviewed by a qualified attorney?", new List<string>());
                    Survey.Model.Topic c6t118 = SurveyHelper.AddFreeFormFollowupTopic(c6t117.Choices[0], "Privacy Policy Review Attorney Name", "CLQ-117a", "Enter the name of the qualified attorney:", new List<string>());

                    // Adds a second branch on the parent's Choices[1], asking for plans to develop
                    // a policy. It is nested inside the three-title check, but that check already
                    // passes whenever this title is present.
                    if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION))
                    {
                        SurveyHelper.AddFreeFormFollowupTopic(c6t116.Choices[1], "Privacy Policy Development Plan", "CLQ-117b", "Please identify your organizations plans to develop/update such a plan:", new List<string>());
                    }
                }
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Privacy Policy Compliance", "CLQ-118", "Is the Applicant in compliance with its privacy policy?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Two answers are passed in this order, so Choices[1] is "Third Party", the answer
                // that opens the free-form name of the third party.
                Survey.Model.Topic c6t119 = SurveyHelper.AddMultipleChoiceTopic(category, "Privacy Policy Author", "CLQ-119", "Who developed the privacy policy? Internally developed or third party?", new List<string>(), new string[] { "Internally developed", "Third Party" });
                SurveyHelper.AddFreeFormFollowupTopic(c6t119.Choices[1], "Privacy Policy Third Party Author", "CLQ-119a", "Name of third party:", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Two separate top-level topics, the last review date (120) then the frequency
                // (120a), added together; 120a is not a follow-up despite its suffix.
                SurveyHelper.AddFreeFormTopic(category, "Privacy Policy Last Review Date", "CLQ-120", "When was the company's privacy policy last reviewed?", new List<string>());
                SurveyHelper.AddMultipleChoiceTopic(category, "Privacy Policy Review and Update Frequency", "CLQ-120a", "How often is it reviewed and updated?", new List<string>(), new string[] { "Annually", "Semi-Annually", "Quarterly", "Monthly", "As Needed" });
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Identity Theft Prevention Program", "CLQ-121", "Have you implemented an identity theft prevention program (aka FTC \"Red Flags\" program)?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                Survey.Model.Topic c6t122 = SurveyHelper.AddYesNoTopic(category, "Chief Information Officer", "CLQ-122", "Does the Applicant employ a Chief Information Officer?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c6t122.Choices[0], "Chief Information Officer Name", "CLQ-122a", "Name of CIO:", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Yes opens the CSO name; the second choice opens a description of the positions
                // responsible instead.
                Survey.Model.Topic c6t123 = SurveyHelper.AddYesNoTopic(category, "Chief Security Officer", "CLQ-123", "Do you have a Chief Security Officer (CSO) or equivalent?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c6t123.Choices[0], "Chief Security Officer Name", "CLQ-123a", "Name of CSO:", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c6t123.Choices[1], "Security Policy Management and Compliance Position(s)", "CLQ-123b", "If not, what position(s) are responsible for management of and compliance with your security policies and what are their roles?", new List<string>());

                // Added after 123a under the same first choice, so for travelers the name comes
                // first and the reporting line second.
                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
                {
                    SurveyHelper.AddFreeFormFollowupTopic(c6t123.Choices[0], "Direct Report - Chief Security Officer", "CLQ-123c", "To what position within the organization does this person report?", new List<string>());
                }
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // Top-level question, separate from the similarly worded 123c follow-up; travelers
                // sees both.
                SurveyHelper.AddFreeFormTopic(category, "Direct Report - CSO or Security Policy Management and Compliance Position", "CLQ-124", "To what position within the organization does this person report?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Mirrors CLQ-123: a name under the first choice and the responsible positions
                // under the second.
                Survey.Model.Topic c6t125 = SurveyHelper.AddYesNoTopic(category, "Chief Privacy Officer", "CLQ-125", "Do you employ a chief privacy officer or an equivalent?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c6t125.Choices[0], "Chief Privacy Officer Name", "CLQ-125a", "Name of chief privacy officer:", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c6t125.Choices[1], "Privacy Policy Management and Compliance Positions", "CLQ-125b", "If not, what position(s) are responsible for management of and compliance with your privacy policies and what are their roles?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS))
            {
                Survey.Model.Topic c6t126 = SurveyHelper.AddYesNoTopic(category, "Website Privacy Disclosure Statement", "CLQ-126", "Do you have a privacy disclosure statement on your website?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c6t126.Choices[0], "Website Privacy Disclosure Statement URL", "CLQ-126a", "URL to privacy disclosure statement:", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                Survey.Model.Topic c6t127 = SurveyHelper.AddYesNoTopic(category, "Secondary/Backup Computer System", "CLQ-127", "Does the Applicant have a secondary/backup computer system?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c6t127.Choices[0], "Secondary/Backup Computer System Restore Time", "CLQ-127a", "If secondary/backup system is in place, how long before this system is operational?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                SurveyHelper.AddYesNoTopic(category, "Sensitive Data Backup and Restore Methodology", "CLQ-128", "Do you have a backup and restore methodology for your sensitive data?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS))
            {
                SurveyHelper.AddYesNoTopic(category, "Computer System and Data Back-ups Schedule", "CLQ-129", "Do you run computer system and data back-ups on a regular basis?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                Survey.Model.Topic c6t130 = SurveyHelper.AddYesNoTopic(category, "Daily Valuable/Sensitive Data Backups", "CLQ-130", "Is valuable/sensitive data backed-up by Applicant on a daily basis? ", new List<string>());
                // The exceptions follow-up hangs from Choices[1], the negative answer, as its
                // prompt starts with "If no".
                SurveyHelper.AddFreeFormFollowupTopic(c6t130.Choices[1], "Valuable/Sensitive Data Backup Exceptions", "CLQ-130a", "If no, describe exceptions:", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_BCS))
            {
                SurveyHelper.AddYesNoTopic(category, "Weekly Valuable/Sensitive Data Backups", "CLQ-131", "Is valuable/sensitive data backed-up by Applicant at least once a week?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_BCS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                SurveyHelper.AddYesNoTopic(category, "Off-site Valuable/Sensitive Data Storage", "CLQ-132", "Do you secure such data to an off-site storage location?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                // Same pattern as CLQ-130: the description of the alternative procedure is
                // attached to Choices[1].
                Survey.Model.Topic c6t133 = SurveyHelper.AddYesNoTopic(category, "Complete Back-up File Generation Secure Offsite Storage", "CLQ-133", "Is at least one complete back-up file generation stored and secured offsite separate from the Applicant's main operations in a restricted area?", new List<string>());
                SurveyHelper.AddFreeFormFollowupTopic(c6t133.Choices[1], "Offsite Valuable/Sensitive Data Procedure", "CLQ-133a", "If no, please describe the procedure used by the Applicant, if any, to store or secure copies of valuable/sensitive data offsite:", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddFreeFormTopic(category, "Backup and Storage Format", "CLQ-134", "What format do you utilize for backing up and storage of computer system data--tape or other media, online backup service, or other?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                SurveyHelper.AddYesNoTopic(category, "Document Retention and Destruction Policy", "CLQ-135", "Do you have a document retention and destruction policy within your organization?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_BCS))
            {
                SurveyHelper.AddYesNoTopic(category, "Mobile Device Encryption Policy", "CLQ-136", "Do you have a written policy which requires that PII stored on mobile devices (e.g. laptop computers/ smartphones) and portable media (e.g. flash drives, back-up tapes) be protected by encryption? Attach policy.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Communication Encryption Policy", "CLQ-137", "Does the Applicant have and enforce policies concerning when internal and external communication should be encrypted?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                SurveyHelper.AddYesNoTopic(category, "Compliant Procedure", "CLQ-138", "Does the Applicant have a procedure requiring the review or follow-up of complaints?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT))
            {
                Survey.Model.Topic c6t139 = SurveyHelper.AddYesNoTopic(category, "Access Control Procedures", "CLQ-139", "Do your company's access control procedures address access to sensitive systems, files and directories? Attach and reference procedures.", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                SurveyHelper.AddYesNoTopic(category, "Data Classification Scheme", "CLQ-140", "Do your company's policies address access to data based on a data classification scheme?", new List<string>());
            }

            // With no matching block, the category is left out of the survey.
            if (category.Topics.Count > 0)
            {
                clSurvey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Builds the "Employee Access, Training and Procedures" category, the last of the five, so
        /// its topics are numbered after all the others. It follows the same conditional pattern,
        /// and only CLQ-144 and CLQ-152 carry anything beyond a single yes/no question.
        /// </summary>
        public static void AddEmployeeAccessTrainingAndProceduresCategory(Survey.Model.Survey clSurvey, List<string> selectedInsurances)
        {
            Survey.Model.Category category = new Survey.Model.Category() { Name = "Employee Access, Training and Procedures", Id = "EMPLOYEES", Enabled = true };

            // Either of two titles enables this single question; the topic variable is kept but
            // nothing is attached to it.
            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                // new question
                Survey.Model.Topic c7t141 = SurveyHelper.AddYesNoTopic(category, "Employee Access to PII Restriction", "CLQ-141", "Do you restrict employee access to PII on a business-need to know basis?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // new question
                Survey.Model.Topic c7t142 = SurveyHelper.AddYesNoTopic(category, "Restricted Employee Access to Private Information", "CLQ-142", "Does the Applicant have restricted employee access to private information?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP))
            {
                // new question
                Survey.Model.Topic c7t143 = SurveyHelper.AddYesNoTopic(category, "New Hires Formalized Training Program", "CLQ-143", "Does the Applicant have a formalized training program for newly hired employees?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_BCS) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Five titles enable the training question; the free-form follow-up below is added
                // only for two of them.
                Survey.Model.Topic c7t144 = SurveyHelper.AddYesNoTopic(category, "Data Privacy and Security Awareness Training", "CLQ-144", "Do you provide awareness training for employees on data privacy and security including legal liability issues, social engineering issues (e.g., phishing), spam, dumpster diving, etc.? Attach presentation or note training methodology.", new List<string>());
                // The medium-and-frequency follow-up goes under the first choice; selecting, say,
                // only BCS shows CLQ-144 without it.
                if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) || selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
                {
                    SurveyHelper.AddFreeFormFollowupTopic(c7t144.Choices[0], "Data Privacy and Security Awareness Training Medium and Frequency", "CLQ-144a", "If \"Yes,\" please describe the medium and frequency of training:", new List<string>());
                }
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                SurveyHelper.AddYesNoTopic(category, "Security Issues and Procedures Employee Training", "CLQ-145", "Is employee training conducted regarding security issues and procedures?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_CNA))
            {
                SurveyHelper.AddYesNoTopic(category, "Security Awareness Training", "CLQ-146", "At least once a year, do you provide security awareness training for everyone who accesses your network?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA))
            {
                SurveyHelper.AddYesNoTopic(category, "Employee Computer and Information Systems Policies and Procedures", "CLQ-147", "Does the Applicant publish and distribute written computer and information systems policies and procedures to its employees?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AXIS))
            {
                // new question
                Survey.Model.Topic c7t148 = SurveyHelper.AddYesNoTopic(category, "Annual Employee Training and Certification", "CLQ-148", "Do you provide annual employee training and certification?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO))
            {
                // new question
                Survey.Model.Topic c7t149 = SurveyHelper.AddYesNoTopic(category, "Annual Security Awareness Training", "CLQ-149", "Does the company require annual security awareness training for all personnel so they are aware of their responsibilities for protecting company information and systems?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                Survey.Model.Topic c7t150 = SurveyHelper.AddYesNoTopic(category, "Employee Personal Liability", "CLQ-150", "Are employees aware of their personal liability and any potential ramifications if they aid, abet, or participate in a data breach incident involving the organization?", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                Survey.Model.Topic c7t151 = SurveyHelper.AddYesNoTopic(category, "Employee Screening", "CLQ-151", "Does the company screen potential personnel prior to hire (e.g., background checks include previous employment history, drug, criminal record, credit history and reference checks)? ", new List<string>());
            }

            if (selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION) ||
                selectedInsurances.Contains(CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS))
            {
                // Fixed checklist in the same layout as CLQ-002: checkbox column, then a read-only
                // key column, with Permissions None.
                Survey.Model.Topic c7t152 = new Survey.Model.Topic() { Name = "Hiring Process Checklist", Id = "CLQ-152", Style = SurveyHelper.TopicStyle.Table };
                c7t152.Instructions = "In all cases, does the Applicant's hiring process include the following? (please check all that apply)";

                c7t152.Table = new InformTable();
                c7t152.Table.Permissions = SurveyHelper.TablePermissions.None;
                c7t152.Table.Columns = new List<InformTableColumn>();
                c7t152.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = " " });
                c7t152.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = " ", IsKey = true });
                c7t152.Table.Rows = new List<InformTableRow>();

                // Five fixed rows in this order; they do not depend on which of the two enabling
                // titles is selected.
                SurveyHelper.AddInformTableChecklistRow(c7t152.Table, "Criminal Convictions");
                SurveyHelper.AddInformTableChecklistRow(c7t152.Table, "Educational Background");
                SurveyHelper.AddInformTableChecklistRow(c7t152.Table, "Credit Check");
                SurveyHelper.AddInformTableChecklistRow(c7t152.Table, "Drug Testing");
                SurveyHelper.AddInformTableChecklistRow(c7t152.Table, "Work History");

                category.Topics.Add(c7t152);
            }

            // With no matching block, the category is left out of the survey.
            if (category.Topics.Count > 0)
            {
                clSurvey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Placeholder category used only when the picker has no checked title. It holds one yes/no
        /// topic whose instructions tell the user to select an insurance first, and it is attached
        /// without the empty-category check the other builders use.
        /// </summary>
        private static void AddEmptyCategory(Survey.Model.Survey survey)
        {
            Survey.Model.Category category = new Survey.Model.Category() { Name = "No Cyber Liability Insurance Selected", Id = "CLQ_SELECTIONS_EMPTY_CATEGORY", Enabled = true };
            // Its single topic still goes through the SetAllTopicsMandatory call in Generate,
            // which runs after this method.
            Survey.Model.Topic cat2top1 = SurveyHelper.AddYesNoTopic(category, "No Insurance Selected in Insurance Selection Worksheet", "CLQ_SELECTIONS_EMPTY_TOPIC", "Please select at least one insurance in the Insurance Selection Worksheet", new List<string>());

            // Added unconditionally, since this method is only reached when the selection list is
            // empty.
            survey.Categories.Add(category);
        }
    }
}
