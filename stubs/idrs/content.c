/*
 * Stand-in for the idrs engine: the page content model that recognition fills and document writing
 * reads. A CPageContent holds sections ("Sections"), a section its zones and columns, a column its
 * zones; a text zone holds paragraphs groups, then paragraphs, text lines, words and text elements
 * with their alternatives; a table zone holds cells; a graphic zone may carry an external image; the
 * content also holds graphic shapes (lines), page metadata and a page style. Bookmarks and custom
 * data complete it. Every property is stored under the Get/Set suffix of its entry point, arrays of
 * children included, so that the other areas build and read the same tree by name.
 * A zone is an object of class CPageZoneText, CPageZoneGraphic(ExternalImage) or CPageZoneTable whose
 * int "ZoneType" tells its kind (ZONE_TEXT, ZONE_GRAPHIC, ZONE_TABLE); a zone of any other type is a
 * plain CPageZone. The functions of a base class (CPageZone_*, CPageCustomData_*, CPageGraphicShape_*)
 * accept derived objects.
 */
#include "idrs.h"
#include "membuf.h"
#include <string.h>

/* A point: set by reference, read by value */
#define PROP_POINT(CLS, NAME) \
    EXPORT IDRS_POINT CLS##_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Get" #NAME); IDRS_POINT z = {0, 0}; return o ? prop_point(o, #NAME) : z; } \
    EXPORT void CLS##_Set##NAME(void *h, IDRS_POINT *v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Set" #NAME); if (o && v) set_point(o, #NAME, *v); }

enum { GRAPHIC_SOURCE_IMAGE = 0, GRAPHIC_SOURCE_EXTERNAL_IMAGE = 1 }; /* PageZoneGraphicSource */
enum { SHAPE_LINE = 0 };                                              /* GraphicShapeType */

/* ---- CPageContent ---- */
LIFECYCLE(CPageContent)

EXPORT void *CPageContent_Create2(int32_t w, int32_t h, int32_t dpi, idrs_exception *e)
{
    idrs_obj *o = obj_new("CPageContent");
    set_int(o, "PageWidth", w);
    set_int(o, "PageHeight", h);
    set_int(o, "PageResolution", dpi);
    return handle_take(o);
}

PROP_ARR(CPageContent, GraphicShapes, ARR_OBJ)
PROP_OBJ(CPageContent, Metadata)
PROP_INT(CPageContent, PageHeight, int32_t, 0)
PROP_INT(CPageContent, PageMainLanguage, int32_t, 0)
PROP_RECT(CPageContent, PageMargins)
PROP_INT(CPageContent, PageResolution, int32_t, 0)
PROP_OBJ(CPageContent, PageStyle)
PROP_INT(CPageContent, PageWidth, int32_t, 0)
PROP_ARR(CPageContent, Sections, ARR_OBJ)

/* A content-model object of class cls, with its box as BoundingPolygon */
idrs_obj *node_new(const char *cls, IDRS_RECT r)
{
    idrs_obj *o = obj_new(cls);
    idrs_obj *p = polygon_of(r);
    set_obj(o, "BoundingPolygon", p);
    obj_release(p);
    return o;
}

/* Adds the child to the owner's array `name` and drops the caller's reference */
void add_child(idrs_obj *owner, const char *name, idrs_obj *child)
{
    arr_add_obj(prop_array(owner, name, ARR_OBJ), child);
    obj_release(child);
}

/* Empties the content: no section and no graphic shape are left; the page's size stays */
EXPORT void CPageContent_Clear(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageContent_Clear");
    if (!o)
        return;
    arr_clear(prop_obj(o, "Sections"));
    arr_clear(prop_obj(o, "GraphicShapes"));
}

static void add_zones(idrs_obj *to, const idrs_obj *zones)
{
    for (uint32_t i = 0; i < arr_count(zones); i++)
        arr_add_obj(to, arr_obj_at(zones, i));
}

/* A new array of every zone of the page, section by section: the section's own zones, then those of
 * each of its columns */
