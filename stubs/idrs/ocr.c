/*
 * Stand-in for the idrs engine: text recognition (CTextRecognition), its parameters (COcrContext,
 * COcrParams, COcrPageParams, COcrZonalParams, COcrZonalSettings, COcrZoneDescription), the progress
 * callback (IProgressPageProcessing) and the language utilities (CLngUtils).
 *
 * The stand-in cannot read glyphs. Inside the page or inside each text zone it finds text lines as
 * horizontal bands of rows holding dark pixels, words as runs of dark columns separated by a wide gap
 * (at least half the line's height), and one text element (text "?") per 8-connected blob of a word.
 * It reports them through the page content model: CPageContent > Sections > Columns > Zones
 * (CPageZoneText) > ParagraphsGroups > Paragraphs > TextLines > Words > TextElements, each with a
 * BoundingPolygon (a CPolygon with the 4 corners of its box). Rectangles end one past the last pixel.
 */
#include "idrs.h"
#include "imageio.h"
#include <stdlib.h>
#include <string.h>

/* ---- Language utilities (CLngUtils) ------------------------------------------------- */
/* Language enum: English, French, German, Spanish, Italian, Portuguese, Dutch, Swedish, Polish, Russian */
enum { SCRIPT_LATIN, SCRIPT_CYRILLIC };
static const struct
{
    int script;
    const char *charset;
} lng[] = {
    {SCRIPT_LATIN, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz"},
    {SCRIPT_LATIN, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzÀÂÆÇÈÉÊËÎÏÔŒÙÛÜŸàâæçèéêëîïôœùûüÿ"},
    {SCRIPT_LATIN, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzÄÖÜäöüß"},
    {SCRIPT_LATIN, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzÁÉÍÑÓÚÜáéíñóúü¿¡"},
    {SCRIPT_LATIN, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzÀÈÉÌÒÙàèéìòù"},
    {SCRIPT_LATIN, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzÀÁÂÃÇÉÊÍÓÔÕÚàáâãçéêíóôõú"},
    {SCRIPT_LATIN, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzËÏëï"},
    {SCRIPT_LATIN, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzÄÅÖäåö"},
    {SCRIPT_LATIN, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzĄĆĘŁŃÓŚŹŻąćęłńóśźż"},
    {SCRIPT_CYRILLIC, "АБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯабвгдеёжзийклмнопрстуфхцчшщъыьэюя"},
};
#define LNG_COUNT ((int32_t)(sizeof lng / sizeof lng[0]))

static int lng_ok(int32_t l, idrs_exception *e, const char *where)
{
    if (l >= 0 && l < LNG_COUNT)
        return 1;
    idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
    return 0;
}

/* Appends to buf (size n) the characters of cs that it lacks */
static void charset_merge(char *buf, size_t n, const char *cs)
{
    while (*cs)
    {
        size_t k = 1;
        while ((cs[k] & 0xC0) == 0x80)
            k++;
        char ch[8] = {0};
        memcpy(ch, cs, k);
        if (!strstr(buf, ch) && strlen(buf) + k < n)
            strcat(buf, ch);
        cs += k;
    }
}

EXPORT int32_t CLngUtils_TestCompatibility(int32_t l1, int32_t l2, idrs_exception *e)
{
    if (!lng_ok(l1, e, "CLngUtils_TestCompatibility") || !lng_ok(l2, e, "CLngUtils_TestCompatibility"))
        return 0;
    return lng[l1].script == lng[l2].script;
}

EXPORT int32_t CLngUtils_TestCompatibility2(void *langs, idrs_exception *e)
{
    idrs_obj *a = need(langs, e, "CLngUtils_TestCompatibility2");
    for (uint32_t i = 1; a && i < arr_count(a); i++)
        if (!CLngUtils_TestCompatibility(arr_int_at(a, 0), arr_int_at(a, i), e))
            return 0;
    return a != NULL && !FAILED(e);
}

EXPORT void *CLngUtils_ComputeCharset(int32_t l, idrs_exception *e)
{
    return lng_ok(l, e, "CLngUtils_ComputeCharset") ? str_new(lng[l].charset) : NULL;
}

EXPORT void *CLngUtils_ComputeCharset2(void *langs, idrs_exception *e)
{
    idrs_obj *a = need(langs, e, "CLngUtils_ComputeCharset2");
    char buf[2048] = "";
    for (uint32_t i = 0; a && i < arr_count(a); i++)
    {
        if (!lng_ok(arr_int_at(a, i), e, "CLngUtils_ComputeCharset2"))
            return NULL;
        charset_merge(buf, sizeof buf, lng[arr_int_at(a, i)].charset);
    }
    return a ? str_new(buf) : NULL;
}

EXPORT void *CLngUtils_GetLanguageDetectionSupportedLanguages(idrs_exception *e)
{
    idrs_obj *a = array_new(ARR_INT);
    for (int32_t l = 0; l < LNG_COUNT; l++)
        arr_add_int(a, l);
    return handle_take(a);
}

/* ---- Progress callback (IProgressPageProcessing) -------------------------------------- */
typedef void (*PtrOnPercentageUpdateFn)(uint32_t);
typedef int32_t (*PtrGetAbortFlagFn)(void);
typedef struct
{
    PtrOnPercentageUpdateFn update;
    PtrGetAbortFlagFn abort;
} progress_fns;

EXPORT void *IProgressPageProcessing_Create(PtrOnPercentageUpdateFn update, PtrGetAbortFlagFn abort, idrs_exception *e)
{
    idrs_obj *o = obj_new("IProgressPageProcessing");
    progress_fns *f = calloc(1, sizeof *f);
    f->update = update;
    f->abort = abort;
    o->data = f;
    o->free_data = obj_free_data;
    return handle_take(o);
}

EXPORT void IProgressPageProcessing_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT void IProgressPageProcessing_OnPercentageUpdate(void *h, uint32_t pct, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "IProgressPageProcessing_OnPercentageUpdate");
    progress_fns *f = o && obj_is(o, "IProgressPageProcessing") ? o->data : NULL;
    if (f && f->update)
        f->update(pct);
}

EXPORT int32_t IProgressPageProcessing_GetAbortFlag(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "IProgressPageProcessing_GetAbortFlag");
    progress_fns *f = o && obj_is(o, "IProgressPageProcessing") ? o->data : NULL;
    return f && f->abort ? f->abort() != 0 : 0;
}

/* Reports pct to the callback cb (may be NULL) and checks its abort flag: 0 when aborted */
int progress(idrs_obj *cb, uint32_t pct, idrs_exception *e, const char *where)
{
    if (!cb)
        return 1;
    ClassPointer h = {cb, 0};
    IProgressPageProcessing_OnPercentageUpdate(&h, pct, e);
    if (IProgressPageProcessing_GetAbortFlag(&h, e))
        idrs_fail(e, IDRS_ERROR_ABORTED, where);
    return !FAILED(e);
}

/* ---- Parameters ----------------------------------------------------------------------- */
static void copy_ints(idrs_obj *dst, const idrs_obj *src)
{
    for (uint32_t i = 0; i < arr_count(src); i++)
        arr_add_int(dst, arr_int_at(src, i));
}

static idrs_obj *context_new(void)
{
    idrs_obj *c = obj_new("COcrContext");
    prop_array(c, "Languages", ARR_INT);
    return c;
}

EXPORT void *COcrContext_Create(int32_t lang, idrs_exception *e)
{
    idrs_obj *c = context_new();
    arr_add_int(prop_array(c, "Languages", ARR_INT), lang);
    return handle_take(c);
}

EXPORT void *COcrContext_Create2(void *langs, idrs_exception *e)
{
    idrs_obj *c = context_new();
    copy_ints(prop_array(c, "Languages", ARR_INT), O(langs));
    return handle_take(c);
}

EXPORT void *COcrContext_Create3(int32_t *langs, uint32_t n, idrs_exception *e)
{
    idrs_obj *c = context_new();
    for (uint32_t i = 0; langs && i < n; i++)
        arr_add_int(prop_array(c, "Languages", ARR_INT), langs[i]);
    return handle_take(c);
}

EXPORT void COcrContext_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_ARR(COcrContext, Languages, ARR_INT)
PROP_STR(COcrContext, CharacterSet)
PROP_INT(COcrContext, FontInfoComputation, int32_t, 0)
PROP_INT(COcrContext, TextDetectionSensivity, int32_t, 0)
PROP_INT(COcrContext, TextType, int32_t, 0)

EXPORT int32_t COcrContext_IsEqual(void *h, void *other, idrs_exception *e)
{
    idrs_obj *a = need(h, e, "COcrContext_IsEqual"), *b = need(other, e, "COcrContext_IsEqual");
    if (!a || !b)
        return 0;
    idrs_obj *la = prop_obj(a, "Languages"), *lb = prop_obj(b, "Languages");
    if (arr_count(la) != arr_count(lb))
        return 0;
    for (uint32_t i = 0; i < arr_count(la); i++)
        if (arr_int_at(la, i) != arr_int_at(lb, i))
            return 0;
    static const char *ints[] = {"FontInfoComputation", "TextDetectionSensivity", "TextType"};
    for (int i = 0; i < 3; i++)
        if (prop_int(a, ints[i], 0) != prop_int(b, ints[i], 0))
            return 0;
    return strcmp(prop_str(a, "CharacterSet"), prop_str(b, "CharacterSet")) == 0;
}

/* COcrParams: the base of COcrPageParams (Type 0, Page) and COcrZonalParams (Type 1, Zonal) */
enum { RECOGNITION_PAGE = 0, RECOGNITION_ZONAL = 1 };
EXPORT int32_t COcrParams_GetType(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "COcrParams_GetType");
    return o ? (int32_t)prop_int(o, "Type", RECOGNITION_PAGE) : 0;
}
PROP_INT(COcrParams, ThreadingMode, int32_t, 0)
PROP_INT(COcrParams, Workdepth, int32_t, 0)

EXPORT void *COcrPageParams_Create(idrs_exception *e)
{
    idrs_obj *o = obj_new("COcrPageParams");
    set_int(o, "Type", RECOGNITION_PAGE);
    return handle_take(o);
}

EXPORT void *COcrPageParams_Create2(void *context, idrs_exception *e)
{
    void *h = COcrPageParams_Create(e);
    set_obj(O(h), "Context", O(context));
    return h;
}

EXPORT void COcrPageParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_OBJ(COcrPageParams, Context)
PROP_INT(COcrPageParams, ComputeBackgroundImage, int32_t, 0)
PROP_INT(COcrPageParams, DetectEmptyFormFields, int32_t, 0)
PROP_INT(COcrPageParams, TableDetectionMode, int32_t, 0)

EXPORT void *COcrZonalParams_Create(idrs_exception *e)
{
    idrs_obj *o = obj_new("COcrZonalParams");
    set_int(o, "Type", RECOGNITION_ZONAL);
    return handle_take(o);
}

EXPORT void COcrZonalParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_ARR(COcrZonalParams, ZonalSettings, ARR_OBJ)

LIFECYCLE(COcrZonalSettings)
PROP_OBJ(COcrZonalSettings, Context)
PROP_ARR(COcrZonalSettings, Zones, ARR_OBJ)

LIFECYCLE(COcrZoneDescription)
PROP_INT(COcrZoneDescription, Type, int32_t, ZONE_TEXT)
PROP_OBJ(COcrZoneDescription, Zone)

EXPORT void *COcrZoneDescription_Create2(int32_t type, IDRS_RECT *rc, idrs_exception *e)
{
    idrs_obj *o = obj_new("COcrZoneDescription");
    set_int(o, "Type", type);
    if (rc)
    {
        idrs_obj *p = polygon_of(*rc);
        set_obj(o, "Zone", p);
        obj_release(p);
    }
    return handle_take(o);
}

EXPORT void *COcrZoneDescription_Create3(int32_t type, void *polygon, idrs_exception *e)
{
    idrs_obj *o = obj_new("COcrZoneDescription");
    set_int(o, "Type", type);
    set_obj(o, "Zone", O(polygon));
    return handle_take(o);
}

/* ---- Recognition ------------------------------------------------------------------------ */
typedef struct
{
    const idrs_image *im;
    int32_t lang;
    idrs_obj *cb;
    idrs_exception *e;
    const char *where;
    uint8_t *seen; /* blob labelling, one byte a pixel */
} reco;

static int row_dark(const reco *c, int32_t y, int32_t x0, int32_t x1)
{
    for (int32_t x = x0; x < x1; x++)
        if (img_dark(c->im, x, y))
            return 1;
    return 0;
}

static int col_dark(const reco *c, int32_t x, int32_t y0, int32_t y1)
{
    for (int32_t y = y0; y < y1; y++)
        if (img_dark(c->im, x, y))
            return 1;
    return 0;
}

/* Grows box r with the 8-connected blob at (x, y) inside the band lim, marking it seen */
static void blob(reco *c, int32_t x, int32_t y, IDRS_RECT lim, IDRS_RECT *r)
{
    int32_t n = (lim.iRight - lim.iLeft) * (lim.iBottom - lim.iTop), top = 0;
    int32_t *stack = malloc(sizeof(int32_t) * 2 * (n + 1));
    stack[top++] = x, stack[top++] = y;
    c->seen[(size_t)y * c->im->w + x] = 1;
    *r = (IDRS_RECT){x, y, x + 1, y + 1};
    while (top)
    {
        int32_t py = stack[--top], px = stack[--top];
        if (px < r->iLeft) r->iLeft = px;
        if (py < r->iTop) r->iTop = py;
        if (px >= r->iRight) r->iRight = px + 1;
        if (py >= r->iBottom) r->iBottom = py + 1;
        for (int32_t dy = -1; dy <= 1; dy++)
            for (int32_t dx = -1; dx <= 1; dx++)
            {
                int32_t qx = px + dx, qy = py + dy;
                if (qx < lim.iLeft || qx >= lim.iRight || qy < lim.iTop || qy >= lim.iBottom)
                    continue;
                size_t k = (size_t)qy * c->im->w + qx;
                if (c->seen[k] || !img_dark(c->im, qx, qy))
                    continue;
                c->seen[k] = 1;
                stack[top++] = qx, stack[top++] = qy;
            }
    }
    free(stack);
}

/* A word of the box w: one text element "?" per blob, left to right */
static idrs_obj *word_new(reco *c, IDRS_RECT w)
{
    idrs_obj *word = node_new("CPageWord", w);
    prop_array(word, "TextElements", ARR_OBJ);
    for (int32_t x = w.iLeft; x < w.iRight; x++)
        for (int32_t y = w.iTop; y < w.iBottom; y++)
        {
            if (c->seen[(size_t)y * c->im->w + x] || !img_dark(c->im, x, y))
                continue;
            IDRS_RECT b;
            blob(c, x, y, w, &b);
            idrs_obj *el = node_new("CPageTextElement", b);
            set_str(el, "TextValue", "?");
            set_int(el, "Language", c->lang);
            add_child(word, "TextElements", el);
        }
    return word;
}

/* A line of the band [y0, y1) inside the zone box z: words are runs of dark columns whose gap is
 * at least half the band's height */
static idrs_obj *line_new(reco *c, IDRS_RECT z, int32_t y0, int32_t y1)
{
    int32_t gap_min = (y1 - y0 + 1) / 2 > 1 ? (y1 - y0 + 1) / 2 : 1, x = z.iLeft;
    IDRS_RECT box = {z.iRight, y0, z.iLeft, y1};
    idrs_obj *line = obj_new("CPageTextLine");
    prop_array(line, "Words", ARR_OBJ);
    while (x < z.iRight)
    {
        while (x < z.iRight && !col_dark(c, x, y0, y1))
            x++;
        if (x >= z.iRight)
            break;
        int32_t start = x, end = x;
        for (; x < z.iRight; x++)
            if (col_dark(c, x, y0, y1))
                end = x + 1;
            else if (x + 1 - end >= gap_min)
                break;
        IDRS_RECT w = {start, y0, end, y1};
        add_child(line, "Words", word_new(c, w));
        if (start < box.iLeft) box.iLeft = start;
        if (end > box.iRight) box.iRight = end;
    }
    idrs_obj *p = polygon_of(box);
    set_obj(line, "BoundingPolygon", p);
    obj_release(p);
    set_int(line, "Baseline", y1);
    return line;
}

/* Recognises the text of the box z into a new CPageZoneText holding one paragraphs group and one
 * paragraph; with fit, the zone's box shrinks to the lines found. NULL when aborted. */
static idrs_obj *zone_new(reco *c, IDRS_RECT z, int fit, uint32_t pct0, uint32_t pct1)
{
    idrs_obj *par = obj_new("CPageParagraph");
    prop_array(par, "TextLines", ARR_OBJ);
    IDRS_RECT box = {z.iRight, z.iBottom, z.iLeft, z.iTop};
    for (int32_t y = z.iTop; y < z.iBottom;)
    {
        if (!row_dark(c, y, z.iLeft, z.iRight))
        {
            y++;
            continue;
        }
        /* one progress step for each line, by its place in the zone */
        if (!progress(c->cb, pct0 + (uint32_t)((pct1 - pct0) * (int64_t)(y - z.iTop) / (z.iBottom - z.iTop)), c->e, c->where))
        {
            obj_release(par);
            return NULL;
        }
        int32_t y0 = y;
        while (y < z.iBottom && row_dark(c, y, z.iLeft, z.iRight))
            y++;
        idrs_obj *line = line_new(c, z, y0, y);
        IDRS_RECT lb = polygon_box(prop_obj(line, "BoundingPolygon"));
        add_child(par, "TextLines", line);
        if (lb.iLeft < box.iLeft) box.iLeft = lb.iLeft;
        if (lb.iTop < box.iTop) box.iTop = lb.iTop;
        if (lb.iRight > box.iRight) box.iRight = lb.iRight;
        if (lb.iBottom > box.iBottom) box.iBottom = lb.iBottom;
    }
    if (!fit || box.iLeft >= box.iRight)
        box = z;
    idrs_obj *p = polygon_of(box);
    set_obj(par, "BoundingPolygon", p);
    idrs_obj *group = obj_new("CPageParagraphsGroup");
    set_obj(group, "BoundingPolygon", p);
    add_child(group, "Paragraphs", par);
    idrs_obj *zone = obj_new("CPageZoneText");
    set_int(zone, "ZoneType", ZONE_TEXT);
    set_obj(zone, "BoundingPolygon", p);
    add_child(zone, "ParagraphsGroups", group);
    obj_release(p);
    return zone;
}

/* The first language of a context, lang without one */
static int32_t context_lang(const idrs_obj *ctx, int32_t lang)
{
    const idrs_obj *l = prop_obj(ctx, "Languages");
    return arr_count(l) ? arr_int_at(l, 0) : lang;
}

static IDRS_RECT clip(IDRS_RECT r, const idrs_image *im)
{
    if (r.iLeft < 0) r.iLeft = 0;
    if (r.iTop < 0) r.iTop = 0;
    if (r.iRight > (int32_t)im->w) r.iRight = (int32_t)im->w;
    if (r.iBottom > (int32_t)im->h) r.iBottom = (int32_t)im->h;
    if (r.iRight < r.iLeft) r.iRight = r.iLeft;
    if (r.iBottom < r.iTop) r.iBottom = r.iTop;
    return r;
}

/* Recognises the text of image img with the parameters params (NULL: page recognition) into a new
 * CPageContent: one section and one column over the page, holding the zones. The text is in the
 * first language of the OCR context, lang without one. NULL on error. */
static idrs_obj *recognize(idrs_obj *img, const idrs_obj *params, int32_t lang, idrs_obj *cb, idrs_exception *e, const char *where)
{
    const idrs_image *im = image_of(img);
    if (!im)
    {
        idrs_fail(e, img ? IDRS_ERROR_INVALID_ARGS : IDRS_ERROR_NULL_OBJECT, where);
        return NULL;
    }
    reco c = {im, lang, cb, e, where, calloc((size_t)im->w * im->h + 1, 1)};
    IDRS_RECT page = {0, 0, (int32_t)im->w, (int32_t)im->h};
    idrs_obj *col = obj_new("CPageColumn");
    set_rect(col, "BoundingBox", page);
    prop_array(col, "Zones", ARR_OBJ);
    int ok = progress(cb, 0, e, where);
    if (ok && prop_int(params, "Type", RECOGNITION_PAGE) == RECOGNITION_ZONAL)
    {
        const idrs_obj *sets = prop_obj(params, "ZonalSettings");
        uint32_t nz = 0, iz = 0;
        for (uint32_t s = 0; s < arr_count(sets); s++)
            nz += arr_count(prop_obj(arr_obj_at(sets, s), "Zones"));
        for (uint32_t s = 0; ok && s < arr_count(sets); s++)
        {
            const idrs_obj *set = arr_obj_at(sets, s), *zones = prop_obj(set, "Zones");
            c.lang = context_lang(prop_obj(set, "Context"), lang);
            for (uint32_t i = 0; ok && i < arr_count(zones); i++, iz++)
            {
                const idrs_obj *zd = arr_obj_at(zones, i);
                if (prop_int(zd, "Type", ZONE_TEXT) != ZONE_TEXT || !prop_obj(zd, "Zone"))
                    continue;
                idrs_obj *zone = zone_new(&c, clip(polygon_box(prop_obj(zd, "Zone")), im), 0, iz * 100 / nz, (iz + 1) * 100 / nz);
                if (zone)
                    add_child(col, "Zones", zone);
                ok = zone != NULL;
            }
        }
    }
    else if (ok)
    {
        c.lang = context_lang(prop_obj(params, "Context"), lang);
        idrs_obj *zone = zone_new(&c, page, 1, 0, 100);
        ok = zone != NULL;
        if (zone && arr_count(prop_obj(arr_obj_at(prop_obj(arr_obj_at(prop_obj(zone, "ParagraphsGroups"), 0), "Paragraphs"), 0), "TextLines")))
            add_child(col, "Zones", zone);
        else
            obj_release(zone);
    }
    free(c.seen);
    if (!ok || !progress(cb, 100, e, where))
    {
        obj_release(col);
        return NULL;
    }
    idrs_obj *sec = obj_new("CPageSection");
    set_rect(sec, "BoundingBox", page);
    add_child(sec, "Columns", col);
    idrs_obj *content = obj_new("CPageContent");
    set_int(content, "PageWidth", im->w);
    set_int(content, "PageHeight", im->h);
    set_int(content, "PageResolution", im->dpi);
    set_int(content, "PageMainLanguage", c.lang);
    add_child(content, "Sections", sec);
    return content;
}

EXPORT void *CTextRecognition_Create(void *idrs, idrs_exception *e)
{
    return handle_take(obj_new("CTextRecognition"));
}

EXPORT void *CTextRecognition_Create2(void *idrs, void *params, idrs_exception *e)
{
    idrs_obj *o = obj_new("CTextRecognition");
    set_obj(o, "OcrParams", O(params));
    return handle_take(o);
}

EXPORT void CTextRecognition_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_OBJ(CTextRecognition, OcrParams)
PROP_OBJ(CTextRecognition, ProgressCallback)

EXPORT void *CTextRecognition_RecognizeText(void *h, void *image, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CTextRecognition_RecognizeText");
    if (!o)
        return NULL;
    return handle_take(recognize(O(image), prop_obj(o, "OcrParams"), 0, prop_obj(o, "ProgressCallback"), e, "CTextRecognition_RecognizeText"));
}

/* Recognises the page: its content becomes the text found, keeping its metadata; without an OCR
 * context the text is in the page's main language */
EXPORT void CTextRecognition_RecognizeText2(void *h, void *page, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CTextRecognition_RecognizeText2");
    idrs_obj *p = need(page, e, "CTextRecognition_RecognizeText2");
    if (!o || !p)
        return;
    idrs_obj *old = prop_obj(p, "PageContent");
    idrs_obj *content = recognize(page_work_image(p), prop_obj(o, "OcrParams"), (int32_t)prop_int(old, "PageMainLanguage", 0),
                                  prop_obj(o, "ProgressCallback"), e, "CTextRecognition_RecognizeText2");
    if (!content)
        return;
    if (old && prop_obj(old, "Metadata"))
        set_obj(content, "Metadata", prop_obj(old, "Metadata"));
    set_obj(p, "PageContent", content);
    obj_release(content);
}
