/*
 * Stand-in for the idrs engine: image operations. Each transforms the pixels by the plain rule its name
 * gives; a page overload works on the page's work image (else its source image).
 *
 * Binarize: a new black-and-white image; a pixel is black when its grey level, plus Brightness and
 * stretched by Contrast (percent), is under the threshold: GlobalThreshold (128 unless set) for
 * FixedThreshold, Otsu's threshold for AutomaticThreshold, the mean of its neighbourhood less 10 for
 * Adaptive. A caller's IBinarizeCallback is asked for every pixel first: a pixel it removes is white.
 * Rotate: positive angles turn counter-clockwise as seen; right angles are exact, other angles grow the
 * image to hold it all, over the background colour (white unless given). CorrectOrientation turns a
 * Landscape page a quarter counter-clockwise, a Seascape one clockwise, an upside-down one half round.
 * Deskew: the slope within 15 degrees (by 1/4, then 1/40 degree) whose row profile of dark pixels is
 * the sharpest; SkewInfo {X = 1000, Y = 1000 * tan(angle)}, Y > 0 for lines going down to the right.
 * Correcting turns the image back, keeping its size (DimensionAdjust.Crop: cut to the inner part).
 * Despeckle, line and dither removal take black-and-white images only. Despeckle removes the blobs
 * (8-connected) of the DespeckleType colour no wider and no higher than SpeckleMaxSize, each only when
 * the caller's IDespeckleCallback, if any, agrees. Lines: runs at least MinLength long (gaps up to
 * MaxGap bridged) lose their pixels whose stroke across the line is at most MaxThickness thick.
 * Dither: a black pixel that touches no black pixel up, down, left or right is a dither dot.
 * Dark borders: rows and columns at the edges whose mean grey is under ubDarkBorder, painted white
 * or cropped. Punch holes: round dark blobs 1/20 to 1/3 inch wide lying in the outer eighth.
 * Camera images: the document is the light part of the image (Otsu); its corners are its extreme
 * points along the diagonals; correcting maps that quadrilateral onto a rectangle (a homography).
 * OCR quality: the percentage of pixels that are clearly dark or light (grey <= 64 or >= 192).
 * Resolution: ten times the median height of the dark blobs (capitals of 10 point text, 1/10 inch).
 * Blank: at most 2%, 1%, 0.5%, 0.2% or 0.05% of dark pixels from StronglyFavorBlank to
 * StronglyFavorNotBlank; the Advanced mode ignores isolated dark pixels. Source: black-and-white
 * images are scans; so are images whose background (the 90th percentile of grey in each cell of a
 * 4 x 4 grid) is even, to within 48 levels; others are camera images.
 * Rectangles end one past their last pixel; a pixel is inside a polygon when its centre is.
 */
#include "idrs.h"
#include "imageio.h"
#include <math.h>
#include <stdlib.h>
#include <string.h>

typedef struct { IDRS_POINT tl, tr, br, bl; } PerspectiveCorners;

enum { BIN_FIXED = 0, BIN_AUTO = 1, BIN_ADAPTIVE = 2 };              /* BinarizationType */
enum { DESPECKLE_BLACK = 0, DESPECKLE_WHITE = 1, DESPECKLE_ALL = 2 }; /* DespeckleType */
enum { ADJUST_NONE = 0, ADJUST_CROP = 1 };                           /* DimensionAdjust */
enum { ORIENT_PORTRAIT = 0, ORIENT_LANDSCAPE = 1, ORIENT_UPSIDE_DOWN = 2, ORIENT_SEASCAPE = 3 };
enum { BLANK_FAST = 0, BLANK_ADVANCED = 1 };                         /* BlankImageDetectionMode */
enum { SOURCE_UNKNOWN = 0, SOURCE_SCANNER = 1, SOURCE_CAMERA = 2 };  /* ImageSource */

/* ---- Pixels ------------------------------------------------------------------------- */
static size_t bpp_of(const idrs_image *im) { return im->mode == COLOR_COLOR ? 3 : 1; }

static uint8_t *px_at(const idrs_image *im, uint32_t x, uint32_t y)
{
    return im->px + ((size_t)y * im->w + x) * bpp_of(im);
}

static void get_rgb(const idrs_image *im, uint32_t x, uint32_t y, uint8_t rgb[3])
{
    if (im->mode == COLOR_COLOR)
        memcpy(rgb, px_at(im, x, y), 3);
    else
        rgb[0] = rgb[1] = rgb[2] = img_grey(im, x, y);
}

/* Sets a pixel from a colour, in the image's mode */
static void set_rgb(idrs_image *im, uint32_t x, uint32_t y, const uint8_t rgb[3])
{
    uint8_t *p = px_at(im, x, y), g = (uint8_t)((rgb[0] * 299 + rgb[1] * 587 + rgb[2] * 114) / 1000);
    if (im->mode == COLOR_COLOR)
        memcpy(p, rgb, 3);
    else if (im->mode == COLOR_GREY)
        *p = g;
    else
        *p = g < 128;
}

static void set_white(idrs_image *im, uint32_t x, uint32_t y)
{
    memset(px_at(im, x, y), im->mode == COLOR_BW ? 0 : 255, bpp_of(im));
}

static uint8_t *pixels_copy(const idrs_image *im)
{
    size_t n = (size_t)im->w * im->h * bpp_of(im);
    uint8_t *b = malloc(n ? n : 1);
    memcpy(b, im->px, n);
    return b;
}

/* Replaces the bitmap of img by the w x h part of the old one starting at (x0, y0) */
static void crop_image(idrs_obj *img, uint32_t x0, uint32_t y0, uint32_t w, uint32_t h)
{
    idrs_image *im = image_of(img);
    uint32_t ow = im->w;
    size_t bpp = bpp_of(im);
    uint8_t *old = pixels_copy(im);
    image_reset(img, w, h, im->mode, im->dpi);
    im = image_of(img);
    for (uint32_t y = 0; y < h; y++)
        memcpy(im->px + (size_t)y * w * bpp, old + ((size_t)(y + y0) * ow + x0) * bpp, (size_t)w * bpp);
    free(old);
}

/* ---- Arguments ---------------------------------------------------------------------- */
/* The image behind a handle, with a bitmap */
static idrs_image *img_need(void *h, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    idrs_image *im = image_of(o);
    if (o && !im)
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
    return im;
}

/* The same, limited to black-and-white images */
static idrs_image *bw_need(void *h, idrs_exception *e, const char *where)
{
    idrs_image *im = img_need(h, e, where);
    if (im && im->mode != COLOR_BW)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return NULL;
    }
    return im;
}

/* The image a page overload works on: the work image, else the source image */
static idrs_obj *page_img(void *page, idrs_exception *e, const char *where)
{
    idrs_obj *p = need(page, e, where);
    if (!p)
        return NULL;
    idrs_obj *img = prop_obj(p, "WorkImage");
    img = image_of(img) ? img : prop_obj(p, "SourceImage");
    if (!image_of(img))
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return NULL;
    }
    return img;
}

/* A struct argument passed by pointer: fails on NULL */
static int given(const void *p, idrs_exception *e, const char *where)
{
    if (!p)
        idrs_fail(e, IDRS_ERROR_NULL_OBJECT, where);
    return p != NULL;
}

