/*
 * Stand-in for the idrs engine: the core shared by every other file of this folder.
 * Errors, strings, reference-counted objects with named properties, handles, arrays
 * (ArrayInterface_*), image payloads and the dispatch of log messages.
 */
#define _GNU_SOURCE
#include "idrs.h"
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* ---- Errors ------------------------------------------------------------------------- */
void idrs_fail(idrs_exception *e, uint32_t code, const char *where)
{
    idrs_log(SEV_ERROR, "error %u in %s", code, where ? where : "idrs");
    if (e == NULL || e->ErrorCode != 0)
        return;
    e->ErrorCode = code;
    e->SourceFile = strdup(where ? where : "idrs");
}

EXPORT void CIDRSException_ClearBuffer(void *ptr)
{
    free(ptr);
}

/* ---- Strings ------------------------------------------------------------------------ */
idrs_string *str_new(const char *utf8)
{
    idrs_string *s = calloc(1, sizeof *s);
    s->buf = strdup(utf8 ? utf8 : "");
    s->len = (uint32_t)strlen(s->buf);
    return s;
}

const char *str_c(const void *s)
{
    return (s && ((const idrs_string *)s)->buf) ? ((const idrs_string *)s)->buf : "";
}

static void str_set(idrs_string *s, const char *b, size_t n)
{
    char *nb = malloc(n + 1);
    memcpy(nb, b, n);
    nb[n] = 0;
    free(s->buf);
    s->buf = nb;
    s->len = (uint32_t)n;
}

/* Number of UTF-8 code points */
static uint32_t utf8_count(const char *s)
{
    uint32_t n = 0;
    for (; *s; s++)
        if (((unsigned char)*s & 0xC0) != 0x80)
            n++;
    return n;
}

/* Byte offset of code point i, or -1 */
static int utf8_offset(const char *s, uint32_t i)
{
    uint32_t n = 0;
    for (int k = 0; s[k]; k++)
        if (((unsigned char)s[k] & 0xC0) != 0x80 && n++ == i)
            return k;
    return -1;
}

static int32_t utf8_decode(const char *s)
{
    const unsigned char *u = (const unsigned char *)s;
    if (u[0] < 0x80) return u[0];
    if (u[0] < 0xE0) return ((u[0] & 0x1F) << 6) | (u[1] & 0x3F);
    if (u[0] < 0xF0) return ((u[0] & 0x0F) << 12) | ((u[1] & 0x3F) << 6) | (u[2] & 0x3F);
    return ((u[0] & 0x07) << 18) | ((u[1] & 0x3F) << 12) | ((u[2] & 0x3F) << 6) | (u[3] & 0x3F);
}

