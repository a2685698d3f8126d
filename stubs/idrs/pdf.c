/*
 * Stand-in for the idrs engine: PDF input and PDF signing. The PDF load options (CImageLoadOptionsPdf_*),
 * the reading of the stand-in's own PDFs for CImageIO (pdf_is, pdf_load: see imageio.h), digital
 * signatures (CDigitalSignature_*, CDigitalCertificate_*, CSignatureContent_*) and their application
 * to a written PDF (CPdfOperation_*, with CPdfUpdateParams_*).
 *
 * A PDF here is what writer.c writes: plain UTF-8 lines under "%PDF-x.y", "page W H DPI" then
 * "line L T R B TEXT" lines up to "endpage" for each page, "password USER" / "owner-password OWNER"
 * when encrypted, and "%%EOF" last. Reading it, page k is a blank image of the written size (scaled
 * to LoadingResolution when set; black and white with BlackAndWhiteDetection, else colour); with
 * LoadPageContent its text lines become its page content (one zone, paragraph and line per line, one
 * word per run of non-spaces, one text element per character, boxes shared out by character).
 * A file written with a user password opens only with OpenPassword equal to it or to the owner password.
 * Applying a signature inserts before the last "%%EOF" the line
 *   signature PAGE L T R B issuer=HEX serial=HEX embed-fonts=0|1
 * (the page, the signature area, the certificate's issuer and serial number data, and the update
 * parameters); its first fields are those of the "signature" lines that writer.c writes.
 */
#define _GNU_SOURCE
#include "idrs.h"
#include "imageio.h"
#include "membuf.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { FMT_PDF = 5 };  /* ImageFormat.Pdf */

/* ---- CImageLoadOptionsPdf ------------------------------------------------------------------------- */
EXPORT void *CImageLoadOptionsPdf_Create(int32_t keep_annotations, idrs_exception *e)
{
    idrs_obj *o = obj_new("CImageLoadOptionsPdf");
    set_int(o, "ImageFormat", FMT_PDF);
    set_int(o, "KeepAnnotations", keep_annotations != 0);
    return handle_take(o);
}
EXPORT void CImageLoadOptionsPdf_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_INT(CImageLoadOptionsPdf, KeepAnnotations, int32_t, 1)
PROP_STR(CImageLoadOptionsPdf, OpenPassword)
PROP_STR(CImageLoadOptionsPdf, CustomFontsPath)
PROP_INT(CImageLoadOptionsPdf, AllowIncompleteRendering, int32_t, 0)
PROP_INT(CImageLoadOptionsPdf, LoadPageContent, int32_t, 0)
PROP_INT(CImageLoadOptionsPdf, AllowIncompleteTextLoading, int32_t, 0)
PROP_INT(CImageLoadOptionsPdf, LoadingResolution, uint32_t, 0)
PROP_INT(CImageLoadOptionsPdf, BlackAndWhiteDetection, int32_t, 0)

/* ---- Reading a PDF -------------------------------------------------------------------------------- */
/* The lines of a document, NUL-terminated in a copy of its bytes */
typedef struct
{
    char *text;
    char **line;
    size_t n;
} lines;

static lines split(const uint8_t *d, size_t n)
{
    lines l = {malloc(n + 1), NULL, 0};
    memcpy(l.text, d, n);
    l.text[n] = 0;
    size_t cap = 0;
    for (char *p = l.text; p && *p;)
    {
        char *nl = strchr(p, '\n');
        if (nl)
            *nl = 0;
        if (l.n == cap)
            l.line = realloc(l.line, (cap = cap ? 2 * cap : 64) * sizeof *l.line);
        l.line[l.n++] = p;
        p = nl ? nl + 1 : NULL;
    }
    return l;
}

static void lines_free(lines *l)
{
    free(l->text);
    free(l->line);
}

/* The rest of line s after the word w and one space, or NULL when s does not start with it */
static const char *after(const char *s, const char *w)
{
    size_t k = strlen(w);
    return strncmp(s, w, k) == 0 && s[k] == ' ' ? s + k + 1 : NULL;
}

int pdf_is(const uint8_t *d, size_t n)
{
    return n >= 5 && memcmp(d, "%PDF-", 5) == 0;
}

/* 1 when the document needs no open password or `given` opens it */
static int opens(const lines *l, const char *given)
{
    const char *user = NULL, *owner = NULL;
    for (size_t i = 0; i < l->n; i++)
    {
        if (after(l->line[i], "password"))
            user = after(l->line[i], "password");
        if (after(l->line[i], "owner-password"))
            owner = after(l->line[i], "owner-password");
    }
    return !user || !*user || strcmp(given, user) == 0 || (owner && *owner && strcmp(given, owner) == 0);
}