/* Create (given an IDRS) and Destroy of an operation class */
#define OPERATION(CLS) \
    EXPORT void *CLS##_Create(void *idrs, idrs_exception *e) \
    { return need(idrs, e, #CLS "_Create") ? handle_take(obj_new(#CLS)) : NULL; } \
    EXPORT void CLS##_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

/* ---- Polygons: the points of a CPolygon ("Points") ----------------------------------- */
static int in_points(const IDRS_POINT *p, uint32_t n, double x, double y)
{
    int in = 0;
    for (uint32_t i = 0, j = n - 1; i < n; j = i++)
        if ((p[i].iY > y) != (p[j].iY > y) &&
            x < (double)(p[j].iX - p[i].iX) * (y - p[i].iY) / (p[j].iY - p[i].iY) + p[i].iX)
            in = !in;
    return in;
}

/* The points of a polygon handle (malloc'd), or NULL with e set */
static IDRS_POINT *poly_points(void *h, uint32_t *n, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    if (!o)
        return NULL;
    const idrs_obj *pts = prop_obj(o, "Points");
    *n = arr_count(pts);
    if (*n < 3)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return NULL;
    }
    IDRS_POINT *p = malloc(sizeof *p * *n);
    for (uint32_t i = 0; i < *n; i++)
        p[i] = arr_point_at(pts, i);
    return p;
}

/* ---- Blobs: 8-connected components ---------------------------------------------------- */
typedef struct { uint32_t x0, y0, x1, y1, n; } blob; /* box (inclusive) and pixel count */
typedef int (*pick_fn)(const idrs_image *im, uint32_t x, uint32_t y);
typedef void (*blob_fn)(idrs_image *im, const uint32_t *pix, blob b, void *ctx);

static int pick_dark(const idrs_image *im, uint32_t x, uint32_t y) { return img_dark(im, x, y); }
static int pick_black(const idrs_image *im, uint32_t x, uint32_t y) { return *px_at(im, x, y) != 0; }
static int pick_white(const idrs_image *im, uint32_t x, uint32_t y) { return *px_at(im, x, y) == 0; }

/* Calls each for every component of the picked pixels, with the indexes of its pixels */
static void blobs(idrs_image *im, pick_fn pick, blob_fn each, void *ctx)
{
    size_t n = (size_t)im->w * im->h;
    uint8_t *seen = calloc(n ? n : 1, 1);
    uint32_t *list = malloc(sizeof *list * (n ? n : 1));
    for (size_t s = 0; s < n; s++)
    {
        if (seen[s] || !pick(im, s % im->w, s / im->w))
            continue;
        size_t count = 0, next = 0;
        blob b = {s % im->w, s / im->w, s % im->w, s / im->w, 0};
        seen[s] = 1;
        list[count++] = (uint32_t)s;
        while (next < count) /* the list doubles as the queue */
        {
            uint32_t x = list[next] % im->w, y = list[next] / im->w;
            next++;
            if (x < b.x0) b.x0 = x;
            if (x > b.x1) b.x1 = x;
            if (y < b.y0) b.y0 = y;
            if (y > b.y1) b.y1 = y;
            for (int dy = -1; dy <= 1; dy++)
                for (int dx = -1; dx <= 1; dx++)
                {
                    int64_t nx = (int64_t)x + dx, ny = (int64_t)y + dy;
                    if (nx < 0 || ny < 0 || nx >= im->w || ny >= im->h)
                        continue;
                    size_t k = (size_t)ny * im->w + nx;
                    if (!seen[k] && pick(im, (uint32_t)nx, (uint32_t)ny))
                    {
                        seen[k] = 1;
                        list[count++] = (uint32_t)k;
                    }
                }
        }
        b.n = (uint32_t)count;
        each(im, list, b, ctx);
    }
    free(seen);
    free(list);
}

static void erase_blob(idrs_image *im, const uint32_t *pix, uint32_t n)
{
    for (uint32_t i = 0; i < n; i++)
        set_white(im, pix[i] % im->w, pix[i] / im->w);
}

/* ---- Callbacks: IBinarizeCallback, IDespeckleCallback --------------------------------- */
typedef int32_t (*remove_pixel_fn)(uint8_t r, uint8_t g, uint8_t b);
typedef int32_t (*remove_blob_fn)(uint32_t h, uint32_t w, uint32_t n);

static void *callback_new(const char *cls, void *fn)
{
    idrs_obj *o = obj_new(cls);
    o->data = fn;
    return handle_take(o);
}

EXPORT void *IBinarizeCallback_Create(remove_pixel_fn fn, idrs_exception *e)
{
    return callback_new("IBinarizeCallback", (void *)fn);
}
EXPORT void IBinarizeCallback_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

static int remove_pixel(const idrs_obj *cb, const uint8_t rgb[3])
{
    return obj_is(cb, "IBinarizeCallback") && cb->data && ((remove_pixel_fn)cb->data)(rgb[0], rgb[1], rgb[2]);
}

EXPORT int32_t IBinarizeCallback_RemovePixel(void *h, uint8_t r, uint8_t g, uint8_t b, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "IBinarizeCallback_RemovePixel");
    uint8_t rgb[3] = {r, g, b};
    return o ? remove_pixel(o, rgb) : 0;
}

EXPORT void *IDespeckleCallback_Create(remove_blob_fn fn, idrs_exception *e)
{
    return callback_new("IDespeckleCallback", (void *)fn);
}
EXPORT void IDespeckleCallback_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

static int remove_blob(const idrs_obj *cb, uint32_t h, uint32_t w, uint32_t n)
{
    return obj_is(cb, "IDespeckleCallback") && cb->data && ((remove_blob_fn)cb->data)(h, w, n);
}

EXPORT int32_t IDespeckleCallback_RemoveBlobTest(void *h, uint32_t bh, uint32_t bw, uint32_t n, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "IDespeckleCallback_RemoveBlobTest");
    return o ? remove_blob(o, bh, bw, n) : 0;
}

/* ---- Binarize ------------------------------------------------------------------------ */
/* Otsu's threshold of a histogram: levels <= t are dark; -1 when the image has one level only */
static int otsu(const double hist[256])
{
    double total = 0, sum = 0, w0 = 0, s0 = 0, best = 0;
    int t = -1;
    for (int i = 0; i < 256; i++)
        total += hist[i], sum += i * hist[i];
    for (int i = 0; i < 255; i++)
    {
        w0 += hist[i];
        s0 += i * hist[i];
        double w1 = total - w0;
        if (w0 == 0 || w1 == 0)
            continue;
        double m0 = s0 / w0, m1 = (sum - s0) / w1, v = w0 * w1 * (m0 - m1) * (m0 - m1);
        if (v > best)
            best = v, t = i;
    }
    return t;
}

/* A new black-and-white image from im with the settings of op (the defaults when op is NULL) */
static idrs_obj *binarize(const idrs_obj *op, const idrs_obj *src)
{
    const idrs_image *im = image_of(src);
    int64_t type = prop_int(op, "BinarizationType", BIN_FIXED), thr = prop_int(op, "GlobalThreshold", 128);
    int64_t bright = prop_int(op, "Brightness", 0), contrast = prop_int(op, "Contrast", 0);
    const idrs_obj *cb = prop_obj(op, "BinarizeCallback");
    size_t n = (size_t)im->w * im->h;
    uint8_t *g = malloc(n ? n : 1);
    double hist[256] = {0};
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
        {
            double v = 128 + (img_grey(im, x, y) + bright - 128) * (100 + contrast) / 100.0;
            uint8_t c = (uint8_t)(v < 0 ? 0 : v > 255 ? 255 : lround(v));
            g[(size_t)y * im->w + x] = c;
            hist[c]++;
        }
    if (type == BIN_AUTO)
    {
        int t = otsu(hist);
        thr = t < 0 ? 128 : t + 1;
    }
    /* Adaptive: sums over the integral image of a (2r+1) square window */
    uint32_t r = im->dpi >= 140 ? im->dpi / 20 : 7;
    double *sat = NULL;
    if (type == BIN_ADAPTIVE)
    {
        sat = calloc((size_t)(im->w + 1) * (im->h + 1), sizeof *sat);
        for (uint32_t y = 0; y < im->h; y++)
            for (uint32_t x = 0; x < im->w; x++)
                sat[(size_t)(y + 1) * (im->w + 1) + x + 1] = g[(size_t)y * im->w + x] + sat[(size_t)y * (im->w + 1) + x + 1] +
                                                           sat[(size_t)(y + 1) * (im->w + 1) + x] - sat[(size_t)y * (im->w + 1) + x];
    }
    idrs_obj *out = image_new(im->w, im->h, COLOR_BW, im->dpi);
    idrs_image *o = image_of(out);
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
        {
            uint8_t rgb[3];
            get_rgb(im, x, y, rgb);
            if (cb && remove_pixel(cb, rgb))
                continue;
            double limit = (double)thr;
            if (sat)
            {
                uint32_t x0 = x > r ? x - r : 0, y0 = y > r ? y - r : 0;
                uint32_t x1 = x + r + 1 < im->w ? x + r + 1 : im->w, y1 = y + r + 1 < im->h ? y + r + 1 : im->h;
                size_t W = im->w + 1;
                double s = sat[y1 * W + x1] - sat[y0 * W + x1] - sat[y1 * W + x0] + sat[y0 * W + x0];
                limit = s / ((double)(x1 - x0) * (y1 - y0)) - 10;
            }
            o->px[(size_t)y * im->w + x] = g[(size_t)y * im->w + x] < limit;
        }
    free(sat);
    free(g);
    set_obj(out, "IDRS", prop_obj(src, "IDRS"));
    return out;
}

