/*
 * Stand-in for the idrs engine: loading and saving images and pages (CImageIO_*), their options
 * (CImageLoadOptions_*, CImageSaveOptions*_*), byte streams (IByteStream_*: the caller's
 * System.IO.Stream, or a file of the stand-in's own) and image plugins (IBaseImagePlugin_*,
 * CImagePluginManager_*, CImagePluginCapabilit*_*).
 * The registered plugins are asked first; otherwise the stand-in writes and reads PNM (P4 black and
 * white, P5 greyscale, P6 colour, the resolution in a "# dpi N" comment) whatever format is asked.
 * Several images one after another make a multi-page file (TIFF and PDF options AppendIfExists).
 */
#define _GNU_SOURCE
#include "idrs.h"
#include "imageio.h"
#include <ctype.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* ImageFormat values the stand-in interprets */
enum { FMT_BMP = 0, FMT_TIFF = 1, FMT_PNG = 2, FMT_JPEG = 3, FMT_JPEG2000 = 4, FMT_PDF = 5, FMT_PNM = 6, FMT_GIF = 7 };
#define DEFAULT_DPI 300u

/* ---- IByteStream ------------------------------------------------------------------------ */
typedef struct
{
    rw_fn read, write;
    seek_fn seek;
    flag_fn is_open, is_write_open, is_read_open;
    FILE *f;           /* a file of the stand-in's own instead of the callbacks */
    int can_read, can_write;
} bstream;

static bstream *BS(const idrs_obj *o) { return obj_is(o, "IByteStream") ? o->data : NULL; }

static void bstream_free(idrs_obj *o)
{
    if (BS(o)->f)
        fclose(BS(o)->f);
    free(o->data);
}

static idrs_obj *bstream_new(bstream *b)
{
    idrs_obj *o = obj_new("IByteStream");
    o->data = b;
    o->free_data = bstream_free;
    return o;
}

uint8_t *file_read_all(FILE *f, size_t *n)
{
    char *b = NULL;
    FILE *m = open_memstream(&b, n);
    char chunk[65536];
    size_t k;
    while ((k = fread(chunk, 1, sizeof chunk, f)) > 0)
        fwrite(chunk, 1, k, m);
    fclose(m);
    return (uint8_t *)b;
}

/* A stream over the file at path, or NULL */
static idrs_obj *file_stream(const char *path, const char *mode)
{
    FILE *f = path && *path ? fopen(path, mode) : NULL;
    if (!f)
        return NULL;
    bstream *b = calloc(1, sizeof *b);
    b->f = f;
    b->can_read = mode[0] == 'r';
    b->can_write = !b->can_read;
    return bstream_new(b);
}

static uint32_t bs_read(idrs_obj *o, void *mem, uint32_t n)
{
    bstream *b = BS(o);
    if (!b || !mem)
        return 0;
    return b->f ? (uint32_t)fread(mem, 1, n, b->f) : b->read ? b->read(mem, n) : 0;
}

static uint32_t bs_write(idrs_obj *o, const void *mem, uint32_t n)
{
    bstream *b = BS(o);
    if (!b)
        return 0;
    return b->f ? (uint32_t)fwrite(mem, 1, n, b->f) : b->write ? b->write((void *)mem, n) : 0;
}

/* The new position, or UINT64_MAX when the stream cannot seek */
static uint64_t bs_seek(idrs_obj *o, int64_t off, int32_t pos)
{
    bstream *b = BS(o);
    if (b && b->f)
    {
        int whence = pos == SEEK_BEGIN ? SEEK_SET : pos == SEEK_CURRENT ? SEEK_CUR : SEEK_END;
        return fseeko(b->f, off, whence) == 0 ? (uint64_t)ftello(b->f) : UINT64_MAX;
    }
    return b && b->seek ? b->seek(off, pos) : UINT64_MAX;
}

static int bs_readable(idrs_obj *o)
{
    bstream *b = BS(o);
    return b && (b->f ? b->can_read : b->read && (!b->is_read_open || b->is_read_open()));
}

static int bs_writable(idrs_obj *o)
{
    bstream *b = BS(o);
    return b && (b->f ? b->can_write : b->write && (!b->is_write_open || b->is_write_open()));
}

/* Every byte from the current position to the end; *n is the count */
static uint8_t *read_all(idrs_obj *s, size_t *n)
{
    size_t cap = 65536, len = 0;
    uint8_t *d = malloc(cap);
    for (;;)
    {
        if (cap - len < 65536)
            d = realloc(d, cap *= 2);
        uint32_t got = bs_read(s, d + len, 65536);
        if (got == 0)
            break;
        len += got;
    }
    *n = len;
    return d;
}

static void rewind_to(idrs_obj *s, uint64_t start)
{
    if (start != UINT64_MAX)
        bs_seek(s, (int64_t)start, SEEK_BEGIN);
}

EXPORT void *IByteStream_Create(rw_fn read, rw_fn write, seek_fn seek, flag_fn is_open, flag_fn is_write_open,
                                flag_fn is_read_open, idrs_exception *e)
{
    bstream *b = calloc(1, sizeof *b);
    *b = (bstream){read, write, seek, is_open, is_write_open, is_read_open, NULL, 0, 0};
    return handle_take(bstream_new(b));
}