static int32_t scale(int32_t v, uint32_t to, uint32_t from) { return (int32_t)((int64_t)v * to / from); }

static size_t utf8_len(const char *s) { size_t k = 1; while (((unsigned char)s[k] & 0xC0) == 0x80) k++; return k; }

/* A text line of box r and text t: a word per run of non-spaces, a text element per character, the
 * box's width shared out equally among the characters */
static idrs_obj *text_line(IDRS_RECT r, const char *t)
{
    size_t chars = 0, i = 0;
    for (const char *p = t; *p; p += utf8_len(p))
        chars++;
    idrs_obj *line = node_new("CPageTextLine", r);
    prop_array(line, "Words", ARR_OBJ);
    set_int(line, "Baseline", r.iBottom);
#define X(k) (r.iLeft + (int32_t)((int64_t)(r.iRight - r.iLeft) * (int64_t)(k) / (int64_t)chars))
    for (const char *p = t; *p;)
    {
        if (*p == ' ')
        {
            p++, i++;
            continue;
        }
        size_t first = i;
        const char *q = p;
        for (; *q && *q != ' '; q += utf8_len(q))
            i++;
        idrs_obj *word = node_new("CPageWord", (IDRS_RECT){X(first), r.iTop, X(i), r.iBottom});
        prop_array(word, "TextElements", ARR_OBJ);
        for (size_t k = first; p < q; p += utf8_len(p), k++)
        {
            char ch[8] = {0};
            memcpy(ch, p, utf8_len(p) < 7 ? utf8_len(p) : 7);
            idrs_obj *el = node_new("CPageTextElement", (IDRS_RECT){X(k), r.iTop, X(k + 1), r.iBottom});
            set_str(el, "TextValue", ch);
            add_child(word, "TextElements", el);
        }
        add_child(line, "Words", word);
    }
#undef X
    return line;
}

/* The page content of the page whose lines start at first (after its "page" line), at res dpi */
static idrs_obj *page_content(const lines *l, size_t first, uint32_t w, uint32_t h, uint32_t res, uint32_t dpi)
{
    IDRS_RECT all = {0, 0, (int32_t)w, (int32_t)h};
    idrs_obj *content = obj_new("CPageContent"), *sec = node_new("CPageSection", all), *col = node_new("CPageColumn", all);
    set_int(content, "PageWidth", w);
    set_int(content, "PageHeight", h);
    set_int(content, "PageResolution", res);
    set_rect(sec, "BoundingBox", all);
    set_rect(col, "BoundingBox", all);
    prop_array(col, "Zones", ARR_OBJ);
    for (size_t i = first; i < l->n && strcmp(l->line[i], "endpage") != 0; i++)
    {
        const char *s = after(l->line[i], "line");
        IDRS_RECT r;
        int k = 0;
        if (!s || sscanf(s, "%d %d %d %d %n", &r.iLeft, &r.iTop, &r.iRight, &r.iBottom, &k) < 4)
            continue;
        r = (IDRS_RECT){scale(r.iLeft, res, dpi), scale(r.iTop, res, dpi), scale(r.iRight, res, dpi), scale(r.iBottom, res, dpi)};
        idrs_obj *par = node_new("CPageParagraph", r), *group = node_new("CPageParagraphsGroup", r), *zone = node_new("CPageZoneText", r);
        add_child(par, "TextLines", text_line(r, s + k));
        add_child(group, "Paragraphs", par);
        set_int(zone, "ZoneType", ZONE_TEXT);
        add_child(zone, "ParagraphsGroups", group);
        add_child(col, "Zones", zone);
    }
    add_child(sec, "Columns", col);
    add_child(content, "Sections", sec);
    return content;
}

