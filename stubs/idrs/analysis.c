/*
 * Stand-in for the idrs engine: page analysis (CPageAnalysis, CPageAnalysisParams,
 * CPageAnalysisResult) and the whole page pipeline (CPageProcessing).
 *
 * Orientation: text lines run along the axis whose projection profile of dark pixels varies most;
 * lines that run vertically mean a Landscape page (Portrait otherwise), kept to the allowed
 * orientations. Skew: what the stand-in's deskew (CDeskew) finds in the page turned upright (by
 * CRotate.CorrectOrientation): SkewInfo {X = 1000, Y = 1000 * tan(angle)}, Y > 0 for lines that go
 * down to the right. Languages: the allowed languages (all the languages detection supports when
 * none is given), sharing the confidence evenly, when the page has ink. Updating a page turns its
 * work image upright and corrects its skew (with the DimensionAdjust asked), and records the
 * original orientation (page metadata) and the first language found (page main language).
 */
#include "idrs.h"
#include "imageio.h"
#include <math.h>
#include <stdlib.h>
#include <string.h>

enum { PORTRAIT = 0, LANDSCAPE = 1, UPSIDE_DOWN = 2, SEASCAPE = 3 }; /* PageOrientation */

/* ---- Parameters and result ------------------------------------------------------------ */
LIFECYCLE(CPageAnalysisParams)
PROP_INT(CPageAnalysisParams, SkewDetection, int32_t, 0)
PROP_INT(CPageAnalysisParams, DimensionAdjust, int32_t, 0)
PROP_INT(CPageAnalysisParams, DetectOrientation, int32_t, 0)
PROP_INT(CPageAnalysisParams, DetectLanguage, int32_t, 0)
PROP_ARR(CPageAnalysisParams, Orientations, ARR_INT)
PROP_ARR(CPageAnalysisParams, AllowedLanguages, ARR_INT)

LIFECYCLE(CPageAnalysisResult)

EXPORT int32_t CPageAnalysisResult_GetPageOrientation(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageAnalysisResult_GetPageOrientation");
    return o ? (int32_t)prop_int(o, "PageOrientation", PORTRAIT) : 0;
}

EXPORT uint32_t CPageAnalysisResult_GetPageOrientationConfidence(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageAnalysisResult_GetPageOrientationConfidence");
    return o ? (uint32_t)prop_int(o, "PageOrientationConfidence", 0) : 0;
}

EXPORT SkewInfo CPageAnalysisResult_GetSkew(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageAnalysisResult_GetSkew");
    IDRS_POINT p = o ? prop_point(o, "Skew") : (IDRS_POINT){0, 0};
    return (SkewInfo){p.iX, p.iY};
}

EXPORT void *CPageAnalysisResult_GetLanguages(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageAnalysisResult_GetLanguages");
    return o ? handle_new(prop_array(o, "Languages", ARR_LANGCAND)) : NULL;
}

/* The skew angle in degrees */
EXPORT double CPageAnalysisResult_ComputeSkewAngle(SkewInfo *s, idrs_exception *e)
{
    if (!s)
    {
        idrs_fail(e, IDRS_ERROR_NULL_OBJECT, "CPageAnalysisResult_ComputeSkewAngle");
        return 0;
    }
    return s->X == 0 && s->Y == 0 ? 0 : atan2(s->Y, s->X) * 180 / M_PI;
}

/* ---- Analysis --------------------------------------------------------------------------- */
/* Variance over squared mean of the counts c[0..len), between the first and last non-zero one */
static double profile_spread(const uint32_t *c, uint32_t len)
{
    uint32_t lo = 0, hi = len;
    while (lo < len && !c[lo])
        lo++;
    while (hi > lo && !c[hi - 1])
        hi--;
    double s = 0, s2 = 0;
    for (uint32_t k = lo; k < hi; k++)
        s += c[k], s2 += (double)c[k] * c[k];
    return s ? (hi - lo) * s2 / (s * s) - 1 : 0;
}

/* Turns the image img upright from orientation o (CRotate) */
static void turn_upright(const idrs_obj *idrs, idrs_obj *img, int32_t o, idrs_exception *e)
{
    ClassPointer ih = {(idrs_obj *)idrs, 0}, h = {img, 0};
    if (o == PORTRAIT)
        return;
    void *rot = CRotate_Create(&ih, e);
    CRotate_CorrectOrientation(rot, &h, o, e);
    CRotate_Destroy(rot, e);
}

/* The skew (CDeskew) of the image img once turned upright from orientation o */
static SkewInfo upright_skew(const idrs_obj *idrs, idrs_obj *img, int32_t o, idrs_exception *e)
{
    ClassPointer ih = {(idrs_obj *)idrs, 0}, h = {img, 0};
    void *up = o == PORTRAIT ? NULL : CImage_Clone(&h, e);
    turn_upright(idrs, O(up), o, e);
    void *desk = CDeskew_Create(&ih, e);
    SkewInfo s = {0, 0};
    if (!FAILED(e))
        s = CDeskew_DetectSkewAngle(desk, up ? up : &h, e);
    CDeskew_Destroy(desk, e);
    CImage_Destroy(up, e);
    return s;
}