EXPORT void *CPageContent_QueryPageZones(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageContent_QueryPageZones");
    if (!o)
        return NULL;
    idrs_obj *all = array_new(ARR_OBJ);
    const idrs_obj *sections = prop_obj(o, "Sections");
    for (uint32_t s = 0; s < arr_count(sections); s++)
    {
        const idrs_obj *sec = arr_obj_at(sections, s), *cols = prop_obj(sec, "Columns");
        add_zones(all, prop_obj(sec, "Zones"));
        for (uint32_t c = 0; c < arr_count(cols); c++)
            add_zones(all, prop_obj(arr_obj_at(cols, c), "Zones"));
    }
    return handle_take(all);
}

/* ---- CPageSection, CPageColumn ---- */
LIFECYCLE(CPageSection)
PROP_RECT(CPageSection, BoundingBox)
PROP_ARR(CPageSection, Columns, ARR_OBJ)
PROP_ARR(CPageSection, Zones, ARR_OBJ)

EXPORT int32_t CPageSection_HasLineBetweenColumns(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageSection_HasLineBetweenColumns");
    return o ? (int32_t)prop_int(o, "HasLineBetweenColumns", 0) : 0;
}

EXPORT void CPageSection_SetHasLineBetweenColumns(void *h, int32_t v, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageSection_SetHasLineBetweenColumns");
    if (o)
        set_int(o, "HasLineBetweenColumns", v != 0);
}

LIFECYCLE(CPageColumn)
PROP_RECT(CPageColumn, BoundingBox)
PROP_ARR(CPageColumn, Zones, ARR_OBJ)

/* ---- CPageZone and its kinds ---- */
static const char *zone_class(int32_t type)
{
    return type == ZONE_TEXT ? "CPageZoneText" : type == ZONE_GRAPHIC ? "CPageZoneGraphic"
                                               : type == ZONE_TABLE  ? "CPageZoneTable"
                                                                     : "CPageZone";
}

static idrs_obj *zone_new(int32_t type)
{
    idrs_obj *o = obj_new(zone_class(type));
    set_int(o, "ZoneType", type);
    return o;
}

/* The type of a zone: the one stored, else the one its class tells */
static int32_t zone_type(const idrs_obj *o)
{
    if (has_prop(o, "ZoneType"))
        return (int32_t)prop_int(o, "ZoneType", ZONE_TEXT);
    if (obj_is(o, "CPageZoneText"))
        return ZONE_TEXT;
    if (obj_is(o, "CPageZoneTable"))
        return ZONE_TABLE;
    return ZONE_GRAPHIC;
}

EXPORT void *CPageZone_Create(int32_t type, idrs_exception *e) { return handle_take(zone_new(type)); }

EXPORT void *CPageZone_Create2(int32_t type, void *polygon, idrs_exception *e)
{
    idrs_obj *o = zone_new(type);
    set_obj(o, "BoundingPolygon", O(polygon));
    return handle_take(o);
}

EXPORT void CPageZone_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT int32_t CPageZone_GetZoneType(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageZone_GetZoneType");
    return o ? zone_type(o) : 0;
}

PROP_OBJ(CPageZone, BoundingPolygon)
PROP_RECT(CPageZone, Padding)
PROP_INT(CPageZone, TextDirection, int32_t, 0)
PROP_INT(CPageZone, ZoneOrder, int32_t, 0)

/* A zone seen as one of its kinds: a new handle to the same zone, when it is of that type */
static void *zone_as(void *zone, int32_t type, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(zone, e, where);
    if (o && zone_type(o) != type)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return NULL;
    }
    return o ? handle_new(o) : NULL;
}

#define ZONE_KIND(CLS, TYPE) \
    EXPORT void *CLS##_Create(idrs_exception *e) { return handle_take(zone_new(TYPE)); } \
    EXPORT void *CLS##_Create2(void *zone, idrs_exception *e) { return zone_as(zone, TYPE, e, #CLS "_Create2"); } \
    EXPORT void CLS##_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

