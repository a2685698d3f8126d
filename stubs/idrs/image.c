/*
 * Stand-in for the idrs engine: images in memory (CImage_*), their pixels (CImagePixels_*), the line
 * readers that fill a new bitmap line by line (ILineReader_*, CStdLineReader_*) and the engine's
 * image limits (CImageLimits_*).
 * Pixel buffers seen by callers hold rows of ByteWidth bytes: black-and-white packs 8 pixels a byte,
 * the first pixel in the high bit, a set bit black; greyscale has 1 byte a pixel; colour 3 bytes, RGB.
 */
#define _GNU_SOURCE
#include "idrs.h"
#include "imageio.h"
#include <stdlib.h>
#include <string.h>

/* The stand-in's limits */
#define MAX_WIDTH 32000u
#define MAX_HEIGHT 32000u
#define MAX_SIZE 400000000u   /* pixels */
#define MIN_RESOLUTION 50u
#define MAX_RESOLUTION 2400u

static uint32_t byte_width(uint32_t w, int32_t mode)
{
    return mode == COLOR_BW ? (w + 7) / 8 : mode == COLOR_GREY ? w : 3 * w;
}

static int within_limits(uint32_t w, uint32_t h)
{
    return w >= 1 && h >= 1 && w <= MAX_WIDTH && h <= MAX_HEIGHT && (uint64_t)w * h <= MAX_SIZE;
}

/* Row y of the image into line, in the caller's buffer format */
static void pack_row(const idrs_image *im, uint32_t y, uint8_t *line)
{
    const uint8_t *src = im->px + (size_t)y * im->w * (im->mode == COLOR_COLOR ? 3 : 1);
    if (im->mode != COLOR_BW)
    {
        memcpy(line, src, byte_width(im->w, im->mode));
        return;
    }
    memset(line, 0, byte_width(im->w, COLOR_BW));
    for (uint32_t x = 0; x < im->w; x++)
        if (src[x])
            line[x / 8] |= (uint8_t)(0x80 >> (x % 8));
}

static void unpack_row(idrs_image *im, uint32_t y, const uint8_t *line)
{
    uint8_t *dst = im->px + (size_t)y * im->w * (im->mode == COLOR_COLOR ? 3 : 1);
    if (im->mode != COLOR_BW)
    {
        memcpy(dst, line, byte_width(im->w, im->mode));
        return;
    }
    for (uint32_t x = 0; x < im->w; x++)
        dst[x] = (line[x / 8] >> (7 - x % 8)) & 1;
}

/* Sets pixel (x, y) to colour c, converted to the image's mode */
static void put_pixel(idrs_image *im, uint32_t x, uint32_t y, IDRS_COLOR c)
{
    size_t k = (size_t)y * im->w + x;
    uint8_t grey = (uint8_t)((c.ucRed * 299 + c.ucGreen * 587 + c.ucBlue * 114) / 1000);
    if (im->mode == COLOR_BW)
        im->px[k] = grey < 128;
    else if (im->mode == COLOR_GREY)
        im->px[k] = grey;
    else
    {
        im->px[3 * k] = c.ucRed;
        im->px[3 * k + 1] = c.ucGreen;
        im->px[3 * k + 2] = c.ucBlue;
    }
}

/* Gives o a new white bitmap, checked against the limits */
static int new_bitmap(idrs_obj *o, uint32_t w, uint32_t h, int32_t mode, uint32_t dpi, idrs_exception *e, const char *where)
{
    if (!within_limits(w, h) || mode < COLOR_UNKNOWN || mode > COLOR_COLOR)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return 0;
    }
    image_reset(o, w, h, mode, dpi);
    set_int(o, "DefaultResolution", 0);
    return 1;
}

idrs_obj *image_clone(const idrs_obj *src)
{
    idrs_obj *o = obj_new("CImage");
    const idrs_image *im = image_of(src);
    if (im)
    {
        image_reset(o, im->w, im->h, im->mode, im->dpi);
        memcpy(image_of(o)->px, im->px, (size_t)im->w * im->h * (im->mode == COLOR_COLOR ? 3 : 1));
    }
    set_int(o, "DefaultResolution", prop_int(src, "DefaultResolution", 0));
    set_obj(o, "IDRS", prop_obj(src, "IDRS"));
    return o;
}

/* ---- CImage --------------------------------------------------------------------------- */
EXPORT void *CImage_Create(void *idrs, idrs_exception *e)
{
    if (!need(idrs, e, "CImage_Create"))
        return NULL;
    idrs_obj *o = obj_new("CImage");
    set_obj(o, "IDRS", O(idrs));
    return handle_take(o);
}

