/*
 * Stand-in for the idrs engine: barcodes. Results (CBarcode), detection contexts, page and zonal
 * parameters, engine configurations (validation criteria, Code 128 options, preprocess and
 * postprocess operations), the engine manager with its built-in engines and the caller's
 * engines (IBarcodeEngine), and CBarcodeDetection, which runs each enabled engine of its
 * parameters on the image or on each zone. The built-in engines cannot read symbols and report
 * none; a caller's engine is driven through its sessions and its results are the results.
 */
#include "idrs.h"
#include <stdlib.h>
#include <string.h>

/* Enum values this file interprets (same numbers as the C# enums) */
enum { REC_PAGE = 0, REC_ZONAL = 1 };                                   /* RecognitionType */
enum { BT_EAN13 = 1, BT_EAN8 = 2, BT_UPCA = 7, BT_UPCE = 8, BT_CODABAR = 9, BT_I2OF5 = 10,
       BT_CODE39 = 12, BT_CODE93 = 15, BT_CODE128 = 16, BT_PDF417 = 17, BT_QRCODE = 31,
       BT_DATAMATRIX = 32, BT_AZTEC = 33 };                             /* BarcodeType */
enum { CAP_BW = 1, CAP_GREY = 2, CAP_COLOR = 3 };                       /* BarcodeCapability */
enum { ENG_STANDARD = 0, ENG_ADVANCED = 1, ENG_DATAMATRIX = 2, ENG_EXTRA2D = 3,
       ENG_BUILTIN_COUNT = 8 };                                         /* BarcodeEngineIdentifier */
enum { SP_WORKDEPTH = 0, SP_MIN_HEIGHT = 1, SP_MAX_HEIGHT = 2, SP_MIN_LENGTH = 3, SP_MAX_LENGTH = 4,
       SP_RECOGNITION_MODE = 5, SP_TIMEOUT = 6, SP_CODE128_CONTROL_CODE = 7 }; /* BarcodeSessionParameter */
enum { MODE_STOP_ON_FIRST = 0, MODE_READ_ALL = 1 };                     /* BarcodeRecognitionMode */

typedef struct { uint32_t uiMinLength, uiMaxLength; } BarcodeAdvancedParameters;

/* ---- CBarcode ------------------------------------------------------------------------ */
LIFECYCLE(CBarcode)
PROP_STR(CBarcode, Value)
PROP_INT(CBarcode, Confidence, uint32_t, 0)
PROP_INT(CBarcode, Orientation, uint32_t, 0)
PROP_INT(CBarcode, EngineIdentifier, int32_t, 0)
PROP_RECT(CBarcode, BoundingBox)

EXPORT void *CBarcode_Create2(void *value, uint32_t confidence, int32_t type, uint32_t orientation,
                              IDRS_RECT *box, int32_t engine, idrs_exception *e)
{
    idrs_obj *o = obj_new("CBarcode");
    IDRS_RECT z = {0, 0, 0, 0};
    set_str(o, "Value", str_c(value));
    set_int(o, "Confidence", confidence);
    set_int(o, "BarcodeType", type);
    set_int(o, "Orientation", orientation);
    set_rect(o, "BoundingBox", box ? *box : z);
    set_int(o, "EngineIdentifier", engine);
    return handle_take(o);
}

EXPORT int32_t CBarcode_GetBarcodeType(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcode_GetBarcodeType");
    return o ? (int32_t)prop_int(o, "BarcodeType", 0) : 0;
}

/* C# passes the type by reference */
EXPORT void CBarcode_SetBarcodeType(void *h, int32_t *type, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcode_SetBarcodeType");
    if (o && type)
        set_int(o, "BarcodeType", *type);
}

/* ---- CBarcodeContext ----------------------------------------------------------------- */
static const int32_t recommended_types[] = {BT_EAN13, BT_EAN8, BT_UPCA, BT_UPCE, BT_CODE39,
                                            BT_CODE128, BT_I2OF5, BT_PDF417, BT_QRCODE, BT_DATAMATRIX};
#define COUNT(a) (sizeof(a) / sizeof((a)[0]))

static idrs_obj *int_array(const int32_t *v, size_t n)
{
    idrs_obj *a = array_new(ARR_INT);
    for (size_t i = 0; i < n; i++)
        arr_add_int(a, v[i]);
    return a;
}

/* A context looking for the recommended types */
static idrs_obj *context_new(void)
{
    idrs_obj *o = obj_new("CBarcodeContext");
    idrs_obj *a = int_array(recommended_types, COUNT(recommended_types));
    set_obj(o, "BarcodeTypes", a);
    obj_release(a);
    return o;
}

EXPORT void *CBarcodeContext_Create(idrs_exception *e) { return handle_take(context_new()); }

EXPORT void *CBarcodeContext_Create2(int32_t type, idrs_exception *e)
{
    idrs_obj *o = obj_new("CBarcodeContext");
    arr_add_int(prop_array(o, "BarcodeTypes", ARR_INT), type);
    return handle_take(o);
}

EXPORT void *CBarcodeContext_Create3(void *types, idrs_exception *e)
{
    if (!need(types, e, "CBarcodeContext_Create3"))
        return NULL;
    idrs_obj *o = obj_new("CBarcodeContext");
    set_obj(o, "BarcodeTypes", O(types));
    return handle_take(o);
}

