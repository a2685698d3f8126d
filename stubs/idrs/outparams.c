/*
 * Stand-in for the idrs engine: the parameters of document writing.
 * The output parameters of each format (COutputParams and CPdf/Docx/Rtf/Odt/Xlsx/Pptx/Text/Xml/
 * Epub/HtmlOutputParams), page sizes, JPEG and PDF compression, encryption, bookmark options,
 * the PDF custom (XMP) metadata tree, document metadata, metadata info and attachments.
 * They only hold what is set; writer.c reads them by the same names when it writes a document.
 */
#define _GNU_SOURCE
#include "idrs.h"
#include "imageio.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* OutputFormat values, the same as the C# enum */
enum { OF_PDF = 0, OF_TEXT = 1, OF_RTF = 2, OF_DOCX = 3, OF_XLSX = 4, OF_XML = 5, OF_ODT = 6, OF_PPTX = 7, OF_EPUB = 8, OF_HTML = 9 };
/* PdfCustomMetadataResourceType */
enum { RES_CONTAINER = 0, RES_PROPERTY_LIST = 1 };

/* A new output parameters object of class cls for format fmt; its creation argument is stored under
   the name of its lone getter. */
static void *params_new(const char *cls, int fmt, const char *arg, int32_t value)
{
    idrs_obj *o = obj_new(cls);
    set_int(o, "OutputFormat", fmt);
    if (arg)
        set_int(o, arg, value);
    return handle_take(o);
}

#define GETTER_INT(CLS, NAME) \
    EXPORT int32_t CLS##_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Get" #NAME); return o ? (int32_t)prop_int(o, #NAME, 0) : 0; }

/* ---- COutputParams: every format's parameters answer for the base class ------------------ */
GETTER_INT(COutputParams, OutputFormat)

/* ---- PDF ------------------------------------------------------------------------------- */
EXPORT void *CPdfOutputParams_Create(int32_t version, int32_t display, idrs_exception *e)
{
    void *h = params_new("CPdfOutputParams", OF_PDF, "PdfVersion", version);
    set_int(O(h), "PageDisplay", display);
    return h;
}
EXPORT void CPdfOutputParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
GETTER_INT(CPdfOutputParams, PdfVersion)
GETTER_INT(CPdfOutputParams, PageDisplay)
PROP_INT(CPdfOutputParams, EmbedFonts, int32_t, 0)
PROP_INT(CPdfOutputParams, UseOriginalRotation, int32_t, 0)
PROP_OBJ(CPdfOutputParams, BookmarksOptions)
PROP_OBJ(CPdfOutputParams, DocumentSeparationOptions)
PROP_OBJ(CPdfOutputParams, EncryptionOptions)
PROP_OBJ(CPdfOutputParams, PdfCompressionOptions)
PROP_OBJ(CPdfOutputParams, PdfCustomMetadata)

/* ---- The other formats ----------------------------------------------------------------- */
#define LAYOUT_PARAMS(CLS, FMT) \
    EXPORT void *CLS##_Create(int32_t layout, idrs_exception *e) { return params_new(#CLS, FMT, "PageLayout", layout); } \
    EXPORT void CLS##_Destroy(void *h, idrs_exception *e) { handle_destroy(h); } \
    GETTER_INT(CLS, PageLayout) \
    PROP_OBJ(CLS, JpegCompressionOptions)

LAYOUT_PARAMS(CDocxOutputParams, OF_DOCX)
PROP_OBJ(CDocxOutputParams, PageSizeOptions)
LAYOUT_PARAMS(CRtfOutputParams, OF_RTF)
PROP_OBJ(CRtfOutputParams, PageSizeOptions)
LAYOUT_PARAMS(COdtOutputParams, OF_ODT)
PROP_OBJ(COdtOutputParams, PageSizeOptions)
LAYOUT_PARAMS(CHtmlOutputParams, OF_HTML)

EXPORT void *CXlsxOutputParams_Create(int32_t layout, idrs_exception *e) { return params_new("CXlsxOutputParams", OF_XLSX, "SpreadsheetLayout", layout); }
EXPORT void CXlsxOutputParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
GETTER_INT(CXlsxOutputParams, SpreadsheetLayout)
PROP_OBJ(CXlsxOutputParams, JpegCompressionOptions)

EXPORT void *CPptxOutputParams_Create(int32_t size, idrs_exception *e) { return params_new("CPptxOutputParams", OF_PPTX, "SlideSize", size); }
EXPORT void CPptxOutputParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
GETTER_INT(CPptxOutputParams, SlideSize)
PROP_OBJ(CPptxOutputParams, JpegCompressionOptions)