OPERATION(CBinarize)
PROP_INT(CBinarize, BinarizationType, int32_t, BIN_FIXED)
PROP_INT(CBinarize, SmoothingLevel, int32_t, 0)
PROP_INT(CBinarize, GlobalThreshold, int32_t, 128)
PROP_INT(CBinarize, Brightness, int32_t, 0)
PROP_INT(CBinarize, Contrast, int32_t, 0)
PROP_INT(CBinarize, Undithering, int32_t, 0)
PROP_OBJ(CBinarize, BinarizeCallback)

EXPORT void *CBinarize_Binarize(void *h, void *img, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBinarize_Binarize");
    idrs_image *im = o ? img_need(img, e, "CBinarize_Binarize") : NULL;
    return im ? handle_take(binarize(o, O(img))) : NULL;
}

EXPORT void *CBinarize_Binarize2(void *idrs, void *img, idrs_exception *e)
{
    idrs_image *im = need(idrs, e, "CBinarize_Binarize2") ? img_need(img, e, "CBinarize_Binarize2") : NULL;
    return im ? handle_take(binarize(NULL, O(img))) : NULL;
}

/* ---- Greyscale and negative ----------------------------------------------------------- */
static void greyscale(idrs_obj *img)
{
    idrs_image *im = image_of(img);
    if (im->mode == COLOR_GREY)
        return;
    uint32_t w = im->w, h = im->h;
    uint8_t *g = malloc((size_t)w * h + 1);
    for (uint32_t y = 0; y < h; y++)
        for (uint32_t x = 0; x < w; x++)
            g[(size_t)y * w + x] = img_grey(im, x, y);
    image_reset(img, w, h, COLOR_GREY, im->dpi);
    memcpy(image_of(img)->px, g, (size_t)w * h);
    free(g);
}

OPERATION(CGreyscale)

EXPORT void CGreyscale_Greyscale(void *idrs, void *img, idrs_exception *e)
{
    if (need(idrs, e, "CGreyscale_Greyscale") && img_need(img, e, "CGreyscale_Greyscale"))
        greyscale(O(img));
}

EXPORT void CGreyscale_Greyscale2(void *h, void *img, idrs_exception *e)
{
    if (need(h, e, "CGreyscale_Greyscale2") && img_need(img, e, "CGreyscale_Greyscale2"))
        greyscale(O(img));
}

/* Inverts the pixels, all of them or those inside the polygon */
static void negative(void *img, void *poly, int whole, idrs_exception *e, const char *where)
{
    idrs_image *im = img_need(img, e, where);
    uint32_t n = 0;
    IDRS_POINT *p = im && !whole ? poly_points(poly, &n, e, where) : NULL;
    if (!im || (!whole && !p))
        return;
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
        {
            if (p && !in_points(p, n, x + 0.5, y + 0.5))
                continue;
            uint8_t *q = px_at(im, x, y);
            if (im->mode == COLOR_BW)
                *q = !*q;
            else
                for (size_t k = 0; k < bpp_of(im); k++)
                    q[k] = 255 - q[k];
        }
    free(p);
}

OPERATION(CNegative)

EXPORT void CNegative_Negative(void *h, void *img, idrs_exception *e)
{
    if (need(h, e, "CNegative_Negative"))
        negative(img, NULL, 1, e, "CNegative_Negative");
}
EXPORT void CNegative_Negative2(void *h, void *img, void *poly, idrs_exception *e)
{
    if (need(h, e, "CNegative_Negative2"))
        negative(img, poly, 0, e, "CNegative_Negative2");
}
EXPORT void CNegative_Negative3(void *idrs, void *img, idrs_exception *e)
{
    if (need(idrs, e, "CNegative_Negative3"))
        negative(img, NULL, 1, e, "CNegative_Negative3");
}
EXPORT void CNegative_Negative4(void *idrs, void *img, void *poly, idrs_exception *e)
{
    if (need(idrs, e, "CNegative_Negative4"))
        negative(img, poly, 0, e, "CNegative_Negative4");
}

/* ---- Rotate and deskew ---------------------------------------------------------------- */
/* Turns img by deg degrees counter-clockwise. fit: grow to hold the whole image, else keep the size. */
static void rotate(idrs_obj *img, double deg, int fit, IDRS_COLOR bg)
{
    idrs_image *im = image_of(img);
    uint32_t w = im->w, h = im->h;
    size_t bpp = bpp_of(im);
    double q = deg / 90;
    int quarter = fabs(q - lround(q)) < 1e-9;
    long k = ((lround(q) % 4) + 4) % 4;
    if (quarter && k == 0)
        return;
    double a = deg * M_PI / 180, c = cos(a), s = sin(a);
    uint32_t W = w, H = h;
    if (quarter && k % 2 && fit)
        W = h, H = w;
    else if (!quarter && fit)
    {
        W = (uint32_t)ceil(fabs(w * c) + fabs(h * s) - 1e-6);
        H = (uint32_t)ceil(fabs(w * s) + fabs(h * c) - 1e-6);
    }
    uint8_t *old = pixels_copy(im);
    int32_t mode = im->mode;
    image_reset(img, W, H, mode, im->dpi);
    im = image_of(img);
    uint8_t back[3] = {bg.ucRed, bg.ucGreen, bg.ucBlue};
    for (uint32_t Y = 0; Y < H; Y++)
        for (uint32_t X = 0; X < W; X++)
        {
            int64_t sx, sy;
            if (quarter && (fit || k == 2))
            {
                sx = k == 1 ? (int64_t)w - 1 - Y : k == 2 ? (int64_t)w - 1 - X : Y;
                sy = k == 1 ? X : k == 2 ? (int64_t)h - 1 - Y : (int64_t)h - 1 - X;
            }
            else
            {
                /* back from the new centre to the old one */
                double dx = X + 0.5 - W / 2.0, dy = Y + 0.5 - H / 2.0;
                sx = (int64_t)floor(dx * c - dy * s + w / 2.0);
                sy = (int64_t)floor(dx * s + dy * c + h / 2.0);
            }
            if (sx >= 0 && sy >= 0 && sx < w && sy < h)
                memcpy(px_at(im, X, Y), old + ((size_t)sy * w + sx) * bpp, bpp);
            else
                set_rgb(im, X, Y, back);
        }
    free(old);
}