EXPORT void *idrs_string_idrs_Create(idrs_exception *e) { return str_new(""); }
EXPORT void *idrs_string_idrs_Create3(const char *b, idrs_exception *e) { return str_new(b); }
EXPORT void *idrs_string_Destroy(void *s, idrs_exception *e)
{
    if (s)
    {
        free(((idrs_string *)s)->buf);
        free(s);
    }
    return NULL;
}
EXPORT void *idrs_string_c_str(void *s, idrs_exception *e) { return (void *)str_c(s); }
EXPORT uint32_t idrs_string_utf32_c_str(void *s, idrs_exception *e) { return utf8_count(str_c(s)); }
EXPORT uint8_t idrs_string_at(void *s, uint32_t i, idrs_exception *e)
{
    if (i >= strlen(str_c(s)))
    {
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, "idrs_string_at");
        return 0;
    }
    return (uint8_t)str_c(s)[i];
}
EXPORT uint8_t idrs_string_at2(void *s, uint32_t i, idrs_exception *e) { return idrs_string_at(s, i, e); }
EXPORT int32_t idrs_string_utf32_at(void *s, uint32_t i, idrs_exception *e)
{
    int k = utf8_offset(str_c(s), i);
    if (k < 0)
    {
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, "idrs_string_utf32_at");
        return 0;
    }
    return utf8_decode(str_c(s) + k);
}
EXPORT int32_t idrs_string_utf32_at2(void *s, uint32_t i, idrs_exception *e) { return idrs_string_utf32_at(s, i, e); }
EXPORT void idrs_string_clear(void *s, idrs_exception *e) { if (s) str_set(s, "", 0); }
EXPORT void *idrs_string_assign(void *s, void *o, idrs_exception *e) { if (s) str_set(s, str_c(o), strlen(str_c(o))); return s; }
EXPORT void *idrs_string_assign2(void *s, const char *b, idrs_exception *e) { if (s) str_set(s, b ? b : "", b ? strlen(b) : 0); return s; }
EXPORT void *idrs_string_assign3(void *s, const char *b, uint32_t n, idrs_exception *e)
{
    if (s) str_set(s, b ? b : "", b ? strnlen(b, n) : 0);
    return s;
}
EXPORT uint32_t idrs_string_length(void *s, idrs_exception *e) { return (uint32_t)strlen(str_c(s)); }
EXPORT uint32_t idrs_string_size(void *s, idrs_exception *e) { return (uint32_t)strlen(str_c(s)); }
EXPORT uint32_t idrs_string_utf32_length(void *s, idrs_exception *e) { return utf8_count(str_c(s)); }
EXPORT uint32_t idrs_string_utf32_size(void *s, idrs_exception *e) { return utf8_count(str_c(s)); }
EXPORT int32_t idrs_string_empty(void *s, idrs_exception *e) { return *str_c(s) == 0; }
EXPORT int32_t idrs_string_compare(void *s, void *o, idrs_exception *e) { return strcmp(str_c(s), str_c(o)); }
EXPORT int32_t idrs_string_starts_with(void *s, void *p, idrs_exception *e)
{
    return strncmp(str_c(s), str_c(p), strlen(str_c(p))) == 0;
}
EXPORT int32_t idrs_string_ends_with(void *s, void *p, idrs_exception *e)
{
    size_t a = strlen(str_c(s)), b = strlen(str_c(p));
    return a >= b && strcmp(str_c(s) + a - b, str_c(p)) == 0;
}
EXPORT int32_t idrs_string_find(void *s, void *v, int32_t off, idrs_exception *e)
{
    const char *b = str_c(s);
    if (off < 0 || (size_t)off > strlen(b))
        return -1;
    const char *f = strstr(b + off, str_c(v));
    return f ? (int32_t)(f - b) : -1;
}
EXPORT int32_t idrs_string_rfind(void *s, void *v, int32_t off, idrs_exception *e)
{
    const char *b = str_c(s), *n = str_c(v);
    int32_t len = (int32_t)strlen(b), nl = (int32_t)strlen(n);
    int32_t start = (off < 0 || off > len - nl) ? len - nl : off;
    for (int32_t k = start; k >= 0; k--)
        if (strncmp(b + k, n, nl) == 0)
            return k;
    return -1;
}
EXPORT void *idrs_string_substr(void *s, int32_t pos, int32_t count, idrs_exception *e)
{
    const char *b = str_c(s);
    int32_t len = (int32_t)strlen(b);
    if (pos < 0 || pos > len)
    {
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, "idrs_string_substr");
        return NULL;
    }
    if (count < 0 || pos + count > len)
        count = len - pos;
    idrs_string *r = str_new("");
    str_set(r, b + pos, count);
    return r;
}
EXPORT void *idrs_string_append(void *s, void *o, idrs_exception *e)
{
    if (!s)
        return s;
    size_t a = strlen(str_c(s)), b = strlen(str_c(o));
    char *nb = malloc(a + b + 1);
    memcpy(nb, str_c(s), a);
    memcpy(nb + a, str_c(o), b + 1);
    free(((idrs_string *)s)->buf);
    ((idrs_string *)s)->buf = nb;
    ((idrs_string *)s)->len = (uint32_t)(a + b);
    return s;
}

/* ---- Objects and handles ------------------------------------------------------------ */
idrs_obj *obj_new(const char *cls)
{
    idrs_obj *o = calloc(1, sizeof *o);
    o->self = o;
    o->cls = cls;
    o->refs = 1;
    return o;
}

idrs_obj *obj_retain(idrs_obj *o)
{
    if (o)
        __atomic_add_fetch(&o->refs, 1, __ATOMIC_SEQ_CST);
    return o;
}

static void prop_free_value(prop *p)
{
    if (p->kind == P_STR)
        free(p->v.s);
    else if (p->kind == P_OBJ)
        obj_release(p->v.o);
    else if (p->kind == P_BYTES)
        free(p->v.bytes.b);
}

