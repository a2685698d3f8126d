/*
 * Exposes native engine objects as managed classes, each holding a private WG-prefixed instance
 * that owns the native handle and receives every method and property call. Public constructors
 * create the native object through the instance's Create method. Classes derived from
 * COutputParams or CImageOperation also hand the returned pointer to their base, while internal
 * constructors adopt an existing pointer instead. Dispose and the finalizer both destroy the
 * native object, guarded by m_disposedValue so it happens once. Forwarding calls end with
 * GC.KeepAlive so the wrapper stays reachable until the native call returns. CSkewInfo is a plain
 * managed value pair with a struct twin and holds no native resource.
 */
using System;

namespace IDRSNET
{
/// <summary>
/// Applies rotation and orientation correction to images and pages. The native handle lives in
/// m_wgInstance, and the same pointer is also registered with the CImageOperation base.
/// </summary>
public class CRotate : CImageOperation, IDisposable
{
  private WGRotate m_wgInstance;
  private bool m_disposedValue;

/// <summary>
/// Adopts an existing native pointer. The base receives false while isFromCreate goes only to the
/// wrapper, so the two layers are told differently whether this object created the handle.
/// </summary>
internal CRotate(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
{
    this.m_wgInstance = new WGRotate(ptr, isFromCreate);
}


/// <summary>
/// Create builds the native object from the engine instance and returns its pointer.
/// base.SetPointer is called directly, bypassing this class's override, so only the base layer is
/// updated here.
/// </summary>
public CRotate(CIDRS argIDRS)
{
    try
    {
        this.m_wgInstance = new WGRotate();
        var am = m_wgInstance.Create(argIDRS);
        base.SetPointer(am);
    }
    finally
    {
        // The finally block keeps argIDRS and this reachable until Create has returned, even if it
        // throws. Without it the collector could finalize either object, and the finalizer would
        // call Destroy, while native code is still using it.
        GC.KeepAlive(argIDRS);
        GC.KeepAlive(this);
    }
}


/// <summary>
/// Creates no native object. SetPointer is the path for attaching one afterwards.
/// </summary>
internal CRotate()
{
    this.m_wgInstance = new WGRotate();
}

/// <summary>
/// Runs only when Dispose was never called, because Dispose suppresses finalization. The flag
/// prevents a second Destroy.
/// </summary>
~CRotate()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        m_disposedValue = true;
        
    }
}

/// <summary>
/// Destroys the native object once and then nulls m_wgInstance. Any later member call that touches
/// the wrapper throws NullReferenceException. A second Dispose is harmless.
/// </summary>
public override void Dispose()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        this.m_disposedValue = true;
    }
    GC.SuppressFinalize(this);
}
/// <summary>
/// Reads the pointer from the wrapper, not the base, so it reflects the last SetPointer or Create.
/// </summary>
internal override IntPtr GetPointer()
{
    return m_wgInstance.GetPointer();
}

/// <summary>
/// Updates the wrapper first and then the base, so both layers hold the same handle afterwards.
/// </summary>
internal override void SetPointer(IntPtr ptr)
{
    this.m_wgInstance.SetPointer(ptr);
    base.SetPointer(ptr);
}

public void Rotate( 
    CImage argImage, 
    double dAngle)

{
    try
    {
        this.m_wgInstance.Rotate( 
            argImage, 
            dAngle);
    }
    finally
    {
        GC.KeepAlive(argImage);
        GC.KeepAlive(dAngle);
        GC.KeepAlive(this);
    }
    
}

/// <summary>
/// Same as the two-argument overload, with a background colour passed through to the wrapper.
/// </summary>
public void Rotate( 
    CImage argImage, 
    double dAngle, 
    CIDRSColor stBackgroundColor)

{
    try
    {
        this.m_wgInstance.Rotate( 
            argImage, 
            dAngle, 
            stBackgroundColor);
    }
    finally
    {
        GC.KeepAlive(argImage);
        GC.KeepAlive(dAngle);
        GC.KeepAlive(stBackgroundColor);
        GC.KeepAlive(this);
    }
    
}

/// <summary>
/// The CPage overload takes the same angle as the image overloads but acts on a page object.
/// </summary>
public void Rotate( 
    CPage argPage, 
    double dAngle)

{
    try
    {
        this.m_wgInstance.Rotate( 
            argPage, 
            dAngle);
    }
    finally
    {
        GC.KeepAlive(argPage);
        GC.KeepAlive(dAngle);
        GC.KeepAlive(this);
    }
    
}