EXPORT void *CTextOutputParams_Create(int32_t encoding, idrs_exception *e) { return params_new("CTextOutputParams", OF_TEXT, "CharacterEncoding", encoding); }
EXPORT void CTextOutputParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
GETTER_INT(CTextOutputParams, CharacterEncoding)

EXPORT void *CXmlOutputParams_Create(int32_t schema, idrs_exception *e) { return params_new("CXmlOutputParams", OF_XML, "XmlSchema", schema); }
EXPORT void CXmlOutputParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
GETTER_INT(CXmlOutputParams, XmlSchema)

EXPORT void *CEpubOutputParams_Create(idrs_exception *e) { return params_new("CEpubOutputParams", OF_EPUB, NULL, 0); }
EXPORT void CEpubOutputParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

/* ---- Page sizes: one bit for each (PageSize, PaperOrientation) pair ---------------------- */
LIFECYCLE(CPageSizeOptions)

static int page_size_bit(int32_t size, int32_t orientation, idrs_exception *e, const char *where)
{
    if (size < 0 || size > 4 || orientation < 0 || orientation > 1)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return -1;
    }
    return size * 2 + orientation;
}

EXPORT void CPageSizeOptions_EnablePageSize(void *h, int32_t size, int32_t orientation, int32_t enable, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageSizeOptions_EnablePageSize");
    int bit = o ? page_size_bit(size, orientation, e, "CPageSizeOptions_EnablePageSize") : -1;
    if (bit < 0)
        return;
    int64_t v = prop_int(o, "PageSizes", 0);
    set_int(o, "PageSizes", enable ? (v | (1 << bit)) : (v & ~(1 << bit)));
}

EXPORT int32_t CPageSizeOptions_IsPageSizeEnabled(void *h, int32_t size, int32_t orientation, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageSizeOptions_IsPageSizeEnabled");
    int bit = o ? page_size_bit(size, orientation, e, "CPageSizeOptions_IsPageSizeEnabled") : -1;
    return bit >= 0 && (prop_int(o, "PageSizes", 0) >> bit) & 1;
}

/* ---- Compression, encryption, bookmarks ------------------------------------------------ */
LIFECYCLE(CJpegCompressionOptions)
PROP_INT(CJpegCompressionOptions, CompressionQuality, int32_t, 0)

LIFECYCLE(CPdfCompressionOptions)
PROP_INT(CPdfCompressionOptions, BitonalFormat, int32_t, 0)
PROP_INT(CPdfCompressionOptions, ColorFormat, int32_t, 0)
PROP_INT(CPdfCompressionOptions, CompressionQuality, int32_t, 0)

EXPORT void *CEncryptionOptions_Create(int32_t algorithm, idrs_exception *e)
{
    idrs_obj *o = obj_new("CEncryptionOptions");
    set_int(o, "EncryptionLevel", algorithm);
    return handle_take(o);
}
EXPORT void CEncryptionOptions_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
GETTER_INT(CEncryptionOptions, EncryptionLevel)
PROP_INT(CEncryptionOptions, EditPermission, int32_t, 0)
PROP_INT(CEncryptionOptions, PrintPermission, int32_t, 0)
PROP_INT(CEncryptionOptions, EnableContentCopy, int32_t, 0)
PROP_INT(CEncryptionOptions, EnableTextAccess, int32_t, 0)
PROP_STR(CEncryptionOptions, OwnerPassword)
PROP_STR(CEncryptionOptions, UserPassword)

/* CBookmarksOptions_GenerateBookmarks is in writer.c, beside the reading of page contents. */
LIFECYCLE(CBookmarksOptions)
PROP_INT(CBookmarksOptions, BookmarksMode, int32_t, 0)

/* ---- PDF custom metadata: containers and property lists hold their items in order -------- */
static void *resource_new(const char *cls, int type)
{
    idrs_obj *o = obj_new(cls);
    set_int(o, "PdfCustomMetadataType", type);
    return handle_take(o);
}

PROP_STR(CPdfCustomMetadataResource, Description)
PROP_STR(CPdfCustomMetadataResource, NamespaceName)
PROP_STR(CPdfCustomMetadataResource, NamespacePrefix)
GETTER_INT(CPdfCustomMetadataResource, PdfCustomMetadataType)

EXPORT void CPdfCustomMetadataResource_SetNamespace(void *h, void *prefix, void *name, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPdfCustomMetadataResource_SetNamespace");
    if (!o)
        return;
    set_str(o, "NamespacePrefix", str_c(prefix));
    set_str(o, "NamespaceName", str_c(name));
}

