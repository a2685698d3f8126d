/*
 * Stand-in for the idrs engine: the types shared by the C# boundary and every file of this folder.
 * The real engine cannot be had; this plain stand-in is written from the calls that src/ makes.
 * It keeps objects, properties, arrays, strings and pixels for real, and replaces the engine's
 * recognisers and renderers by the plain rules the README describes.
 */
#ifndef IDRS_STANDIN_H
#define IDRS_STANDIN_H

#include <stdint.h>
#include <stddef.h>

#define EXPORT __attribute__((visibility("default")))

/* ---- Errors: idrs_exception, last argument of almost every call -------------------------- */
typedef struct
{
    uint32_t ErrorCode;   /* IDRS_ERROR; 0 is success */
    char *SourceFile;     /* UTF-8, malloc'd; freed by CIDRSException_ClearBuffer */
} idrs_exception;

/* IDRS_ERROR values, the same as the C# enum IDRS_ERROR */
enum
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
};

/* Sets the error (first one wins), names where it arose, and sends it to the loggers. */
void idrs_fail(idrs_exception *e, uint32_t code, const char *where);
#define FAILED(e) ((e) != NULL && (e)->ErrorCode != 0)

/* ---- Structs crossing by value ---------------------------------------------------------- */
typedef struct { int32_t iLeft, iTop, iRight, iBottom; } IDRS_RECT;
typedef struct { int32_t iX, iY; } IDRS_POINT;
typedef struct { uint8_t ucRed, ucGreen, ucBlue; } IDRS_COLOR;
typedef struct { uint8_t ucRed, ucGreen, ucBlue; } IDRS_COLOR2;
typedef struct { int32_t evLanguage; uint32_t uiConfidenceLevel; } LanguageCandidate;
typedef struct { int32_t X, Y; } SkewInfo;

/* ---- Enum values the stand-in interprets (same numbers as the C# enums) ------------------ */
enum { COLOR_UNKNOWN = 0, COLOR_BW = 1, COLOR_GREY = 2, COLOR_COLOR = 3 };          /* ColorMode */
enum { SEV_DEBUG = 0, SEV_INFO = 1, SEV_WARNING = 2, SEV_ERROR = 3, SEV_CRITICAL = 4 }; /* SeverityLevel */
enum { SEEK_BEGIN = 0, SEEK_CURRENT = 1, SEEK_END_ = 2 };                          /* SeekPosition */
enum { ZONE_TEXT = 0, ZONE_GRAPHIC = 1, ZONE_TABLE = 2 };                          /* ZoneType */

/* ---- Strings: idrs_string* handles, UTF-8 --------------------------------------------- */
typedef struct { char *buf; uint32_t len; } idrs_string;
idrs_string *str_new(const char *utf8);          /* new handle, C# destroys it */
const char *str_c(const void *s);                /* "" for NULL */

/* ---- Objects: reference counted, reached through ClassPointer handles ------------------ */
typedef struct idrs_obj idrs_obj;
typedef struct { idrs_obj *ptr; int32_t evClassType; } ClassPointer;   /* a handle */

enum { P_INT, P_DBL, P_STR, P_OBJ, P_RECT, P_POINT, P_COLOR, P_BYTES };
typedef struct prop
{
    struct prop *next;
    char *name;
    int kind;
    union
    {
        int64_t i;
        double d;
        char *s;
        idrs_obj *o;
        IDRS_RECT r;
        IDRS_POINT p;
        IDRS_COLOR c;
        struct { uint8_t *b; uint32_t n; } bytes;
    } v;
} prop;

struct idrs_obj
{
    idrs_obj *self;                /* first field: the object's own address (CIDRSObjeCompare) */
    const char *cls;               /* class name, e.g. "CPageWord" (a string literal) */
    int refs;
    prop *props;                   /* named properties, keyed by the Get/Set suffix of the entry point */
    void *data;                    /* the area's own payload (pixels, array storage, callbacks...) */
    void (*free_data)(idrs_obj *); /* frees data when the last reference goes */
};

idrs_obj *obj_new(const char *cls);              /* refs = 1, owned by the caller */
idrs_obj *obj_retain(idrs_obj *o);
void obj_release(idrs_obj *o);
int obj_is(const idrs_obj *o, const char *cls);  /* class name equals cls */
void obj_free_data(idrs_obj *o);                 /* a free_data for data that is one malloc'd block */