ZONE_KIND(CPageZoneText, ZONE_TEXT)
ZONE_KIND(CPageZoneGraphic, ZONE_GRAPHIC)
ZONE_KIND(CPageZoneTable, ZONE_TABLE)

PROP_ARR(CPageZoneText, ParagraphsGroups, ARR_OBJ)
PROP_ARR(CPageZoneTable, Cells, ARR_OBJ)
PROP_INT(CPageZoneTable, ColsCount, int32_t, 0)
PROP_INT(CPageZoneTable, RowsCount, int32_t, 0)

EXPORT int32_t CPageZoneGraphic_GetGraphicSourceType(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageZoneGraphic_GetGraphicSourceType");
    return o ? (int32_t)prop_int(o, "GraphicSourceType", GRAPHIC_SOURCE_IMAGE) : 0;
}

/* A graphic zone whose picture is an image of the caller's rather than a part of the page */
EXPORT void *CPageZoneGraphicExternalImage_Create2(void *img, void *mask, idrs_exception *e)
{
    idrs_obj *o = obj_new("CPageZoneGraphicExternalImage");
    set_int(o, "ZoneType", ZONE_GRAPHIC);
    set_int(o, "GraphicSourceType", GRAPHIC_SOURCE_EXTERNAL_IMAGE);
    set_obj(o, "Image", O(img));
    set_obj(o, "TransparencyMask", O(mask));
    return handle_take(o);
}

EXPORT void *CPageZoneGraphicExternalImage_Create(void *img, idrs_exception *e)
{
    return CPageZoneGraphicExternalImage_Create2(img, NULL, e);
}

EXPORT void CPageZoneGraphicExternalImage_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_OBJ(CPageZoneGraphicExternalImage, Image)
PROP_OBJ(CPageZoneGraphicExternalImage, TransparencyMask)

/* ---- CPageTableCell ---- */
LIFECYCLE(CPageTableCell)
PROP_RECT(CPageTableCell, BoundingBox)
PROP_OBJ(CPageTableCell, CellStyle)
PROP_INT(CPageTableCell, ColIndex, int32_t, 0)
PROP_INT(CPageTableCell, ColSpan, int32_t, 0)
PROP_INT(CPageTableCell, RowIndex, int32_t, 0)
PROP_INT(CPageTableCell, RowSpan, int32_t, 0)
PROP_ARR(CPageTableCell, TextLines, ARR_OBJ)

/* ---- Text: paragraphs groups, paragraphs, lines, words, elements, alternatives ---- */
LIFECYCLE(CPageParagraphsGroup)
PROP_OBJ(CPageParagraphsGroup, BoundingPolygon)
PROP_OBJ(CPageParagraphsGroup, ParagraphListStyle)
PROP_INT(CPageParagraphsGroup, ParagraphType, int32_t, 0)
PROP_ARR(CPageParagraphsGroup, Paragraphs, ARR_OBJ)
PROP_OBJ(CPageParagraphsGroup, Style)

LIFECYCLE(CPageParagraph)
PROP_OBJ(CPageParagraph, BoundingPolygon)
PROP_OBJ(CPageParagraph, ParagraphListStyle)
PROP_INT(CPageParagraph, ParagraphType, int32_t, 0)
PROP_OBJ(CPageParagraph, Style)
PROP_ARR(CPageParagraph, TextLines, ARR_OBJ)

LIFECYCLE(CPageTextLine)
PROP_INT(CPageTextLine, Baseline, int32_t, 0)
PROP_OBJ(CPageTextLine, BoundingPolygon)
PROP_ARR(CPageTextLine, Words, ARR_OBJ)

LIFECYCLE(CPageWord)
PROP_OBJ(CPageWord, BoundingPolygon)
PROP_INT(CPageWord, HyperlinkType, int32_t, 0)
PROP_OBJ(CPageWord, Style)
PROP_ARR(CPageWord, TextElements, ARR_OBJ)