EXPORT void IByteStream_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

static idrs_obj *bs_need(void *h, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    if (o && !BS(o))
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return NULL;
    }
    return o;
}

EXPORT uint32_t IByteStream_Read(void *h, void *mem, uint32_t n, idrs_exception *e)
{
    idrs_obj *o = bs_need(h, e, "IByteStream_Read");
    return o ? bs_read(o, mem, n) : 0;
}

EXPORT uint32_t IByteStream_Write(void *h, void *mem, uint32_t n, idrs_exception *e)
{
    idrs_obj *o = bs_need(h, e, "IByteStream_Write");
    return o ? bs_write(o, mem, n) : 0;
}

EXPORT uint64_t IByteStream_Seek(void *h, int64_t off, int32_t pos, idrs_exception *e)
{
    idrs_obj *o = bs_need(h, e, "IByteStream_Seek");
    return o ? bs_seek(o, off, pos) : 0;
}

EXPORT int32_t IByteStream_IsOpen(void *h, idrs_exception *e)
{
    idrs_obj *o = bs_need(h, e, "IByteStream_IsOpen");
    bstream *b = BS(o);
    return b && (b->f || !b->is_open || b->is_open());
}

EXPORT int32_t IByteStream_IsReadOpen(void *h, idrs_exception *e)
{
    idrs_obj *o = bs_need(h, e, "IByteStream_IsReadOpen");
    return o ? bs_readable(o) : 0;
}

EXPORT int32_t IByteStream_IsWriteOpen(void *h, idrs_exception *e)
{
    idrs_obj *o = bs_need(h, e, "IByteStream_IsWriteOpen");
    return o ? bs_writable(o) : 0;
}

/* ---- PNM ------------------------------------------------------------------------------------- */
/* Reads the image at *pos into `into` (NULL: only steps over it) and moves *pos past it; 0 when the
 * bytes there are no PNM image. */
static int pnm_read(const uint8_t *d, size_t n, size_t *pos, idrs_obj *into)
{
    size_t i = *pos;
    while (i < n && isspace(d[i]))
        i++;
    if (i + 2 > n || d[i] != 'P' || d[i + 1] < '4' || d[i + 1] > '6')
        return 0;
    char kind = (char)d[i + 1];
    i += 2;
    uint64_t v[3] = {0, 0, 255};
    int64_t dpi = -1;
    for (int k = 0; k < (kind == '4' ? 2 : 3); k++)
    {
        for (;;)
        {
            while (i < n && isspace(d[i]))
                i++;
            if (i >= n || d[i] != '#')
                break;
            char line[64] = {0};
            size_t j = 0;
            for (; i < n && d[i] != '\n'; i++)
                if (j < sizeof line - 1)
                    line[j++] = (char)d[i];
            unsigned r;
            if (sscanf(line, "# dpi %u", &r) == 1)
                dpi = r;
        }
        if (i >= n || !isdigit(d[i]))
            return 0;
        for (v[k] = 0; i < n && isdigit(d[i]) && v[k] < 1000000; i++)
            v[k] = v[k] * 10 + (uint64_t)(d[i] - '0');
    }
    if (i >= n || !isspace(d[i]) || v[2] == 0 || v[2] > 255 || !CImageLimits_CheckPageLimits2((uint32_t)v[0], (uint32_t)v[1], NULL))
        return 0;
    i++;
    uint32_t w = (uint32_t)v[0], h = (uint32_t)v[1];
    int32_t mode = kind == '4' ? COLOR_BW : kind == '5' ? COLOR_GREY : COLOR_COLOR;
    size_t row = kind == '4' ? (w + 7) / 8 : kind == '5' ? w : 3 * (size_t)w;
    if (n - i < row * h)
        return 0;
    if (into)
    {
        image_reset(into, w, h, mode, dpi < 0 ? DEFAULT_DPI : (uint32_t)dpi);
        set_int(into, "DefaultResolution", dpi < 0);
        idrs_image *im = image_of(into);
        for (uint32_t y = 0; y < h; y++)
        {
            const uint8_t *src = d + i + y * row;
            uint8_t *dst = im->px + (size_t)y * (mode == COLOR_COLOR ? 3 * (size_t)w : w);
            if (mode == COLOR_BW)
                for (uint32_t x = 0; x < w; x++)
                    dst[x] = (src[x / 8] >> (7 - x % 8)) & 1;
            else
                for (size_t x = 0; x < row; x++)
                    dst[x] = (uint8_t)(src[x] * 255 / v[2]);
        }
    }
    *pos = i + row * h;
    return 1;
}

static uint32_t pnm_count(const uint8_t *d, size_t n)
{
    size_t pos = 0;
    uint32_t c = 0;
    while (pnm_read(d, n, &pos, NULL))
        c++;
    return c;
}

/* Image `index` of the data into `into` */
static int pnm_load(const uint8_t *d, size_t n, uint32_t index, idrs_obj *into, idrs_exception *e, const char *where)
{
    size_t pos = 0;
    uint32_t k = 0;
    for (; k < index && pnm_read(d, n, &pos, NULL); k++)
        ;
    if (k == index && pnm_read(d, n, &pos, into))
        return 1;
    idrs_fail(e, k == 0 && pnm_count(d, n) == 0 ? IDRS_ERROR_INVALID_FORMAT : IDRS_ERROR_OUT_OF_RANGE, where);
    return 0;
}

