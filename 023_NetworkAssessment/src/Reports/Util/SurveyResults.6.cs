/*
 * Renders survey categories, topics and their tables into a Word document by appending paragraphs,
 * bookmarks and tables to the document body in call order, so the order of calls sets the layout.
 * DisplayGDPRCategories walks every category and topic, writes shaded headings and instructions,
 * and hands each enabled topic to DisplayGDPRTopics. It then appends the follow-up topics picked
 * by the topic's style and response. The three Display*Topics methods share the same bookmark-key
 * and instruction-splitting steps and differ in the detail renderer they end with. The remaining
 * helpers turn table cell values into runs and cells, build a table that marks cells lacking an
 * expected answer in red, and pull out values from rows that match given answers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using Table = Independentsoft.Office.Word.Tables.Table;
using Independentsoft.Office.Word.Fields;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

namespace NetworkAssessment.Reports.Util
{
	public partial class SurveyResults
	{
		/// <summary>
		/// Emits each enabled category as a heading followed by a bookmark, then an optional shaded
		/// instruction block, then its enabled topics, each followed by follow-ups.
		/// populateResponses is not used here and is only passed on to the topic renderers.
		/// </summary>
		public static void DisplayGDPRCategories(WordDocument doc, Survey.Model.Survey survey, bool populateResponses)
		{
			bool showSectionNumbers = survey.ShowSectionNumbers;
			var style = SurveyHelper.TopicStyle.None;
			// Only separates the first enabled category from the rest; it is raised once and then
			// stays at 1, so every later category takes the else branch.
			int count = 0;
			foreach (var category in survey.Categories)
			{
				if (category.Enabled)
				{
					// The number prefix appears only when the survey shows section numbers and the
					// category has a non-blank number; for example "2" and a translated name
					// "Administrative Controls" give "2 - Administrative Controls", otherwise just
					// the translated name.
					var sectionTitle = showSectionNumbers && !string.IsNullOrWhiteSpace(category.SectionNumber) ? category.SectionNumber + " - " + Translations(survey.Name, category.Name, true) : Translations(survey.Name, category.Name, true);

					//These are the main categories.  EG: 2. Administrative Controls, 3. Technical Controls

					if (count == 0)
					{
						// Trailing page breaks or newlines already in the body are removed first,
						// so the page-break heading added next is what separates the first
						// category from the preceding content.
						OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

						OfficeWordAPIUtil.AddPageBreakParagraph(14, darkBlueTextColorString, blueHeaderBGColorString, doc, sectionTitle, HorizontalAlignmentType.Left, true, false, false);


						// Need to be outside the AddParagraph so it doesn't include spaces before and after the bookmark.
						OfficeWordAPIUtil.AddBookmark(GetBookmarkId(category.Id), doc);

						count++;
					}
					else
					{
						// Categories after the first are separated by three empty paragraphs
						// instead of a page break, but their heading uses the same size, colours
						// and bold setting.
						OfficeWordAPIUtil.AddEmptyParagraph(doc); OfficeWordAPIUtil.AddEmptyParagraph(doc); OfficeWordAPIUtil.AddEmptyParagraph(doc);


						OfficeWordAPIUtil.AddParagraph(14, darkBlueTextColorString, blueHeaderBGColorString, doc, sectionTitle, HorizontalAlignmentType.Left, true, false, false);

						OfficeWordAPIUtil.AddBookmark(GetBookmarkId(category.Id), doc);

					}

					// The instruction block is a blank shaded paragraph, one shaded paragraph per
					// instruction line, and a closing shaded paragraph with a bottom border.
					if (!string.IsNullOrEmpty(category.Instructions))
					{

						OfficeWordAPIUtil.AddParagraph(9, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);


						string catInstructions = Translations(survey.Name, category.Instructions, true);

						string[] stringSeparators = new string[] { "\n", "\r" };
						// Splitting on "\n" and "\r" separately with RemoveEmptyEntries drops
						// blank lines and the empty piece between "\r" and "\n", so "a\r\n\r\nb"
						// yields just "a" and "b".
						string[] tmpCatInstructions = catInstructions.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
						foreach (string instruction in tmpCatInstructions)
						{
							OfficeWordAPIUtil.AddParagraph(9, "", lightBlueBGColorString, doc, instruction, HorizontalAlignmentType.Left, false, false, false);
						}

						// The closing paragraph has no text; its bottom border and matching
						// shading mark the end of the instruction block.
						var decPar = new Paragraph();
						decPar.BottomBorder = new BottomBorder(StandardBorderStyle.BtlrOutset);

						OfficeWordAPIUtil.ChangeParagraphShadingColor(decPar, lightBlueBGColorString);

						doc.Body.Add(decPar);
					}
				}

				//These are the sub-categories. EG: The Server category in the X. Technical Controls category or the Email Security/Firewall category in the X. Technical Controls category.
				foreach (var topic in category.Topics)
				{
					// Topics are walked even when the category is disabled, and the title is built
					// before the check, but nothing is written unless both the topic and its
					// category are enabled.
					style = topic.Style;
					string topicSectionTitle = showSectionNumbers && !string.IsNullOrWhiteSpace(topic.SectionNumber) ? topic.SectionNumber + " - " + Translations(survey.Name, topic.Name, true) : Translations(survey.Name, topic.Name, true);

					if (topic.Enabled && category.Enabled)
					{
						// A named topic gets its title between two blank shaded paragraphs; an
						// unnamed topic with instructions gets only one empty paragraph as
						// spacing.
						if (IsTopicNameNotEmpty(topic))
						{
							OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);
							OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, topicSectionTitle, HorizontalAlignmentType.Left, true, false, false);

							OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);
						}
						else
						{
							if (!string.IsNullOrEmpty(topic.Instructions))
							{
								OfficeWordAPIUtil.AddEmptyPara(doc);
							}
						}
						// The topic body is written before any follow-ups, so follow-ups always
						// appear below the answer they depend on.
						DisplayGDPRTopics(doc, topic, false, populateResponses, survey.Name);

						// For multiple choice, only the first choice whose Label equals the
						// response exactly is used; break stops the search after that match,
						// whether or not it has follow-ups.
						if (topic.Style == SurveyHelper.TopicStyle.MultipleChoice && HasFilledTopic(topic))
						{
							if (topic.Choices != null)
							{
								foreach (var choice in topic.Choices)
								{
									if (topic.Response == choice.Label)
									{
										if (choice.FollowUpTopics != null)
										{
											int sectionNumberCounter = 1;
											foreach (var followUpTopic in choice.FollowUpTopics)
											{
												// Only follow-ups that HasFilledTopic accepts are
												// written in this branch, and each one is then
												// passed to checkForGDPRFollowUp so its own
												// follow-ups are handled too.
												if (HasFilledTopic(followUpTopic))
												{
													OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);
													// With the default strings, a parent numbered "3.2"
													// answered "Yes" gives "Follow-up to 3.2 if you
													// answered Yes above".
													string followUpText = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + " to " + topic.SectionNumber + " " + IL8NHelper._getstring(categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx, "S49", "above");

													// The trailing 288, 288 pair is the same one
													// DisplayGDPRTopics passes for top-level
													// instructions, while follow-up content itself is
													// written with 576.
													OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, followUpText, HorizontalAlignmentType.Left, true, true, false, 288, 288);
													string followUpTopicSectionTitle = Translations(survey.Name, followUpTopic.Name, true);

													if (IsTopicNameNotEmpty(followUpTopic))
													{
														OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, followUpTopic.SectionNumber + " - " + followUpTopicSectionTitle, HorizontalAlignmentType.Left, true, false, false, 288, 288);
													}

													OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);


													sectionNumberCounter++;

													// The follow-up body is rendered with
													// isFollowUpTopic true, which selects the 576 pair
													// for its recommendation and instruction lines.
													DisplayGDPRTopics(doc, followUpTopic, true, populateResponses, survey.Name);

													//follow recurisvely
													checkForGDPRFollowUp(doc, followUpTopic, populateResponses, survey.Name);
												}
											}
										}
										break;
									}
								}
							}
						}

						else if (topic.Style == SurveyHelper.TopicStyle.FreeForm && HasFilledTopic(topic))
						{
							// For free-form topics the empty and non-empty response checks are
							// complementary, so only one follow-up list is written. The counter
							// numbers the captions "Follow-up 1:", "Follow-up 2:" and so on,
							// restarting at 1 for each topic.
							int sectionNumberCounter = 1;
							if (string.IsNullOrEmpty(topic.Response))
							{
								if (topic.BlankResponseFollowUpTopics != null)
								{
									// Follow-ups in this list and the other free-form and
									// checklist lists are written without a HasFilledTopic check
									// and without the recursive follow-up step used for multiple
									// choice.
									foreach (var followUpTopic in topic.BlankResponseFollowUpTopics)
									{
										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);
										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + " " + sectionNumberCounter + ": " + IL8NHelper._getstring(categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false, 288, 288);

										if (IsTopicNameNotEmpty(followUpTopic))
										{
											// Here and in the other free-form and checklist
											// branches the follow-up name is written as stored,
											// not passed through Translations.
											OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, followUpTopic.SectionNumber + " - " + followUpTopic.Name, HorizontalAlignmentType.Left, true, false, false, 288, 288);
										}

										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);


										sectionNumberCounter++;
										DisplayGDPRTopics(doc, followUpTopic, true, populateResponses, survey.Name);
									}
								}
							}
							if (!string.IsNullOrEmpty(topic.Response))
							{
								if (topic.NotBlankResponseFollowUpTopics != null)
								{
									foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
									{
										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);
										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + " " + sectionNumberCounter + ": " + IL8NHelper._getstring(categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false, 288, 288);

										if (IsTopicNameNotEmpty(followUpTopic))
										{
											OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, followUpTopic.SectionNumber + " - " + followUpTopic.Name, HorizontalAlignmentType.Left, true, false, false, 288, 288);
										}

										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);


										sectionNumberCounter++;
										DisplayGDPRTopics(doc, followUpTopic, true, populateResponses, survey.Name);
									}
								}
							}
						}

						else if (topic.Style == SurveyHelper.TopicStyle.CheckList && HasFilledTopic(topic))
						{
							// For checklist topics, the Checked flag alone picks
							// CheckedFollowUpTopics or UncheckedFollowUpTopics; the caption still
							// quotes topic.Response.
							int sectionNumberCounter = 1;

							if (topic.Checked)
							{
								// Checked follow-up to show when checkbox is TRUE
								if (topic.CheckedFollowUpTopics != null)
								{
									foreach (var followUpTopic in topic.CheckedFollowUpTopics)
									{
										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);
										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + " " + sectionNumberCounter + ": " + IL8NHelper._getstring(categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false, 288, 288);

										if (IsTopicNameNotEmpty(followUpTopic))
										{
											OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, followUpTopic.SectionNumber + " - " + followUpTopic.Name, HorizontalAlignmentType.Left, true, false, false, 288, 288);
										}

										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);


										sectionNumberCounter++;
										DisplayGDPRTopics(doc, followUpTopic, true, populateResponses, survey.Name);
									}
								}
							}

							if (!topic.Checked)
							{
								if (topic.UncheckedFollowUpTopics != null)
								{
									foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
									{
										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);
										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + " " + sectionNumberCounter + ": " + IL8NHelper._getstring(categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false, 288, 288);

										if (IsTopicNameNotEmpty(followUpTopic))
										{
											OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, followUpTopic.SectionNumber + " - " + followUpTopic.Name, HorizontalAlignmentType.Left, true, false, false, 288, 288);
										}

										OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);


										sectionNumberCounter++;
										DisplayGDPRTopics(doc, followUpTopic, true, populateResponses, survey.Name);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For an enabled topic, writes a bookmark if it has a name, then each instruction line as
		/// a plain left-aligned paragraph, one empty paragraph, and the details from TopicDetails.
		/// A disabled topic adds nothing.
		/// </summary>
		public static void DisplayTopics(WordDocument doc, Topic topic)
		{
			if (topic.Enabled)
			{
				var parentTopicId = GetTopicParentTopicId(topic);
				// The key joins id, category id, parent topic id, tags and name, so a change in
				// any of them gives GetBookmarkId a different input.
				string topicBookmarkId = GetBookmarkId(topic.Id + topic.CategoryId + parentTopicId + GetTagsAsString(topic) + topic.Name);
				// For these topics the key is rebuilt from category id, name and instructions
				// only, so it does not depend on the topic id, parent or tags.
				if (IsHipaaNetworkShareIdentificationSurveyShareTopic(topic))
				{
					//Does not need to recalculate unless one of the hipaa healthcheck topics changes.
					topicBookmarkId = GetBookmarkId(topic.CategoryId + topic.Name + topic.Instructions);
				}
				if (IsTopicNameNotEmpty(topic))
				{
					// Need to be outside the AddParagraph so it doesn't include spaces before and after the bookmark.
					OfficeWordAPIUtil.AddBookmark(topicBookmarkId, doc);
				}
				if (!string.IsNullOrEmpty(topic.Instructions))
				{
					string[] stringSeparators = new string[] { "\n", "\r" };

					// Same split rules as category instructions: "\r" and "\n" both break lines
					// and empty lines are dropped.
					string[] tmpTopicInstructions = topic.Instructions.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

					foreach (string instruction in tmpTopicInstructions)
					{

						Independentsoft.Office.Word.Paragraph para = OfficeWordAPIUtil.CreateParagraph(instruction, HorizontalAlignmentType.Left);
						doc.Body.Add(para);
					}
				}

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				TopicDetails(doc, topic);
			}
		}

		/// <summary>
		/// Follows the same steps as DisplayTopics but returns the table built by CLTopicDetails,
		/// passing cellFormatter and rowVerifier on unchanged. It returns null for a disabled
		/// topic, and adds the spacer paragraph only when there are instructions.
		/// </summary>
		public static Table DisplayCLTopics(WordDocument doc, Topic topic, Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Run>> rowVerifier = null)
		{
			Table topicTable = null;
			if (topic.Enabled)
			{
				var parentTopicId = GetTopicParentTopicId(topic);
				string topicBookmarkId = GetBookmarkId(topic.Id + topic.CategoryId + parentTopicId + GetTagsAsString(topic) + topic.Name); ;
				if (IsHipaaNetworkShareIdentificationSurveyShareTopic(topic))
				{
					//Does not need to recalculate unless one of the hipaa healthcheck topics changes.
					topicBookmarkId = GetBookmarkId(topic.CategoryId + topic.Name + topic.Instructions);
				}
				if (IsTopicNameNotEmpty(topic))
				{
					// Need to be outside the AddParagraph so it doesn't include spaces before and after the bookmark.
					OfficeWordAPIUtil.AddBookmark(topicBookmarkId, doc);
				}
				if (!string.IsNullOrEmpty(topic.Instructions))
				{
					string[] stringSeparators = new string[] { "\n", "\r" };

					string[] tmpTopicInstructions = topic.Instructions.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

					foreach (string instruction in tmpTopicInstructions)
					{

						Independentsoft.Office.Word.Paragraph para = OfficeWordAPIUtil.CreateParagraph(instruction, HorizontalAlignmentType.Left);
						doc.Body.Add(para);
					}
				}

				if (!string.IsNullOrEmpty(topic.Instructions)) OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				topicTable = CLTopicDetails(doc, topic, cellFormatter, rowVerifier);
			}
			return topicTable;
		}

		/// <summary>
		/// Unlike DisplayTopics, the bookmark key uses the translated topic name, and the
		/// recommendation is written before the instructions. The HIPAA share override still uses
		/// the untranslated name and instructions.
		/// </summary>
		public static void DisplayGDPRTopics(WordDocument doc, Topic topic, bool isFollowUpTopic, bool populateResponses, string surveyName)
		{
			if (topic.Enabled)
			{
				var parentTopicId = GetTopicParentTopicId(topic);
				string topicBookmarkId = GetBookmarkId(topic.Id + topic.CategoryId + parentTopicId + GetTagsAsString(topic) + Translations(surveyName, topic.Name, true));
				if (IsHipaaNetworkShareIdentificationSurveyShareTopic(topic))
				{
					//Does not need to recalculate unless one of the hipaa healthcheck topics changes.
					topicBookmarkId = GetBookmarkId(topic.CategoryId + topic.Name + topic.Instructions);
				}
				if (IsTopicNameNotEmpty(topic))
				{
					// Need to be outside the AddParagraph so it doesn't include spaces before and after the bookmark.
					OfficeWordAPIUtil.AddBookmark(topicBookmarkId, doc);
				}
				bool hasSectionNumber = false;
				OutputTopicRecommendationToDisplayGDPRTopics(doc, topic, isFollowUpTopic);
				if (!string.IsNullOrEmpty(topic.Instructions))
				{
					// Instruction lines are written only when the translated text is non-empty.
					// Follow-up topics pass 576 where top-level topics pass 288, the same split
					// used for recommendations, and a blank shaded paragraph closes the block.
					if (!string.IsNullOrEmpty(Translations(surveyName, Translations(surveyName, topic.Instructions, true), true)))
					{
						string translatedInstructions = Translations(surveyName, topic.Instructions, true);
						string[] stringSeparators = new string[] { "\n", "\r" };

						string[] tmpTopicInstructions = translatedInstructions.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
						foreach (string instruction in tmpTopicInstructions)
						{
							if (isFollowUpTopic)
								OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, instruction, HorizontalAlignmentType.Left, false, false, false, 576, 576);
							else
								OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, instruction, HorizontalAlignmentType.Left, false, false, false, 288, 288);
						}
						OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);
					}
				}

				// GDPRTopicDetails receives the same follow-up, populate and survey-name values,
				// so its output matches the formatting chosen above.
				GDPRTopicDetails(doc, topic, isFollowUpTopic, populateResponses, surveyName);
			}
		}
		/// <summary>
		/// Writes each non-empty line of the recommendation, untranslated, using the same 576 or
		/// 288 split as instructions, then one blank paragraph. A null or empty recommendation adds
		/// nothing.
		/// </summary>
		public static void OutputTopicRecommendationToDisplayGDPRTopics(WordDocument doc, Topic topic, bool isFollowUpTopic)
		{
			if (!string.IsNullOrEmpty(topic.Recommendation))
			{
				string topicRecommendation = topic.Recommendation;
				string[] stringSeparators = new string[] { "\n", "\r" };

				string[] tmpTopicRecommendation = topicRecommendation.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
				foreach (string instruction in tmpTopicRecommendation)
				{
					if (isFollowUpTopic)
						OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, instruction, HorizontalAlignmentType.Left, false, false, false, 576, 576);
					else
						OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, instruction, HorizontalAlignmentType.Left, false, false, false, 288, 288);
				}
				OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);
			}
		}
		/// <summary>
		/// Returns an empty Run for null. A value whose ToString is exactly "True" or "False"
		/// becomes a single Wingdings 2 symbol, one for true and another for false. Anything else,
		/// including lowercase "true", becomes a text run.
		/// </summary>
		public static Independentsoft.Office.Word.Run GetRunFromObject(object cellvalue)
		{
			string value = "";
			Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
			if (cellvalue != null)
			{
				Type type = cellvalue.GetType();
				// The test compares ToString output, so a string "True" is drawn as a symbol just
				// like a boxed bool.
				if ((cellvalue.ToString() == "True" || cellvalue.ToString() == "False"))
				{
					try
					{
						bool result;
						bool.TryParse(cellvalue.ToString(), out result);
						if (result == true)
						{
							Independentsoft.Office.Word.Symbol sym = new Independentsoft.Office.Word.Symbol { Character = "52", Font = "Wingdings 2" };
							run.Add(sym);
						}
						else
						{
							Independentsoft.Office.Word.Symbol sym = new Independentsoft.Office.Word.Symbol { Character = "A3", Font = "Wingdings 2" };
							run.Add(sym);
						}
					}
					catch
					{
						value = cellvalue?.ToString() ?? "";
						run = new Independentsoft.Office.Word.Run(value);
					}
				}
				else
				{
					value = cellvalue?.ToString() ?? "";
					run = new Independentsoft.Office.Word.Run(value);
				}
			}
			return run;
		}
		/// <summary>
		/// Builds a table cell from a non-null value, since ToString is called on it directly. The
		/// text is split only on "\r\n", so a lone "\n" stays inside a line, and each line is
		/// followed by an empty paragraph; "a\r\nb" gives four paragraphs.
		/// </summary>
		public static Independentsoft.Office.Word.Tables.Cell GetGDPRDataPar(object cellvalue)
		{
			var outCell = new Independentsoft.Office.Word.Tables.Cell();

			string[] stringSeparators = new string[] { "\r\n" };
			string[] tmpTopicInstructions = cellvalue.ToString().Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
			foreach (string instruction in tmpTopicInstructions)
			{

				Independentsoft.Office.Word.Paragraph para = OfficeWordAPIUtil.CreateParagraph(instruction, HorizontalAlignmentType.Left);
				outCell.Add(para);
				outCell.Add(new Independentsoft.Office.Word.Paragraph());
			}
			return outCell;
		}
		/// <summary>
		/// True only for a boxed bool; a string "True" is not counted, even though GetRunFromObject
		/// draws it as a symbol.
		/// </summary>
		public static bool IsCellACheckbox(object cellvalue)
		{
			if (cellvalue != null)
			{
				Type type = cellvalue.GetType();
				if (type == typeof(bool))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Converts topic.Table into a Word table with a header row and one row per data row. In
		/// any column named in columnsToCheck, a cell whose text does not contain answerWeWant,
		/// ignoring case, is drawn in red. An empty table gets a no-entries row, and reportTable
		/// applies the survey table style.
		/// </summary>
		public static Independentsoft.Office.Word.Tables.Table GetTableGDPRAddInformTableRedCellIfNo(WordDocument doc, NetworkAssessment.Survey.Model.Topic topic, List<string> columnsToCheck, string answerWeWant, bool reportTable = false)
		{
			Independentsoft.Office.Word.Tables.Table outTable = OfficeWordAPIUtil.BasicTable();
			int columnCount = topic.Table.Columns.Count;
			int rowCount = topic.Table.Rows.Count;
			int[] widths = new int[columnCount];
			int cols = 0;
			// Font size is 18 by default, 17 for exactly 11 columns and 15 for exactly 12; other
			// counts keep 18.
			int fontSize = 18;
			if (columnCount == 12)
				fontSize = 15;
			else if (columnCount == 11)
				fontSize = 17;
			// Widths are whole percentages and the last column takes the rest: 3 columns give 33,
			// 33, 34, and 7 columns give six of 14 and a last of 16.
			for (int j = 0; j < columnCount; j++)
			{
				widths[j] = 100/columnCount;
				if (j == columnCount - 1)
				{
					widths[j] = 100 - cols;
				}
				cols += 100 / columnCount;
			}
			
			var paraHeader = new Paragraph[columnCount];
			for (int i = 0; i < columnCount; i++)
			{
				if (i == 0)
					paraHeader[i] = OfficeWordAPIUtil.CreateParagraph(topic.Table.Columns[i].Header, HorizontalAlignmentType.Left, true);
				else
					paraHeader[i] = OfficeWordAPIUtil.CreateParagraph(topic.Table.Columns[i].Header, HorizontalAlignmentType.Center, true);
				paraHeader[i] = OfficeWordAPIUtil.ChangeParagraphFontSize(paraHeader[i], fontSize);
			}

			// Any boxed bool anywhere in the table counts. One is enough to switch the table to 95
			// percent width and, for two columns, the header widths to 10 and 90.
			int checkBoxCount = 0;
			for (int i = 0; i < rowCount; i++)
			{
				for (int j = 0; j < columnCount; j++)
				{
					object cellvalue = topic.Table.Rows[i].Cells[j].Value;
					if(IsCellACheckbox(cellvalue))
					{
						checkBoxCount++;
					}
				}
			}
			if(checkBoxCount > 0)
			{
				if (columnCount == 2) 
				{
					widths = new int[] { 10, 90 };
				}
			}
			OfficeWordAPIUtil.CreateHeaderRowSmaller(paraHeader, widths, "center", outTable);
			for (int i = 0; i < rowCount; i++)
			{
				var row = new Independentsoft.Office.Word.Tables.Row();

				for (int j = 0; j < columnCount; j++)
				{
					object cellvalue = topic.Table.Rows[i].Cells[j].Value;
					Paragraph para = new Paragraph();

					//Changed to show red if fails.
					var cell_run = GetRunFromObject(cellvalue);
					// Headers are matched with a case-sensitive Equals, while the answer test
					// ignores case. With answerWeWant "yes", "Yes, partially" stays normal and
					// "No" turns red.
					foreach (string columnName in columnsToCheck)
					{
						if (topic.Table.Columns[j].Header.Equals(columnName))
						{
							if (!(topic.Table.Rows[i].Cells[j].Value?.ToString() ?? "").ToUpper().Contains(answerWeWant.ToUpper()))
							{
								cell_run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("red"));
								cell_run.Bold = ExtendedBoolean.False;
							}
						}
					}
					Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell();


					para.Add(cell_run);
					outTable.Alignment = HorizontalAlignmentType.Center;
					// With checkboxes present, cell widths and font sizes are set only in
					// two-column tables: 10 percent and size 22 for the bool cell, 90 percent and
					// size 18 for the other. With more columns these cells get neither here.
					if (checkBoxCount > 0)
					{
						outTable.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percentage, 95);
						if (columnCount == 2)
						{
							if (IsCellACheckbox(cellvalue))
							{
								para.HorizontalTextAlignment = HorizontalAlignmentType.Center;
								cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percentage, 10);
								para = OfficeWordAPIUtil.ChangeParagraphFontSize(para, 22);
							}
							else
							{
								cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percentage, 90);
								para = OfficeWordAPIUtil.ChangeParagraphFontSize(para, 18);
							}
						}
					}
					else
					{
						// Without checkboxes each cell takes the width computed for its column and
						// the table-wide font size.
						cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percentage, widths[j]);
						para = OfficeWordAPIUtil.ChangeParagraphFontSize(para, fontSize);	
					}
					cell.Add(para);
					// Every data cell gets an inset border on all four sides.
					OfficeWordAPIUtil.CellAlignment(cell, "");
					cell.LeftBorder = new LeftBorder(StandardBorderStyle.Inset);
					cell.BottomBorder = new BottomBorder(StandardBorderStyle.Inset);
					cell.TopBorder = new TopBorder(StandardBorderStyle.Inset);
					cell.RightBorder = new RightBorder(StandardBorderStyle.Inset);
					row.Add(cell);

				}

				OfficeWordAPIUtil.AddRowToTable(outTable, row);
			}
			// With no data rows, only the header and a no-entries row at the table's font size
			// remain.
			if (rowCount == 0)
				OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(outTable, fontSize);
			if (reportTable)
				outTable = OfficeWordAPIUtil.ApplyTableStyleToSurveyTable(outTable);
			return outTable;
		}

		/// <summary>
		/// Returns an empty list unless the topic is Table style. For every cell in a checked
		/// column whose text contains any wanted answer, ignoring case, it appends that row's
		/// values from each column named in headerNamesOfStringsToReturn, in column order, with
		/// null written as "".
		/// </summary>
		public static List<string> GDPRGetStringListFromTopic(NetworkAssessment.Survey.Model.Topic topic, List<string> columnsToCheck, List<string> answersWeWant, List<string> headerNamesOfStringsToReturn)
		{
			List<string> stringsToReturn = new List<string>();
			if (topic.Style == SurveyHelper.TopicStyle.Table)
			{
				int columnCount = topic.Table.Columns.Count;
				int rowCount = topic.Table.Rows.Count;
				for (int i = 0; i < rowCount; i++)
				{
					for (int j = 0; j < columnCount; j++)
					{
						object cellvalue = topic.Table.Rows[i].Cells[j].Value;

						foreach (string columnName in columnsToCheck)
						{							
							if (topic.Table.Columns[j].Header.Equals(columnName))
							{
								// A row can be added more than once: with answers "No" and "Not",
								// a cell "Not set" matches both and appends the row's values
								// twice. A row that matches in two checked columns is also
								// appended twice.
								foreach (string answer in answersWeWant)
								{
									if ((topic.Table.Rows[i].Cells[j].Value?.ToString() ?? "").ToUpper().Contains(answer.ToUpper()))
									{
										
										for (int k = 0; k < columnCount; k++)
										{
											foreach (string returnString in headerNamesOfStringsToReturn)
											{												
												// Return headers are matched exactly, so checking
												// "Status" for "No" and returning "Host" on a row
												// ("Server1", "No") adds "Server1".
												if (topic.Table.Columns[k].Header.Equals(returnString))
												{
													stringsToReturn.Add(topic.Table.Rows[i].Cells[k].Value?.ToString() ?? "");
												}

											}
										}
									}
								}
							}

						}

					}
				}
			}
			return stringsToReturn;
		}
	}
}