EXPORT void CBarcodeContext_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_ARR(CBarcodeContext, BarcodeTypes, ARR_INT)
PROP_ARR(CBarcodeContext, DetectedEncodings, ARR_INT)
PROP_INT(CBarcodeContext, MinimumPixelsHeight, uint32_t, 0)
PROP_INT(CBarcodeContext, MaximumPixelsHeight, uint32_t, 0)
PROP_INT(CBarcodeContext, MinimumSymbolsLength, uint32_t, 0)
PROP_INT(CBarcodeContext, MaximumSymbolsLength, uint32_t, 0)
PROP_INT(CBarcodeContext, StopOnFirstResult, int32_t, 0)

EXPORT void *CBarcodeContext_GetRecommendedBarcodeTypes(idrs_exception *e)
{
    return handle_take(int_array(recommended_types, COUNT(recommended_types)));
}

/* ---- Validation criteria and barcode specific options --------------------------------- */
EXPORT void *CBarcodeValidationCriteria_Create(int32_t type, int32_t enabled, idrs_exception *e)
{
    idrs_obj *o = obj_new("CBarcodeValidationCriteria");
    set_int(o, "BarcodeType", type);
    set_int(o, "Enabled", enabled != 0);
    return handle_take(o);
}
EXPORT void CBarcodeValidationCriteria_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_INT(CBarcodeValidationCriteria, Enabled, int32_t, 1)
PROP_INT(CBarcodeValidationCriteria, MinimumConfidence, uint32_t, 0)
EXPORT int32_t CBarcodeValidationCriteria_GetBarcodeType(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeValidationCriteria_GetBarcodeType");
    return o ? (int32_t)prop_int(o, "BarcodeType", 0) : 0;
}

EXPORT int32_t CBarcodeSpecificOptions_GetBarcodeType(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeSpecificOptions_GetBarcodeType");
    return o ? (int32_t)prop_int(o, "BarcodeType", 0) : 0;
}

EXPORT void *CBarcodeSpecificOptionsCode128_Create(int32_t control_code, int32_t mapping, idrs_exception *e)
{
    idrs_obj *o = obj_new("CBarcodeSpecificOptionsCode128");
    set_int(o, "BarcodeType", BT_CODE128);
    set_int(o, "ControlCodeStatus", control_code != 0);
    set_int(o, "MappingStatus", mapping != 0);
    return handle_take(o);
}
EXPORT void CBarcodeSpecificOptionsCode128_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT int32_t CBarcodeSpecificOptionsCode128_IsControlCodeEnabled(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeSpecificOptionsCode128_IsControlCodeEnabled");
    return o ? (int32_t)prop_int(o, "ControlCodeStatus", 0) : 0;
}
EXPORT void CBarcodeSpecificOptionsCode128_SetControlCodeStatus(void *h, int32_t v, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeSpecificOptionsCode128_SetControlCodeStatus");
    if (o)
        set_int(o, "ControlCodeStatus", v != 0);
}
EXPORT int32_t CBarcodeSpecificOptionsCode128_IsMappingEnabled(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeSpecificOptionsCode128_IsMappingEnabled");
    return o ? (int32_t)prop_int(o, "MappingStatus", 0) : 0;
}
EXPORT void CBarcodeSpecificOptionsCode128_SetMappingStatus(void *h, int32_t v, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeSpecificOptionsCode128_SetMappingStatus");
    if (o)
        set_int(o, "MappingStatus", v != 0);
}

/* ---- Preprocess and postprocess operations ------------------------------------------- */
/* The data of an operation object: the function run on an image handle, or on a results array
 * handle with the source engine. The caller's operations hold their managed function pointers. */
typedef uint32_t (*preprocess_fn)(void *image);
typedef uint32_t (*postprocess_fn)(void *results, int32_t engine);
typedef struct { preprocess_fn pre; postprocess_fn post; } op_data;

static idrs_obj *op_new(const char *cls, preprocess_fn pre, postprocess_fn post)
{
    idrs_obj *o = obj_new(cls);
    op_data *d = calloc(1, sizeof *d);
    d->pre = pre;
    d->post = post;
    o->data = d;
    o->free_data = obj_free_data;
    return o;
}

static void px_set(idrs_image *im, uint32_t x, uint32_t y, int dark)
{
    size_t k = (size_t)y * im->w + x;
    if (im->mode == COLOR_BW)
        im->px[k] = dark ? 1 : 0;
    else if (im->mode == COLOR_GREY)
        im->px[k] = dark ? 0 : 255;
    else
        memset(im->px + 3 * k, dark ? 0 : 255, 3);
}

/* Number of dark pixels among the 4 neighbours of (x, y); outside the image counts as light */
static int dark_neighbours(const idrs_image *im, uint32_t x, uint32_t y)
{
    return (x > 0 && img_dark(im, x - 1, y)) + (x + 1 < im->w && img_dark(im, x + 1, y)) +
           (y > 0 && img_dark(im, x, y - 1)) + (y + 1 < im->h && img_dark(im, x, y + 1));
}

/* Sets every pixel of the given darkness whose 4 neighbours have `count` dark ones to the other
 * darkness. The decision is taken on the image as it was, then applied. */
static uint32_t flip_pixels(void *image, int dark, int count)
{
    idrs_image *im = image_of(O(image));
    if (!im)
        return IDRS_ERROR_INVALID_ARGS;
    uint8_t *flip = calloc((size_t)im->w * im->h + 1, 1);
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
            flip[(size_t)y * im->w + x] = img_dark(im, x, y) == dark && dark_neighbours(im, x, y) == count;
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
            if (flip[(size_t)y * im->w + x])
                px_set(im, x, y, !dark);
    free(flip);
    return IDRS_OK;
}

