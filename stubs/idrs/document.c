/*
 * Stand-in for the idrs engine: multi-page documents (CDocument_*), their page collections (the
 * engine's own CDefaultPageCollection_*, a caller's IPageCollection_* reached through its callbacks,
 * CPageCollectionStorageOptions_*) and the serialisation of pages and page contents (CSerialization_*).
 *
 * A CDocument keeps its page collection under "Pages": a CDefaultPageCollection (pages in the array
 * "Pages", one processed flag a page in the bytes "Processed") or an IPageCollection object whose data
 * holds the caller's callbacks. IPageCollection_* accept both.
 *
 * Serialisation writes the generic object tree for real: each object once (later uses refer to it),
 * with its class, every property (numbers, strings, rectangles, points, colours, bytes, objects),
 * the elements of arrays and the pixels of images. The engine object (CIDRS) is not written: what
 * loads takes the serialiser's. Objects holding other native payloads (callbacks) load as null.
 */
#include "idrs.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { COLLECTION_DEFAULT = 0, COLLECTION_CUSTOM = 1 }; /* PageCollectionType */

/* ---- CPageCollectionStorageOptions ---- */
LIFECYCLE(CPageCollectionStorageOptions)
PROP_OBJ(CPageCollectionStorageOptions, ImageCompression)
PROP_INT(CPageCollectionStorageOptions, KeepProcessedPages, int32_t, 0)
PROP_INT(CPageCollectionStorageOptions, MemoryThreshold, uint64_t, 0)
PROP_STR(CPageCollectionStorageOptions, StorageFolder)

/* ---- CDefaultPageCollection ---- */
static idrs_obj *collection_new(void)
{
    idrs_obj *o = obj_new("CDefaultPageCollection");
    prop_array(o, "Pages", ARR_OBJ);
    set_bytes(o, "Processed", NULL, 0);
    return o;
}

EXPORT void *CDefaultPageCollection_Create(void *idrs, int32_t blocking, idrs_exception *e)
{
    return handle_take(collection_new());
}

EXPORT void CDefaultPageCollection_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

PROP_INT(CDefaultPageCollection, ReadyToClose, int32_t, 0)
PROP_OBJ(CDefaultPageCollection, StorageOptions)

EXPORT int32_t CDefaultPageCollection_GetType(void *h, idrs_exception *e)
{
    need(h, e, "CDefaultPageCollection_GetType");
    return COLLECTION_DEFAULT;
}

/* The collection behind h when page i is in it, else NULL with the error set */
static idrs_obj *page_at(void *h, uint32_t i, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    if (o && i >= arr_count(prop_obj(o, "Pages")))
    {
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, where);
        return NULL;
    }
    return o;
}

EXPORT void *CDefaultPageCollection_GetAt(void *h, uint32_t i, idrs_exception *e)
{
    idrs_obj *o = page_at(h, i, e, "CDefaultPageCollection_GetAt");
    return o ? handle_new(arr_obj_at(prop_obj(o, "Pages"), i)) : NULL;
}

EXPORT void CDefaultPageCollection_SetAt(void *h, uint32_t i, void *page, idrs_exception *e)
{
    idrs_obj *o = page_at(h, i, e, "CDefaultPageCollection_SetAt");
    if (!o || !need(page, e, "CDefaultPageCollection_SetAt"))
        return;
    ClassPointer pages = {prop_obj(o, "Pages"), 0};
    ArrayInterface_SetAt(&pages, i, page, e);
}

EXPORT void CDefaultPageCollection_AddTail(void *h, void *page, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDefaultPageCollection_AddTail");
    if (!o || !need(page, e, "CDefaultPageCollection_AddTail"))
        return;
    idrs_obj *pages = prop_array(o, "Pages", ARR_OBJ);
    uint32_t n = arr_count(pages), m;
    uint8_t *flags = calloc(n + 1, 1);
    const uint8_t *old = prop_bytes(o, "Processed", &m);
    memcpy(flags, old, m < n ? m : n);
    set_bytes(o, "Processed", flags, n + 1);
    free(flags);
    arr_add_obj(pages, O(page));
}