void obj_release(idrs_obj *o)
{
    if (!o || __atomic_sub_fetch(&o->refs, 1, __ATOMIC_SEQ_CST) > 0)
        return;
    if (o->free_data)
        o->free_data(o);
    for (prop *p = o->props, *n; p; p = n)
    {
        n = p->next;
        prop_free_value(p);
        free(p->name);
        free(p);
    }
    free(o);
}

void obj_free_data(idrs_obj *o)
{
    free(o->data);
}

int obj_is(const idrs_obj *o, const char *cls)
{
    return o && o->cls && strcmp(o->cls, cls) == 0;
}

void *handle_take(idrs_obj *o)
{
    if (!o)
        return NULL;
    ClassPointer *h = calloc(1, sizeof *h);
    h->ptr = o;
    return h;
}

void *handle_new(idrs_obj *o)
{
    return handle_take(obj_retain(o));
}

idrs_obj *O(const void *h)
{
    return h ? ((const ClassPointer *)h)->ptr : NULL;
}

idrs_obj *need(const void *h, idrs_exception *e, const char *where)
{
    idrs_obj *o = O(h);
    if (!o)
        idrs_fail(e, IDRS_ERROR_NULL_OBJECT, where);
    return o;
}

void handle_destroy(void *h)
{
    if (!h)
        return;
    obj_release(((ClassPointer *)h)->ptr);
    free(h);
}

EXPORT int32_t IsNullObject(void *h)
{
    return h == NULL || *(void **)h == NULL;
}

/* ---- Properties --------------------------------------------------------------------- */
static prop *find(const idrs_obj *o, const char *name)
{
    for (prop *p = o ? o->props : NULL; p; p = p->next)
        if (strcmp(p->name, name) == 0)
            return p;
    return NULL;
}

/* The property `name`, emptied and set to kind k (created when missing) */
static prop *slot(idrs_obj *o, const char *name, int k)
{
    prop *p = find(o, name);
    if (!p)
    {
        p = calloc(1, sizeof *p);
        p->name = strdup(name);
        p->next = o->props;
        o->props = p;
    }
    else
        prop_free_value(p);
    memset(&p->v, 0, sizeof p->v);
    p->kind = k;
    return p;
}

int has_prop(const idrs_obj *o, const char *name) { return find(o, name) != NULL; }

int64_t prop_int(const idrs_obj *o, const char *name, int64_t def)
{
    prop *p = find(o, name);
    return p && p->kind == P_INT ? p->v.i : def;
}
void set_int(idrs_obj *o, const char *name, int64_t v) { slot(o, name, P_INT)->v.i = v; }

void set_dbl(idrs_obj *o, const char *name, double v) { slot(o, name, P_DBL)->v.d = v; }

const char *prop_str(const idrs_obj *o, const char *name)
{
    prop *p = find(o, name);
    return p && p->kind == P_STR ? p->v.s : "";
}
void set_str(idrs_obj *o, const char *name, const char *v) { slot(o, name, P_STR)->v.s = strdup(v ? v : ""); }

idrs_obj *prop_obj(const idrs_obj *o, const char *name)
{
    prop *p = find(o, name);
    return p && p->kind == P_OBJ ? p->v.o : NULL;
}
void set_obj(idrs_obj *o, const char *name, idrs_obj *v)
{
    obj_retain(v); /* before the old value goes: v may be the old value */
    slot(o, name, P_OBJ)->v.o = v;
}
idrs_obj *prop_obj_new(idrs_obj *o, const char *name, const char *cls)
{
    idrs_obj *v = prop_obj(o, name);
    if (!v)
    {
        v = obj_new(cls);
        set_obj(o, name, v);
        obj_release(v);
    }
    return v;
}

IDRS_RECT prop_rect(const idrs_obj *o, const char *name)
{
    prop *p = find(o, name);
    IDRS_RECT z = {0, 0, 0, 0};
    return p && p->kind == P_RECT ? p->v.r : z;
}
void set_rect(idrs_obj *o, const char *name, IDRS_RECT v) { slot(o, name, P_RECT)->v.r = v; }