/* The whole document's metadata: a container without a name */
EXPORT void *CPdfCustomMetadata_Create(idrs_exception *e) { return resource_new("CPdfCustomMetadata", RES_CONTAINER); }
EXPORT void CPdfCustomMetadata_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT void *CPdfCustomMetadataContainer_Create(void *name, idrs_exception *e)
{
    void *h = resource_new("CPdfCustomMetadataContainer", RES_CONTAINER);
    set_str(O(h), "ContainerName", str_c(name));
    return h;
}
EXPORT void CPdfCustomMetadataContainer_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT void *CPdfCustomMetadataContainer_GetContainerName(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPdfCustomMetadataContainer_GetContainerName");
    return o ? str_new(prop_str(o, "ContainerName")) : NULL;
}

/* The items of a container ("Resources") or a property list ("Properties") */
static idrs_obj *items(void *h, const char *name, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    return o ? prop_array(o, name, ARR_OBJ) : NULL;
}

static void items_add(void *h, const char *name, void *item, idrs_exception *e, const char *where)
{
    idrs_obj *a = items(h, name, e, where);
    if (a && need(item, e, where))
        arr_add_obj(a, O(item));
}

static void *items_at(void *h, const char *name, uint32_t i, idrs_exception *e, const char *where)
{
    idrs_obj *a = items(h, name, e, where);
    if (a && i >= arr_count(a))
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, where);
    return a && i < arr_count(a) ? handle_new(arr_obj_at(a, i)) : NULL;
}

static void items_remove(void *h, const char *name, uint32_t i, uint32_t all, idrs_exception *e, const char *where)
{
    idrs_obj *a = items(h, name, e, where);
    if (!a)
        return;
    void *t = handle_new(a);
    ArrayInterface_RemoveAt(t, all ? 0 : i, all ? arr_count(a) : 1, e);
    handle_destroy(t);
}

EXPORT void CPdfCustomMetadataContainer_Add(void *h, void *res, idrs_exception *e)
{
    items_add(h, "Resources", res, e, "CPdfCustomMetadataContainer_Add");
}
EXPORT void CPdfCustomMetadataContainer_Add2(void *h, void **res, uint32_t n, idrs_exception *e)
{
    for (uint32_t i = 0; i < n && !FAILED(e); i++)
        items_add(h, "Resources", res[i], e, "CPdfCustomMetadataContainer_Add2");
}
EXPORT uint32_t CPdfCustomMetadataContainer_GetCount(void *h, idrs_exception *e)
{
    return arr_count(items(h, "Resources", e, "CPdfCustomMetadataContainer_GetCount"));
}
EXPORT void *CPdfCustomMetadataContainer_GetAt(void *h, uint32_t i, idrs_exception *e)
{
    return items_at(h, "Resources", i, e, "CPdfCustomMetadataContainer_GetAt");
}
EXPORT void CPdfCustomMetadataContainer_RemoveAt(void *h, uint32_t i, idrs_exception *e)
{
    items_remove(h, "Resources", i, 0, e, "CPdfCustomMetadataContainer_RemoveAt");
}
EXPORT void CPdfCustomMetadataContainer_RemoveAll(void *h, idrs_exception *e)
{
    items_remove(h, "Resources", 0, 1, e, "CPdfCustomMetadataContainer_RemoveAll");
}

EXPORT void *CPdfCustomMetadataPropertyList_Create(idrs_exception *e) { return resource_new("CPdfCustomMetadataPropertyList", RES_PROPERTY_LIST); }
EXPORT void CPdfCustomMetadataPropertyList_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT void CPdfCustomMetadataPropertyList_AddProperty(void *h, void *p, idrs_exception *e)
{
    items_add(h, "Properties", p, e, "CPdfCustomMetadataPropertyList_AddProperty");
}
EXPORT void CPdfCustomMetadataPropertyList_AddPropertyList(void *h, void *l, idrs_exception *e)
{
    items_add(h, "Properties", l, e, "CPdfCustomMetadataPropertyList_AddPropertyList");
}
EXPORT uint32_t CPdfCustomMetadataPropertyList_GetCount(void *h, idrs_exception *e)
{
    return arr_count(items(h, "Properties", e, "CPdfCustomMetadataPropertyList_GetCount"));
}
EXPORT void *CPdfCustomMetadataPropertyList_GetAt(void *h, uint32_t i, idrs_exception *e)
{
    return items_at(h, "Properties", i, e, "CPdfCustomMetadataPropertyList_GetAt");
}
EXPORT void CPdfCustomMetadataPropertyList_RemoveAt(void *h, uint32_t i, idrs_exception *e)
{
    items_remove(h, "Properties", i, 0, e, "CPdfCustomMetadataPropertyList_RemoveAt");
}
EXPORT void CPdfCustomMetadataPropertyList_RemoveAll(void *h, idrs_exception *e)
{
    items_remove(h, "Properties", 0, 1, e, "CPdfCustomMetadataPropertyList_RemoveAll");
}