static int pnm_write(idrs_obj *s, const idrs_obj *img, idrs_exception *e, const char *where)
{
    const idrs_image *im = image_of(img);
    if (!im)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return 0;
    }
    char head[96];
    char kind = im->mode == COLOR_BW ? '4' : im->mode == COLOR_GREY ? '5' : '6';
    int hl = prop_int(img, "DefaultResolution", 0)
                 ? snprintf(head, sizeof head, "P%c\n%u %u\n", kind, im->w, im->h)
                 : snprintf(head, sizeof head, "P%c\n# dpi %u\n%u %u\n", kind, im->dpi, im->w, im->h);
    if (kind != '4')
        hl += snprintf(head + hl, sizeof head - hl, "255\n");
    size_t row = kind == '4' ? (im->w + 7) / 8 : kind == '5' ? im->w : 3 * (size_t)im->w;
    size_t size = hl + row * im->h;
    uint8_t *out = calloc(size, 1);
    memcpy(out, head, hl);
    for (uint32_t y = 0; y < im->h; y++)
    {
        uint8_t *dst = out + hl + y * row;
        const uint8_t *src = im->px + (size_t)y * (kind == '6' ? 3 * (size_t)im->w : im->w);
        if (kind == '4')
            for (uint32_t x = 0; x < im->w; x++)
                dst[x / 8] |= (uint8_t)(src[x] ? 0x80 >> (x % 8) : 0);
        else
            memcpy(dst, src, row);
    }
    int ok = 1;
    for (size_t done = 0; ok && done < size;)
    {
        uint32_t put = bs_write(s, out + done, (uint32_t)(size - done > 0x10000000 ? 0x10000000 : size - done));
        ok = put > 0;
        done += put;
    }
    free(out);
    if (!ok)
        idrs_fail(e, IDRS_ERROR_FAILURE, where);
    return ok;
}

/* ---- Load and save options ------------------------------------------------------------------- */
static idrs_obj *options_new(const char *cls, int32_t fmt)
{
    idrs_obj *o = obj_new(cls);
    set_int(o, "ImageFormat", fmt);
    return o;
}

EXPORT void *CImageLoadOptions_Create(int32_t fmt, idrs_exception *e) { return handle_take(options_new("CImageLoadOptions", fmt)); }
EXPORT void CImageLoadOptions_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT int32_t CImageLoadOptions_GetImageFormat(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImageLoadOptions_GetImageFormat");
    return o ? (int32_t)prop_int(o, "ImageFormat", 0) : 0;
}

EXPORT void *CImageSaveOptions_Create(int32_t fmt, idrs_exception *e) { return handle_take(options_new("CImageSaveOptions", fmt)); }
EXPORT void CImageSaveOptions_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT int32_t CImageSaveOptions_GetImageFormat(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImageSaveOptions_GetImageFormat");
    return o ? (int32_t)prop_int(o, "ImageFormat", 0) : 0;
}

#define SAVE_OPTIONS(CLS, FMT) \
    EXPORT void *CLS##_Create(idrs_exception *e) { return handle_take(options_new(#CLS, FMT)); } \
    EXPORT void CLS##_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

SAVE_OPTIONS(CImageSaveOptionsTiff, FMT_TIFF)
SAVE_OPTIONS(CImageSaveOptionsJpeg, FMT_JPEG)
SAVE_OPTIONS(CImageSaveOptionsJpeg2000, FMT_JPEG2000)
SAVE_OPTIONS(CImageSaveOptionsPdf, FMT_PDF)
SAVE_OPTIONS(CImageSaveOptionsPng, FMT_PNG)

EXPORT void *CImageSaveOptionsTiff_Create2(int32_t append, idrs_exception *e)
{
    idrs_obj *o = options_new("CImageSaveOptionsTiff", FMT_TIFF);
    set_int(o, "AppendIfExists", append != 0);
    return handle_take(o);
}

PROP_INT(CImageSaveOptionsTiff, BitonalCompression, int32_t, 0)
PROP_INT(CImageSaveOptionsTiff, ColorCompression, int32_t, 0)
PROP_INT(CImageSaveOptionsTiff, RowsPerStrip, uint32_t, 0)
PROP_INT(CImageSaveOptionsTiff, AppendIfExists, int32_t, 0)
PROP_INT(CImageSaveOptionsTiff, WriteTiffHeader, int32_t, 0)
PROP_INT(CImageSaveOptionsJpeg, CompressionQuality, int32_t, 0)
PROP_INT(CImageSaveOptionsJpeg2000, CompressionQuality, int32_t, 0)
PROP_INT(CImageSaveOptionsPdf, AppendIfExists, int32_t, 0)
PROP_INT(CImageSaveOptionsPdf, JpegCompressionQualityFactor, int32_t, 0)
PROP_INT(CImageSaveOptionsPng, TransparencyMode, int32_t, 0)
PROP_INT(CImageSaveOptionsPng, CompressionLevel, int32_t, 0)

/* ---- Plugin capabilities --------------------------------------------------------------------- */
EXPORT void *CImagePluginCapability_Create(idrs_exception *e) { return handle_take(obj_new("CImagePluginCapability")); }

