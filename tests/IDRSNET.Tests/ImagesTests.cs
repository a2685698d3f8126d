/*
 * Tests an imaging library's in-memory images and their pixels, loading and saving through files,
 * streams and caller-registered format plugins, pages, and size limits. Each test makes its own
 * CIDRS and disposes every native object with using. The helpers build one sample image per colour
 * mode, compare two images by geometry and raw pixel bytes, and make unique temp paths that each
 * test deletes in a finally block. The plugin test registers into a static manager and empties it
 * in finally so no other test sees its plugin. The error-path tests check CIDRSException.ErrorCode
 * against specific IDRS_ERROR values.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using IDRSNET;
using Xunit;

namespace IDRSNET.Tests
{
    /// <summary>
    /// Images in memory, their pixels, loading and saving (files, streams, plugins), pages, limits.
    /// </summary>
    public class ImagesTests
    {
        #region Helpers
        /// <summary>Gives row y of a w-pixel greyscale picture: pixel x is y * 10 + x.</summary>
        private sealed class Ramp : ILineReader
        {
            /// <summary>
            /// Writes ui32Bytes bytes into the native row buffer, where byte x of row y is y * 10 +
            /// x. With one byte per greyscale pixel the byte count equals the width, so row 1 of a
            /// 3-wide image is 10, 11, 12.
            /// </summary>
            public void GetLine(IntPtr pvLine, uint ui32Line, uint ui32Bytes)
            {
                // The cast to byte wraps in C#'s default unchecked context, so row 26, pixel 0
                // gives 260, stored as 4.
                byte[] row = Enumerable.Range(0, (int)ui32Bytes).Select(x => (byte)(ui32Line * 10 + x)).ToArray();
                // Copies exactly row.Length bytes, so pvLine must point to at least ui32Bytes
                // writable bytes.
                Marshal.Copy(row, 0, pvLine, row.Length);
            }
        }

        /// <summary>A caller's image format, "TOY w h\n" and greyscale bytes, saved for ImageFormat.Gif.</summary>
        private sealed class ToyPlugin : IBaseImagePlugin
        {
            /// <summary>
            /// The plugin test reads these counters to show that this plugin, and not a built-in
            /// codec, handled a call.
            /// </summary>
            public int Loads, Saves;

            public CImagePluginCapabilities GetCapabilities()
            {
                CImagePluginCapabilities caps = new CImagePluginCapabilities();
                // Declares only ImageFormat.Gif, so the later PNG save leaves Saves at 1.
                caps.Add(new CImagePluginCapability(ImageFormat.Gif, true, true, null));
                return caps;
            }

            public bool CanLoadFile(Stream argInputStream)
            {
                byte[] magic = new byte[4];
                // True only when four bytes were actually read and they spell "TOY ". A stream
                // shorter than four bytes returns false. The read moves the stream position
                // forward.
                return argInputStream.Read(magic, 0, 4) == 4 && Encoding.ASCII.GetString(magic) == "TOY ";
            }

            /// <summary>
            /// Reports one page for any stream, whatever it contains.
            /// </summary>
            public uint GetPageCount(Stream argInputStream, CImageLoadOptions argLoadOptions) => 1;

            public bool LoadImage(CImage argImage, Stream argInputStream, uint uiImageIndex, CImageLoadOptions argLoadOptions)
            {
                byte[] all = ReadAll(argInputStream);
                // For "TOY 3 2\n" the newline is at index 7, so GetString takes the three bytes
                // from index 4, giving "3 2", which splits into width 3 and height 2. With no
                // newline, IndexOf returns -1, the count becomes -5, and GetString throws.
                int eol = Array.IndexOf(all, (byte)'\n');
                uint[] size = Encoding.ASCII.GetString(all, 4, eol - 4).Split(' ').Select(uint.Parse).ToArray();
                // The resolution is always 96 because the header carries none. The test uses that
                // value to tell plugin loads apart.
                argImage.CreateBitmap(size[0], size[1], ColorMode.Greyscale, 96);
                // Takes every byte after the header as the pixel buffer, so the body must be
                // exactly width * height greyscale bytes. The bitmap has to be created first so
                // that ImagePixels exists.
                argImage.ImagePixels.PixelsBuffer = all.Skip(eol + 1).ToArray();
                Loads++;
                return true;
            }

            public bool SaveImage(CImage argImage, Stream argStream, CImageSaveOptions argSaveOptions)
            {
                // Output is the text header followed by the raw pixel buffer, which is the layout
                // LoadImage parses back.
                byte[] head = Encoding.ASCII.GetBytes($"TOY {argImage.Width} {argImage.Height}\n");
                byte[] pixels = argImage.ImagePixels.PixelsBuffer;
                argStream.Write(head, 0, head.Length);
                argStream.Write(pixels, 0, pixels.Length);
                Saves++;
                // Reports success only when asked for Gif, even though the bytes are written
                // first.
                return argSaveOptions.ImageFormat == ImageFormat.Gif;
            }

            private static byte[] ReadAll(Stream s)
            {
                // Copies from the stream's current position to its end.
                MemoryStream ms = new MemoryStream();
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>A stream whose reads fail.</summary>
        private sealed class BrokenStream : MemoryStream
        {
            /// <summary>
            /// Every read throws an IOException. The stream test expects LoadImage to report this
            /// as IDRS_ERROR_INVALID_FORMAT rather than passing the IOException through.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) => throw new IOException("broken");
        }

        /// <summary>
        /// The name is 32 hex digits from a new GUID with no extension, so the format always comes
        /// from the argument or from the file's contents.
        /// </summary>
        private static string TempFile() => Path.Combine(Path.GetTempPath(), "idrsnet-images-" + Guid.NewGuid().ToString("N"));

        private static void AssertSameImage(CImage expected, CImage actual)
        {
            // Width, height, mode and resolution are compared as one tuple, so a failure shows all
            // four values together.
            Assert.Equal((expected.Width, expected.Height, expected.ColorMode, expected.Resolution),
                (actual.Width, actual.Height, actual.ColorMode, actual.Resolution));
            // Pixels must match byte for byte, so any round trip through a format must give back
            // the exact buffer.
            Assert.Equal(expected.ImagePixels.PixelsBuffer, actual.ImagePixels.PixelsBuffer);
        }

        /// <summary>One image of each colour mode, with a few pixels set.</summary>
        private static CImage[] Samples(CIDRS idrs)
        {
            // The 11-pixel bitonal width is not a multiple of 8. The 10x2 bitonal test below shows
            // that such rows take two bytes each.
            CImage[] images =
            {
                new CImage(idrs, 11, 3, ColorMode.BlackAndWhite, 300),
                new CImage(idrs, 4, 5, ColorMode.Greyscale, 150),
                new CImage(idrs, 6, 2, ColorMode.Color, 72),
            };
            // Each image gets black at the origin, a colour at the far corner and mid grey at
            // (1,1), so every colour mode has both dark and light pixels.
            foreach (CImage image in images)
            {
                CImagePixels pixels = image.ImagePixels;
                pixels.SetPixelColor(0, 0, new CIDRSColor(0, 0, 0));
                pixels.SetPixelColor(image.Width - 1, image.Height - 1, new CIDRSColor(20, 90, 200));
                pixels.SetPixelColor(1, 1, new CIDRSColor(90, 90, 90));
            }
            return images;
        }
        #endregion

        #region Jobs
        [Fact]
        public void CreateImagesSetPixelsAndClone()
        {
            using CIDRS idrs = new CIDRS();
            using CImage colour = new CImage(idrs, 5, 3, ColorMode.Color, 200);
            CImagePixels pixels = colour.ImagePixels;
            pixels.SetPixelColor(4, 2, new CIDRSColor(10, 20, 30));
            // Untouched pixels of a new image read back as white (255, 255, 255).
            CIDRSColor c = pixels.GetPixelColor(4, 2), white = pixels.GetPixelColor(0, 0);
            Assert.Equal((10, 20, 30, 255, 255, 255), (c.R, c.G, c.B, white.R, white.G, white.B));
            // At 24 bits per pixel a 5-pixel row is 15 bytes, and 3 rows make 45 bytes.
            Assert.Equal((5u, 3u, 200u, 24u, 15u, 45u), (colour.Width, colour.Height, colour.Resolution, colour.BitsPerPixel, colour.ByteWidth, colour.ImageSize));

            using CImage copy = colour.Clone();
            // Filling the original with black leaves the clone's blue at 30, so Clone does not
            // share pixels with its source.
            pixels.FillBitmap(new CIDRSColor(0, 0, 0));
            Assert.Equal(30, copy.ImagePixels.GetPixelColor(4, 2).B);
            Assert.Equal(0, colour.ImagePixels.GetPixelColor(4, 2).B);

            using CImage bw = new CImage(idrs);
            bw.CreateBitmap(10, 2, ColorMode.BlackAndWhite, 300);
            bw.ImagePixels.SetPixelColor(9, 1, new CIDRSColor(40, 40, 40));
            // A 10x2 bitonal image takes 4 bytes, two per row, and white is 0 bits. Pixel 9 is the
            // second bit of its row's second byte (pixel 8 is 0x80), so the dark grey stored there
            // gives 0x40 in the last byte.
            Assert.Equal(new byte[] { 0, 0, 0, 0x40 }, bw.ImagePixels.PixelsBuffer);

            using CImage ramp = new CImage(idrs);
            ramp.CreateBitmap(3, 2, ColorMode.Greyscale, 300, new Ramp());
            // The ramp rows come out as 0, 1, 2 and 10, 11, 12.
            Assert.Equal(new byte[] { 0, 1, 2, 10, 11, 12 }, ramp.ImagePixels.PixelsBuffer);

            byte[] buffer = { 9, 8, 7, 6, 5, 4 };
            // Pinning keeps the collector from moving the array while the native reader holds its
            // address. The using-disposed image and reader end with the try block, before the
            // finally block frees the pin.
            GCHandle pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                using CStdLineReader reader = new CStdLineReader(pin.AddrOfPinnedObject(), 2, 3);
                using CImage fromBuffer = new CImage(idrs);
                fromBuffer.CreateBitmap(3, 2, ColorMode.Greyscale, 300, reader);
                // The test expects the six bytes copied unchanged into the bitmap.
                Assert.Equal(buffer, fromBuffer.ImagePixels.PixelsBuffer);
            }
            finally
            {
                pin.Free();
            }
        }

        [Fact]
        public void SaveAndLoadImagesAndPagesInEachFormat()
        {
            using CIDRS idrs = new CIDRS();
            using CImageIO io = new CImageIO(idrs);
            io.TiffSaveOptions = new CImageSaveOptionsTiff { BitonalCompression = TiffCompression.Group4, ColorCompression = TiffCompression.Lzw, RowsPerStrip = 16, WriteTiffHeader = true };
            io.JpegSaveOptions = new CImageSaveOptionsJpeg { CompressionQuality = CompressionQuality.HighQuality };
            io.Jpeg2000SaveOptions = new CImageSaveOptionsJpeg2000 { CompressionQuality = CompressionQuality.SmallSize };
            io.PngSaveOptions = new CImageSaveOptionsPng { CompressionLevel = CompressionLevel.Medium, TransparencyMode = PngTransparencyMode.WhiteTransparent };
            io.PdfSaveOptions = new CImageSaveOptionsPdf { JpegCompressionQualityFactor = CompressionQuality.Medium };
            CImageSaveOptionsTiff tiff = io.TiffSaveOptions;
            CImageSaveOptionsPng png = io.PngSaveOptions;
            // Besides the values set above, AppendIfExists defaults to false and the TIFF options
            // report ImageFormat.Tiff.
            Assert.Equal((TiffCompression.Group4, TiffCompression.Lzw, 16u, true, false, ImageFormat.Tiff),
                (tiff.BitonalCompression, tiff.ColorCompression, tiff.RowsPerStrip, tiff.WriteTiffHeader, tiff.AppendIfExists, tiff.ImageFormat));
            Assert.Equal((CompressionQuality.HighQuality, CompressionQuality.SmallSize, CompressionLevel.Medium, PngTransparencyMode.WhiteTransparent, CompressionQuality.Medium),
                (io.JpegSaveOptions.CompressionQuality, io.Jpeg2000SaveOptions.CompressionQuality, png.CompressionLevel, png.TransparencyMode, io.PdfSaveOptions.JpegCompressionQualityFactor));

            CImage[] images = Samples(idrs);
            // Five formats cycle over three samples with i % 3, giving Tiff to the bitonal image,
            // Jpeg to the greyscale one, Jpeg2000 to the colour one, Png to the bitonal one and
            // Pdf to the greyscale one.
            ImageFormat[] formats = { ImageFormat.Tiff, ImageFormat.Jpeg, ImageFormat.Jpeg2000, ImageFormat.Png, ImageFormat.Pdf };
            string path = TempFile();
            try
            {
                for (int i = 0; i < formats.Length; i++)
                {
                    CImage image = images[i % images.Length];
                    // Each round overwrites the same path. AppendIfExists is false, so the file
                    // holds one page each time.
                    io.SaveImage(image, path, formats[i]);
                    Assert.Equal(1u, io.GetPageCount(path));
                    using (CImage loaded = io.LoadImage(path))
                        AssertSameImage(image, loaded);

                    using CPage page = new CPage(image);
                    using MemoryStream stream = new MemoryStream();
                    io.SavePage(page, stream, formats[i]);
                    // Rewinds the stream so that loading starts at the bytes just written instead
                    // of at the end.
                    stream.Position = 0;
                    using CPage loadedPage = io.LoadPage(stream);
                    AssertSameImage(image, loadedPage.SourceImage);
                    Assert.Equal((image.Width, image.Height, image.Resolution), (loadedPage.Width, loadedPage.Height, loadedPage.Resolution));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PluginsAreAskedFirstWhenLoadingAndSaving()
        {
            using CIDRS idrs = new CIDRS();
            using CImageIO io = new CImageIO(idrs);
            using CImage image = new CImage(idrs);
            image.CreateBitmap(3, 2, ColorMode.Greyscale, 300, new Ramp());
            ToyPlugin plugin = new ToyPlugin();
            string path = TempFile();
            // The plugin manager is static and shared by the whole process, so the PluginCount of
            // 1 assumes nothing else was registered, and the finally block removes everything.
            CImagePluginManager.RegisterPlugin(plugin);
            try
            {
                Assert.Equal(1u, CImagePluginManager.PluginCount);
                io.SaveImage(image, path, ImageFormat.Gif);
                // The first 8 bytes are the header written by ToyPlugin.SaveImage, so the Gif save
                // went to the plugin.
                Assert.Equal("TOY 3 2\n", Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 8));
                using (MemoryStream png = new MemoryStream())
                {
                    io.SaveImage(image, png, ImageFormat.Png);
                    Assert.Equal((byte)'P', png.ToArray()[0]);
                }
                Assert.Equal(1, plugin.Saves);

                using (CImage loaded = io.LoadImage(path))
                {
                    // A resolution of 96 instead of the source's 300 shows that the plugin, not a
                    // built-in loader, read the file.
                    Assert.Equal((1, 96u), (plugin.Loads, loaded.Resolution));
                    Assert.Equal(image.ImagePixels.PixelsBuffer, loaded.ImagePixels.PixelsBuffer);
                }
                Assert.Equal(1u, io.GetPageCount(path));
                using (FileStream file = File.OpenRead(path))
                    Assert.True(CImagePluginManager.GetAt(0).CanLoadFile(file));
                // The built-in default plugin reports that it can save TIFF.
                Assert.True(CImagePluginManager.DefaultPlugin.GetCapabilities().CanSave(new CImageSaveOptions(ImageFormat.Tiff)));

                CImagePluginManager.RemoveAt(0);
                Assert.Equal(0u, CImagePluginManager.PluginCount);
                // Once the plugin is removed, nothing recognises the TOY bytes, so loading fails
                // with IDRS_ERROR_INVALID_FORMAT.
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_FORMAT, Assert.Throws<CIDRSException>(() => io.LoadImage(path)).ErrorCode);

                CImagePluginManager.RegisterPlugin(new ToyPlugin());
                // Unload also leaves the registry empty.
                CImagePluginManager.Unload();
                Assert.Equal(0u, CImagePluginManager.PluginCount);
            }
            finally
            {
                CImagePluginManager.RemoveAll();
                File.Delete(path);
            }
        }

        [Fact]
        public void CheckImagesAgainstTheLimits()
        {
            using CIDRS idrs = new CIDRS();
            uint max = CImageLimits.ImageMaxWidth;
            Assert.True(CImageLimits.CheckPageLimits(max, 1));
            Assert.False(CImageLimits.CheckPageLimits(max + 1, 1));
            // Integer division gives H * (S / H + 1) > S, so a page of maximum height with that
            // second value exceeds ImageMaxSize even though each value alone may be in range.
            Assert.False(CImageLimits.CheckPageLimits(CImageLimits.ImageMaxHeight, CImageLimits.ImageMaxSize / CImageLimits.ImageMaxHeight + 1));
            Assert.True(CImageLimits.CheckPageResolution(CImageLimits.ImageMaxResolution));
            Assert.True(CImageLimits.GetCharacterMaxHeight(300) < CImageLimits.GetLineMaxHeight(300));

            using CPage page = new CPage(new CImage(idrs, 100, 50, ColorMode.Greyscale, CImageLimits.ImageMinResolution - 1));
            Assert.True(CImageLimits.CheckPageLimits(page));
            Assert.False(CImageLimits.CheckPageResolution(page));
            // The constructor itself throws for a width one past ImageMaxWidth, even though the
            // low resolution above was accepted.
            Assert.Throws<CIDRSException>(() => new CImage(idrs, max + 1, 1, ColorMode.Greyscale, 300));
        }
        #endregion

        #region Rules and error paths
        [Fact]
        public void AppendIfExistsAddsPagesToTheFile()
        {
            using CIDRS idrs = new CIDRS();
            using CImageIO io = new CImageIO(idrs);
            CImage[] images = Samples(idrs);
            string path = TempFile();
            try
            {
                // The first save creates a one-page file. Append is turned on only afterwards, so
                // the next two saves each add a page.
                io.SaveImage(images[0], path, ImageFormat.Tiff);
                io.TiffSaveOptions.AppendIfExists = true;
                io.SaveImage(images[1], path, ImageFormat.Tiff);
                io.SaveImage(images[2], path, ImageFormat.Tiff);
                Assert.Equal(3u, io.GetPageCount(path));
                // Page indexes start at zero, so index 1 is the second image saved.
                using (CImage second = io.LoadImage(path, 1))
                    AssertSameImage(images[1], second);
                // With three pages, index 3 is one past the end.
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_OUT_OF_RANGE, Assert.Throws<CIDRSException>(() => io.LoadImage(path, 3)).ErrorCode);

                // AppendIfExists is set only on the TIFF options, so the PNG save replaces the
                // file with a single page.
                io.SaveImage(images[0], path, ImageFormat.Png);
                Assert.Equal(1u, io.GetPageCount(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PagesKeepSourceWorkAndBackgroundImagesAndContent()
        {
            using CIDRS idrs = new CIDRS();
            using CImage source = new CImage(idrs, 8, 4, ColorMode.Greyscale, 200);
            using CPage page = new CPage(source);
            // Drawing on the work image leaves the source white, so the work image is kept apart
            // from it.
            page.WorkImage.ImagePixels.SetPixelColor(0, 0, new CIDRSColor(0, 0, 0));
            Assert.Equal(255, page.SourceImage.ImagePixels.GetPixelColor(0, 0).R);
            // Changing the CImage passed to the constructor does show through SourceImage.
            source.ImagePixels.SetPixelColor(1, 0, new CIDRSColor(0, 0, 0));
            Assert.Equal(0, page.SourceImage.ImagePixels.GetPixelColor(1, 0).R);

            // The page's width, height and resolution follow the new work image and not the
            // source.
            page.WorkImage = new CImage(idrs, 4, 8, ColorMode.BlackAndWhite, 400);
            Assert.Equal((4u, 8u, 400u), (page.Width, page.Height, page.Resolution));
            Assert.Null(page.BackgroundImage);
            page.BackgroundImage = source;
            Assert.Equal(8u, page.BackgroundImage.Width);
            Assert.NotNull(page.PageContent);
        }

        [Fact]
        public void LoadingAMissingOrUnreadableFileThrows()
        {
            using CIDRS idrs = new CIDRS();
            using CImageIO io = new CImageIO(idrs);
            string path = TempFile();
            // A path that does not exist gives IDRS_ERROR_FILE_OPEN for both loading and counting
            // pages.
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_FILE_OPEN, Assert.Throws<CIDRSException>(() => io.LoadImage(path)).ErrorCode);
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_FILE_OPEN, Assert.Throws<CIDRSException>(() => io.GetPageCount(path)).ErrorCode);
            try
            {
                // An existing file whose contents match no known format gives
                // IDRS_ERROR_INVALID_FORMAT instead of IDRS_ERROR_FILE_OPEN.
                File.WriteAllText(path, "P5 not an image");
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_FORMAT, Assert.Throws<CIDRSException>(() => io.LoadPage(path)).ErrorCode);
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_FORMAT, Assert.Throws<CIDRSException>(() => io.GetPageCount(path)).ErrorCode);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void StreamsThatCannotBeUsedFailCleanly()
        {
            using CIDRS idrs = new CIDRS();
            using CImageIO io = new CImageIO(idrs);
            using CImage image = new CImage(idrs, 2, 2, ColorMode.Greyscale, 300);
            string path = TempFile();
            try
            {
                // A stream opened only for writing cannot be loaded from and gives
                // IDRS_ERROR_FILE_OPEN.
                using (FileStream writeOnly = new FileStream(path, FileMode.Create, FileAccess.Write))
                    Assert.Equal(IDRS_ERROR.IDRS_ERROR_FILE_OPEN, Assert.Throws<CIDRSException>(() => io.LoadImage(writeOnly)).ErrorCode);
            }
            finally
            {
                File.Delete(path);
            }
            // A MemoryStream built with writable set to false cannot take a save and also gives
            // IDRS_ERROR_FILE_OPEN.
            using (MemoryStream readOnly = new MemoryStream(new byte[16], false))
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_FILE_OPEN, Assert.Throws<CIDRSException>(() => io.SaveImage(image, readOnly, ImageFormat.Png)).ErrorCode);
            using (BrokenStream broken = new BrokenStream())
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_FORMAT, Assert.Throws<CIDRSException>(() => io.LoadImage(broken)).ErrorCode);
        }

        [Fact]
        public void MemoryBuffersAndByteArrayPropertiesRoundTripTheirBytes()
        {
            byte[] bytes = { 1, 2, 3, 250 };
            GCHandle pin = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            using CMemoryBuffer buffer = new CMemoryBuffer(pin.AddrOfPinnedObject(), (uint)bytes.Length);
            // The pin is released straight after construction, yet the test expects the buffer to
            // still hold 1, 2, 3, 250 and Resize to add two zero bytes.
            pin.Free();
            buffer.Resize(6);
            buffer.ReserveCapacity(64);
            byte[] copy = new byte[buffer.Size];
            Marshal.Copy(buffer.Data, copy, 0, copy.Length);
            Assert.Equal(new byte[] { 1, 2, 3, 250, 0, 0 }, copy);
            // The reserved capacity must be at least the 64 bytes requested.
            Assert.True(buffer.ReservedCapacity >= 64);

            using CIDRS idrs = new CIDRS();
            using CPage page = new CPage(new CImage(idrs, 2, 2, ColorMode.Greyscale, 300));
            CPageContent content = page.PageContent;
            // CustomData set through the content object reads back the same bytes through the
            // page, and setting null clears it.
            content.CustomData = bytes;
            Assert.Equal(bytes, page.PageContent.CustomData);
            content.CustomData = null;
            Assert.Null(page.PageContent.CustomData);
        }
        #endregion
    }
}