/// <summary>
/// The orientation value states the page's current PageOrientation (Portrait, Landscape, UpsideDown
/// or Seascape). It is forwarded unchanged, and so is the page variant below.
/// </summary>
public void CorrectOrientation( 
    CImage argImage, 
    PageOrientation evPageOrientation)

{
    try
    {
        this.m_wgInstance.CorrectOrientation( 
            argImage, 
            evPageOrientation);
    }
    finally
    {
        GC.KeepAlive(argImage);
        GC.KeepAlive(evPageOrientation);
        GC.KeepAlive(this);
    }
    
}

public void CorrectOrientation( 
    CPage argPage, 
    PageOrientation evPageOrientation)

{
    try
    {
        this.m_wgInstance.CorrectOrientation( 
            argPage, 
            evPageOrientation);
    }
    finally
    {
        GC.KeepAlive(argPage);
        GC.KeepAlive(evPageOrientation);
        GC.KeepAlive(this);
    }
    
}
}
/// <summary>
/// RTF output settings. The page layout is fixed at construction and exposed read-only, while
/// page-size and JPEG options stay settable.
/// </summary>
public class CRtfOutputParams : COutputParams, IDisposable
{
  private WGRtfOutputParams m_wgInstance;
  private bool m_disposedValue;

internal CRtfOutputParams(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
{
    this.m_wgInstance = new WGRtfOutputParams(ptr, isFromCreate);
}


/// <summary>
/// The PageLayout chosen here is the only way to set it, because the property below has no setter.
/// </summary>
public CRtfOutputParams( 
    PageLayout evPageLayout)
{
    try
    {
        this.m_wgInstance = new WGRtfOutputParams();
        var am = m_wgInstance.Create(evPageLayout);
        base.SetPointer(am);
    }
    finally
    {
        GC.KeepAlive(evPageLayout);
        GC.KeepAlive(this);
    }
}


internal CRtfOutputParams()
{
    this.m_wgInstance = new WGRtfOutputParams();
}

~CRtfOutputParams()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        m_disposedValue = true;
        
    }
}

public override void Dispose()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        this.m_disposedValue = true;
    }
    GC.SuppressFinalize(this);
}
internal override IntPtr GetPointer()
{
    return m_wgInstance.GetPointer();
}

internal override void SetPointer(IntPtr ptr)
{
    this.m_wgInstance.SetPointer(ptr);
    base.SetPointer(ptr);
}

