/*
 * Models one survey question as a data contract for DataContractSerializer and Json.NET, holding
 * its response, scoring and follow-up settings as plain properties. Each answer state (checked,
 * unchecked, blank, not blank) has its own issue flag, score, category, recommendation,
 * description, survey points and follow-up list. Topics nest through those lists and
 * FollowUpTopic. The constructor sets defaults and empty collections, and the few methods read
 * Response, build a composite key or pass follow-up creation to SurveyHelper.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NetworkAssessment.Survey.Util;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Model {
	/// <summary>
	/// The KnownType list names the types the serializer must accept for the members below.
	/// </summary>
	[Serializable]
	[DataContract(Name = "Topic", Namespace = "http://www.surveyvendor.example")]
	[KnownType(typeof(SwotType))]
	[KnownType(typeof(Swot))]
	[KnownType(typeof(Attachment))]
	[KnownType(typeof(TopicType))]
	[KnownType(typeof(TopicCircle))]
	[KnownType(typeof(TopicStyle))]
	[KnownType(typeof(TopicDataType))]
	[KnownType(typeof(ColumnStyle))]
	[KnownType(typeof(Choice))]
	[KnownType(typeof(SwotType))]
	[KnownType(typeof(InformTable))]
	[KnownType(typeof(FollowupConditions))]
	[KnownType(typeof(IssueCategory))]
	public class Topic: IExtensibleDataObject {
		/// <summary>
		/// Backing store for ExtensionData.
		/// </summary>
		private ExtensionDataObject extensionData;

		[DataMember]
		public string SectionNumber { get; set; }
		[DataMember]
		public string Id { get; set; }
		[DataMember]
		public TopicType Type { get; set; }
		[DataMember]
		public TopicCircle Circled { get; set; }
		[DataMember]
		public TopicStyle Style { get; set; }
		[DataMember]
		public TopicDataType DataType { get; set; }
		[DataMember]
		public bool Enabled { get; set; }
		[DataMember]
		public bool Hidden { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public Dictionary<string, string> NameLocalized { get; set; }
		[DataMember]
		public string Instructions { get; set; }
		[DataMember]
		public Dictionary<string, string> InstructionsLocalized { get; set; }
		[DataMember]
		public string Note { get; set; }
		[DataMember]
		public bool IncludeInReports { get; set; }
		[DataMember]
		public bool Checked { get; set; }
		[DataMember]
		public DateTime ResponseTime { get; set; }
		[DataMember]
		public DateTime LastModifiedTime { get; set; }
		[DataMember]
		public string Respondent { get; set; }
		[DataMember]
		public string Response { get; set; }
		[DataMember]
		public int MaximumWeight { get; set; }
		[DataMember]
		public string PersonResponsible { get; set; }
		[DataMember]
		public List<Choice> Choices { get; set; }
		[DataMember]
		public List<Swot> Swots { get; set; }
		[DataMember]
		public List<Attachment> Attachments { get; set; }
		[DataMember]
		public List<Attachment> Pictures { get; set; }
		[DataMember]
		public List<string> Tags { get; set; }
		[DataMember]
		public bool IsIssue { get; set; }
		[DataMember]
		public int IssueScore { get; set; }
		[DataMember]
		public string IssueRecommendation { get; set; }
		[DataMember]
		public string IssueDescription { get; set; }
		[DataMember]
		public Topic FollowUpTopic { get; set; }
		[DataMember]
		public bool IsFollowUpTopic { get; set; }
		[DataMember]
		public bool IsMandatory { get; set; }
		[DataMember]
		public List<Topic> CheckedFollowUpTopics { get; set; }
		[DataMember]
		public List<Topic> UncheckedFollowUpTopics { get; set; }
		[DataMember]
		public List<Topic> BlankResponseFollowUpTopics { get; set; }
		[DataMember]
		public List<Topic> NotBlankResponseFollowUpTopics { get; set; }
		[DataMember]
		public FollowupConditions AdditionalFollowupConditions { get; set; }
		[DataMember]
		public bool IsIssueWhenChecked { get; set; }
		[DataMember]
		public bool IsIssueWhenNotChecked { get; set; }
		[DataMember]
		public bool IsIssueWhenBlank { get; set; }
		[DataMember]
		public bool IsIssueWhenNotBlank { get; set; }
		[DataMember]
		public string CheckedIssueRecommendation { get; set; }
		[DataMember]
		public string UncheckedIssueRecommendation { get; set; }
		[DataMember]
		public string CheckedIssueDescription { get; set; }
		[DataMember]
		public string UncheckedIssueDescription { get; set; }
		[DataMember]
		public string BlankResponseIssueRecommendation { get; set; }
		[DataMember]
		public string NotBlankResponseIssueRecommendation { get; set; }
		[DataMember]
		public string BlankResponseIssueDescription { get; set; }
		[DataMember]
		public string NotBlankResponseIssueDescription { get; set; }
		[DataMember]
		public int BlankResponseIssueScore { get; set; }
		[DataMember]
		public int NotBlankResponseIssueScore { get; set; }
		[DataMember]
		public int CheckedIssueScore { get; set; }
		[DataMember]
		public int UncheckedIssueScore { get; set; }
		/// <summary>
		/// These four enums are written to JSON as member names instead of numbers.
		/// </summary>
		[DataMember]
		[JsonConverter(typeof(StringEnumConverter))]
		public IssueCategory BlankResponseIssueCategory { get; set; }
		[DataMember]
		[JsonConverter(typeof(StringEnumConverter))]
		public IssueCategory NotBlankResponseIssueCategory { get; set; }
		[DataMember]
		[JsonConverter(typeof(StringEnumConverter))]
		public IssueCategory CheckedIssueCategory { get; set; }
		[DataMember]
		[JsonConverter(typeof(StringEnumConverter))]
		public IssueCategory UncheckedIssueCategory { get; set; }
		[DataMember]
		public int UncheckedSurveyPoints { get; set; }
		[DataMember]
		public int CheckedSurveyPoints { get; set; }
		[DataMember]
		public int BlankResponseSurveyPoints { get; set; }
		[DataMember]
		public int NotBlankResponseSurveyPoints { get; set; }
		[DataMember]
		public Choice SelectedChoice { get; set; }
		[DataMember]
		public string CategoryId { get; set; }
		[DataMember]
		public InformTable Table { get; set; }
		/// <summary>
		/// Without DataMember this back-reference is not serialized, so it is null after reading
		/// until set again; leaving it out also keeps the parent–child link from forming a cycle in
		/// the output.
		/// </summary>
		public Topic ParentTopic { get; set; }
		[DataMember]
		public string PreviousAnswer { get; set; }
		[DataMember]
		public string PreviousNote { get; set; }
		[DataMember]
		public string PreviousRespondent { get; set; }
		[DataMember]
		public List<Attachment> PreviousAttachments { get; set; }
		[DataMember]
		public InformTable PreviousTable { get; set; }
		[DataMember]
		public InformTable MergedTable { get; set; }
		[DataMember]
		public SwotType Swot { get; set; }
		/// <summary>
		/// Not serialized and typed as object, so it carries only in-memory data.
		/// </summary>
		public object SupportingData { get; set; }
		[DataMember]
		public string Recommendation { get; set; }

		/// <summary>
		/// DataContractSerializer does not run constructors, so topics it reads get none of these
		/// defaults, and any list absent from the data stays null.
		/// </summary>
		public Topic() {
			Swots = new List<Swot>();
			// New topics count as threats until another SWOT type is set.
			this.Swot = SwotType.Threat;
			Attachments = new List<Attachment>();
			Pictures = new List<Attachment>();
			Choices = new List<Choice>();
			Enabled = true;
			Tags = new List<string>();
			NotBlankResponseFollowUpTopics = new List<Topic>();
			BlankResponseFollowUpTopics = new List<Topic>();
			// Starting with an empty string rather than null lets readers of Response skip a null
			// check on new topics.
			Response = string.Empty;
			Hidden = false;
			DataType = TopicDataType.Text;
			Table = new InformTable();
			PreviousAttachments = new List<Attachment>();
			NameLocalized = new Dictionary<string, string>();
			InstructionsLocalized = new Dictionary<string, string>();
		}

		/// <summary>
		/// Returns Response, or an empty string when Response is null or empty; SelectedChoice is
		/// not consulted.
		/// </summary>
		public string GetSelectedChoice() {
			string selectedChoice = string.Empty;
			if (!string.IsNullOrEmpty(Response)) {
				selectedChoice = Response;
			}
			return selectedChoice;
		}

		public string GetNote() {
			return Response;
		}

		/// <summary>
		/// Joins Id, Name and every tag with "|": Id "A1", Name "Q", Tags ["x","y"] gives
		/// "A1|Q|x|y". An empty Name is skipped, and a null Id acts as empty in the concatenation,
		/// giving "|Q|x|y".
		/// </summary>
		public string GetUniqueId() {
			string uniqueId = Id;
			if (!string.IsNullOrEmpty(Name)) {
				uniqueId = uniqueId + "|" + Name;
			}
			// Tags can be null on a deserialized topic because the constructor did not run.
			if (Tags != null) {
				foreach (string tag in Tags) {
					uniqueId = uniqueId + "|" + tag;
				}
			}
			return uniqueId;
		}

		/// <summary>
		/// Adds the value for a new culture or overwrites the existing one, so a second call with
		/// the same culture replaces the first value rather than throwing.
		/// </summary>
		private void AddLocalizedString(string culture, string val, Dictionary<string, string> localizedProp) {
			if (!localizedProp.ContainsKey(culture)) {
				localizedProp.Add(culture, val);
			}
			else {
				localizedProp[culture] = val;
			}
		}

		/// <summary>
		/// Passes the arguments straight to SurveyHelper and returns the topic it builds;
		/// instructions default to an empty string.
		/// </summary>
		public Topic AddFreeFormFollowupTopic(Choice choice, string name, string id, string instructions = "") => SurveyHelper.AddFreeFormFollowupTopic(choice, name, id, instructions);

		/// <summary>
		/// Holds members found in serialized data that this contract does not declare, so they are
		/// written back out unchanged on the next save.
		/// </summary>
		public ExtensionDataObject ExtensionData {
			get { return extensionData; }
			set { extensionData = value; }
		}
	}
}
