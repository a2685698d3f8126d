/*
 * Exercises the library's PDF path from end to end. Pages drawn and recognised by Scan are saved
 * through CDocumentWriter by Write, then read back with CImageIO, signed with CPdfOperation, or
 * used to carry interactive form fields. Each test makes its own CIDRS and temporary files from
 * Temp, and deletes those files in a finally block even when an assertion fails. The signing and
 * form tests check the written file as text lines through Lines, matching the signature or field
 * lines the writer adds. The form selection test uses no engine at all.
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
    /// PDF input, signing a PDF, interactive form fields, on PDFs the library writes.
    /// </summary>
    public class PdfTests
    {
        #region Helpers
        /// <summary>A recognised w x 120 page at 300 dpi with two text lines: "? ?" (20, 20, 120, 40) and "?" (20, 70, 100, 90).</summary>
        private static CPage Scan(CIDRS idrs, int w = 240)
        {
            // The first line is two boxes with a gap of 20 pixels, so it reads as two words, and
            // the second line starts 30 rows below it. Boxes leaves the right and bottom edges
            // out, so the first text line spans (20, 20, 120, 40) whatever w is, as long as w is
            // at least 120.
            CImage image = RecognitionTests.Draw(idrs, w, 120, RecognitionTests.Boxes((20, 20, 60, 40), (80, 20, 120, 40), (20, 70, 100, 90)));
            CPage page = new CPage(image);
            // Recognition fills page.PageContent, and the loading and form tests rely on that
            // content.
            new CTextRecognition(idrs).RecognizeText(page);
            return page;
        }

        /// <summary>Writes the pages as a PDF, encrypted with the user password when one is given.</summary>
        private static void Write(CIDRS idrs, string path, string userPassword, params CPage[] pages)
        {
            using CDocumentWriter writer = new CDocumentWriter(idrs);
            CPdfOutputParams pdf = new CPdfOutputParams(PdfVersion.Pdf17, PageDisplay.SinglePage);
            // A null password writes an unencrypted file, and any other password turns on AES-128
            // encryption.
            if (userPassword != null)
                pdf.EncryptionOptions = new CEncryptionOptions(EncryptionAlgorithm.Aes128) { UserPassword = userPassword };
            writer.OutputParams = pdf;
            // All pages go into one file in the order given, and the loaders and signatures count
            // page indexes from 0 in that order.
            writer.Save(path, pages);
        }

        private static CDigitalSignature Signature(uint page, CIDRSRect area)
        {
            CDigitalSignature signature = new CDigitalSignature { PageIndex = page };
            // Every signature built here has the same certificate bytes, and the expected
            // signature lines in the tests show them as issuer=cafe serial=010203.
            signature.DigitalCertificate = new CDigitalCertificate { IssuerData = new byte[] { 0xCA, 0xFE }, SerialNumberData = new byte[] { 0x01, 0x02, 0x03 } };
            signature.SignatureContent = new CSignatureContent { SignatureArea = area };
            return signature;
        }

        /// <summary>
        /// Sets each side by name, in the left, top, right, bottom order that the expected output
        /// strings also use.
        /// </summary>
        private static CIDRSRect Rect(int l, int t, int r, int b) => new CIDRSRect { Left = l, Top = t, Right = r, Bottom = b };

        private static string[] Lines(string path) => File.ReadAllLines(path);

        private static List<string> Texts(CPageContent content)
        {
            // Flattens sections, columns, zones, paragraph groups, paragraphs and text lines in
            // document order. It then rebuilds each line's text with one space between words and
            // no space between text elements. The cast requires every zone to be a text zone; any
            // other zone kind throws InvalidCastException.
            return content.Sections.SelectMany(s => s.Columns).SelectMany(c => c.Zones)
                .SelectMany(z => ((CPageZoneText)z).ParagraphsGroups).SelectMany(g => g.Paragraphs).SelectMany(p => p.TextLines)
                .Select(l => string.Join(" ", l.Words.Select(w => string.Concat(w.TextElements.Select(e => e.TextValue))))).ToList();
        }

        /// <summary>
        /// A new GUID on each call gives every test its own file, and ext lets a test choose a name
        /// that is not a PDF name.
        /// </summary>
        private static string Temp(string ext = ".pdf") => Path.Combine(Path.GetTempPath(), "idrsnet-pdf-" + Guid.NewGuid().ToString("N") + ext);
        #endregion

        [Fact]
        public void OpenPdfInput_CountsAndLoadsTheWrittenPages_WithTheLoadOptions()
        {
            using CIDRS idrs = new CIDRS();
            string path = Temp();
            try
            {
                // The two pages are 240 and 200 pixels wide, so the size of a loaded page shows
                // which page was read, and both are locked with the password 'secret'.
                Write(idrs, path, "secret", Scan(idrs), Scan(idrs, 200));
                using CImageIO io = new CImageIO(idrs);
                // LoadPageContent brings the recognised text back with the page, and the 150 dpi
                // loading resolution halves every size written at 300 dpi.
                io.PdfLoadOptions = new CImageLoadOptionsPdf { OpenPassword = "secret", LoadPageContent = true, LoadingResolution = 150 };

                Assert.Equal(2u, io.GetPageCount(path));
                // Index 1 is the second page, which is 200 pixels wide: 200 x 120 at 300 dpi
                // becomes 100 x 60 at 150 dpi.
                CPage page = io.LoadPage(path, 1);
                Assert.Equal((100u, 60u, 150u), (page.Width, page.Height, page.Resolution));
                Assert.Equal(new[] { "? ?", "?" }, Texts(page.PageContent));
                CPageTextLine first = ((CPageZoneText)page.PageContent.Sections[0].Columns[0].Zones[0]).ParagraphsGroups[0].Paragraphs[0].TextLines[0];
                CIDRSRect box = first.BoundingPolygon.BoundingBox;
                // The first line, written at (20, 20, 120, 40), comes back halved as (10, 10, 60,
                // 20), so text coordinates follow the loading resolution.
                Assert.Equal((10, 10, 60, 20), (box.Left, box.Top, box.Right, box.Bottom));
                // Loading from a stream uses the same PdfLoadOptions, so page 0, written 240 wide,
                // comes back 120 wide.
                using (FileStream stream = File.OpenRead(path))
                    Assert.Equal(120u, io.LoadImage(stream, 0).Width);

                // Only the password changes here; the file and page index are still valid, so the
                // error can only come from the password.
                io.PdfLoadOptions.OpenPassword = "wrong";
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_PASSWORD, Assert.Throws<CIDRSException>(() => io.LoadPage(path, 0)).ErrorCode);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void OpenPdfInput_KeepsTheWrittenSizeByDefault_AndFailsOnAMissingPageOrPassword()
        {
            using CIDRS idrs = new CIDRS();
            string plain = Temp(), locked = Temp();
            try
            {
                Write(idrs, plain, null, Scan(idrs));
                Write(idrs, locked, "secret", Scan(idrs));
                using CImageIO io = new CImageIO(idrs);
                // Only black-and-white detection is set, with no password, no page content and no
                // loading resolution.
                io.PdfLoadOptions = new CImageLoadOptionsPdf { BlackAndWhiteDetection = PdfInputBlackAndWhiteDetection.Enabled };

                CPage page = io.LoadPage(plain, 0);
                // With no loading resolution, the page keeps its written 240 x 120 at 300 dpi.
                // Detection turns the drawn greyscale, which holds only the values 0 and 255, into
                // black and white.
                Assert.Equal((240u, 120u, 300u, ColorMode.BlackAndWhite), (page.Width, page.Height, page.Resolution, page.SourceImage.ColorMode));
                // LoadPageContent is not set, so the recognised text is not read back and the
                // content has no sections.
                Assert.Empty(page.PageContent.Sections);
                // The file has one page, so index 1 is past its end.
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_OUT_OF_RANGE, Assert.Throws<CIDRSException>(() => io.LoadPage(plain, 1)).ErrorCode);
                // Even counting the pages of an encrypted file needs the open password, and these
                // options have none.
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_PASSWORD, Assert.Throws<CIDRSException>(() => io.GetPageCount(locked)).ErrorCode);
            }
            finally { File.Delete(plain); File.Delete(locked); }
        }

        [Fact]
        public void SignPdf_AddsTheSignature_ToANewFileInPlaceAndBetweenStreams_AndFromTheDocumentMetadata()
        {
            using CIDRS idrs = new CIDRS();
            string input = Temp(), output = Temp(), fromMetadata = Temp();
            try
            {
                // The file has two pages, indexes 0 and 1, so a signature on page 1 is in range.
                Write(idrs, input, "secret", Scan(idrs), Scan(idrs));
                // The expected line gives the page index, the area as left top right bottom, the
                // certificate bytes in hex, and the font flag as 1 or 0.
                const string line = "signature 1 10 20 110 60 issuer=cafe serial=010203 embed-fonts=1";
                CPdfUpdateParams update = new CPdfUpdateParams { EmbedSignatureFonts = true };

                // This five-argument form writes a signed copy to output and returns IDRS_OK, and
                // the signature line sits just before the closing %%EOF.
                Assert.Equal(IDRS_ERROR.IDRS_OK, CPdfOperation.ApplySignature(input, output, "secret", Signature(1, Rect(10, 20, 110, 60)), update));
                Assert.Equal(new[] { line, "%%EOF" }, Lines(output).TakeLast(2));
                // The copy form leaves input itself unsigned.
                Assert.DoesNotContain(line, Lines(input));

                // This four-argument form signs in place; with the same signature and parameters,
                // input ends up equal to the copy line for line.
                CPdfOperation.ApplySignature(input, "secret", Signature(1, Rect(10, 20, 110, 60)), update);
                Assert.Equal(Lines(output), Lines(input));

                using MemoryStream source = new MemoryStream(), target = new MemoryStream();
                // source holds input as it is after the in-place signing above, so it already ends
                // with the first signature line.
                source.Write(File.ReadAllBytes(input));
                // Rewinds to position 0, because the Write call left the position at the end of
                // the data.
                source.Position = 0;
                CPdfOperation.ApplySignature(source, target, "secret", Signature(0, Rect(1, 2, 3, 4)), new CPdfUpdateParams());
                // Dropping the trailing newline stops Split from yielding an empty last element,
                // which would shift what TakeLast returns.
                string[] streamed = System.Text.Encoding.UTF8.GetString(target.ToArray()).TrimEnd('\n').Split('\n');
                // The earlier signature stays and the new one follows it. The default
                // CPdfUpdateParams gives embed-fonts=0.
                Assert.Equal(new[] { line, "signature 0 1 2 3 4 issuer=cafe serial=010203 embed-fonts=0", "%%EOF" }, streamed.TakeLast(3));
                // Rewinds again before the in-place call on the same stream.
                source.Position = 0;
                CPdfOperation.ApplySignature(source, "secret", Signature(0, Rect(1, 2, 3, 4)), new CPdfUpdateParams());
                // Signing in place on a stream gives the same bytes as signing from that stream
                // into a second one.
                Assert.Equal(target.ToArray(), source.ToArray());

                CDocument document = new CDocument(idrs);
                document.Pages.AddTail(Scan(idrs));
                // A signature held in the document metadata is written by CDocumentWriter.Save
                // itself, with no CPdfOperation call.
                document.Metadata.DigitalSignatures.Add(Signature(0, Rect(5, 6, 7, 8)));
                using CDocumentWriter writer = new CDocumentWriter(idrs) { OutputParams = new CPdfOutputParams(PdfVersion.Pdf17, PageDisplay.SinglePage) };
                writer.Save(fromMetadata, document);
                Assert.Contains("signature 0 5 6 7 8", Lines(fromMetadata));
            }
            finally { File.Delete(input); File.Delete(output); File.Delete(fromMetadata); }
        }

        [Fact]
        public void SignPdf_Fails_OnAFileThatIsNotAPdf_AWrongPassword_OrAPageItDoesNotHave()
        {
            using CIDRS idrs = new CIDRS();
            string text = Temp(".txt"), pdf = Temp();
            try
            {
                // Writes a small text file that is not a PDF, under a .txt name.
                File.WriteAllText(text, "P5\n1 1\n255\n\0");
                Write(idrs, pdf, "secret", Scan(idrs));
                CIDRSRect area = Rect(0, 0, 10, 10);

                Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_FORMAT, Assert.Throws<CIDRSException>(() => CPdfOperation.ApplySignature(text, "", Signature(0, area), null)).ErrorCode);
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_PASSWORD, Assert.Throws<CIDRSException>(() => CPdfOperation.ApplySignature(pdf, "wrong", Signature(0, area), null)).ErrorCode);
                // The file has only one page, so page index 1 is out of range.
                Assert.Equal(IDRS_ERROR.IDRS_ERROR_OUT_OF_RANGE, Assert.Throws<CIDRSException>(() => CPdfOperation.ApplySignature(pdf, "secret", Signature(1, area), null)).ErrorCode);
                // None of the failed calls left a signature line in the PDF.
                Assert.DoesNotContain(Lines(pdf), l => l.StartsWith("signature"));
            }
            finally { File.Delete(text); File.Delete(pdf); }
        }

        [Fact]
        public void PdfForms_ReadBackWhole_AndAreWrittenIntoThePdf()
        {
            using CIDRS idrs = new CIDRS();
            string path = Temp();
            try
            {
                // The same style object is checked back through the checkbox: border width 2 and a
                // text colour whose blue component is 30.
                CFormFieldStyle style = new CFormFieldStyle { BorderWidth = 2, TextColor = new CIDRSColor(10, 20, 30) };
                CFormJavaScriptAction script = new CFormJavaScriptAction { Script = "app.alert('hi');" };
                CFormCheckboxField checkbox = new CFormCheckboxField { Name = "agree", Value = true, BoundingBox = Rect(10, 10, 20, 20) };
                checkbox.Style = style;
                // Only OnMouseUp gets an action, and GetFormAction returns null for the other
                // events.
                checkbox.SetFormAction(FormFieldEventType.OnMouseUp, script);
                // The text and combed fields are never added to FormFields directly; they reach
                // the form only as children of the group below.
                CFormTextField text = new CFormTextField { Name = "city", Value = "Liège", MaxLength = 30, Multiline = true, BoundingBox = Rect(30, 10, 130, 30) };
                CFormPasswordField password = new CFormPasswordField { Name = "pin", Value = "1234", MaxLength = 4 };
                CFormCombedTextField combed = new CFormCombedTextField { Name = "zip", Value = "4000", PartsCount = 5 };
                CFormDropdownField dropdown = new CFormDropdownField { Name = "colour", Editable = true };
                CFormFieldOptionItem red = new CFormFieldOptionItem { Value = "Red", ExportValue = "r" }, blue = new CFormFieldOptionItem { Value = "Blue", ExportValue = "b" };
                dropdown.OptionItems.Add(red);
                dropdown.OptionItems.Add(blue);
                // A dropdown's selection must be one of its option items, and selecting blue makes
                // the field's Value 'Blue'.
                dropdown.SelectedItem = blue;
                CFormListBoxField list = new CFormListBoxField { Name = "days", MultiSelect = true };
                // The dropdown and the list box share the same option item objects.
                list.OptionItems.Add(red);
                list.OptionItems.Add(blue);
                list.SelectedItem = red;
                // With MultiSelect on, the second assignment adds to the selection instead of
                // replacing it, so Red and Blue are both selected.
                list.SelectedItem = blue;
                CFormRadioButtonField radio = new CFormRadioButtonField { Name = "size", ToggleOffAllowed = true };
                CFormRadioButtonItem small = new CFormRadioButtonItem { Name = "S" }, large = new CFormRadioButtonItem { Name = "L" };
                radio.RadioButtonItems.Add(small);
                radio.RadioButtonItems.Add(large);
                // Selecting large turns its state on, while small stays off.
                radio.SelectedItem = large;
                CFormFieldGroup group = new CFormFieldGroup { Name = "address", AlternateName = "Address" };
                group.Children.Add(text);
                group.Children.Add(combed);

                CPage page = Scan(idrs);
                page.PageContent.Metadata = new CPageMetadata { InteractiveForm = new CPageInteractiveForm() };
                CIDRSObjArray<CFormField> fields = page.PageContent.Metadata.InteractiveForm.FormFields;
                // Only top-level fields are added, in this order, and both the read-back and the
                // written file keep that order.
                foreach (CFormField field in new CFormField[] { checkbox, password, dropdown, list, radio, group })
                    fields.Add(field);

                // Reads the fields back through the page's own metadata, not from the local
                // variables.
                List<CFormField> read = page.PageContent.Metadata.InteractiveForm.FormFields.ToList();
                Assert.Equal(new[] { "agree", "pin", "colour", "days", "size", "address" }, read.Select(f => f.Name));
                CFormCheckboxField c = Assert.IsType<CFormCheckboxField>(read[0]);
                Assert.True(c.Value);
                // TextColor was built as (10, 20, 30), so its B component is 30.
                Assert.Equal((2, 30), (c.Style.BorderWidth, (int)c.Style.TextColor.B));
                Assert.Equal(FormActionType.JavaScript, c.GetFormAction(FormFieldEventType.OnMouseUp).FormActionType);
                Assert.Null(c.GetFormAction(FormFieldEventType.OnFocus));
                Assert.Equal(("1234", 4u), (Assert.IsType<CFormPasswordField>(read[1]).Value, ((CFormPasswordField)read[1]).MaxLength));
                CFormDropdownField d = Assert.IsType<CFormDropdownField>(read[2]);
                Assert.Equal(("Blue", "b"), (d.Value, d.SelectedItem.ExportValue));
                Assert.Equal(new[] { "Red", "Blue" }, d.OptionItems.Select(o => o.Value));
                Assert.Equal(new[] { "Red", "Blue" }, Assert.IsType<CFormListBoxField>(read[3]).SelectedItems.Select(o => o.Value));
                CFormRadioButtonField r = Assert.IsType<CFormRadioButtonField>(read[4]);
                Assert.Equal(new[] { false, true }, r.RadioButtonItems.Select(i => i.State));
                // Each radio item reports the radio field that holds it as its Parent.
                Assert.Equal("size", r.RadioButtonItems[0].Parent.Name);
                CFormFieldGroup g = Assert.IsType<CFormFieldGroup>(read[5]);
                CFormTextField t = Assert.IsType<CFormTextField>(g.Children[0]);
                // A group child's Parent is the group, while a top-level field has no Parent, as
                // the last check shows.
                Assert.Equal(("Liège", 30u, true, "address"), (t.Value, t.MaxLength, t.Multiline, t.Parent.Name));
                // PartsCount 5 is kept as given, even though the value has four characters.
                Assert.Equal(("4000", 5u), (Assert.IsType<CFormCombedTextField>(g.Children[1]).Value, ((CFormCombedTextField)g.Children[1]).PartsCount));
                Assert.Null(read[0].Parent);

                Write(idrs, path, null, page);
                // Each written field line holds 'field', a number that differs for each field in
                // the expected list, the bounding box as left top right bottom, and the name.
                // Fields without a BoundingBox show 0 0 0 0, and the group's children get no line
                // of their own.
                string[] written = Lines(path).Where(l => l.StartsWith("field ")).ToArray();
                Assert.Equal(new[] { "field 3 10 10 20 20 agree", "field 2 0 0 0 0 pin", "field 7 0 0 0 0 colour", "field 8 0 0 0 0 days",
                    "field 5 0 0 0 0 size", "field 6 0 0 0 0 address" }, written);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void FormSelections_FollowTheRulesOfEachField()
        {
            // other is never added to any field's options, so the rejection checks below can use
            // it.
            CFormFieldOptionItem a = new CFormFieldOptionItem { Value = "A" }, b = new CFormFieldOptionItem { Value = "B" }, other = new CFormFieldOptionItem { Value = "X" };
            CFormListBoxField list = new CFormListBoxField();
            list.OptionItems.Add(a);
            list.OptionItems.Add(b);
            list.SelectedItem = a;
            // MultiSelect is off, so this replaces A with B.
            list.SelectedItem = b;
            // With MultiSelect off, RemoveSelectedItem leaves B selected, as the next assertion
            // records.
            list.RemoveSelectedItem(b);
            Assert.Equal(new[] { "B" }, list.SelectedItems.Select(o => o.Value));
            list.MultiSelect = true;
            // With MultiSelect on, A joins B, and removing B then leaves only A.
            list.SelectedItem = a;
            list.RemoveSelectedItem(b);
            Assert.Equal(new[] { "A" }, list.SelectedItems.Select(o => o.Value));
            list.ResetSelectedItems();
            Assert.Empty(list.SelectedItems);

            CFormDropdownField dropdown = new CFormDropdownField();
            dropdown.OptionItems.Add(a);
            // An item that is not among the dropdown's options is rejected with INVALID_ARGS.
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_ARGS, Assert.Throws<CIDRSException>(() => dropdown.SelectedItem = other).ErrorCode);
            CFormRadioButtonField radio = new CFormRadioButtonField();
            // The radio field has no items, so any item given to it is foreign and is rejected the
            // same way.
            Assert.Equal(IDRS_ERROR.IDRS_ERROR_INVALID_ARGS, Assert.Throws<CIDRSException>(() => radio.SelectedItem = new CFormRadioButtonItem()).ErrorCode);
            // The plain CFormField constructor keeps the field type it is given.
            Assert.Equal(FormFieldType.Password, new CFormField(FormFieldType.Password).FormFieldType);
        }
    }
}