public PageLayout PageLayout
{
    get
    {
        try
        {
            return this.m_wgInstance.GetPageLayout();        
        }
        finally
        {
            GC.KeepAlive(this);
        }
    }
}
public CPageSizeOptions PageSizeOptions
{
    get
    {
        try
        {
            return this.m_wgInstance.GetPageSizeOptions();
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
    set
    {
        try
        {
            this.m_wgInstance.SetPageSizeOptions(value);
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
}
public CJpegCompressionOptions JpegCompressionOptions
{
    get
    {
        try
        {
            return this.m_wgInstance.GetJpegCompressionOptions();
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
    set
    {
        try
        {
            this.m_wgInstance.SetJpegCompressionOptions(value);
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
}
}
/// <summary>
/// Loads and saves pages and page contents in a serialized format, to either a file name or a
/// stream. It has no base class, so the native pointer is held only by the wrapper, and the value
/// Create returns is not stored here.
/// </summary>
public class CSerialization : IDisposable
{
  private WGSerialization m_wgInstance;
  private bool m_disposedValue;

internal CSerialization(IntPtr ptr, bool isFromCreate = false)
{
    this.m_wgInstance = new WGSerialization(ptr, isFromCreate);
}


/// <summary>
/// evSerializationVersion defaults to Version19, currently the only SerializationFormat member.
/// </summary>
public CSerialization( 
    CIDRS argIdrs, 
    SerializationFormat evSerializationVersion = SerializationFormat.Version19)
{
    try
    {
        this.m_wgInstance = new WGSerialization();
        this.m_wgInstance.Create(argIdrs, evSerializationVersion);
    }
    finally
    {
        GC.KeepAlive(argIdrs);
        GC.KeepAlive(evSerializationVersion);
        GC.KeepAlive(this);
    }
}


internal CSerialization()
{
    this.m_wgInstance = new WGSerialization();
}

~CSerialization()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        m_disposedValue = true;
        
    }
}

public virtual void Dispose()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        this.m_disposedValue = true;
    }
    GC.SuppressFinalize(this);
}
internal virtual IntPtr GetPointer()
{
    return m_wgInstance.GetPointer();
}

internal virtual void SetPointer(IntPtr ptr)
{
    this.m_wgInstance.SetPointer(ptr);
}

/// <summary>
/// Returns a new CPage produced by the wrapper from the named file. The stream overload below does
/// the same from an open stream.
/// </summary>
public CPage LoadPage(string strFileName)
    
{
    try
    {
        return this.m_wgInstance.LoadPage(strFileName);
    }
    finally
    {
        GC.KeepAlive(strFileName);
        GC.KeepAlive(this);
    }
    
}

public CPage LoadPage(System.IO.Stream argStream)
    
{
    try
    {
        return this.m_wgInstance.LoadPage(argStream);
    }
    finally
    {
        GC.KeepAlive(argStream);
        GC.KeepAlive(this);
    }
    
}

/// <summary>
/// The file and stream overloads of SavePage and SavePageContent mirror the Load methods, so any
/// object saved one way can be read back with the matching loader.
/// </summary>
public void SavePage( 
    CPage argPage, 
    string strFileName)

{
    try
    {
        this.m_wgInstance.SavePage( 
            argPage, 
            strFileName);
    }
    finally
    {
        GC.KeepAlive(argPage);
        GC.KeepAlive(strFileName);
        GC.KeepAlive(this);
    }
    
}

public void SavePage( 
    CPage argPage, 
    System.IO.Stream argStream)

{
    try
    {
        this.m_wgInstance.SavePage( 
            argPage, 
            argStream);
    }
    finally
    {
        GC.KeepAlive(argPage);
        GC.KeepAlive(argStream);
        GC.KeepAlive(this);
    }
    
}

public CPageContent LoadPageContent(string strFileName)
    
{
    try
    {
        return this.m_wgInstance.LoadPageContent(strFileName);
    }
    finally
    {
        GC.KeepAlive(strFileName);
        GC.KeepAlive(this);
    }
    
}

public CPageContent LoadPageContent(System.IO.Stream argStream)
    
{
    try
    {
        return this.m_wgInstance.LoadPageContent(argStream);
    }
    finally
    {
        GC.KeepAlive(argStream);
        GC.KeepAlive(this);
    }
    
}

public void SavePageContent( 
    CPageContent argPageContent, 
    string strFileName)

{
    try
    {
        this.m_wgInstance.SavePageContent( 
            argPageContent, 
            strFileName);
    }
    finally
    {
        GC.KeepAlive(argPageContent);
        GC.KeepAlive(strFileName);
        GC.KeepAlive(this);
    }
    
}

public void SavePageContent( 
    CPageContent argPageContent, 
    System.IO.Stream argStream)

{
    try
    {
        this.m_wgInstance.SavePageContent( 
            argPageContent, 
            argStream);
    }
    finally
    {
        GC.KeepAlive(argPageContent);
        GC.KeepAlive(argStream);
        GC.KeepAlive(this);
    }
    
}
/// <summary>
/// Unlike the output-parameter classes, the format here can be changed after construction.
/// </summary>
public SerializationFormat Format
{
    get
    {
        try
        {
            return this.m_wgInstance.GetFormat();        
        }
        finally
        {
            GC.KeepAlive(this);
        }
    }
    set
    {
        try
        {
            this.m_wgInstance.SetFormat(value);
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
}
}
/// <summary>
/// Holds a signature area rectangle and a list of page zones. The public constructor takes no
/// arguments and creates the native object immediately.
/// </summary>
public class CSignatureContent : IDisposable
{
  private WGSignatureContent m_wgInstance;
  private bool m_disposedValue;

internal CSignatureContent(IntPtr ptr, bool isFromCreate = false)
{
    this.m_wgInstance = new WGSignatureContent(ptr, isFromCreate);
}


public CSignatureContent()
{
    try
    {
        this.m_wgInstance = new WGSignatureContent();
        this.m_wgInstance.Create();
    }
    finally
    {
        GC.KeepAlive(this);
    }
}

~CSignatureContent()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        m_disposedValue = true;
        
    }
}

public virtual void Dispose()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        this.m_disposedValue = true;
    }
    GC.SuppressFinalize(this);
}
internal virtual IntPtr GetPointer()
{
    return m_wgInstance.GetPointer();
}

internal virtual void SetPointer(IntPtr ptr)
{
    this.m_wgInstance.SetPointer(ptr);
}
public CIDRSRect SignatureArea
{
    get
    {
        try
        {
            return this.m_wgInstance.GetSignatureArea();        
        }
        finally
        {
            GC.KeepAlive(this);
        }
    }
    set
    {
        try
        {
            this.m_wgInstance.SetSignatureArea(value);
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
}
/// <summary>
/// Returns and accepts a CIDRSObjArray of CPageZone. Whether the array is shared with or copied
/// from the native side depends on the wrapper.
/// </summary>
public CIDRSObjArray<CPageZone> Zones
{
    get
    {
        try
        {
            return this.m_wgInstance.GetZones();        
        }
        finally
        {
            GC.KeepAlive(this);
        }
    }
    set
    {
        try
        {
            this.m_wgInstance.SetZones(value);
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
}
}
/// <summary>
/// Plain value twin of CSkewInfo. The constructor copies X and Y from an instance of that class.
/// </summary>
internal struct SkewInfo
{
  public int X;
  public int Y;
public SkewInfo (CSkewInfo _class)
{
    X = _class.X;
    Y = _class.Y;
}
}
/// <summary>
/// Managed-only holder for two integers, converted to and from SkewInfo. It owns no native handle.
/// </summary>
public class CSkewInfo
{
public CSkewInfo()
{
}

~CSkewInfo()
{
}

internal CSkewInfo(SkewInfo _struct)
{
    Update(_struct);
}
/// <summary>
/// Overwrites both coordinates from the struct. The internal constructor reuses it, so construction
/// and later refresh follow the same copy path.
/// </summary>
internal void Update(SkewInfo _struct)
{
    X = _struct.X;
    Y = _struct.Y;
}
/// <summary>
/// Copies the current properties into a new struct. For example, X = 3 and Y = -2 produce SkewInfo
/// { X = 3, Y = -2 }.
/// </summary>
internal SkewInfo ToStruct()
{
    return new SkewInfo()
        { 
            X = X,
            Y = Y,
        };
}
  

    public int X { get; set; }
    public int Y { get; set; }}
/// <summary>
/// Line reader over a caller-supplied pixel buffer, described by a raw pointer, a line count and
/// the byte width of one line. It implements ILineReader by forwarding GetLine.
/// </summary>
public class CStdLineReader : ILineReader, IDisposable
{
  private WGStdLineReader m_wgInstance;
  private bool m_disposedValue;

internal CStdLineReader(IntPtr ptr, bool isFromCreate = false)
{
    this.m_wgInstance = new WGStdLineReader(ptr, isFromCreate);
}


/// <summary>
/// pvPixels is a bare IntPtr, so neither this object nor GC.KeepAlive keeps the buffer it points to
/// alive or pinned. The caller must keep that memory valid for as long as the reader is used.
/// </summary>
public CStdLineReader( 
    IntPtr pvPixels, 
    uint ui32LineCount, 
    uint ui32ByteWidth)
{
    try
    {
        this.m_wgInstance = new WGStdLineReader();
        this.m_wgInstance.Create( 
            pvPixels, 
            ui32LineCount, 
            ui32ByteWidth);
    }
    finally
    {
        GC.KeepAlive(pvPixels);
        GC.KeepAlive(ui32LineCount);
        GC.KeepAlive(ui32ByteWidth);
        GC.KeepAlive(this);
    }
}


internal CStdLineReader()
{
    this.m_wgInstance = new WGStdLineReader();
}

~CStdLineReader()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        m_disposedValue = true;
        
    }
}

public virtual void Dispose()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        this.m_disposedValue = true;
    }
    GC.SuppressFinalize(this);
}
/// <summary>
/// Not virtual here, unlike the other wrappers with no base class.
/// </summary>
internal IntPtr GetPointer()
{
    return m_wgInstance.GetPointer();
}

internal void SetPointer(IntPtr ptr)
{
    this.m_wgInstance.SetPointer(ptr);
}

/// <summary>
/// Forwards the destination pointer, line index and byte count unchanged. The destination must hold
/// at least ui32Bytes bytes.
/// </summary>
public void GetLine( 
    IntPtr pvLine, 
    uint ui32Line, 
    uint ui32Bytes)

{
    try
    {
        this.m_wgInstance.GetLine( 
            pvLine, 
            ui32Line, 
            ui32Bytes);
    }
    finally
    {
        GC.KeepAlive(pvLine);
        GC.KeepAlive(ui32Line);
        GC.KeepAlive(ui32Bytes);
        GC.KeepAlive(this);
    }
    
}
}
/// <summary>
/// Plain-text output settings. The character encoding (Utf8 or Utf16) is fixed at construction and
/// readable only.
/// </summary>
public class CTextOutputParams : COutputParams, IDisposable
{
  private WGTextOutputParams m_wgInstance;
  private bool m_disposedValue;

internal CTextOutputParams(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
{
    this.m_wgInstance = new WGTextOutputParams(ptr, isFromCreate);
}


public CTextOutputParams( 
    CharacterEncoding evCharacterEncoding)
{
    try
    {
        this.m_wgInstance = new WGTextOutputParams();
        var am = m_wgInstance.Create(evCharacterEncoding);
        base.SetPointer(am);
    }
    finally
    {
        GC.KeepAlive(evCharacterEncoding);
        GC.KeepAlive(this);
    }
}


internal CTextOutputParams()
{
    this.m_wgInstance = new WGTextOutputParams();
}

~CTextOutputParams()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        m_disposedValue = true;
        
    }
}

public override void Dispose()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        this.m_disposedValue = true;
    }
    GC.SuppressFinalize(this);
}
internal override IntPtr GetPointer()
{
    return m_wgInstance.GetPointer();
}

