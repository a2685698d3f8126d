/*
 * Stand-in for the idrs engine: the styles of the page content model (CPageStyle_*, CPageStyleFont_*,
 * CPageStyleParagraph_*, CPageStyleParagraphList_*, CPageStyleTableCell_*, CPageStyleTabulation_*,
 * CPageStyleTextElement_*, CPageStyleWord_*) and the fonts they use (CPageFont_*).
 * Every property is stored under the Get/Set suffix of its entry point; the functions of a base class
 * (CPageStyleTextElement_* for a CPageStyleWord) accept derived objects, as the properties are by name.
 */
#include "idrs.h"
#include <stdlib.h>
#include <string.h>

/* A boolean read with CLS_IsNAME and written with CLS_SetNAME */
#define PROP_BOOL(CLS, NAME) \
    EXPORT int32_t CLS##_Is##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Is" #NAME); return o ? (int32_t)prop_int(o, #NAME, 0) : 0; } \
    EXPORT void CLS##_Set##NAME(void *h, int32_t v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Set" #NAME); if (o) set_int(o, #NAME, v != 0); }

/* ---- CPageFont ---- */
LIFECYCLE(CPageFont)
PROP_INT_REF(CPageFont, FamilyType, int32_t, 0)
PROP_STR(CPageFont, FontFamilyName)
PROP_STR(CPageFont, FontPostscriptName)
PROP_INT(CPageFont, TextFontSet, int32_t, 0)
PROP_BOOL(CPageFont, Asian)
PROP_BOOL(CPageFont, Bold)
PROP_BOOL(CPageFont, Italic)

/* ---- CPageStyleFont ---- */
LIFECYCLE(CPageStyleFont)
PROP_INT(CPageStyleFont, FontSize, int32_t, 0)
PROP_INT(CPageStyleFont, FontStretch, int32_t, 0)
PROP_OBJ(CPageStyleFont, PageFont)

/* ---- CPageStyleParagraphList ---- */
LIFECYCLE(CPageStyleParagraphList)
PROP_RECT(CPageStyleParagraphList, Coordinates)
PROP_INT(CPageStyleParagraphList, ListStyle, int32_t, 0)
PROP_INT(CPageStyleParagraphList, ListType, int32_t, 0)
PROP_INT(CPageStyleParagraphList, PostCharacter, uint32_t, 0)
PROP_INT(CPageStyleParagraphList, StartingNumber, uint32_t, 0)

/* ---- CPageStyleParagraph ---- */
LIFECYCLE(CPageStyleParagraph)
PROP_COLOR(CPageStyleParagraph, BackgroundColor)
PROP_OBJ(CPageStyleParagraph, DropCapFont)
PROP_INT(CPageStyleParagraph, FirstLineIndentation, int32_t, 0)
PROP_OBJ(CPageStyleParagraph, Font)
PROP_COLOR(CPageStyleParagraph, ForegroundColor)
PROP_INT(CPageStyleParagraph, HorizontalAlignment, int32_t, 0)
PROP_INT(CPageStyleParagraph, LineHeight, int32_t, 0)
PROP_RECT(CPageStyleParagraph, Margins)
PROP_ARR(CPageStyleParagraph, PageStyleTabulations, ARR_OBJ)

/* ---- CPageStyleTableCell ---- */
LIFECYCLE(CPageStyleTableCell)
PROP_COLOR(CPageStyleTableCell, BackgroundColor)
PROP_INT(CPageStyleTableCell, BottomBorder, int32_t, 0)
PROP_COLOR(CPageStyleTableCell, BottomBorderColor)
PROP_INT(CPageStyleTableCell, BottomBorderWidth, int32_t, 0)
PROP_OBJ(CPageStyleTableCell, FontStyle)
PROP_INT(CPageStyleTableCell, HorizontalAlignment, int32_t, 0)
PROP_INT(CPageStyleTableCell, LeftBorder, int32_t, 0)
PROP_COLOR(CPageStyleTableCell, LeftBorderColor)
PROP_INT(CPageStyleTableCell, LeftBorderWidth, int32_t, 0)
PROP_INT(CPageStyleTableCell, LeftPadding, int32_t, 0)
PROP_INT(CPageStyleTableCell, RightBorder, int32_t, 0)
PROP_COLOR(CPageStyleTableCell, RightBorderColor)
PROP_INT(CPageStyleTableCell, RightBorderWidth, int32_t, 0)
PROP_INT(CPageStyleTableCell, RightPadding, int32_t, 0)
PROP_INT(CPageStyleTableCell, TopBorder, int32_t, 0)
PROP_COLOR(CPageStyleTableCell, TopBorderColor)
PROP_INT(CPageStyleTableCell, TopBorderWidth, int32_t, 0)
PROP_INT(CPageStyleTableCell, VerticalAlignment, int32_t, 0)