EXPORT void *CImage_Create2(void *idrs, uint32_t w, uint32_t h, int32_t mode, uint32_t dpi, idrs_exception *e)
{
    if (!need(idrs, e, "CImage_Create2"))
        return NULL;
    idrs_obj *o = obj_new("CImage");
    set_obj(o, "IDRS", O(idrs));
    if (!new_bitmap(o, w, h, mode, dpi, e, "CImage_Create2"))
    {
        obj_release(o);
        return NULL;
    }
    return handle_take(o);
}

/* A new handle to the same image */
EXPORT void *CImage_Create3(void *img, idrs_exception *e)
{
    idrs_obj *o = need(img, e, "CImage_Create3");
    return o ? handle_new(o) : NULL;
}

EXPORT void CImage_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT void CImage_CreateBitmap(void *h, uint32_t w, uint32_t hgt, int32_t mode, uint32_t dpi, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImage_CreateBitmap");
    if (o)
        new_bitmap(o, w, hgt, mode, dpi, e, "CImage_CreateBitmap");
}

EXPORT void ILineReader_GetLine(void *h, void *line, uint32_t y, uint32_t bytes, idrs_exception *e);

/* A new bitmap whose rows the line reader gives, one call a row */
EXPORT void CImage_CreateBitmap2(void *h, uint32_t w, uint32_t hgt, int32_t mode, uint32_t dpi, void *reader, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImage_CreateBitmap2");
    if (!o || !need(reader, e, "CImage_CreateBitmap2") || !new_bitmap(o, w, hgt, mode, dpi, e, "CImage_CreateBitmap2"))
        return;
    idrs_image *im = image_of(o);
    uint32_t bw = byte_width(im->w, im->mode);
    uint8_t *line = calloc(bw, 1);
    for (uint32_t y = 0; y < im->h && !FAILED(e); y++)
    {
        memset(line, 0, bw);
        ILineReader_GetLine(reader, line, y, bw, e);
        unpack_row(im, y, line);
    }
    free(line);
}

EXPORT void *CImage_Clone(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImage_Clone");
    return o ? handle_take(image_clone(o)) : NULL;
}

#define IMAGE_VALUE(NAME, T, EXPR) \
    EXPORT T CImage_##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, "CImage_" #NAME); const idrs_image *im = image_of(o); return im ? (T)(EXPR) : (T)0; }

IMAGE_VALUE(GetWidth, uint32_t, im->w)
IMAGE_VALUE(GetHeight, uint32_t, im->h)
IMAGE_VALUE(GetByteWidth, uint32_t, byte_width(im->w, im->mode))
IMAGE_VALUE(GetImageSize, uint32_t, byte_width(im->w, im->mode) * im->h)
IMAGE_VALUE(GetResolution, uint32_t, im->dpi)
IMAGE_VALUE(GetBitsPerPixel, uint32_t, img_bpp(im->mode))
IMAGE_VALUE(GetColorMode, int32_t, im->mode)

EXPORT void CImage_SetResolution(void *h, uint32_t dpi, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImage_SetResolution");
    if (o && !image_of(o))
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CImage_SetResolution");
    else if (o)
    {
        image_of(o)->dpi = dpi;
        set_int(o, "DefaultResolution", 0);
    }
}

/* True when the resolution was not given but taken by default (an image file without one) */
EXPORT int32_t CImage_IsDefaultResolution(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImage_IsDefaultResolution");
    return o ? (int32_t)prop_int(o, "DefaultResolution", 0) : 0;
}

EXPORT void *CImage_GetIDRS(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImage_GetIDRS");
    return o ? handle_new(prop_obj(o, "IDRS")) : NULL;
}

/* A CImagePixels object over the image ("Image"); its data is the packed copy GetPixels hands out */
EXPORT void *CImage_GetImagePixels(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CImage_GetImagePixels");
    if (!o)
        return NULL;
    idrs_obj *p = obj_new("CImagePixels");
    set_obj(p, "Image", o);
    p->free_data = obj_free_data;
    return handle_take(p);
}

/* ---- CImagePixels --------------------------------------------------------------------- */
static idrs_image *pixels_image(void *h, idrs_exception *e, const char *where)
{
    idrs_obj *p = need(h, e, where);
    idrs_image *im = p ? image_of(prop_obj(p, "Image")) : NULL;
    if (p && !im)
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
    return im;
}