EXPORT void CDefaultPageCollection_SetPageProcessed(void *h, uint32_t i, int32_t v, idrs_exception *e)
{
    uint32_t n;
    idrs_obj *o = page_at(h, i, e, "CDefaultPageCollection_SetPageProcessed");
    uint8_t *flags = o ? (uint8_t *)prop_bytes(o, "Processed", &n) : NULL;
    if (flags && i < n)
        flags[i] = v != 0;
}

EXPORT int32_t CDefaultPageCollection_GetPageProcessed(void *h, uint32_t i, idrs_exception *e)
{
    uint32_t n;
    idrs_obj *o = page_at(h, i, e, "CDefaultPageCollection_GetPageProcessed");
    const uint8_t *flags = o ? prop_bytes(o, "Processed", &n) : NULL;
    return flags && i < n ? flags[i] : 0;
}

/* ---- IPageCollection: a caller's collection, reached through its callbacks ---- */
typedef struct
{
    int32_t (*get_type)(void);
    void *(*get_at)(uint32_t i);
    void (*set_at)(uint32_t i, void *page);
    void (*add_tail)(void *page);
    void (*set_processed)(uint32_t i, int32_t v);
    int32_t (*get_processed)(uint32_t i);
} collection_fns;

EXPORT void *IPageCollection_Create(void *get_type, void *get_at, void *set_at, void *add_tail, void *set_processed,
                                    void *get_processed, idrs_exception *e)
{
    idrs_obj *o = obj_new("IPageCollection");
    collection_fns *f = calloc(1, sizeof *f);
    f->get_type = (int32_t (*)(void))get_type;
    f->get_at = (void *(*)(uint32_t))get_at;
    f->set_at = (void (*)(uint32_t, void *))set_at;
    f->add_tail = (void (*)(void *))add_tail;
    f->set_processed = (void (*)(uint32_t, int32_t))set_processed;
    f->get_processed = (int32_t (*)(uint32_t))get_processed;
    o->data = f;
    o->free_data = obj_free_data;
    return handle_take(o);
}

EXPORT void IPageCollection_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

/* The callbacks of a caller's collection, NULL for the engine's own */
static collection_fns *fns(void *h, idrs_exception *e, const char *where, int *ok)
{
    idrs_obj *o = need(h, e, where);
    *ok = o != NULL;
    return obj_is(o, "IPageCollection") ? o->data : NULL;
}

EXPORT int32_t IPageCollection_GetType(void *h, idrs_exception *e)
{
    int ok;
    collection_fns *f = fns(h, e, "IPageCollection_GetType", &ok);
    return !ok ? 0 : f ? (f->get_type ? f->get_type() : COLLECTION_CUSTOM) : COLLECTION_DEFAULT;
}

/* A new handle to the page: the caller's callback lends its own */
EXPORT void *IPageCollection_GetAt(void *h, uint32_t i, idrs_exception *e)
{
    int ok;
    collection_fns *f = fns(h, e, "IPageCollection_GetAt", &ok);
    if (!ok)
        return NULL;
    if (!f)
        return CDefaultPageCollection_GetAt(h, i, e);
    return f->get_at ? handle_new(O(f->get_at(i))) : NULL;
}

EXPORT void IPageCollection_SetAt(void *h, uint32_t i, void *page, idrs_exception *e)
{
    int ok;
    collection_fns *f = fns(h, e, "IPageCollection_SetAt", &ok);
    if (ok && !f)
        CDefaultPageCollection_SetAt(h, i, page, e);
    else if (ok && f->set_at)
        f->set_at(i, page);
}

EXPORT void IPageCollection_AddTail(void *h, void *page, idrs_exception *e)
{
    int ok;
    collection_fns *f = fns(h, e, "IPageCollection_AddTail", &ok);
    if (ok && !f)
        CDefaultPageCollection_AddTail(h, page, e);
    else if (ok && f->add_tail)
        f->add_tail(page);
}

EXPORT void IPageCollection_SetPageProcessed(void *h, uint32_t i, int32_t v, idrs_exception *e)
{
    int ok;
    collection_fns *f = fns(h, e, "IPageCollection_SetPageProcessed", &ok);
    if (ok && !f)
        CDefaultPageCollection_SetPageProcessed(h, i, v, e);
    else if (ok && f->set_processed)
        f->set_processed(i, v);
}

