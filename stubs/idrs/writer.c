/*
 * Stand-in for the idrs engine: writing documents. CDocumentWriter and its callbacks
 * (IProgressDocumentWriting, IFontDataProviderCallback, IStreamFactory), document separation
 * (CDocumentSeparationOptions, IDocumentSeparationCallback) and CBookmarksOptions_GenerateBookmarks.
 * The engine's renderers are replaced by one plain text layout for every format.
 *
 * A WRITTEN DOCUMENT is plain UTF-8, one item a line, its fields separated by one space (an empty
 * one-word field is written "-"); a text field comes last on its line and runs to the end of it
 * (line breaks in it become spaces):
 *   %PDF-1.7                 first line: "%PDF-<version>" for PDF (1.4 to 1.7; PDF/A-1b is 1.4,
 *                            PDF/A-2b and 3b are 1.7), else the format's name: TEXT RTF DOCX XLSX
 *                            XML ODT PPTX EPUB HTML
 *   pdfa 1b                  PDF/A only
 *   OPTION VALUE             the options of the format that shape the file: page-display, embed-fonts,
 *                            original-rotation (PDF), layout, page-sizes, jpeg-quality (DOCX RTF ODT
 *                            HTML), spreadsheet (XLSX), slide-size (PPTX), encoding (TEXT), schema (XML)
 *   pages N                  the number of pages of this document, then for each page:
 *   page W H DPI             its size in pixels and its resolution,
 *   line L T R B TEXT        its text lines in reading order, with their bounding boxes (words
 *                            separated by one space); reading order is section by section, the
 *                            zones of each column then the section's own zones, then the lines of
 *                            each text zone's paragraphs or of each table cell,
 *   field TYPE L T R B NAME  its form fields (PDF: page content metadata's interactive form),
 *   endpage
 *   font BOLD ITALIC BYTES PSNAME FAMILY   each font the pages use (a text element's style font);
 *                            BYTES is what IFontDataProviderCallback gave for it
 *   info KEY VALUE           the document information (CDocument's metadata info), one per field set
 *   and for PDF:
 *   encryption ALGORITHM print=P edit=E copy=0|1 text-access=0|1
 *   password USER            when encrypted with a user password: a reader must be given it
 *   owner-password OWNER
 *   compression color=FORMAT bitonal=FORMAT quality=QUALITY
 *   bookmark LEVEL PAGE TITLE   the document's bookmarks, then (BookmarksMode Enabled) those generated
 *                            from each page; PAGE counts from 0 in this document, LEVEL from 0
 *   xmp-container LEVEL PREFIX NAMESPACE NAME / xmp-list LEVEL PREFIX NAMESPACE /
 *   xmp-property LEVEL PREFIX:NAME VALUE       the custom metadata tree, from level 0 for the
 *                            resources of the document's CPdfCustomMetadata
 *   attachment TYPE BYTES NAME, then attachment-data HEX   each attachment and its content
 *   signature PAGE L T R B   each digital signature of the document metadata
 *   %%EOF                    (PDF) or "end" (the other formats)
 *
 * Before each page the progress callback is told the page's index, then asked for its abort flag:
 * an abort stops the save with IDRS_ERROR_ABORTED. With PDF document separation (to a path or an
 * IStreamFactory; a single Stream always gets one document), a new document starts before a page
 * when the current one has pages and either its size with the page (header and pages) would pass
 * MaxDocumentSize (when not 0) or the IDocumentSeparationCallback, asked before every page, says so.
 * Document k (from 0) of a save to a path goes to the path itself for k = 0, else to the path with
 * "_<k+1>" before its extension; each document of a save to a factory gets its own stream.
 */
#define _GNU_SOURCE
#include "idrs.h"
#include "imageio.h"
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* Values of the C# enums that the writer interprets */
enum { OF_PDF = 0, OF_TEXT, OF_RTF, OF_DOCX, OF_XLSX, OF_XML, OF_ODT, OF_PPTX, OF_EPUB, OF_HTML };
enum { PARA_TITLE = 1, PARA_HEADING = 2 };   /* ParagraphType */

/* Names of the C# enums' values, as they are written */
static const char *const FORMAT_NAMES[] = {"PDF", "TEXT", "RTF", "DOCX", "XLSX", "XML", "ODT", "PPTX", "EPUB", "HTML"};
static const char *const PDF_VERSIONS[] = {"1.4", "1.5", "1.6", "1.7", "1.4", "1.7", "1.7"};
static const char *const PDFA_LEVELS[] = {NULL, NULL, NULL, NULL, "1b", "2b", "3b"};
static const char *const PAGE_DISPLAYS[] = {"SinglePage", "OneColumn", "TwoColumnLeft", "TwoColumnRight"};
static const char *const PAGE_LAYOUTS[] = {"RetainLayout", "RetainFormatting", "Flowing"};
static const char *const PAGE_SIZES[] = {"A3", "A4", "A5", "Letter", "Legal"};
static const char *const ORIENTATIONS[] = {"Portrait", "Landscape"};
static const char *const QUALITIES[] = {"MinimalSize", "VerySmallSize", "SmallSize", "FavorSizeOverQuality", "Medium",
                                        "FavorQualityOverSize", "HighQuality", "VeryHighQuality", "MaximalQuality"};
