/*
 * Declares the vocabulary shared between managed callers and the native engine. Most of it is
 * integer-backed enumerations whose numeric values cross the boundary as they stand. Callers
 * implement the interfaces to plug in barcode engines, image loaders, pixel filters, loggers,
 * stream factories and progress or abort callbacks. Sequential-layout structs mirror native
 * records for marshalling, and the conversion constructors copy the managed rectangle, point and
 * colour classes into them field by field. Renumbering or reordering a member changes the integer
 * that is sent, so explicit values must stay as written.
 */
using System;

namespace IDRSNET
{
/// <summary>
/// No explicit values are given, so members number from 0 in declaration order (Text = 0, Pdf = 1,
/// …, Gif = 24, AppSpecific = 25). Inserting a member anywhere but the end shifts every later
/// value.
/// </summary>
public enum AttachmentType : int
{
    Text,
    Pdf,
    Xml,
    Html,
    Rtf,
    Doc,
    Dot,
    Docx,
    Dotx,
    Xls,
    Xlt,
    Xla,
    Xlsx,
    Xltx,
    Csv,
    Ppt,
    Pptx,
    Pot,
    Potx,
    Pps,
    Ppa,
    Jpeg,
    Png,
    Tiff,
    Gif,
    AppSpecific
}
/// <summary>
/// Numbering starts at 1, so default(BarcodeCapability), which is 0, matches no member.
/// </summary>
public enum BarcodeCapability : int
{
    ImageBlackAndWhite = 1,
    ImageGreyscale = 2,
    ImageColor = 3,
    Code128ControlCode = 4
}
public enum BarcodeEncoding : int
{
    Utf8 = 0,
    Sjis = 1
}
public enum BarcodeEngineIdentifier : int
{
    Standard = 0,
    Advanced = 1,
    Datamatrix = 2,
    Extra2d = 3,
    StandardDespeckle = 4,
    Extra2dDespeckle = 5,
    StandardUndither = 6,
    Extra2dUndither = 7,
    Custom = 8
}
public enum BarcodeRecognitionMode : int
{
    StopOnFirstResult = 0,
    ReadAllBarcodes = 1
}
/// <summary>
/// These are the parameter keys given to IBarcodeEngine.SessionSetParameters, each paired with a
/// uint value. Max = 10 equals the count of keys before it (0 through 9), so it works as a loop or
/// range bound rather than as a settable parameter.
/// </summary>
public enum BarcodeSessionParameter : int
{
    Workdepth = 0,
    MinHeight = 1,
    MaxHeight = 2,
    MinLength = 3,
    MaxLength = 4,
    RecognitionMode = 5,
    TimeoutMilliseconds = 6,
    Code128ControlCode = 7,
    AutomaticEncodingDetectionUtf8 = 8,
    AutomaticEncodingDetectionSJIS = 9,
    Max = 10
}
/// <summary>
/// Values are sparse and not in numeric order. There are gaps at 3, 4, 11, 19–21, 24–30 and 34–99,
/// and Pdf417 = 17 is declared after Ucc128 = 23. Walking a numeric range or casting an arbitrary
/// int therefore yields undefined members.
/// </summary>
public enum BarcodeType : int
{
    None = 0,
    Ean13 = 1,
    Ean8 = 2,
    Msi = 5,
    MsiPharma = 6,
    UpcA = 7,
    UpcE = 8,
    Codabar = 9,
    Interleaved2Of5 = 10,
    Code39 = 12,
    Code39Extended = 13,
    Code39Hibc = 14,
    Code93 = 15,
    Code128 = 16,
    Postnet = 18,
    Patchcode = 22,
    Ucc128 = 23,
    Pdf417 = 17,
    QrCode = 31,
    DataMatrix = 32,
    Aztec = 33,
    Custom = 100
}
public enum BinarizationType : int
{
    FixedThreshold = 0,
    AutomaticThreshold = 1,
    Adaptive = 2
}
public enum BlankImageDetectionMode : int
{
    Fast = 0,
    Advanced = 1
}
public enum BlankImageDetectionSensitivity : int
{
    StronglyFavorBlank = 0,
    FavorBlank = 1,
    Balanced = 2,
    FavorNotBlank = 3,
    StronglyFavorNotBlank = 4
}
public enum BookmarkDisplayMode : int
{
    Page = 0,
    PageWidth = 1,
    PageHeight = 2,
    Content = 3,
    ContentWidth = 4,
    ContentHeight = 5,
    Rectangle = 6,
    Zoom = 7
}
public enum BookmarksMode : int
{
    Disabled = 0,
    Enabled = 1
}
public enum CharacterEncoding : int
{
    Utf8 = 0,
    Utf16 = 1
}
/// <summary>
/// Pairs a raw native pointer with an integer class-type tag. It carries no layout attribute,
/// unlike the marshalled structs further down.
/// </summary>
internal struct ClassPointer
{
    public IntPtr ptr;
    public int evClassType;
}
public enum ColorMode : int
{
    Unknown = 0,
    BlackAndWhite = 1,
    Greyscale = 2,
    Color = 3
}
/// <summary>
/// Runs 1–9, so a zero-initialised CompressionLevel is not a valid member, whereas
/// CompressionQuality just below runs 0–8.
/// </summary>
public enum CompressionLevel : int
{
    MaximumPerformance = 1,
    VeryHighPerformance = 2,
    HighPerformance = 3,
    FavorPerformance = 4,
    Medium = 5,
    FavorCompression = 6,
    HighCompression = 7,
    VeryHighCompression = 8,
    MaximumCompression = 9
}
public enum CompressionQuality : int
{
    MinimalSize = 0,
    VerySmallSize = 1,
    SmallSize = 2,
    FavorSizeOverQuality = 3,
    Medium = 4,
    FavorQualityOverSize = 5,
    HighQuality = 6,
    VeryHighQuality = 7,
    MaximalQuality = 8
}
public static class Constants
{
    public const int IDRS_MAX_PATH = 260;
}
public enum DespeckleType : int
{
    Black = 0,
    White = 1,
    All = 2
}
public enum DimensionAdjust : int
{
    None = 0,
    Crop = 1
}
public enum EditPermission : int
{
    None = 0,
    OrganizePages = 1,
    FillAndSign = 2,
    FillAndSignAndComment = 3,
    AllViewerOptions = 4
}
public enum EncryptionAlgorithm : int
{
    None = 0,
    Auto = 1,
    Rc4 = 2,
    Aes128 = 3
}
/// <summary>
/// None is -1 so that 0 can stay a real extension. As a result default(Extension) is OcrHebrew, not
/// None, and an uninitialised field must be set explicitly to mean "no extension".
/// </summary>
public enum Extension : int
{
    None = -1,
    OcrHebrew = 0,
    OcrHandwritten = 1,
    OcrArabic = 2,
    OcrAsianExtra = 3,
    OcrJapaneseAdvanced = 4,
    Barcode2D = 5,
    BarcodeAdvanced = 6,
    PreproCameraImage = 7,
    DocumentOutputHyperCompression = 8,
    ImageFormatsPdfInput = 9
}
public enum FileStreamMode : int
{
    Read = 0,
    Write = 1,
    Append = 2,
    ReadWrite = 3
}
public enum FontFamilyType : int
{
    SansSerif = 1,
    Serif = 2,
    Monotype = 3
}
public enum FontInfoComputation : int
{
    None = 0,
    Standard = 1,
    Office = 2,
    Custom = 3
}
public enum FormActionType : int
{
    JavaScript = 0
}
public enum FormFieldBorderStyle : int
{
    Inherit = 0,
    None = 1,
    Solid = 2,
    Dashed = 3,
    Beveled = 4,
    Inset = 5,
    Underline = 6
}
public enum FormFieldEventType : int
{
    OnKeyStroke = 0,
    OnBeforeFormat = 1,
    OnValidate = 2,
    OnCalculate = 3,
    OnMouseEnter = 4,
    OnMouseLeave = 5,
    OnMouseDown = 6,
    OnMouseUp = 7,
    OnFocus = 8,
    OnBlur = 9,
    OnPageOpen = 10,
    OnPageClose = 11,
    OnPageVisible = 12,
    OnPageHide = 13
}
public enum FormFieldTextAlignment : int
{
    Inherit = 0,
    Center = 1,
    Left = 2,
    Right = 3
}
public enum FormFieldType : int
{
    Text = 0,
    CombedText = 1,
    Password = 2,
    Checkbox = 3,
    RadioButtonItem = 4,
    RadioButton = 5,
    Group = 6,
    Dropdown = 7,
    ListBox = 8
}
public enum GraphicShapeType : int
{
    Line
}
public enum HorizontalAlignment : int
{
    Left = 1,
    Right = 2,
    Justify = 3,
    Center = 4,
    Char = 5
}
public enum Hyperlink : int
{
    None = 0,
    Email = 1,
    Url = 2
}
/// <summary>
/// The interface treats a barcode session as an opaque object. CreateSession returns one, and the
/// Session* setters, ProcessImage and CloseSession each take one as their first argument.
/// ProcessImage receives the result array from the caller and returns only an IDRS_ERROR status.
/// </summary>
public interface IBarcodeEngine
{
    BarcodeEngineIdentifier GetBarcodeEngineUniqueIdentifier();
    CIDRSObjArray<BarcodeCapability> GetSupportedCapabilities();
    CIDRSObjArray<BarcodeType> GetSupportedBarcodeTypes();
    /// <summary>
    /// Returns object rather than a typed handle, so each engine implementation chooses its own
    /// session representation.
    /// </summary>
    object CreateSession();
    void CloseSession(object hBarcodeSession);
    IDRS_ERROR SessionEnableBarcodeType(object hBarcodeHandle, BarcodeType evBarcodeType, bool bEnable);
    IDRS_ERROR SessionSetBarcodeProperties(object hBarcodeHandle, BarcodeType evBarcodeType, CBarcodeAdvancedParameters stAdvancedParameters);
    IDRS_ERROR SessionSetParameters(object hBarcodeHandle, BarcodeSessionParameter evParameter, uint uiValue);
    IDRS_ERROR ProcessImage(object hBarcodeEngineHandle, CImage argInputImage, CBarcodeContext argBarcodeContext, CIDRSObjArray<CBarcode> argBarcodeResults);
}
/// <summary>
/// Receives the result array together with the identifier of the engine that produced it, so one
/// postprocessor can treat results differently per source engine.
/// </summary>
public interface IBarcodeEnginePostprocess
{
    IDRS_ERROR Postprocess(CIDRSObjArray<CBarcode> argResults, BarcodeEngineIdentifier uiSourceEngine);
}
public interface IBarcodeEnginePreprocess
{
    IDRS_ERROR Preprocess(CImage argImage);
}
/// <summary>
/// Every loading member takes a Stream. CanLoadFile and GetPageCount probe the input, and LoadImage
/// fills the supplied CImage with the page at uiImageIndex. SaveImage writes to a stream and
/// reports success as a bool.
/// </summary>
public interface IBaseImagePlugin
{
    bool SaveImage(CImage argImage, System.IO.Stream argStream, CImageSaveOptions argSaveOptions);
    bool CanLoadFile(System.IO.Stream argInputStream);
    uint GetPageCount(System.IO.Stream argInputStream, CImageLoadOptions argLoadOptions);
    bool LoadImage(CImage argImage, System.IO.Stream argInputStream, uint uiImageIndex, CImageLoadOptions argLoadOptions);
    CImagePluginCapabilities GetCapabilities();
}
/// <summary>
/// Called with one pixel's red, green and blue bytes. The bool it returns is the per-pixel
/// decision.
/// </summary>
public interface IBinarizeCallback
{
    bool RemovePixel(byte ucRed, byte ucGreen, byte ucBlue);
}
/// <summary>
/// Receives a blob's height, width and pixel count. Comparing the count with height × width (for
/// example 12 pixels in a 4 × 5 box, 60%) gives the blob's fill ratio.
/// </summary>
public interface IDespeckleCallback
{
    bool RemoveBlobTest(uint uiBlobHeight, uint uiBlobWidth, uint uiBlobPixelsCount);
}
/// <summary>
/// Receives the document size both without and with the current page, plus the page count. An
/// implementation can therefore judge the effect of adding the page before deciding.
/// </summary>
public interface IDocumentSeparationCallback
{
    bool SeparateDocument(ulong uiDocumentSizeWithoutCurrentPage, ulong uiDocumentSizeWithCurrentPage, uint uiPageCount);
}
public interface IFontDataProviderCallback
{
    bool GetFontData(string strFontPostScriptName, string strFontFamilyName, bool bBold, bool bItalic, System.IO.Stream argOutputStream);
}
/// <summary>
/// pvLine is a raw destination pointer, ui32Line selects the line and ui32Bytes gives the byte
/// count. CStdLineReader implements it.
/// </summary>
public interface ILineReader
{
    void GetLine(IntPtr pvLine, uint ui32Line, uint ui32Bytes);
}
public interface ILogger
{
    void OnReceivedMessage(SeverityLevel evMessageSeverityLevel, string strMessage);
}
public interface IPageCollection
{
    /// <summary>
    /// The new modifier hides object.GetType. A call through an IPageCollection reference returns
    /// PageCollectionType, while a call through an object reference still returns System.Type.
    /// </summary>
    new PageCollectionType GetType();
    CPage GetAt(uint uiPageIndex);
    void SetAt(uint uiPageIndex, CPage argPage);
    void AddTail(CPage argPage);
    void SetPageProcessed(uint uiPageIndex, bool bValue);
    bool GetPageProcessed(uint uiPageIndex);
}
/// <summary>
/// GetAbortFlag sits beside the progress notification, so implementations report progress and
/// answer the abort query through the same object.
/// </summary>
public interface IProgressDocumentWriting
{
    void BeginPageProcess(uint uiPageIndex);
    bool GetAbortFlag();
}
public interface IProgressPageProcessing
{
    void OnPercentageUpdate(uint uiPercent);
    bool GetAbortFlag();
}
public interface IStreamFactory
{
    System.IO.Stream CreateStream();
    void CloseStream(System.IO.Stream pStream);
}
public enum ImageFormat : int
{
    Bmp = 0,
    Tiff = 1,
    Png = 2,
    Jpeg = 3,
    Jpeg2000 = 4,
    Pdf = 5,
    Pnm = 6,
    Gif = 7
}
public enum ImageSource : int
{
    Unknown = 0,
    Scanner = 1,
    Camera = 2
}
public enum Language : int
{
    English = 0,
    French = 1,
    German = 2,
    Spanish = 3,
    Italian = 4,
    Portuguese = 5,
    Dutch = 6,
    Swedish = 7,
    Polish = 8,
    Russian = 9
}
public enum LicenseType : int
{
    Software = 0,
    Hardware = 1
}
public enum ListStyle : int
{
    None = 0,
    Bullet = 1,
    Decimal = 2,
    LowerAlpha = 3,
    UpperAlpha = 4,
    LowerRoman = 5,
    UpperRoman = 6
}
public enum ListType : int
{
    Unordered = 0,
    Ordered = 1
}
public enum Module : int
{
    Ocr = 0,
    Barcode = 1,
    Prepro = 2,
    DocumentOutput = 3,
    ImageFormats = 4
}
public enum OutputFormat : int
{
    Pdf = 0,
    Text = 1,
    Rtf = 2,
    Docx = 3,
    Xlsx = 4,
    Xml = 5,
    Odt = 6,
    Pptx = 7,
    Epub = 8,
    Html = 9
}
public enum PageCollectionType : int
{
    Default = 0,
    Custom = 1
}
public enum PageDisplay : int
{
    SinglePage = 0,
    OneColumn = 1,
    TwoColumnLeft = 2,
    TwoColumnRight = 3
}
public enum PageLayout : int
{
    RetainLayout = 0,
    RetainFormatting = 1,
    Flowing = 2
}
public enum PageOrientation : int
{
    Portrait = 0,
    Landscape = 1,
    UpsideDown = 2,
    Seascape = 3
}
public enum PageSize : int
{
    A3 = 0,
    A4 = 1,
    A5 = 2,
    Letter = 3,
    Legal = 4
}
public enum PageZoneGraphicSource : int
{
    Image = 0,
    ExternalImage = 1
}
public enum PaperOrientation : int
{
    Portrait = 0,
    Landscape = 1
}
public enum ParagraphType : int
{
    Normal = 0,
    Title = 1,
    Heading = 2,
    Header = 3,
    Footer = 4,
    Caption = 5
}
public enum PdfCustomMetadataResourceType : int
{
    Container = 0,
    PropertyList = 1
}
public enum PdfInputBlackAndWhiteDetection : int
{
    Disabled = 0,
    Enabled = 1
}
/// <summary>
/// Values are ordinal positions, not version numbers. Pdf17 is 3, and the PDF/A variants follow at
/// 4–6.
/// </summary>
public enum PdfVersion : int
{
    Pdf14 = 0,
    Pdf15 = 1,
    Pdf16 = 2,
    Pdf17 = 3,
    PdfA1b = 4,
    PdfA2b = 5,
    PdfA3b = 6
}
public enum PngTransparencyMode : int
{
    None = 0,
    WhiteTransparent = 1,
    BlackTransparent = 2
}
public enum PrintPermission : int
{
    None = 0,
    LowResolution = 1,
    HighResolution = 2
}
public enum RecognitionType : int
{
    Page = 0,
    Zonal = 1
}
public enum SeekPosition : int
{
    Begin = 0,
    Current = 1,
    End = 2
}
public enum SerializationFormat : int
{
    Version19 = 0
}
/// <summary>
/// Values rise with severity, so a threshold filter can compare numerically, for example level
/// &gt;= SeverityLevel.Warning.
/// </summary>
public enum SeverityLevel : int
{
    Debug = 0,
    Info = 1,
    Warning = 2,
    Error = 3,
    Critical = 4
}
public enum SkewDetection : int
{
    Disabled = 0,
    Enabled = 1
}
public enum SlideSize : int
{
    Standard = 0,
    Widescreen = 1
}
public enum SpreadsheetLayout : int
{
    OneSheetPerPage = 0,
    OneSheetPerTable = 1,
    SingleSheet = 2
}
public enum TableDetectionMode : int
{
    Disabled = 0,
    Enabled = 1
}
public enum TabulationLeader : int
{
    None = 0,
    Dots = 1,
    Dashes = 2,
    Underline = 3
}
public enum TextDetectionSensivity : int
{
    Low = 0,
    Medium = 1,
    High = 2
}
public enum TextDirection : int
{
    LeftToRight = 0,
    RightToLeft = 1,
    TopToBottom = 2
}
public enum TextType : int
{
    Printed = 0,
    Handwritten = 1
}
public enum ThreadingMode : int
{
    SingleThreaded = 0,
    MultiThreaded = 1
}
public enum TiffCompression : int
{
    None = 0,
    Lzw = 1,
    Packbits = 2,
    Group4 = 3,
    Jpeg = 4,
    Deflate = 5
}
public enum VerticalAlignment : int
{
    Top = 0,
    Center = 1,
    Bottom = 2
}
public enum Workdepth : int
{
    Fast = 0,
    Balanced = 1,
    Accurate = 2
}
public enum XmlSchema : int
{
    Idrs = 0,
    Alto = 1
}
public enum ZoneType : int
{
    Text = 0,
    Graphic = 1,
    Table = 2
}
/// <summary>
/// Sequential layout keeps the fields in the order the native record expects. SourceFile is a raw
/// IntPtr, so reading it as text requires an explicit marshalling call.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal struct idrs_exception
{
    public uint ErrorCode;
    public IntPtr SourceFile;
}
/// <summary>
/// Sequential layout of four ints in left, top, right, bottom order. The constructor copies a
/// CIDRSRect field by field so the struct can be passed to native code by value.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal struct IDRS_RECT
{
    public int iLeft;
    public int iTop;
    public int iRight;
    public int iBottom;
    public IDRS_RECT(CIDRSRect argRect)
    {
        iLeft = argRect.Left;
        iTop = argRect.Top;
        iRight = argRect.Right;
        iBottom = argRect.Bottom;
    }
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal struct IDRS_POINT
{
    public int iX;
    public int iY;
    public IDRS_POINT(CIDRSPoint argPoint)
    {
        iX = argPoint.X;
        iY = argPoint.Y;
    }
}
/// <summary>
/// Three bytes in red, green, blue order. The constructor copies the R, G and B properties of a
/// CIDRSColor.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal struct IDRS_COLOR
{
    public byte ucRed;
    public byte ucGreen;
    public byte ucBlue;
    public IDRS_COLOR(CIDRSColor argColor)
    {
        ucRed = argColor.R;
        ucGreen = argColor.G;
        ucBlue = argColor.B;
    }
}
/// <summary>
/// Same field layout as IDRS_COLOR but without the conversion constructor.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal struct IDRS_COLOR2
{
    public byte ucRed;
    public byte ucGreen;
    public byte ucBlue;
}
/// <summary>
/// Wraps a single IntPtr in a sequential-layout struct so a pointer can be marshalled where a
/// struct is expected.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal struct Pointer
{
    public IntPtr ptr;
}
/// <summary>
/// Backed by uint rather than int. IDRS_OK = 0 is success, and each non-zero value names a distinct
/// failure.
/// </summary>
public enum IDRS_ERROR : uint
{
    IDRS_OK = 0,
    IDRS_ERROR_FAILURE = 1,
    IDRS_ERROR_INVALID_ARGS = 2,
    IDRS_ERROR_NULL_OBJECT = 3,
    IDRS_ERROR_LICENSE = 4,
    IDRS_ERROR_FILE_OPEN = 5,
    IDRS_ERROR_INVALID_FORMAT = 6,
    IDRS_ERROR_NOT_SUPPORTED = 7,
    IDRS_ERROR_ABORTED = 8,
    IDRS_ERROR_INVALID_PASSWORD = 9,
    IDRS_ERROR_OUT_OF_RANGE = 10
}
/// <summary>
/// This constant and the two declarations below each define success as zero, the same value as
/// IDRS_ERROR.IDRS_OK. A check against any of them is a test for zero.
/// </summary>
public static class IDRS_ERRORCODES
{
    public const uint IDRS_ERRORCODES_NO_ERROR = 0;
}
public static class idrs_error_code
{
    public const uint IDRS_SUCCESS = 0;
}
public enum idrs_errorCodes : int
{
    IDRS_SUCCESS = 0
}
}