EXPORT int32_t IPageCollection_GetPageProcessed(void *h, uint32_t i, idrs_exception *e)
{
    int ok;
    collection_fns *f = fns(h, e, "IPageCollection_GetPageProcessed", &ok);
    if (!ok)
        return 0;
    if (!f)
        return CDefaultPageCollection_GetPageProcessed(h, i, e);
    return f->get_processed ? f->get_processed(i) != 0 : 0;
}

/* ---- CDocument ---- */
EXPORT void *CDocument_Create(void *idrs, int32_t blocking, idrs_exception *e)
{
    idrs_obj *o = obj_new("CDocument"), *pages = collection_new();
    set_obj(o, "Pages", pages);
    obj_release(pages);
    return handle_take(o);
}

EXPORT void *CDocument_Create3(void *collection, idrs_exception *e)
{
    idrs_obj *c = need(collection, e, "CDocument_Create3");
    if (!c)
        return NULL;
    idrs_obj *o = obj_new("CDocument");
    set_obj(o, "Pages", c);
    return handle_take(o);
}

EXPORT void CDocument_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT void *CDocument_GetPages(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDocument_GetPages");
    return o ? handle_new(prop_obj(o, "Pages")) : NULL;
}

/* A document always has metadata: an empty CDocumentMetadata until one is set */
EXPORT void *CDocument_GetMetadata(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDocument_GetMetadata");
    return o ? handle_new(prop_obj_new(o, "Metadata", "CDocumentMetadata")) : NULL;
}

EXPORT void CDocument_SetMetadata(void *h, void *v, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CDocument_SetMetadata");
    if (o)
        set_obj(o, "Metadata", O(v));
}

/* ---- CSerialization ---- */
static const char MAGIC[8] = {'I', 'D', 'R', 'S', 'S', 'E', 'R', 0};

EXPORT void *CSerialization_Create(void *idrs, int32_t format, idrs_exception *e)
{
    idrs_obj *o = obj_new("CSerialization");
    set_obj(o, "IDRS", O(idrs));
    set_int(o, "Format", format);
    return handle_take(o);
}

EXPORT void CSerialization_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_INT(CSerialization, Format, int32_t, 0)

/* Objects already written or read, in order: their index is their reference */
typedef struct
{
    idrs_obj **v;
    uint32_t n, cap;
} seen;

static void seen_add(seen *s, idrs_obj *o)
{
    if (s->n == s->cap)
    {
        s->cap = s->cap ? 2 * s->cap : 64;
        s->v = realloc(s->v, s->cap * sizeof *s->v);
    }
    s->v[s->n++] = o;
}

/* ---- Writing: the whole file is built in memory ---- */
typedef struct
{
    uint8_t *b;
    size_t n, cap;
    seen objs;
} writer;

static void put(writer *w, const void *p, size_t n)
{
    if (w->n + n > w->cap)
    {
        w->cap = (w->n + n) * 2 + 256;
        w->b = realloc(w->b, w->cap);
    }
    memcpy(w->b + w->n, p, n);
    w->n += n;
}

static void put_u8(writer *w, uint8_t v) { put(w, &v, 1); }
static void put_u32(writer *w, uint32_t v) { put(w, &v, 4); }
static void put_str(writer *w, const char *s)
{
    put_u32(w, (uint32_t)strlen(s));
    put(w, s, strlen(s));
}

/* The markers of an object */
enum { M_NULL = 'N', M_REF = 'R', M_OBJ = 'O', M_ENGINE = 'D' };

static void put_obj(writer *w, idrs_obj *o);

static void put_array(writer *w, idrs_obj *a)
{
    uint32_t n = arr_count(a);
    put_u8(w, (uint8_t)arr_kind(a));
    put_u32(w, n);
    for (uint32_t i = 0; i < n; i++)
        switch (arr_kind(a))
        {
        case ARR_OBJ: put_obj(w, arr_obj_at(a, i)); break;
        case ARR_INT: put_u32(w, (uint32_t)arr_int_at(a, i)); break;
        case ARR_POINT: { IDRS_POINT p = arr_point_at(a, i); put(w, &p, sizeof p); break; }
        default: { LanguageCandidate l = arr_langcand_at(a, i); put(w, &l, sizeof l); break; }
        }
}