static const char *const SPREADSHEETS[] = {"OneSheetPerPage", "OneSheetPerTable", "SingleSheet"};
static const char *const SLIDE_SIZES[] = {"Standard", "Widescreen"};
static const char *const ENCODINGS[] = {"Utf8", "Utf16"};
static const char *const SCHEMAS[] = {"Idrs", "Alto"};
static const char *const ALGORITHMS[] = {"None", "Auto", "Rc4", "Aes128"};
static const char *const PRINT_PERMISSIONS[] = {"None", "LowResolution", "HighResolution"};
static const char *const EDIT_PERMISSIONS[] = {"None", "OrganizePages", "FillAndSign", "FillAndSignAndComment", "AllViewerOptions"};
static const char *const IMAGE_FORMATS[] = {"Bmp", "Tiff", "Png", "Jpeg", "Jpeg2000", "Pdf", "Pnm", "Gif"};
static const char *const ATTACHMENT_TYPES[] = {"Text", "Pdf", "Xml", "Html", "Rtf", "Doc", "Dot", "Docx", "Dotx", "Xls", "Xlt", "Xla", "Xlsx",
                                               "Xltx", "Csv", "Ppt", "Pptx", "Pot", "Potx", "Pps", "Ppa", "Jpeg", "Png", "Tiff", "Gif", "AppSpecific"};
static const char *const INFO_KEYS[] = {"Title", "Author", "Subject", "Keywords", "Creator", "Producer", "CreationTime",
                                        "Description", "Category", "Comment", "Company", "Manager"};

#define NAME(TABLE, V) ((V) >= 0 && (size_t)(V) < sizeof TABLE / sizeof TABLE[0] ? TABLE[V] : "Unknown")

/* ---- Callback objects: their data holds the managed function pointers, cleared on Destroy ---- */
typedef struct { void *fn[2]; } callbacks;

static void *callbacks_new(const char *cls, void *fn0, void *fn1)
{
    idrs_obj *o = obj_new(cls);
    callbacks *c = calloc(1, sizeof *c);
    c->fn[0] = fn0;
    c->fn[1] = fn1;
    o->data = c;
    o->free_data = obj_free_data;
    return handle_take(o);
}

static void callbacks_destroy(void *h)
{
    idrs_obj *o = O(h);
    if (o && o->data)
        memset(o->data, 0, sizeof(callbacks));
    handle_destroy(h);
}

/* The function i of a callback object of class cls, or NULL */
static void *callback_fn(void *h, const char *cls, int i, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    if (o && !obj_is(o, cls))
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
    return obj_is(o, cls) && o->data ? ((callbacks *)o->data)->fn[i] : NULL;
}

typedef void (*PtrBeginPageProcessFn)(uint32_t page);
typedef int32_t (*PtrGetAbortFlagFn)(void);
typedef int32_t (*PtrGetFontDataFn)(void *ps, void *family, int32_t bold, int32_t italic, void *stream);
typedef void *(*PtrCreateStreamFn)(void);
typedef void (*PtrCloseStreamFn)(void *stream);
typedef int32_t (*PtrSeparateDocumentFn)(uint64_t without, uint64_t with, uint32_t pages);

EXPORT void *IProgressDocumentWriting_Create(PtrBeginPageProcessFn begin, PtrGetAbortFlagFn abort, idrs_exception *e)
{
    return callbacks_new("IProgressDocumentWriting", (void *)begin, (void *)abort);
}
EXPORT void IProgressDocumentWriting_Destroy(void *h, idrs_exception *e) { callbacks_destroy(h); }
EXPORT void IProgressDocumentWriting_BeginPageProcess(void *h, uint32_t page, idrs_exception *e)
{
    PtrBeginPageProcessFn fn = callback_fn(h, "IProgressDocumentWriting", 0, e, "IProgressDocumentWriting_BeginPageProcess");
    if (fn)
        fn(page);
}
EXPORT int32_t IProgressDocumentWriting_GetAbortFlag(void *h, idrs_exception *e)
{
    PtrGetAbortFlagFn fn = callback_fn(h, "IProgressDocumentWriting", 1, e, "IProgressDocumentWriting_GetAbortFlag");
    return fn ? fn() : 0;
}

EXPORT void *IFontDataProviderCallback_Create(PtrGetFontDataFn fn, idrs_exception *e)
{
    return callbacks_new("IFontDataProviderCallback", (void *)fn, NULL);
}
EXPORT void IFontDataProviderCallback_Destroy(void *h, idrs_exception *e) { callbacks_destroy(h); }
EXPORT int32_t IFontDataProviderCallback_GetFontData(void *h, void *ps, void *family, int32_t bold, int32_t italic, void *stream, idrs_exception *e)
{
    PtrGetFontDataFn fn = callback_fn(h, "IFontDataProviderCallback", 0, e, "IFontDataProviderCallback_GetFontData");
    return fn ? fn(ps, family, bold, italic, stream) : 0;
}

EXPORT void *IStreamFactory_Create(PtrCreateStreamFn create, PtrCloseStreamFn close, idrs_exception *e)
{
    return callbacks_new("IStreamFactory", (void *)create, (void *)close);
}
EXPORT void IStreamFactory_Destroy(void *h, idrs_exception *e) { callbacks_destroy(h); }
EXPORT void *IStreamFactory_CreateStream(void *h, idrs_exception *e)
{
    PtrCreateStreamFn fn = callback_fn(h, "IStreamFactory", 0, e, "IStreamFactory_CreateStream");
    void *s = fn ? fn() : NULL;
    if (!s && !FAILED(e))
        idrs_fail(e, IDRS_ERROR_FILE_OPEN, "IStreamFactory_CreateStream");
    return s;
}
EXPORT void IStreamFactory_CloseStream(void *h, void *stream, idrs_exception *e)
{
    PtrCloseStreamFn fn = callback_fn(h, "IStreamFactory", 1, e, "IStreamFactory_CloseStream");
    if (fn)
        fn(stream);
}