internal override void SetPointer(IntPtr ptr)
{
    this.m_wgInstance.SetPointer(ptr);
    base.SetPointer(ptr);
}

public CharacterEncoding CharacterEncoding
{
    get
    {
        try
        {
            return this.m_wgInstance.GetCharacterEncoding();        
        }
        finally
        {
            GC.KeepAlive(this);
        }
    }
}
}
/// <summary>
/// Runs text recognition through the wrapper, created either from the engine instance alone or
/// together with a COcrParams object. The OCR parameters and progress callback can be replaced
/// later through the properties.
/// </summary>
public class CTextRecognition : IDisposable
{
  private WGTextRecognition m_wgInstance;
  private bool m_disposedValue;

internal CTextRecognition(IntPtr ptr, bool isFromCreate = false)
{
    this.m_wgInstance = new WGTextRecognition(ptr, isFromCreate);
}


public CTextRecognition(CIDRS argIdrs)
{
    try
    {
        this.m_wgInstance = new WGTextRecognition();
        this.m_wgInstance.Create(argIdrs);
    }
    finally
    {
        GC.KeepAlive(argIdrs);
        GC.KeepAlive(this);
    }
}

public CTextRecognition( 
    CIDRS argIdrs, 
    COcrParams argOcrParams)
{
    try
    {
        this.m_wgInstance = new WGTextRecognition();
        this.m_wgInstance.Create( 
            argIdrs, 
            argOcrParams);
    }
    finally
    {
        GC.KeepAlive(argIdrs);
        GC.KeepAlive(argOcrParams);
        GC.KeepAlive(this);
    }
}


internal CTextRecognition()
{
    this.m_wgInstance = new WGTextRecognition();
}

~CTextRecognition()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        m_disposedValue = true;
        
    }
}