EXPORT void *CPdfCustomMetadataProperty_Create(void *name, void *value, idrs_exception *e)
{
    idrs_obj *o = obj_new("CPdfCustomMetadataProperty");
    set_str(o, "PropertyName", str_c(name));
    set_str(o, "PropertyValue", str_c(value));
    return handle_take(o);
}
EXPORT void CPdfCustomMetadataProperty_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_STR(CPdfCustomMetadataProperty, PropertyName)
PROP_STR(CPdfCustomMetadataProperty, PropertyValue)

/* ---- Document metadata ------------------------------------------------------------------ */
LIFECYCLE(CDocumentMetadata)
PROP_ARR(CDocumentMetadata, Attachments, ARR_OBJ)
PROP_ARR(CDocumentMetadata, Bookmarks, ARR_OBJ)
PROP_ARR(CDocumentMetadata, DigitalSignatures, ARR_OBJ)

/* The document information always exists, so that a caller can fill it in place. */
EXPORT void *CDocumentMetadata_GetMetadataInfo(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDocumentMetadata_GetMetadataInfo");
    return o ? handle_new(prop_obj_new(o, "MetadataInfo", "CMetadataInfo")) : NULL;
}
EXPORT void CDocumentMetadata_SetMetadataInfo(void *h, void *v, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDocumentMetadata_SetMetadataInfo");
    if (o)
        set_obj(o, "MetadataInfo", O(v));
}

LIFECYCLE(CMetadataInfo)
PROP_STR(CMetadataInfo, Author)
PROP_STR(CMetadataInfo, Category)
PROP_STR(CMetadataInfo, Comment)
PROP_STR(CMetadataInfo, Company)
PROP_STR(CMetadataInfo, CreationTime)
PROP_STR(CMetadataInfo, Creator)
PROP_STR(CMetadataInfo, Description)
PROP_STR(CMetadataInfo, Keywords)
PROP_STR(CMetadataInfo, Manager)
PROP_STR(CMetadataInfo, Producer)
PROP_STR(CMetadataInfo, Subject)
PROP_STR(CMetadataInfo, Title)

/* ---- Attachments: a file's content is read when the document is written, unless copied now;
        a stream's content is always read now, since the caller's stream may be gone by then. */
static idrs_obj *attachment_new(void *name, int32_t type)
{
    idrs_obj *o = obj_new("CAttachment");
    set_str(o, "AttachFileName", str_c(name));
    set_int(o, "AttachmentType", type);
    return o;
}

EXPORT void *CAttachment_Create(void *name, int32_t type, void *path, int32_t copy, idrs_exception *e)
{
    FILE *f = fopen(str_c(path), "rb");
    if (!f)
    {
        idrs_fail(e, IDRS_ERROR_FILE_OPEN, "CAttachment_Create");
        return NULL;
    }
    idrs_obj *o = attachment_new(name, type);
    set_str(o, "FilePath", str_c(path));
    if (copy)
    {
        size_t n = 0;
        uint8_t *b = file_read_all(f, &n);
        set_bytes(o, "Content", b, (uint32_t)n);
        free(b);
    }
    fclose(f);
    return handle_take(o);
}

EXPORT void *CAttachment_Create3(void *name, int32_t type, void *stream, int32_t copy, idrs_exception *e)
{
    if (!need(stream, e, "CAttachment_Create3"))
        return NULL;
    char *b = NULL;
    size_t n = 0;
    FILE *m = open_memstream(&b, &n);
    char chunk[4096];
    uint32_t k;
    while (!FAILED(e) && (k = IByteStream_Read(stream, chunk, sizeof chunk, e)) > 0)
        fwrite(chunk, 1, k, m);
    fclose(m);
    idrs_obj *o = NULL;
    if (!FAILED(e))
    {
        o = attachment_new(name, type);
        set_bytes(o, "Content", (const uint8_t *)b, (uint32_t)n);
    }
    free(b);
    return handle_take(o);
}

EXPORT void CAttachment_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