EXPORT void *IDocumentSeparationCallback_Create(PtrSeparateDocumentFn fn, idrs_exception *e)
{
    return callbacks_new("IDocumentSeparationCallback", (void *)fn, NULL);
}
EXPORT void IDocumentSeparationCallback_Destroy(void *h, idrs_exception *e) { callbacks_destroy(h); }
EXPORT int32_t IDocumentSeparationCallback_SeparateDocument(void *h, uint64_t without, uint64_t with, uint32_t pages, idrs_exception *e)
{
    PtrSeparateDocumentFn fn = callback_fn(h, "IDocumentSeparationCallback", 0, e, "IDocumentSeparationCallback_SeparateDocument");
    return fn ? fn(without, with, pages) : 0;
}

/* ---- Plain property objects ----------------------------------------------------------- */
LIFECYCLE(CDocumentSeparationOptions)
PROP_INT(CDocumentSeparationOptions, MaxDocumentSize, uint64_t, 0)
PROP_OBJ(CDocumentSeparationOptions, DocumentSeparationCallback)

EXPORT void *CDocumentWriter_Create(void *idrs, idrs_exception *e)
{
    if (!need(idrs, e, "CDocumentWriter_Create"))
        return NULL;
    idrs_obj *o = obj_new("CDocumentWriter");
    set_obj(o, "IDRS", O(idrs));
    return handle_take(o);
}
EXPORT void *CDocumentWriter_Create2(void *idrs, void *plugin, idrs_exception *e)
{
    void *h = CDocumentWriter_Create(idrs, e);
    if (h)
        set_obj(O(h), "ImagePlugin", O(plugin));
    return h;
}
EXPORT void CDocumentWriter_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_OBJ(CDocumentWriter, OutputParams)
PROP_OBJ(CDocumentWriter, FontDataProvider)
PROP_OBJ(CDocumentWriter, OutputProgressCallback)
PROP_INT(CDocumentWriter, DocumentMaxMemoryConsumption, uint64_t, 0)

/* ---- A growing text buffer -------------------------------------------------------------- */
typedef struct { char *b; size_t n, cap; } buf;

static void bput(buf *o, const char *s, size_t n)
{
    if (o->n + n + 1 > o->cap)
    {
        o->cap = (o->n + n + 1) * 2;
        o->b = realloc(o->b, o->cap);
    }
    memcpy(o->b + o->n, s, n);
    o->n += n;
    o->b[o->n] = 0;
}

static void __attribute__((format(printf, 2, 3))) bprintf(buf *o, const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    char *s = NULL;
    int n = vasprintf(&s, fmt, ap);
    va_end(ap);
    if (n > 0)
        bput(o, s, (size_t)n);
    free(s);
}

/* Appends a text field: line breaks become spaces */
static void btext(buf *o, const char *s)
{
    for (; *s; s++)
        bput(o, *s == '\n' || *s == '\r' ? " " : s, 1);
}

/* ---- Reading page contents --------------------------------------------------------------- */
static int rect_empty(IDRS_RECT r) { return r.iLeft == 0 && r.iTop == 0 && r.iRight == 0 && r.iBottom == 0; }

static IDRS_RECT rect_union(IDRS_RECT a, IDRS_RECT b)
{
    if (rect_empty(a))
        return b;
    if (rect_empty(b))
        return a;
    IDRS_RECT r = {a.iLeft < b.iLeft ? a.iLeft : b.iLeft, a.iTop < b.iTop ? a.iTop : b.iTop,
                   a.iRight > b.iRight ? a.iRight : b.iRight, a.iBottom > b.iBottom ? a.iBottom : b.iBottom};
    return r;
}

/* The bounding box of an object's "BoundingPolygon", else the union of its children's */
static IDRS_RECT box_of(idrs_obj *o, const char *children)
{
    IDRS_RECT r = {0, 0, 0, 0};
    idrs_obj *poly = prop_obj(o, "BoundingPolygon");
    if (poly)
    {
        r = polygon_box(poly);
        if (!rect_empty(r))
            return r;
    }
    idrs_obj *a = children ? prop_obj(o, children) : NULL;
    for (uint32_t i = 0; i < arr_count(a); i++)
    {
        idrs_obj *c = arr_obj_at(a, i);
        r = rect_union(r, box_of(c, obj_is(c, "CPageWord") ? "TextElements" : obj_is(c, "CPageTextLine") ? "Words" : NULL));
    }
    return r;
}

/* The text of a line: its words separated by one space, each the values of its text elements */
static void line_text(idrs_obj *line, buf *o, void (*on_element)(void *, idrs_obj *), void *ctx)
{
    idrs_obj *words = prop_obj(line, "Words");
    for (uint32_t i = 0; i < arr_count(words); i++)
    {
        if (i > 0)
            bput(o, " ", 1);
        idrs_obj *elements = prop_obj(arr_obj_at(words, i), "TextElements");
        for (uint32_t k = 0; k < arr_count(elements); k++)
        {
            btext(o, prop_str(arr_obj_at(elements, k), "TextValue"));
            if (on_element)
                on_element(ctx, arr_obj_at(elements, k));
        }
    }
}

/* Calls fn for each text line of a page content in reading order, with its paragraph (or NULL) */
typedef void (*line_fn)(void *ctx, idrs_obj *line, idrs_obj *paragraph, int32_t type);

static void walk_zone(idrs_obj *zone, line_fn fn, void *ctx)
{
    idrs_obj *groups = prop_obj(zone, "ParagraphsGroups");
    for (uint32_t g = 0; g < arr_count(groups); g++)
    {
        idrs_obj *group = arr_obj_at(groups, g), *paragraphs = prop_obj(group, "Paragraphs");
        for (uint32_t p = 0; p < arr_count(paragraphs); p++)
        {
            idrs_obj *para = arr_obj_at(paragraphs, p), *lines = prop_obj(para, "TextLines");
            int32_t type = (int32_t)prop_int(para, "ParagraphType", prop_int(group, "ParagraphType", 0));
            for (uint32_t l = 0; l < arr_count(lines); l++)
                fn(ctx, arr_obj_at(lines, l), para, type);
        }
    }
    idrs_obj *cells = prop_obj(zone, "Cells");
    for (uint32_t c = 0; c < arr_count(cells); c++)
    {
        idrs_obj *lines = prop_obj(arr_obj_at(cells, c), "TextLines");
        for (uint32_t l = 0; l < arr_count(lines); l++)
            fn(ctx, arr_obj_at(lines, l), NULL, 0);
    }
}

