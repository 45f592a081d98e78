/*
 * Opens a Visio package and lets callers read, rewrite and add page XML, look up master shapes by
 * ID and attach PNG images to pages. The constructor follows relationships from the package root
 * to the document part, then from the document part to the pages and masters index parts, and
 * caches the page parts in relationship order and the master parts keyed by master ID. Every read
 * parses a part's stream into an XDocument, and every write truncates that stream and rewrites it
 * in full. SavePackage flushes and closes the package, so it must be the last call on an instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace NetworkAssessment.Reports.Util.Visio {
    public class VisioDocument {
        /// <summary>
        /// Holds the open package; every part lookup and creation goes through it, and SavePackage
        /// sets it to null.
        /// </summary>
        private Package sourcePackage;
        private PackagePart documentPart;
        private PackagePart pagesPart;
        private PackagePart mastersPart;
        /// <summary>
        /// Page parts in the order the pages index relationships list them; a public page number n
        /// maps to index n - 1.
        /// </summary>
        private List<PackagePart> pages;
        /// <summary>
        /// Master parts keyed by the numeric ID attribute of each Master element in the masters
        /// index, not by file name.
        /// </summary>
        private Dictionary<int, PackagePart> masters;

        /// <summary>
        /// Order matters: the pages and masters parts are reached through the document part, and
        /// LoadPages and LoadMasters read the fields set just before them.
        /// </summary>
        public VisioDocument(Package package) {
            this.sourcePackage = package;
            documentPart = GetPart("http://schemas.microsoft.com/visio/2010/relationships/document");
            pagesPart = GetPart(documentPart, "http://schemas.microsoft.com/visio/2010/relationships/pages");
            mastersPart = GetPart(documentPart, "http://schemas.microsoft.com/visio/2010/relationships/masters");
            pages = LoadPages();
            masters = LoadMasters();
        }

        public int PageCount() {
            return pages.Count;
        }

        /// <summary>
        /// Page numbers are 1-based; a number above PageCount returns null instead of throwing.
        /// </summary>
        public XDocument GetPage(int page) {
            if (page > pages.Count) {
                return null;
            }
            return GetXML(pages[page - 1]);
        }

        /// <summary>
        /// Takes the same 1-based page number as GetPage and silently ignores numbers past the end.
        /// </summary>
        public void SavePage(int page, XDocument xml) {
            page--;
            if (page < pages.Count) {
                SaveXML(xml, pages[page]);
            }
        }

        /// <summary>
        /// Creates the page part, links it from the pages index and adds a matching Page entry
        /// there, then returns the new 1-based page number.
        /// </summary>
        public int AddPage(XDocument pageXml) {

            // With three cached pages the new part becomes /visio/pages/page4.xml and the method
            // returns 4.
            int pageId = pages.Count + 1;

            Uri pageUri = new Uri(String.Format("/visio/pages/page{0}.xml", pageId), UriKind.Relative);
            // CreatePackagePart returns null when a part already exists at this URI.
            PackagePart pagePart = CreatePackagePart(pageUri, "application/vnd.ms-visio.page+xml");

            PackageRelationship pageRelationship = pagesPart.CreateRelationship(pageUri, TargetMode.Internal, "http://schemas.microsoft.com/visio/2010/relationships/page");
            pages.Add(pagePart);
            SaveXML(pageXml, pagePart);

            XDocument pagesXml = GetXML(pagesPart);
            XElement elePages = pagesXml.Root;

            // The new Page ID is one more than the largest parseable ID in the index; for IDs 0
            // and 3 it becomes 4. Entries with a missing or non-numeric ID throw inside the try
            // and are skipped.
            int nextId = 0;
            foreach (XElement tempPageEle in elePages.Elements()) {
                XAttribute pageIdAttribute = tempPageEle.Attributes().Where(a => a.Name.LocalName == "ID").FirstOrDefault();
                try {
                    int tempPageId = int.Parse(pageIdAttribute.Value);
                    if (tempPageId >= nextId) {
                        nextId = tempPageId + 1;

                    }
                } catch {

                }
            }
            // The new entry gets a fixed US Letter page sheet, 8.5 by 11 inches, and is named
            // after pageId, while its ID attribute uses nextId.
            string pageXmlToAdd = string.Format("<Page ID='{0}' NameU='Page-{1}' Name='Page-{2}' ViewScale='1' ViewCenterX='4.5' ViewCenterY='7.5'><PageSheet LineStyle='0' FillStyle='0' TextStyle='0'><Cell N='PageWidth' V='8.5'/><Cell N='PageHeight' V='11'/><Cell N='ShdwOffsetX' V='0.125'/><Cell N='ShdwOffsetY' V='-0.125'/><Cell N='PageScale' V='1' U='IN_F'/><Cell N='DrawingScale' V='1' U='IN_F'/><Cell N='DrawingSizeType' V='0'/><Cell N='DrawingScaleType' V='0'/><Trigger N='RecalcColor'><RefBy T='Page' ID='0'/></Trigger><Cell N='InhibitSnap' V='0'/><Cell N='PageLockReplace' V='0' U='BOOL'/><Cell N='PageLockDuplicate' V='0' U='BOOL'/><Cell N='UIVisibility' V='0'/><Cell N='ShdwType' V='0'/><Cell N='ShdwObliqueAngle' V='0'/><Cell N='ShdwScaleFactor' V='1'/><Cell N='DrawingResizeType' V='1'/><Cell N='PageShapeSplit' V='1'/></PageSheet></Page>", nextId, pageId, pageId);
            
            
            
            XElement xept = XElement.Parse(pageXmlToAdd);
            elePages.Add(xept);

            // The Rel child carries the relationship ID in the namespace bound to the "r" prefix
            // on the root, which ties the index entry to the page part created above.
            XElement relEle = new XElement("Rel");
            XNamespace rns = elePages.GetNamespaceOfPrefix("r");
            XAttribute relIdAttribute = new XAttribute(XName.Get("id", rns.NamespaceName), pageRelationship.Id);
            relEle.Add(relIdAttribute);
            xept.Add(relEle);

            SaveXML(pagesXml, pagesPart);

            return pageId;
        }


        /// <summary>
        /// Closing the package writes all parts to the file; because the cached fields are cleared,
        /// later calls on this instance fail.
        /// </summary>
        public void SavePackage() {
            sourcePackage.Flush();
            sourcePackage.Close();
            sourcePackage = null;
            documentPart = null;
            pagesPart = null;
            pages = null;
        }

        /// <summary>
        /// The image part lives at /visio/media/&lt;imageName&gt; and is reused when it already
        /// exists. The PNG is written before the page number is checked, so an out-of-range page
        /// still stores the image but returns null. Otherwise the returned relationship ID is what
        /// page XML uses to reference the image.
        /// </summary>
        public string AddImageToPage(int page,string imageName, Image image = null) {

            Uri imageLoc = new Uri("/visio/media/" + imageName, UriKind.Relative);
            PackagePart imagePart;
            if (sourcePackage.PartExists(imageLoc)) {
                imagePart = sourcePackage.GetPart(imageLoc);
            } else {
                imagePart = CreatePackagePart(imageLoc, "image/png");
            }
            if (image != null) {
                image.Save(imagePart.GetStream(), ImageFormat.Png);
            }

            if (page > pages.Count) {
                return null;
            } else {
                PackagePart pgPart = pages[page - 1];

                PackageRelationship packageRelationship = pgPart.CreateRelationship(imageLoc, TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image");
                return packageRelationship.Id;

            }

        }

        /// <summary>
        /// Looks up by master ID as read from the masters index; an unknown ID returns null.
        /// </summary>
        public XDocument GetMaster(int master) {
            if (masters.ContainsKey(master)) {
                return GetXML(masters[master]);
            }
            return null;
        }

        public void SetPageProperty(int page, string property, object value) {
            // After the decrement the page entry is found by an ID attribute equal to the
            // zero-based value, so page 1 selects the Page whose ID is "0".
            page--;
            if (page < pages.Count) {
                XDocument pgs = GetXML(pagesPart);

                XElement elePages = pgs.Elements().Where(e => e.Name.LocalName == "Pages").FirstOrDefault();

                XElement elePage = elePages.Elements().Where(e => VisioXMLUtil.HasAttribute(e, "ID", page.ToString())).FirstOrDefault();

                XElement elePageSheet = elePage.Elements().Where(e => e.Name.LocalName == "PageSheet").FirstOrDefault();

                // The whole pages index is re-read, changed in one PageSheet cell and written
                // back.
                VisioXMLUtil.SetCellValue(elePageSheet, property, value);
                SaveXML(pgs, pagesPart);
            }
        }

        /// <summary>
        /// The template bytes overwrite anything at fileName, and the package is opened read-write
        /// on that file, so edits go to the copy and not to the template.
        /// </summary>
        public static VisioDocument CreateFromTemplate(byte[] template, string fileName) {
            File.WriteAllBytes(fileName, template);
            Package pkg = Package.Open(fileName);
            return new VisioDocument(pkg);
        }

        


        /// <summary>
        /// Returns null rather than the existing part when the location is already taken.
        /// </summary>
        private PackagePart CreatePackagePart(Uri location, string contentType) {
            if (!sourcePackage.PartExists(location)) {
                PackagePart newPart = sourcePackage.CreatePart(location, contentType);
                return newPart;
            }
            return null;
        }

        /// <summary>
        /// Adds a RecalcDocument custom property set to true, only when no property already has
        /// that name.
        /// </summary>
        private void SetRecalc() {

            PackagePart propPart = GetPart("http://schemas.openxmlformats.org/officeDocument/2006/relationships/custom-properties");
            XDocument propsDocument = GetXML(propPart);
            var properties = propsDocument.Descendants().Where(e => e.Name.LocalName == "property");
            var existing = properties.Where(e => {
                var name = e.Attributes().Where(a => a.Name.LocalName == "name").FirstOrDefault();
                if (name == null) {
                    return false;
                }
                return name.Value == "RecalcDocument";
            }).FirstOrDefault();
            if (existing == null) {
                XElement propsElement = propsDocument.Root;
                XNamespace vt = propsElement.GetNamespaceOfPrefix("vt");
                XNamespace propns = propsElement.GetDefaultNamespace();
                // The new pid is at least 2 and otherwise one more than the largest existing pid;
                // with pids 2 and 5 it becomes 6. Unparseable or missing pids are skipped.
                int maxPid = 2;
                foreach (XElement propEle in properties) {
                    string pidValue = propEle.Attributes().Where(a => a.Name.LocalName == "pid").FirstOrDefault()?.Value;
                    try {
                        int tpid = int.Parse(pidValue);
                        if (tpid >= maxPid) {
                            maxPid = tpid + 1;
                        }
                    } catch {

                    }
                }
                propsElement.Add(new XElement(propns + "property", new XAttribute("pid", maxPid), new XAttribute("name", "RecalcDocument"), new XAttribute("fmtid", "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}"), new XElement(vt + "bool", "true")));

                SaveXML(propsDocument, propPart);
            }

        }
        private List<PackagePart> LoadPages() {
            return new List<PackagePart>(GetParts(pagesPart, "http://schemas.microsoft.com/visio/2010/relationships/page").Values);
        }

        /// <summary>
        /// Each Master element's Rel r:id is resolved through the masters part's relationships to a
        /// URI, and that URI is matched against the parts found by relationship type. Any master
        /// whose ID, Rel or target cannot be resolved is dropped without error.
        /// </summary>
        private Dictionary<int, PackagePart> LoadMasters() {
            Dictionary<Uri, PackagePart> rawMasters = GetParts(mastersPart, "http://schemas.microsoft.com/visio/2010/relationships/master");

            Dictionary<int, PackagePart> masters = new Dictionary<int, PackagePart>();
            XDocument doc = GetXML(mastersPart);
            IEnumerable<XElement> eleMasters = doc.Descendants().Where(e => e.Name.LocalName == "Master");

            foreach (XElement eleMaster in eleMasters) {
                try {
                    int id = int.Parse(eleMaster.Attributes().Where(a => a.Name.LocalName == "ID").FirstOrDefault().Value);
                    XElement eleRel = eleMaster.Elements().Where(e => e.Name.LocalName == "Rel").FirstOrDefault();
                    string relId = eleRel.Attributes().Where(a => a.Name.LocalName == "id").FirstOrDefault().Value;
                    Uri uri = GetUriFromRelationship(mastersPart.GetRelationship(relId));
                    PackagePart pp = rawMasters[uri];
                    masters.Add(id, pp);
                } catch {

                }
            }
            return masters;
        }

        /// <summary>
        /// A part that is missing or not valid XML yields an empty XDocument whose Root is null, so
        /// callers that use Root next will fail there.
        /// </summary>
        private XDocument GetXML(PackagePart packagePart) {
            try {
                return XDocument.Load(packagePart.GetStream());
            } catch {
                return new XDocument();
            }
        }

        /// <summary>
        /// Without truncation, a shorter document would leave the tail of the old XML after the new
        /// content and corrupt the part.
        /// </summary>
        private void SaveXML(XDocument xml, PackagePart packagePart) {
            var stream = packagePart.GetStream();

            //We want to truncate the file before writing.
            stream.SetLength(0);
            XmlWriter xmlw = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = Encoding.UTF8 });
            xml.WriteTo(xmlw);
            xmlw.Flush();
            xmlw.Close();
        }

        /// <summary>
        /// Results are keyed by resolved target URI; two relationships to the same target would
        /// make Add throw.
        /// </summary>
        private Dictionary<Uri, PackagePart> GetParts(PackagePart sourcePart, string relationship) {
            Dictionary<Uri, PackagePart> ret = new Dictionary<Uri, PackagePart>();
            foreach (PackageRelationship rel in sourcePart.GetRelationshipsByType(relationship)) {
                Uri uri = GetUriFromRelationship(rel);
                PackagePart part = sourcePackage.GetPart(uri);
                ret.Add(uri, part);
            }
            return ret;
        }

        private PackagePart GetPart(PackagePart sourcePart, string relationship) {
            PackageRelationship rel = sourcePart.GetRelationshipsByType(relationship).FirstOrDefault();
            if (rel != null) {
                Uri uri = GetUriFromRelationship(rel);
                PackagePart part = sourcePackage.GetPart(uri);
                return part;
            }
            return null;
        }

        /// <summary>
        /// Package-level targets are turned into absolute part names by prefixing "/", so
        /// "visio/document.xml" becomes "/visio/document.xml".
        /// </summary>
        private PackagePart GetPart(string relationship) {
            PackageRelationship rel = sourcePackage.GetRelationshipsByType(relationship).FirstOrDefault();
            if (rel != null) {
                Uri uri = new Uri("/" + rel.TargetUri + "", UriKind.Relative);
                PackagePart part = sourcePackage.GetPart(uri);
                return part;
            }
            return null;
        }


        /// <summary>
        /// Resolves a relative target against the folder of the source part: the last segment of
        /// the source URI is dropped and the target appended. For a source of
        /// /visio/pages/pages.xml and a target of page1.xml the result is /visio/pages/page1.xml.
        /// </summary>
        private Uri GetUriFromRelationship(PackageRelationship relationship) {
            string sourceUriString = relationship.SourceUri.ToString();
            string[] sourceUriTokens = sourceUriString.Split('/');
            string[] realTokens = new string[sourceUriTokens.Length - 1];
            for (int i = 0; i < sourceUriTokens.Length - 1; i++) {
                realTokens[i] = sourceUriTokens[i];
            }
            string joinedTokens = String.Join("/", realTokens);
            string combinedString = joinedTokens + "/" + relationship.TargetUri;
            return new Uri(combinedString, UriKind.Relative);
        }
    }

}