void *handle_new(idrs_obj *o);                   /* new handle taking a new reference; NULL for NULL */
void *handle_take(idrs_obj *o);                  /* new handle taking over the caller's reference */
idrs_obj *O(const void *handle);                 /* the object behind a handle, or NULL */
/* The object behind a handle; on NULL sets IDRS_ERROR_NULL_OBJECT naming `where` and returns NULL. */
idrs_obj *need(const void *handle, idrs_exception *e, const char *where);
void handle_destroy(void *handle);               /* releases the handle's reference, frees it */

/* Properties. Getters return the default when the property was never set. */
int64_t prop_int(const idrs_obj *o, const char *name, int64_t def);
void set_int(idrs_obj *o, const char *name, int64_t v);
void set_dbl(idrs_obj *o, const char *name, double v);
const char *prop_str(const idrs_obj *o, const char *name);      /* "" when unset */
void set_str(idrs_obj *o, const char *name, const char *v);
idrs_obj *prop_obj(const idrs_obj *o, const char *name);        /* borrowed, NULL when unset */
void set_obj(idrs_obj *o, const char *name, idrs_obj *v);       /* retains v, releases the old one */
idrs_obj *prop_obj_new(idrs_obj *o, const char *name, const char *cls); /* get, or create and store */
IDRS_RECT prop_rect(const idrs_obj *o, const char *name);
void set_rect(idrs_obj *o, const char *name, IDRS_RECT v);
IDRS_POINT prop_point(const idrs_obj *o, const char *name);
void set_point(idrs_obj *o, const char *name, IDRS_POINT v);
IDRS_COLOR prop_color(const idrs_obj *o, const char *name);
void set_color(idrs_obj *o, const char *name, IDRS_COLOR v);
const uint8_t *prop_bytes(const idrs_obj *o, const char *name, uint32_t *n);
void set_bytes(idrs_obj *o, const char *name, const uint8_t *b, uint32_t n);
int has_prop(const idrs_obj *o, const char *name);

/* Accessor macros for plain property pairs: CLS_GetNAME / CLS_SetNAME store under "NAME". */
#define PROP_INT(CLS, NAME, T, DEF) \
    EXPORT T CLS##_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Get" #NAME); return o ? (T)prop_int(o, #NAME, DEF) : (T)0; } \
    EXPORT void CLS##_Set##NAME(void *h, T v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Set" #NAME); if (o) set_int(o, #NAME, (int64_t)v); }
#define PROP_STR(CLS, NAME) \
    EXPORT void *CLS##_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Get" #NAME); return o ? str_new(prop_str(o, #NAME)) : NULL; } \
    EXPORT void CLS##_Set##NAME(void *h, void *v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Set" #NAME); if (o) set_str(o, #NAME, str_c(v)); }
/* An object (or array) property: the getter returns a new handle to the stored object, or NULL. */
#define PROP_OBJ(CLS, NAME) \
    EXPORT void *CLS##_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Get" #NAME); return o ? handle_new(prop_obj(o, #NAME)) : NULL; } \
    EXPORT void CLS##_Set##NAME(void *h, void *v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Set" #NAME); if (o) set_obj(o, #NAME, O(v)); }
/* An array property that always exists: created empty (elements of kind K) on first read. */
#define PROP_ARR(CLS, NAME, K) \
    EXPORT void *CLS##_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Get" #NAME); return o ? handle_new(prop_array(o, #NAME, K)) : NULL; } \
    EXPORT void CLS##_Set##NAME(void *h, void *v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Set" #NAME); if (o) set_obj(o, #NAME, O(v)); }
#define PROP_RECT(CLS, NAME) \
    EXPORT IDRS_RECT CLS##_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Get" #NAME); IDRS_RECT z = {0, 0, 0, 0}; return o ? prop_rect(o, #NAME) : z; } \
    EXPORT void CLS##_Set##NAME(void *h, IDRS_RECT *v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Set" #NAME); if (o && v) set_rect(o, #NAME, *v); }
/* An integer whose setter takes it by reference (C# passes it `ref`) */
#define PROP_INT_REF(CLS, NAME, T, DEF) \
    EXPORT T CLS##_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Get" #NAME); return o ? (T)prop_int(o, #NAME, DEF) : (T)0; } \
    EXPORT void CLS##_Set##NAME(void *h, T *v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Set" #NAME); if (o && v) set_int(o, #NAME, (int64_t)*v); }