static void put_obj(writer *w, idrs_obj *o)
{
    const idrs_image *im = image_of(o);
    if (o && obj_is(o, "CIDRS"))
    {
        put_u8(w, M_ENGINE);
        return;
    }
    if (!o || (o->data && !im && !obj_is(o, "Array")))
    {
        put_u8(w, M_NULL);
        return;
    }
    for (uint32_t i = 0; i < w->objs.n; i++)
        if (w->objs.v[i] == o)
        {
            put_u8(w, M_REF);
            put_u32(w, i);
            return;
        }
    seen_add(&w->objs, o);
    put_u8(w, M_OBJ);
    put_str(w, o->cls);
    if (obj_is(o, "Array"))
        put_array(w, o);
    put_u8(w, im != NULL);
    if (im)
    {
        put_u32(w, im->w);
        put_u32(w, im->h);
        put_u32(w, (uint32_t)im->mode);
        put_u32(w, im->dpi);
        put(w, im->px, (size_t)im->w * im->h * (im->mode == COLOR_COLOR ? 3 : 1));
    }
    /* the properties, oldest first, so that they load back in the same order */
    uint32_t n = 0;
    for (prop *p = o->props; p; p = p->next)
        n++;
    prop **list = malloc((n + 1) * sizeof *list);
    n = 0;
    for (prop *p = o->props; p; p = p->next)
        list[n++] = p;
    put_u32(w, n);
    while (n--)
    {
        prop *p = list[n];
        put_str(w, p->name);
        put_u8(w, (uint8_t)p->kind);
        switch (p->kind)
        {
        case P_INT: put(w, &p->v.i, 8); break;
        case P_DBL: put(w, &p->v.d, 8); break;
        case P_STR: put_str(w, p->v.s); break;
        case P_OBJ: put_obj(w, p->v.o); break;
        case P_RECT: put(w, &p->v.r, sizeof p->v.r); break;
        case P_POINT: put(w, &p->v.p, sizeof p->v.p); break;
        case P_COLOR: put(w, &p->v.c, sizeof p->v.c); break;
        case P_BYTES: put_u32(w, p->v.bytes.n); put(w, p->v.bytes.b, p->v.bytes.n); break;
        }
    }
    free(list);
}

/* Writes the tree of root to the file path or, when stream is not NULL, to the IByteStream */
static void save(void *h, void *root, const char *cls, void *path, void *stream, idrs_exception *e, const char *where)
{
    idrs_obj *ser = need(h, e, where), *o = need(root, e, where);
    if (!ser || !o)
        return;
    if (!obj_is(o, cls))
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return;
    }
    writer w = {0};
    put(&w, MAGIC, sizeof MAGIC);
    put_u32(&w, (uint32_t)prop_int(ser, "Format", 0));
    put_obj(&w, o);
    if (stream)
    {
        size_t done = 0;
        while (done < w.n && !FAILED(e))
        {
            uint32_t k = IByteStream_Write(stream, w.b + done, (uint32_t)(w.n - done > 65536 ? 65536 : w.n - done), e);
            if (k == 0)
                break;
            done += k;
        }
        if (done < w.n)
            idrs_fail(e, IDRS_ERROR_FAILURE, where);
    }
    else
    {
        FILE *f = fopen(str_c(path), "wb");
        if (!f || fwrite(w.b, 1, w.n, f) != w.n)
            idrs_fail(e, IDRS_ERROR_FILE_OPEN, where);
        if (f && fclose(f) != 0)
            idrs_fail(e, IDRS_ERROR_FILE_OPEN, where);
    }
    free(w.b);
    free(w.objs.v);
}

EXPORT void CSerialization_SavePage(void *h, void *page, void *path, idrs_exception *e)
{
    save(h, page, "CPage", path, NULL, e, "CSerialization_SavePage");
}

EXPORT void CSerialization_SavePage2(void *h, void *page, void *stream, idrs_exception *e)
{
    if (need(stream, e, "CSerialization_SavePage2"))
        save(h, page, "CPage", NULL, stream, e, "CSerialization_SavePage2");
}

