using System;

namespace IDRSNET
{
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
public interface IBarcodeEngine
{
    BarcodeEngineIdentifier GetBarcodeEngineUniqueIdentifier();
    CIDRSObjArray<BarcodeCapability> GetSupportedCapabilities();
    CIDRSObjArray<BarcodeType> GetSupportedBarcodeTypes();
    object CreateSession();
    void CloseSession(object hBarcodeSession);
    IDRS_ERROR SessionEnableBarcodeType(object hBarcodeHandle, BarcodeType evBarcodeType, bool bEnable);
    IDRS_ERROR SessionSetBarcodeProperties(object hBarcodeHandle, BarcodeType evBarcodeType, CBarcodeAdvancedParameters stAdvancedParameters);
    IDRS_ERROR SessionSetParameters(object hBarcodeHandle, BarcodeSessionParameter evParameter, uint uiValue);
    IDRS_ERROR ProcessImage(object hBarcodeEngineHandle, CImage argInputImage, CBarcodeContext argBarcodeContext, CIDRSObjArray<CBarcode> argBarcodeResults);
}
public interface IBarcodeEnginePostprocess
{
    IDRS_ERROR Postprocess(CIDRSObjArray<CBarcode> argResults, BarcodeEngineIdentifier uiSourceEngine);
}
public interface IBarcodeEnginePreprocess
{
    IDRS_ERROR Preprocess(CImage argImage);
}
public interface IBaseImagePlugin
{
    bool SaveImage(CImage argImage, System.IO.Stream argStream, CImageSaveOptions argSaveOptions);
    bool CanLoadFile(System.IO.Stream argInputStream);
    uint GetPageCount(System.IO.Stream argInputStream, CImageLoadOptions argLoadOptions);
    bool LoadImage(CImage argImage, System.IO.Stream argInputStream, uint uiImageIndex, CImageLoadOptions argLoadOptions);
    CImagePluginCapabilities GetCapabilities();
}
public interface IBinarizeCallback
{
    bool RemovePixel(byte ucRed, byte ucGreen, byte ucBlue);
}
}