EXPORT void *CImagePluginCapability_Create2(int32_t fmt, int32_t can_save, int32_t can_load, void *opts, idrs_exception *e)
{
    idrs_obj *o = obj_new("CImagePluginCapability");
    set_int(o, "FileFormat", fmt);
    set_int(o, "CanSave", can_save != 0);
    set_int(o, "CanLoad", can_load != 0);
    set_obj(o, "ImageSaveOptions", O(opts));
    return handle_take(o);
}

EXPORT void CImagePluginCapability_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_INT(CImagePluginCapability, FileFormat, int32_t, 0)
PROP_INT(CImagePluginCapability, CanSave, int32_t, 0)
PROP_INT(CImagePluginCapability, CanLoad, int32_t, 0)
PROP_OBJ(CImagePluginCapability, ImageSaveOptions)

/* A capabilities object holds its capabilities in the array "Capabilities" */
static idrs_obj *caps_need(void *h, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    return o ? prop_array(o, "Capabilities", ARR_OBJ) : NULL;
}

EXPORT void *CImagePluginCapabilities_Create(idrs_exception *e) { return handle_take(obj_new("CImagePluginCapabilities")); }
EXPORT void CImagePluginCapabilities_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT void CImagePluginCapabilities_Add(void *h, void *cap, idrs_exception *e)
{
    idrs_obj *a = caps_need(h, e, "CImagePluginCapabilities_Add");
    if (a && need(cap, e, "CImagePluginCapabilities_Add"))
        arr_add_obj(a, O(cap));
}

EXPORT void CImagePluginCapabilities_Add2(void *h, void **caps, uint32_t n, idrs_exception *e)
{
    for (uint32_t i = 0; i < n && !FAILED(e); i++)
        CImagePluginCapabilities_Add(h, caps ? caps[i] : NULL, e);
}

EXPORT void *CImagePluginCapabilities_GetAt(void *h, uint32_t i, idrs_exception *e)
{
    idrs_obj *a = caps_need(h, e, "CImagePluginCapabilities_GetAt");
    if (a && i >= arr_count(a))
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, "CImagePluginCapabilities_GetAt");
    return a && i < arr_count(a) ? handle_new(arr_obj_at(a, i)) : NULL;
}

EXPORT uint32_t CImagePluginCapabilities_GetCount(void *h, idrs_exception *e)
{
    return arr_count(caps_need(h, e, "CImagePluginCapabilities_GetCount"));
}

EXPORT void CImagePluginCapabilities_RemoveAt(void *h, uint32_t i, idrs_exception *e)
{
    idrs_obj *a = caps_need(h, e, "CImagePluginCapabilities_RemoveAt");
    if (!a)
        return;
    void *ha = handle_new(a);
    ArrayInterface_RemoveAt(ha, i, 1, e);
    handle_destroy(ha);
}

EXPORT void CImagePluginCapabilities_RemoveAll(void *h, idrs_exception *e)
{
    idrs_obj *a = caps_need(h, e, "CImagePluginCapabilities_RemoveAll");
    if (a)
        arr_clear(a);
}

/* The first capability of caps for format fmt that can load (what 1) or save (what 2); any format
 * when fmt < 0. Borrowed, or NULL. */
static idrs_obj *find_capability(const idrs_obj *caps, int32_t fmt, int what)
{
    const idrs_obj *a = prop_obj(caps, "Capabilities");
    for (uint32_t i = 0; i < arr_count(a); i++)
    {
        idrs_obj *c = arr_obj_at(a, i);
        if ((fmt < 0 || prop_int(c, "FileFormat", 0) == fmt) && prop_int(c, what == 1 ? "CanLoad" : "CanSave", 0))
            return c;
    }
    return NULL;
}

EXPORT int32_t CImagePluginCapabilities_CanLoad(void *h, void *opts, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImagePluginCapabilities_CanLoad"), *lo = need(opts, e, "CImagePluginCapabilities_CanLoad");
    return o && lo && find_capability(o, (int32_t)prop_int(lo, "ImageFormat", 0), 1) != NULL;
}

EXPORT int32_t CImagePluginCapabilities_CanSave(void *h, void *opts, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImagePluginCapabilities_CanSave"), *so = need(opts, e, "CImagePluginCapabilities_CanSave");
    return o && so && find_capability(o, (int32_t)prop_int(so, "ImageFormat", 0), 2) != NULL;
}

/* ---- Image plugins: the caller's callbacks, or the stand-in's own PNM plugin ------------------- */
typedef int32_t (*save_fn)(void *img, void *stream, void *opts);
typedef int32_t (*canload_fn)(void *stream);
typedef uint32_t (*count_fn)(void *stream, void *opts);
typedef int32_t (*load_fn)(void *img, void *stream, uint32_t index, void *opts);
typedef void *(*caps_fn)(void);

typedef struct
{
    save_fn save;
    canload_fn canload;
    count_fn count;
    load_fn load;
    caps_fn caps;
} plugin;

static idrs_obj *g_default;     /* the stand-in's own plugin, with no callbacks */
static idrs_obj *g_default_caps;
static idrs_obj *g_plugins;     /* the registered plugins, in order */
static pthread_mutex_t g_plugins_lock = PTHREAD_MUTEX_INITIALIZER;

