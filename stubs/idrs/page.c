/*
 * Stand-in for the idrs engine: pages (CPage_*). A page holds its source image ("SourceImage"), the
 * work image the operations and the recognition use ("WorkImage", a copy of the source when the page
 * is made from an image), a background image and its page content ("PageContent", an empty
 * CPageContent until one is set). Its size and resolution are those of its work image, else its source.
 */
#include "idrs.h"
#include "imageio.h"

idrs_obj *page_from_image(idrs_obj *img)
{
    idrs_obj *p = obj_new("CPage");
    idrs_obj *work = image_clone(img);
    set_obj(p, "SourceImage", img);
    set_obj(p, "WorkImage", work);
    obj_release(work);
    set_obj(p, "IDRS", prop_obj(img, "IDRS"));
    return p;
}

idrs_obj *page_work_image(const idrs_obj *page)
{
    idrs_obj *img = prop_obj(page, "WorkImage");
    return img ? img : prop_obj(page, "SourceImage");
}

EXPORT void *CPage_Create(void *idrs, idrs_exception *e)
{
    if (!need(idrs, e, "CPage_Create"))
        return NULL;
    idrs_obj *p = obj_new("CPage");
    set_obj(p, "IDRS", O(idrs));
    return handle_take(p);
}

EXPORT void *CPage_Create2(void *img, idrs_exception *e)
{
    idrs_obj *o = need(img, e, "CPage_Create2");
    return o ? handle_take(page_from_image(o)) : NULL;
}

EXPORT void CPage_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

PROP_OBJ(CPage, WorkImage)
PROP_OBJ(CPage, BackgroundImage)

EXPORT void *CPage_GetSourceImage(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPage_GetSourceImage");
    return o ? handle_new(prop_obj(o, "SourceImage")) : NULL;
}

/* A page without a work image takes a copy of its new source image as one */
EXPORT void CPage_SetSourceImage(void *h, void *img, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPage_SetSourceImage");
    if (!o)
        return;
    set_obj(o, "SourceImage", O(img));
    if (O(img) && !prop_obj(o, "WorkImage"))
    {
        idrs_obj *work = image_clone(O(img));
        set_obj(o, "WorkImage", work);
        obj_release(work);
    }
}

EXPORT void *CPage_GetPageContent(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPage_GetPageContent");
    return o ? handle_new(prop_obj_new(o, "PageContent", "CPageContent")) : NULL;
}

EXPORT void CPage_SetPageContent(void *h, void *v, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPage_SetPageContent");
    if (o)
        set_obj(o, "PageContent", O(v));
}

static const idrs_image *page_image(void *h, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    const idrs_image *im = image_of(prop_obj(o, "WorkImage"));
    return im ? im : image_of(prop_obj(o, "SourceImage"));
}

EXPORT uint32_t CPage_GetWidth(void *h, idrs_exception *e)
{
    const idrs_image *im = page_image(h, e, "CPage_GetWidth");
    return im ? im->w : 0;
}

EXPORT uint32_t CPage_GetHeight(void *h, idrs_exception *e)
{
    const idrs_image *im = page_image(h, e, "CPage_GetHeight");
    return im ? im->h : 0;
}

EXPORT uint32_t CPage_GetResolution(void *h, idrs_exception *e)
{
    const idrs_image *im = page_image(h, e, "CPage_GetResolution");
    return im ? im->dpi : 0;
}
