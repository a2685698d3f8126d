/*
 * Draws small synthetic images pixel by pixel with Draw, runs an engine image operation on them
 * and reads the result back with Greys to count or test dark pixels. Draw and Greys pack and
 * unpack the same layouts: one bit per pixel with set bits black, one byte per pixel for
 * greyscale, three bytes in red, green, blue order for colour. Both use the same 299/587/114
 * weighting, so red 0xFF0000 reads back as grey 76. Most checks are exact counts worked out from
 * the drawn shapes. The last test checks that refused calls throw CIDRSException and leave the
 * image as drawn.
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
    /// Image operations (binarize, deskew and rotate, clean-up, camera images, checks, crop,
    /// greyscale), on images the tests draw.
    /// </summary>
    public class ImageOperationsTests
    {
        #region Helpers
        /// <summary>
        /// Colours as 0xRRGGBB, the form Draw's rgb function returns.
        /// </summary>
        private const int White = 0xFFFFFF, Black = 0x000000, Red = 0xFF0000;

        /// <summary>Removes the pure red pixels and counts the pixels it is asked about.</summary>
        private sealed class DropRed : IBinarizeCallback
        {
            /// <summary>
            /// One count per RemovePixel call, whatever the answer.
            /// </summary>
            public int Asked;
            public bool RemovePixel(byte ucRed, byte ucGreen, byte ucBlue)
            {
                Asked++;
                // True only for a strong red, which rules out the black and the light grey
                // stripes.
                return ucRed > 200 && ucGreen < 50 && ucBlue < 50;
            }
        }

        /// <summary>Removes the blobs of at least 4 pixels and records the blobs it is asked about.</summary>
        private sealed class KeepDots : IDespeckleCallback
        {
            /// <summary>
            /// Each blob the engine asks about, as height, width and pixel count.
            /// </summary>
            public readonly List<(uint h, uint w, uint n)> Asked = new List<(uint, uint, uint)>();
            public bool RemoveBlobTest(uint uiBlobHeight, uint uiBlobWidth, uint uiBlobPixelsCount)
            {
                Asked.Add((uiBlobHeight, uiBlobWidth, uiBlobPixelsCount));
                // 2 x 2 blobs (4 pixels) are removed, single-pixel dots kept.
                return uiBlobPixelsCount >= 4;
            }
        }

        /// <summary>A w x h image at 300 dpi in the given mode, pixel (x, y) of colour rgb(x, y) (0xRRGGBB).</summary>
        private static CImage Draw(CIDRS idrs, ColorMode mode, int w, int h, Func<int, int, int> rgb)
        {
            CImage image = new CImage(idrs, (uint)w, (uint)h, mode, 300);
            // Rows are ByteWidth bytes apart, which may exceed the pixel bytes of a row, so
            // indexing uses the stride rather than the width.
            int stride = (int)image.ByteWidth;
            // The buffer starts all zero, which is white in black-and-white mode, so only dark
            // pixels need setting there.
            byte[] buffer = new byte[stride * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int c = rgb(x, y), r = (c >> 16) & 255, g = (c >> 8) & 255, b = c & 255;
                    // Integer luma: red gives 255 * 299 / 1000 = 76, and Grey(n) gives n back
                    // because the weights sum to 1000.
                    int grey = (r * 299 + g * 587 + b * 114) / 1000;
                    // In black-and-white, pixels darker than 128 set their bit, most significant
                    // bit first: x 9 sets 0x40 in byte 1 of its row.
                    if (mode == ColorMode.BlackAndWhite && grey < 128)
                        buffer[y * stride + x / 8] |= (byte)(0x80 >> (x % 8));
                    else if (mode == ColorMode.Greyscale)
                        buffer[y * stride + x] = (byte)grey;
                    else if (mode == ColorMode.Color)
                        (buffer[y * stride + 3 * x], buffer[y * stride + 3 * x + 1], buffer[y * stride + 3 * x + 2]) = ((byte)r, (byte)g, (byte)b);
                }
            // The whole buffer is written back at once after drawing.
            image.ImagePixels.PixelsBuffer = buffer;
            return image;
        }

        /// <summary>
        /// The same level in red, green and blue, so Grey(200) is drawn as grey 200.
        /// </summary>
        private static int Grey(int level) => level * 0x010101;

        /// <summary>The grey levels of an image, [y, x].</summary>
        private static byte[,] Greys(CImage image)
        {
            int w = (int)image.Width, h = (int)image.Height, stride = (int)image.ByteWidth;
            byte[] buffer = image.ImagePixels.PixelsBuffer;
            byte[,] g = new byte[h, w];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int k = y * stride;
                    // Set bits read as 0 and clear bits as 255; colour uses Draw's weighting, so a
                    // drawn image reads back as the greys Draw computed.
                    g[y, x] = image.ColorMode == ColorMode.BlackAndWhite ? ((buffer[k + x / 8] & (0x80 >> (x % 8))) != 0 ? (byte)0 : (byte)255)
                            : image.ColorMode == ColorMode.Greyscale ? buffer[k + x]
                            : (byte)((buffer[k + 3 * x] * 299 + buffer[k + 3 * x + 1] * 587 + buffer[k + 3 * x + 2] * 114) / 1000);
                }
            return g;
        }

        /// <summary>
        /// Dark means below 128, the same cut Draw uses for black-and-white.
        /// </summary>
        private static bool Dark(CImage image, int x, int y) => Greys(image)[y, x] < 128;

        private static int CountDark(CImage image) => Greys(image).Cast<byte>().Count(g => g < 128);

        /// <summary>
        /// A half-open box, left and top included, right and bottom excluded: InBox(10, 10, 30, 30)
        /// covers 20 x 20 pixels.
        /// </summary>
        private static Func<int, int, bool> InBox(int l, int t, int r, int b) => (x, y) => x >= l && x < r && y >= t && y < b;

        /// <summary>
        /// Degrees from the engine's skew info; bars going down to the right, as drawn in the
        /// deskew test, give a positive angle.
        /// </summary>
        private static double Angle(CSkewInfo skew) => CPageAnalysisResult.ComputeSkewAngle(skew);
        #endregion

        [Fact]
        public void BinarizeWithThresholdBrightnessStaticFormAndCallback()
        {
            using CIDRS idrs = new CIDRS();
            // black, red (grey 76) and light grey (200) stripes
            using CImage colour = Draw(idrs, ColorMode.Color, 60, 20, (x, y) => x < 20 ? Black : x < 40 ? Red : Grey(200));

            using CImage plain = CBinarize.Binarize(idrs, colour);
            // Static Binarize returns a new black-and-white image; the colour source keeps its
            // mode, as checked below.
            Assert.Equal(ColorMode.BlackAndWhite, plain.ColorMode);
            // Black and red stripes turn dark, 2 x 20 x 20 = 800 pixels; the stripe of grey 200
            // stays white.
            Assert.Equal(800, CountDark(plain));
            Assert.Equal(ColorMode.Color, colour.ColorMode);

            using CBinarize binarize = new CBinarize(idrs) { GlobalThreshold = 220 };
            // A threshold of 220 lies above the grey 200, so all 1200 pixels turn dark.
            using (CImage low = binarize.Binarize(colour))
                Assert.Equal(1200, CountDark(low));
            binarize.GlobalThreshold = 128;
            // Brightness 100 lifts the red stripe above the 128 threshold; only the 400 black
            // pixels stay dark.
            binarize.Brightness = 100;
            using (CImage bright = binarize.Binarize(colour))
                Assert.Equal(400, CountDark(bright));

            DropRed dropRed = new DropRed();
            // Brightness back to 0 so only the callback changes the result.
            binarize.Brightness = 0;
            binarize.BinarizeCallback = dropRed;
            using CImage stamped = binarize.Binarize(colour);
            // Asked once per pixel, 60 x 20 = 1200 calls.
            Assert.Equal(1200, dropRed.Asked);
            Assert.True(Dark(stamped, 10, 5));
            // Red would be dark at threshold 128, but the callback removed it.
            Assert.False(Dark(stamped, 30, 5));
        }

        [Fact]
        public void DeskewDetectsAndCorrectsOnImagesAndPages()
        {
            using CIDRS idrs = new CIDRS();
            // The drop per pixel for 3 degrees, about 0.052, so each bar falls about 19 pixels
            // over its 360-pixel run.
            double slope = Math.Tan(3 * Math.PI / 180);
            // eight bars going down to the right by 3 degrees
            using CImage image = Draw(idrs, ColorMode.Greyscale, 400, 300, (x, y) =>
                x >= 20 && x < 380 && Enumerable.Range(0, 8).Any(i => y - (40 + 30 * i + x * slope) is >= 0 and < 4) ? Black : White);
            using CDeskew deskew = new CDeskew(idrs);

            // Detection only measures; the image stays as drawn, which the page check at the end
            // relies on.
            CSkewInfo skew = deskew.DetectSkewAngle(image);
            Assert.InRange(Angle(skew), 2.8, 3.2);

            using CImage copy = image.Clone();
            // Deskew corrects the copy in place, returns the skew it found and keeps the width at
            // 400.
            Assert.InRange(Angle(deskew.Deskew(copy)), 2.8, 3.2);
            Assert.Equal(400u, copy.Width);
            Assert.InRange(Angle(deskew.DetectSkewAngle(copy)), -0.2, 0.2);

            using CPage page = new CPage(image);
            // Corrects the page with the skew already measured, without detecting again.
            deskew.CorrectSkewAngle(page, skew);
            Assert.InRange(Angle(deskew.DetectSkewAngle(page)), -0.2, 0.2);
            // The page's source image still holds the slanted bars, while detection on the page
            // reads the corrected image.
            Assert.InRange(Angle(deskew.DetectSkewAngle(page.SourceImage)), 2.8, 3.2);
        }

        [Fact]
        public void RotateByAnglesWithBackgroundAndCorrectOrientation()
        {
            using CIDRS idrs = new CIDRS();
            // A 4 x 4 black block in the top left corner of a white image.
            Func<int, int, int> corner = (x, y) => x < 4 && y < 4 ? Black : White; // a block at the top left
            using CRotate rotate = new CRotate(idrs);

            using CImage quarter = Draw(idrs, ColorMode.Greyscale, 40, 20, corner);
            rotate.Rotate(quarter, 90); // counter-clockwise: the block goes to the bottom left
            // A quarter turn swaps the sides: 40 x 20 becomes 20 x 40.
            Assert.Equal((20u, 40u), (quarter.Width, quarter.Height));
            Assert.True(Dark(quarter, 1, 38));

            using CImage tilted = Draw(idrs, ColorMode.Color, 40, 20, corner);
            // 30 degrees, with red filling the uncovered corners.
            rotate.Rotate(tilted, 30, new CIDRSColor(255, 0, 0));
            // The new size bounds the turned rectangle: 40 cos 30 + 20 sin 30 = 44.6 rounds up to
            // 45, and 40 sin 30 + 20 cos 30 = 37.3 up to 38.
            Assert.Equal((45u, 38u), (tilted.Width, tilted.Height));
            // Pixel (0, 0) lies outside the turned page, so it takes the background colour.
            CIDRSColor background = tilted.ImagePixels.GetPixelColor(0, 0);
            Assert.Equal((255, 0, 0), (background.R, background.G, background.B));

            using CImage seascape = Draw(idrs, ColorMode.BlackAndWhite, 40, 20, corner);
            rotate.CorrectOrientation(seascape, PageOrientation.Seascape); // a quarter clockwise
            Assert.Equal((20u, 40u), (seascape.Width, seascape.Height));
            // The block ends up at the top right, x 18 of 20.
            Assert.True(Dark(seascape, 18, 1));

            using CPage page = new CPage(Draw(idrs, ColorMode.Greyscale, 40, 20, corner));
            // On a page the turn goes to the work image; the source image keeps the block at the
            // top left.
            rotate.CorrectOrientation(page, PageOrientation.UpsideDown);
            // Half a turn sends the block from the top left to the bottom right, x 38 of 40 and y
            // 18 of 20.
            Assert.True(Dark(page.WorkImage, 38, 18));
            Assert.True(Dark(page.SourceImage, 1, 1));
        }

        [Fact]
        public void DespeckleRemovesSmallBlobsAsTheCallbackDecides()
        {
            using CIDRS idrs = new CIDRS();
            // a 20 x 20 square, two single dots and two 2 x 2 blobs
            Func<int, int, int> speckled = (x, y) =>
                InBox(10, 10, 30, 30)(x, y) || (x, y) is (50, 10) or (60, 40) || InBox(70, 10, 72, 12)(x, y) || InBox(80, 40, 82, 42)(x, y) ? Black : White;
            using CDespeckle despeckle = new CDespeckle(idrs) { SpeckleMaxSize = 3 };

            using CImage image = Draw(idrs, ColorMode.BlackAndWhite, 100, 60, speckled);
            // Without a callback, both dots and both 2 x 2 blobs are removed at SpeckleMaxSize 3,
            // leaving the 400 pixels of the square.
            despeckle.Despeckle(image);
            Assert.Equal(400, CountDark(image));

            KeepDots keepDots = new KeepDots();
            // With a callback the engine asks about each small blob; the four blobs are asked
            // about and the square is not.
            despeckle.DespeckleCallback = keepDots;
            using CImage asked = Draw(idrs, ColorMode.BlackAndWhite, 100, 60, speckled);
            despeckle.Despeckle(asked);
            // The callback keeps the two single dots: 400 + 2.
            Assert.Equal(402, CountDark(asked));
            // Sorted by pixel count, since the order of the calls is not checked.
            Assert.Equal(new[] { (1u, 1u, 1u), (1u, 1u, 1u), (2u, 2u, 4u), (2u, 2u, 4u) }, keepDots.Asked.OrderBy(b => b.n));
        }

        [Fact]
        public void CleanUpLinesDarkBordersPunchHolesAndDither()
        {
            using CIDRS idrs = new CIDRS();
            // a ruled line crossed by a letter-like bar
            using CImage ruled = Draw(idrs, ColorMode.BlackAndWhite, 300, 200, (x, y) =>
                InBox(20, 100, 281, 103)(x, y) || InBox(150, 80, 160, 130)(x, y) ? Black : White);
            // The ruled line is 261 x 3 pixels and the crossing bar 10 x 50.
            using (CLineRemoval lines = new CLineRemoval(idrs))
                lines.RemoveLines(ruled);
            // Only the bar's 500 pixels remain, including where it crosses the line.
            Assert.Equal(500, CountDark(ruled));
            Assert.True(Dark(ruled, 155, 101));

            // An 8-pixel black frame around a white 100 x 80 image.
            Func<int, int, int> framed = (x, y) => x < 8 || y < 8 || x >= 92 || y >= 72 ? Black : White;
            using CDarkBordersRemoval borders = new CDarkBordersRemoval(idrs);
            using CImage cropped = Draw(idrs, ColorMode.Greyscale, 100, 80, framed);
            // With true the borders are cropped away: 100 - 16 by 80 - 16 leaves 84 x 64.
            borders.RemoveDarkBorders(cropped, true);
            Assert.Equal((84u, 64u, 0), (cropped.Width, cropped.Height, CountDark(cropped)));
            using CImage painted = Draw(idrs, ColorMode.Greyscale, 100, 80, framed);
            // With false the size stays and the borders are painted white instead.
            borders.RemoveDarkBorders(painted, false);
            Assert.Equal((100u, 80u, 0), (painted.Width, painted.Height, CountDark(painted)));

            // a hole in the left margin, the same disc in the middle, and a block of text
            Func<int, int, bool> disc(int cx, int cy) => (x, y) => (x - cx) * (x - cx) + (y - cy) * (y - cy) <= 144;
            using CImage punched = Draw(idrs, ColorMode.Greyscale, 300, 300, (x, y) =>
                disc(18, 150)(x, y) || disc(150, 100)(x, y) || InBox(120, 200, 180, 212)(x, y) ? Black : White);
            // Two discs of equal area plus the 60 x 12 = 720 pixels of text.
            int inside = CountDark(punched);
            using (CPunchHoleRemoval holes = new CPunchHoleRemoval(idrs))
                holes.RemovePunchHole(punched);
            Assert.False(Dark(punched, 18, 150));
            // Only the margin disc goes: half of the two discs' pixels plus the text remain.
            Assert.Equal((inside - 720) / 2 + 720, CountDark(punched));

            using CImage dithered = Draw(idrs, ColorMode.BlackAndWhite, 60, 20, (x, y) =>
                (x < 30 && (x + y) % 2 == 0) || InBox(40, 0, 51, 20)(x, y) ? Black : White);
            // The left part is a checkerboard of 300 dark pixels over 30 x 20; the solid bar at x
            // 40 to 50 is 11 x 20 = 220 pixels.
            using (CDitherRemoval dither = new CDitherRemoval(idrs))
                dither.RemoveDither(dithered);
            // The checkerboard is gone and the solid bar kept.
            Assert.Equal(220, CountDark(dithered));
        }

        [Fact]
        public void NegativeResizeAndGreyscale()
        {
            using CIDRS idrs = new CIDRS();
            using CImage image = Draw(idrs, ColorMode.Greyscale, 40, 20, (x, y) => x < 20 ? Black : White);
            // The static form inverts the whole image: the black left half turns white and the
            // right half black.
            CNegative.Negative(idrs, image);
            Assert.Equal((false, true), (Dark(image, 5, 5), Dark(image, 25, 5)));
            // Then only inside the polygon: CIDRSRect(0, 0, 10, 20) is top 0, left 0, bottom 10,
            // right 20, the upper half of the left side.
            using (CNegative negative = new CNegative(idrs))
            using (CPolygon topLeft = new CPolygon(new CIDRSRect(0, 0, 10, 20)))
                negative.Negative(image, topLeft);
            // That region turns black again; the rest of the left side and the right half are
            // unchanged.
            Assert.Equal((true, false, true), (Dark(image, 5, 5), Dark(image, 5, 15), Dark(image, 25, 5)));

            using CResize resize = new CResize(idrs);
            // 50 percent halves both sides and keeps 300 dpi; the black 20 x 10 region becomes 10
            // x 5, so (2, 2) is dark.
            resize.Resize(image, 50);
            Assert.Equal((20u, 10u, 300u), (image.Width, image.Height, image.Resolution));
            Assert.True(Dark(image, 2, 2));
            // Width and height are given separately and need not keep the aspect ratio: 20 x 10
            // becomes 30 x 30.
            resize.Resize(image, 30, 30);
            Assert.Equal((30u, 30u), (image.Width, image.Height));
            // Going from 300 to 150 dpi halves the size: 30 x 30 becomes 15 x 15.
            resize.ResizeToResolution(image, 150);
            Assert.Equal((15u, 15u, 150u), (image.Width, image.Height, image.Resolution));

            using CImage red = Draw(idrs, ColorMode.Color, 4, 4, (x, y) => Red);
            using (CGreyscale greyscale = new CGreyscale(idrs))
                greyscale.Greyscale(red);
            // Red becomes its luma, 76, the value Draw computes.
            Assert.Equal((ColorMode.Greyscale, (byte)76), (red.ColorMode, Greys(red)[0, 0]));
            using CImage bw = Draw(idrs, ColorMode.BlackAndWhite, 4, 4, (x, y) => x < 2 ? Black : White);
            CGreyscale.Greyscale(idrs, bw);
            // Black and white pixels become grey 0 and 255.
            Assert.Equal((ColorMode.Greyscale, (byte)0, (byte)255), (bw.ColorMode, Greys(bw)[0, 0], Greys(bw)[0, 3]));
        }

        [Fact]
        public void CameraImagesCornersPerspectiveQualityAndResolution()
        {
            using CIDRS idrs = new CIDRS();
            (int x, int y)[] quad = { (50, 40), (250, 60), (240, 260), (40, 250) };
            // A point is on the sheet when it lies on the inner side of all four edges; with y
            // going down the corners run clockwise, so the inner side gives a non-negative cross
            // product.
            Func<int, int, bool> onPaper = (x, y) => Enumerable.Range(0, 4).All(i =>
            {
                var (ax, ay) = quad[i];
                var (bx, by) = quad[(i + 1) % 4];
                return (bx - ax) * (y - ay) - (by - ay) * (x - ax) >= 0;
            });
            // a light sheet with a line of text on a dark table
            using CImage photo = Draw(idrs, ColorMode.Greyscale, 300, 300, (x, y) =>
                !onPaper(x, y) ? Grey(40) : InBox(100, 140, 200, 150)(x, y) ? Grey(20) : Grey(230));
            using CPerspective perspective = new CPerspective(idrs);

            // The detected corners must be exactly the drawn ones, in top-left, top-right,
            // bottom-right, bottom-left order.
            CPerspectiveCorners corners = perspective.DetectDocumentCorners(photo);
            Assert.Equal(quad, new[] { corners.TopLeft, corners.TopRight, corners.BottomRight, corners.BottomLeft }.Select(p => (p.X, p.Y)));

            using CQualityAssessment quality = new CQualityAssessment(idrs);
            using CImage ramp = Draw(idrs, ColorMode.Greyscale, 256, 10, (x, y) => Grey(x));
            // The photo with its corners scores 100; the plain ramp, with no text, scores between
            // 45 and 55.
            Assert.Equal(100u, quality.EstimateOcrQuality(photo, corners));
            Assert.InRange(quality.EstimateOcrQuality(ramp), 45u, 55u);

            // Cropping is switched on so the result holds only the sheet.
            perspective.CropToDocumentArea = true;
            perspective.CorrectPerspective(photo, corners);
            // Close to the sheet's side lengths: the top edge is about 201 pixels long and the
            // left edge about 210.
            Assert.Equal((202u, 211u), (photo.Width, photo.Height));
            byte[,] flat = Greys(photo);
            // All four corners of the result are the sheet's grey 230, so none of the table is
            // left.
            Assert.All(new[] { flat[0, 0], flat[0, 201], flat[210, 0], flat[210, 201] }, g => Assert.Equal(230, g));
            Assert.InRange(flat.Cast<byte>().Count(g => g == 20), 800, 1200); // the line of text

            // six characters 20 pixels high: 10 point capitals at 200 dpi
            using CImage text = Draw(idrs, ColorMode.Greyscale, 200, 60, (x, y) => y >= 20 && y < 40 && x >= 10 && x % 20 < 8 && x < 130 ? Black : White);
            // The bars sit at x 20, 40 and so on up to 120, 8 wide; the estimate of 200 comes from
            // them, not from the 300 dpi the image was created with.
            Assert.Equal(200u, quality.EstimateResolution(text));
        }

        [Fact]
        public void CheckBlankAndSourceAndExtractAreas()
        {
            using CIDRS idrs = new CIDRS();
            using CBlankImageDetection blank = new CBlankImageDetection(idrs);
            Func<int, int, bool> specks = (x, y) => x % 20 == 5 && y % 40 == 5; // 50 lone dots: 0.125%
            using CImage dotted = Draw(idrs, ColorMode.Greyscale, 200, 200, (x, y) => specks(x, y) ? Black : White);
            using CImage written = Draw(idrs, ColorMode.Greyscale, 200, 200, (x, y) => InBox(20, 20, 180, 50)(x, y) ? Black : White);
            // With the default settings the scattered dots count as blank and the 160 x 30 black
            // block does not.
            Assert.True(blank.IsBlank(dotted));
            Assert.False(blank.IsBlank(written));
            // Leaning towards not blank, the same dots now count as content.
            blank.DetectionSensitivity = BlankImageDetectionSensitivity.StronglyFavorNotBlank;
            Assert.False(blank.IsBlank(dotted));
            // Advanced mode, with that sensitivity kept, calls them blank again.
            blank.DetectionMode = BlankImageDetectionMode.Advanced;
            Assert.True(blank.IsBlank(dotted));

            using CImageSource source = new CImageSource(idrs);
            using CImage shaded = Draw(idrs, ColorMode.Greyscale, 200, 200, (x, y) => InBox(20, 20, 180, 50)(x, y) ? Black : Grey(110 + x * 140 / 200));
            // The flat white background reads as scanned; the shaded one, a ramp from 110 on the
            // left to about 250 on the right, reads as a camera photo.
            Assert.Equal(ImageSource.Scanner, source.EstimateSourceType(written));
            Assert.Equal(ImageSource.Camera, source.EstimateSourceType(shaded));
            // A new GUID in the name keeps runs from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), $"imageops-{Guid.NewGuid():N}.pgm");
            try
            {
                // The path form reads the image from the file; the saved copy must be judged the
                // same way as the image in memory.
                using (CImageIO io = new CImageIO(idrs))
                    io.SaveImage(shaded, path, ImageFormat.Png);
                Assert.Equal(ImageSource.Camera, source.EstimateSourceType(path));
            }
            finally
            {
                // Deleted in finally so a failed assert leaves no file behind.
                File.Delete(path);
            }

            using CImage gradient = Draw(idrs, ColorMode.Greyscale, 100, 80, (x, y) => Grey(x + y));
            using CImageOperationUtils utils = new CImageOperationUtils(idrs);
            using CImage area = new CImage(idrs);
            // CIDRSRect takes top, left, bottom, right: y 10 to 40 and x 20 to 60 give a 40 x 30
            // area whose first pixel comes from (20, 10), grey 20 + 10 = 30.
            utils.ExtractArea(area, new CIDRSRect(10, 20, 40, 60), gradient);
            Assert.Equal((40u, 30u, (byte)30), (area.Width, area.Height, Greys(area)[0, 0]));

            // A right triangle at the top left with legs 40 long.
            CIDRSObjArray<CIDRSPoint> triangle = new CIDRSObjArray<CIDRSPoint> { new CIDRSPoint(0, 0), new CIDRSPoint(40, 0), new CIDRSPoint(0, 40) };
            using CPolygon polygon = new CPolygon(triangle);
            using CPage page = new CPage(gradient);
            // Extracting by polygon from a page gives the polygon's 40 x 40 bounding box.
            utils.ExtractArea(area, polygon, page, false);
            // Inside the triangle pixels keep the gradient, 2 + 2 = 4; (35, 35) lies past the
            // hypotenuse and comes out white.
            Assert.Equal((40u, 40u, (byte)4, (byte)255), (area.Width, area.Height, Greys(area)[2, 2], Greys(area)[35, 35]));
        }

        [Fact]
        public void OperationsRefuseNullImagesAndModesTheyDoNotTake()
        {
            using CIDRS idrs = new CIDRS();
            // A null image must raise the library's own exception; Assert.Throws wants that exact
            // type, so a NullReferenceException would fail the test.
            Assert.Throws<CIDRSException>(() => CBinarize.Binarize(idrs, null));
            Assert.Throws<CIDRSException>(() => new CRotate(idrs).Rotate((CImage)null, 90));
            Assert.Throws<CIDRSException>(() => new CDeskew(idrs).Deskew((CImage)null));
            Assert.Throws<CIDRSException>(() => new CNegative(idrs).Negative(null));
            Assert.Throws<CIDRSException>(() => new CBlankImageDetection(idrs).IsBlank(null));

            // despeckle, line and dither removal take black-and-white images only
            using CImage grey = Draw(idrs, ColorMode.Greyscale, 20, 20, (x, y) => x < 10 ? Black : White);
            // The greyscale image is refused, not converted.
            Assert.Throws<CIDRSException>(() => new CDespeckle(idrs).Despeckle(grey));
            Assert.Throws<CIDRSException>(() => new CLineRemoval(idrs).RemoveLines(grey));
            Assert.Throws<CIDRSException>(() => new CDitherRemoval(idrs).RemoveDither(grey));

            // A resize factor of zero is refused.
            Assert.Throws<CIDRSException>(() => new CResize(idrs).Resize(grey, 0));
            using CImage area = new CImage(idrs);
            // The rectangle y 30 to 40, x 30 to 40 lies wholly outside the 20 x 20 image.
            Assert.Throws<CIDRSException>(() => new CImageOperationUtils(idrs).ExtractArea(area, new CIDRSRect(30, 30, 40, 40), grey));
            // The refused calls left the image as drawn: the left half, 10 x 20 = 200 pixels, is
            // still dark.
            Assert.Equal(200, CountDark(grey));
        }
    }
}