static void walk_zones(idrs_obj *zones, idrs_obj *seen, line_fn fn, void *ctx)
{
    for (uint32_t z = 0; z < arr_count(zones); z++)
    {
        idrs_obj *zone = arr_obj_at(zones, z);
        int dup = 0;
        for (uint32_t s = 0; s < arr_count(seen) && !dup; s++)
            dup = arr_obj_at(seen, s) == zone;
        if (dup)
            continue;
        arr_add_obj(seen, zone);
        walk_zone(zone, fn, ctx);
    }
}

static void walk_lines(idrs_obj *content, line_fn fn, void *ctx)
{
    idrs_obj *seen = array_new(ARR_OBJ), *sections = prop_obj(content, "Sections");
    for (uint32_t s = 0; s < arr_count(sections); s++)
    {
        idrs_obj *section = arr_obj_at(sections, s), *columns = prop_obj(section, "Columns");
        for (uint32_t c = 0; c < arr_count(columns); c++)
            walk_zones(prop_obj(arr_obj_at(columns, c), "Zones"), seen, fn, ctx);
        walk_zones(prop_obj(section, "Zones"), seen, fn, ctx);
    }
    obj_release(seen);
}

/* ---- Generated bookmarks: one for the page, with a child for each title or heading paragraph */
typedef struct { idrs_obj *children, *last; uint32_t page; } bookmark_walk;

static idrs_obj *bookmark_new(const char *title, uint32_t page, IDRS_RECT dest)
{
    idrs_obj *b = obj_new("CPageBookmark");
    set_str(b, "Title", title);
    set_int(b, "DestinationPage", page);
    set_rect(b, "Destination", dest);
    return b;
}

static void bookmark_line(void *ctx, idrs_obj *line, idrs_obj *para, int32_t type)
{
    bookmark_walk *w = ctx;
    if (!para || (type != PARA_TITLE && type != PARA_HEADING) || para == w->last)
        return;
    w->last = para;
    buf t = {0};
    idrs_obj *lines = prop_obj(para, "TextLines");
    for (uint32_t l = 0; l < arr_count(lines); l++)
    {
        if (l > 0)
            bput(&t, " ", 1);
        line_text(arr_obj_at(lines, l), &t, NULL, NULL);
    }
    idrs_obj *b = bookmark_new(t.b ? t.b : "", w->page, box_of(para, "TextLines"));
    arr_add_obj(w->children, b);
    obj_release(b);
    free(t.b);
}

static idrs_obj *generate_bookmarks(idrs_obj *content, const char *title, uint32_t page)
{
    IDRS_RECT all = {0, 0, (int32_t)prop_int(content, "PageWidth", 0), (int32_t)prop_int(content, "PageHeight", 0)};
    idrs_obj *arr = array_new(ARR_OBJ), *top = bookmark_new(title, page, all);
    bookmark_walk w = {prop_array(top, "Children", ARR_OBJ), NULL, page};
    walk_lines(content, bookmark_line, &w);
    arr_add_obj(arr, top);
    obj_release(top);
    return arr;
}

EXPORT void *CBookmarksOptions_GenerateBookmarks(void *content, void *title, uint32_t page, idrs_exception *e)
{
    idrs_obj *c = need(content, e, "CBookmarksOptions_GenerateBookmarks");
    return c ? handle_take(generate_bookmarks(c, str_c(title), page)) : NULL;
}

/* ---- Saving ---------------------------------------------------------------------------- */
typedef struct
{
    char *ps, *family;
    int32_t bold, italic;
    uint32_t bytes;
    int used;                 /* by the document being written */
} font;

enum { TO_PATH, TO_STREAM, TO_FACTORY };

typedef struct
{
    idrs_obj *params, *doc, *progress, *fonts_cb;
    idrs_obj **pages;
    uint32_t npages;
    int fmt, to;
    const char *path;
    void *target;             /* the IByteStream or IStreamFactory handle */
    font *fonts;
    uint32_t nfonts;
    uint32_t *page_fonts, npage_fonts;  /* the fonts of the page being rendered */
    buf *out;                 /* where lines go while a page is rendered */
    idrs_exception *e;
} save_ctx;

/* The font data given by IFontDataProviderCallback goes to a native stream; its size is counted. */
static __thread uint64_t g_font_bytes;
static uint32_t font_read(void *mem, uint32_t n) { return 0; }
static uint32_t font_write(void *mem, uint32_t n) { g_font_bytes += n; return n; }
static uint64_t font_seek(int64_t off, int32_t pos) { return g_font_bytes; }
static int32_t yes(void) { return 1; }
static int32_t no(void) { return 0; }

static uint32_t font_data(save_ctx *c, const char *ps, const char *family, int32_t bold, int32_t italic)
{
    if (!c->fonts_cb)
        return 0;
    void *stream = IByteStream_Create(font_read, font_write, font_seek, yes, yes, no, c->e);
    if (!stream)
        return 0;
    g_font_bytes = 0;
    void *cb = handle_new(c->fonts_cb);
    idrs_string *p = str_new(ps), *f = str_new(family);
    int32_t ok = IFontDataProviderCallback_GetFontData(cb, p, f, bold, italic, stream, c->e);
    handle_destroy(cb);
    free(p->buf), free(p), free(f->buf), free(f);
    IByteStream_Destroy(stream, c->e);
    return ok ? (uint32_t)g_font_bytes : 0;
}