idrs_obj *pdf_load(idrs_obj *io, const uint8_t *d, size_t n, uint32_t index, int as_page, uint32_t *count,
                   idrs_exception *e, const char *where)
{
    const idrs_obj *opts = prop_obj(io, "PdfLoadOptions");
    lines l = split(d, n);
    idrs_obj *r = NULL;
    uint32_t pages = 0;
    size_t at = 0;
    uint32_t w = 0, h = 0, dpi = 0;
    for (size_t i = 0; i < l.n; i++)
        if (after(l.line[i], "page") && pages++ == index)
        {
            at = i + 1;
            sscanf(after(l.line[i], "page"), "%u %u %u", &w, &h, &dpi);
        }
    if (!opens(&l, prop_str(opts, "OpenPassword")))
        idrs_fail(e, IDRS_ERROR_INVALID_PASSWORD, where);
    else if (count)
        *count = pages;
    else if (index >= pages)
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, where);
    else
    {
        dpi = dpi ? dpi : 300;
        uint32_t res = prop_int(opts, "LoadingResolution", 0) ? (uint32_t)prop_int(opts, "LoadingResolution", 0) : dpi;
        w = (uint32_t)scale((int32_t)w, res, dpi);
        h = (uint32_t)scale((int32_t)h, res, dpi);
        r = image_new(w, h, prop_int(opts, "BlackAndWhiteDetection", 0) ? COLOR_BW : COLOR_COLOR, res);
        if (as_page)
        {
            idrs_obj *page = page_from_image(r);
            obj_release(r);
            r = page;
            if (prop_int(opts, "LoadPageContent", 0))
            {
                idrs_obj *content = page_content(&l, at, w, h, res, dpi);
                set_obj(page, "PageContent", content);
                obj_release(content);
            }
        }
    }
    lines_free(&l);
    return r;
}

/* ---- Signatures ----------------------------------------------------------------------------------- */
LIFECYCLE(CDigitalSignature)
PROP_OBJ(CDigitalSignature, DigitalCertificate)
PROP_OBJ(CDigitalSignature, SignatureContent)
PROP_INT(CDigitalSignature, PageIndex, uint32_t, 0)

LIFECYCLE(CDigitalCertificate)
#define PROP_BYTES(CLS, NAME) \
    EXPORT void *CLS##_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Get" #NAME); return o ? membuf_handle(o, #NAME) : NULL; } \
    EXPORT void CLS##_Set##NAME(void *h, void *v, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Set" #NAME); if (o) membuf_store(o, #NAME, v); else handle_destroy(v); }
PROP_BYTES(CDigitalCertificate, IssuerData)
PROP_BYTES(CDigitalCertificate, SerialNumberData)

LIFECYCLE(CSignatureContent)
PROP_RECT(CSignatureContent, SignatureArea)
PROP_ARR(CSignatureContent, Zones, ARR_OBJ)

EXPORT void *CPdfUpdateParams_Create(idrs_exception *e) { return handle_take(obj_new("CPdfUpdateParams")); }
EXPORT void *CPdfUpdateParams_Create2(int32_t embed_fonts, void *compression, idrs_exception *e)
{
    idrs_obj *o = obj_new("CPdfUpdateParams");
    set_int(o, "EmbedSignatureFonts", embed_fonts != 0);
    set_obj(o, "SignatureCompressionOptions", O(compression));
    return handle_take(o);
}
EXPORT void CPdfUpdateParams_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_INT(CPdfUpdateParams, EmbedSignatureFonts, int32_t, 0)
PROP_OBJ(CPdfUpdateParams, SignatureCompressionOptions)

static void hex(FILE *f, const idrs_obj *o, const char *name)
{
    uint32_t n;
    const uint8_t *b = prop_bytes(o, name, &n);
    for (uint32_t i = 0; i < n; i++)
        fprintf(f, "%02x", b[i]);
}

/* The document d[0..n) with the signature inserted; NULL with e set when it cannot be signed */
static char *sign(const uint8_t *d, size_t n, size_t *out_n, const char *password, void *sig, void *params,
                  idrs_exception *e, const char *where)
{
    idrs_obj *s = need(sig, e, where), *cert = s ? prop_obj(s, "DigitalCertificate") : NULL;
    if (!s)
        return NULL;
    if (!pdf_is(d, n))
    {
        idrs_fail(e, IDRS_ERROR_INVALID_FORMAT, where);
        return NULL;
    }
    lines l = split(d, n);
    size_t eof = l.n, pages = 0;
    for (size_t i = 0; i < l.n; i++)
    {
        pages += after(l.line[i], "page") != NULL;
        if (strcmp(l.line[i], "%%EOF") == 0)
            eof = i;
    }
    uint32_t page = (uint32_t)prop_int(s, "PageIndex", 0);
    char *out = NULL;
    if (eof == l.n)
        idrs_fail(e, IDRS_ERROR_INVALID_FORMAT, where);
    else if (!opens(&l, password))
        idrs_fail(e, IDRS_ERROR_INVALID_PASSWORD, where);
    else if (!cert)
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
    else if (page >= pages)
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, where);
    else
    {
        FILE *f = open_memstream(&out, out_n);
        IDRS_RECT r = prop_rect(prop_obj(s, "SignatureContent"), "SignatureArea");
        fwrite(d, 1, (size_t)(l.line[eof] - l.text), f);
        fprintf(f, "signature %u %d %d %d %d issuer=", page, r.iLeft, r.iTop, r.iRight, r.iBottom);
        hex(f, cert, "IssuerData");
        fputs(" serial=", f);
        hex(f, cert, "SerialNumberData");
        fprintf(f, " embed-fonts=%d\n", (int)prop_int(O(params), "EmbedSignatureFonts", 0));
        fwrite(d + (l.line[eof] - l.text), 1, n - (size_t)(l.line[eof] - l.text), f);
        fclose(f);
    }
    lines_free(&l);
    return out;
}