static int allowed(const idrs_obj *list, int32_t v)
{
    for (uint32_t i = 0; i < arr_count(list); i++)
        if (arr_int_at(list, i) == v)
            return 1;
    return 0;
}

/* Analyses the image img with the parameters par (may be NULL) into a new CPageAnalysisResult */
static idrs_obj *analyze(const idrs_obj *idrs, idrs_obj *img, const idrs_obj *par, idrs_obj *cb, idrs_exception *e, const char *where)
{
    const idrs_image *im = image_of(img);
    if (!im)
    {
        idrs_fail(e, img ? IDRS_ERROR_INVALID_ARGS : IDRS_ERROR_NULL_OBJECT, where);
        return NULL;
    }
    if (!progress(cb, 0, e, where))
        return NULL;
    size_t n = 0;
    uint32_t *rows = calloc(im->h + 1, sizeof *rows), *cols = calloc(im->w + 1, sizeof *cols);
    for (uint32_t y = 0; y < im->h; y++)
        for (uint32_t x = 0; x < im->w; x++)
            if (img_dark(im, x, y))
                rows[y]++, cols[x]++, n++;
    idrs_obj *r = obj_new("CPageAnalysisResult");
    int32_t orient = PORTRAIT;
    if (prop_int(par, "DetectOrientation", 0) && n)
    {
        double across = profile_spread(rows, im->h), along = profile_spread(cols, im->w);
        orient = along > across ? LANDSCAPE : PORTRAIT;
        const idrs_obj *ok = prop_obj(par, "Orientations");
        if (arr_count(ok) && !allowed(ok, orient))
            orient = allowed(ok, orient + 2) ? orient + 2 : arr_int_at(ok, 0);
        double hi = fmax(across, along), lo = fmin(across, along);
        set_int(r, "PageOrientationConfidence", hi > 0 ? lround(100 * (hi - lo) / hi) : 0);
    }
    set_int(r, "PageOrientation", orient);
    int ok = progress(cb, 33, e, where);
    if (ok && prop_int(par, "SkewDetection", 0) && n)
    {
        SkewInfo s = upright_skew(idrs, img, orient, e);
        set_point(r, "Skew", (IDRS_POINT){s.X, s.Y});
        ok = !FAILED(e);
    }
    ok = ok && progress(cb, 66, e, where);
    if (ok && prop_int(par, "DetectLanguage", 0) && n)
    {
        idrs_obj *langs = prop_obj(par, "AllowedLanguages");
        void *all = NULL;
        if (!arr_count(langs))
            langs = O(all = CLngUtils_GetLanguageDetectionSupportedLanguages(e));
        idrs_obj *cand = prop_array(r, "Languages", ARR_LANGCAND);
        for (uint32_t i = 0; i < arr_count(langs); i++)
            arr_add_langcand(cand, (LanguageCandidate){arr_int_at(langs, i), 100 / arr_count(langs)});
        handle_destroy(all);
    }
    free(rows);
    free(cols);
    if (!ok || !progress(cb, 100, e, where))
    {
        obj_release(r);
        return NULL;
    }
    return r;
}

/* Analyses the page; with update, applies the result to it */
static idrs_obj *analyze_page(const idrs_obj *idrs, idrs_obj *page, const idrs_obj *par, int update, idrs_obj *cb, idrs_exception *e, const char *where)
{
    idrs_obj *img = page_work_image(page), *r = analyze(idrs, img, par, cb, e, where);
    if (!r || !update)
        return r;
    int32_t orient = (int32_t)prop_int(r, "PageOrientation", PORTRAIT);
    IDRS_POINT p = prop_point(r, "Skew");
    SkewInfo skew = {p.iX, p.iY};
    ClassPointer ih = {(idrs_obj *)idrs, 0}, h = {img, 0};
    turn_upright(idrs, img, orient, e);
    if (skew.Y != 0)
    {
        void *desk = CDeskew_Create(&ih, e);
        CDeskew_SetDimensionAdjust(desk, (int32_t)prop_int(par, "DimensionAdjust", 0), e);
        CDeskew_CorrectSkewAngle(desk, &h, &skew, e);
        CDeskew_Destroy(desk, e);
    }
    if (FAILED(e))
    {
        obj_release(r);
        return NULL;
    }
    idrs_obj *content = prop_obj_new(page, "PageContent", "CPageContent");
    set_int(prop_obj_new(content, "Metadata", "CPageMetadata"), "OriginalOrientation", orient);
    idrs_obj *langs = prop_obj(r, "Languages");
    if (arr_count(langs))
        set_int(content, "PageMainLanguage", arr_langcand_at(langs, 0).evLanguage);
    return r;
}

