/*
 * Tests barcode detection with BarsEngine, a caller's engine that draws no conclusions from
 * barcode symbology: it counts the dark bars that ImageWithBars paints, so each expected value and
 * box can be worked out by hand. ParamsWith lets a run use one engine configuration alone. The
 * recording operations and Progress keep what the engine passes them, for the tests to check.
 * Registering an engine changes state for the whole engine, so each test that registers one
 * unregisters it again, in a finally block or at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IDRSNET;
using Xunit;

namespace IDRSNET.Tests
{
    /// <summary>
    /// A caller's barcode engine: it reads vertical dark bars in the image it is given and reports
    /// one Code 128 barcode whose value counts the bars and whose box holds every dark pixel.
    /// </summary>
    internal class BarsEngine : IBarcodeEngine
    {
        /// <summary>
        /// The confidence given to every result. The validation test keeps it with a minimum of 80
        /// and drops it with a minimum of 95.
        /// </summary>
        public uint Confidence = 90;
        /// <summary>
        /// When this is not IDRS_OK, ProcessImage returns it right after counting the call, without
        /// reading the image.
        /// </summary>
        public IDRS_ERROR Error = IDRS_ERROR.IDRS_OK;
        /// <summary>
        /// Counts every ProcessImage call, failing ones included. The abort test expects 1 after
        /// two detections, so an aborted run never reaches the engine.
        /// </summary>
        public int Processed;
        /// <summary>
        /// Records each type passed to SessionEnableBarcodeType, whatever the bEnable flag, so it
        /// lists every type the session was told about.
        /// </summary>
        public readonly List<BarcodeType> EnabledTypes = new List<BarcodeType>();
        /// <summary>
        /// Keeps the last value set for each session parameter.
        /// </summary>
        public readonly Dictionary<BarcodeSessionParameter, uint> Parameters = new Dictionary<BarcodeSessionParameter, uint>();
        private readonly CIDRSObjArray<BarcodeCapability> m_capabilities = new CIDRSObjArray<BarcodeCapability> { BarcodeCapability.ImageGreyscale };
        private readonly CIDRSObjArray<BarcodeType> m_types = new CIDRSObjArray<BarcodeType> { BarcodeType.Code128, BarcodeType.Code39 };

        public BarcodeEngineIdentifier Identifier = BarcodeEngineIdentifier.Custom;
        public BarcodeEngineIdentifier GetBarcodeEngineUniqueIdentifier() => Identifier;
        public CIDRSObjArray<BarcodeCapability> GetSupportedCapabilities() => m_capabilities;
        public CIDRSObjArray<BarcodeType> GetSupportedBarcodeTypes() => m_types;
        /// <summary>
        /// The session object is only an opaque handle: the engine keeps no state per session, so
        /// CloseSession has nothing to release.
        /// </summary>
        public object CreateSession() => new object();
        public void CloseSession(object hBarcodeSession) { }

        public IDRS_ERROR SessionEnableBarcodeType(object hBarcodeHandle, BarcodeType evBarcodeType, bool bEnable)
        {
            EnabledTypes.Add(evBarcodeType);
            return IDRS_ERROR.IDRS_OK;
        }

        public IDRS_ERROR SessionSetBarcodeProperties(object hBarcodeHandle, BarcodeType evBarcodeType, CBarcodeAdvancedParameters stAdvancedParameters) => IDRS_ERROR.IDRS_OK;

        public IDRS_ERROR SessionSetParameters(object hBarcodeHandle, BarcodeSessionParameter evParameter, uint uiValue)
        {
            Parameters[evParameter] = uiValue;
            return IDRS_ERROR.IDRS_OK;
        }

        public IDRS_ERROR ProcessImage(object hBarcodeEngineHandle, CImage argInputImage, CBarcodeContext argBarcodeContext, CIDRSObjArray<CBarcode> argBarcodeResults)
        {
            Processed++;
            if (Error != IDRS_ERROR.IDRS_OK)
                return Error;
            CImagePixels pixels = argInputImage.ImagePixels;
            uint w = argInputImage.Width, h = argInputImage.Height;
            // Left and top start at int.MaxValue and right and bottom at -1, so the first dark
            // pixel sets all four. Right and bottom are exclusive: each takes x + 1 or y + 1.
            int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1, bars = 0;
            for (uint y = 0; y < h; y++)
            {
                bool wasDark = false;
                for (uint x = 0; x < w; x++)
                {
                    // Dark means a red value under 128. ImageWithBars paints its bars black on a
                    // white image.
                    bool dark = pixels.GetPixelColor(x, y).R < 128;
                    if (dark)
                    {
                        left = Math.Min(left, (int)x); right = Math.Max(right, (int)x + 1);
                        top = Math.Min(top, (int)y); bottom = Math.Max(bottom, (int)y + 1);
                    }
                    // Bars are counted only on the middle row, h / 2, at each light-to-dark
                    // change. wasDark is reset for each row, so a bar that starts at x = 0 still
                    // counts. For ImageWithBars(20, 30, 40, 80, 90), row 20 meets five runs: "5
                    // bars", with the box running from 20 to 94 across and from 10 to 30 down.
                    if (dark && !wasDark && y == h / 2)
                        bars++;
                    wasDark = dark;
                }
            }
            if (bars > 0)
                argBarcodeResults.Add(new CBarcode($"{bars} bars", Confidence, BarcodeType.Code128, 0, new CIDRSRect(top, left, bottom, right), BarcodeEngineIdentifier.Custom));
            return IDRS_ERROR.IDRS_OK;
        }
    }

    internal class RecordingPreprocess : IBarcodeEnginePreprocess
    {
        public uint Width;
        public IDRS_ERROR Preprocess(CImage argImage)
        {
            Width = argImage.Width;
            return IDRS_ERROR.IDRS_OK;
        }
    }

    internal class RecordingPostprocess : IBarcodeEnginePostprocess
    {
        /// <summary>
        /// The defaults, Standard and -1, let a test tell whether Postprocess ran and what it was
        /// given.
        /// </summary>
        public BarcodeEngineIdentifier Source = BarcodeEngineIdentifier.Standard;
        public int Seen = -1;
        public IDRS_ERROR Postprocess(CIDRSObjArray<CBarcode> argResults, BarcodeEngineIdentifier uiSourceEngine)
        {
            Source = uiSourceEngine;
            Seen = argResults.Count;
            return IDRS_ERROR.IDRS_OK;
        }
    }

    internal class Progress : IProgressPageProcessing
    {
        public bool Abort;
        public readonly List<uint> Percents = new List<uint>();
        public void OnPercentageUpdate(uint uiPercent) => Percents.Add(uiPercent);
        public bool GetAbortFlag() => Abort;
    }

    public class BarcodeTests
    {
        /// <summary>
        /// A single engine instance is shared by every test.
        /// </summary>
        private static readonly CIDRS s_idrs = new CIDRS();

        /// <summary>A white greyscale image with 20-pixel high bars, 4 pixels wide, starting at each x.</summary>
        private static CImage ImageWithBars(params uint[] xs)
        {
            // The image is 120 by 40 pixels at 300 dpi. Each bar fills x0 to x0 + 3 across and
            // rows 10 to 29 down.
            CImage image = new CImage(s_idrs, 120, 40, ColorMode.Greyscale, 300);
            CImagePixels pixels = image.ImagePixels;
            foreach (uint x0 in xs)
                for (uint x = x0; x < x0 + 4; x++)
                    for (uint y = 10; y < 30; y++)
                        pixels.SetPixelColor(x, y, new CIDRSColor(0, 0, 0));
            return image;
        }

        /// <summary>Page parameters whose only engine configuration runs the given engine.</summary>
        private static CBarcodePageParams ParamsWith(CBarcodeEngineConfig config)
        {
            CBarcodePageParams param = new CBarcodePageParams();
            // Clears the configurations a new CBarcodePageParams starts with; without this, the
            // given config would only be added to them.
            param.EngineConfigs.Clear();
            param.EngineConfigs.Add(config);
            return param;
        }

        private static void AssertBox(CIDRSRect box, int left, int top, int right, int bottom)
        {
            Assert.Equal((left, top, right, bottom), (box.Left, box.Top, box.Right, box.Bottom));
        }

        [Fact]
        public void DetectsBarcodesOnAnImageAPageAndInZones()
        {
            BarsEngine engine = new BarsEngine();
            CBarcodeEngineManager.RegisterBarcodeEngine(engine);
            try
            {
                CImage image = ImageWithBars(20, 30, 40, 80, 90);

                // The whole image: every engine registered runs, the built-in ones find nothing
                CBarcodeDetection detection = new CBarcodeDetection(s_idrs, new CBarcodePageParams());
                CBarcode barcode = Assert.Single(detection.DetectBarcodes(image));
                Assert.Equal("5 bars", barcode.Value);
                Assert.Equal(BarcodeType.Code128, barcode.BarcodeType);
                Assert.Equal(90u, barcode.Confidence);
                Assert.Equal(BarcodeEngineIdentifier.Custom, barcode.EngineIdentifier);
                AssertBox(barcode.BoundingBox, 20, 10, 94, 30);

                // A page: the results go to its metadata
                CPage page = new CPage(image);
                detection.DetectBarcodes(page);
                Assert.Equal("5 bars", Assert.Single(page.PageContent.Metadata.Barcodes).Value);

                // Zones: the engine reads the zone alone, the box comes back in the image's coordinates
                CBarcodeZonalSettings settings = new CBarcodeZonalSettings();
                // The zone spans x 60 to 120 and y 0 to 40. It holds only the bars at 80 and 90,
                // so the result is "2 bars", and its box comes back as 80 to 94 rather than
                // relative to the zone.
                settings.Zones.Add(new CPolygon(new CIDRSRect(0, 60, 40, 120)));
                CBarcodeZonalParams zonal = new CBarcodeZonalParams();
                zonal.ZonalSettings.Add(settings);
                CBarcode inZone = Assert.Single(new CBarcodeDetection(s_idrs, zonal).DetectBarcodes(image));
                Assert.Equal("2 bars", inZone.Value);
                AssertBox(inZone.BoundingBox, 80, 10, 94, 30);
            }
            finally
            {
                CBarcodeEngineManager.UnregisterBarcodeEngine(BarcodeEngineIdentifier.Custom);
            }
        }

        [Fact]
        public void ConfiguresEnginesAndRegistersACallersEngine()
        {
            // The built-in engines
            uint builtIn = CBarcodeEngineManager.BarcodeEngineCount;
            // The Standard engine is expected at index 0 of the built-in engines.
            Assert.Equal(BarcodeEngineIdentifier.Standard, CBarcodeEngineManager.GetAt(0).GetBarcodeEngineUniqueIdentifier());
            Assert.Contains(BarcodeType.DataMatrix, CBarcodeEngineManager.GetEngineByUniqueIdentifier(BarcodeEngineIdentifier.Datamatrix).GetSupportedBarcodeTypes());
            Assert.False(CBarcodeEngineManager.IsBarcodeEngineRegistered(BarcodeEngineIdentifier.Custom));

            BarsEngine engine = new BarsEngine();
            Assert.Equal(IDRS_ERROR.IDRS_OK, CBarcodeEngineManager.RegisterBarcodeEngine(engine));
            Assert.True(CBarcodeEngineManager.IsBarcodeEngineRegistered(BarcodeEngineIdentifier.Custom));
            Assert.Equal(builtIn + 1, CBarcodeEngineManager.BarcodeEngineCount);
            Assert.Equal(IDRS_ERROR.IDRS_OK, CBarcodeEngineManager.UnregisterBarcodeEngine(BarcodeEngineIdentifier.Custom));
            Assert.Equal(builtIn, CBarcodeEngineManager.BarcodeEngineCount);

            // A second engine, under another identifier, leaves the first one registered and working
            CBarcodeEngineManager.RegisterBarcodeEngine(engine);
            CBarcodeEngineManager.RegisterBarcodeEngine(new BarsEngine { Identifier = BarcodeEngineIdentifier.Advanced });
            // Nothing references the Advanced engine after it is registered. A forced collection
            // and finalizer pass check that registrations survive it and that Custom still
            // resolves to the caller's engine.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Assert.Equal(BarcodeEngineIdentifier.Custom, CBarcodeEngineManager.GetEngineByUniqueIdentifier(BarcodeEngineIdentifier.Custom).GetBarcodeEngineUniqueIdentifier());
            CBarcodeEngineManager.UnregisterBarcodeEngine(BarcodeEngineIdentifier.Custom);
            CBarcodeEngineManager.UnregisterBarcodeEngine(BarcodeEngineIdentifier.Advanced);

            // A configuration: dither removal takes away the speck at (110, 2), the caller's
            // operations see the image and the results, Code 128 options reach the session
            CBarcodeEngineConfig config = new CBarcodeEngineConfig(engine);
            RecordingPreprocess preprocess = new RecordingPreprocess();
            RecordingPostprocess postprocess = new RecordingPostprocess();
            // Dither removal is added before the recording operation, so the caller's preprocess
            // sees the image only after the removal.
            config.PreprocessOperations.Add(new CBarcodeEnginePreprocessDitherRemoval());
            config.PreprocessOperations.Add(preprocess);
            config.PostprocessOperations.Add(postprocess);
            // The first flag of the Code 128 options is expected to reach the session as
            // Code128ControlCode = 1.
            config.SpecificOptions.Add(new CBarcodeSpecificOptionsCode128(true, false));
            CBarcodeValidationCriteria criteria = new CBarcodeValidationCriteria(BarcodeType.Code128);
            criteria.MinimumConfidence = 80;
            config.ValidationCriteria.Add(criteria);

            CImage image = ImageWithBars(20, 30);
            image.ImagePixels.SetPixelColor(110, 2, new CIDRSColor(0, 0, 0));
            CBarcodeDetection detection = new CBarcodeDetection(s_idrs, ParamsWith(config));
            CBarcode barcode = Assert.Single(detection.DetectBarcodes(image));
            // Had the speck at (110, 2) survived, the box would run from 20 to 111 across and from
            // 2 to 30 down. Right 34 and top 10 show that dither removal took it away.
            AssertBox(barcode.BoundingBox, 20, 10, 34, 30);
            // 120 is the full image width: the preprocess received the whole image.
            Assert.Equal(120u, preprocess.Width);
            Assert.Equal((BarcodeEngineIdentifier.Custom, 1), (postprocess.Source, postprocess.Seen));
            Assert.Equal(1u, engine.Parameters[BarcodeSessionParameter.Code128ControlCode]);
            Assert.Contains(BarcodeType.Code128, engine.EnabledTypes);
            Assert.DoesNotContain(BarcodeType.Ean13, engine.EnabledTypes);

            // A result under the minimum confidence is dropped
            criteria.MinimumConfidence = 95;
            Assert.Empty(detection.DetectBarcodes(image));
            // Postprocess still runs but sees 0 results, so the confidence filter is applied
            // before the postprocess operations.
            Assert.Equal(0, postprocess.Seen);
        }

        [Fact]
        public void AnEngineErrorRaisesOnlyWhenAsked()
        {
            BarsEngine engine = new BarsEngine { Error = IDRS_ERROR.IDRS_ERROR_FAILURE };
            CBarcodePageParams param = ParamsWith(new CBarcodeEngineConfig(engine));
            CBarcodeDetection detection = new CBarcodeDetection(s_idrs, param);
            CImage image = ImageWithBars(20);

            // By default a failing engine only gives an empty result. With RaiseEngineErrors set,
            // the engine's own error code comes back as a CIDRSException.
            Assert.Empty(detection.DetectBarcodes(image));
            param.RaiseEngineErrors = true;
            CIDRSException error = Assert.Throws<CIDRSException>(() => detection.DetectBarcodes(image));
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_FAILURE, error.ErrorCode);
        }

        [Fact]
        public void ProgressIsReportedAndAnAbortStopsDetection()
        {
            BarsEngine engine = new BarsEngine();
            CBarcodeDetection detection = new CBarcodeDetection(s_idrs, ParamsWith(new CBarcodeEngineConfig(engine)));
            Progress progress = new Progress();
            detection.ProgressCallback = progress;
            CImage image = ImageWithBars(20);

            Assert.Single(detection.DetectBarcodes(image));
            // A complete run reports 100 as its last percentage.
            Assert.Equal(100u, progress.Percents.Last());

            progress.Abort = true;
            CIDRSException error = Assert.Throws<CIDRSException>(() => detection.DetectBarcodes(image));
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_ABORTED, error.ErrorCode);
            // The abort shows as IDRS_ERROR_ABORTED, and Processed stays at 1 from the first run,
            // so the aborted run stopped before calling the engine.
            Assert.Equal(1, engine.Processed);
        }
    }
}