/* ---- CPageStyleTabulation ---- */
LIFECYCLE(CPageStyleTabulation)
PROP_INT(CPageStyleTabulation, CellWidth, uint32_t, 0)
PROP_INT(CPageStyleTabulation, HorizontalAlignment, int32_t, 0)
PROP_INT(CPageStyleTabulation, Id, uint32_t, 0)
PROP_INT(CPageStyleTabulation, LeftPadding, int32_t, 0)
PROP_INT(CPageStyleTabulation, RightPadding, int32_t, 0)
PROP_INT(CPageStyleTabulation, StopValue, int32_t, 0)
PROP_INT(CPageStyleTabulation, TabulationLeader, int32_t, 0)

/* ---- CPageStyleTextElement ---- */
LIFECYCLE(CPageStyleTextElement)
PROP_COLOR(CPageStyleTextElement, BackgroundColor)
PROP_INT(CPageStyleTextElement, Baseline, int32_t, 0)
PROP_OBJ(CPageStyleTextElement, FontStyle)
PROP_COLOR(CPageStyleTextElement, ForegroundColor)
PROP_INT(CPageStyleTextElement, TextDirection, int32_t, 0)
PROP_BOOL(CPageStyleTextElement, Bold)
PROP_BOOL(CPageStyleTextElement, DropCapital)
PROP_BOOL(CPageStyleTextElement, FixedFont)
PROP_BOOL(CPageStyleTextElement, Italic)
PROP_BOOL(CPageStyleTextElement, Subscript)
PROP_BOOL(CPageStyleTextElement, Superscript)
PROP_BOOL(CPageStyleTextElement, UnderlineEnd)
PROP_BOOL(CPageStyleTextElement, UnderlineStart)
PROP_BOOL(CPageStyleTextElement, Underlined)

/* ---- CPageStyleWord ---- */
LIFECYCLE(CPageStyleWord)
PROP_ARR(CPageStyleWord, PageStyleTabulations, ARR_OBJ)

/* ---- CPageStyle ---- */
LIFECYCLE(CPageStyle)
PROP_ARR(CPageStyle, PageParagraphLists, ARR_OBJ)

/* ---- CPageStyleTextElement: the blob clean-up rectangles, kept as an IDRS_RECT array in bytes ---- */
static IDRS_RECT *blob_rects(idrs_obj *o, uint32_t *n)
{
    const uint8_t *b = prop_bytes(o, "BlobCleanupRectangles", n);
    *n /= sizeof(IDRS_RECT);
    return (IDRS_RECT *)b;
}

/* The style behind h whose rectangle i exists, else NULL with the error set */
static idrs_obj *blob_at(void *h, int32_t i, idrs_exception *e, const char *where)
{
    uint32_t n;
    idrs_obj *o = need(h, e, where);
    if (o && (blob_rects(o, &n), i < 0 || (uint32_t)i >= n))
    {
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, where);
        return NULL;
    }
    return o;
}

EXPORT int32_t CPageStyleTextElement_GetBlobCleanupRectanglesCount(void *h, idrs_exception *e)
{
    uint32_t n = 0;
    idrs_obj *o = need(h, e, "CPageStyleTextElement_GetBlobCleanupRectanglesCount");
    if (o)
        blob_rects(o, &n);
    return (int32_t)n;
}

EXPORT void CPageStyleTextElement_AddBlobCleanupRectangle(void *h, IDRS_RECT *r, idrs_exception *e)
{
    uint32_t n;
    idrs_obj *o = need(h, e, "CPageStyleTextElement_AddBlobCleanupRectangle");
    if (!o || !r)
        return;
    IDRS_RECT *old = blob_rects(o, &n), *v = malloc((n + 1) * sizeof *v);
    memcpy(v, old, n * sizeof *v);
    v[n] = *r;
    set_bytes(o, "BlobCleanupRectangles", (const uint8_t *)v, (n + 1) * sizeof *v);
    free(v);
}

EXPORT IDRS_RECT CPageStyleTextElement_GetBlobCleanupRectangleAt(void *h, int32_t i, idrs_exception *e)
{
    uint32_t n;
    IDRS_RECT z = {0, 0, 0, 0};
    idrs_obj *o = blob_at(h, i, e, "CPageStyleTextElement_GetBlobCleanupRectangleAt");
    return o ? blob_rects(o, &n)[i] : z;
}

EXPORT void CPageStyleTextElement_SetBlobCleanupRectangleAt(void *h, int32_t i, IDRS_RECT *r, idrs_exception *e)
{
    uint32_t n;
    idrs_obj *o = blob_at(h, i, e, "CPageStyleTextElement_SetBlobCleanupRectangleAt");
    if (o && r)
        blob_rects(o, &n)[i] = *r;
}

EXPORT void CPageStyleTextElement_RemoveBlobCleanupRectangleAt(void *h, int32_t i, idrs_exception *e)
{
    uint32_t n;
    idrs_obj *o = blob_at(h, i, e, "CPageStyleTextElement_RemoveBlobCleanupRectangleAt");
    if (!o)
        return;
    IDRS_RECT *v = blob_rects(o, &n), *c = malloc(n * sizeof *c);
    memcpy(c, v, n * sizeof *c);
    memmove(c + i, c + i + 1, (n - i - 1) * sizeof *c);
    set_bytes(o, "BlobCleanupRectangles", (const uint8_t *)c, (n - 1) * sizeof *c);
    free(c);
}