EXPORT void CImagePixels_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT void CImagePixels_SetPixelColor(void *h, uint32_t x, uint32_t y, IDRS_COLOR *c, idrs_exception *e)
{
    idrs_image *im = pixels_image(h, e, "CImagePixels_SetPixelColor");
    if (im && (x >= im->w || y >= im->h || !c))
        idrs_fail(e, c ? IDRS_ERROR_OUT_OF_RANGE : IDRS_ERROR_INVALID_ARGS, "CImagePixels_SetPixelColor");
    else if (im)
        put_pixel(im, x, y, *c);
}

EXPORT IDRS_COLOR2 CImagePixels_GetPixelColor_internal(void *h, uint32_t x, uint32_t y, idrs_exception *e)
{
    IDRS_COLOR2 c = {0, 0, 0};
    idrs_image *im = pixels_image(h, e, "CImagePixels_GetPixelColor");
    if (im && (x >= im->w || y >= im->h))
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, "CImagePixels_GetPixelColor");
    else if (im && im->mode == COLOR_COLOR)
    {
        const uint8_t *p = im->px + 3 * ((size_t)y * im->w + x);
        c.ucRed = p[0], c.ucGreen = p[1], c.ucBlue = p[2];
    }
    else if (im)
        c.ucRed = c.ucGreen = c.ucBlue = img_grey(im, x, y);
    return c;
}

EXPORT void CImagePixels_FillBitmap(void *h, IDRS_COLOR *c, idrs_exception *e)
{
    idrs_image *im = pixels_image(h, e, "CImagePixels_FillBitmap");
    if (im && !c)
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CImagePixels_FillBitmap");
    else if (im)
        for (uint32_t y = 0; y < im->h; y++)
            for (uint32_t x = 0; x < im->w; x++)
                put_pixel(im, x, y, *c);
}

/* The pixels themselves for greyscale and colour; a packed copy for black-and-white */
EXPORT void *CImagePixels_GetPixels(void *h, idrs_exception *e)
{
    idrs_image *im = pixels_image(h, e, "CImagePixels_GetPixels");
    if (!im || im->mode != COLOR_BW)
        return im ? im->px : NULL;
    idrs_obj *p = O(h);
    uint32_t bw = byte_width(im->w, im->mode);
    free(p->data);
    p->data = malloc((size_t)bw * im->h + 1);
    for (uint32_t y = 0; y < im->h; y++)
        pack_row(im, y, (uint8_t *)p->data + (size_t)y * bw);
    return p->data;
}

EXPORT uint32_t CImagePixels_GetPixelsBufferSize(void *h, idrs_exception *e)
{
    idrs_image *im = pixels_image(h, e, "CImagePixels_GetPixelsBufferSize");
    return im ? byte_width(im->w, im->mode) * im->h : 0;
}

EXPORT void CImagePixels_GetPixelsBuffer(void *h, uint8_t *buf, uint32_t size, idrs_exception *e)
{
    idrs_image *im = pixels_image(h, e, "CImagePixels_GetPixelsBuffer");
    uint32_t bw = im ? byte_width(im->w, im->mode) : 0;
    if (im && (!buf || size < bw * im->h))
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CImagePixels_GetPixelsBuffer");
    else if (im)
        for (uint32_t y = 0; y < im->h; y++)
            pack_row(im, y, buf + (size_t)y * bw);
}

EXPORT void CImagePixels_SetPixelsBuffer(void *h, const uint8_t *buf, uint32_t size, idrs_exception *e)
{
    idrs_image *im = pixels_image(h, e, "CImagePixels_SetPixelsBuffer");
    uint32_t bw = im ? byte_width(im->w, im->mode) : 0;
    if (im && (!buf || size != bw * im->h))
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CImagePixels_SetPixelsBuffer");
    else if (im)
        for (uint32_t y = 0; y < im->h; y++)
            unpack_row(im, y, buf + (size_t)y * bw);
}