/* Dither removal: a dark pixel with no dark 4-neighbour (a dither dot, a speck) becomes light */
static uint32_t dither_removal(void *image) { return flip_pixels(image, 1, 0); }
/* White pixels removal: a light pixel whose 4 neighbours are all dark becomes dark */
static uint32_t white_pixels_removal(void *image) { return flip_pixels(image, 0, 4); }

static uint32_t run_preprocess(void *h, void *image, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    if (!o)
        return IDRS_ERROR_NULL_OBJECT;
    if (!need(image, e, where))
        return IDRS_ERROR_NULL_OBJECT;
    op_data *d = o->data;
    return d && d->pre ? d->pre(image) : IDRS_ERROR_INVALID_ARGS;
}

EXPORT void *CBarcodeEnginePreprocessDitherRemoval_Create2(idrs_exception *e)
{
    return handle_take(op_new("CBarcodeEnginePreprocessDitherRemoval", dither_removal, NULL));
}
EXPORT void CBarcodeEnginePreprocessDitherRemoval_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT uint32_t CBarcodeEnginePreprocessDitherRemoval_Preprocess(void *h, void *image, idrs_exception *e)
{
    return run_preprocess(h, image, e, "CBarcodeEnginePreprocessDitherRemoval_Preprocess");
}

EXPORT void *CBarcodeEnginePreprocessWhitePixelsRemoval_Create2(idrs_exception *e)
{
    return handle_take(op_new("CBarcodeEnginePreprocessWhitePixelsRemoval", white_pixels_removal, NULL));
}
EXPORT void CBarcodeEnginePreprocessWhitePixelsRemoval_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT uint32_t CBarcodeEnginePreprocessWhitePixelsRemoval_Preprocess(void *h, void *image, idrs_exception *e)
{
    return run_preprocess(h, image, e, "CBarcodeEnginePreprocessWhitePixelsRemoval_Preprocess");
}

EXPORT void *IBarcodeEnginePreprocess_Create(preprocess_fn fn, idrs_exception *e)
{
    return handle_take(op_new("IBarcodeEnginePreprocess", fn, NULL));
}
EXPORT void IBarcodeEnginePreprocess_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT uint32_t IBarcodeEnginePreprocess_Preprocess(void *h, void *image, idrs_exception *e)
{
    return run_preprocess(h, image, e, "IBarcodeEnginePreprocess_Preprocess");
}

EXPORT void *IBarcodeEnginePostprocess_Create(postprocess_fn fn, idrs_exception *e)
{
    return handle_take(op_new("IBarcodeEnginePostprocess", NULL, fn));
}
EXPORT void IBarcodeEnginePostprocess_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT uint32_t IBarcodeEnginePostprocess_Postprocess(void *h, void *results, int32_t engine, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "IBarcodeEnginePostprocess_Postprocess");
    if (!o || !need(results, e, "IBarcodeEnginePostprocess_Postprocess"))
        return IDRS_ERROR_NULL_OBJECT;
    op_data *d = o->data;
    return d && d->post ? d->post(results, engine) : IDRS_ERROR_INVALID_ARGS;
}

/* ---- Engines (IBarcodeEngine) --------------------------------------------------------- */
typedef struct
{
    int32_t (*uid)(void);
    void *(*capabilities)(void);
    void *(*types)(void);
    void *(*create_session)(void);
    void (*close_session)(void *session);
    uint32_t (*enable_type)(void *session, int32_t type, int32_t enable);
    uint32_t (*set_properties)(void *session, int32_t type, BarcodeAdvancedParameters *p);
    uint32_t (*set_parameter)(void *session, int32_t parameter, uint32_t value);
    uint32_t (*process_image)(void *session, void *image, void *context, void *results);
    int32_t builtin;          /* BarcodeEngineIdentifier of a built-in engine, -1 for a caller's */
} engine_data;

static engine_data *ENG(const idrs_obj *o) { return o ? (engine_data *)o->data : NULL; }

EXPORT void *IBarcodeEngine_Create(void *uid, void *capabilities, void *types, void *create_session,
                                   void *close_session, void *enable_type, void *set_properties,
                                   void *set_parameter, void *process_image, idrs_exception *e)
{
    idrs_obj *o = obj_new("IBarcodeEngine");
    engine_data *d = calloc(1, sizeof *d);
    d->uid = (int32_t (*)(void))uid;
    d->capabilities = (void *(*)(void))capabilities;
    d->types = (void *(*)(void))types;
    d->create_session = (void *(*)(void))create_session;
    d->close_session = (void (*)(void *))close_session;
    d->enable_type = (uint32_t (*)(void *, int32_t, int32_t))enable_type;
    d->set_properties = (uint32_t (*)(void *, int32_t, BarcodeAdvancedParameters *))set_properties;
    d->set_parameter = (uint32_t (*)(void *, int32_t, uint32_t))set_parameter;
    d->process_image = (uint32_t (*)(void *, void *, void *, void *))process_image;
    d->builtin = -1;
    o->data = d;
    o->free_data = obj_free_data;
    return handle_take(o);
}

EXPORT void IBarcodeEngine_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

static int32_t eng_uid(const idrs_obj *eng)
{
    engine_data *d = ENG(eng);
    return d->builtin >= 0 ? d->builtin : d->uid();
}

/* The types a built-in engine reads: linear symbologies, 2D ones, or both */
static const int32_t linear_types[] = {BT_EAN13, BT_EAN8, BT_UPCA, BT_UPCE, BT_CODABAR, BT_I2OF5,
                                       BT_CODE39, BT_CODE93, BT_CODE128};