static const IDRS_COLOR WHITE = {255, 255, 255};

/* The slope (tan) within 15 degrees whose row profile of dark pixels is the sharpest */
static double find_skew(const idrs_image *im)
{
    size_t n = 0, step = 1, total = (size_t)im->w * im->h;
    for (size_t i = 0; i < total; i++)
        n += img_dark(im, i % im->w, i / im->w);
    if (n == 0)
        return 0;
    step = n / 200000 + 1;
    int32_t *px = malloc(sizeof *px * 2 * (n / step + 1));
    size_t m = 0, seen = 0;
    for (size_t i = 0; i < total; i++)
        if (img_dark(im, i % im->w, i / im->w) && seen++ % step == 0)
            px[2 * m] = (int32_t)(i % im->w), px[2 * m + 1] = (int32_t)(i / im->w), m++;
    int32_t span = (int32_t)(im->w + im->h) + 2;
    double *c = malloc(sizeof *c * (2 * span + 1));
    double best = 0, best_score = -1, centre = 0;
    for (int pass = 0; pass < 2; pass++)
    {
        double unit = pass ? 0.025 : 0.25, lo = centre;
        int steps = pass ? 10 : 60;
        for (int i = 0; i <= 2 * steps; i++)
        {
            double deg = lo + (i % 2 ? -1 : 1) * ((i + 1) / 2) * unit, t = tan(deg * M_PI / 180), score = 0;
            memset(c, 0, sizeof *c * (2 * span + 1));
            for (size_t j = 0; j < m; j++)
            {
                int32_t k = (int32_t)lround(px[2 * j + 1] - px[2 * j] * t) + span;
                score += 2 * c[k] + 1; /* the sum of the squared counts */
                c[k]++;
            }
            if (score > best_score)
                best_score = score, best = t, centre = deg;
        }
    }
    free(c);
    free(px);
    return best;
}

static SkewInfo detect_skew(const idrs_obj *img)
{
    return (SkewInfo){1000, (int32_t)lround(1000 * find_skew(image_of(img)))};
}

/* Turns the skew away, keeping the size; with DimensionAdjust.Crop, cuts to the inner part */
static void correct_skew(const idrs_obj *op, idrs_obj *img, SkewInfo s)
{
    if (s.Y == 0)
        return;
    double a = atan2(s.Y, s.X);
    rotate(img, a * 180 / M_PI, 0, WHITE);
    if (prop_int(op, "DimensionAdjust", ADJUST_NONE) == ADJUST_CROP)
    {
        idrs_image *im = image_of(img);
        double c = fabs(cos(a)), sn = fabs(sin(a)), w = im->w, h = im->h;
        double f = fmin(w / (w * c + h * sn), h / (w * sn + h * c));
        uint32_t W = (uint32_t)floor(w * f), H = (uint32_t)floor(h * f);
        if (W && H)
            crop_image(img, (im->w - W) / 2, (im->h - H) / 2, W, H);
    }
}

OPERATION(CDeskew)
PROP_INT(CDeskew, DimensionAdjust, int32_t, ADJUST_NONE)

EXPORT SkewInfo CDeskew_DetectSkewAngle(void *h, void *img, idrs_exception *e)
{
    SkewInfo z = {0, 0};
    return need(h, e, "CDeskew_DetectSkewAngle") && img_need(img, e, "CDeskew_DetectSkewAngle") ? detect_skew(O(img)) : z;
}

EXPORT SkewInfo CDeskew_DetectSkewAngle2(void *h, void *page, idrs_exception *e)
{
    SkewInfo z = {0, 0};
    idrs_obj *img = need(h, e, "CDeskew_DetectSkewAngle2") ? page_img(page, e, "CDeskew_DetectSkewAngle2") : NULL;
    return img ? detect_skew(img) : z;
}

EXPORT void CDeskew_CorrectSkewAngle(void *h, void *img, SkewInfo *s, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDeskew_CorrectSkewAngle");
    if (o && img_need(img, e, "CDeskew_CorrectSkewAngle") && given(s, e, "CDeskew_CorrectSkewAngle"))
        correct_skew(o, O(img), *s);
}

EXPORT void CDeskew_CorrectSkewAngle2(void *h, void *page, SkewInfo *s, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDeskew_CorrectSkewAngle2");
    idrs_obj *img = o ? page_img(page, e, "CDeskew_CorrectSkewAngle2") : NULL;
    if (img && given(s, e, "CDeskew_CorrectSkewAngle2"))
        correct_skew(o, img, *s);
}

EXPORT SkewInfo CDeskew_Deskew(void *h, void *img, idrs_exception *e)
{
    SkewInfo s = {0, 0};
    idrs_obj *o = need(h, e, "CDeskew_Deskew");
    if (o && img_need(img, e, "CDeskew_Deskew"))
        correct_skew(o, O(img), s = detect_skew(O(img)));
    return s;
}

EXPORT SkewInfo CDeskew_Deskew2(void *h, void *page, idrs_exception *e)
{
    SkewInfo s = {0, 0};
    idrs_obj *o = need(h, e, "CDeskew_Deskew2");
    idrs_obj *img = o ? page_img(page, e, "CDeskew_Deskew2") : NULL;
    if (img)
        correct_skew(o, img, s = detect_skew(img));
    return s;
}

OPERATION(CRotate)

EXPORT void CRotate_Rotate(void *h, void *img, double deg, idrs_exception *e)
{
    if (need(h, e, "CRotate_Rotate") && img_need(img, e, "CRotate_Rotate"))
        rotate(O(img), deg, 1, WHITE);
}

EXPORT void CRotate_Rotate2(void *h, void *img, double deg, IDRS_COLOR *bg, idrs_exception *e)
{
    if (need(h, e, "CRotate_Rotate2") && img_need(img, e, "CRotate_Rotate2") && given(bg, e, "CRotate_Rotate2"))
        rotate(O(img), deg, 1, *bg);
}

EXPORT void CRotate_Rotate3(void *h, void *page, double deg, idrs_exception *e)
{
    idrs_obj *img = need(h, e, "CRotate_Rotate3") ? page_img(page, e, "CRotate_Rotate3") : NULL;
    if (img)
        rotate(img, deg, 1, WHITE);
}

/* The turn (degrees counter-clockwise) that makes a page of this orientation upright */
static int upright(int32_t o, double *deg, idrs_exception *e, const char *where)
{
    if (o < ORIENT_PORTRAIT || o > ORIENT_SEASCAPE)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return 0;
    }
    *deg = o == ORIENT_LANDSCAPE ? 90 : o == ORIENT_UPSIDE_DOWN ? 180 : o == ORIENT_SEASCAPE ? -90 : 0;
    return 1;
}

EXPORT void CRotate_CorrectOrientation(void *h, void *img, int32_t o, idrs_exception *e)
{
    double deg;
    if (need(h, e, "CRotate_CorrectOrientation") && img_need(img, e, "CRotate_CorrectOrientation") &&
        upright(o, &deg, e, "CRotate_CorrectOrientation"))
        rotate(O(img), deg, 1, WHITE);
}

EXPORT void CRotate_CorrectOrientation2(void *h, void *page, int32_t o, idrs_exception *e)
{
    double deg;
    idrs_obj *img = need(h, e, "CRotate_CorrectOrientation2") ? page_img(page, e, "CRotate_CorrectOrientation2") : NULL;
    if (img && upright(o, &deg, e, "CRotate_CorrectOrientation2"))
        rotate(img, deg, 1, WHITE);
}

/* ---- Despeckle ------------------------------------------------------------------------- */
typedef struct
{
    uint32_t max;
    const idrs_obj *cb;
    const IDRS_POINT *poly;
    uint32_t npoly;
    uint8_t *flip; /* pixels to flip, marked while the blobs are read */
} speckles;