/* Notes the font of a text element; a font seen for the first time in this save is asked for */
static void element_font(void *ctx, idrs_obj *element)
{
    save_ctx *c = ctx;
    idrs_obj *pf = prop_obj(prop_obj(prop_obj(element, "Style"), "FontStyle"), "PageFont");
    if (!pf)
        return;
    const char *ps = prop_str(pf, "FontPostscriptName"), *family = prop_str(pf, "FontFamilyName");
    int32_t bold = (int32_t)prop_int(pf, "Bold", 0), italic = (int32_t)prop_int(pf, "Italic", 0);
    uint32_t i = 0;
    while (i < c->nfonts && !(strcmp(c->fonts[i].ps, ps) == 0 && strcmp(c->fonts[i].family, family) == 0 &&
                              c->fonts[i].bold == bold && c->fonts[i].italic == italic))
        i++;
    if (i == c->nfonts)
    {
        c->fonts = realloc(c->fonts, (c->nfonts + 1) * sizeof *c->fonts);
        font f = {strdup(ps), strdup(family), bold, italic, 0, 0};
        c->fonts[c->nfonts++] = f;
        c->fonts[i].bytes = font_data(c, ps, family, bold, italic);
    }
    c->page_fonts = realloc(c->page_fonts, (c->npage_fonts + 1) * sizeof *c->page_fonts);
    c->page_fonts[c->npage_fonts++] = i;
}

static void render_line(void *ctx, idrs_obj *line, idrs_obj *para, int32_t type)
{
    save_ctx *c = ctx;
    IDRS_RECT r = box_of(line, "Words");
    bprintf(c->out, "line %d %d %d %d ", r.iLeft, r.iTop, r.iRight, r.iBottom);
    line_text(line, c->out, element_font, c);
    bput(c->out, "\n", 1);
}

/* A page's size and resolution: its images', else its content's */
static void page_size(idrs_obj *page, idrs_obj *content, uint32_t *w, uint32_t *h, uint32_t *dpi)
{
    idrs_exception x = {0, NULL};
    void *t = handle_new(page);
    *w = CPage_GetWidth(t, &x);
    *h = CPage_GetHeight(t, &x);
    *dpi = CPage_GetResolution(t, &x);
    handle_destroy(t);
    free(x.SourceFile);
    if (*w == 0 || *h == 0)
    {
        *w = (uint32_t)prop_int(content, "PageWidth", 0);
        *h = (uint32_t)prop_int(content, "PageHeight", 0);
        *dpi = (uint32_t)prop_int(content, "PageResolution", 0);
    }
}

static void render_page(save_ctx *c, idrs_obj *page, buf *o)
{
    idrs_obj *content = prop_obj(page, "PageContent");
    uint32_t w, h, dpi;
    page_size(page, content, &w, &h, &dpi);
    bprintf(o, "page %u %u %u\n", w, h, dpi);
    c->out = o;
    c->npage_fonts = 0;
    walk_lines(content, render_line, c);
    idrs_obj *fields = prop_obj(prop_obj(prop_obj(content, "Metadata"), "InteractiveForm"), "FormFields");
    for (uint32_t i = 0; c->fmt == OF_PDF && i < arr_count(fields); i++)
    {
        idrs_obj *f = arr_obj_at(fields, i);
        IDRS_RECT r = prop_rect(f, "BoundingBox");
        bprintf(o, "field %d %d %d %d %d ", (int)prop_int(f, "FormFieldType", 0), r.iLeft, r.iTop, r.iRight, r.iBottom);
        btext(o, prop_str(f, "Name"));
        bput(o, "\n", 1);
    }
    bput(o, "endpage\n", 8);
}

/* The first line and the lines of the options that shape the format */
static void write_header(save_ctx *c, buf *o)
{
    idrs_obj *p = c->params;
    int64_t v;
    if (c->fmt == OF_PDF)
    {
        v = prop_int(p, "PdfVersion", 0);
        bprintf(o, "%%PDF-%s\n", NAME(PDF_VERSIONS, v));
        if (v >= 0 && v < 7 && PDFA_LEVELS[v])
            bprintf(o, "pdfa %s\n", PDFA_LEVELS[v]);
        bprintf(o, "page-display %s\n", NAME(PAGE_DISPLAYS, prop_int(p, "PageDisplay", 0)));
        if (prop_int(p, "EmbedFonts", 0))
            bprintf(o, "embed-fonts 1\n");
        if (prop_int(p, "UseOriginalRotation", 0))
            bprintf(o, "original-rotation 1\n");
        return;
    }
    bprintf(o, "%s\n", NAME(FORMAT_NAMES, c->fmt));
    if (has_prop(p, "PageLayout"))
        bprintf(o, "layout %s\n", NAME(PAGE_LAYOUTS, prop_int(p, "PageLayout", 0)));
    if (has_prop(p, "SpreadsheetLayout"))
        bprintf(o, "spreadsheet %s\n", NAME(SPREADSHEETS, prop_int(p, "SpreadsheetLayout", 0)));
    if (has_prop(p, "SlideSize"))
        bprintf(o, "slide-size %s\n", NAME(SLIDE_SIZES, prop_int(p, "SlideSize", 0)));
    if (has_prop(p, "CharacterEncoding"))
        bprintf(o, "encoding %s\n", NAME(ENCODINGS, prop_int(p, "CharacterEncoding", 0)));
    if (has_prop(p, "XmlSchema"))
        bprintf(o, "schema %s\n", NAME(SCHEMAS, prop_int(p, "XmlSchema", 0)));
    v = prop_int(prop_obj(p, "PageSizeOptions"), "PageSizes", 0);
    if (v)
    {
        bprintf(o, "page-sizes");
        for (int bit = 0; bit < 10; bit++)
            if ((v >> bit) & 1)
                bprintf(o, " %s-%s", PAGE_SIZES[bit / 2], ORIENTATIONS[bit % 2]);
        bput(o, "\n", 1);
    }
    idrs_obj *jpeg = prop_obj(p, "JpegCompressionOptions");
    if (jpeg)
        bprintf(o, "jpeg-quality %s\n", NAME(QUALITIES, prop_int(jpeg, "CompressionQuality", 0)));
}