IDRS_POINT prop_point(const idrs_obj *o, const char *name)
{
    prop *p = find(o, name);
    IDRS_POINT z = {0, 0};
    return p && p->kind == P_POINT ? p->v.p : z;
}
void set_point(idrs_obj *o, const char *name, IDRS_POINT v) { slot(o, name, P_POINT)->v.p = v; }

IDRS_COLOR prop_color(const idrs_obj *o, const char *name)
{
    prop *p = find(o, name);
    IDRS_COLOR z = {0, 0, 0};
    return p && p->kind == P_COLOR ? p->v.c : z;
}
void set_color(idrs_obj *o, const char *name, IDRS_COLOR v) { slot(o, name, P_COLOR)->v.c = v; }

const uint8_t *prop_bytes(const idrs_obj *o, const char *name, uint32_t *n)
{
    prop *p = find(o, name);
    *n = p && p->kind == P_BYTES ? p->v.bytes.n : 0;
    return p && p->kind == P_BYTES ? p->v.bytes.b : NULL;
}
void set_bytes(idrs_obj *o, const char *name, const uint8_t *b, uint32_t n)
{
    uint8_t *c = malloc(n ? n : 1);
    if (n)
        memcpy(c, b, n);
    prop *p = slot(o, name, P_BYTES);
    p->v.bytes.b = c;
    p->v.bytes.n = n;
}

/* ---- Arrays ------------------------------------------------------------------------- */
typedef union
{
    idrs_obj *o;
    int32_t i;
    IDRS_POINT p;
    LanguageCandidate l;
} elem;

typedef struct
{
    int kind;
    uint32_t n, cap;
    elem *v;
} array_data;

static array_data *AD(const idrs_obj *a) { return a ? (array_data *)a->data : NULL; }

static void array_free(idrs_obj *a)
{
    arr_clear(a);
    free(AD(a)->v);
    free(AD(a));
}

idrs_obj *array_new(int kind)
{
    idrs_obj *a = obj_new("Array");
    array_data *d = calloc(1, sizeof *d);
    d->kind = kind;
    a->data = d;
    a->free_data = array_free;
    return a;
}

idrs_obj *prop_array(idrs_obj *o, const char *name, int kind)
{
    idrs_obj *a = prop_obj(o, name);
    if (!a)
    {
        a = array_new(kind);
        set_obj(o, name, a);
        obj_release(a);
    }
    return a;
}

uint32_t arr_count(const idrs_obj *a) { return AD(a) ? AD(a)->n : 0; }
int arr_kind(const idrs_obj *a) { return AD(a) ? AD(a)->kind : ARR_OBJ; }

static int arr_valid(const idrs_obj *a, uint32_t i) { return AD(a) && i < AD(a)->n; }

idrs_obj *arr_obj_at(const idrs_obj *a, uint32_t i) { return arr_valid(a, i) ? AD(a)->v[i].o : NULL; }
int32_t arr_int_at(const idrs_obj *a, uint32_t i) { return arr_valid(a, i) ? AD(a)->v[i].i : 0; }
IDRS_POINT arr_point_at(const idrs_obj *a, uint32_t i)
{
    IDRS_POINT z = {0, 0};
    return arr_valid(a, i) ? AD(a)->v[i].p : z;
}
LanguageCandidate arr_langcand_at(const idrs_obj *a, uint32_t i)
{
    LanguageCandidate z = {0, 0};
    return arr_valid(a, i) ? AD(a)->v[i].l : z;
}

/* Opens a gap at index i (i <= n) and returns it */
static elem *arr_insert(idrs_obj *a, uint32_t i)
{
    array_data *d = AD(a);
    if (d->n == d->cap)
    {
        d->cap = d->cap ? d->cap * 2 : 8;
        d->v = realloc(d->v, d->cap * sizeof *d->v);
    }
    memmove(d->v + i + 1, d->v + i, (d->n - i) * sizeof *d->v);
    d->n++;
    memset(&d->v[i], 0, sizeof d->v[i]);
    return &d->v[i];
}

void arr_add_obj(idrs_obj *a, idrs_obj *v) { arr_insert(a, AD(a)->n)->o = obj_retain(v); }
void arr_add_int(idrs_obj *a, int32_t v) { arr_insert(a, AD(a)->n)->i = v; }
void arr_add_point(idrs_obj *a, IDRS_POINT v) { arr_insert(a, AD(a)->n)->p = v; }
void arr_add_langcand(idrs_obj *a, LanguageCandidate v) { arr_insert(a, AD(a)->n)->l = v; }