static void speckle(idrs_image *im, const uint32_t *pix, blob b, void *ctx)
{
    speckles *s = ctx;
    uint32_t w = b.x1 - b.x0 + 1, h = b.y1 - b.y0 + 1;
    if (w > s->max || h > s->max)
        return;
    if (s->poly && !in_points(s->poly, s->npoly, (b.x0 + b.x1 + 1) / 2.0, (b.y0 + b.y1 + 1) / 2.0))
        return;
    if (s->cb && !remove_blob(s->cb, h, w, b.n))
        return;
    for (uint32_t i = 0; i < b.n; i++)
        s->flip[pix[i]] = 1;
}

static void despeckle(const idrs_obj *op, void *img, void *poly, int whole, idrs_exception *e, const char *where)
{
    idrs_image *im = bw_need(img, e, where);
    uint32_t n = 0;
    IDRS_POINT *p = im && !whole ? poly_points(poly, &n, e, where) : NULL;
    if (!im || (!whole && !p))
        return;
    int64_t type = prop_int(op, "DespeckleType", DESPECKLE_BLACK);
    speckles s = {(uint32_t)prop_int(op, "SpeckleMaxSize", 0), prop_obj(op, "DespeckleCallback"), p, n,
                  calloc((size_t)im->w * im->h + 1, 1)};
    if (type != DESPECKLE_WHITE)
        blobs(im, pick_black, speckle, &s);
    if (type != DESPECKLE_BLACK)
        blobs(im, pick_white, speckle, &s);
    for (size_t i = 0; i < (size_t)im->w * im->h; i++)
        if (s.flip[i])
            im->px[i] = !im->px[i];
    free(s.flip);
    free(p);
}

OPERATION(CDespeckle)
PROP_INT(CDespeckle, SpeckleMaxSize, uint32_t, 0)
PROP_INT(CDespeckle, Dilatation, uint32_t, 0)
PROP_INT(CDespeckle, DespeckleType, int32_t, DESPECKLE_BLACK)
PROP_OBJ(CDespeckle, DespeckleCallback)

EXPORT void CDespeckle_Despeckle(void *h, void *img, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDespeckle_Despeckle");
    if (o)
        despeckle(o, img, NULL, 1, e, "CDespeckle_Despeckle");
}

EXPORT void CDespeckle_Despeckle2(void *h, void *img, void *poly, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDespeckle_Despeckle2");
    if (o)
        despeckle(o, img, poly, 0, e, "CDespeckle_Despeckle2");
}

/* ---- Line removal ---------------------------------------------------------------------- */
/* Marks the lines along one axis inside [x0,x1) x [y0,y1): vertical swaps the roles of x and y */
static void mark_lines(const idrs_image *im, const idrs_obj *op, int vertical, IDRS_RECT r, uint8_t *mark)
{
    const char *min_name = vertical ? "VerticalMinLength" : "HorizontalMinLength";
    const char *thick_name = vertical ? "VerticalMaxThickness" : "HorizontalMaxThickness";
    const char *gap_name = vertical ? "VerticalMaxGap" : "HorizontalMaxGap";
    uint32_t dpi = im->dpi ? im->dpi : 300;
    int64_t min_len = prop_int(op, min_name, dpi / 3), thick = prop_int(op, thick_name, dpi / 25 > 2 ? dpi / 25 : 2);
    int64_t gap = prop_int(op, gap_name, 0);
    /* a = along the line, b = across it */
    int64_t a0 = vertical ? r.iTop : r.iLeft, a1 = vertical ? r.iBottom : r.iRight;
    int64_t b0 = vertical ? r.iLeft : r.iTop, b1 = vertical ? r.iRight : r.iBottom;
#define BLACK(A, B) (vertical ? im->px[(size_t)(A) * im->w + (B)] : im->px[(size_t)(B) * im->w + (A)])
    for (int64_t b = b0; b < b1; b++)
    {
        int64_t a = a0;
        while (a < a1)
        {
            if (!BLACK(a, b))
            {
                a++;
                continue;
            }
            int64_t start = a, end = a, holes = 0; /* end: one past the last black pixel of the run */
            while (a < a1 && holes <= gap)
            {
                if (BLACK(a, b))
                    end = a + 1, holes = 0;
                else
                    holes++;
                a++;
            }
            a = end;
            if (end - start < min_len)
                continue;
            for (int64_t k = start; k < end; k++)
            {
                if (!BLACK(k, b))
                    continue;
                int64_t up = b, down = b; /* the stroke across the line through (k, b) */
                while (up > b0 && BLACK(k, up - 1))
                    up--;
                while (down + 1 < b1 && BLACK(k, down + 1))
                    down++;
                if (down - up + 1 <= thick)
                    mark[vertical ? (size_t)k * im->w + b : (size_t)b * im->w + k] = 1;
            }
        }
    }
#undef BLACK
}

static void remove_lines(const idrs_obj *op, void *img, const IDRS_RECT *rect, int32_t hor, int32_t ver, idrs_exception *e, const char *where)
{
    idrs_image *im = bw_need(img, e, where);
    if (!im)
        return;
    IDRS_RECT r = {0, 0, (int32_t)im->w, (int32_t)im->h};
    if (rect)
    {
        r.iLeft = rect->iLeft > 0 ? rect->iLeft : 0;
        r.iTop = rect->iTop > 0 ? rect->iTop : 0;
        r.iRight = rect->iRight < (int32_t)im->w ? rect->iRight : (int32_t)im->w;
        r.iBottom = rect->iBottom < (int32_t)im->h ? rect->iBottom : (int32_t)im->h;
        if (r.iRight <= r.iLeft || r.iBottom <= r.iTop)
            return;
    }
    uint8_t *mark = calloc((size_t)im->w * im->h + 1, 1);
    if (hor)
        mark_lines(im, op, 0, r, mark);
    if (ver)
        mark_lines(im, op, 1, r, mark);
    for (size_t i = 0; i < (size_t)im->w * im->h; i++)
        if (mark[i])
            im->px[i] = 0;
    free(mark);
}

OPERATION(CLineRemoval)
#define LINE_SETTER(NAME) \
    EXPORT void CLineRemoval_Set##NAME(void *h, uint32_t v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, "CLineRemoval_Set" #NAME); if (o) set_int(o, #NAME, v); }
LINE_SETTER(HorizontalMinLength)
LINE_SETTER(HorizontalMaxThickness)
LINE_SETTER(HorizontalMaxGap)
LINE_SETTER(HorizontalDilate)
LINE_SETTER(HorizontalCleanX)
LINE_SETTER(HorizontalCleanY)
LINE_SETTER(VerticalMinLength)
LINE_SETTER(VerticalMaxThickness)
LINE_SETTER(VerticalMaxGap)
LINE_SETTER(VerticalDilate)
LINE_SETTER(VerticalCleanX)
LINE_SETTER(VerticalCleanY)

EXPORT void CLineRemoval_RemoveLines(void *h, void *img, int32_t hor, int32_t ver, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CLineRemoval_RemoveLines");
    if (o)
        remove_lines(o, img, NULL, hor, ver, e, "CLineRemoval_RemoveLines");
}

EXPORT void CLineRemoval_RemoveLines4(void *h, void *img, IDRS_RECT *r, int32_t hor, int32_t ver, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CLineRemoval_RemoveLines4");
    if (o && given(r, e, "CLineRemoval_RemoveLines4"))
        remove_lines(o, img, r, hor, ver, e, "CLineRemoval_RemoveLines4");
}

/* ---- Dither, dark borders, punch holes ------------------------------------------------- */
OPERATION(CDitherRemoval)