EXPORT void CSerialization_SavePageContent(void *h, void *content, void *path, idrs_exception *e)
{
    save(h, content, "CPageContent", path, NULL, e, "CSerialization_SavePageContent");
}

EXPORT void CSerialization_SavePageContent2(void *h, void *content, void *stream, idrs_exception *e)
{
    if (need(stream, e, "CSerialization_SavePageContent2"))
        save(h, content, "CPageContent", NULL, stream, e, "CSerialization_SavePageContent2");
}

/* ---- Reading: a file that is not a serialised object fails on its first unexpected byte ---- */
typedef struct
{
    const uint8_t *b;
    size_t n, at;
    int bad;
    seen objs;
    idrs_obj *engine;
} reader;

static int get(reader *r, void *p, size_t n)
{
    if (r->bad || n > r->n - r->at)
    {
        r->bad = 1;
        memset(p, 0, n);
        return 0;
    }
    memcpy(p, r->b + r->at, n);
    r->at += n;
    return 1;
}

static uint8_t get_u8(reader *r) { uint8_t v; get(r, &v, 1); return v; }
static uint32_t get_u32(reader *r) { uint32_t v; get(r, &v, 4); return v; }

/* A new string (free it); NULL when the data ends */
static char *get_str(reader *r)
{
    uint32_t n = get_u32(r);
    if (r->bad || n > r->n - r->at)
    {
        r->bad = 1;
        return NULL;
    }
    char *s = malloc(n + 1);
    get(r, s, n);
    s[n] = 0;
    return s;
}

/* Class names live as long as the objects that point at them: each distinct name is kept once */
static const char *intern(const char *name)
{
    static char **names;
    static uint32_t n;
    for (uint32_t i = 0; i < n; i++)
        if (strcmp(names[i], name) == 0)
            return names[i];
    names = realloc(names, (n + 1) * sizeof *names);
    return names[n++] = strdup(name);
}

static idrs_obj *get_obj(reader *r);

static void get_array(reader *r, idrs_obj *a)
{
    uint32_t n = get_u32(r);
    for (uint32_t i = 0; i < n && !r->bad; i++)
        switch (arr_kind(a))
        {
        case ARR_OBJ: { idrs_obj *v = get_obj(r); arr_add_obj(a, v); obj_release(v); break; }
        case ARR_INT: arr_add_int(a, (int32_t)get_u32(r)); break;
        case ARR_POINT: { IDRS_POINT p; get(r, &p, sizeof p); arr_add_point(a, p); break; }
        default: { LanguageCandidate l; get(r, &l, sizeof l); arr_add_langcand(a, l); break; }
        }
}

/* A new reference to the next object, or NULL */
static idrs_obj *get_obj(reader *r)
{
    uint8_t m = get_u8(r);
    if (m == M_NULL || r->bad)
        return NULL;
    if (m == M_ENGINE)
        return obj_retain(r->engine);
    if (m == M_REF)
    {
        uint32_t i = get_u32(r);
        if (i >= r->objs.n)
            r->bad = 1;
        return r->bad ? NULL : obj_retain(r->objs.v[i]);
    }
    char *cls = m == M_OBJ ? get_str(r) : NULL;
    if (!cls)
    {
        r->bad = 1;
        return NULL;
    }
    idrs_obj *o;
    if (strcmp(cls, "Array") == 0)
    {
        uint8_t kind = get_u8(r);
        o = array_new(kind <= ARR_LANGCAND ? kind : ARR_OBJ);
        r->bad |= kind > ARR_LANGCAND;
        seen_add(&r->objs, o);
        get_array(r, o);
    }
    else
    {
        o = obj_new(intern(cls));
        seen_add(&r->objs, o);
    }
    free(cls);
    if (get_u8(r))
    {
        uint32_t hd[4];
        get(r, hd, sizeof hd);
        size_t bytes = (size_t)hd[0] * hd[1] * (hd[2] == COLOR_COLOR ? 3 : 1);
        if (r->bad || !obj_is(o, "CImage") || hd[2] < COLOR_BW || hd[2] > COLOR_COLOR || bytes > r->n - r->at)
            r->bad = 1;
        else
        {
            image_reset(o, hd[0], hd[1], (int32_t)hd[2], hd[3]);
            get(r, image_of(o)->px, bytes);
        }
    }
    uint32_t n = get_u32(r);
    for (uint32_t i = 0; i < n && !r->bad; i++)
    {
        char *name = get_str(r);
        if (!name)
            break;
        switch (get_u8(r))
        {
        case P_INT: { int64_t v; get(r, &v, 8); set_int(o, name, v); break; }
        case P_DBL: { double v; get(r, &v, 8); set_dbl(o, name, v); break; }
        case P_STR: { char *s = get_str(r); if (s) set_str(o, name, s); free(s); break; }
        case P_OBJ: { idrs_obj *v = get_obj(r); set_obj(o, name, v); obj_release(v); break; }
        case P_RECT: { IDRS_RECT v; get(r, &v, sizeof v); set_rect(o, name, v); break; }
        case P_POINT: { IDRS_POINT v; get(r, &v, sizeof v); set_point(o, name, v); break; }
        case P_COLOR: { IDRS_COLOR v; get(r, &v, sizeof v); set_color(o, name, v); break; }
        case P_BYTES:
        {
            uint32_t k = get_u32(r);
            if (k > r->n - r->at)
                r->bad = 1;
            else
                set_bytes(o, name, r->b + r->at, k), r->at += k;
            break;
        }
        default: r->bad = 1;
        }
        free(name);
    }
    return o;
}

