/*
 * Wraps a native array handle from the "idrs" library behind typed operations: it can create an
 * array for a chosen element type, read the count, hash and elements, and set, append, insert,
 * remove or destroy them. Every call passes m_classPointer and a fresh idrs_exception to a Cdecl
 * entry point, then throws CIDRSException when the returned ErrorCode says so. Elements deriving
 * from CIDRSObj travel as native pointers through the generic entry points. Enums, points and
 * language candidates use per-type entry points that take or return values. UpdateArray copies the
 * native contents into a managed list. Destroy frees the native array only when the handle is
 * marked as owned by this wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IDRSNET
{
/// <summary>
/// Holds no fields of its own. The native handle lives in m_classPointer and its ownership flag in
/// m_isClassPointerFromCreate. Every native call below reads the handle, so the internal
/// constructor or Create must set it before any other method is used.
/// </summary>
internal class WGIDRSObjArray : WrapperGlue
{
    /// <summary>
    /// Each import takes the array handle plus an idrs_exception passed by ref. The native side
    /// fills the exception, and the wrapper method checks ErrorCode after the call returns.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern uint ArrayInterface_GetCount(nint source, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern ulong ArrayInterface_GetHash(nint source, ref idrs_exception exception);

    /// <summary>
    /// The untyped getter returns a raw element pointer and is only meaningful for arrays of
    /// objects. Enum and struct arrays are read through the typed getters that follow, which return
    /// the value itself.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern nint ArrayInterface_GetAt(nint source, uint index, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern PageOrientation ArrayInterface_PageOrientationArray_GetAt(nint source, uint index, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern Language ArrayInterface_LanguageArray_GetAt(nint source, uint index, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern BarcodeType ArrayInterface_BarcodeTypeArray_GetAt(nint source, uint index, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern BarcodeCapability ArrayInterface_BarcodeCapabilityArray_GetAt(nint source, uint index, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern BarcodeEncoding ArrayInterface_BarcodeEncodingArray_GetAt(nint source, uint index, ref idrs_exception exception);

    /// <summary>
    /// Returns the native point struct by value. UpdateArray wraps it in a CIDRSPoint before it
    /// reaches managed callers.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern IDRS_POINT ArrayInterface_PointArray_GetAt(nint source, uint index, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern LanguageCandidate ArrayInterface_LanguageCandidateArray_GetAt(nint source, uint index, ref idrs_exception exception);

    /// <summary>
    /// The generic setter takes an element pointer. It serves every array whose elements are
    /// CIDRSObj subclasses, whatever their concrete type.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_SetAt(nint source, uint index, nint toSet, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_PageOrientationArray_SetAt(nint source, uint index, PageOrientation toSet, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_LanguageArray_SetAt(nint source, uint index, Language toSet, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_BarcodeTypeArray_SetAt(nint source, uint index, BarcodeType toSet, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_BarcodeCapabilityArray_SetAt(nint source, uint index, BarcodeCapability toSet, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_BarcodeEncodingArray_SetAt(nint source, uint index, BarcodeEncoding toSet, ref idrs_exception exception);

    /// <summary>
    /// Struct elements are passed by ref rather than by value, unlike the enum variants above.
    /// Callers must therefore first build a local IDRS_POINT or LanguageCandidate that can be
    /// referenced.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_PointArray_SetAt(nint source, uint index, ref IDRS_POINT toSet, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_LanguageCandidateArray_SetAt(nint source, uint index, ref LanguageCandidate toSet, ref idrs_exception exception);

    /// <summary>
    /// The generic append also receives barcode engine pre/postprocess pointers obtained from
    /// WGBarcodeEngineOperations, not only CIDRSObj pointers.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_AddTail(nint source, nint toAdd, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_PageOrientationArray_AddTail(nint source, PageOrientation toAdd, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_LanguageArray_AddTail(nint source, Language toAdd, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_BarcodeTypeArray_AddTail(nint source, BarcodeType toAdd, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_BarcodeCapabilityArray_AddTail(nint source, BarcodeCapability toAdd, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_BarcodeEncodingArray_AddTail(nint source, BarcodeEncoding toAdd, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_PointArray_AddTail(nint source, ref IDRS_POINT toAdd, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_LanguageCandidateArray_AddTail(nint source, ref LanguageCandidate toAdd, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_InsertAt(nint source, uint index, nint toInsert, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_PageOrientationArray_InsertAt(nint source, uint index, PageOrientation toInsert, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_LanguageArray_InsertAt(nint source, uint index, Language toInsert, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_BarcodeTypeArray_InsertAt(nint source, uint index, BarcodeType toInsert, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_BarcodeCapabilityArray_InsertAt(nint source, uint index, BarcodeCapability toInsert, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_BarcodeEncodingArray_InsertAt(nint source, uint index, BarcodeEncoding toInsert, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_PointArray_InsertAt(nint source, uint index, ref IDRS_POINT toInsert, ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_LanguageCandidateArray_InsertAt(nint source, uint index, ref LanguageCandidate toInsert, ref idrs_exception exception);

    /// <summary>
    /// Takes a start index and a count, so one native call can drop a run of elements instead of a
    /// single one.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_RemoveAt(nint source, uint firstEltIndex, uint count, ref idrs_exception exception);

    /// <summary>
    /// Empties the array while keeping the handle itself valid. Destroy, by contrast, releases the
    /// handle.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_RemoveAll(nint source, ref idrs_exception exception);

    // [SmartPtrFacility]
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    private static extern void ArrayInterface_Destroy(nint source, ref idrs_exception exception);

    /// <summary>
    /// Each Create_* import returns a new empty native array for one element type, or zero on
    /// failure. Create chooses among them by comparing the managed Type.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageGraphicShape]
    private static extern nint ArrayInterface_Create_CPageGraphicShapeArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPage]
    private static extern nint ArrayInterface_Create_CPageArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageTextElement]
    private static extern nint ArrayInterface_Create_CPageTextElementArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // SmartPtrSingleInstanceType: BarcodeEncoding
    private static extern nint ArrayInterface_Create_BarcodeEncodingArray(ref idrs_exception exception);

    /// <summary>
    /// Backs the managed CIDRSPoint type. Create maps typeof(CIDRSPoint) to this entry point.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: IDRS_POINT]
    private static extern nint ArrayInterface_Create_PointArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageStyleTableCell]
    private static extern nint ArrayInterface_Create_CPageStyleTableCellArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CBarcodeSpecificOptions]
    private static extern nint ArrayInterface_Create_CBarcodeSpecificOptionsArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CFormRadioButtonItem]
    private static extern nint ArrayInterface_Create_CFormRadioButtonItemArray(ref idrs_exception exception);

    /// <summary>
    /// Backs the managed CLanguageCandidate type, whose elements cross the boundary as
    /// LanguageCandidate structs.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // SmartPtrSingleInstanceType: LanguageCandidate
    private static extern nint ArrayInterface_Create_LanguageCandidateArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CBarcodeZonalSettings]
    private static extern nint ArrayInterface_Create_CBarcodeZonalSettingsArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageFont]
    private static extern nint ArrayInterface_Create_CPageFontArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CBarcodeValidationCriteria]
    private static extern nint ArrayInterface_Create_CBarcodeValidationCriteriaArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageTextElementAlternative]
    private static extern nint ArrayInterface_Create_CPageTextElementAlternativeArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: COcrZonalSettings]
    private static extern nint ArrayInterface_Create_COcrZonalSettingsArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageSection]
    private static extern nint ArrayInterface_Create_CPageSectionArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CFormFieldStyle]
    private static extern nint ArrayInterface_Create_CFormFieldStyleArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageStyleTabulation]
    private static extern nint ArrayInterface_Create_CPageStyleTabulationArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPolygon]
    private static extern nint ArrayInterface_Create_CPolygonArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CBarcodeEngineConfig]
    private static extern nint ArrayInterface_Create_CBarcodeEngineConfigArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageZone]
    private static extern nint ArrayInterface_Create_CPageZoneArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageStyleFont]
    private static extern nint ArrayInterface_Create_CPageStyleFontArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // SmartPtrSingleInstanceType: BarcodeType
    private static extern nint ArrayInterface_Create_BarcodeTypeArray(ref idrs_exception exception);

    /// <summary>
    /// Create calls this one for typeof(CPageStyleParagraphList).
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageStyleParagraphList]
    private static extern nint ArrayInterface_Create_CPageParagraphListArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CAttachment]
    private static extern nint ArrayInterface_Create_CAttachmentArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // SmartPtrSingleInstanceType: Language
    private static extern nint ArrayInterface_Create_LanguageArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: COcrZoneDescription]
    private static extern nint ArrayInterface_Create_COcrZoneDescriptionArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageStyleParagraph]
    private static extern nint ArrayInterface_Create_CPageStyleParagraphArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageTextLine]
    private static extern nint ArrayInterface_Create_CPageTextLineArray(ref idrs_exception exception);

    /// <summary>
    /// Create uses this for typeof(IBarcodeEnginePreprocess), an interface, and the postprocess
    /// entry below serves IBarcodeEnginePostprocess in the same way.
    /// </summary>
    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CBarcodeEnginePreprocess]
    private static extern nint ArrayInterface_Create_CBarcodeEnginePreprocessArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // SmartPtrSingleInstanceType: PageOrientation
    private static extern nint ArrayInterface_Create_PageOrientationArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CBarcode]
    private static extern nint ArrayInterface_Create_CBarcodeArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CDigitalSignature]
    private static extern nint ArrayInterface_Create_CDigitalSignatureArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageColumn]
    private static extern nint ArrayInterface_Create_CPageColumnArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageWord]
    private static extern nint ArrayInterface_Create_CPageWordArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CFormAction]
    private static extern nint ArrayInterface_Create_CFormActionArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageBookmark]
    private static extern nint ArrayInterface_Create_CPageBookmarkArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageParagraphsGroup]
    private static extern nint ArrayInterface_Create_CPageParagraphsGroupArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CFormFieldOptionItem]
    private static extern nint ArrayInterface_Create_CFormFieldOptionItemArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageTableCell]
    private static extern nint ArrayInterface_Create_CPageTableCellArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CPageParagraph]
    private static extern nint ArrayInterface_Create_CPageParagraphArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CBarcodeEnginePostprocess]
    private static extern nint ArrayInterface_Create_CBarcodeEnginePostprocessArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // SmartPtrSingleInstanceType: BarcodeCapability
    private static extern nint ArrayInterface_Create_BarcodeCapabilityArray(ref idrs_exception exception);

    [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
    // [SmartPtrSingleInstanceType: CFormField]
    private static extern nint ArrayInterface_Create_CFormFieldArray(ref idrs_exception exception);

    /// <summary>
    /// Leaves the handle unset, so Create must run before any array operation on an instance built
    /// this way.
    /// </summary>
    public WGIDRSObjArray()
    {
        // Runs before any import is reached. The other constructor calls it too, so both paths are
        // covered.
        WrapperGlue.SetDllImportResolver();
    }

    /// <summary>
    /// Wraps a handle obtained elsewhere, for example from another native getter. With the default
    /// isFromCreate of false, Destroy leaves that native array alone.
    /// </summary>
    internal WGIDRSObjArray(nint ptr, bool isFromCreate = false)
    {
        WrapperGlue.SetDllImportResolver();
        // Stored as given. No null check is made here, so a zero handle is only noticed by the
        // native calls that later use it.
        m_classPointer = ptr;
        // Decides whether Destroy will free the handle: true makes this wrapper responsible for
        // it.
        m_isClassPointerFromCreate = isFromCreate;
    }

    /// <summary>
    /// Allocates a native array whose element kind matches the given managed type. On success the
    /// new handle is marked as owned.
    /// </summary>
    internal void
    Create(
        Type type)
    {
        // Cleared before the native call so that a failing create never leaves the wrapper marked
        // as owner.
        m_isClassPointerFromCreate = false;

        // A fresh exception struct starts with no error code. Only the chosen create call can fill
        // it.
        var exception= new idrs_exception();

        // Matching uses exact type equality, so a subclass does not select its base's array. For
        // example, CPageZoneText does not match the CPageZone test. Enums such as Language and
        // BarcodeType, and the two engine interfaces, have their own entries in this chain.
        if (type == typeof(CPageGraphicShape)) m_classPointer = ArrayInterface_Create_CPageGraphicShapeArray(ref exception);
        else if (type == typeof(CPage)) m_classPointer = ArrayInterface_Create_CPageArray(ref exception);
        else if (type == typeof(CPageTextElement)) m_classPointer = ArrayInterface_Create_CPageTextElementArray(ref exception);
        else if (type == typeof(BarcodeEncoding)) m_classPointer = ArrayInterface_Create_BarcodeEncodingArray(ref exception);
        else if (type == typeof(CIDRSPoint)) m_classPointer = ArrayInterface_Create_PointArray(ref exception);
        else if (type == typeof(CPageStyleTableCell)) m_classPointer = ArrayInterface_Create_CPageStyleTableCellArray(ref exception);
        else if (type == typeof(CBarcodeSpecificOptions)) m_classPointer = ArrayInterface_Create_CBarcodeSpecificOptionsArray(ref exception);
        else if (type == typeof(CFormRadioButtonItem)) m_classPointer = ArrayInterface_Create_CFormRadioButtonItemArray(ref exception);
        else if (type == typeof(CLanguageCandidate)) m_classPointer = ArrayInterface_Create_LanguageCandidateArray(ref exception);
        else if (type == typeof(CBarcodeZonalSettings)) m_classPointer = ArrayInterface_Create_CBarcodeZonalSettingsArray(ref exception);
        else if (type == typeof(CPageFont)) m_classPointer = ArrayInterface_Create_CPageFontArray(ref exception);
        else if (type == typeof(CBarcodeValidationCriteria)) m_classPointer = ArrayInterface_Create_CBarcodeValidationCriteriaArray(ref exception);
        else if (type == typeof(CPageTextElementAlternative)) m_classPointer = ArrayInterface_Create_CPageTextElementAlternativeArray(ref exception);
        else if (type == typeof(COcrZonalSettings)) m_classPointer = ArrayInterface_Create_COcrZonalSettingsArray(ref exception);
        else if (type == typeof(CPageSection)) m_classPointer = ArrayInterface_Create_CPageSectionArray(ref exception);
        else if (type == typeof(CFormFieldStyle)) m_classPointer = ArrayInterface_Create_CFormFieldStyleArray(ref exception);
        else if (type == typeof(CPageStyleTabulation)) m_classPointer = ArrayInterface_Create_CPageStyleTabulationArray(ref exception);
        else if (type == typeof(CPolygon)) m_classPointer = ArrayInterface_Create_CPolygonArray(ref exception);
        else if (type == typeof(CBarcodeEngineConfig)) m_classPointer = ArrayInterface_Create_CBarcodeEngineConfigArray(ref exception);
        else if (type == typeof(CPageZone)) m_classPointer = ArrayInterface_Create_CPageZoneArray(ref exception);
        else if (type == typeof(CPageStyleFont)) m_classPointer = ArrayInterface_Create_CPageStyleFontArray(ref exception);
        else if (type == typeof(BarcodeType)) m_classPointer = ArrayInterface_Create_BarcodeTypeArray(ref exception);
        else if (type == typeof(CPageStyleParagraphList)) m_classPointer = ArrayInterface_Create_CPageParagraphListArray(ref exception);
        else if (type == typeof(CAttachment)) m_classPointer = ArrayInterface_Create_CAttachmentArray(ref exception);
        else if (type == typeof(Language)) m_classPointer = ArrayInterface_Create_LanguageArray(ref exception);
        else if (type == typeof(COcrZoneDescription)) m_classPointer = ArrayInterface_Create_COcrZoneDescriptionArray(ref exception);
        else if (type == typeof(CPageStyleParagraph)) m_classPointer = ArrayInterface_Create_CPageStyleParagraphArray(ref exception);
        else if (type == typeof(CPageTextLine)) m_classPointer = ArrayInterface_Create_CPageTextLineArray(ref exception);
        else if (type == typeof(IBarcodeEnginePreprocess)) m_classPointer = ArrayInterface_Create_CBarcodeEnginePreprocessArray(ref exception);
        else if (type == typeof(PageOrientation)) m_classPointer = ArrayInterface_Create_PageOrientationArray(ref exception);
        else if (type == typeof(CBarcode)) m_classPointer = ArrayInterface_Create_CBarcodeArray(ref exception);
        else if (type == typeof(CDigitalSignature)) m_classPointer = ArrayInterface_Create_CDigitalSignatureArray(ref exception);
        else if (type == typeof(CPageColumn)) m_classPointer = ArrayInterface_Create_CPageColumnArray(ref exception);
        else if (type == typeof(CPageWord)) m_classPointer = ArrayInterface_Create_CPageWordArray(ref exception);
        else if (type == typeof(CFormAction)) m_classPointer = ArrayInterface_Create_CFormActionArray(ref exception);
        else if (type == typeof(CPageBookmark)) m_classPointer = ArrayInterface_Create_CPageBookmarkArray(ref exception);
        else if (type == typeof(CPageParagraphsGroup)) m_classPointer = ArrayInterface_Create_CPageParagraphsGroupArray(ref exception);
        else if (type == typeof(CFormFieldOptionItem)) m_classPointer = ArrayInterface_Create_CFormFieldOptionItemArray(ref exception);
        else if (type == typeof(CPageTableCell)) m_classPointer = ArrayInterface_Create_CPageTableCellArray(ref exception);
        else if (type == typeof(CPageParagraph)) m_classPointer = ArrayInterface_Create_CPageParagraphArray(ref exception);
        else if (type == typeof(IBarcodeEnginePostprocess)) m_classPointer = ArrayInterface_Create_CBarcodeEnginePostprocessArray(ref exception);
        else if (type == typeof(BarcodeCapability)) m_classPointer = ArrayInterface_Create_BarcodeCapabilityArray(ref exception);
        else if (type == typeof(CFormField)) m_classPointer = ArrayInterface_Create_CFormFieldArray(ref exception);


        // Throws on a positive error code or a zero handle. On a fresh instance, a type absent
        // from the chain leaves the handle zero, so it ends here with the untouched exception
        // struct. Only after success does the wrapper take ownership.
        if (exception.ErrorCode > 0 || m_classPointer == IntPtr.Zero) throw new CIDRSException(exception);
        else m_isClassPointerFromCreate = true;
    }

    /// <summary>
    /// Reads every native element and inserts it at the same index in m_list. On an empty list this
    /// gives the native order. On a non-empty list the native items land in front of the existing
    /// ones. Example: list [X] and native [A, B] give A at 0 → [A, X], then B at 1 → [A, B, X].
    /// </summary>
    internal void
    UpdateArray<T>(IList<T> m_list)
    {
        // One struct is shared by all iterations. It never carries a stale error forward, because
        // any nonzero code throws immediately.
        var exception= new idrs_exception();

        // Object arrays are taken to be CIDRSObj subclasses or interface types. Enums and the
        // point and candidate types fall to the else branch and are read by value.
        if (typeof(T).IsSubclassOf(typeof(CIDRSObj)) || typeof(T).IsInterface) // We are handling class (array of class)
        {
            // GetCount is evaluated on every pass, which makes one native call per iteration. Each
            // of those calls can also throw.
            for (uint i = 0; i < GetCount(); i++)
            {
                // Stays null when T matches none of the branches below. The check after the chain
                // turns that into an exception.
                object? ret = null;
                // Raw native pointer for element i. It is wrapped in a managed object that matches
                // T.
                var cResult = GetAt(i);
                // Read once per pass and compared by exact equality. Listing T as a base type does
                // not pick up a subclass branch.
                var managedType = typeof(T);

                // Each wrapper below is built with true as its second argument. The type probes
                // for zones and form fields use false instead.
                if (managedType == typeof(CPageGraphicShape))
                    ret = new CPageGraphicShape(cResult, true);
                else if (managedType == typeof(CPage))
                    ret = new CPage(cResult, true);
                else if (managedType == typeof(CPageTextElement))
                    ret = new CPageTextElement(cResult, true);
                else if (managedType == typeof(CPageStyleTableCell))
                    ret = new CPageStyleTableCell(cResult, true);
                else if (managedType == typeof(CBarcodeSpecificOptions))
                    ret = new CBarcodeSpecificOptions(cResult, true);
                else if (managedType == typeof(CFormRadioButtonItem))
                    ret = new CFormRadioButtonItem(cResult, true);
                else if (managedType == typeof(CBarcodeZonalSettings))
                    ret = new CBarcodeZonalSettings(cResult, true);
                else if (managedType == typeof(CPageFont))
                    ret = new CPageFont(cResult, true);
                else if (managedType == typeof(CBarcodeValidationCriteria))
                    ret = new CBarcodeValidationCriteria(cResult, true);
                else if (managedType == typeof(CPageTextElementAlternative))
                    ret = new CPageTextElementAlternative(cResult, true);
                else if (managedType == typeof(COcrZonalSettings))
                    ret = new COcrZonalSettings(cResult, true);
                else if (managedType == typeof(CPageSection))
                    ret = new CPageSection(cResult, true);
                else if (managedType == typeof(CFormFieldStyle))
                    ret = new CFormFieldStyle(cResult, true);
                else if (managedType == typeof(CPageStyleTabulation))
                    ret = new CPageStyleTabulation(cResult, true);
                else if (managedType == typeof(CPolygon))
                    ret = new CPolygon(cResult, true);
                else if (managedType == typeof(CBarcodeEngineConfig))
                    ret = new CBarcodeEngineConfig(cResult, true);
                else if (managedType == typeof(CPageZone))
                {
                    // Built only to read ZoneType, so the element can be handed on as the matching
                    // subclass.
                    var temp_res = new CPageZone(cResult, false);

                    // The zone's own type chooses the wrapper. A CPageZone list thus receives
                    // CPageZoneText, CPageZoneGraphic or CPageZoneTable objects.
                    switch(temp_res.ZoneType)
                    {
                        // Text zones become CPageZoneText wrappers.
                        case ZoneType.Text:
                            ret = new CPageZoneText(cResult, true);
                            break;
                        // Graphic zones become CPageZoneGraphic wrappers.
                        case ZoneType.Graphic:
                            ret = new CPageZoneGraphic(cResult, true);
                            break;
                        // Table zones become CPageZoneTable wrappers.
                        case ZoneType.Table:
                            ret = new CPageZoneTable(cResult, true);
                            break;
                        // Any other zone type stops the copy. Elements already inserted stay in
                        // m_list.
                        default:
                            // The exception struct here still holds no native error, since GetAt
                            // succeeded. The thrown CIDRSException therefore carries the empty
                            // struct.
                            throw new CIDRSException(exception);
                    }
                }
                else if (managedType == typeof(CPageStyleFont))
                    ret = new CPageStyleFont(cResult, true);
                else if (managedType == typeof(CPageStyleParagraphList))
                    ret = new CPageStyleParagraphList(cResult, true);
                else if (managedType == typeof(CAttachment))
                    ret = new CAttachment(cResult, true);
                else if (managedType == typeof(COcrZoneDescription))
                    ret = new COcrZoneDescription(cResult, true);
                else if (managedType == typeof(CPageStyleParagraph))
                    ret = new CPageStyleParagraph(cResult, true);
                else if (managedType == typeof(CPageTextLine))
                    ret = new CPageTextLine(cResult, true);
                else if (managedType == typeof(IBarcodeEnginePreprocess))
                    // We need WG native implements here
                    ret = new WGBarcodeEnginePreprocessImplement(cResult, false);
                else if (managedType == typeof(CBarcode))
                    ret = new CBarcode(cResult, true);
                else if (managedType == typeof(CDigitalSignature))
                    ret = new CDigitalSignature(cResult, true);
                else if (managedType == typeof(CPageColumn))
                    ret = new CPageColumn(cResult, true);
                else if (managedType == typeof(CPageWord))
                    ret = new CPageWord(cResult, true);
                else if (managedType == typeof(CFormAction))
                    ret = new CFormAction(cResult, true);
                else if (managedType == typeof(CPageBookmark))
                    ret = new CPageBookmark(cResult, true);
                else if (managedType == typeof(CPageParagraphsGroup))
                    ret = new CPageParagraphsGroup(cResult, true);
                else if (managedType == typeof(CFormFieldOptionItem))
                    ret = new CFormFieldOptionItem(cResult, true);
                else if (managedType == typeof(CPageTableCell))
                    ret = new CPageTableCell(cResult, true);
                else if (managedType == typeof(CPageParagraph))
                    ret = new CPageParagraph(cResult, true);
                else if (managedType == typeof(IBarcodeEnginePostprocess))
                    // We need WG native implements here
                    ret = new WGBarcodeEnginePostprocessImplement(cResult, false);
                else if (managedType == typeof(CFormField))
                {
                    // A field is handed on as its own kind
                    ret = new CFormField(cResult, false).FormFieldType switch
                    {
                        FormFieldType.Text => new CFormTextField(cResult, true),
                        FormFieldType.CombedText => new CFormCombedTextField(cResult, true),
                        FormFieldType.Password => new CFormPasswordField(cResult, true),
                        FormFieldType.Checkbox => new CFormCheckboxField(cResult, true),
                        FormFieldType.RadioButtonItem => new CFormRadioButtonItem(cResult, true),
                        FormFieldType.RadioButton => new CFormRadioButtonField(cResult, true),
                        FormFieldType.Group => new CFormFieldGroup(cResult, true),
                        FormFieldType.Dropdown => new CFormDropdownField(cResult, true),
                        FormFieldType.ListBox => new CFormListBoxField(cResult, true),
                        _ => new CFormField(cResult, true)
                    };
                }

                // The cast to T succeeds for the subclass wrappers because they derive from the
                // requested type. A null ret means T was an object or interface type that the
                // chain does not know, and the copy aborts at that index.
                if (ret != null)
                    m_list.Insert((int)i, (T)ret);
                else
                {
                    // Handle unknown type
                    throw new CIDRSException(exception);
                }
            }
        }
        else
        {
            // We are handling struct or enum (array of struct or enum)
            for (uint i = 0; i < GetCount(); i++)
            {
                // The checks below are separate ifs rather than else-ifs, yet exact type equality
                // lets at most one match. A T that matches none of them inserts nothing, and the
                // loop just walks the count.
                var managedType = typeof(T);

                // Enum elements come back by value from a typed getter. The dynamic cast lets the
                // enum be inserted into IList<T> without a compile-time conversion.
                if (managedType == typeof(PageOrientation))
                {
                    // Reads by index through the PageOrientation-specific entry point.
                    var cResult = ArrayInterface_PageOrientationArray_GetAt(m_classPointer, i, ref exception);
                    // An error thrown here leaves the elements already inserted in the list.
                    if (exception.ErrorCode != 0) throw new CIDRSException(exception);
                    else m_list.Insert((int)i, (dynamic)cResult);
                }
                // The Language branch works the same way as the PageOrientation one above it.
                if (managedType == typeof(Language))
                {
                    // Typed getter returning a Language value for index i.
                    var cResult = ArrayInterface_LanguageArray_GetAt(m_classPointer, i, ref exception);
                    if (exception.ErrorCode != 0) throw new CIDRSException(exception);
                    else m_list.Insert((int)i, (dynamic)cResult);
                }
                // The BarcodeType branch follows the same enum pattern.
                if (managedType == typeof(BarcodeType))
                {
                    var cResult = ArrayInterface_BarcodeTypeArray_GetAt(m_classPointer, i, ref exception);
                    if (exception.ErrorCode != 0) throw new CIDRSException(exception);
                    else m_list.Insert((int)i, (dynamic)cResult);
                }
                // The BarcodeCapability branch follows the same enum pattern.
                if (managedType == typeof(BarcodeCapability))
                {
                    var cResult = ArrayInterface_BarcodeCapabilityArray_GetAt(m_classPointer, i, ref exception);
                    if (exception.ErrorCode != 0) throw new CIDRSException(exception);
                    else m_list.Insert((int)i, (dynamic)cResult);
                }
                // The BarcodeEncoding branch follows the same enum pattern.
                if (managedType == typeof(BarcodeEncoding))
                {
                    var cResult = ArrayInterface_BarcodeEncodingArray_GetAt(m_classPointer, i, ref exception);
                    if (exception.ErrorCode != 0) throw new CIDRSException(exception);
                    else m_list.Insert((int)i, (dynamic)cResult);
                }
                // Points arrive as IDRS_POINT structs and are wrapped in a new CIDRSPoint before
                // insertion.
                if (managedType == typeof(CIDRSPoint))
                {
                    // Uses the point-specific getter, not the untyped GetAt.
                    var cResult = ArrayInterface_PointArray_GetAt(m_classPointer, i, ref exception);
                    if (exception.ErrorCode != 0) throw new CIDRSException(exception);
                    else m_list.Insert((int)i, (dynamic)new CIDRSPoint(cResult));
                }
                // Language candidates arrive as LanguageCandidate structs and are wrapped in a new
                // CLanguageCandidate.
                if (managedType == typeof(CLanguageCandidate))
                {
                    var cResult = ArrayInterface_LanguageCandidateArray_GetAt(m_classPointer, i, ref exception);
                    if (exception.ErrorCode != 0) throw new CIDRSException(exception);
                    else m_list.Insert((int)i, (dynamic)new CLanguageCandidate(cResult));
                }
            }
        }
    }

    /// <summary>
    /// Replaces the element at uiIndex. Object elements go through the pointer setter, while enum,
    /// point and candidate elements go through their typed setters.
    /// </summary>
    internal void
    SetAt<T>(
        uint uiIndex,
        T toSet)
    {
        // Fresh error state for this call.
        var exception= new idrs_exception();

        // Only CIDRSObj subclasses take the pointer route here. An interface-typed T falls to the
        // else branch, where no test matches and no native call is made.
        if (typeof(T).IsSubclassOf(typeof(CIDRSObj)))
        {
            // The detour through object is needed because T is unconstrained and cannot be cast to
            // CIDRSObj directly.
            var xCIDRSObj = (CIDRSObj)(object)toSet;
            // The element's own native pointer is passed to the array, not a copy of the managed
            // wrapper.
            var xInternal = xCIDRSObj.GetPointer();
            var xStorage = xInternal;

            ArrayInterface_SetAt(m_classPointer, uiIndex, xStorage, ref exception);
            if (exception.ErrorCode != 0) throw new CIDRSException(exception);
        }
        else
        {
            // dynamic lets the runtime binder pass the value to whichever typed extern matches T
            // below.
            dynamic xObject = toSet;
            var managedType = typeof(T);
            // The tests below use exact types, as in UpdateArray. A T matching none of them
            // returns without any native call.
            if (managedType == typeof(PageOrientation))
            {
                ArrayInterface_PageOrientationArray_SetAt(m_classPointer, uiIndex, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(Language))
            {
                ArrayInterface_LanguageArray_SetAt(m_classPointer, uiIndex, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(BarcodeType))
            {
                ArrayInterface_BarcodeTypeArray_SetAt(m_classPointer, uiIndex, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(BarcodeCapability))
            {
                ArrayInterface_BarcodeCapabilityArray_SetAt(m_classPointer, uiIndex, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(BarcodeEncoding))
            {
                ArrayInterface_BarcodeEncodingArray_SetAt(m_classPointer, uiIndex, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            // The managed point is converted to an IDRS_POINT local so that it can be passed by
            // ref.
            if (managedType == typeof(CIDRSPoint))
            {
                // The explicit cast turns the dynamic value back into CIDRSPoint for the struct
                // constructor.
                var tempPoint = (CIDRSPoint)xObject;
                var cIDRSPoint = new IDRS_POINT(tempPoint);
                ArrayInterface_PointArray_SetAt(m_classPointer, uiIndex, ref cIDRSPoint, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            // The candidate is converted to a LanguageCandidate local, for the same by-ref reason
            // as points.
            if (managedType == typeof(CLanguageCandidate))
            {
                var tempLanguageCandidate = (CLanguageCandidate)xObject;
                var cLanguageCandidate = new LanguageCandidate(tempLanguageCandidate);
                ArrayInterface_LanguageCandidateArray_SetAt(m_classPointer, uiIndex, ref cLanguageCandidate, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
        }
    }

    /// <summary>
    /// Appends one element. Compared with SetAt and InsertAt it adds a branch for the barcode
    /// engine interfaces.
    /// </summary>
    internal void
    AddTail<T>(
        T toAdd)
    {
        var exception= new idrs_exception();

        // Checked on the static type T, so a CIDRSObj subclass always takes the pointer route,
        // even if it also implements an engine interface.
        if (typeof(T).IsSubclassOf(typeof(CIDRSObj)))
        {
            // Cast through object because T has no constraint.
            var xCIDRSObj = (CIDRSObj)(object)toAdd;
            var xInternal = xCIDRSObj.GetPointer();
            var xStorage = xInternal;

            ArrayInterface_AddTail(m_classPointer, xStorage, ref exception);
            if (exception.ErrorCode != 0) throw new CIDRSException(exception);
        }
        else if (toAdd is IBarcodeEnginePreprocess || toAdd is IBarcodeEnginePostprocess)
        {
            // WGBarcodeEngineOperations supplies the native pointer for the engine. It then goes
            // through the same generic append as objects.
            ArrayInterface_AddTail(m_classPointer, WGBarcodeEngineOperations.GetPointer(toAdd), ref exception);
            if (exception.ErrorCode != 0) throw new CIDRSException(exception);
        }
        else
        {
            // The enum and struct cases that follow mirror those in SetAt, using the AddTail entry
            // points.
            dynamic xObject = toAdd;
            var managedType = typeof(T);
            if (managedType == typeof(PageOrientation))
            {
                ArrayInterface_PageOrientationArray_AddTail(m_classPointer, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(Language))
            {
                ArrayInterface_LanguageArray_AddTail(m_classPointer, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(BarcodeType))
            {
                ArrayInterface_BarcodeTypeArray_AddTail(m_classPointer, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(BarcodeCapability))
            {
                ArrayInterface_BarcodeCapabilityArray_AddTail(m_classPointer, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(BarcodeEncoding))
            {
                ArrayInterface_BarcodeEncodingArray_AddTail(m_classPointer, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            // Point appends need a local IDRS_POINT because the import takes it by ref.
            if (managedType == typeof(CIDRSPoint))
            {
                var tempPoint = (CIDRSPoint)xObject;
                var cIDRSPoint = new IDRS_POINT(tempPoint);
                ArrayInterface_PointArray_AddTail(m_classPointer, ref cIDRSPoint, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            // Candidate appends build a local LanguageCandidate for the by-ref parameter.
            if (managedType == typeof(CLanguageCandidate))
            {
                var tempLanguageCandidate = (CLanguageCandidate)xObject;
                var cLanguageCandidate = new LanguageCandidate(tempLanguageCandidate);
                ArrayInterface_LanguageCandidateArray_AddTail(m_classPointer, ref cLanguageCandidate, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
        }
    }

    /// <summary>
    /// Inserts at uiIndex using the same three routes as SetAt: pointer, typed enum and by-ref
    /// struct. Unlike AddTail it has no engine-interface branch.
    /// </summary>
    internal void
    InsertAt<T>(
        uint uiIndex,
        T toInsert)
    {
        var exception= new idrs_exception();

        // The test uses the static type, so only CIDRSObj subclasses pass their native pointer.
        if (typeof(T).IsSubclassOf(typeof(CIDRSObj)))
        {
            var xCIDRSObj = (CIDRSObj)(object)toInsert;
            var xInternal = xCIDRSObj.GetPointer();
            var xStorage = xInternal;

            ArrayInterface_InsertAt(m_classPointer, uiIndex, xStorage, ref exception);
            if (exception.ErrorCode != 0) throw new CIDRSException(exception);
        }
        else
        {
            // dynamic carries enum values to the matching typed insert import.
            dynamic xObject = toInsert;
            var managedType = typeof(T);
            if (managedType == typeof(PageOrientation))
            {
                ArrayInterface_PageOrientationArray_InsertAt(m_classPointer, uiIndex, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(Language))
            {
                ArrayInterface_LanguageArray_InsertAt(m_classPointer, uiIndex, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(BarcodeType))
            {
                ArrayInterface_BarcodeTypeArray_InsertAt(m_classPointer, uiIndex, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(BarcodeCapability))
            {
                ArrayInterface_BarcodeCapabilityArray_InsertAt(m_classPointer, uiIndex, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            if (managedType == typeof(BarcodeEncoding))
            {
                ArrayInterface_BarcodeEncodingArray_InsertAt(m_classPointer, uiIndex, xObject, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            // The managed point is turned into a native struct for the by-ref insert.
            if (managedType == typeof(CIDRSPoint))
            {
                var tempPoint = (CIDRSPoint)xObject;
                var cIDRSPoint = new IDRS_POINT(tempPoint);
                ArrayInterface_PointArray_InsertAt(m_classPointer, uiIndex, ref cIDRSPoint, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
            // The managed candidate is turned into a native struct for the by-ref insert.
            if (managedType == typeof(CLanguageCandidate))
            {
                var tempLanguageCandidate = (CLanguageCandidate)xObject;
                var cLanguageCandidate = new LanguageCandidate(tempLanguageCandidate);
                ArrayInterface_LanguageCandidateArray_InsertAt(m_classPointer, uiIndex, ref cLanguageCandidate, ref exception);
                if (exception.ErrorCode != 0) throw new CIDRSException(exception);
            }
        }
    }

    /// <summary>
    /// Returns the native element count. UpdateArray calls this on each loop pass, so its cost and
    /// its possible throw recur per element.
    /// </summary>
    internal uint
    GetCount()
    {
        var exception= new idrs_exception();

        var iResult = ArrayInterface_GetCount(m_classPointer, ref exception);
        if (exception.ErrorCode != 0) throw new CIDRSException(exception);
        else return iResult;
    }

    /// <summary>
    /// The value comes straight from the native side, and this wrapper adds no hashing of its own.
    /// </summary>
    internal ulong
    GetHash()
    {
        var exception= new idrs_exception();

        var iResult = ArrayInterface_GetHash(m_classPointer, ref exception);
        if (exception.ErrorCode != 0) throw new CIDRSException(exception);
        else return iResult;
    }

    /// <summary>
    /// Returns the raw element pointer without wrapping it. UpdateArray builds the managed object
    /// around the result.
    /// </summary>
    internal nint
    GetAt(
        uint uiIndex)
    {
        var exception= new idrs_exception();

        var iResult = ArrayInterface_GetAt(m_classPointer, uiIndex, ref exception);
        if (exception.ErrorCode != 0) throw new CIDRSException(exception);
        else return iResult;
    }

    /// <summary>
    /// The range is given as a first index and a count, forwarded unchanged to the native side.
    /// </summary>
    internal void
    RemoveAt(
        uint uiFirstEltIndex,
        uint uiCount)
    {
        var exception= new idrs_exception();

        ArrayInterface_RemoveAt(m_classPointer, uiFirstEltIndex, uiCount, ref exception);
        if (exception.ErrorCode != 0) throw new CIDRSException(exception);
    }

    /// <summary>
    /// Clears all elements through one native call. The handle stays usable afterwards.
    /// </summary>
    internal void
    RemoveAll()
    {
        var exception= new idrs_exception();

        ArrayInterface_RemoveAll(m_classPointer, ref exception);
        if (exception.ErrorCode != 0) throw new CIDRSException(exception);
    }

    /// <summary>
    /// Releases the native array, but only if this wrapper owns it.
    /// </summary>
    internal void
    Destroy()
    {
        // Borrowed handles, and those from a Create that failed, are never freed here. That is the
        // case when the flag is false.
        if (!m_isClassPointerFromCreate) return;
        // Returns early when there is no handle, including after an earlier successful Destroy.
        if (m_classPointer == IntPtr.Zero) return;

        var exception = new idrs_exception();
        ArrayInterface_Destroy(m_classPointer, ref exception);
        // If the native release reports an error, this throws before the handle is cleared. The
        // wrapper then still holds the handle.
        if (exception.ErrorCode != 0) throw new CIDRSException(exception);

        // Zeroing the handle makes a second Destroy return early at the zero-handle check instead
        // of releasing the same handle twice.
        m_classPointer = IntPtr.Zero;
    }
}
}