static const int32_t types_2d[] = {BT_PDF417, BT_QRCODE, BT_DATAMATRIX, BT_AZTEC};
static const int32_t all_capabilities[] = {CAP_BW, CAP_GREY, CAP_COLOR};

/* A new array with the engine's supported capabilities (types = 0) or barcode types (types = 1).
 * A caller's engine lends its array: its values are copied. */
static idrs_obj *eng_list(const idrs_obj *eng, int types)
{
    engine_data *d = ENG(eng);
    if (d->builtin < 0)
    {
        idrs_obj *src = O(types ? d->types() : d->capabilities());
        idrs_obj *a = array_new(ARR_INT);
        for (uint32_t i = 0; i < arr_count(src); i++)
            arr_add_int(a, arr_int_at(src, i));
        return a;
    }
    if (!types)
        return int_array(all_capabilities, COUNT(all_capabilities));
    if (d->builtin == ENG_DATAMATRIX)
    {
        int32_t dm = BT_DATAMATRIX;
        return int_array(&dm, 1);
    }
    int is2d = d->builtin == ENG_EXTRA2D || d->builtin == 5 || d->builtin == 7; /* Extra2d* */
    idrs_obj *a = is2d ? array_new(ARR_INT) : int_array(linear_types, COUNT(linear_types));
    if (is2d || d->builtin == ENG_ADVANCED)
        for (size_t i = 0; i < COUNT(types_2d); i++)
            arr_add_int(a, types_2d[i]);
    return a;
}

/* Sessions: a built-in engine's session is the engine itself. C# passes the address of the
 * session value to the IBarcodeEngine_* entry points (a pinned boxed IntPtr). */
static void *session_of(void *arg) { return arg ? *(void **)arg : NULL; }

static void *eng_create_session(idrs_obj *eng)
{
    engine_data *d = ENG(eng);
    return d->builtin >= 0 ? (void *)eng : d->create_session();
}
static void eng_close_session(idrs_obj *eng, void *s)
{
    if (ENG(eng)->builtin < 0)
        ENG(eng)->close_session(s);
}
static uint32_t eng_enable_type(idrs_obj *eng, void *s, int32_t type, int32_t enable)
{
    return ENG(eng)->builtin >= 0 ? IDRS_OK : ENG(eng)->enable_type(s, type, enable);
}
static uint32_t eng_set_properties(idrs_obj *eng, void *s, int32_t type, BarcodeAdvancedParameters *p)
{
    return ENG(eng)->builtin >= 0 ? IDRS_OK : ENG(eng)->set_properties(s, type, p);
}
static uint32_t eng_set_parameter(idrs_obj *eng, void *s, int32_t parameter, uint32_t value)
{
    return ENG(eng)->builtin >= 0 ? IDRS_OK : ENG(eng)->set_parameter(s, parameter, value);
}
/* The built-in engines cannot read symbols: they report none */
static uint32_t eng_process(idrs_obj *eng, void *s, void *image, void *context, void *results)
{
    return ENG(eng)->builtin >= 0 ? IDRS_OK : ENG(eng)->process_image(s, image, context, results);
}

static idrs_obj *need_engine(void *h, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    if (o && !obj_is(o, "IBarcodeEngine"))
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return NULL;
    }
    return o;
}

EXPORT int32_t IBarcodeEngine_GetBarcodeEngineUniqueIdentifier(void *h, idrs_exception *e)
{
    idrs_obj *o = need_engine(h, e, "IBarcodeEngine_GetBarcodeEngineUniqueIdentifier");
    return o ? eng_uid(o) : 0;
}
EXPORT void *IBarcodeEngine_GetSupportedCapabilities(void *h, idrs_exception *e)
{
    idrs_obj *o = need_engine(h, e, "IBarcodeEngine_GetSupportedCapabilities");
    return o ? handle_take(eng_list(o, 0)) : NULL;
}
EXPORT void *IBarcodeEngine_GetSupportedBarcodeTypes(void *h, idrs_exception *e)
{
    idrs_obj *o = need_engine(h, e, "IBarcodeEngine_GetSupportedBarcodeTypes");
    return o ? handle_take(eng_list(o, 1)) : NULL;
}
EXPORT void *IBarcodeEngine_CreateSession(void *h, idrs_exception *e)
{
    idrs_obj *o = need_engine(h, e, "IBarcodeEngine_CreateSession");
    return o ? eng_create_session(o) : NULL;
}
EXPORT void IBarcodeEngine_CloseSession(void *h, void *s, idrs_exception *e)
{
    idrs_obj *o = need_engine(h, e, "IBarcodeEngine_CloseSession");
    if (o)
        eng_close_session(o, session_of(s));
}
EXPORT uint32_t IBarcodeEngine_SessionEnableBarcodeType(void *h, void *s, int32_t type, int32_t enable, idrs_exception *e)
{
    idrs_obj *o = need_engine(h, e, "IBarcodeEngine_SessionEnableBarcodeType");
    return o ? eng_enable_type(o, session_of(s), type, enable) : IDRS_ERROR_NULL_OBJECT;
}
EXPORT uint32_t IBarcodeEngine_SessionSetBarcodeProperties(void *h, void *s, int32_t type,
                                                          BarcodeAdvancedParameters *p, idrs_exception *e)
{
    idrs_obj *o = need_engine(h, e, "IBarcodeEngine_SessionSetBarcodeProperties");
    return o ? eng_set_properties(o, session_of(s), type, p) : IDRS_ERROR_NULL_OBJECT;
}
EXPORT uint32_t IBarcodeEngine_SessionSetParameters(void *h, void *s, int32_t parameter, uint32_t value, idrs_exception *e)
{
    idrs_obj *o = need_engine(h, e, "IBarcodeEngine_SessionSetParameters");
    return o ? eng_set_parameter(o, session_of(s), parameter, value) : IDRS_ERROR_NULL_OBJECT;
}
EXPORT uint32_t IBarcodeEngine_ProcessImage(void *h, void *s, void *image, void *context, void *results, idrs_exception *e)
{
    idrs_obj *o = need_engine(h, e, "IBarcodeEngine_ProcessImage");
    if (!o || !need(image, e, "IBarcodeEngine_ProcessImage") || !need(results, e, "IBarcodeEngine_ProcessImage"))
        return IDRS_ERROR_NULL_OBJECT;
    return eng_process(o, session_of(s), image, context, results);
}