static idrs_obj *default_plugin(void)
{
    pthread_mutex_lock(&g_plugins_lock);
    if (!g_default)
    {
        g_default = obj_new("IBaseImagePlugin");
        g_default->data = calloc(1, sizeof(plugin));
        g_default_caps = obj_new("CImagePluginCapabilities");
        for (int32_t f = FMT_BMP; f <= FMT_GIF; f++)
        {
            idrs_obj *c = obj_new("CImagePluginCapability");
            set_int(c, "FileFormat", f);
            set_int(c, "CanSave", 1);
            set_int(c, "CanLoad", 1);
            arr_add_obj(prop_array(g_default_caps, "Capabilities", ARR_OBJ), c);
            obj_release(c);
        }
    }
    pthread_mutex_unlock(&g_plugins_lock);
    return g_default;
}

static idrs_obj *registry(void)
{
    if (!g_plugins)
        g_plugins = array_new(ARR_OBJ);
    return g_plugins;
}

/* A copy of the registered plugins (a new reference): a callback may change the registry, and
 * images may be loaded on other threads */
static idrs_obj *plugins_copy(void)
{
    idrs_obj *a = array_new(ARR_OBJ);
    pthread_mutex_lock(&g_plugins_lock);
    for (uint32_t i = 0; i < arr_count(registry()); i++)
        arr_add_obj(a, arr_obj_at(registry(), i));
    pthread_mutex_unlock(&g_plugins_lock);
    return a;
}

EXPORT void *IBaseImagePlugin_Create(save_fn save, canload_fn canload, count_fn count, load_fn load, caps_fn caps, idrs_exception *e)
{
    idrs_obj *o = obj_new("IBaseImagePlugin");
    plugin *p = calloc(1, sizeof *p);
    *p = (plugin){save, canload, count, load, caps};
    o->data = p;
    o->free_data = obj_free_data;
    return handle_take(o);
}

EXPORT void IBaseImagePlugin_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

/* The plugin's capabilities, borrowed (the caller's object stays the caller's), or NULL */
static idrs_obj *plugin_caps(idrs_obj *p)
{
    if (p == default_plugin())
        return g_default_caps;
    plugin *f = p->data;
    return f->caps ? O(f->caps()) : NULL;
}

static int plugin_canload(idrs_obj *p, idrs_obj *s)
{
    plugin *f = p->data;
    void *hs = handle_new(s);
    int r = f->canload ? f->canload(hs) != 0 : 0;
    handle_destroy(hs);
    return r;
}

static uint32_t plugin_count(idrs_obj *p, idrs_obj *s, idrs_obj *opts)
{
    plugin *f = p->data;
    void *hs = handle_new(s), *ho = handle_new(opts);
    uint32_t r = f->count ? f->count(hs, ho) : 0;
    handle_destroy(hs);
    handle_destroy(ho);
    return r;
}

static int plugin_load(idrs_obj *p, idrs_obj *img, idrs_obj *s, uint32_t index, idrs_obj *opts)
{
    plugin *f = p->data;
    void *hi = handle_new(img), *hs = handle_new(s), *ho = handle_new(opts);
    int r = f->load ? f->load(hi, hs, index, ho) != 0 : 0;
    handle_destroy(hi);
    handle_destroy(hs);
    handle_destroy(ho);
    return r;
}

static int plugin_save(idrs_obj *p, idrs_obj *img, idrs_obj *s, idrs_obj *opts)
{
    plugin *f = p->data;
    void *hi = handle_new(img), *hs = handle_new(s), *ho = handle_new(opts);
    int r = f->save ? f->save(hi, hs, ho) != 0 : 0;
    handle_destroy(hi);
    handle_destroy(hs);
    handle_destroy(ho);
    return r;
}

static idrs_obj *plugin_need(void *h, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    if (o && !obj_is(o, "IBaseImagePlugin"))
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return NULL;
    }
    return o;
}

EXPORT void *IBaseImagePlugin_GetCapabilities(void *h, idrs_exception *e)
{
    idrs_obj *p = plugin_need(h, e, "IBaseImagePlugin_GetCapabilities");
    return p ? handle_new(plugin_caps(p)) : NULL;
}

EXPORT int32_t IBaseImagePlugin_CanLoadFile(void *h, void *stream, idrs_exception *e)
{
    idrs_obj *p = plugin_need(h, e, "IBaseImagePlugin_CanLoadFile"), *s = bs_need(stream, e, "IBaseImagePlugin_CanLoadFile");
    if (!p || !s)
        return 0;
    if (p != default_plugin())
        return plugin_canload(p, s);
    size_t n;
    uint64_t start = bs_seek(s, 0, SEEK_CURRENT);
    uint8_t *d = read_all(s, &n);
    rewind_to(s, start);
    int r = pnm_count(d, n) > 0;
    free(d);
    return r;
}

EXPORT uint32_t IBaseImagePlugin_GetPageCount(void *h, void *stream, void *opts, idrs_exception *e)
{
    idrs_obj *p = plugin_need(h, e, "IBaseImagePlugin_GetPageCount"), *s = bs_need(stream, e, "IBaseImagePlugin_GetPageCount");
    if (!p || !s)
        return 0;
    if (p != default_plugin())
        return plugin_count(p, s, O(opts));
    size_t n;
    uint8_t *d = read_all(s, &n);
    uint32_t r = pnm_count(d, n);
    free(d);
    return r;
}