#define PIXELS_VALUE(NAME, T, EXPR) \
    EXPORT T CImagePixels_##NAME(void *h, idrs_exception *e) \
    { idrs_image *im = pixels_image(h, e, "CImagePixels_" #NAME); return im ? (T)(EXPR) : (T)0; }

PIXELS_VALUE(GetWidth, uint32_t, im->w)
PIXELS_VALUE(GetHeight, uint32_t, im->h)
PIXELS_VALUE(GetByteWidth, uint32_t, byte_width(im->w, im->mode))
PIXELS_VALUE(GetColorMode, int32_t, im->mode)

EXPORT uint32_t CImagePixels_GetImageSize(uint32_t w, uint32_t h, int32_t mode, idrs_exception *e)
{
    return byte_width(w, mode) * h;
}

EXPORT uint32_t CImagePixels_GetByteWidth2(uint32_t w, int32_t mode, idrs_exception *e)
{
    return byte_width(w, mode);
}

/* ---- ILineReader: the caller's GetLine; CStdLineReader: rows of a caller's buffer ------- */
typedef void (*get_line_fn)(void *line, uint32_t y, uint32_t bytes);

typedef struct
{
    const uint8_t *px;
    uint32_t lines, byte_width;
} std_reader;

EXPORT void *ILineReader_Create(get_line_fn fn, idrs_exception *e)
{
    idrs_obj *o = obj_new("ILineReader");
    o->data = (void *)fn;
    return handle_take(o);
}

EXPORT void ILineReader_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT void CStdLineReader_GetLine(void *h, void *line, uint32_t y, uint32_t bytes, idrs_exception *e);

EXPORT void ILineReader_GetLine(void *h, void *line, uint32_t y, uint32_t bytes, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "ILineReader_GetLine");
    if (obj_is(o, "CStdLineReader"))
        CStdLineReader_GetLine(h, line, y, bytes, e);
    else if (o && o->data)
        ((get_line_fn)o->data)(line, y, bytes);
}

EXPORT void *CStdLineReader_Create(void *px, uint32_t lines, uint32_t byte_width, idrs_exception *e)
{
    if (!px)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CStdLineReader_Create");
        return NULL;
    }
    idrs_obj *o = obj_new("CStdLineReader");
    std_reader *r = calloc(1, sizeof *r);
    r->px = px;
    r->lines = lines;
    r->byte_width = byte_width;
    o->data = r;
    o->free_data = obj_free_data;
    return handle_take(o);
}

EXPORT void CStdLineReader_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

/* Copies row y of the buffer (at most its byte width) */
EXPORT void CStdLineReader_GetLine(void *h, void *line, uint32_t y, uint32_t bytes, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CStdLineReader_GetLine");
    std_reader *r = obj_is(o, "CStdLineReader") ? o->data : NULL;
    if (o && (!r || !line || y >= r->lines))
        idrs_fail(e, r && line ? IDRS_ERROR_OUT_OF_RANGE : IDRS_ERROR_INVALID_ARGS, "CStdLineReader_GetLine");
    else if (r)
        memcpy(line, r->px + (size_t)y * r->byte_width, bytes < r->byte_width ? bytes : r->byte_width);
}

/* ---- CImageLimits ----------------------------------------------------------------------- */
EXPORT uint32_t CImageLimits_GetImageMaxWidth(idrs_exception *e) { return MAX_WIDTH; }
EXPORT uint32_t CImageLimits_GetImageMaxHeight(idrs_exception *e) { return MAX_HEIGHT; }
EXPORT uint32_t CImageLimits_GetImageMaxSize(idrs_exception *e) { return MAX_SIZE; }
EXPORT uint32_t CImageLimits_GetImageMinResolution(idrs_exception *e) { return MIN_RESOLUTION; }
EXPORT uint32_t CImageLimits_GetImageMaxResolution(idrs_exception *e) { return MAX_RESOLUTION; }
/* A character is at most half an inch high, a line of text one inch */
EXPORT uint32_t CImageLimits_GetCharacterMaxHeight(uint32_t dpi, idrs_exception *e) { return dpi / 2; }
EXPORT uint32_t CImageLimits_GetLineMaxHeight(uint32_t dpi, idrs_exception *e) { return dpi; }

EXPORT int32_t CImageLimits_CheckPageLimits2(uint32_t w, uint32_t h, idrs_exception *e)
{
    return within_limits(w, h);
}

EXPORT int32_t CImageLimits_CheckPageResolution2(uint32_t dpi, idrs_exception *e)
{
    return dpi >= MIN_RESOLUTION && dpi <= MAX_RESOLUTION;
}

EXPORT int32_t CImageLimits_CheckPageLimits(void *page, idrs_exception *e)
{
    if (!need(page, e, "CImageLimits_CheckPageLimits"))
        return 0;
    return within_limits(CPage_GetWidth(page, e), CPage_GetHeight(page, e));
}

EXPORT int32_t CImageLimits_CheckPageResolution(void *page, idrs_exception *e)
{
    if (!need(page, e, "CImageLimits_CheckPageResolution"))
        return 0;
    return CImageLimits_CheckPageResolution2(CPage_GetResolution(page, e), e);
}