/* ---- CBarcodeEngineManager: the registered engines, the built-in ones first ----------- */
static idrs_obj *g_engines;

static idrs_obj *engines(void)
{
    if (!g_engines)
    {
        g_engines = array_new(ARR_OBJ);
        for (int32_t id = 0; id < ENG_BUILTIN_COUNT; id++)
        {
            idrs_obj *o = obj_new("IBarcodeEngine");
            engine_data *d = calloc(1, sizeof *d);
            d->builtin = id;
            o->data = d;
            o->free_data = obj_free_data;
            arr_add_obj(g_engines, o);
            obj_release(o);
        }
    }
    return g_engines;
}

static int engine_index(int32_t uid)
{
    for (uint32_t i = 0; i < arr_count(engines()); i++)
        if (eng_uid(arr_obj_at(engines(), i)) == uid)
            return (int)i;
    return -1;
}

/* A caller's engine replaces a registered engine of the same identifier */
EXPORT uint32_t CBarcodeEngineManager_RegisterBarcodeEngine(void *h, idrs_exception *e)
{
    idrs_obj *o = need_engine(h, e, "CBarcodeEngineManager_RegisterBarcodeEngine");
    if (!o)
        return IDRS_ERROR_NULL_OBJECT;
    int i = engine_index(eng_uid(o));
    void *arr = handle_new(engines());
    if (i >= 0)
        ArrayInterface_RemoveAt(arr, (uint32_t)i, 1, e);
    arr_add_obj(engines(), o);
    handle_destroy(arr);
    return IDRS_OK;
}

EXPORT uint32_t CBarcodeEngineManager_UnregisterBarcodeEngine(int32_t uid, idrs_exception *e)
{
    int i = engine_index(uid);
    if (i < 0)
        return IDRS_ERROR_INVALID_ARGS;
    void *arr = handle_new(engines());
    ArrayInterface_RemoveAt(arr, (uint32_t)i, 1, e);
    handle_destroy(arr);
    return IDRS_OK;
}

EXPORT uint32_t CBarcodeEngineManager_GetBarcodeEngineCount(idrs_exception *e) { return arr_count(engines()); }

EXPORT void *CBarcodeEngineManager_GetAt(uint32_t i, idrs_exception *e)
{
    if (i >= arr_count(engines()))
    {
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, "CBarcodeEngineManager_GetAt");
        return NULL;
    }
    return handle_new(arr_obj_at(engines(), i));
}

EXPORT int32_t CBarcodeEngineManager_IsBarcodeEngineRegistered(int32_t uid, idrs_exception *e)
{
    return engine_index(uid) >= 0;
}

EXPORT void *CBarcodeEngineManager_GetEngineByUniqueIdentifier(int32_t uid, idrs_exception *e)
{
    int i = engine_index(uid);
    if (i < 0)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CBarcodeEngineManager_GetEngineByUniqueIdentifier");
        return NULL;
    }
    return handle_new(arr_obj_at(engines(), (uint32_t)i));
}

/* ---- CBarcodeEngineConfig ------------------------------------------------------------ */
static idrs_obj *config_new(idrs_obj *engine)
{
    idrs_obj *o = obj_new("CBarcodeEngineConfig");
    set_obj(o, "BarcodeEngine", engine);
    return o;
}

EXPORT void *CBarcodeEngineConfig_Create(void *engine, idrs_exception *e)
{
    idrs_obj *eng = need_engine(engine, e, "CBarcodeEngineConfig_Create");
    return eng ? handle_take(config_new(eng)) : NULL;
}
EXPORT void CBarcodeEngineConfig_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT void *CBarcodeEngineConfig_GetBarcodeEngine(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeEngineConfig_GetBarcodeEngine");
    return o ? handle_new(prop_obj(o, "BarcodeEngine")) : NULL;
}
PROP_INT(CBarcodeEngineConfig, Enabled, int32_t, 1)
PROP_INT(CBarcodeEngineConfig, WorkdepthRangeMinimum, int32_t, 0)
PROP_INT(CBarcodeEngineConfig, WorkdepthRangeMaximum, int32_t, 2)
PROP_INT(CBarcodeEngineConfig, Timeout, uint32_t, 0)
PROP_ARR(CBarcodeEngineConfig, ValidationCriteria, ARR_OBJ)
PROP_ARR(CBarcodeEngineConfig, PreprocessOperations, ARR_OBJ)
PROP_ARR(CBarcodeEngineConfig, PostprocessOperations, ARR_OBJ)
PROP_ARR(CBarcodeEngineConfig, SpecificOptions, ARR_OBJ)

/* ---- Parameters: CBarcodeParams (base), page and zonal -------------------------------- */
/* The engine configurations; never set, they are one enabled configuration for each engine
 * registered at the first use. */