/* Reads all the bytes of the file path or, when stream is not NULL, of the IByteStream; NULL on error */
static uint8_t *read_all(void *path, void *stream, size_t *n, idrs_exception *e, const char *where)
{
    size_t cap = 65536;
    uint8_t *b = malloc(cap);
    *n = 0;
    FILE *f = stream ? NULL : fopen(str_c(path), "rb");
    if (!stream && !f)
    {
        free(b);
        idrs_fail(e, IDRS_ERROR_FILE_OPEN, where);
        return NULL;
    }
    for (;;)
    {
        if (cap - *n < 65536)
            b = realloc(b, cap *= 2);
        size_t k = stream ? IByteStream_Read(stream, b + *n, 65536, e) : fread(b + *n, 1, 65536, f);
        if (k == 0 || FAILED(e))
            break;
        *n += k;
    }
    if (f)
        fclose(f);
    if (FAILED(e))
    {
        free(b);
        return NULL;
    }
    return b;
}

/* Loads the tree of a root of class cls */
static void *load(void *h, const char *cls, void *path, void *stream, idrs_exception *e, const char *where)
{
    idrs_obj *ser = need(h, e, where);
    size_t n;
    uint8_t *b = ser ? read_all(path, stream, &n, e, where) : NULL;
    if (!b)
        return NULL;
    reader r = {b, n, 0, 0, {0}, prop_obj(ser, "IDRS")};
    char magic[sizeof MAGIC];
    idrs_obj *o = NULL;
    if (get(&r, magic, sizeof magic) && memcmp(magic, MAGIC, sizeof MAGIC) == 0)
    {
        get_u32(&r); /* the format: every version so far reads the same */
        o = get_obj(&r);
    }
    if (r.bad || !obj_is(o, cls))
    {
        obj_release(o);
        o = NULL;
        idrs_fail(e, IDRS_ERROR_INVALID_FORMAT, where);
    }
    free(r.objs.v);
    free(b);
    return handle_take(o);
}

EXPORT void *CSerialization_LoadPage(void *h, void *path, idrs_exception *e)
{
    return load(h, "CPage", path, NULL, e, "CSerialization_LoadPage");
}

EXPORT void *CSerialization_LoadPage2(void *h, void *stream, idrs_exception *e)
{
    return need(stream, e, "CSerialization_LoadPage2") ? load(h, "CPage", NULL, stream, e, "CSerialization_LoadPage2") : NULL;
}

EXPORT void *CSerialization_LoadPageContent(void *h, void *path, idrs_exception *e)
{
    return load(h, "CPageContent", path, NULL, e, "CSerialization_LoadPageContent");
}

EXPORT void *CSerialization_LoadPageContent2(void *h, void *stream, idrs_exception *e)
{
    return need(stream, e, "CSerialization_LoadPageContent2") ? load(h, "CPageContent", NULL, stream, e, "CSerialization_LoadPageContent2") : NULL;
}