public virtual void Dispose()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        this.m_disposedValue = true;
    }
    GC.SuppressFinalize(this);
}
internal virtual IntPtr GetPointer()
{
    return m_wgInstance.GetPointer();
}

internal virtual void SetPointer(IntPtr ptr)
{
    this.m_wgInstance.SetPointer(ptr);
}

/// <summary>
/// Returns a new CPageContent for the image. The CPage overload below returns nothing.
/// </summary>
public CPageContent RecognizeText(CImage argImage)
    
{
    try
    {
        return this.m_wgInstance.RecognizeText(argImage);
    }
    finally
    {
        GC.KeepAlive(argImage);
        GC.KeepAlive(this);
    }
    
}

public void RecognizeText(CPage argPage)

{
    try
    {
        this.m_wgInstance.RecognizeText(argPage);
    }
    finally
    {
        GC.KeepAlive(argPage);
        GC.KeepAlive(this);
    }
    
}
public COcrParams OcrParams
{
    get
    {
        try
        {
            return this.m_wgInstance.GetOcrParams();        
        }
        finally
        {
            GC.KeepAlive(this);
        }
    }
    set
    {
        try
        {
            this.m_wgInstance.SetOcrParams(value);
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
}
/// <summary>
/// Takes an IProgressPageProcessing, whose OnPercentageUpdate receives progress and whose
/// GetAbortFlag answers abort queries during recognition.
/// </summary>
public IProgressPageProcessing ProgressCallback
{
    get
    {
        try
        {
            return this.m_wgInstance.GetProgressCallback();        
        }
        finally
        {
            GC.KeepAlive(this);
        }
    }
    set
    {
        try
        {
            this.m_wgInstance.SetProgressCallback(value);
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
}
}
/// <summary>
/// Spreadsheet output settings. The sheet layout (per page, per table or single sheet) is fixed at
/// construction and exposed read-only, and JPEG options remain settable.
/// </summary>
public class CXlsxOutputParams : COutputParams, IDisposable
{
  private WGXlsxOutputParams m_wgInstance;
  private bool m_disposedValue;

internal CXlsxOutputParams(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
{
    this.m_wgInstance = new WGXlsxOutputParams(ptr, isFromCreate);
}


public CXlsxOutputParams( 
    SpreadsheetLayout evSpreadsheetLayout)
{
    try
    {
        this.m_wgInstance = new WGXlsxOutputParams();
        var am = m_wgInstance.Create(evSpreadsheetLayout);
        base.SetPointer(am);
    }
    finally
    {
        GC.KeepAlive(evSpreadsheetLayout);
        GC.KeepAlive(this);
    }
}


internal CXlsxOutputParams()
{
    this.m_wgInstance = new WGXlsxOutputParams();
}

~CXlsxOutputParams()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        m_disposedValue = true;
        
    }
}

public override void Dispose()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        this.m_disposedValue = true;
    }
    GC.SuppressFinalize(this);
}
internal override IntPtr GetPointer()
{
    return m_wgInstance.GetPointer();
}

internal override void SetPointer(IntPtr ptr)
{
    this.m_wgInstance.SetPointer(ptr);
    base.SetPointer(ptr);
}

public CJpegCompressionOptions JpegCompressionOptions
{
    get
    {
        try
        {
            return this.m_wgInstance.GetJpegCompressionOptions();
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
    set
    {
        try
        {
            this.m_wgInstance.SetJpegCompressionOptions(value);
        }
        finally
        {
            GC.KeepAlive(this);
        }
        
    }
}
public SpreadsheetLayout SpreadsheetLayout
{
    get
    {
        try
        {
            return this.m_wgInstance.GetSpreadsheetLayout();        
        }
        finally
        {
            GC.KeepAlive(this);
        }
    }
}
}
/// <summary>
/// XML output settings. The schema (Idrs or Alto) is set only by the constructor and is read-only
/// afterwards.
/// </summary>
public class CXmlOutputParams : COutputParams, IDisposable
{
  private WGXmlOutputParams m_wgInstance;
  private bool m_disposedValue;

internal CXmlOutputParams(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
{
    this.m_wgInstance = new WGXmlOutputParams(ptr, isFromCreate);
}


public CXmlOutputParams( 
    XmlSchema evXmlSchema)
{
    try
    {
        this.m_wgInstance = new WGXmlOutputParams();
        var am = m_wgInstance.Create(evXmlSchema);
        base.SetPointer(am);
    }
    finally
    {
        GC.KeepAlive(evXmlSchema);
        GC.KeepAlive(this);
    }
}


internal CXmlOutputParams()
{
    this.m_wgInstance = new WGXmlOutputParams();
}

~CXmlOutputParams()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        m_disposedValue = true;
        
    }
}

public override void Dispose()
{
    if (!m_disposedValue)
    {
        this.m_wgInstance.Destroy();
        this.m_wgInstance = null;
        this.m_disposedValue = true;
    }
    GC.SuppressFinalize(this);
}
internal override IntPtr GetPointer()
{
    return m_wgInstance.GetPointer();
}

internal override void SetPointer(IntPtr ptr)
{
    this.m_wgInstance.SetPointer(ptr);
    base.SetPointer(ptr);
}

public XmlSchema XmlSchema
{
    get
    {
        try
        {
            return this.m_wgInstance.GetXmlSchema();        
        }
        finally
        {
            GC.KeepAlive(this);
        }
    }
}
}
}
/// <summary>
/// Generic callback shapes whose last parameter is passed by ref, so the callee can write a value
/// back into the caller's variable. This delegate takes five type parameters, and the one below
/// takes six.
/// </summary>
internal delegate void LftCallbackA<T1, T2, T3, T4, T5>(T1 p0, T2 p1, T3 p2, T4 p3,  ref T5 p4);
internal delegate void LftCallbackB<T1, T2, T3, T4, T5, T6>(T1 p0, T2 p1, T3 p2, T4 p3, T5 p4,  ref T6 p5);
