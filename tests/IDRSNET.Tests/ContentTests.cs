/*
 * Builds a small page content tree by hand and checks it through getters, after a save and reload,
 * and inside documents. The tree holds one section with one column, a text zone of two lines and a
 * table zone, plus a line shape. SmallContent and AssertSmallContent form a pair: every test that
 * builds or reloads that tree checks the same values, so a change to one must go with the other.
 * Further tests compare the engine's default page collection with a caller's own, show how loading
 * bad data fails, and test polygon geometry. The last three tests cover the model's rules: unset
 * objects read as null, changes through a child show in its parent, and unknown zone types fail
 * when read from an array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IDRSNET;
using Xunit;

namespace IDRSNET.Tests
{
    /// <summary>
    /// The page content model, documents and page collections, serialisation, geometry.
    /// </summary>
    public class ContentTests
    {
        #region Helpers
        /// <summary>A caller's page collection over a list, counting the engine's calls.</summary>
        private sealed class ListCollection : IPageCollection
        {
            /// <summary>
            /// The pages in insertion order; AddTail appends here and SetAt replaces in place, so
            /// SetAt past the end throws the list's own out-of-range exception.
            /// </summary>
            public readonly List<CPage> Pages = new List<CPage>();
            /// <summary>
            /// Indices marked processed; being a set, marking twice keeps one entry and clearing an
            /// unmarked index does nothing.
            /// </summary>
            public readonly HashSet<uint> Processed = new HashSet<uint>();
            /// <summary>
            /// Lets a test show that the engine read the pages through this object.
            /// </summary>
            public int GetAtCalls;
            /// <summary>
            /// Hides object.GetType with new: through the interface or a ListCollection reference
            /// this reports Custom, while a plain object reference still gets the runtime type.
            /// </summary>
            public new PageCollectionType GetType() => PageCollectionType.Custom;
            /// <summary>
            /// An index past the end gives null rather than throwing, unlike the default collection
            /// in DocumentOverItsDefaultPageCollection.
            /// </summary>
            public CPage GetAt(uint i) { GetAtCalls++; return i < Pages.Count ? Pages[(int)i] : null; }
            public void SetAt(uint i, CPage page) { Pages[(int)i] = page; }
            public void AddTail(CPage page) { Pages.Add(page); }
            /// <summary>
            /// True adds the index and false removes it, so one setter serves both ways.
            /// </summary>
            public void SetPageProcessed(uint i, bool value) { if (value) Processed.Add(i); else Processed.Remove(i); }
            public bool GetPageProcessed(uint i) => Processed.Contains(i);
        }

        /// <summary>
        /// Takes the sides as left, top, right, bottom but passes them to CIDRSRect as top, left,
        /// bottom, right; Box(0, 20, 100, 30) gives a bounding box with Top 20 and Bottom 30, as
        /// AssertSmallContent checks.
        /// </summary>
        private static CPolygon Box(int left, int top, int right, int bottom) => new CPolygon(new CIDRSRect(top, left, bottom, right));

        private static CPageTextLine Line(string text, int top)
        {
            CPageTextLine line = new CPageTextLine { BoundingPolygon = Box(0, top, 100, top + 10) };
            foreach (string w in text.Split(' '))
            {
                CPageWord word = new CPageWord();
                foreach (char c in w)
                    word.TextElements.Add(new CPageTextElement { TextValue = c.ToString() });
                line.Words.Add(word);
            }
            return line;
        }

        /// <summary>
        /// Undoes Line: element values are joined within each word and words with single spaces, so
        /// Text(Line(s, t)) gives back s.
        /// </summary>
        private static string Text(CPageTextLine line) =>
            string.Join(" ", line.Words.Select(w => string.Concat(w.TextElements.Select(e => e.TextValue))));

        /// <summary>A content of one section with one column: a text zone of two lines, a table zone and a line shape.</summary>
        private static CPageContent SmallContent()
        {
            // Width 200, height 100, resolution 300, the triple AssertSmallContent checks first.
            CPageContent content = new CPageContent(200, 100, 300);
            CPageParagraph paragraph = new CPageParagraph();
            paragraph.TextLines.Add(Line("ab c", 0));
            paragraph.TextLines.Add(Line("de", 20));
            CPageParagraphsGroup group = new CPageParagraphsGroup();
            group.Paragraphs.Add(paragraph);
            // The custom bytes are there to show they survive a save and reload unchanged.
            CPageZoneText text = new CPageZoneText { BoundingPolygon = Box(0, 0, 100, 30), CustomData = new byte[] { 1, 2, 3 } };
            text.ParagraphsGroups.Add(group);
            CPageZoneTable table = new CPageZoneTable();
            // Row 1 and column 2 differ so the check can tell the two indices apart.
            table.Cells.Add(new CPageTableCell { RowIndex = 1, ColIndex = 2 });
            CPageColumn column = new CPageColumn();
            column.Zones.Add(text);
            column.Zones.Add(table);
            CPageSection section = new CPageSection();
            section.Columns.Add(column);
            content.Sections.Add(section);
            // A horizontal line from x 1 to x 9 at y 2, 2 wide; AssertSmallContent works out its
            // bounding box.
            content.GraphicShapes.Add(new CPageGraphicShapeLine { Point1 = new CIDRSPoint(1, 2), Point2 = new CIDRSPoint(9, 2), LineWidth = 2 });
            return content;
        }

        /// <summary>
        /// Flattens zones in section, column, zone order and only looks inside columns, so a zone
        /// added straight to a section is left out and index 0 stays the text zone.
        /// </summary>
        private static List<CPageZone> Zones(CPageContent content) =>
            content.Sections.SelectMany(s => s.Columns).SelectMany(c => c.Zones).ToList();

        /// <summary>
        /// Checks every value SmallContent sets, so one check serves a content built by hand, a
        /// reloaded page's content and a content read from a stream.
        /// </summary>
        private static void AssertSmallContent(CPageContent content)
        {
            Assert.Equal((200, 100, 300), (content.PageWidth, content.PageHeight, content.PageResolution));
            List<CPageZone> zones = Zones(content);
            CPageZoneText text = Assert.IsType<CPageZoneText>(zones[0]);
            Assert.Equal(new byte[] { 1, 2, 3 }, text.CustomData);
            Assert.Equal(30, text.BoundingPolygon.BoundingBox.Bottom);
            List<CPageTextLine> lines = text.ParagraphsGroups[0].Paragraphs[0].TextLines.ToList();
            Assert.Equal(new[] { "ab c", "de" }, lines.Select(Text));
            Assert.Equal(20, lines[1].BoundingPolygon.BoundingBox.Top);
            CPageTableCell cell = Assert.IsType<CPageZoneTable>(zones[1]).Cells.Single();
            Assert.Equal((1, 2), (cell.RowIndex, cell.ColIndex));
            CPageGraphicShape line = content.GraphicShapes.Single();
            Assert.Equal(GraphicShapeType.Line, line.GraphicShapeTypeValue);
            CIDRSRect lineBox = line.BoundingBox;   // the ends, widened by half the width
            // Half of the width 2 is 1: x 1 to 9 widens to 0 to 10 and y 2 to 1 to 3.
            Assert.Equal((0, 1, 10, 3), (lineBox.Left, lineBox.Top, lineBox.Right, lineBox.Bottom));
        }
        #endregion

        #region A page content built by hand
        [Fact]
        public void BuildPageContentByHand()
        {
            using CIDRS idrs = new CIDRS();
            CPageContent content = SmallContent();
            // Only two margins are set; the others keep their defaults and are not checked.
            content.PageMargins = new CMarginInfo { MarginLeft = 5, MarginBottom = 7 };
            content.Metadata = new CPageMetadata { OriginalOrientation = PageOrientation.UpsideDown };

            // styles and fonts on a text element, a word and the paragraph
            CPageTextElement element = Zones(content).OfType<CPageZoneText>().Single().ParagraphsGroups[0].Paragraphs[0].TextLines[0].Words[0].TextElements[0];
            // The style nests a font style, which nests a page font; each level is read back below
            // through the getters.
            element.Style = new CPageStyleTextElement
            {
                Bold = true,
                ForegroundColor = new CIDRSColor(10, 20, 30),
                FontStyle = new CPageStyleFont { FontSize = 12, PageFont = new CPageFont { FontFamilyName = "Serifa", Italic = true } },
            };
            element.Alternatives.Add(new CPageTextElementAlternative { TextValue = "o" });
            CPageStyleWord wordStyle = new CPageStyleWord();
            wordStyle.PageStyleTabulations.Add(new CPageStyleTabulation { StopValue = 40 });
            // The paragraph is reached again through a fresh handle; changes through it show in
            // the content, which the later asserts rely on.
            CPageParagraph paragraph = ((CPageZoneText)Zones(content)[0]).ParagraphsGroups[0].Paragraphs[0];
            paragraph.TextLines[0].Words[1].Style = wordStyle;
            paragraph.Style = new CPageStyleParagraph { LineHeight = 14 };

            // a graphic zone with an external image, in the section itself
            CImage picture = new CImage(idrs, 4, 3, ColorMode.Greyscale, 300);
            CPageZoneGraphicExternalImage graphic = new CPageZoneGraphicExternalImage(picture);
            // Added to the section itself rather than the column, so Zones still starts with the
            // text zone while QueryPageZones lists this one first.
            content.Sections[0].Zones.Add(graphic);

            AssertSmallContent(content);
            Assert.Equal((5, 7), (content.PageMargins.MarginLeft, content.PageMargins.MarginBottom));
            Assert.Equal(PageOrientation.UpsideDown, content.Metadata.OriginalOrientation);
            CPageZoneText text = (CPageZoneText)Zones(content)[0];
            CPageTextElement a = text.ParagraphsGroups[0].Paragraphs[0].TextLines[0].Words[0].TextElements[0];
            Assert.True(a.Style.Bold);
            Assert.Equal((byte)20, a.Style.ForegroundColor.G);
            Assert.Equal(12, a.Style.FontStyle.FontSize);
            Assert.Equal("Serifa", a.Style.FontStyle.PageFont.FontFamilyName);
            Assert.True(a.Style.FontStyle.PageFont.Italic);
            Assert.Equal("o", a.Alternatives.Single().TextValue);
            Assert.Equal(40, text.ParagraphsGroups[0].Paragraphs[0].TextLines[0].Words[1].Style.PageStyleTabulations.Single().StopValue);
            Assert.Equal(14, text.ParagraphsGroups[0].Paragraphs[0].Style.LineHeight);
            // QueryPageZones gives the section's own zone before its columns' zones, and reads the
            // graphic zone back as the base CPageZoneGraphic with source ExternalImage, not as the
            // type it was built with.
            List<CPageZone> all = content.QueryPageZones().ToList();
            Assert.Equal(new[] { typeof(CPageZoneGraphic), typeof(CPageZoneText), typeof(CPageZoneTable) }, all.Select(q => q.GetType()));
            Assert.Equal(PageZoneGraphicSource.ExternalImage, ((CPageZoneGraphic)all[0]).GraphicSourceType);
            // The wrapped image stays reachable through the zone, width 4 as created.
            Assert.Equal(4u, graphic.Image.Width);

            // null clears the paragraph groups
            text.ParagraphsGroups = null;
            // The getter then gives an empty array rather than null.
            Assert.Empty(text.ParagraphsGroups);
        }
        #endregion

        #region Documents
        [Fact]
        public void DocumentOverItsDefaultPageCollection()
        {
            using CIDRS idrs = new CIDRS();
            // A new document comes with the engine's default collection.
            CDocument document = new CDocument(idrs);
            CDefaultPageCollection pages = Assert.IsType<CDefaultPageCollection>(document.Pages);
            pages.AddTail(new CPage(new CImage(idrs, 10, 10, ColorMode.Greyscale, 300)));
            pages.AddTail(new CPage(new CImage(idrs, 20, 10, ColorMode.Greyscale, 300)));
            // SetAt replaces page 0, so the widths read back are 30 then 20, not 10 then 20.
            pages.SetAt(0, new CPage(new CImage(idrs, 30, 10, ColorMode.Greyscale, 300)));
            // Marks only page 1; page 0 stays unprocessed.
            pages.SetPageProcessed(1);
            // The options object is set whole and read back field by field below.
            pages.StorageOptions = new CPageCollectionStorageOptions { KeepProcessedPages = true, StorageFolder = Path.GetTempPath() };

            Assert.Equal(PageCollectionType.Default, pages.GetType());
            Assert.Equal(new[] { 30u, 20u }, new[] { pages.GetAt(0).Width, pages.GetAt(1).Width });
            Assert.Equal(new[] { false, true }, new[] { pages.GetPageProcessed(0), pages.GetPageProcessed(1) });
            Assert.True(pages.StorageOptions.KeepProcessedPages);
            Assert.Equal(Path.GetTempPath(), pages.StorageOptions.StorageFolder);
            // Past the end the default collection throws, where ListCollection returns null.
            Assert.Throws<CIDRSException>(() => pages.GetAt(2));
            // Disposed explicitly, before the engine is disposed at the end of the test.
            document.Dispose();
        }

        [Fact]
        public void DocumentOverACallersPageCollection()
        {
            using CIDRS idrs = new CIDRS();
            // The pages are added before the document exists; the document then wraps this very
            // collection, as Assert.Same shows.
            ListCollection collection = new ListCollection();
            collection.AddTail(new CPage(new CImage(idrs, 10, 10, ColorMode.Greyscale, 300)));
            collection.AddTail(new CPage(new CImage(idrs, 20, 10, ColorMode.Greyscale, 300)));
            using CDocument document = new CDocument(collection);
            Assert.Same(collection, document.Pages);

            // the engine reaches the pages through the collection's callbacks while it writes the document
            using MemoryStream output = new MemoryStream();
            using CDocumentWriter writer = new CDocumentWriter(idrs) { OutputParams = new CTextOutputParams(CharacterEncoding.Utf8) };
            // Save reports its result as a code, checked to be IDRS_OK.
            Assert.Equal(IDRS_ERROR.IDRS_OK, writer.Save(output, document));
            // At least one read per page; the engine may call GetAt more than once, hence >=
            // rather than ==.
            Assert.True(collection.GetAtCalls >= 2);
            Assert.NotEqual(0, output.Length);
        }
        #endregion

        #region Serialisation
        [Fact]
        public void SaveAndReloadAPageAndAPageContent()
        {
            using CIDRS idrs = new CIDRS();
            using CSerialization serialization = new CSerialization(idrs);
            // 3 by 2 greyscale at 200 dpi; the six bytes below give one byte per pixel, each a
            // different level so any reordering would show.
            CImage image = new CImage(idrs, 3, 2, ColorMode.Greyscale, 200);
            image.ImagePixels.PixelsBuffer = new byte[] { 0, 50, 100, 150, 200, 250 };
            CPage page = new CPage(image) { PageContent = SmallContent() };
            // A new GUID in the name keeps repeated or parallel runs from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), $"content-{Guid.NewGuid():N}.idrs");
            try
            {
                serialization.SavePage(page, path);
                CPage loaded = serialization.LoadPage(path);
                // Size and resolution come from the image and must survive the round trip.
                Assert.Equal((3u, 2u, 200u), (loaded.Width, loaded.Height, loaded.Resolution));
                Assert.Equal(new byte[] { 0, 50, 100, 150, 200, 250 }, loaded.SourceImage.ImagePixels.PixelsBuffer);
                AssertSmallContent(loaded.PageContent);
            }
            finally
            {
                // Deleted in finally so a failed assert leaves no file behind.
                File.Delete(path);
            }

            using MemoryStream stream = new MemoryStream();
            // The same content through a stream instead of a file; saving leaves the position at
            // the end, so it goes back to 0 before loading.
            serialization.SavePageContent(SmallContent(), stream);
            stream.Position = 0;
            AssertSmallContent(serialization.LoadPageContent(stream));
        }

        [Fact]
        public void LoadingWhatIsNotASerialisedPageFails()
        {
            using CIDRS idrs = new CIDRS();
            using CSerialization serialization = new CSerialization(idrs);
            // Bytes that are not a serialised page must make LoadPage throw.
            Assert.Throws<CIDRSException>(() => serialization.LoadPage(new MemoryStream(new byte[] { 80, 53, 10, 49, 32, 49 })));
            using MemoryStream content = new MemoryStream();
            serialization.SavePageContent(SmallContent(), content);
            content.Position = 0;
            // A valid serialised page content is still not a page: LoadPage tells the two apart
            // and throws.
            Assert.Throws<CIDRSException>(() => serialization.LoadPage(content));
            // The first half of a valid content stream; loading must throw rather than return part
            // of the tree.
            byte[] truncated = content.ToArray().Take((int)content.Length / 2).ToArray();
            Assert.Throws<CIDRSException>(() => serialization.LoadPageContent(new MemoryStream(truncated)));
            // A path named by a new GUID, so the file does not exist.
            Assert.Throws<CIDRSException>(() => serialization.LoadPage(Path.Combine(Path.GetTempPath(), $"missing-{Guid.NewGuid():N}")));
        }
        #endregion

        #region Geometry
        [Fact]
        public void PolygonsAndTheirTests()
        {
            using CIDRS idrs = new CIDRS();
            CPolygon square = Box(0, 0, 10, 10);
            CIDRSObjArray<CIDRSPoint> corners = new CIDRSObjArray<CIDRSPoint> { new CIDRSPoint(20, 0), new CIDRSPoint(30, 10), new CIDRSPoint(20, 20) };
            // A triangle with corners (20, 0), (30, 10) and (20, 20), to the right of the square
            // with a 10-pixel gap.
            CPolygon triangle = new CPolygon(corners);

            Assert.Equal(4, square.Points.Count);
            // The bounding box spans the extreme corners: x 20 to 30, y 0 to 20.
            Assert.Equal((20, 0, 30, 20), (triangle.BoundingBox.Left, triangle.BoundingBox.Top, triangle.BoundingBox.Right, triangle.BoundingBox.Bottom));
            Assert.True(CPolygonUtils.IsRectangle(square));
            Assert.False(CPolygonUtils.IsRectangle(triangle));
            // At y 10 the triangle spans x 20 to 30, so (22, 10) is inside.
            Assert.True(CPolygonUtils.ContainsPoint(triangle, new CIDRSPoint(22, 10)));
            Assert.True(CPolygonUtils.ContainsPoint(square, new CIDRSPoint(10, 5)));   // on the border
            // At y 2 the edge from (20, 0) to (30, 10) is at x 22, so x 29 lies outside.
            Assert.False(CPolygonUtils.ContainsPoint(triangle, new CIDRSPoint(29, 2)));
            // The square ends at x 10 and the triangle starts at x 20.
            Assert.False(CPolygonUtils.IntersectsPolygon(square, triangle));
            // CIDRSRect takes top, left, bottom, right: y 8 to 12 and x 5 to 25 reach past x 20,
            // into the triangle.
            Assert.True(CPolygonUtils.IntersectsRectangle(triangle, new CIDRSRect(8, 5, 12, 25)));
            // Here x runs only from 12 to 18, short of the triangle's left side at x 20, whatever
            // the height.
            Assert.False(CPolygonUtils.IntersectsRectangle(triangle, new CIDRSRect(0, 12, 100, 18)));

            // the points of a polygon are its own: changing the caller's array later leaves it alone
            corners.Add(new CIDRSPoint(0, 50));
            Assert.Equal(3, triangle.Points.Count);
            // Points, by contrast, writes back to the polygon: the added (10, 10) is a corner of
            // the square, so the two now touch.
            triangle.Points.Add(new CIDRSPoint(10, 10));
            Assert.True(CPolygonUtils.IntersectsPolygon(square, triangle));
        }
        #endregion

        #region The rules the model rests on
        [Fact]
        public void AGetterOfAnUnsetObjectReturnsNull()
        {
            using CIDRS idrs = new CIDRS();
            // A fresh word with nothing set.
            CPageWord word = new CPageWord();
            Assert.Null(word.Style);
            Assert.Null(word.BoundingPolygon);
            Assert.Null(word.CustomData);
            // Unset object-valued properties of other classes read as null as well.
            Assert.Null(new CPageContent().Metadata);
            Assert.Null(new CDocumentSeparationOptions().DocumentSeparationCallback);
            // Collections differ: an unset one reads as empty, not null.
            Assert.Empty(word.TextElements);
        }

        [Fact]
        public void AChangeThroughAChildShowsInItsParent()
        {
            using CIDRS idrs = new CIDRS();
            CPageContent content = SmallContent();
            CPageZone zone = Zones(content)[0];
            // Each change goes through a handle from a getter; the content is then read afresh
            // through QueryPageZones.
            zone.ZoneOrder = 4;
            ((CPageZoneText)zone).ParagraphsGroups[0].Paragraphs[0].TextLines[1].Words.Add(new CPageWord());
            // Assigning an element of Points changes the zone's own polygon, so its bounding box
            // now starts at x -5.
            zone.BoundingPolygon.Points[0] = new CIDRSPoint(-5, -5);

            CPageZoneText again = (CPageZoneText)content.QueryPageZones()[0];
            Assert.Equal(4, again.ZoneOrder);
            // The second line, "de", had one word; the added word makes two.
            Assert.Equal(2, again.ParagraphsGroups[0].Paragraphs[0].TextLines[1].Words.Count);
            Assert.Equal(-5, again.BoundingPolygon.BoundingBox.Left);
        }

        [Fact]
        public void AZoneOfAnUnknownTypeCannotBeReadFromAnArray()
        {
            using CIDRS idrs = new CIDRS();
            CPageSection section = new CPageSection();
            // Adding a zone of an unknown type to an array still succeeds.
            section.Zones.Add(new CPageZone((ZoneType)7));
            CPageContent content = new CPageContent();
            content.Sections.Add(section);
            // Constructing such a zone and reading its type back works; only reading it out of an
            // array fails.
            Assert.Equal((ZoneType)7, new CPageZone((ZoneType)7).ZoneType);
            // QueryPageZones builds a typed wrapper for each zone and throws on this one.
            Assert.Throws<CIDRSException>(() => content.QueryPageZones());
            // Converting a base zone to a subclass checks its type: a text zone cannot become a
            // table zone.
            Assert.Throws<CIDRSException>(() => new CPageZoneTable(new CPageZone(ZoneType.Text)));
        }
        #endregion
    }
}