static void write_bookmarks(buf *o, idrs_obj *bookmarks, int level, uint32_t first, uint32_t count)
{
    for (uint32_t i = 0; i < arr_count(bookmarks); i++)
    {
        idrs_obj *b = arr_obj_at(bookmarks, i);
        uint32_t page = (uint32_t)prop_int(b, "DestinationPage", 0);
        if (page < first || page >= first + count)
            continue;
        bprintf(o, "bookmark %d %u ", level, page - first);
        btext(o, prop_str(b, "Title"));
        bput(o, "\n", 1);
        write_bookmarks(o, prop_obj(b, "Children"), level + 1, first, count);
    }
}

/* A word field: "-" when empty */
static const char *word(const char *s) { return *s ? s : "-"; }

/* A custom metadata resource and its items; the document's own container only holds the others.
   A property without a namespace of its own takes the prefix of the list that holds it. */
static void write_xmp(buf *o, idrs_obj *res, int level, const char *outer)
{
    const char *prefix = has_prop(res, "NamespacePrefix") ? prop_str(res, "NamespacePrefix") : outer;
    const char *ns = prop_str(res, "NamespaceName");
    idrs_obj *items;
    if (obj_is(res, "CPdfCustomMetadataProperty"))
    {
        bprintf(o, "xmp-property %d %s:%s ", level, word(prefix), word(prop_str(res, "PropertyName")));
        btext(o, prop_str(res, "PropertyValue"));
        bput(o, "\n", 1);
        return;
    }
    if (obj_is(res, "CPdfCustomMetadataPropertyList"))
    {
        bprintf(o, "xmp-list %d %s %s\n", level++, word(prefix), word(ns));
        items = prop_obj(res, "Properties");
    }
    else
    {
        if (!obj_is(res, "CPdfCustomMetadata"))
        {
            bprintf(o, "xmp-container %d %s %s ", level++, word(prefix), word(ns));
            btext(o, prop_str(res, "ContainerName"));
            bput(o, "\n", 1);
        }
        items = prop_obj(res, "Resources");
    }
    for (uint32_t i = 0; i < arr_count(items); i++)
        write_xmp(o, arr_obj_at(items, i), level, prefix);
}

/* Appends an attachment's lines; its content is the copied one, else its file's */
static void write_attachment(buf *o, idrs_obj *a, idrs_exception *e)
{
    uint32_t n;
    const uint8_t *b = prop_bytes(a, "Content", &n);
    uint8_t *fb = NULL;
    size_t fn = 0;
    if (!has_prop(a, "Content"))
    {
        FILE *f = fopen(prop_str(a, "FilePath"), "rb");
        if (!f)
        {
            idrs_fail(e, IDRS_ERROR_FILE_OPEN, "CDocumentWriter_Save");
            return;
        }
        fb = file_read_all(f, &fn);
        fclose(f);
        b = fb;
        n = (uint32_t)fn;
    }
    bprintf(o, "attachment %s %u ", NAME(ATTACHMENT_TYPES, prop_int(a, "AttachmentType", 0)), n);
    btext(o, prop_str(a, "AttachFileName"));
    bput(o, "\nattachment-data ", 17);
    for (uint32_t i = 0; i < n; i++)
        bprintf(o, "%02x", b[i]);
    bput(o, "\n", 1);
    free(fb);
}

