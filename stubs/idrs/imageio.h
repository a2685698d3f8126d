/*
 * Stand-in for the idrs engine: what the image files (image.c, imageio.c, page.c) share, and the
 * entry through which CImageIO loads every image or page (files and IByteStreams).
 */
#ifndef IDRS_IMAGEIO_H
#define IDRS_IMAGEIO_H

#include "idrs.h"
#include <stdio.h>

/* Loads image `index` from the IByteStream handle `stream` or, when stream is NULL, from the file
 * `path`: the registered IBaseImagePlugins are asked first (CanLoadFile, then LoadImage or
 * GetPageCount), then the stand-in reads PNM (P4, P5, P6; resolution in a "# dpi N" comment).
 * Returns a new CImage, or a new CPage over it when as_page is set (the caller owns the reference),
 * or NULL with e set (where names the entry point). When count is not NULL, stores the number of
 * images instead and returns NULL. */
idrs_obj *imageio_load(void *stream, const char *path, uint32_t index, int as_page, uint32_t *count,
                       idrs_exception *e, const char *where);

/* The stand-in's own PDFs (pdf.c): pdf_is tells one by its bytes; pdf_load reads d[0..n) as
 * imageio_load does, with the PdfLoadOptions of the CImageIO io (NULL: the defaults). */
int pdf_is(const uint8_t *d, size_t n);
idrs_obj *pdf_load(idrs_obj *io, const uint8_t *d, size_t n, uint32_t index, int as_page, uint32_t *count,
                   idrs_exception *e, const char *where);

/* The rest of the open file f in a new malloc'd block, its length in n (imageio.c) */
uint8_t *file_read_all(FILE *f, size_t *n);

/* A deep copy of an image: bitmap, resolution and its IDRS (image.c) */
idrs_obj *image_clone(const idrs_obj *img);

/* A new CPage whose source image is img and work image a copy of it (page.c) */
idrs_obj *page_from_image(idrs_obj *img);

/* The image a page is analysed or recognised from: its work image, else its source image (page.c) */
idrs_obj *page_work_image(const idrs_obj *page);

#endif