EXPORT int32_t IBaseImagePlugin_LoadImage(void *h, void *img, void *stream, uint32_t index, void *opts, idrs_exception *e)
{
    idrs_obj *p = plugin_need(h, e, "IBaseImagePlugin_LoadImage"), *s = bs_need(stream, e, "IBaseImagePlugin_LoadImage");
    idrs_obj *im = need(img, e, "IBaseImagePlugin_LoadImage");
    if (!p || !s || !im)
        return 0;
    if (p != default_plugin())
        return plugin_load(p, im, s, index, O(opts));
    size_t n;
    uint8_t *d = read_all(s, &n);
    int r = pnm_load(d, n, index, im, e, "IBaseImagePlugin_LoadImage");
    free(d);
    return r;
}

EXPORT int32_t IBaseImagePlugin_SaveImage(void *h, void *img, void *stream, void *opts, idrs_exception *e)
{
    idrs_obj *p = plugin_need(h, e, "IBaseImagePlugin_SaveImage"), *s = bs_need(stream, e, "IBaseImagePlugin_SaveImage");
    idrs_obj *im = need(img, e, "IBaseImagePlugin_SaveImage");
    if (!p || !s || !im)
        return 0;
    return p != default_plugin() ? plugin_save(p, im, s, O(opts)) : pnm_write(s, im, e, "IBaseImagePlugin_SaveImage");
}

/* ---- CImagePluginManager ---------------------------------------------------------------------- */
EXPORT void CImagePluginManager_RegisterPlugin(void *h, idrs_exception *e)
{
    idrs_obj *p = plugin_need(h, e, "CImagePluginManager_RegisterPlugin");
    pthread_mutex_lock(&g_plugins_lock);
    if (p)
        arr_add_obj(registry(), p);
    pthread_mutex_unlock(&g_plugins_lock);
}

EXPORT uint32_t CImagePluginManager_GetPluginCount(idrs_exception *e)
{
    idrs_obj *a = plugins_copy();
    uint32_t n = arr_count(a);
    obj_release(a);
    return n;
}

EXPORT void *CImagePluginManager_GetAt(uint32_t i, idrs_exception *e)
{
    idrs_obj *a = plugins_copy();
    void *h = handle_new(arr_obj_at(a, i));
    if (i >= arr_count(a))
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, "CImagePluginManager_GetAt");
    obj_release(a);
    return h;
}

EXPORT void CImagePluginManager_RemoveAt(uint32_t i, idrs_exception *e)
{
    pthread_mutex_lock(&g_plugins_lock);
    void *ha = handle_new(registry());
    ArrayInterface_RemoveAt(ha, i, 1, e);
    handle_destroy(ha);
    pthread_mutex_unlock(&g_plugins_lock);
}

EXPORT void CImagePluginManager_RemoveAll(idrs_exception *e)
{
    pthread_mutex_lock(&g_plugins_lock);
    arr_clear(registry());
    pthread_mutex_unlock(&g_plugins_lock);
}

/* The plugins are released: none is asked any more */
EXPORT void CImagePluginManager_Unload(idrs_exception *e) { CImagePluginManager_RemoveAll(e); }

EXPORT void *CImagePluginManager_GetDefaultPlugin(idrs_exception *e) { return handle_new(default_plugin()); }

static __thread idrs_obj *g_pdf_io; /* the CImageIO whose PdfLoadOptions a PDF is read with (pdf.c) */

/* ---- Loading and saving ------------------------------------------------------------------------- */
idrs_obj *imageio_load(void *stream, const char *path, uint32_t index, int as_page, uint32_t *count,
                       idrs_exception *e, const char *where)
{
    idrs_obj *s = stream ? obj_retain(bs_need(stream, e, where)) : file_stream(path, "rb");
    if (!s || !bs_readable(s))
    {
        idrs_fail(e, IDRS_ERROR_FILE_OPEN, where);
        obj_release(s);
        return NULL;
    }
    uint64_t start = bs_seek(s, 0, SEEK_CURRENT);
    idrs_obj *img = NULL, *plugins = plugins_copy();
    int done = 0;
    for (uint32_t i = 0; i < arr_count(plugins) && !done; i++)
    {
        idrs_obj *p = arr_obj_at(plugins, i), *cap;
        rewind_to(s, start);
        if (!plugin_canload(p, s) || !(cap = find_capability(plugin_caps(p), -1, 1)))
            continue;
        idrs_obj *opts = options_new("CImageLoadOptions", (int32_t)prop_int(cap, "FileFormat", 0));
        rewind_to(s, start);
        done = 1;
        if (count)
            *count = plugin_count(p, s, opts);
        else if (!plugin_load(p, img = obj_new("CImage"), s, index, opts))
        {
            idrs_fail(e, IDRS_ERROR_FAILURE, where);
            obj_release(img);
            img = NULL;
        }
        obj_release(opts);
    }
    obj_release(plugins);
    if (!done)
    {
        size_t n;
        rewind_to(s, start);
        uint8_t *d = read_all(s, &n);
        if (pdf_is(d, n))
        {
            img = pdf_load(g_pdf_io, d, n, index, as_page, count, e, where);
            as_page = 0; /* pdf_load made the page */
        }
        else if (count && !(*count = pnm_count(d, n)))
            idrs_fail(e, IDRS_ERROR_INVALID_FORMAT, where);
        else if (!count && !pnm_load(d, n, index, img = obj_new("CImage"), e, where))
        {
            obj_release(img);
            img = NULL;
        }
        free(d);
    }
    obj_release(s);
    if (img && as_page)
    {
        idrs_obj *page = page_from_image(img);
        obj_release(img);
        return page;
    }
    return img;
}