/* The lines after the pages: fonts, document information and the PDF options */
static void write_trailer(save_ctx *c, buf *o, uint32_t first, uint32_t count)
{
    idrs_obj *p = c->params, *meta = prop_obj(c->doc, "Metadata"), *info = prop_obj(meta, "MetadataInfo");
    for (uint32_t i = 0; i < c->nfonts; i++)
        if (c->fonts[i].used)
        {
            bprintf(o, "font %d %d %u %s ", c->fonts[i].bold, c->fonts[i].italic, c->fonts[i].bytes, word(c->fonts[i].ps));
            btext(o, c->fonts[i].family);
            bput(o, "\n", 1);
        }
    for (size_t i = 0; info && i < sizeof INFO_KEYS / sizeof INFO_KEYS[0]; i++)
        if (*prop_str(info, INFO_KEYS[i]))
        {
            bprintf(o, "info %s ", INFO_KEYS[i]);
            btext(o, prop_str(info, INFO_KEYS[i]));
            bput(o, "\n", 1);
        }
    if (c->fmt != OF_PDF)
    {
        bput(o, "end\n", 4);
        return;
    }
    idrs_obj *enc = prop_obj(p, "EncryptionOptions");
    if (enc && prop_int(enc, "EncryptionLevel", 0) != 0)
    {
        bprintf(o, "encryption %s print=%s edit=%s copy=%d text-access=%d\n", NAME(ALGORITHMS, prop_int(enc, "EncryptionLevel", 0)),
                NAME(PRINT_PERMISSIONS, prop_int(enc, "PrintPermission", 0)), NAME(EDIT_PERMISSIONS, prop_int(enc, "EditPermission", 0)),
                (int)prop_int(enc, "EnableContentCopy", 0), (int)prop_int(enc, "EnableTextAccess", 0));
        if (*prop_str(enc, "UserPassword"))
            bprintf(o, "password %s\n", prop_str(enc, "UserPassword"));
        if (*prop_str(enc, "OwnerPassword"))
            bprintf(o, "owner-password %s\n", prop_str(enc, "OwnerPassword"));
    }
    idrs_obj *comp = prop_obj(p, "PdfCompressionOptions");
    if (comp)
        bprintf(o, "compression color=%s bitonal=%s quality=%s\n", NAME(IMAGE_FORMATS, prop_int(comp, "ColorFormat", 0)),
                NAME(IMAGE_FORMATS, prop_int(comp, "BitonalFormat", 0)), NAME(QUALITIES, prop_int(comp, "CompressionQuality", 0)));
    write_bookmarks(o, prop_obj(meta, "Bookmarks"), 0, first, count);
    if (prop_int(prop_obj(p, "BookmarksOptions"), "BookmarksMode", 0))
        for (uint32_t i = 0; i < count; i++)
        {
            char title[32];
            snprintf(title, sizeof title, "Page %u", i + 1);
            idrs_obj *b = generate_bookmarks(prop_obj(c->pages[first + i], "PageContent"), title, i);
            write_bookmarks(o, b, 0, 0, count);
            obj_release(b);
        }
    if (prop_obj(p, "PdfCustomMetadata"))
        write_xmp(o, prop_obj(p, "PdfCustomMetadata"), 0, "");
    idrs_obj *attachments = prop_obj(meta, "Attachments");
    for (uint32_t i = 0; i < arr_count(attachments); i++)
        write_attachment(o, arr_obj_at(attachments, i), c->e);
    idrs_obj *signatures = prop_obj(meta, "DigitalSignatures");
    for (uint32_t i = 0; i < arr_count(signatures); i++)
    {
        idrs_obj *s = arr_obj_at(signatures, i);
        IDRS_RECT r = prop_rect(prop_obj(s, "SignatureContent"), "SignatureArea");
        bprintf(o, "signature %u %d %d %d %d\n", (uint32_t)prop_int(s, "PageIndex", 0), r.iLeft, r.iTop, r.iRight, r.iBottom);
    }
    bput(o, "%%EOF\n", 6);
}

static void write_all(void *stream, const char *b, size_t n, idrs_exception *e)
{
    while (n > 0 && !FAILED(e))
    {
        uint32_t k = n > 0x40000000 ? 0x40000000 : (uint32_t)n;
        uint32_t w = IByteStream_Write(stream, (void *)b, k, e);
        if (w == 0 && !FAILED(e))
            idrs_fail(e, IDRS_ERROR_FILE_OPEN, "CDocumentWriter_Save");
        b += w;
        n -= w;
    }
}

/* Writes document `index`: header, pages [first, first + count) already rendered in body, trailer */
static void finish_document(save_ctx *c, uint32_t index, buf *body, uint32_t first, uint32_t count)
{
    buf o = {0};
    write_header(c, &o);
    bprintf(&o, "pages %u\n", count);
    if (body->n)
        bput(&o, body->b, body->n);
    write_trailer(c, &o, first, count);
    if (FAILED(c->e))
    {
        free(o.b);
        return;
    }
    if (c->to == TO_PATH)
    {
        char *path;
        const char *dot = strrchr(c->path, '.'), *slash = strrchr(c->path, '/');
        if (index == 0)
            path = strdup(c->path);
        else if (dot && (!slash || dot > slash))
            asprintf(&path, "%.*s_%u%s", (int)(dot - c->path), c->path, index + 1, dot);
        else
            asprintf(&path, "%s_%u", c->path, index + 1);
        FILE *f = fopen(path, "wb");
        if (!f || fwrite(o.b, 1, o.n, f) != o.n)
            idrs_fail(c->e, IDRS_ERROR_FILE_OPEN, "CDocumentWriter_Save");
        if (f)
            fclose(f);
        free(path);
    }
    else if (c->to == TO_STREAM)
        write_all(c->target, o.b, o.n, c->e);
    else
    {
        void *s = IStreamFactory_CreateStream(c->target, c->e);
        if (s)
        {
            write_all(s, o.b, o.n, c->e);
            IStreamFactory_CloseStream(c->target, s, c->e);
        }
    }
    free(o.b);
}

static uint32_t save(void *wh, int to, void *target, idrs_obj **pages, uint32_t npages, idrs_obj *doc, idrs_exception *e)
{
    idrs_obj *w = need(wh, e, "CDocumentWriter_Save");
    if (!w || FAILED(e))
        return e->ErrorCode ? e->ErrorCode : IDRS_ERROR_NULL_OBJECT;
    save_ctx c = {prop_obj(w, "OutputParams"), doc, prop_obj(w, "OutputProgressCallback"), prop_obj(w, "FontDataProvider"), pages, npages};
    c.to = to;
    c.e = e;
    if (to == TO_PATH)
        c.path = str_c(target);
    else
        c.target = target;
    if (!c.params)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CDocumentWriter_Save: no output parameters");
        return e->ErrorCode;
    }
    if (!target)
    {
        idrs_fail(e, IDRS_ERROR_NULL_OBJECT, "CDocumentWriter_Save");
        return e->ErrorCode;
    }
    c.fmt = (int)prop_int(c.params, "OutputFormat", 0);
    idrs_obj *sep = c.fmt == OF_PDF && to != TO_STREAM ? prop_obj(c.params, "DocumentSeparationOptions") : NULL;
    uint64_t max = (uint64_t)prop_int(sep, "MaxDocumentSize", 0);
    idrs_obj *sep_cb = prop_obj(sep, "DocumentSeparationCallback");
    buf header = {0}, body = {0}, page = {0};
    write_header(&c, &header);
    uint32_t doc_index = 0, first = 0;
    for (uint32_t i = 0; i < npages && !FAILED(e); i++)
    {
        if (c.progress)
        {
            void *ph = handle_new(c.progress);
            IProgressDocumentWriting_BeginPageProcess(ph, i, e);
            int32_t abort = !FAILED(e) && IProgressDocumentWriting_GetAbortFlag(ph, e);
            handle_destroy(ph);
            if (abort)
                idrs_fail(e, IDRS_ERROR_ABORTED, "CDocumentWriter_Save: aborted");
            if (FAILED(e))
                break;
        }
        page.n = 0;
        render_page(&c, pages[i], &page);
        if (sep)
        {
            uint64_t without = header.n + body.n, with = without + page.n;
            int split = i > first && max > 0 && with > max;
            if (sep_cb)
            {
                void *sh = handle_new(sep_cb);
                split |= IDocumentSeparationCallback_SeparateDocument(sh, without, with, i - first, e) && i > first;
                handle_destroy(sh);
            }
            if (split && !FAILED(e))
            {
                finish_document(&c, doc_index++, &body, first, i - first);
                body.n = 0;
                first = i;
                for (uint32_t f = 0; f < c.nfonts; f++)
                    c.fonts[f].used = 0;
            }
        }
        for (uint32_t f = 0; f < c.npage_fonts; f++)
            c.fonts[c.page_fonts[f]].used = 1;
        if (page.n)
            bput(&body, page.b, page.n);
    }
    if (!FAILED(e))
        finish_document(&c, doc_index, &body, first, npages - first);
    for (uint32_t f = 0; f < c.nfonts; f++)
        free(c.fonts[f].ps), free(c.fonts[f].family);
    free(c.fonts);
    free(c.page_fonts);
    free(header.b), free(body.b), free(page.b);
    return e->ErrorCode;
}

