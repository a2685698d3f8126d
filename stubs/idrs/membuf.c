/*
 * Stand-in for the idrs engine: memory buffers (CMemoryBuffer_*), a block of bytes with a size and a
 * reserved capacity, and through them the byte[] properties of every area (membuf.h).
 */
#include "idrs.h"
#include "membuf.h"
#include <stdlib.h>
#include <string.h>

typedef struct
{
    uint8_t *b;
    uint64_t size, cap;
} membuf;

static membuf *MB(const idrs_obj *o) { return obj_is(o, "CMemoryBuffer") ? o->data : NULL; }

static void membuf_free(idrs_obj *o)
{
    free(MB(o)->b);
    free(o->data);
}

/* Capacity for at least n bytes; new bytes are zero */
static void reserve(membuf *m, uint64_t n)
{
    if (n <= m->cap && m->b)
        return;
    m->b = realloc(m->b, n ? n : 1);
    if (n > m->cap)
        memset(m->b + m->cap, 0, n - m->cap);
    m->cap = n;
}

static idrs_obj *membuf_new(const void *data, uint64_t n)
{
    idrs_obj *o = obj_new("CMemoryBuffer");
    membuf *m = calloc(1, sizeof *m);
    o->data = m;
    o->free_data = membuf_free;
    reserve(m, n);
    if (data && n)
        memcpy(m->b, data, n);
    m->size = n;
    return o;
}

static membuf *mb_need(void *h, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    if (o && !MB(o))
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
    return MB(o);
}

EXPORT void *CMemoryBuffer_Create(uint32_t size, idrs_exception *e) { return handle_take(membuf_new(NULL, size)); }

/* A copy of the caller's bytes */
EXPORT void *CMemoryBuffer_Create2(const void *data, uint32_t size, idrs_exception *e)
{
    if (!data && size)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CMemoryBuffer_Create2");
        return NULL;
    }
    return handle_take(membuf_new(data, size));
}

EXPORT void CMemoryBuffer_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

/* A new block of size bytes, zero, in place of the old one */
EXPORT void CMemoryBuffer_Allocate(void *h, uint32_t size, idrs_exception *e)
{
    membuf *m = mb_need(h, e, "CMemoryBuffer_Allocate");
    if (!m)
        return;
    free(m->b);
    m->b = NULL;
    m->cap = m->size = 0;
    reserve(m, size);
    m->size = size;
}

/* Keeps the first bytes; bytes added are zero */
EXPORT void CMemoryBuffer_Resize(void *h, uint64_t size, idrs_exception *e)
{
    membuf *m = mb_need(h, e, "CMemoryBuffer_Resize");
    if (!m)
        return;
    reserve(m, size);
    if (size > m->size)
        memset(m->b + m->size, 0, size - m->size);
    m->size = size;
}

EXPORT void CMemoryBuffer_ReserveCapacity(void *h, uint64_t cap, idrs_exception *e)
{
    membuf *m = mb_need(h, e, "CMemoryBuffer_ReserveCapacity");
    if (m)
        reserve(m, cap);
}

EXPORT uint64_t CMemoryBuffer_GetReservedCapacity(void *h, idrs_exception *e)
{
    membuf *m = mb_need(h, e, "CMemoryBuffer_GetReservedCapacity");
    return m ? m->cap : 0;
}

EXPORT void *CMemoryBuffer_GetData(void *h, idrs_exception *e)
{
    membuf *m = mb_need(h, e, "CMemoryBuffer_GetData");
    return m ? m->b : NULL;
}

EXPORT uint32_t CMemoryBuffer_GetSize(void *h, idrs_exception *e)
{
    membuf *m = mb_need(h, e, "CMemoryBuffer_GetSize");
    return m ? (uint32_t)m->size : 0;
}

/* ---- byte[] properties ------------------------------------------------------------------ */
void membuf_store(idrs_obj *o, const char *name, void *buffer)
{
    membuf *m = MB(O(buffer));
    if (m)
        set_bytes(o, name, m->b, (uint32_t)m->size);
    else
        set_int(o, name, 0); /* not bytes: prop_bytes finds none, the getter returns null */
    handle_destroy(buffer);
}

void *membuf_handle(const idrs_obj *o, const char *name)
{
    uint32_t n;
    const uint8_t *b = prop_bytes(o, name, &n);
    return b ? handle_take(membuf_new(b, n)) : NULL;
}