static idrs_obj *engine_configs(idrs_obj *params)
{
    if (!prop_obj(params, "EngineConfigs"))
    {
        idrs_obj *a = prop_array(params, "EngineConfigs", ARR_OBJ);
        for (uint32_t i = 0; i < arr_count(engines()); i++)
        {
            idrs_obj *c = config_new(arr_obj_at(engines(), i));
            arr_add_obj(a, c);
            obj_release(c);
        }
    }
    return prop_obj(params, "EngineConfigs");
}

EXPORT void *CBarcodeParams_GetEngineConfigs(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeParams_GetEngineConfigs");
    return o ? handle_new(engine_configs(o)) : NULL;
}
EXPORT void CBarcodeParams_SetEngineConfigs(void *h, void *v, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeParams_SetEngineConfigs");
    if (o && need(v, e, "CBarcodeParams_SetEngineConfigs"))
        set_obj(o, "EngineConfigs", O(v));
}
EXPORT int32_t CBarcodeParams_GetType(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeParams_GetType");
    return o ? (int32_t)prop_int(o, "Type", REC_PAGE) : 0;
}
PROP_INT(CBarcodeParams, ThreadingMode, int32_t, 0)
PROP_INT(CBarcodeParams, Workdepth, int32_t, 0)
PROP_INT(CBarcodeParams, RaiseEngineErrors, int32_t, 0)

static idrs_obj *page_params_new(idrs_obj *context)
{
    idrs_obj *o = obj_new("CBarcodePageParams");
    set_int(o, "Type", REC_PAGE);
    set_obj(o, "Context", context);
    return o;
}

EXPORT void *CBarcodePageParams_Create(idrs_exception *e)
{
    idrs_obj *c = context_new();
    void *h = handle_take(page_params_new(c));
    obj_release(c);
    return h;
}
EXPORT void *CBarcodePageParams_Create2(void *context, idrs_exception *e)
{
    idrs_obj *c = need(context, e, "CBarcodePageParams_Create2");
    return c ? handle_take(page_params_new(c)) : NULL;
}
EXPORT void CBarcodePageParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_OBJ(CBarcodePageParams, Context)

EXPORT void *CBarcodeZonalParams_Create(idrs_exception *e)
{
    idrs_obj *o = obj_new("CBarcodeZonalParams");
    set_int(o, "Type", REC_ZONAL);
    return handle_take(o);
}
EXPORT void CBarcodeZonalParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_ARR(CBarcodeZonalParams, ZonalSettings, ARR_OBJ)

EXPORT void *CBarcodeZonalSettings_Create(idrs_exception *e)
{
    idrs_obj *o = obj_new("CBarcodeZonalSettings");
    idrs_obj *c = context_new();
    set_obj(o, "Context", c);
    obj_release(c);
    return handle_take(o);
}
EXPORT void CBarcodeZonalSettings_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_OBJ(CBarcodeZonalSettings, Context)
PROP_ARR(CBarcodeZonalSettings, Zones, ARR_OBJ)

/* ---- CBarcodeDetection ---------------------------------------------------------------- */
EXPORT void *CBarcodeDetection_Create(void *idrs, idrs_exception *e)
{
    idrs_obj *o = obj_new("CBarcodeDetection");
    idrs_obj *c = context_new(), *p = page_params_new(c);
    set_obj(o, "BarcodeParams", p);
    obj_release(p);
    obj_release(c);
    return handle_take(o);
}
EXPORT void *CBarcodeDetection_Create2(void *idrs, void *params, idrs_exception *e)
{
    if (!need(params, e, "CBarcodeDetection_Create2"))
        return NULL;
    idrs_obj *o = obj_new("CBarcodeDetection");
    set_obj(o, "BarcodeParams", O(params));
    return handle_take(o);
}
EXPORT void CBarcodeDetection_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_OBJ(CBarcodeDetection, BarcodeParams)
PROP_OBJ(CBarcodeDetection, ProgressCallback)

/* The rectangle of the image that a zone (CPolygon) covers: the box of its points, clipped */
static IDRS_RECT zone_rect(const idrs_obj *zone, const idrs_image *im)
{
    IDRS_RECT r = polygon_box(zone);
    r.iLeft = r.iLeft < 0 ? 0 : r.iLeft;
    r.iTop = r.iTop < 0 ? 0 : r.iTop;
    r.iRight = r.iRight > (int32_t)im->w ? (int32_t)im->w : r.iRight;
    r.iBottom = r.iBottom > (int32_t)im->h ? (int32_t)im->h : r.iBottom;
    return r;
}

/* A copy of the part r of an image */
static idrs_obj *crop(const idrs_image *im, IDRS_RECT r)
{
    uint32_t w = r.iRight > r.iLeft ? (uint32_t)(r.iRight - r.iLeft) : 0;
    uint32_t h = r.iBottom > r.iTop ? (uint32_t)(r.iBottom - r.iTop) : 0;
    idrs_obj *o = image_new(w, h, im->mode, im->dpi);
    size_t bpp = im->mode == COLOR_COLOR ? 3 : 1;
    for (uint32_t y = 0; y < h; y++)
        memcpy(image_of(o)->px + (size_t)y * w * bpp, im->px + ((size_t)(r.iTop + y) * im->w + r.iLeft) * bpp, w * bpp);
    return o;
}

static int has_int(const idrs_obj *a, int32_t v)
{
    for (uint32_t i = 0; i < arr_count(a); i++)
        if (arr_int_at(a, i) == v)
            return 1;
    return 0;
}

/* A result is kept when its context looks for its type, length and height, and when no
 * enabled validation criteria of its type asks for more confidence */