/* The pages of a page array */
static uint32_t save_array(void *wh, int to, void *target, void *arr, idrs_exception *e)
{
    idrs_obj *a = need(arr, e, "CDocumentWriter_Save");
    uint32_t n = arr_count(a);
    idrs_obj **pages = calloc(n ? n : 1, sizeof *pages);
    for (uint32_t i = 0; i < n; i++)
        pages[i] = arr_obj_at(a, i);
    uint32_t r = a ? save(wh, to, target, pages, n, NULL, e) : e->ErrorCode;
    free(pages);
    return r;
}

/* The pages of a buffer of page handles */
static uint32_t save_buffer(void *wh, int to, void *target, void **buffer, uint32_t n, idrs_exception *e)
{
    idrs_obj **pages = calloc(n ? n : 1, sizeof *pages);
    for (uint32_t i = 0; i < n && !FAILED(e); i++)
        pages[i] = need(buffer ? buffer[i] : NULL, e, "CDocumentWriter_Save");
    uint32_t r = FAILED(e) ? e->ErrorCode : save(wh, to, target, pages, n, NULL, e);
    free(pages);
    return r;
}

/* The pages of a document: those of its default collection, else asked from the caller's
   IPageCollection one after the other until it gives none */
static uint32_t save_document(void *wh, int to, void *target, void *dh, idrs_exception *e)
{
    if (!need(dh, e, "CDocumentWriter_Save"))
        return e->ErrorCode;
    void *ch = CDocument_GetPages(dh, e);
    idrs_obj *coll = O(ch), *pages = array_new(ARR_OBJ);
    int custom = obj_is(coll, "IPageCollection");
    uint32_t count = custom ? UINT32_MAX : arr_count(prop_obj(coll, "Pages"));
    for (uint32_t i = 0; coll && i < count && !FAILED(e); i++)
    {
        void *ph = IPageCollection_GetAt(ch, i, e);
        if (!O(ph))
            break;
        arr_add_obj(pages, O(ph));
        handle_destroy(ph);
    }
    handle_destroy(ch);
    uint32_t n = arr_count(pages);
    idrs_obj **list = calloc(n ? n : 1, sizeof *list);
    for (uint32_t i = 0; i < n; i++)
        list[i] = arr_obj_at(pages, i);
    uint32_t r = FAILED(e) ? e->ErrorCode : save(wh, to, target, list, n, O(dh), e);
    free(list);
    obj_release(pages);
    return r;
}

EXPORT uint32_t CDocumentWriter_Save(void *w, void *path, void *doc, idrs_exception *e) { return save_document(w, TO_PATH, path, doc, e); }
EXPORT uint32_t CDocumentWriter_Save2(void *w, void *stream, void *doc, idrs_exception *e) { return save_document(w, TO_STREAM, stream, doc, e); }
EXPORT uint32_t CDocumentWriter_Save3(void *w, void *path, void *pages, idrs_exception *e) { return save_array(w, TO_PATH, path, pages, e); }
EXPORT uint32_t CDocumentWriter_Save4(void *w, void *stream, void *pages, idrs_exception *e) { return save_array(w, TO_STREAM, stream, pages, e); }
EXPORT uint32_t CDocumentWriter_Save5(void *w, void *path, void **pages, uint32_t n, idrs_exception *e) { return save_buffer(w, TO_PATH, path, pages, n, e); }
EXPORT uint32_t CDocumentWriter_Save6(void *w, void *stream, void **pages, uint32_t n, idrs_exception *e) { return save_buffer(w, TO_STREAM, stream, pages, n, e); }
EXPORT uint32_t CDocumentWriter_Save7(void *w, void *factory, void *doc, idrs_exception *e) { return save_document(w, TO_FACTORY, factory, doc, e); }
EXPORT uint32_t CDocumentWriter_Save8(void *w, void *factory, void *pages, idrs_exception *e) { return save_array(w, TO_FACTORY, factory, pages, e); }
EXPORT uint32_t CDocumentWriter_Save9(void *w, void *factory, void **pages, uint32_t n, idrs_exception *e) { return save_buffer(w, TO_FACTORY, factory, pages, n, e); }
