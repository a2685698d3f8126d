/*
 * Checks page analysis, text recognition and the combined page pipeline against greyscale images
 * built in memory. Because the images are drawn, every expected box, orientation and percentage
 * can be traced back to the pixels. Draw turns a pixel predicate into an image through the Rows
 * line reader, and Boxes supplies the usual predicate. Progress records the callback percentages
 * and can ask the engine to stop. Zones and Lines flatten the returned page content, and Draw and
 * Boxes are internal so that PdfTests can build its pages the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using IDRSNET;
using Xunit;

namespace IDRSNET.Tests
{
    /// <summary>
    /// Page analysis, text recognition and the page pipeline, on images the tests draw.
    /// </summary>
    public class RecognitionTests
    {
        #region Helpers
        /// <summary>Hands the rows of a greyscale picture to CImage.CreateBitmap.</summary>
        private sealed class Rows : ILineReader
        {
            private readonly byte[][] m_rows;
            public Rows(byte[][] rows) { m_rows = rows; }
            public void GetLine(IntPtr pvLine, uint ui32Line, uint ui32Bytes)
            {
                // The engine asks for one row at a time by index. The copy takes no more than the
                // row holds, so if more bytes than w are requested, the rest of the buffer is not
                // written.
                Marshal.Copy(m_rows[ui32Line], 0, pvLine, (int)Math.Min(ui32Bytes, (uint)m_rows[ui32Line].Length));
            }
        }

        /// <summary>Records the percentages and aborts once one reaches AbortAt.</summary>
        private sealed class Progress : IProgressPageProcessing
        {
            public readonly List<uint> Seen = new List<uint>();
            public uint AbortAt = uint.MaxValue;
            public void OnPercentageUpdate(uint uiPercent) { Seen.Add(uiPercent); }
            /// <summary>
            /// The flag turns on once the latest recorded percentage reaches AbortAt, so the
            /// percentage that triggers it is still in Seen. The default uint.MaxValue is never
            /// reached by percentages up to 100.
            /// </summary>
            public bool GetAbortFlag() { return Seen.Count > 0 && Seen[Seen.Count - 1] >= AbortAt; }
        }

        /// <summary>A white w x h greyscale image, black where dark(x, y).</summary>
        internal static CImage Draw(CIDRS idrs, int w, int h, Func<int, int, bool> dark)
        {
            // Rows are indexed by y and columns by x, with 0 where dark and 255 everywhere else.
            byte[][] rows = Enumerable.Range(0, h)
                .Select(y => Enumerable.Range(0, w).Select(x => dark(x, y) ? (byte)0 : (byte)255).ToArray()).ToArray();
            CImage image = new CImage(idrs);
            // The pages are made at 300 dpi, the resolution the PDF tests expect to find on
            // written pages.
            image.CreateBitmap((uint)w, (uint)h, ColorMode.Greyscale, 300, new Rows(rows));
            return image;
        }

        /// <summary>Black inside the boxes (left, top, right, bottom; right and bottom excluded).</summary>
        internal static Func<int, int, bool> Boxes(params (int l, int t, int r, int b)[] boxes)
        {
            // The bounds are half-open: (10, 10, 20, 20) darkens x and y from 10 to 19, a 10 x 10
            // square.
            return (x, y) => boxes.Any(b => x >= b.l && x < b.r && y >= b.t && y < b.b);
        }

        private static (int, int, int, int) Box(CPolygon polygon)
        {
            CIDRSRect r = polygon.BoundingBox;
            return (r.Left, r.Top, r.Right, r.Bottom);
        }

        private static List<CPageTextLine> Lines(CPageZone zone)
        {
            return ((CPageZoneText)zone).ParagraphsGroups.SelectMany(g => g.Paragraphs).SelectMany(p => p.TextLines).ToList();
        }

        private static List<CPageZone> Zones(CPageContent content)
        {
            return content.Sections.SelectMany(s => s.Columns).SelectMany(c => c.Zones).ToList();
        }

        // Two lines: the first has a word of two blobs and a word of one, the second a word of one blob.
        private static readonly (int, int, int, int)[] Text =
        {
            (10, 10, 20, 20), (22, 10, 30, 20), (50, 10, 70, 20),
            (10, 40, 40, 52),
        };
        #endregion

        [Fact]
        public void AnalyzePage_ReportsOrientationSkewAndLanguages_AndUpdatesThePage()
        {
            using CIDRS idrs = new CIDRS();
            // Skew, orientation and language detection are each switched on here; the next test
            // shows that each one stays off when it is not asked for.
            CPageAnalysisParams param = new CPageAnalysisParams
            {
                SkewDetection = SkewDetection.Enabled,
                DetectOrientation = true,
                DetectLanguage = true,
            };
            // Language detection chooses only between these two languages.
            param.AllowedLanguages.Add(Language.French);
            param.AllowedLanguages.Add(Language.German);
            Progress progress = new Progress();
            CPageAnalysis analysis = new CPageAnalysis(idrs, param) { ProgressCallback = progress };

            // Dashed lines that go down by 1 pixel every 20: a skew of atan(0.05), about 2.9 degrees.
            CImage skewed = Draw(idrs, 400, 300, (x, y) => x >= 20 && x < 380 && (x / 30) % 3 != 2 && (y - 40 - x / 20) % 50 is >= 0 and < 10 && y < 240);
            // In the drawing, the test (x / 30) % 3 != 2 leaves out every third run of 30 pixels,
            // which makes the dashes. Bands 10 rows high start every 50 rows from row 40, and y <
            // 240 keeps four of them. Above row 40, C# gives a negative remainder, so nothing is
            // drawn there.
            CPageAnalysisResult result = analysis.AnalyzePage(skewed);
            Assert.Equal(PageOrientation.Portrait, result.PageOrientation);
            // atan(0.05) is about 2.86 degrees, which lies inside the accepted range of 2.5 to
            // 3.2.
            Assert.InRange(CPageAnalysisResult.ComputeSkewAngle(result.Skew), 2.5, 3.2);
            // With both allowed languages given, each one is reported at 50.
            Assert.Equal(new[] { (Language.French, 50u), (Language.German, 50u) },
                result.Languages.Select(l => (l.Language, l.ConfidenceLevel)));
            Assert.Equal(0u, progress.Seen.First());
            Assert.Equal(100u, progress.Seen.Last());

            // Lines that run from top to bottom: a landscape page, turned upright when the page is updated.
            CPage page = new CPage(Draw(idrs, 300, 200, Boxes((40, 20, 50, 180), (80, 20, 90, 120), (120, 20, 130, 150))));
            // Passing true lets the analysis update the page. The landscape 300 x 200 work image
            // is turned to 200 x 300, and the original orientation and the main language are
            // stored in the page content.
            result = analysis.AnalyzePage(page, true);
            Assert.Equal(PageOrientation.Landscape, result.PageOrientation);
            Assert.Equal((200u, 300u), (page.WorkImage.Width, page.WorkImage.Height));
            // Analysing the turned image again finds it upright.
            Assert.Equal(PageOrientation.Portrait, analysis.AnalyzePage(page.WorkImage).PageOrientation);
            Assert.Equal(PageOrientation.Landscape, page.PageContent.Metadata.OriginalOrientation);
            // French is stored as the main language even though both languages scored 50.
            Assert.Equal(Language.French, page.PageContent.PageMainLanguage);
        }

        [Fact]
        public void AnalyzePage_KeepsToTheAllowedOrientations_AndDoesOnlyWhatIsAsked()
        {
            using CIDRS idrs = new CIDRS();
            CPageAnalysisParams param = new CPageAnalysisParams { DetectOrientation = true };
            // Seascape is the only allowed orientation, so it is reported even for vertical lines
            // like those of the landscape drawing above.
            param.Orientations.Add(PageOrientation.Seascape);
            CPageAnalysis analysis = new CPageAnalysis(idrs, param);
            CPage page = new CPage(Draw(idrs, 300, 200, Boxes((40, 20, 50, 180), (80, 20, 90, 120))));

            CPageAnalysisResult result = analysis.AnalyzePage(page, false);

            Assert.Equal(PageOrientation.Seascape, result.PageOrientation);
            // Skew detection is not enabled, so the angle is 0, and language detection is not
            // asked for, so no languages come back.
            Assert.Equal(0, CPageAnalysisResult.ComputeSkewAngle(result.Skew));
            Assert.Empty(result.Languages);
            // Passing false leaves the work image at its drawn 300 x 200.
            Assert.Equal((300u, 200u), (page.WorkImage.Width, page.WorkImage.Height));
        }

        [Fact]
        public void RecognizeText_FindsTheDrawnLinesWordsAndBlobs_OnPageAndInZones()
        {
            using CIDRS idrs = new CIDRS();
            CImage image = Draw(idrs, 200, 100, Boxes(Text));
            // Every recognised element reports the language of this OCR context.
            CTextRecognition recognition = new CTextRecognition(idrs, new COcrPageParams(new COcrContext(Language.German)));

            CPageContent content = recognition.RecognizeText(image);
            List<CPageTextLine> lines = Lines(Zones(content).Single());
            // A line box is the union of its blobs: (10, 10, 20, 20), (22, 10, 30, 20) and (50,
            // 10, 70, 20) give (10, 10, 70, 20).
            Assert.Equal(new[] { (10, 10, 70, 20), (10, 40, 40, 52) }, lines.Select(l => Box(l.BoundingPolygon)));
            // The 2-pixel gap between the first two blobs keeps them in one word, while the
            // 20-pixel gap before the third blob starts a new word.
            Assert.Equal(new[] { (10, 10, 30, 20), (50, 10, 70, 20) }, lines[0].Words.Select(w => Box(w.BoundingPolygon)));
            List<CPageTextElement> elements = lines[0].Words[0].TextElements.ToList();
            Assert.Equal(new[] { (10, 10, 20, 20), (22, 10, 30, 20) }, elements.Select(e => Box(e.BoundingPolygon)));
            // Every element reads as '?' and carries German, the context's language.
            Assert.All(elements, e => Assert.Equal(("?", Language.German), (e.TextValue, e.Language)));

            // Zonal: only the text inside the zone, from a page.
            COcrZonalSettings settings = new COcrZonalSettings();
            settings.Zones.Add(new COcrZoneDescription(ZoneType.Text, new CIDRSRect(30, 0, 100, 200)));
            COcrZonalParams zonal = new COcrZonalParams();
            zonal.ZonalSettings.Add(settings);
            // Zonal parameters assigned here are used by the next RecognizeText call.
            recognition.OcrParams = zonal;
            CPage page = new CPage(image);
            recognition.RecognizeText(page);
            CPageZone zone = Zones(page.PageContent).Single();
            // The zone comes back as left 0, top 30, right 200, bottom 100, covering rows 30 to 99
            // across the whole width. The second line (rows 40 to 51) lies inside it, and the
            // first line (rows 10 to 19) does not.
            Assert.Equal((0, 30, 200, 100), Box(zone.BoundingPolygon));
            Assert.Equal(new[] { (10, 40, 40, 52) }, Lines(zone).Select(l => Box(l.BoundingPolygon)));
        }

        [Fact]
        public void LngUtils_AnswersForTheLanguagesGiven()
        {
            CIDRSObjArray<Language> languages = new CIDRSObjArray<Language> { Language.French, Language.German };

            // French with German is reported compatible, while English with Russian is not.
            Assert.True(CLngUtils.TestCompatibility(languages));
            Assert.False(CLngUtils.TestCompatibility(Language.English, Language.Russian));
            string charset = CLngUtils.ComputeCharset(languages);
            Assert.Contains("é", charset);
            Assert.Contains("ß", charset);
            // The charset built for several languages holds each character once.
            Assert.Equal(charset.Length, charset.Distinct().Count());
            Assert.Contains(Language.Russian, CLngUtils.LanguageDetectionSupportedLanguages);
        }

        [Fact]
        public void ProcessPage_RunsAnalysisBarcodesAndText_AndLeavesTheResultsOnThePage()
        {
            using CIDRS idrs = new CIDRS();
            CPage page = new CPage(Draw(idrs, 200, 100, Boxes(Text)));
            Progress progress = new Progress();
            CPageProcessing processing = new CPageProcessing(idrs)
            {
                RunPageAnalysis = true,
                RunBarcodeDetection = true,
                RunTextRecognition = true,
                PageAnalysisParams = new CPageAnalysisParams { DetectOrientation = true },
                BarcodeParams = new CBarcodePageParams(),
                OcrParams = new COcrPageParams(),
                ProgressCallback = progress,
            };

            processing.ProcessPage(page);

            // The three stages are reported as evenly spaced steps between 0 and 100: 33 and 66.
            Assert.Equal(new uint[] { 0, 33, 66, 100 }, progress.Seen);
            Assert.Equal(PageOrientation.Portrait, page.PageContent.Metadata.OriginalOrientation);
            // Nothing barcode-like was drawn, so barcode detection runs but finds nothing.
            Assert.Empty(page.PageContent.Metadata.Barcodes);
            Assert.Equal(2, Lines(Zones(page.PageContent).Single()).Count);
        }

        [Fact]
        public void RecognizeText_StopsWithAnError_WhenAbortedOrGivenNoImage()
        {
            using CIDRS idrs = new CIDRS();
            CTextRecognition recognition = new CTextRecognition(idrs);
            // With AbortAt set to 1, percentage 0 does not stop the run, but the next one, 10,
            // does.
            Progress progress = new Progress { AbortAt = 1 };
            recognition.ProgressCallback = progress;

            CIDRSException aborted = Assert.Throws<CIDRSException>(() => recognition.RecognizeText(Draw(idrs, 200, 100, Boxes(Text))));
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_ABORTED, aborted.ErrorCode);
            // 10 is recorded because GetAbortFlag reads only what OnPercentageUpdate has already
            // added to Seen.
            Assert.Equal(new uint[] { 0, 10 }, progress.Seen);

            // The cast selects the CImage overload of RecognizeText for the null argument.
            CIDRSException noImage = Assert.Throws<CIDRSException>(() => recognition.RecognizeText((CImage)null));
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_NULL_OBJECT, noImage.ErrorCode);
            // A page built from the engine alone has no image to recognise, and the call throws.
            Assert.Throws<CIDRSException>(() => recognition.RecognizeText(new CPage(idrs)));
        }
    }
}
