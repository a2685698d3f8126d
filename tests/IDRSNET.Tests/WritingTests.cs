/*
 * Tests for CDocumentWriter and its options. Each test builds synthetic pages with MakePage and
 * sets an output-params object on a writer. It then saves to a path, a stream, a stream factory or
 * a CDocument. The tests read the bytes back as UTF-8 lines and look for exact rows such as the
 * header, "page 400 300 200" and "line ..." entries. Small callback classes record every call the
 * writer makes (pages started, fonts asked, streams closed, separation checks), so tests can
 * assert order and counts. Temporary files get unique names and are deleted in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IDRSNET;
using Xunit;

namespace IDRSNET.Tests
{
    /// <summary>
    /// Writing documents in every format, PDF options, progress, fonts, streams and document separation.
    /// </summary>
    public class WritingTests
    {
        #region Helpers
        /// <summary>A 400 x 300 page at 200 dpi whose content is one paragraph holding the given lines,
        /// each 20 pixels high, with one text element a character in the font Arial-Bold.</summary>
        private static CPage MakePage(CIDRS idrs, ParagraphType type, params string[] lines)
        {
            // The image and the page content share the same size and resolution, and the tests
            // expect each saved page as the exact row "page 400 300 200".
            CPage page = new CPage(new CImage(idrs, 400, 300, ColorMode.Greyscale, 200));
            CPageContent content = new CPageContent(400, 300, 200);
            CPageSection section = new CPageSection();
            CPageColumn column = new CPageColumn();
            CPageZoneText zone = new CPageZoneText();
            CPageParagraphsGroup group = new CPageParagraphsGroup();
            CPageParagraph paragraph = new CPageParagraph { ParagraphType = type };
            // One font and one style object are shared by every text element of the page, so the
            // progress test expects the font provider to be asked only once across both pages.
            CPageFont font = new CPageFont { FontPostscriptName = "Arial-Bold", FontFamilyName = "Arial", Bold = true };
            CPageStyleTextElement style = new CPageStyleTextElement { FontStyle = new CPageStyleFont { PageFont = font } };
            for (int i = 0; i < lines.Length; i++)
            {
                // Line i spans left 10 to right 390, with top 20+30i and bottom 40+30i: i=0 gives
                // 10 20 390 40 and i=1 gives 10 50 390 70. That is 20 pixels high with a 10-pixel
                // gap.
                CPageTextLine line = new CPageTextLine { BoundingPolygon = new CPolygon(Rect(10, 20 + 30 * i, 390, 40 + 30 * i)) };
                // Words come from splitting on single spaces and each character becomes one text
                // element, so "Hello world" gives two words of five elements. Two spaces in a row
                // would add an empty word.
                foreach (string text in lines[i].Split(' '))
                {
                    CPageWord word = new CPageWord();
                    foreach (char c in text)
                        word.TextElements.Add(new CPageTextElement { TextValue = c.ToString(), Style = style });
                    line.Words.Add(word);
                }
                paragraph.TextLines.Add(line);
            }
            group.Paragraphs.Add(paragraph);
            zone.ParagraphsGroups.Add(group);
            column.Zones.Add(zone);
            section.Columns.Add(column);
            content.Sections.Add(section);
            // Every level of the content tree holds exactly one child, down to a single paragraph
            // of the given type. GenerateBookmarks therefore sees one paragraph whose lines are
            // the given strings.
            page.PageContent = content;
            return page;
        }

        /// <summary>
        /// Takes edges (left, top, right, bottom), not a width and height.
        /// </summary>
        private static CIDRSRect Rect(int l, int t, int r, int b) => new CIDRSRect { Left = l, Top = t, Right = r, Bottom = b };

        /// <summary>
        /// Splits on '\n' only, so a trailing newline leaves an empty last element; that is why the
        /// PDF test reads "%%EOF" at lines[^2].
        /// </summary>
        private static string[] Lines(byte[] bytes) => Encoding.UTF8.GetString(bytes).Split('\n');

        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so concurrent tests never share a
        /// file name.
        /// </summary>
        private static string TempPath(string extension) => Path.Combine(Path.GetTempPath(), "idrsnet-writing-" + Guid.NewGuid().ToString("N") + extension);

        /// <summary>
        /// Records each page index the writer starts. GetAbortFlag compares the latest index with
        /// AbortAt, so AbortAt = 1 asks to stop once page 1 begins, while the default uint.MaxValue
        /// never does.
        /// </summary>
        private sealed class Progress : IProgressDocumentWriting
        {
            public readonly List<uint> Pages = new List<uint>();
            public uint AbortAt = uint.MaxValue;
            public void BeginPageProcess(uint uiPageIndex) => Pages.Add(uiPageIndex);
            public bool GetAbortFlag() => Pages.Last() >= AbortAt;
        }

        /// <summary>
        /// Logs each request as "postscript/family/bold/italic", writes a three-byte payload of 1,
        /// 2, 3 into the writer's stream and always reports success.
        /// </summary>
        private sealed class Fonts : IFontDataProviderCallback
        {
            public readonly List<string> Asked = new List<string>();
            public bool GetFontData(string strFontPostScriptName, string strFontFamilyName, bool bBold, bool bItalic, Stream argOutputStream)
            {
                Asked.Add($"{strFontPostScriptName}/{strFontFamilyName}/{bBold}/{bItalic}");
                argOutputStream.Write(new byte[] { 1, 2, 3 }, 0, 3);
                return true;
            }
        }

        /// <summary>
        /// Hands out a new MemoryStream for each document and keeps the streams given back, in
        /// close order and undisposed, so tests can still call ToArray on them. The cast expects
        /// only streams this factory created.
        /// </summary>
        private sealed class Factory : IStreamFactory
        {
            public readonly List<MemoryStream> Closed = new List<MemoryStream>();
            public Stream CreateStream() => new MemoryStream();
            public void CloseStream(Stream pStream) => Closed.Add((MemoryStream)pStream);
        }

        /// <summary>
        /// Logs the sizes without and with the current page plus the page count for every check. It
        /// returns true only when the page count equals SplitAt, so the default never asks for a
        /// split.
        /// </summary>
        private sealed class Separation : IDocumentSeparationCallback
        {
            public readonly List<(ulong Without, ulong With, uint Pages)> Calls = new List<(ulong, ulong, uint)>();
            public uint SplitAt = uint.MaxValue;
            public bool SeparateDocument(ulong uiDocumentSizeWithoutCurrentPage, ulong uiDocumentSizeWithCurrentPage, uint uiPageCount)
            {
                Calls.Add((uiDocumentSizeWithoutCurrentPage, uiDocumentSizeWithCurrentPage, uiPageCount));
                return uiPageCount == SplitAt;
            }
        }
        #endregion

        #region Jobs
        /// <summary>
        /// Ten formats are each saved twice, once to a path from a plain array and once to a stream
        /// from a CIDRSObjArray. Both outputs must carry the same rows.
        /// </summary>
        [Fact]
        public void WritesTwoPagesInEveryFormatToAFileAndAStream()
        {
            using CIDRS idrs = new CIDRS();
            CPage[] pages = { MakePage(idrs, ParagraphType.Normal, "Hello world"), MakePage(idrs, ParagraphType.Normal, "Second page") };
            CJpegCompressionOptions jpeg = new CJpegCompressionOptions { CompressionQuality = CompressionQuality.Medium };
            CPageSizeOptions sizes = new CPageSizeOptions();
            // Only A4 portrait is enabled, and the DOCX output is expected to list exactly
            // "page-sizes A4-Portrait".
            sizes.EnablePageSize(PageSize.A4, PaperOrientation.Portrait, true);
            var formats = new (COutputParams Params, string Header, string Option)[]
            {
                (new CPdfOutputParams(PdfVersion.Pdf16, PageDisplay.OneColumn) { EmbedFonts = true }, "%PDF-1.6", "page-display OneColumn"),
                (new CDocxOutputParams(PageLayout.Flowing) { PageSizeOptions = sizes }, "DOCX", "page-sizes A4-Portrait"),
                (new CRtfOutputParams(PageLayout.RetainFormatting) { JpegCompressionOptions = jpeg }, "RTF", "jpeg-quality Medium"),
                (new COdtOutputParams(PageLayout.RetainLayout), "ODT", "layout RetainLayout"),
                (new CXlsxOutputParams(SpreadsheetLayout.SingleSheet), "XLSX", "spreadsheet SingleSheet"),
                (new CPptxOutputParams(SlideSize.Widescreen), "PPTX", "slide-size Widescreen"),
                (new CTextOutputParams(CharacterEncoding.Utf16), "TEXT", "encoding Utf16"),
                (new CXmlOutputParams(XmlSchema.Alto), "XML", "schema Alto"),
                (new CEpubOutputParams(), "EPUB", "pages 2"),
                (new CHtmlOutputParams(PageLayout.Flowing) { JpegCompressionOptions = jpeg }, "HTML", "jpeg-quality Medium"),
            };
            using CDocumentWriter writer = new CDocumentWriter(idrs);
            // One writer serves every format; only OutputParams changes between iterations.
            foreach (var (parameters, header, option) in formats)
            {
                // Each format carries its own options line, e.g. UTF-16 text must show "encoding
                // Utf16".
                writer.OutputParams = parameters;
                string path = TempPath(".out");
                using MemoryStream stream = new MemoryStream();
                try
                {
                    writer.Save(path, pages);
                    // The array wrapper is disposed right after its save, and the next format
                    // builds a new one from the same pages.
                    CIDRSObjArray<CPage> array = new CIDRSObjArray<CPage> { pages[0], pages[1] };
                    writer.Save(stream, array);
                    array.Dispose();
                    foreach (string[] lines in new[] { Lines(File.ReadAllBytes(path)), Lines(stream.ToArray()) })
                    {
                        // The header must be the whole first row, so the output's first line ends
                        // with a bare '\n'.
                        Assert.Equal(header, lines[0]);
                        Assert.Contains(option, lines);
                        // Exactly two page rows, one for each saved page, so no page may be
                        // written twice.
                        Assert.Equal(2, lines.Count(l => l == "page 400 300 200"));
                        // Both pages start their only line at the same rectangle, so both rows
                        // carry 10 20 390 40.
                        Assert.Contains("line 10 20 390 40 Hello world", lines);
                        Assert.Contains("line 10 20 390 40 Second page", lines);
                    }
                }
                finally
                {
                    // File.Delete does not throw for a missing file, so cleanup also works when
                    // Save failed before creating it.
                    File.Delete(path);
                }
            }
            // Keeps the parameter objects reachable until every save has finished.
            GC.KeepAlive(formats);
        }

        [Fact]
        public void PdfOptionsAndDocumentMetadataAppearInTheFile()
        {
            using CIDRS idrs = new CIDRS();
            using CDocument document = new CDocument(idrs);
            // Page 1 holds a Title paragraph and page 2 a Normal one; the bookmark rows below
            // depend on that difference.
            document.Pages.AddTail(MakePage(idrs, ParagraphType.Title, "Annual report"));
            document.Pages.AddTail(MakePage(idrs, ParagraphType.Normal, "Body text"));
            document.Metadata.MetadataInfo.Title = "Report 2026";
            document.Metadata.MetadataInfo.Author = "Ann";
            string attached = TempPath(".txt");
            string path = TempPath(".pdf");
            try
            {
                // The file holds the two ASCII bytes of "AB", so its attachment row is expected as
                // hex "4142"; the stream attachment's bytes 0x43, 0x44 give "4344".
                File.WriteAllText(attached, "AB");
                document.Metadata.Attachments.Add(new CAttachment("notes.txt", AttachmentType.Text, attached));
                document.Metadata.Attachments.Add(new CAttachment("data.csv", AttachmentType.Csv, new MemoryStream(new byte[] { 0x43, 0x44 })));

                // PdfA2b is requested, yet the expected output starts with "%PDF-1.7" followed by
                // a separate "pdfa 2b" row.
                CPdfOutputParams pdf = new CPdfOutputParams(PdfVersion.PdfA2b, PageDisplay.SinglePage);
                // Edit permission and text access are not set here, and the expected encryption
                // row still lists them as edit=None and text-access=0.
                pdf.EncryptionOptions = new CEncryptionOptions(EncryptionAlgorithm.Aes128)
                {
                    UserPassword = "open", OwnerPassword = "owner", PrintPermission = PrintPermission.HighResolution, EnableContentCopy = true,
                };
                pdf.PdfCompressionOptions = new CPdfCompressionOptions { ColorFormat = ImageFormat.Jpeg, BitonalFormat = ImageFormat.Tiff, CompressionQuality = CompressionQuality.HighQuality };
                // With bookmarks enabled, the expected rows hold a "Page N" entry for each page
                // and "Annual report" from the Title paragraph, while page 2's Normal paragraph
                // gets none.
                pdf.BookmarksOptions = new CBookmarksOptions { BookmarksMode = BookmarksMode.Enabled };
                CPdfCustomMetadata xmp = new CPdfCustomMetadata();
                // The container and the property list share the prefix "inv", and the property is
                // expected as "inv:number".
                CPdfCustomMetadataContainer container = new CPdfCustomMetadataContainer("invoice") { NamespacePrefix = "inv", NamespaceName = "urn:invoice" };
                CPdfCustomMetadataPropertyList list = new CPdfCustomMetadataPropertyList { NamespacePrefix = "inv" };
                list.AddProperty(new CPdfCustomMetadataProperty("number", "42"));
                container.Add(list);
                xmp.Add(container);
                pdf.PdfCustomMetadata = xmp;

                using CDocumentWriter writer = new CDocumentWriter(idrs) { OutputParams = pdf };
                writer.Save(path, document);
                string[] lines = Lines(File.ReadAllBytes(path));

                // The first two rows are compared together, so "pdfa 2b" must come directly after
                // the header.
                Assert.Equal(new[] { "%PDF-1.7", "pdfa 2b" }, lines.Take(2));
                Assert.Contains("line 10 20 390 40 Annual report", lines);
                Assert.Contains("line 10 20 390 40 Body text", lines);
                Assert.Contains("encryption Aes128 print=HighResolution edit=None copy=1 text-access=0", lines);
                Assert.Contains("password open", lines);
                Assert.Contains("owner-password owner", lines);
                Assert.Contains("compression color=Jpeg bitonal=Tiff quality=HighQuality", lines);
                Assert.Contains("bookmark 0 0 Page 1", lines);
                Assert.Contains("bookmark 1 0 Annual report", lines);
                Assert.Contains("bookmark 0 1 Page 2", lines);
                Assert.Contains("xmp-container 0 inv urn:invoice invoice", lines);
                Assert.Contains("xmp-property 2 inv:number 42", lines);
                Assert.Contains("info Title Report 2026", lines);
                Assert.Contains("info Author Ann", lines);
                Assert.Contains("attachment Text 2 notes.txt", lines);
                Assert.Contains("attachment-data 4142", lines);
                Assert.Contains("attachment Csv 2 data.csv", lines);
                Assert.Contains("attachment-data 4344", lines);
                // The trailer must be the last non-empty row.
                Assert.Equal("%%EOF", lines[^2]);
            }
            finally
            {
                File.Delete(attached);
                File.Delete(path);
            }
        }

        [Fact]
        public void GeneratedBookmarksFollowTheTitlesAndHeadingsOfAPage()
        {
            using CIDRS idrs = new CIDRS();
            // One Heading paragraph with two lines, to check how multi-line headings become
            // bookmark titles.
            CPage page = MakePage(idrs, ParagraphType.Heading, "Chapter one", "Introduction");

            // Builds a top bookmark titled "Cover" for destination page 3, with children taken
            // from the page's headings.
            CIDRSObjArray<CPageBookmark> bookmarks = CBookmarksOptions.GenerateBookmarks(page.PageContent, "Cover", 3);

            CPageBookmark top = Assert.Single(bookmarks);
            Assert.Equal("Cover", top.Title);
            Assert.Equal(3u, top.DestinationPage);
            CPageBookmark heading = Assert.Single(top.Children);
            // The heading's two lines are joined with a single space into one title, and the child
            // keeps the parent's destination page.
            Assert.Equal("Chapter one Introduction", heading.Title);
            Assert.Equal(3u, heading.DestinationPage);
            // A page with only a Normal paragraph still gets its top bookmark, but with no
            // children.
            Assert.Empty(Assert.Single(CBookmarksOptions.GenerateBookmarks(MakePage(idrs, ParagraphType.Normal, "Body").PageContent, "Body", 0)).Children);
        }

        [Fact]
        public void SeparatedOutputGoesToOneStreamOfTheFactoryForEachDocument()
        {
            using CIDRS idrs = new CIDRS();
            CPage[] pages = { MakePage(idrs, ParagraphType.Normal, "one"), MakePage(idrs, ParagraphType.Normal, "two"), MakePage(idrs, ParagraphType.Normal, "three") };
            Separation callback = new Separation();
            // MaxDocumentSize = 1 is smaller than any page, and the callback never asks for a
            // split, so the size limit alone must separate the documents.
            CDocumentSeparationOptions separation = new CDocumentSeparationOptions { MaxDocumentSize = 1, DocumentSeparationCallback = callback };
            CPdfOutputParams pdf = new CPdfOutputParams(PdfVersion.Pdf17, PageDisplay.SinglePage) { DocumentSeparationOptions = separation };
            using CDocumentWriter writer = new CDocumentWriter(idrs) { OutputParams = pdf };
            Factory factory = new Factory();

            writer.Save(factory, pages);

            // Each closed stream must hold exactly one line row whose last word names its page,
            // and closing order must follow page order.
            Assert.Equal(new[] { "one", "two", "three" }, factory.Closed.Select(s => Lines(s.ToArray()).Single(l => l.StartsWith("line ")).Split(' ').Last()));
            Assert.All(factory.Closed, s => Assert.Equal("%PDF-1.7", Lines(s.ToArray())[0]));
            // Expected counts 0, 1, 1: the first page is checked against an empty document, and
            // after each split the new document already holds one page.
            Assert.Equal(new uint[] { 0, 1, 1 }, callback.Calls.Select(c => c.Pages));
            // Every check must report a larger size once the current page is included.
            Assert.All(callback.Calls, c => Assert.True(c.With > c.Without));
            GC.KeepAlive(separation);
        }

        [Fact]
        public void ProgressSeesEachPageAndTheFontProviderIsAskedOnceForEachFont()
        {
            using CIDRS idrs = new CIDRS();
            CPage[] pages = { MakePage(idrs, ParagraphType.Normal, "one"), MakePage(idrs, ParagraphType.Normal, "two") };
            Progress progress = new Progress();
            Fonts fonts = new Fonts();
            using CDocumentWriter writer = new CDocumentWriter(idrs)
            {
                OutputParams = new CPdfOutputParams(PdfVersion.Pdf17, PageDisplay.SinglePage) { EmbedFonts = true },
                OutputProgressCallback = progress,
                FontDataProvider = fonts,
            };
            using MemoryStream stream = new MemoryStream();

            // Save returns IDRS_OK on success instead of throwing.
            Assert.Equal(IDRS_ERROR.IDRS_OK, writer.Save(stream, pages));

            // Page indices are zero-based and each page is reported once.
            Assert.Equal(new uint[] { 0, 1 }, progress.Pages);
            // One request for the single shared font, with bold set and italic clear as built in
            // MakePage.
            Assert.Equal(new[] { "Arial-Bold/Arial/True/False" }, fonts.Asked);
            Assert.Contains("font 1 0 3 Arial-Bold Arial", Lines(stream.ToArray()));
        }
        #endregion

        #region Rules and error paths
        [Fact]
        public void ACallbackOrTheMaximumSizeSeparatesDocumentsSavedToAPath()
        {
            using CIDRS idrs = new CIDRS();
            CPage[] pages = { MakePage(idrs, ParagraphType.Normal, "one"), MakePage(idrs, ParagraphType.Normal, "two"), MakePage(idrs, ParagraphType.Normal, "three") };
            // Returns true on the check whose page count is 2, so page three opens a second
            // document.
            Separation callback = new Separation { SplitAt = 2 };
            CDocumentSeparationOptions separation = new CDocumentSeparationOptions { DocumentSeparationCallback = callback };
            using CDocumentWriter writer = new CDocumentWriter(idrs)
            {
                OutputParams = new CPdfOutputParams(PdfVersion.Pdf14, PageDisplay.SinglePage) { DocumentSeparationOptions = separation },
            };
            // ChangeExtension with null strips ".pdf", so the second document is expected at the
            // same name with "_2.pdf".
            string path = TempPath(".pdf"), second = Path.ChangeExtension(path, null) + "_2.pdf";
            try
            {
                // No MaxDocumentSize is set here, so only the callback decides the split.
                writer.Save(path, pages);

                // The first file holds pages one and two; the third page is in the second file.
                Assert.Contains("pages 2", Lines(File.ReadAllBytes(path)));
                Assert.Contains("line 10 20 390 40 three", Lines(File.ReadAllBytes(second)));
                // Three checks, one for each page, with counts 0, 1 and 2.
                Assert.Equal(new uint[] { 0, 1, 2 }, callback.Calls.Select(c => c.Pages));

                // A single stream always gets one document
                using MemoryStream stream = new MemoryStream();
                // Reuses the same writer and callback; the stream still receives all three pages.
                writer.Save(stream, pages);
                Assert.Contains("pages 3", Lines(stream.ToArray()));
            }
            finally
            {
                // Both paths are deleted even if the second file was never created.
                File.Delete(path);
                File.Delete(second);
            }
            GC.KeepAlive(separation);
        }

        [Fact]
        public void SavingFailsWhenTheProgressAbortsOrWithoutOutputParameters()
        {
            using CIDRS idrs = new CIDRS();
            CPage[] pages = { MakePage(idrs, ParagraphType.Normal, "one"), MakePage(idrs, ParagraphType.Normal, "two") };
            using CDocumentWriter writer = new CDocumentWriter(idrs);
            using MemoryStream stream = new MemoryStream();

            // The writer has no OutputParams yet, so Save throws with IDRS_ERROR_INVALID_ARGS.
            CIDRSException none = Assert.Throws<CIDRSException>(() => writer.Save(stream, pages));
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_ARGS, none.ErrorCode);

            // AbortAt = 1 lets page 0 through and requests an abort once page 1 begins.
            Progress progress = new Progress { AbortAt = 1 };
            writer.OutputParams = new CTextOutputParams(CharacterEncoding.Utf8);
            writer.OutputProgressCallback = progress;
            CIDRSException aborted = Assert.Throws<CIDRSException>(() => writer.Save(stream, pages));
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_ABORTED, aborted.ErrorCode);
            // Both pages were started before the abort took effect.
            Assert.Equal(new uint[] { 0, 1 }, progress.Pages);
            // The stream was already used by the failed call above, so zero length shows that
            // neither failed save wrote any bytes.
            Assert.Equal(0, stream.Length);
        }
        #endregion
    }
}