EXPORT void CDitherRemoval_RemoveDither(void *h, void *img, idrs_exception *e)
{
    idrs_image *im = need(h, e, "CDitherRemoval_RemoveDither") ? bw_need(img, e, "CDitherRemoval_RemoveDither") : NULL;
    if (!im)
        return;
    uint8_t *old = pixels_copy(im);
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
        {
            size_t k = (size_t)y * im->w + x;
            if (old[k] && !(x > 0 && old[k - 1]) && !(x + 1 < im->w && old[k + 1]) &&
                !(y > 0 && old[k - im->w]) && !(y + 1 < im->h && old[k + im->w]))
                im->px[k] = 0;
        }
    free(old);
}

static double mean_grey(const idrs_image *im, uint32_t x0, uint32_t y0, uint32_t x1, uint32_t y1)
{
    double s = 0;
    for (uint32_t y = y0; y < y1; y++)
        for (uint32_t x = x0; x < x1; x++)
            s += img_grey(im, x, y);
    return (x1 > x0 && y1 > y0) ? s / ((double)(x1 - x0) * (y1 - y0)) : 255;
}

OPERATION(CDarkBordersRemoval)
PROP_INT(CDarkBordersRemoval, MaxBorderWidth, uint32_t, 0)
PROP_INT(CDarkBordersRemoval, MaxBorderHeight, uint32_t, 0)

EXPORT void CDarkBordersRemoval_RemoveDarkBorders(void *h, void *img, int32_t crop, uint8_t dark_border, uint8_t dark_inside,
                                                  uint8_t delta, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDarkBordersRemoval_RemoveDarkBorders");
    idrs_image *im = o ? img_need(img, e, "CDarkBordersRemoval_RemoveDarkBorders") : NULL;
    if (!im)
        return;
    uint32_t mh = (uint32_t)prop_int(o, "MaxBorderHeight", 0), mw = (uint32_t)prop_int(o, "MaxBorderWidth", 0);
    mh = mh && mh < (im->h - 1) / 2 ? mh : (im->h - 1) / 2;
    mw = mw && mw < (im->w - 1) / 2 ? mw : (im->w - 1) / 2;
    uint32_t top = 0, bottom = 0, left = 0, right = 0;
    while (top < mh && mean_grey(im, 0, top, im->w, top + 1) < dark_border)
        top++;
    while (bottom < mh && mean_grey(im, 0, im->h - 1 - bottom, im->w, im->h - bottom) < dark_border)
        bottom++;
    while (left < mw && mean_grey(im, left, top, left + 1, im->h - bottom) < dark_border)
        left++;
    while (right < mw && mean_grey(im, im->w - 1 - right, top, im->w - right, im->h - bottom) < dark_border)
        right++;
    if (crop)
    {
        if (top || bottom || left || right)
            crop_image(O(img), left, top, im->w - left - right, im->h - top - bottom);
        return;
    }
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
            if (y < top || y >= im->h - bottom || x < left || x >= im->w - right)
                set_white(im, x, y);
}

static void punch_hole(idrs_image *im, const uint32_t *pix, blob b, void *ctx)
{
    uint32_t dpi = im->dpi ? im->dpi : 300, w = b.x1 - b.x0 + 1, h = b.y1 - b.y0 + 1;
    uint32_t mx = im->w / 8, my = im->h / 8;
    int margin = b.x1 < mx || b.x0 >= im->w - mx || b.y1 < my || b.y0 >= im->h - my;
    int size = w >= dpi / 20 && h >= dpi / 20 && w <= dpi / 3 && h <= dpi / 3;
    int round = 4 * w >= 3 * h && 4 * h >= 3 * w && 10 * b.n >= 6 * (uint64_t)w * h;
    if (margin && size && round)
        erase_blob(im, pix, b.n);
}

OPERATION(CPunchHoleRemoval)

EXPORT void CPunchHoleRemoval_RemovePunchHole(void *h, void *img, idrs_exception *e)
{
    idrs_image *im = need(h, e, "CPunchHoleRemoval_RemovePunchHole") ? img_need(img, e, "CPunchHoleRemoval_RemovePunchHole") : NULL;
    if (im)
        blobs(im, pick_dark, punch_hole, NULL);
}

/* ---- Resize ---------------------------------------------------------------------------- */
static void resize(idrs_obj *img, uint32_t W, uint32_t H, uint32_t dpi)
{
    idrs_image *im = image_of(img);
    uint32_t w = im->w, h = im->h;
    size_t bpp = bpp_of(im);
    uint8_t *old = pixels_copy(im);
    image_reset(img, W, H, im->mode, dpi);
    im = image_of(img);
    for (uint32_t Y = 0; Y < H; Y++)
        for (uint32_t X = 0; X < W; X++)
            memcpy(px_at(im, X, Y), old + ((size_t)((Y + 0.5) * h / H) * w + (size_t)((X + 0.5) * w / W)) * bpp, bpp);
    free(old);
}

OPERATION(CResize)

EXPORT void CResize_Resize(void *h, void *img, uint32_t pct, idrs_exception *e)
{
    idrs_image *im = need(h, e, "CResize_Resize") ? img_need(img, e, "CResize_Resize") : NULL;
    uint32_t W = im ? (uint32_t)lround((double)im->w * pct / 100) : 0, H = im ? (uint32_t)lround((double)im->h * pct / 100) : 0;
    if (im && (!W || !H))
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CResize_Resize");
    else if (im)
        resize(O(img), W, H, im->dpi);
}

EXPORT void CResize_Resize2(void *h, void *img, uint32_t W, uint32_t H, idrs_exception *e)
{
    idrs_image *im = need(h, e, "CResize_Resize2") ? img_need(img, e, "CResize_Resize2") : NULL;
    if (im && (!W || !H))
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CResize_Resize2");
    else if (im)
        resize(O(img), W, H, im->dpi);
}

EXPORT void CResize_ResizeToResolution(void *h, void *img, uint32_t dpi, idrs_exception *e)
{
    idrs_image *im = need(h, e, "CResize_ResizeToResolution") ? img_need(img, e, "CResize_ResizeToResolution") : NULL;
    uint32_t W = im && im->dpi ? (uint32_t)lround((double)im->w * dpi / im->dpi) : 0;
    uint32_t H = im && im->dpi ? (uint32_t)lround((double)im->h * dpi / im->dpi) : 0;
    if (im && (!W || !H))
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CResize_ResizeToResolution");
    else if (im)
        resize(O(img), W, H, dpi);
}

/* ---- Camera images: corners, perspective, quality ---------------------------------------- */
static int otsu_of(const idrs_image *im)
{
    double hist[256] = {0};
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
            hist[img_grey(im, x, y)]++;
    return otsu(hist);
}

static PerspectiveCorners find_corners(const idrs_image *im)
{
    int32_t w = (int32_t)im->w - 1, h = (int32_t)im->h - 1;
    PerspectiveCorners c = {{0, 0}, {w, 0}, {w, h}, {0, h}};
    int t = otsu_of(im), any = 0;
    if (t < 0)
        return c;
    for (int32_t y = 0; y <= h; y++)
        for (int32_t x = 0; x <= w; x++)
        {
            if (img_grey(im, (uint32_t)x, (uint32_t)y) <= t)
                continue;
            if (!any || x + y < c.tl.iX + c.tl.iY) c.tl = (IDRS_POINT){x, y};
            if (!any || x + y > c.br.iX + c.br.iY) c.br = (IDRS_POINT){x, y};
            if (!any || x - y > c.tr.iX - c.tr.iY) c.tr = (IDRS_POINT){x, y};
            if (!any || y - x > c.bl.iY - c.bl.iX) c.bl = (IDRS_POINT){x, y};
            any = 1;
        }
    return c;
}

/* The homography from the unit square onto the quadrilateral (Heckbert): (u,v) -> (x,y) */
typedef struct { double a, b, c, d, e, f, g, h; } homography;

