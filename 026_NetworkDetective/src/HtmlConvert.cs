/*
 * Turns an HTML file into plain text using HtmlAgilityPack. ConvertFile loads the source into a
 * document. ConvertTo and ConvertContentTo then walk the node tree depth-first, writing into one
 * shared StringWriter, which is saved to the destination path in a single write. Comments and text
 * inside script or style elements are dropped, entities are decoded, and each p element starts
 * with a CRLF.
 */
using System;
using System.IO;

namespace NetworkDetective
{
    internal class HtmlConvert
    {
        public class HtmlToText
        {
            /// <summary>
            /// Both flags are reset first, then set as each stage finishes: wasValidHtml once Load
            /// returns, and parsedSuccessfully once the text is written. Any exception is
            /// swallowed, so callers learn the outcome only from the flags. dst is not written when
            /// the failure comes before WriteAllText.
            /// </summary>
            public static void ConvertFile(string src, string dst, ref bool wasValidHtml, ref bool parsedSuccessfully)
            {
                wasValidHtml = false;
                parsedSuccessfully = false;
                
                try
                {
                   
                    HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                    doc.Load(src);
                    wasValidHtml = true;
                    StringWriter sw = new StringWriter();
                    ConvertTo(doc.DocumentNode, sw);
                    sw.Flush();
                    System.IO.File.WriteAllText(dst, sw.ToString());
                    parsedSuccessfully = true;
                }
                catch
                {

                }
            }

            private static void ConvertTo(HtmlAgilityPack.HtmlNode node, TextWriter outText)
            {
                // Traced example: <p>a &amp; b</p> enters the Element case and writes CRLF. It
                // then recurses into its text child, which is decoded to a & b.
                switch (node.NodeType)
                {
                    case HtmlAgilityPack.HtmlNodeType.Comment:
                        // don't output comments
                        break;

                    case HtmlAgilityPack.HtmlNodeType.Document:
                        ConvertContentTo(node, outText);
                        break;

                    case HtmlAgilityPack.HtmlNodeType.Text:
                        // script and style must not be output
                        string parentName = node.ParentNode.Name;
                        // ParentNode is read without a null check; text nodes reached by this walk
                        // have a parent because the walk starts at the document node.
                        if ((parentName == "script") || (parentName == "style"))
                            break;

                        // get text
                        string html = ((HtmlAgilityPack.HtmlTextNode)node).Text;

                        // is it in fact a special closing node output as text?
                        if (HtmlAgilityPack.HtmlNode.IsOverlappedClosingElement(html))
                            break;

                        // check the text is meaningful and not a bunch of whitespaces
                        if (html.Trim().Length > 0)
                        {
                            // The text is written untrimmed, so spaces and line breaks inside
                            // meaningful text are kept; only runs made entirely of whitespace are
                            // skipped above.
                            outText.Write(HtmlAgilityPack.HtmlEntity.DeEntitize(html));
                        }
                        break;

                    case HtmlAgilityPack.HtmlNodeType.Element:
                        switch (node.Name)
                        {
                            case "p":
                                // treat paragraphs as crlf
                                outText.Write("\r\n");
                                break;
                        }

                        if (node.HasChildNodes)
                        {
                            ConvertContentTo(node, outText);
                        }
                        break;
                }
                
            }

            /// <summary>
            /// Visits children in document order, so the output follows source order; the recursion
            /// depth equals the nesting depth of the HTML.
            /// </summary>
            private static void ConvertContentTo(HtmlAgilityPack.HtmlNode node, TextWriter outText)
            {
                foreach (HtmlAgilityPack.HtmlNode subnode in node.ChildNodes)
                {
                    ConvertTo(subnode, outText);
                }
            }
        }
    }
}