EXPORT void *CPageAnalysis_Create(void *idrs, idrs_exception *e)
{
    idrs_obj *o = obj_new("CPageAnalysis");
    set_obj(o, "IDRS", O(idrs));
    prop_obj_new(o, "PageAnalysisParams", "CPageAnalysisParams");
    return handle_take(o);
}

EXPORT void *CPageAnalysis_Create2(void *idrs, void *params, idrs_exception *e)
{
    void *h = CPageAnalysis_Create(idrs, e);
    if (O(params))
        set_obj(O(h), "PageAnalysisParams", O(params));
    return h;
}

EXPORT void CPageAnalysis_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_OBJ(CPageAnalysis, PageAnalysisParams)
PROP_OBJ(CPageAnalysis, ProgressCallback)

EXPORT void *CPageAnalysis_AnalyzePage(void *h, void *image, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageAnalysis_AnalyzePage");
    if (!o)
        return NULL;
    return handle_take(analyze(prop_obj(o, "IDRS"), O(image), prop_obj(o, "PageAnalysisParams"), prop_obj(o, "ProgressCallback"), e, "CPageAnalysis_AnalyzePage"));
}

EXPORT void *CPageAnalysis_AnalyzePage2(void *h, void *page, int32_t update, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageAnalysis_AnalyzePage2"), *p = need(page, e, "CPageAnalysis_AnalyzePage2");
    if (!o || !p)
        return NULL;
    return handle_take(analyze_page(prop_obj(o, "IDRS"), p, prop_obj(o, "PageAnalysisParams"), update, prop_obj(o, "ProgressCallback"), e, "CPageAnalysis_AnalyzePage2"));
}

/* ---- The page pipeline ---------------------------------------------------------------- */
EXPORT void *CPageProcessing_Create(void *idrs, idrs_exception *e)
{
    idrs_obj *o = obj_new("CPageProcessing");
    set_obj(o, "IDRS", O(idrs));
    return handle_take(o);
}

EXPORT void CPageProcessing_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_OBJ(CPageProcessing, PageAnalysisParams)
PROP_OBJ(CPageProcessing, BarcodeParams)
PROP_OBJ(CPageProcessing, OcrParams)
PROP_OBJ(CPageProcessing, ProgressCallback)
PROP_INT(CPageProcessing, RunPageAnalysis, int32_t, 0)
PROP_INT(CPageProcessing, RunBarcodeDetection, int32_t, 0)
PROP_INT(CPageProcessing, RunTextRecognition, int32_t, 0)

/* Runs on the page, in this order and as the flags say: analysis (which updates the page), barcode
 * detection and text recognition; the callback gets the share of the steps done after each one. */
EXPORT void CPageProcessing_ProcessPage(void *h, void *page, idrs_exception *e)
{
    static const char *where = "CPageProcessing_ProcessPage";
    idrs_obj *o = need(h, e, where), *p = need(page, e, where);
    if (!o || !p)
        return;
    idrs_obj *cb = prop_obj(o, "ProgressCallback");
    int run[3] = {(int)prop_int(o, "RunPageAnalysis", 0), (int)prop_int(o, "RunBarcodeDetection", 0),
                  (int)prop_int(o, "RunTextRecognition", 0)};
    uint32_t steps = (run[0] != 0) + (run[1] != 0) + (run[2] != 0), done = 0;
    if (!progress(cb, 0, e, where))
        return;
    if (run[0])
    {
        obj_release(analyze_page(prop_obj(o, "IDRS"), p, prop_obj(o, "PageAnalysisParams"), 1, NULL, e, where));
        if (FAILED(e) || !progress(cb, ++done * 100 / steps, e, where))
            return;
    }
    if (run[1])
    {
        ClassPointer bp = {prop_obj(o, "BarcodeParams"), 0};
        void *det = bp.ptr ? CBarcodeDetection_Create2(NULL, &bp, e) : CBarcodeDetection_Create(NULL, e);
        if (!FAILED(e))
            CBarcodeDetection_DetectBarcodes2(det, page, e);
        CBarcodeDetection_Destroy(det, e);
        if (FAILED(e) || !progress(cb, ++done * 100 / steps, e, where))
            return;
    }
    if (run[2])
    {
        ClassPointer op = {prop_obj(o, "OcrParams"), 0};
        void *tr = CTextRecognition_Create2(NULL, op.ptr ? &op : NULL, e);
        CTextRecognition_RecognizeText2(tr, page, e);
        CTextRecognition_Destroy(tr, e);
        if (FAILED(e) || !progress(cb, ++done * 100 / steps, e, where))
            return;
    }
}
