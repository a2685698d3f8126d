// Loads a PNM image, cleans it up, recognises its text and writes the page as a PDF or text document.
// Usage: dotnet run --project example -- input.pnm output.pdf|output.txt
using System;
using System.IO;
using IDRSNET;

// Exactly two arguments are required; anything else prints usage and exits with code 2 before any
// engine object is made.
if (args.Length != 2)
{
    Console.Error.WriteLine("usage: Example <input.pnm> <output.pdf|output.txt>");
    return 2;
}

using CIDRS idrs = new CIDRS();
CConsoleLogger logger = new CConsoleLogger();
// Only messages of Warning severity or higher reach the console logger.
idrs.SetLoggerCallback(logger, SeverityLevel.Warning);

CImageIO imageIO = new CImageIO(idrs);
CImage image = imageIO.LoadImage(args[0]);
Console.WriteLine($"Loaded {args[0]}: {image.Width}x{image.Height}, {image.ColorMode}, {image.Resolution} dpi");

// Binarize returns a new image that replaces the loaded one; an image already black and white
// skips this step.
if (image.ColorMode != ColorMode.BlackAndWhite)
{
    image = new CBinarize(idrs).Binarize(image);
    Console.WriteLine("Binarized the image");
}

CPage page = new CPage(image);
CSkewInfo skew = new CDeskew(idrs).Deskew(page);
Console.WriteLine($"Deskewed the page (skew {skew.Y} over {skew.X} pixels)");

new CTextRecognition(idrs).RecognizeText(page);
// Only text zones count: for example, one text zone whose paragraphs hold 3 and 4 lines gives 7.
int lines = 0;
foreach (CPageSection section in page.PageContent.Sections)
    foreach (CPageColumn column in section.Columns)
        foreach (CPageZone zone in column.Zones)
            if (zone is CPageZoneText text)
                foreach (CPageParagraphsGroup group in text.ParagraphsGroups)
                    foreach (CPageParagraph paragraph in group.Paragraphs)
                        lines += paragraph.TextLines.Count;
Console.WriteLine($"Recognised {lines} text lines");

using CDocumentWriter writer = new CDocumentWriter(idrs);
// The extension test ignores case, so OUT.PDF gets PDF 1.7 parameters; any other extension, or
// none, gets UTF-8 text output.
writer.OutputParams = Path.GetExtension(args[1]).Equals(".pdf", StringComparison.OrdinalIgnoreCase)
    ? new CPdfOutputParams(PdfVersion.Pdf17, PageDisplay.SinglePage)
    : new CTextOutputParams(CharacterEncoding.Utf8);
writer.Save(args[1], new CPage[] { page });
Console.WriteLine($"Wrote {args[1]}");
return 0;