/* The save options of io for the format (created on first use), or plain ones; a new reference */
static idrs_obj *save_options(idrs_obj *io, int32_t fmt)
{
    static const struct { int32_t fmt; const char *name, *cls; } known[] = {
        {FMT_TIFF, "TiffSaveOptions", "CImageSaveOptionsTiff"},
        {FMT_JPEG, "JpegSaveOptions", "CImageSaveOptionsJpeg"},
        {FMT_JPEG2000, "Jpeg2000SaveOptions", "CImageSaveOptionsJpeg2000"},
        {FMT_PNG, "PngSaveOptions", "CImageSaveOptionsPng"},
        {FMT_PDF, "PdfSaveOptions", "CImageSaveOptionsPdf"},
    };
    for (size_t k = 0; k < sizeof known / sizeof *known; k++)
        if (known[k].fmt == fmt)
        {
            idrs_obj *o = prop_obj(io, known[k].name);
            if (!o)
            {
                o = options_new(known[k].cls, fmt);
                set_obj(io, known[k].name, o);
                obj_release(o);
            }
            return obj_retain(o);
        }
    return options_new("CImageSaveOptions", fmt);
}

/* Saves img into the stream, or the file at path: the first registered plugin able to save the
 * format does it, else the stand-in writes PNM. TIFF and PDF with AppendIfExists add a page to a file. */
static void imageio_save(idrs_obj *io, idrs_obj *img, void *stream, const char *path, int32_t fmt,
                         idrs_exception *e, const char *where)
{
    if (!image_of(img))
    {
        idrs_fail(e, img ? IDRS_ERROR_INVALID_ARGS : IDRS_ERROR_NULL_OBJECT, where);
        return;
    }
    idrs_obj *opts = save_options(io, fmt);
    int append = (fmt == FMT_TIFF || fmt == FMT_PDF) && prop_int(opts, "AppendIfExists", 0);
    idrs_obj *s = stream ? obj_retain(bs_need(stream, e, where)) : file_stream(path, append ? "ab" : "wb");
    if (!s || !bs_writable(s))
        idrs_fail(e, IDRS_ERROR_FILE_OPEN, where);
    else
    {
        int done = 0;
        idrs_obj *plugins = plugins_copy();
        for (uint32_t i = 0; i < arr_count(plugins) && !done; i++)
        {
            idrs_obj *p = arr_obj_at(plugins, i);
            idrs_obj *cap = find_capability(plugin_caps(p), fmt, 2);
            if (cap)
            {
                done = 1;
                idrs_obj *own = prop_obj(cap, "ImageSaveOptions");
                if (!plugin_save(p, img, s, own ? own : opts))
                    idrs_fail(e, IDRS_ERROR_FAILURE, where);
            }
        }
        obj_release(plugins);
        if (!done)
            pnm_write(s, img, e, where);
    }
    obj_release(s);
    obj_release(opts);
}

/* ---- CImageIO ----------------------------------------------------------------------------------- */
EXPORT void *CImageIO_Create(void *idrs, idrs_exception *e)
{
    if (!need(idrs, e, "CImageIO_Create"))
        return NULL;
    idrs_obj *o = obj_new("CImageIO");
    set_obj(o, "IDRS", O(idrs));
    return handle_take(o);
}

EXPORT void CImageIO_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

/* imageio_load for the CImageIO io: a PDF is read with its PdfLoadOptions */
static idrs_obj *io_load(idrs_obj *io, void *stream, const char *path, uint32_t index, int as_page, uint32_t *count,
                         idrs_exception *e, const char *where)
{
    idrs_obj *prev = g_pdf_io;
    g_pdf_io = io;
    idrs_obj *r = imageio_load(stream, path, index, as_page, count, e, where);
    g_pdf_io = prev;
    return r;
}

/* A loaded image or page belongs to the IDRS of the CImageIO */
static void *loaded(idrs_obj *io, idrs_obj *r)
{
    if (!r)
        return NULL;
    set_obj(r, "IDRS", prop_obj(io, "IDRS"));
    if (obj_is(r, "CPage"))
    {
        set_obj(prop_obj(r, "SourceImage"), "IDRS", prop_obj(io, "IDRS"));
        set_obj(prop_obj(r, "WorkImage"), "IDRS", prop_obj(io, "IDRS"));
    }
    return handle_take(r);
}

EXPORT void *CImageIO_LoadImage(void *h, void *file, uint32_t index, idrs_exception *e)
{
    idrs_obj *io = need(h, e, "CImageIO_LoadImage");
    return io ? loaded(io, io_load(io, NULL, str_c(file), index, 0, NULL, e, "CImageIO_LoadImage")) : NULL;
}