/* A colour: set as IDRS_COLOR by reference, read through CLS_GetNAME_internal as IDRS_COLOR2 */
#define PROP_COLOR(CLS, NAME) \
    EXPORT IDRS_COLOR2 CLS##_Get##NAME##_internal(void *h, idrs_exception *e) \
    { \
        idrs_obj *o = need(h, e, #CLS "_Get" #NAME); \
        IDRS_COLOR c = o ? prop_color(o, #NAME) : (IDRS_COLOR){0, 0, 0}; \
        return (IDRS_COLOR2){c.ucRed, c.ucGreen, c.ucBlue}; \
    } \
    EXPORT void CLS##_Set##NAME(void *h, IDRS_COLOR *v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Set" #NAME); if (o && v) set_color(o, #NAME, *v); }
/* Create/Destroy of a plain object class. */
#define LIFECYCLE(CLS) \
    EXPORT void *CLS##_Create(idrs_exception *e) { return handle_take(obj_new(#CLS)); } \
    EXPORT void CLS##_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

/* ---- Arrays (ArrayInterface): idrs_obj of class "Array" ------------------------------- */
enum { ARR_OBJ, ARR_INT, ARR_POINT, ARR_LANGCAND };
idrs_obj *array_new(int kind);
idrs_obj *prop_array(idrs_obj *o, const char *name, int kind);  /* get, or create empty and store */
uint32_t arr_count(const idrs_obj *a);                          /* 0 for NULL */
int arr_kind(const idrs_obj *a);                                /* ARR_*, the kind given to array_new */
idrs_obj *arr_obj_at(const idrs_obj *a, uint32_t i);             /* borrowed */
int32_t arr_int_at(const idrs_obj *a, uint32_t i);
IDRS_POINT arr_point_at(const idrs_obj *a, uint32_t i);
LanguageCandidate arr_langcand_at(const idrs_obj *a, uint32_t i);
void arr_add_obj(idrs_obj *a, idrs_obj *v);                      /* retains v */
void arr_add_int(idrs_obj *a, int32_t v);
void arr_add_point(idrs_obj *a, IDRS_POINT v);
void arr_add_langcand(idrs_obj *a, LanguageCandidate v);
void arr_clear(idrs_obj *a);

/* ---- Images: the payload (data) of a "CImage" object -------------------------------- */
typedef struct
{
    uint32_t w, h;
    int32_t mode;          /* ColorMode */
    uint32_t dpi;
    uint8_t *px;           /* BW: 1 byte a pixel, 1 = black; grey: 1 byte; colour: 3 bytes RGB */
} idrs_image;
idrs_obj *image_new(uint32_t w, uint32_t h, int32_t mode, uint32_t dpi);   /* white pixels */
idrs_image *image_of(const idrs_obj *o);          /* NULL when o is not an image or holds no bitmap */
void image_reset(idrs_obj *o, uint32_t w, uint32_t h, int32_t mode, uint32_t dpi); /* new white bitmap */
uint8_t img_grey(const idrs_image *im, uint32_t x, uint32_t y);  /* 0 black .. 255 white */
int img_dark(const idrs_image *im, uint32_t x, uint32_t y);      /* grey < 128 */
uint32_t img_bpp(int32_t mode);                   /* 1, 8 or 24 */

/* ---- Polygons: a "CPolygon" keeps its corners in its point array "Points" (polygon.c) */
idrs_obj *polygon_of(IDRS_RECT r);               /* a new CPolygon holding the 4 corners of r */
IDRS_RECT polygon_box(const idrs_obj *p);        /* the smallest rectangle holding every point of p */

/* ---- Page content: the tree that recognition builds and writing reads (content.c) ------ */
/* A new content-model object of class cls, with the box r as its "BoundingPolygon" */
idrs_obj *node_new(const char *cls, IDRS_RECT r);
/* Adds the child to the owner's array `name` and drops the caller's reference */
void add_child(idrs_obj *owner, const char *name, idrs_obj *child);

/* ---- Progress: the IProgressPageProcessing callback (ocr.c) ------------------------ */
/* Reports pct to the callback cb (may be NULL) and checks its abort flag: 0 when aborted */
int progress(idrs_obj *cb, uint32_t pct, idrs_exception *e, const char *where);

/* ---- Entry points that other files call, by the file that defines them ------------ */
/* core.c */
EXPORT void ArrayInterface_SetAt(void *h, uint32_t i, void *v, idrs_exception *e);
EXPORT void ArrayInterface_RemoveAt(void *h, uint32_t first, uint32_t count, idrs_exception *e);
/* image.c */
EXPORT void *CImage_Clone(void *h, idrs_exception *e);
EXPORT void CImage_Destroy(void *h, idrs_exception *e);
EXPORT int32_t CImageLimits_CheckPageLimits2(uint32_t w, uint32_t h, idrs_exception *e);
/* page.c */
EXPORT uint32_t CPage_GetWidth(void *h, idrs_exception *e);
EXPORT uint32_t CPage_GetHeight(void *h, idrs_exception *e);
EXPORT uint32_t CPage_GetResolution(void *h, idrs_exception *e);
/* imageio.c: IByteStream, over the caller's callbacks */
typedef uint32_t (*rw_fn)(void *mem, uint32_t n);
typedef uint64_t (*seek_fn)(int64_t off, int32_t pos);
typedef int32_t (*flag_fn)(void);
EXPORT void *IByteStream_Create(rw_fn read, rw_fn write, seek_fn seek, flag_fn is_open, flag_fn is_write_open,
                                flag_fn is_read_open, idrs_exception *e);
EXPORT void IByteStream_Destroy(void *h, idrs_exception *e);
EXPORT uint32_t IByteStream_Read(void *h, void *mem, uint32_t n, idrs_exception *e);
EXPORT uint32_t IByteStream_Write(void *h, void *mem, uint32_t n, idrs_exception *e);
EXPORT uint64_t IByteStream_Seek(void *h, int64_t off, int32_t pos, idrs_exception *e);
/* imageops.c */
EXPORT void *CRotate_Create(void *idrs, idrs_exception *e);
EXPORT void CRotate_CorrectOrientation(void *h, void *img, int32_t o, idrs_exception *e);
EXPORT void CRotate_Destroy(void *h, idrs_exception *e);
EXPORT void *CDeskew_Create(void *idrs, idrs_exception *e);
EXPORT SkewInfo CDeskew_DetectSkewAngle(void *h, void *img, idrs_exception *e);
EXPORT void CDeskew_CorrectSkewAngle(void *h, void *img, SkewInfo *s, idrs_exception *e);
EXPORT void CDeskew_SetDimensionAdjust(void *h, int32_t v, idrs_exception *e);
EXPORT void CDeskew_Destroy(void *h, idrs_exception *e);
/* ocr.c */
EXPORT void IProgressPageProcessing_OnPercentageUpdate(void *h, uint32_t pct, idrs_exception *e);
EXPORT int32_t IProgressPageProcessing_GetAbortFlag(void *h, idrs_exception *e);
EXPORT void *CLngUtils_GetLanguageDetectionSupportedLanguages(idrs_exception *e);
EXPORT void *CTextRecognition_Create2(void *idrs, void *params, idrs_exception *e);
EXPORT void CTextRecognition_RecognizeText2(void *h, void *page, idrs_exception *e);
EXPORT void CTextRecognition_Destroy(void *h, idrs_exception *e);
/* barcode.c */
EXPORT void *CBarcodeDetection_Create(void *idrs, idrs_exception *e);
EXPORT void *CBarcodeDetection_Create2(void *idrs, void *params, idrs_exception *e);
EXPORT void CBarcodeDetection_DetectBarcodes2(void *h, void *page, idrs_exception *e);
EXPORT void CBarcodeDetection_Destroy(void *h, idrs_exception *e);
/* document.c */
EXPORT void *CDocument_GetPages(void *h, idrs_exception *e);
EXPORT void *IPageCollection_GetAt(void *h, uint32_t i, idrs_exception *e);

/* ---- Logging ------------------------------------------------------------------------ */
void idrs_log(int32_t severity, const char *fmt, ...) __attribute__((format(printf, 2, 3)));
/* Where idrs_log sends each message; set by setup.c, which filters by the loggers' levels. */
extern void (*idrs_log_sink)(int32_t severity, const char *message);

#endif