static homography square_to_quad(const PerspectiveCorners *q)
{
    double x0 = q->tl.iX, y0 = q->tl.iY, x1 = q->tr.iX, y1 = q->tr.iY;
    double x2 = q->br.iX, y2 = q->br.iY, x3 = q->bl.iX, y3 = q->bl.iY;
    double sx = x0 - x1 + x2 - x3, sy = y0 - y1 + y2 - y3;
    homography m = {x1 - x0, x3 - x0, x0, y1 - y0, y3 - y0, y0, 0, 0};
    double dx1 = x1 - x2, dx2 = x3 - x2, dy1 = y1 - y2, dy2 = y3 - y2, den = dx1 * dy2 - dx2 * dy1;
    if ((sx != 0 || sy != 0) && den != 0)
    {
        m.g = (sx * dy2 - dx2 * sy) / den;
        m.h = (dx1 * sy - sx * dy1) / den;
        m.a = x1 - x0 + m.g * x1;
        m.b = x3 - x0 + m.h * x3;
        m.d = y1 - y0 + m.g * y1;
        m.e = y3 - y0 + m.h * y3;
    }
    return m;
}

static double dist(IDRS_POINT p, IDRS_POINT q) { return hypot(p.iX - q.iX, p.iY - q.iY); }

/* Maps the quadrilateral onto a rectangle: the whole new image, or its place in a frame of the old size */
static void correct_perspective(idrs_obj *img, const PerspectiveCorners *q, int crop, idrs_exception *e)
{
    idrs_image *im = image_of(img);
    uint32_t dw = (uint32_t)lround(fmax(dist(q->tl, q->tr), dist(q->bl, q->br))) + 1;
    uint32_t dh = (uint32_t)lround(fmax(dist(q->tl, q->bl), dist(q->tr, q->br))) + 1;
    if (dw < 2 || dh < 2)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CPerspective_CorrectPerspective");
        return;
    }
    homography m = square_to_quad(q);
    uint32_t w = im->w, h = im->h, W = crop ? dw : w, H = crop ? dh : h;
    double ox = 0, oy = 0; /* where the rectangle starts in the frame */
    if (!crop)
    {
        ox = fmin(q->tl.iX, q->bl.iX);
        oy = fmin(q->tl.iY, q->tr.iY);
        dw = (uint32_t)(fmax(q->tr.iX, q->br.iX) - ox) + 1;
        dh = (uint32_t)(fmax(q->bl.iY, q->br.iY) - oy) + 1;
    }
    size_t bpp = bpp_of(im);
    uint8_t *old = pixels_copy(im), black[3] = {0, 0, 0};
    image_reset(img, W, H, im->mode, im->dpi);
    im = image_of(img);
    for (uint32_t Y = 0; Y < H; Y++)
        for (uint32_t X = 0; X < W; X++)
        {
            double u = (X - ox) / (dw - 1), v = (Y - oy) / (dh - 1), z = m.g * u + m.h * v + 1;
            int64_t sx = z ? lround((m.a * u + m.b * v + m.c) / z) : -1, sy = z ? lround((m.d * u + m.e * v + m.f) / z) : -1;
            if (sx >= 0 && sy >= 0 && sx < w && sy < h)
                memcpy(px_at(im, X, Y), old + ((size_t)sy * w + sx) * bpp, bpp);
            else
                set_rgb(im, X, Y, black);
        }
    free(old);
}

OPERATION(CPerspective)
PROP_INT(CPerspective, CropToDocumentArea, int32_t, 0)

EXPORT PerspectiveCorners CPerspective_DetectDocumentCorners(void *h, void *img, idrs_exception *e)
{
    PerspectiveCorners z;
    memset(&z, 0, sizeof z);
    idrs_image *im = need(h, e, "CPerspective_DetectDocumentCorners") ? img_need(img, e, "CPerspective_DetectDocumentCorners") : NULL;
    return im ? find_corners(im) : z;
}

EXPORT void CPerspective_CorrectPerspective(void *h, void *img, PerspectiveCorners *q, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPerspective_CorrectPerspective");
    if (o && img_need(img, e, "CPerspective_CorrectPerspective") && given(q, e, "CPerspective_CorrectPerspective"))
        correct_perspective(O(img), q, (int)prop_int(o, "CropToDocumentArea", 0), e);
}

/* Percentage of clearly dark or light pixels, inside the quadrilateral q when given */
static uint32_t ocr_quality(const idrs_image *im, const PerspectiveCorners *q)
{
    IDRS_POINT p[4];
    if (q)
        p[0] = q->tl, p[1] = q->tr, p[2] = q->br, p[3] = q->bl;
    double clear = 0, all = 0;
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
        {
            if (q && !in_points(p, 4, x + 0.5, y + 0.5))
                continue;
            uint8_t g = img_grey(im, x, y);
            all++;
            clear += g <= 64 || g >= 192;
        }
    return all ? (uint32_t)lround(100 * clear / all) : 0;
}

typedef struct { uint32_t *h; size_t n; } heights;

static void blob_height(idrs_image *im, const uint32_t *pix, blob b, void *ctx)
{
    heights *s = ctx;
    if (b.n >= 3 && b.y1 > b.y0)
        s->h[s->n++] = b.y1 - b.y0 + 1;
}

static int cmp_u32(const void *a, const void *b)
{
    uint32_t x = *(const uint32_t *)a, y = *(const uint32_t *)b;
    return x < y ? -1 : x > y;
}

OPERATION(CQualityAssessment)

EXPORT uint32_t CQualityAssessment_EstimateOcrQuality(void *h, void *img, idrs_exception *e)
{
    idrs_image *im = need(h, e, "CQualityAssessment_EstimateOcrQuality") ? img_need(img, e, "CQualityAssessment_EstimateOcrQuality") : NULL;
    return im ? ocr_quality(im, NULL) : 0;
}

EXPORT uint32_t CQualityAssessment_EstimateOcrQuality2(void *h, void *img, PerspectiveCorners *q, idrs_exception *e)
{
    idrs_image *im = need(h, e, "CQualityAssessment_EstimateOcrQuality2") ? img_need(img, e, "CQualityAssessment_EstimateOcrQuality2") : NULL;
    return im && given(q, e, "CQualityAssessment_EstimateOcrQuality2") ? ocr_quality(im, q) : 0;
}

EXPORT uint32_t CQualityAssessment_EstimateResolution(void *h, void *img, idrs_exception *e)
{
    idrs_image *im = need(h, e, "CQualityAssessment_EstimateResolution") ? img_need(img, e, "CQualityAssessment_EstimateResolution") : NULL;
    if (!im)
        return 0;
    heights s = {malloc(sizeof(uint32_t) * ((size_t)im->w * im->h / 3 + 1)), 0};
    blobs(im, pick_dark, blob_height, &s);
    qsort(s.h, s.n, sizeof *s.h, cmp_u32);
    uint32_t dpi = s.n ? 10 * s.h[s.n / 2] : im->dpi;
    free(s.h);
    return dpi;
}

/* ---- Blank images, image source ------------------------------------------------------------- */
OPERATION(CBlankImageDetection)
PROP_INT(CBlankImageDetection, DetectionMode, int32_t, BLANK_FAST)
PROP_INT(CBlankImageDetection, DetectionSensitivity, int32_t, 0)