EXPORT void *CImageIO_LoadImage3(void *h, void *stream, uint32_t index, idrs_exception *e)
{
    idrs_obj *io = need(h, e, "CImageIO_LoadImage3");
    return io ? loaded(io, io_load(io, stream, NULL, index, 0, NULL, e, "CImageIO_LoadImage3")) : NULL;
}

EXPORT void *CImageIO_LoadPage(void *h, void *file, uint32_t index, idrs_exception *e)
{
    idrs_obj *io = need(h, e, "CImageIO_LoadPage");
    return io ? loaded(io, io_load(io, NULL, str_c(file), index, 1, NULL, e, "CImageIO_LoadPage")) : NULL;
}

EXPORT void *CImageIO_LoadPage3(void *h, void *stream, uint32_t index, idrs_exception *e)
{
    idrs_obj *io = need(h, e, "CImageIO_LoadPage3");
    return io ? loaded(io, io_load(io, stream, NULL, index, 1, NULL, e, "CImageIO_LoadPage3")) : NULL;
}

EXPORT uint32_t CImageIO_GetPageCount(void *h, void *file, idrs_exception *e)
{
    uint32_t n = 0;
    if (need(h, e, "CImageIO_GetPageCount"))
        io_load(O(h), NULL, str_c(file), 0, 0, &n, e, "CImageIO_GetPageCount");
    return n;
}

EXPORT uint32_t CImageIO_GetPageCount2(void *h, void *stream, idrs_exception *e)
{
    uint32_t n = 0;
    if (need(h, e, "CImageIO_GetPageCount2"))
        io_load(O(h), stream, NULL, 0, 0, &n, e, "CImageIO_GetPageCount2");
    return n;
}

EXPORT void CImageIO_SaveImage(void *h, void *img, void *file, int32_t fmt, idrs_exception *e)
{
    idrs_obj *io = need(h, e, "CImageIO_SaveImage");
    if (io)
        imageio_save(io, O(img), NULL, str_c(file), fmt, e, "CImageIO_SaveImage");
}

EXPORT void CImageIO_SaveImage2(void *h, void *img, void *stream, int32_t fmt, idrs_exception *e)
{
    idrs_obj *io = need(h, e, "CImageIO_SaveImage2");
    if (io)
        imageio_save(io, O(img), stream, NULL, fmt, e, "CImageIO_SaveImage2");
}

/* A page is saved as its source image, else its work image */
static idrs_obj *page_image(void *page)
{
    idrs_obj *p = O(page);
    idrs_obj *img = prop_obj(p, "SourceImage");
    return img ? img : prop_obj(p, "WorkImage");
}

EXPORT void CImageIO_SavePage(void *h, void *page, void *file, int32_t fmt, idrs_exception *e)
{
    idrs_obj *io = need(h, e, "CImageIO_SavePage");
    if (io && need(page, e, "CImageIO_SavePage"))
        imageio_save(io, page_image(page), NULL, str_c(file), fmt, e, "CImageIO_SavePage");
}

EXPORT void CImageIO_SavePage2(void *h, void *page, void *stream, int32_t fmt, idrs_exception *e)
{
    idrs_obj *io = need(h, e, "CImageIO_SavePage2");
    if (io && need(page, e, "CImageIO_SavePage2"))
        imageio_save(io, page_image(page), stream, NULL, fmt, e, "CImageIO_SavePage2");
}

/* The options objects, each created with its defaults on first read */
#define IO_OPTIONS(NAME, FMT) \
    EXPORT void *CImageIO_Get##NAME(void *h, idrs_exception *e) \
    { \
        idrs_obj *io = need(h, e, "CImageIO_Get" #NAME); \
        if (!io) \
            return NULL; \
        idrs_obj *o = save_options(io, FMT); \
        void *r = handle_new(o); \
        obj_release(o); \
        return r; \
    } \
    EXPORT void CImageIO_Set##NAME(void *h, void *v, idrs_exception *e) \
    { idrs_obj *io = need(h, e, "CImageIO_Set" #NAME); if (io) set_obj(io, #NAME, O(v)); }

IO_OPTIONS(TiffSaveOptions, FMT_TIFF)
IO_OPTIONS(JpegSaveOptions, FMT_JPEG)
IO_OPTIONS(Jpeg2000SaveOptions, FMT_JPEG2000)
IO_OPTIONS(PngSaveOptions, FMT_PNG)
IO_OPTIONS(PdfSaveOptions, FMT_PDF)

EXPORT void *CImageIO_GetPdfLoadOptions(void *h, idrs_exception *e)
{
    idrs_obj *io = need(h, e, "CImageIO_GetPdfLoadOptions");
    if (!io)
        return NULL;
    idrs_obj *o = prop_obj(io, "PdfLoadOptions");
    if (!o)
    {
        o = options_new("CImageLoadOptionsPdf", FMT_PDF);
        set_obj(io, "PdfLoadOptions", o);
        obj_release(o);
    }
    return handle_new(o);
}

EXPORT void CImageIO_SetPdfLoadOptions(void *h, void *v, idrs_exception *e)
{
    idrs_obj *io = need(h, e, "CImageIO_SetPdfLoadOptions");
    if (io)
        set_obj(io, "PdfLoadOptions", O(v));
}