static void arr_remove(idrs_obj *a, uint32_t first, uint32_t count)
{
    array_data *d = AD(a);
    if (d->kind == ARR_OBJ)
        for (uint32_t k = first; k < first + count; k++)
            obj_release(d->v[k].o);
    memmove(d->v + first, d->v + first + count, (d->n - first - count) * sizeof *d->v);
    d->n -= count;
}

void arr_clear(idrs_obj *a)
{
    if (AD(a))
        arr_remove(a, 0, AD(a)->n);
}

/* The array behind a handle, checked */
static array_data *arr_need(void *h, idrs_exception *e, const char *where)
{
    idrs_obj *a = need(h, e, where);
    if (a && !obj_is(a, "Array"))
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return NULL;
    }
    return AD(a);
}

static int index_ok(array_data *d, uint32_t i, uint32_t limit, idrs_exception *e, const char *where)
{
    if (!d)
        return 0;
    if (i >= limit)
    {
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, where);
        return 0;
    }
    return 1;
}

EXPORT uint32_t ArrayInterface_GetCount(void *h, idrs_exception *e)
{
    array_data *d = arr_need(h, e, "ArrayInterface_GetCount");
    return d ? d->n : 0;
}

/* Changes with the array's identity and content (FNV-1a over its address and elements) */
EXPORT uint64_t ArrayInterface_GetHash(void *h, idrs_exception *e)
{
    array_data *d = arr_need(h, e, "ArrayInterface_GetHash");
    uint64_t x = 14695981039346656037ULL ^ (uint64_t)(uintptr_t)O(h);
    for (size_t k = 0; d && k < d->n * sizeof *d->v; k++)
        x = (x ^ ((const uint8_t *)d->v)[k]) * 1099511628211ULL;
    return x;
}

EXPORT void *ArrayInterface_GetAt(void *h, uint32_t i, idrs_exception *e)
{
    array_data *d = arr_need(h, e, "ArrayInterface_GetAt");
    return index_ok(d, i, d ? d->n : 0, e, "ArrayInterface_GetAt") ? handle_new(d->v[i].o) : NULL;
}

EXPORT void ArrayInterface_SetAt(void *h, uint32_t i, void *v, idrs_exception *e)
{
    array_data *d = arr_need(h, e, "ArrayInterface_SetAt");
    if (!index_ok(d, i, d ? d->n : 0, e, "ArrayInterface_SetAt"))
        return;
    idrs_obj *old = d->v[i].o;
    d->v[i].o = obj_retain(O(v));
    obj_release(old);
}

EXPORT void ArrayInterface_AddTail(void *h, void *v, idrs_exception *e)
{
    if (arr_need(h, e, "ArrayInterface_AddTail"))
        arr_add_obj(O(h), O(v));
}

EXPORT void ArrayInterface_InsertAt(void *h, uint32_t i, void *v, idrs_exception *e)
{
    array_data *d = arr_need(h, e, "ArrayInterface_InsertAt");
    if (index_ok(d, i, d ? d->n + 1 : 0, e, "ArrayInterface_InsertAt"))
        arr_insert(O(h), i)->o = obj_retain(O(v));
}

EXPORT void ArrayInterface_RemoveAt(void *h, uint32_t first, uint32_t count, idrs_exception *e)
{
    array_data *d = arr_need(h, e, "ArrayInterface_RemoveAt");
    if (d && (first > d->n || count > d->n - first))
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, "ArrayInterface_RemoveAt");
    else if (d)
        arr_remove(O(h), first, count);
}

EXPORT void ArrayInterface_RemoveAll(void *h, idrs_exception *e)
{
    if (arr_need(h, e, "ArrayInterface_RemoveAll"))
        arr_clear(O(h));
}

EXPORT void ArrayInterface_Destroy(void *h, idrs_exception *e)
{
    handle_destroy(h);
}

