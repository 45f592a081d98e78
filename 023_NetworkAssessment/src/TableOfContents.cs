using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace NetworkAssessment
{
	public class TableOfContents
	{
		/// <summary>
		/// WordprocessingML main namespace; every element and attribute lookup below must carry it.
		/// </summary>
		public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

		/// <summary>
		/// Looks for all Heading Styles except TOC Title
		/// </summary>
		private static IEnumerable<XElement> TitleParagraphsElements( XDocument mainDocument )
		{
			var result = from tag in mainDocument.Descendants()
						 where
							  (tag.Name == ns + "p") &&
							  tag.Descendants( ns + "t" ).Count() > 0 &&
							  tag.Descendants().Where( tag2 =>
								  tag2.Name == ns + "pStyle" &&
								  (tag2.Attribute( ns + "val" ).Value == "Head1" ||
								   tag2.Attribute( ns + "val" ).Value == "Head2" ||
								   tag2.Attribute( ns + "val" ).Value == "Head3" ||
								   tag2.Attribute( ns + "val" ).Value == "Head4" ||
								   tag2.Attribute( ns + "val" ).Value == "Head5" ||
								   tag2.Attribute( ns + "val" ).Value == "Head6")
							  ).Count() > 0
						 select tag;
			return result;
		}
		/// <summary>
		/// Create a contents section, with bookmarks and page reference fields that Word will fill in when it opens the document.
		/// </summary>
		public static void GenerateTOC( XDocument xmlMainDocument, XElement TOCRefNode )
		{
			int offset = 0; // count of bookmarks created
			int depth = 1; // depth of the deepest bookmarked heading
			int current_depth = 1; // depth of the last chosen bookmarked heading
			XElement SDT = new XElement( ns + "sdtContent" );

			string initialText = "";
			// Needs at least one sdtContent under TOCRefNode, otherwise First throws.
			XElement Found_Tag = // Table of Contents is usually taken from the first SDT Tag
				TOCRefNode.Elements( ns + "sdtContent" ).First().Descendants().Where( tag =>
					tag.Name == ns + "p" &&
					tag.Descendants()
					.Where( tag2 =>
						tag2.Name == ns + "pStyle" &&
						tag2.Attribute( ns + "val" ).Value == "TOCHeading"
						).Count() > 0
				).FirstOrDefault();
			if( Found_Tag != null )
				// Store the initial text of the TOC (normally the heading)
				initialText = Found_Tag.Descendants( ns + "t" ).FirstOrDefault().Value;

			// Add the start of the TOC field to the heading paragraph
			Found_Tag.Add(
				new XElement( ns + "r", new XElement( ns + "fldChar", new XAttribute( ns + "fldCharType", "begin" ) ) ),
				new XElement( ns + "r", new XElement( ns + "instrText",
					new XAttribute( XNamespace.Xml + "space", "preserve" ), @"TOCLIMIT" ) ),
				new XElement( ns + "r", new XElement( ns + "fldChar",
					new XAttribute( ns + "fldCharType", "separate" ) ) )
				);

			// A copy goes into the new content, so later edits to Found_Tag do not reach it.
			SDT.Add( new XElement( Found_Tag ) );

			foreach( var item in TitleParagraphsElements( xmlMainDocument ) ) {
				// Bookmark names and ids share the counter, e.g. the third entry gets id 2 and
				// name "_TOC2".
				string item_bookmark = "_TOC" + offset.ToString();
				XElement itemBookmarkStart = new XElement( ns + "bookmarkStart",
					new XAttribute( ns + "id", offset ),
					new XAttribute( ns + "Name", item_bookmark ) );
				// bookmark end
				XElement itemBookmarkEnd = new XElement( ns + "bookmarkEnd", new XAttribute( ns + "id", offset ) );

				// Wrapping the whole heading paragraph lets the PAGEREF and hyperlink resolve to
				// it.
				item.AddFirst( itemBookmarkStart );
				item.Add( itemBookmarkEnd );

				string referenceTitleStyle = "";
				switch( item.Descendants( ns + "pStyle" ).First().Attribute( ns + "val" ).Value ) {
					// Head1 entries reuse the "Normal" template paragraph, not a "TOC 1" one.
					case "Head1": referenceTitleStyle = "Normal"; current_depth = 1; break;
					case "Head2": referenceTitleStyle = "TOC 2"; current_depth = 2; break;
					case "Head3": referenceTitleStyle = "TOC 3"; current_depth = 3; break;
					case "Head4": referenceTitleStyle = "TOC 4"; current_depth = 4; break;
					case "Head5": referenceTitleStyle = "TOC 5"; current_depth = 5; break;
					case "Head6": referenceTitleStyle = "TOC 6"; current_depth = 6; break;
				}
				// reading the title value to use as a reference
				string referenceTitleValue = "";
				var levelParagraphs = item.Descendants( ns + "t" );
				foreach( var levelParagraph in levelParagraphs ) {
					// Joins every text run so headings split over several runs appear whole in the
					// entry.
					referenceTitleValue += levelParagraph == null ? string.Empty : levelParagraph.Value;
				}

				XElement reference = null;
				XElement paragraphClone =
					TOCRefNode.Elements( ns + "sdtContent" ).First().Descendants().Where( tag =>
						tag.Name == ns + "p" &&
						tag.Descendants()
						.Where( tag2 =>
							tag2.Name == ns + "pStyle" &&
							tag2.Attribute( ns + "val" ).Value == referenceTitleStyle
							).Count() > 0
					).FirstOrDefault();

				if( paragraphClone != null ) {
					// Tracks the deepest level that got an entry; it sets the upper bound of the
					// \o switch.
					if( depth < current_depth )
						depth = current_depth;

					// create a paragraph for the bookmark
					reference = new XElement( paragraphClone );

					XElement templateBookmark =
					   reference.Descendants().Where( tag =>
						   tag.Name == ns + "r" &&
						   tag.Descendants().Where( tag2 =>
							   tag2.Name == ns + "instrText" &&
							   tag2.Value.Contains( "TOC \\o " )
							 ).Count() > 0
					   ).FirstOrDefault();

					// Strips the template's own TOC field runs so each cloned entry does not open
					// another field.
					if( templateBookmark != null ) {
						templateBookmark.ElementsAfterSelf( ns + "r" ).Remove();
						templateBookmark.ElementsBeforeSelf( ns + "r" ).Remove();
						templateBookmark.Remove();
					}
					// reference to title
					XElement referenceHyperlink = reference.Descendants().Where( tag => tag.Name == ns + "hyperlink" ).FirstOrDefault();
					// Points the entry's hyperlink at this heading's bookmark.
					referenceHyperlink.Attribute( ns + "anchor" ).Value = item_bookmark;
					XElement referenceHyperText =
						referenceHyperlink.Descendants().Where( tag =>
							(tag.Name == ns + "r") &&
							(tag.Descendants().Where( tag2 => tag2.Name == ns + "rStyle" && tag2.Attribute( ns + "val" ).Value == "Hyperlink" ).Count() > 0) &&
							(tag.Elements( ns + "t" ).Count() > 0)
						).FirstOrDefault().Elements( ns + "t" ).FirstOrDefault();

					referenceHyperText.Value = referenceTitleValue;
					// reference to paragraph
					XElement referencePageNumber =
						reference.Descendants().Where( tag =>
							tag.Name == ns + "instrText" &&
							tag.Value.Contains( "PAGEREF " )
						).FirstOrDefault();
					if( referencePageNumber != null ) {
						// \h makes the page number a link; Word fills in the number when it
						// updates fields.
						referencePageNumber.Value = " PAGEREF " + item_bookmark + @" \h ";
					}
					SDT.Add( reference );
					// Counts only created entries, so a heading with no template reuses the next
					// id and name.
					offset++;
				}
			}

			{
				XElement contentTOCLIMIT = SDT.Descendants().Where( tag => tag.Name == ns + "instrText" && tag.Value.Contains( "TOCLIMIT" ) ).FirstOrDefault();
				contentTOCLIMIT.Value = String.Format( "TOC \\o \"1-{0}\" \\h \\z \\u ", depth );
			}

			// Add the last paragraph separator
			SDT.Add( new XElement( ns + "p", new XElement( ns + "r", new XElement( ns + "fldChar", new XAttribute( ns + "fldCharType", "end" ) ) ) ) );


			// create a new block detection table of contents (TOC)
			// with a single paragraph label and link
			XElement newTOCBlockElement = new XElement( ns + "sdt",
				new XElement( ns + "sdtPr",
					new XElement( ns + "docPartObj",
						new XElement( ns + "docPartGallery", new XAttribute( ns + "val", "Table of Contents" ) ),
						new XElement( ns + "docPartUnique" ) ) ),
				SDT );

			// find existing contents list table class
			var existingTOCTable =
				from tag in xmlMainDocument.Descendants()
				where
					 tag.Name == ns + "sdt" &&
					 tag.Descendants( ns + "sdtContent" ).Count() > 0 &&
					 tag.Descendants().Where( tag2 =>
						 tag2.Name == ns + "p" &&
						 tag2.Descendants().Where( tag3 =>
							 tag3.Name == ns + "pStyle" &&
							 tag3.Attribute( ns + "val" ).Value == "TOCHeading"
							 ).Count() > 0
					 ).Count() > 0
				select tag;

			// replace current reference marker by TOC XML data
			TOCRefNode.ReplaceWith( newTOCBlockElement );
		}
	}
}