static int keep_result(const idrs_obj *b, const idrs_obj *context, const idrs_obj *criteria)
{
    idrs_obj *types = prop_obj(context, "BarcodeTypes");
    int32_t type = (int32_t)prop_int(b, "BarcodeType", 0);
    if (arr_count(types) && !has_int(types, type))
        return 0;
    int64_t len = (int64_t)strlen(prop_str(b, "Value"));
    int64_t max_len = prop_int(context, "MaximumSymbolsLength", 0);
    if (len < prop_int(context, "MinimumSymbolsLength", 0) || (max_len && len > max_len))
        return 0;
    IDRS_RECT r = prop_rect(b, "BoundingBox");
    int64_t height = r.iBottom - r.iTop, max_height = prop_int(context, "MaximumPixelsHeight", 0);
    if (height < prop_int(context, "MinimumPixelsHeight", 0) || (max_height && height > max_height))
        return 0;
    for (uint32_t i = 0; i < arr_count(criteria); i++)
    {
        idrs_obj *c = arr_obj_at(criteria, i);
        if (prop_int(c, "Enabled", 1) && prop_int(c, "BarcodeType", 0) == type &&
            prop_int(b, "Confidence", 0) < prop_int(c, "MinimumConfidence", 0))
            return 0;
    }
    return 1;
}

/* The Code 128 control code option of a configuration: 1, 0, or -1 when none is given */
static int code128_control_code(const idrs_obj *config)
{
    idrs_obj *opts = prop_obj(config, "SpecificOptions");
    for (uint32_t i = 0; i < arr_count(opts); i++)
        if (prop_int(arr_obj_at(opts, i), "BarcodeType", 0) == BT_CODE128)
            return (int)prop_int(arr_obj_at(opts, i), "ControlCodeStatus", 0);
    return -1;
}

/* Tells the session what the context and the parameters ask for */
static uint32_t setup_session(idrs_obj *eng, void *s, const idrs_obj *context, const idrs_obj *params,
                              const idrs_obj *config)
{
    uint32_t err = IDRS_OK;
    idrs_obj *types = prop_obj(context, "BarcodeTypes"), *supported = eng_list(eng, 1);
    BarcodeAdvancedParameters ap = {(uint32_t)prop_int(context, "MinimumSymbolsLength", 0),
                                    (uint32_t)prop_int(context, "MaximumSymbolsLength", 0)};
    for (uint32_t i = 0; i < arr_count(types) && !err; i++)
        if (has_int(supported, arr_int_at(types, i)))
        {
            err = eng_enable_type(eng, s, arr_int_at(types, i), 1);
            if (!err)
                err = eng_set_properties(eng, s, arr_int_at(types, i), &ap);
        }
    obj_release(supported);
    uint32_t values[] = {(uint32_t)prop_int(params, "Workdepth", 0),
                         (uint32_t)prop_int(context, "MinimumPixelsHeight", 0),
                         (uint32_t)prop_int(context, "MaximumPixelsHeight", 0),
                         ap.uiMinLength, ap.uiMaxLength,
                         prop_int(context, "StopOnFirstResult", 0) ? MODE_STOP_ON_FIRST : MODE_READ_ALL,
                         (uint32_t)prop_int(config, "Timeout", 0)};
    for (int32_t p = SP_WORKDEPTH; p <= SP_TIMEOUT && !err; p++)
        err = eng_set_parameter(eng, s, p, values[p]);
    if (!err && code128_control_code(config) >= 0)
        err = eng_set_parameter(eng, s, SP_CODE128_CONTROL_CODE, (uint32_t)code128_control_code(config));
    return err;
}

/* Runs one engine configuration on the part r of the image: its preprocess operations on a copy
 * of that part, the engine in a session, then the context and the validation criteria, then its
 * postprocess operations. The results, in the image's coordinates, are added to out. Returns
 * the engine's error, if any. */
static uint32_t run_engine(idrs_obj *config, const idrs_image *im, IDRS_RECT r, idrs_obj *context,
                           const idrs_obj *params, idrs_obj *out)
{
    idrs_obj *eng = prop_obj(config, "BarcodeEngine");
    int32_t uid = eng_uid(eng);
    idrs_obj *part = crop(im, r), *found = array_new(ARR_OBJ), *kept = array_new(ARR_OBJ);
    void *hpart = handle_new(part), *hcontext = handle_new(context), *hkept = handle_new(kept);
    uint32_t err = IDRS_OK;
    idrs_obj *pre = prop_obj(config, "PreprocessOperations");
    for (uint32_t i = 0; i < arr_count(pre) && !err; i++)
    {
        op_data *d = arr_obj_at(pre, i)->data;
        err = d && d->pre ? d->pre(hpart) : IDRS_ERROR_INVALID_ARGS;
    }
    if (!err)
    {
        void *s = eng_create_session(eng), *hfound = handle_new(found);
        err = setup_session(eng, s, context, params, config);
        if (!err)
            err = eng_process(eng, s, hpart, hcontext, hfound);
        eng_close_session(eng, s);
        handle_destroy(hfound);
    }
    for (uint32_t i = 0; i < arr_count(found) && !err; i++)
    {
        idrs_obj *b = arr_obj_at(found, i);
        IDRS_RECT box = prop_rect(b, "BoundingBox");
        box.iLeft += r.iLeft, box.iRight += r.iLeft, box.iTop += r.iTop, box.iBottom += r.iTop;
        set_rect(b, "BoundingBox", box);
        set_int(b, "EngineIdentifier", uid);
        if (keep_result(b, context, prop_obj(config, "ValidationCriteria")))
            arr_add_obj(kept, b);
    }
    idrs_obj *post = prop_obj(config, "PostprocessOperations");
    for (uint32_t i = 0; i < arr_count(post) && !err; i++)
    {
        op_data *d = arr_obj_at(post, i)->data;
        err = d && d->post ? d->post(hkept, uid) : IDRS_ERROR_INVALID_ARGS;
    }
    for (uint32_t i = 0; i < arr_count(kept) && !err; i++)
        arr_add_obj(out, arr_obj_at(kept, i));
    handle_destroy(hpart);
    handle_destroy(hcontext);
    handle_destroy(hkept);
    obj_release(part);
    obj_release(found);
    obj_release(kept);
    return err;
}