static uint8_t *read_file(const char *path, size_t *n)
{
    FILE *f = *path ? fopen(path, "rb") : NULL;
    if (!f)
        return NULL;
    uint8_t *b = file_read_all(f, n);
    fclose(f);
    return b;
}

static void write_file(const char *path, const char *b, size_t n, idrs_exception *e, const char *where)
{
    FILE *f = *path ? fopen(path, "wb") : NULL;
    if (!f || fwrite(b, 1, n, f) != n)
        idrs_fail(e, IDRS_ERROR_FILE_OPEN, where);
    if (f)
        fclose(f);
}

/* Everything from the stream's current position; *start is that position */
static uint8_t *read_stream(void *stream, size_t *n, uint64_t *start, idrs_exception *e, const char *where)
{
    if (!need(stream, e, where))
        return NULL;
    *start = IByteStream_Seek(stream, 0, SEEK_CURRENT, e);
    char *b = NULL;
    FILE *m = open_memstream(&b, n);
    uint8_t chunk[65536];
    uint32_t k;
    while (!FAILED(e) && (k = IByteStream_Read(stream, chunk, sizeof chunk, e)) > 0)
        fwrite(chunk, 1, k, m);
    fclose(m);
    if (FAILED(e))
    {
        free(b);
        return NULL;
    }
    return (uint8_t *)b;
}

static void write_stream(void *stream, const char *b, size_t n, idrs_exception *e, const char *where)
{
    while (n > 0 && !FAILED(e))
    {
        uint32_t k = IByteStream_Write(stream, (void *)b, n > 0x40000000 ? 0x40000000 : (uint32_t)n, e);
        if (k == 0 && !FAILED(e))
            idrs_fail(e, IDRS_ERROR_FILE_OPEN, where);
        b += k;
        n -= k;
    }
}

/* Signs the input (a path or a stream) into the output (a path or a stream) */
static int32_t apply(const char *in_path, void *in_stream, const char *out_path, void *out_stream, void *password,
                     void *sig, void *params, idrs_exception *e, const char *where)
{
    size_t n = 0, out_n = 0;
    uint64_t start = 0;
    uint8_t *d = in_stream ? read_stream(in_stream, &n, &start, e, where) : read_file(in_path, &n);
    if (!d && !FAILED(e))
        idrs_fail(e, IDRS_ERROR_FILE_OPEN, where);
    char *out = d ? sign(d, n, &out_n, str_c(password), sig, params, e, where) : NULL;
    if (out && out_stream == in_stream && in_stream)
        IByteStream_Seek(out_stream, (int64_t)start, SEEK_BEGIN, e);
    if (out && out_stream)
        write_stream(out_stream, out, out_n, e, where);
    else if (out)
        write_file(out_path, out, out_n, e, where);
    free(d);
    free(out);
    return FAILED(e) ? (int32_t)e->ErrorCode : IDRS_OK;
}

EXPORT int32_t CPdfOperation_ApplySignature(void *in, void *out, void *password, void *sig, void *params, idrs_exception *e)
{
    return apply(str_c(in), NULL, str_c(out), NULL, password, sig, params, e, "CPdfOperation_ApplySignature");
}

EXPORT int32_t CPdfOperation_ApplySignature2(void *path, void *password, void *sig, void *params, idrs_exception *e)
{
    return apply(str_c(path), NULL, str_c(path), NULL, password, sig, params, e, "CPdfOperation_ApplySignature2");
}

EXPORT int32_t CPdfOperation_ApplySignature3(void *in, void *out, void *password, void *sig, void *params, idrs_exception *e)
{
    if (!need(out, e, "CPdfOperation_ApplySignature3"))
        return (int32_t)e->ErrorCode;
    return apply(NULL, in, NULL, out, password, sig, params, e, "CPdfOperation_ApplySignature3");
}

EXPORT int32_t CPdfOperation_ApplySignature4(void *stream, void *password, void *sig, void *params, idrs_exception *e)
{
    return apply(NULL, stream, NULL, stream, password, sig, params, e, "CPdfOperation_ApplySignature4");
}