LIFECYCLE(CPageTextElement)
PROP_ARR(CPageTextElement, Alternatives, ARR_OBJ)
PROP_OBJ(CPageTextElement, BoundingPolygon)
PROP_INT(CPageTextElement, Language, int32_t, 0)
PROP_INT(CPageTextElement, OcrConfidence, uint32_t, 0)
PROP_INT(CPageTextElement, OcrLocalScore, uint32_t, 0)
PROP_OBJ(CPageTextElement, Style)
PROP_STR(CPageTextElement, TextValue)

LIFECYCLE(CPageTextElementAlternative)
PROP_INT(CPageTextElementAlternative, OcrConfidence, uint32_t, 0)
PROP_INT(CPageTextElementAlternative, OcrLocalScore, uint32_t, 0)
PROP_STR(CPageTextElementAlternative, TextValue)

/* ---- CPageCustomData: the bytes any content object carries (a byte[] through CMemoryBuffer) ---- */
EXPORT void *CPageCustomData_GetCustomData(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageCustomData_GetCustomData");
    return o ? membuf_handle(o, "CustomData") : NULL;
}

EXPORT void CPageCustomData_SetCustomData(void *h, void *buffer, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageCustomData_SetCustomData");
    if (o)
        membuf_store(o, "CustomData", buffer);
}

/* ---- CPageMetadata, CPageBookmark ---- */
LIFECYCLE(CPageMetadata)
PROP_ARR(CPageMetadata, Barcodes, ARR_OBJ)
PROP_OBJ(CPageMetadata, InteractiveForm)
PROP_INT(CPageMetadata, OriginalOrientation, int32_t, 0)

EXPORT void *CPageBookmark_Create(void *title, idrs_exception *e)
{
    idrs_obj *o = obj_new("CPageBookmark");
    set_str(o, "Title", str_c(title));
    return handle_take(o);
}

EXPORT void CPageBookmark_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_ARR(CPageBookmark, Children, ARR_OBJ)
PROP_RECT(CPageBookmark, Destination)
PROP_INT(CPageBookmark, DestinationPage, uint32_t, 0)
PROP_INT_REF(CPageBookmark, DisplayMode, int32_t, 0)
PROP_STR(CPageBookmark, Title)
PROP_INT_REF(CPageBookmark, ZoomFactor, uint32_t, 0)

/* ---- CPageGraphicShape, CPageGraphicShapeLine ---- */
EXPORT void *CPageGraphicShapeLine_Create(idrs_exception *e)
{
    idrs_obj *o = obj_new("CPageGraphicShapeLine");
    set_int(o, "GraphicShapeType", SHAPE_LINE);
    return handle_take(o);
}

EXPORT void CPageGraphicShapeLine_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_COLOR(CPageGraphicShapeLine, DrawingColor)
PROP_INT(CPageGraphicShapeLine, LineWidth, uint32_t, 0)
PROP_POINT(CPageGraphicShapeLine, Point1)
PROP_POINT(CPageGraphicShapeLine, Point2)

EXPORT int32_t CPageGraphicShape_GetGraphicShapeType(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageGraphicShape_GetGraphicShapeType");
    return o ? (int32_t)prop_int(o, "GraphicShapeType", SHAPE_LINE) : 0;
}

/* The box of a line: its two ends, widened by half its width on each side */
EXPORT IDRS_RECT CPageGraphicShape_GetBoundingBox(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageGraphicShape_GetBoundingBox");
    IDRS_RECT r = {0, 0, 0, 0};
    if (!o)
        return r;
    IDRS_POINT a = prop_point(o, "Point1"), b = prop_point(o, "Point2");
    int32_t half = (int32_t)(prop_int(o, "LineWidth", 0) / 2);
    r.iLeft = (a.iX < b.iX ? a.iX : b.iX) - half;
    r.iTop = (a.iY < b.iY ? a.iY : b.iY) - half;
    r.iRight = (a.iX > b.iX ? a.iX : b.iX) + half;
    r.iBottom = (a.iY > b.iY ? a.iY : b.iY) + half;
    return r;
}