/* One piece of work: a context on a part of the image */
typedef struct { idrs_obj *context; IDRS_RECT r; } region;

/* Detects the barcodes of an image with the detection's parameters; a new array, or NULL on error */
static idrs_obj *detect(idrs_obj *det, idrs_obj *image, idrs_exception *e, const char *where)
{
    idrs_obj *params = prop_obj(det, "BarcodeParams");
    idrs_image *im = image_of(image);
    if (!params || !im)
    {
        idrs_fail(e, params ? IDRS_ERROR_INVALID_ARGS : IDRS_ERROR_NULL_OBJECT, where);
        return NULL;
    }
    /* The regions: the whole image with the page context, or each zone of each zonal setting */
    IDRS_RECT all = {0, 0, (int32_t)im->w, (int32_t)im->h};
    size_t n = 0, cap = 4;
    region *regions = malloc(cap * sizeof *regions);
    if (prop_int(params, "Type", REC_PAGE) == REC_ZONAL)
    {
        idrs_obj *settings = prop_obj(params, "ZonalSettings");
        for (uint32_t i = 0; i < arr_count(settings); i++)
        {
            idrs_obj *s = arr_obj_at(settings, i), *zones = prop_obj(s, "Zones");
            for (uint32_t k = 0; k < (arr_count(zones) ? arr_count(zones) : 1); k++)
            {
                if (n == cap)
                    regions = realloc(regions, (cap *= 2) * sizeof *regions);
                regions[n].context = prop_obj(s, "Context");
                regions[n++].r = arr_count(zones) ? zone_rect(arr_obj_at(zones, k), im) : all;
            }
        }
    }
    else
    {
        regions[0].context = prop_obj(params, "Context");
        regions[n++].r = all;
    }
    idrs_obj *configs = engine_configs(params), *out = array_new(ARR_OBJ);
    idrs_obj *progress = prop_obj(det, "ProgressCallback");
    void *hprogress = handle_new(progress);
    int raise = prop_int(params, "RaiseEngineErrors", 0) != 0;
    uint32_t steps = (uint32_t)(n * arr_count(configs)), step = 0;
    for (size_t k = 0; k < n && !FAILED(e); k++)
    {
        idrs_obj *context = regions[k].context;
        uint32_t before = arr_count(out);
        for (uint32_t i = 0; i < arr_count(configs) && !FAILED(e); i++, step++)
        {
            idrs_obj *config = arr_obj_at(configs, i);
            if (progress && IProgressPageProcessing_GetAbortFlag(hprogress, e))
            {
                idrs_fail(e, IDRS_ERROR_ABORTED, where);
                break;
            }
            if (!context || !prop_int(config, "Enabled", 1) || !prop_obj(config, "BarcodeEngine") ||
                (prop_int(context, "StopOnFirstResult", 0) && arr_count(out) > before))
                continue;
            uint32_t err = run_engine(config, im, regions[k].r, context, params, out);
            if (err && raise)
                idrs_fail(e, err, where);
            else if (err)
                idrs_log(SEV_WARNING, "barcode engine %d failed with error %u: skipped",
                         eng_uid(prop_obj(config, "BarcodeEngine")), err);
            if (progress && !FAILED(e))
                IProgressPageProcessing_OnPercentageUpdate(hprogress, 100 * (step + 1) / steps, e);
        }
    }
    handle_destroy(hprogress);
    free(regions);
    if (FAILED(e))
    {
        obj_release(out);
        return NULL;
    }
    return out;
}

EXPORT void *CBarcodeDetection_DetectBarcodes(void *h, void *image, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeDetection_DetectBarcodes");
    if (!o || !need(image, e, "CBarcodeDetection_DetectBarcodes"))
        return NULL;
    return handle_take(detect(o, O(image), e, "CBarcodeDetection_DetectBarcodes"));
}

/* On a page: its work image (else its source image) is read and the results replace the
 * barcodes of its page content's metadata */
EXPORT void CBarcodeDetection_DetectBarcodes2(void *h, void *page, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBarcodeDetection_DetectBarcodes2");
    idrs_obj *p = need(page, e, "CBarcodeDetection_DetectBarcodes2");
    if (!o || !p)
        return;
    idrs_obj *image = prop_obj(p, "WorkImage") ? prop_obj(p, "WorkImage") : prop_obj(p, "SourceImage");
    idrs_obj *found = detect(o, image, e, "CBarcodeDetection_DetectBarcodes2");
    if (!found)
        return;
    idrs_obj *content = prop_obj_new(p, "PageContent", "CPageContent");
    idrs_obj *barcodes = prop_array(prop_obj_new(content, "Metadata", "CPageMetadata"), "Barcodes", ARR_OBJ);
    arr_clear(barcodes);
    for (uint32_t i = 0; i < arr_count(found); i++)
        arr_add_obj(barcodes, arr_obj_at(found, i));
    obj_release(found);
}
