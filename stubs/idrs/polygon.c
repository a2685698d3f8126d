/*
 * Stand-in for the idrs engine: polygons (CPolygon_*) and the geometry on them (CPolygonUtils_*).
 * A CPolygon keeps its corners in order in the point array "Points"; its bounding box is computed
 * from them. The tests of CPolygonUtils are computed for real: a point lies in a polygon when it is
 * inside or on its border (even-odd rule), two shapes intersect when their borders cross or one holds
 * a corner of the other, and a rectangle is four corners joined by perpendicular sides.
 */
#include "idrs.h"
#include <stdlib.h>

/* ---- CPolygon ---- */
/* A CPolygon holding the 4 corners of r, under "Points" (the CPolygon_GetPoints suffix) */
idrs_obj *polygon_of(IDRS_RECT r)
{
    idrs_obj *p = obj_new("CPolygon");
    idrs_obj *pts = prop_array(p, "Points", ARR_POINT);
    IDRS_POINT c[4] = {{r.iLeft, r.iTop}, {r.iRight, r.iTop}, {r.iRight, r.iBottom}, {r.iLeft, r.iBottom}};
    for (int i = 0; i < 4; i++)
        arr_add_point(pts, c[i]);
    return p;
}

EXPORT void *CPolygon_Create(IDRS_RECT *r, idrs_exception *e)
{
    if (!r)
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CPolygon_Create");
        return NULL;
    }
    return handle_take(polygon_of(*r));
}

/* A polygon holding a copy of the caller's points */
EXPORT void *CPolygon_Create2(void *points, idrs_exception *e)
{
    idrs_obj *src = need(points, e, "CPolygon_Create2");
    if (!src)
        return NULL;
    idrs_obj *p = obj_new("CPolygon");
    idrs_obj *pts = prop_array(p, "Points", ARR_POINT);
    for (uint32_t i = 0; i < arr_count(src); i++)
        arr_add_point(pts, arr_point_at(src, i));
    return handle_take(p);
}

EXPORT void CPolygon_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

PROP_ARR(CPolygon, Points, ARR_POINT)

/* The smallest rectangle holding every point of the polygon p */
IDRS_RECT polygon_box(const idrs_obj *p)
{
    const idrs_obj *pts = prop_obj(p, "Points");
    IDRS_RECT r = {0, 0, 0, 0};
    for (uint32_t i = 0; i < arr_count(pts); i++)
    {
        IDRS_POINT q = arr_point_at(pts, i);
        if (i == 0 || q.iX < r.iLeft) r.iLeft = q.iX;
        if (i == 0 || q.iY < r.iTop) r.iTop = q.iY;
        if (i == 0 || q.iX > r.iRight) r.iRight = q.iX;
        if (i == 0 || q.iY > r.iBottom) r.iBottom = q.iY;
    }
    return r;
}

EXPORT IDRS_RECT CPolygon_GetBoundingBox(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPolygon_GetBoundingBox");
    IDRS_RECT z = {0, 0, 0, 0};
    return o ? polygon_box(o) : z;
}

/* ---- CPolygonUtils ---- */
typedef struct { uint32_t n; IDRS_POINT *p; } shape;

static shape shape_of(const idrs_obj *poly)
{
    const idrs_obj *pts = prop_obj(poly, "Points");
    shape s = {arr_count(pts), malloc((arr_count(pts) + 1) * sizeof(IDRS_POINT))};
    for (uint32_t i = 0; i < s.n; i++)
        s.p[i] = arr_point_at(pts, i);
    return s;
}

static shape shape_of_rect(const IDRS_RECT *r)
{
    shape s = {4, malloc(4 * sizeof(IDRS_POINT))};
    s.p[0] = (IDRS_POINT){r->iLeft, r->iTop};
    s.p[1] = (IDRS_POINT){r->iRight, r->iTop};
    s.p[2] = (IDRS_POINT){r->iRight, r->iBottom};
    s.p[3] = (IDRS_POINT){r->iLeft, r->iBottom};
    return s;
}

/* Sign of the turn a -> b -> c */
static int turn(IDRS_POINT a, IDRS_POINT b, IDRS_POINT c)
{
    int64_t v = (int64_t)(b.iX - a.iX) * (c.iY - a.iY) - (int64_t)(b.iY - a.iY) * (c.iX - a.iX);
    return (v > 0) - (v < 0);
}