/* Typed element access: enums (int), points and language candidates */
#define ARRAY_VALUE_OPS(NAME, T, FIELD, BYREF)                                                   \
    EXPORT T ArrayInterface_##NAME##_GetAt(void *h, uint32_t i, idrs_exception *e)              \
    {                                                                                          \
        array_data *d = arr_need(h, e, "ArrayInterface_" #NAME "_GetAt");                        \
        T z;                                                                                   \
        memset(&z, 0, sizeof z);                                                               \
        return index_ok(d, i, d ? d->n : 0, e, "ArrayInterface_" #NAME "_GetAt") ? d->v[i].FIELD : z; \
    }                                                                                          \
    EXPORT void ArrayInterface_##NAME##_SetAt(void *h, uint32_t i, T BYREF v, idrs_exception *e) \
    {                                                                                          \
        array_data *d = arr_need(h, e, "ArrayInterface_" #NAME "_SetAt");                        \
        if (index_ok(d, i, d ? d->n : 0, e, "ArrayInterface_" #NAME "_SetAt"))                  \
            d->v[i].FIELD = BYREF v;                                                           \
    }                                                                                          \
    EXPORT void ArrayInterface_##NAME##_AddTail(void *h, T BYREF v, idrs_exception *e)         \
    {                                                                                          \
        array_data *d = arr_need(h, e, "ArrayInterface_" #NAME "_AddTail");                      \
        if (d)                                                                                 \
            arr_insert(O(h), d->n)->FIELD = BYREF v;                                           \
    }                                                                                          \
    EXPORT void ArrayInterface_##NAME##_InsertAt(void *h, uint32_t i, T BYREF v, idrs_exception *e) \
    {                                                                                          \
        array_data *d = arr_need(h, e, "ArrayInterface_" #NAME "_InsertAt");                     \
        if (index_ok(d, i, d ? d->n + 1 : 0, e, "ArrayInterface_" #NAME "_InsertAt"))           \
            arr_insert(O(h), i)->FIELD = BYREF v;                                              \
    }

ARRAY_VALUE_OPS(PageOrientationArray, int32_t, i, )
ARRAY_VALUE_OPS(LanguageArray, int32_t, i, )
ARRAY_VALUE_OPS(BarcodeTypeArray, int32_t, i, )
ARRAY_VALUE_OPS(BarcodeCapabilityArray, int32_t, i, )
ARRAY_VALUE_OPS(BarcodeEncodingArray, int32_t, i, )
ARRAY_VALUE_OPS(PointArray, IDRS_POINT, p, *)
ARRAY_VALUE_OPS(LanguageCandidateArray, LanguageCandidate, l, *)

#define ARRAY_CREATE(NAME, KIND) \
    EXPORT void *ArrayInterface_Create_##NAME(idrs_exception *e) { return handle_take(array_new(KIND)); }

ARRAY_CREATE(PageOrientationArray, ARR_INT)
ARRAY_CREATE(LanguageArray, ARR_INT)
ARRAY_CREATE(BarcodeTypeArray, ARR_INT)
ARRAY_CREATE(BarcodeCapabilityArray, ARR_INT)
ARRAY_CREATE(BarcodeEncodingArray, ARR_INT)
ARRAY_CREATE(PointArray, ARR_POINT)
ARRAY_CREATE(LanguageCandidateArray, ARR_LANGCAND)
ARRAY_CREATE(CPageGraphicShapeArray, ARR_OBJ)
ARRAY_CREATE(CPageArray, ARR_OBJ)
ARRAY_CREATE(CPageTextElementArray, ARR_OBJ)
ARRAY_CREATE(CPageStyleTableCellArray, ARR_OBJ)
ARRAY_CREATE(CBarcodeSpecificOptionsArray, ARR_OBJ)
ARRAY_CREATE(CFormRadioButtonItemArray, ARR_OBJ)
ARRAY_CREATE(CBarcodeZonalSettingsArray, ARR_OBJ)
ARRAY_CREATE(CPageFontArray, ARR_OBJ)
ARRAY_CREATE(CBarcodeValidationCriteriaArray, ARR_OBJ)
ARRAY_CREATE(CPageTextElementAlternativeArray, ARR_OBJ)
ARRAY_CREATE(COcrZonalSettingsArray, ARR_OBJ)
ARRAY_CREATE(CPageSectionArray, ARR_OBJ)
ARRAY_CREATE(CFormFieldStyleArray, ARR_OBJ)
ARRAY_CREATE(CPageStyleTabulationArray, ARR_OBJ)
ARRAY_CREATE(CPolygonArray, ARR_OBJ)
ARRAY_CREATE(CBarcodeEngineConfigArray, ARR_OBJ)
ARRAY_CREATE(CPageZoneArray, ARR_OBJ)
ARRAY_CREATE(CPageStyleFontArray, ARR_OBJ)
ARRAY_CREATE(CPageParagraphListArray, ARR_OBJ)
ARRAY_CREATE(CAttachmentArray, ARR_OBJ)
ARRAY_CREATE(COcrZoneDescriptionArray, ARR_OBJ)
ARRAY_CREATE(CPageStyleParagraphArray, ARR_OBJ)
ARRAY_CREATE(CPageTextLineArray, ARR_OBJ)
ARRAY_CREATE(CBarcodeEnginePreprocessArray, ARR_OBJ)
ARRAY_CREATE(CBarcodeArray, ARR_OBJ)
ARRAY_CREATE(CDigitalSignatureArray, ARR_OBJ)
ARRAY_CREATE(CPageColumnArray, ARR_OBJ)
ARRAY_CREATE(CPageWordArray, ARR_OBJ)
ARRAY_CREATE(CFormActionArray, ARR_OBJ)
ARRAY_CREATE(CPageBookmarkArray, ARR_OBJ)
ARRAY_CREATE(CPageParagraphsGroupArray, ARR_OBJ)
ARRAY_CREATE(CFormFieldOptionItemArray, ARR_OBJ)
ARRAY_CREATE(CPageTableCellArray, ARR_OBJ)
ARRAY_CREATE(CPageParagraphArray, ARR_OBJ)
ARRAY_CREATE(CBarcodeEnginePostprocessArray, ARR_OBJ)
ARRAY_CREATE(CFormFieldArray, ARR_OBJ)

/* ---- Images ------------------------------------------------------------------------- */
uint32_t img_bpp(int32_t mode)
{
    return mode == COLOR_BW ? 1 : mode == COLOR_GREY ? 8 : 24;
}

static size_t img_bytes(const idrs_image *im)
{
    return (size_t)im->w * im->h * (im->mode == COLOR_COLOR ? 3 : 1);
}

static void image_free(idrs_obj *o)
{
    idrs_image *im = o->data;
    if (im)
        free(im->px);
    free(im);
    o->data = NULL;
}

void image_reset(idrs_obj *o, uint32_t w, uint32_t h, int32_t mode, uint32_t dpi)
{
    image_free(o);
    idrs_image *im = calloc(1, sizeof *im);
    im->w = w;
    im->h = h;
    im->mode = mode == COLOR_UNKNOWN ? COLOR_COLOR : mode;
    im->dpi = dpi;
    im->px = malloc(img_bytes(im) ? img_bytes(im) : 1);
    memset(im->px, im->mode == COLOR_BW ? 0 : 255, img_bytes(im));
    o->data = im;
    o->free_data = image_free;
}

idrs_obj *image_new(uint32_t w, uint32_t h, int32_t mode, uint32_t dpi)
{
    idrs_obj *o = obj_new("CImage");
    image_reset(o, w, h, mode, dpi);
    return o;
}

idrs_image *image_of(const idrs_obj *o)
{
    return obj_is(o, "CImage") ? o->data : NULL;
}

uint8_t img_grey(const idrs_image *im, uint32_t x, uint32_t y)
{
    size_t k = (size_t)y * im->w + x;
    if (im->mode == COLOR_BW)
        return im->px[k] ? 0 : 255;
    if (im->mode == COLOR_GREY)
        return im->px[k];
    const uint8_t *p = im->px + 3 * k;
    return (uint8_t)((p[0] * 299 + p[1] * 587 + p[2] * 114) / 1000);
}

int img_dark(const idrs_image *im, uint32_t x, uint32_t y)
{
    return img_grey(im, x, y) < 128;
}

/* ---- Logging: loggers registered by CIDRSSetup / CIDRS (setup.c) get every message ---- */
void (*idrs_log_sink)(int32_t severity, const char *message) = NULL;

void idrs_log(int32_t severity, const char *fmt, ...)
{
    if (!idrs_log_sink)
        return;
    char buf[1024];
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(buf, sizeof buf, fmt, ap);
    va_end(ap);
    idrs_log_sink(severity, buf);
}