EXPORT int32_t CBlankImageDetection_IsBlank(void *h, void *img, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CBlankImageDetection_IsBlank");
    idrs_image *im = o ? img_need(img, e, "CBlankImageDetection_IsBlank") : NULL;
    if (!im)
        return 0;
    static const double limit[] = {0.02, 0.01, 0.005, 0.002, 0.0005};
    int64_t sens = prop_int(o, "DetectionSensitivity", 0);
    int advanced = prop_int(o, "DetectionMode", BLANK_FAST) == BLANK_ADVANCED;
    double dark = 0;
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
        {
            if (!img_dark(im, x, y))
                continue;
            int company = !advanced;
            for (int dy = -1; dy <= 1 && !company; dy++)
                for (int dx = -1; dx <= 1 && !company; dx++)
                {
                    int64_t nx = (int64_t)x + dx, ny = (int64_t)y + dy;
                    company = (dx || dy) && nx >= 0 && ny >= 0 && nx < im->w && ny < im->h && img_dark(im, (uint32_t)nx, (uint32_t)ny);
                }
            dark += company;
        }
    double all = (double)im->w * im->h;
    return all == 0 || dark / all <= limit[sens < 0 ? 0 : sens > 4 ? 4 : sens];
}

static int32_t source_type(const idrs_image *im)
{
    if (im->w == 0 || im->h == 0)
        return SOURCE_UNKNOWN;
    if (im->mode == COLOR_BW)
        return SOURCE_SCANNER;
    int lo = 255, hi = 0;
    for (uint32_t cy = 0; cy < 4; cy++)
        for (uint32_t cx = 0; cx < 4; cx++)
        {
            uint32_t x0 = im->w * cx / 4, x1 = im->w * (cx + 1) / 4, y0 = im->h * cy / 4, y1 = im->h * (cy + 1) / 4;
            double hist[256] = {0}, n = 0, acc = 0;
            for (uint32_t y = y0; y < y1; y++)
                for (uint32_t x = x0; x < x1; x++)
                    hist[img_grey(im, x, y)]++, n++;
            if (n == 0)
                continue;
            int level = 0;
            while (level < 255 && (acc += hist[level]) < 0.9 * n)
                level++;
            lo = level < lo ? level : lo;
            hi = level > hi ? level : hi;
        }
    return hi - lo > 48 ? SOURCE_CAMERA : SOURCE_SCANNER;
}

OPERATION(CImageSource)

EXPORT int32_t CImageSource_EstimateSourceType(void *h, void *img, idrs_exception *e)
{
    idrs_image *im = need(h, e, "CImageSource_EstimateSourceType") ? img_need(img, e, "CImageSource_EstimateSourceType") : NULL;
    return im ? source_type(im) : SOURCE_UNKNOWN;
}

EXPORT int32_t CImageSource_EstimateSourceType2(void *h, void *path, idrs_exception *e)
{
    if (!need(h, e, "CImageSource_EstimateSourceType2"))
        return SOURCE_UNKNOWN;
    idrs_obj *img = imageio_load(NULL, str_c(path), 0, 0, NULL, e, "CImageSource_EstimateSourceType2");
    int32_t r = image_of(img) ? source_type(image_of(img)) : SOURCE_UNKNOWN;
    obj_release(img);
    return r;
}

/* ---- Extracting an area ------------------------------------------------------------------ */
/* Copies into target the part of img inside the box r, keeping only the pixels inside the polygon p */
static void extract(void *target, const idrs_obj *img, IDRS_RECT r, const IDRS_POINT *p, uint32_t n, idrs_exception *e, const char *where)
{
    idrs_obj *t = need(target, e, where);
    const idrs_image *im = image_of(img);
    if (!t)
        return;
    if (!obj_is(t, "CImage") || t == img)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return;
    }
    r.iLeft = r.iLeft > 0 ? r.iLeft : 0;
    r.iTop = r.iTop > 0 ? r.iTop : 0;
    r.iRight = r.iRight < (int32_t)im->w ? r.iRight : (int32_t)im->w;
    r.iBottom = r.iBottom < (int32_t)im->h ? r.iBottom : (int32_t)im->h;
    if (r.iRight <= r.iLeft || r.iBottom <= r.iTop)
    {
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, where);
        return;
    }
    image_reset(t, (uint32_t)(r.iRight - r.iLeft), (uint32_t)(r.iBottom - r.iTop), im->mode, im->dpi);
    idrs_image *o = image_of(t);
    for (uint32_t y = 0; y < o->h; y++)
        for (uint32_t x = 0; x < o->w; x++)
            if (!p || in_points(p, n, x + r.iLeft + 0.5, y + r.iTop + 0.5))
                memcpy(px_at(o, x, y), px_at(im, x + r.iLeft, y + r.iTop), bpp_of(im));
}

static IDRS_RECT points_box(const IDRS_POINT *p, uint32_t n)
{
    IDRS_RECT r = {p[0].iX, p[0].iY, p[0].iX, p[0].iY};
    for (uint32_t i = 1; i < n; i++)
    {
        r.iLeft = p[i].iX < r.iLeft ? p[i].iX : r.iLeft;
        r.iTop = p[i].iY < r.iTop ? p[i].iY : r.iTop;
        r.iRight = p[i].iX > r.iRight ? p[i].iX : r.iRight;
        r.iBottom = p[i].iY > r.iBottom ? p[i].iY : r.iBottom;
    }
    return r;
}

/* The image of a page to extract from: its work image (black and white) or its source image */
static idrs_obj *extract_source(void *page, int32_t bw, idrs_exception *e, const char *where)
{
    idrs_obj *p = need(page, e, where);
    if (!p)
        return NULL;
    idrs_obj *a = prop_obj(p, bw ? "WorkImage" : "SourceImage"), *b = prop_obj(p, bw ? "SourceImage" : "WorkImage");
    idrs_obj *img = image_of(a) ? a : b;
    if (!image_of(img))
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
    return image_of(img) ? img : NULL;
}

static void extract_polygon(void *target, void *poly, const idrs_obj *img, idrs_exception *e, const char *where)
{
    uint32_t n = 0;
    IDRS_POINT *p = poly_points(poly, &n, e, where);
    if (p)
        extract(target, img, points_box(p, n), p, n, e, where);
    free(p);
}

OPERATION(CImageOperationUtils)

EXPORT void CImageOperationUtils_ExtractArea(void *h, void *target, void *poly, void *img, idrs_exception *e)
{
    if (need(h, e, "CImageOperationUtils_ExtractArea") && img_need(img, e, "CImageOperationUtils_ExtractArea"))
        extract_polygon(target, poly, O(img), e, "CImageOperationUtils_ExtractArea");
}

EXPORT void CImageOperationUtils_ExtractArea2(void *h, void *target, void *poly, void *page, int32_t bw, idrs_exception *e)
{
    idrs_obj *img = need(h, e, "CImageOperationUtils_ExtractArea2") ? extract_source(page, bw, e, "CImageOperationUtils_ExtractArea2") : NULL;
    if (img)
        extract_polygon(target, poly, img, e, "CImageOperationUtils_ExtractArea2");
}

EXPORT void CImageOperationUtils_ExtractArea3(void *h, void *target, IDRS_RECT *r, void *img, idrs_exception *e)
{
    if (need(h, e, "CImageOperationUtils_ExtractArea3") && img_need(img, e, "CImageOperationUtils_ExtractArea3") &&
        given(r, e, "CImageOperationUtils_ExtractArea3"))
        extract(target, O(img), *r, NULL, 0, e, "CImageOperationUtils_ExtractArea3");
}

EXPORT void CImageOperationUtils_ExtractArea4(void *h, void *target, IDRS_RECT *r, void *page, int32_t bw, idrs_exception *e)
{
    idrs_obj *img = need(h, e, "CImageOperationUtils_ExtractArea4") ? extract_source(page, bw, e, "CImageOperationUtils_ExtractArea4") : NULL;
    if (img && given(r, e, "CImageOperationUtils_ExtractArea4"))
        extract(target, img, *r, NULL, 0, e, "CImageOperationUtils_ExtractArea4");
}