/* q lies on the segment a-b */
static int on_segment(IDRS_POINT a, IDRS_POINT b, IDRS_POINT q)
{
    return turn(a, b, q) == 0 && q.iX >= (a.iX < b.iX ? a.iX : b.iX) && q.iX <= (a.iX > b.iX ? a.iX : b.iX) &&
           q.iY >= (a.iY < b.iY ? a.iY : b.iY) && q.iY <= (a.iY > b.iY ? a.iY : b.iY);
}

static int segments_cross(IDRS_POINT a, IDRS_POINT b, IDRS_POINT c, IDRS_POINT d)
{
    int t1 = turn(a, b, c), t2 = turn(a, b, d), t3 = turn(c, d, a), t4 = turn(c, d, b);
    if (t1 * t2 < 0 && t3 * t4 < 0)
        return 1;
    return on_segment(a, b, c) || on_segment(a, b, d) || on_segment(c, d, a) || on_segment(c, d, b);
}

/* q inside s or on its border */
static int contains(const shape *s, IDRS_POINT q)
{
    int in = 0;
    for (uint32_t i = 0, j = s->n - 1; s->n && i < s->n; j = i++)
    {
        IDRS_POINT a = s->p[i], b = s->p[j];
        if (on_segment(a, b, q))
            return 1;
        if ((a.iY > q.iY) != (b.iY > q.iY) &&
            q.iX < (double)(b.iX - a.iX) * (q.iY - a.iY) / (double)(b.iY - a.iY) + a.iX)
            in = !in;
    }
    return in;
}

static int intersects(const shape *s, const shape *t)
{
    if (!s->n || !t->n)
        return 0;
    for (uint32_t i = 0; i < s->n; i++)
        for (uint32_t j = 0; j < t->n; j++)
            if (segments_cross(s->p[i], s->p[(i + 1) % s->n], t->p[j], t->p[(j + 1) % t->n]))
                return 1;
    return contains(s, t->p[0]) || contains(t, s->p[0]);
}

EXPORT int32_t CPolygonUtils_ContainsPoint(void *poly, IDRS_POINT *q, idrs_exception *e)
{
    idrs_obj *o = need(poly, e, "CPolygonUtils_ContainsPoint");
    if (!o || !q)
        return 0;
    shape s = shape_of(o);
    int r = contains(&s, *q);
    free(s.p);
    return r;
}

EXPORT int32_t CPolygonUtils_IsRectangle(void *poly, idrs_exception *e)
{
    idrs_obj *o = need(poly, e, "CPolygonUtils_IsRectangle");
    if (!o)
        return 0;
    shape s = shape_of(o);
    int r = s.n == 4;
    for (uint32_t i = 0; r && i < 4; i++)
    {
        IDRS_POINT a = s.p[i], b = s.p[(i + 1) % 4], c = s.p[(i + 2) % 4];
        int64_t dot = (int64_t)(b.iX - a.iX) * (c.iX - b.iX) + (int64_t)(b.iY - a.iY) * (c.iY - b.iY);
        r = dot == 0 && (a.iX != b.iX || a.iY != b.iY);
    }
    free(s.p);
    return r;
}

EXPORT int32_t CPolygonUtils_IntersectsRectangle(void *poly, IDRS_RECT *rc, idrs_exception *e)
{
    idrs_obj *o = need(poly, e, "CPolygonUtils_IntersectsRectangle");
    if (!o || !rc)
        return 0;
    shape s = shape_of(o), t = shape_of_rect(rc);
    int r = intersects(&s, &t);
    free(s.p);
    free(t.p);
    return r;
}

EXPORT int32_t CPolygonUtils_IntersectsPolygon(void *poly1, void *poly2, idrs_exception *e)
{
    idrs_obj *a = need(poly1, e, "CPolygonUtils_IntersectsPolygon");
    idrs_obj *b = need(poly2, e, "CPolygonUtils_IntersectsPolygon");
    if (!a || !b)
        return 0;
    shape s = shape_of(a), t = shape_of(b);
    int r = intersects(&s, &t);
    free(s.p);
    free(t.p);
    return r;
}
