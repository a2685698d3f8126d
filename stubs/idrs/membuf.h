/*
 * Stand-in for the idrs engine: byte[] properties. The C# glue hands every byte[] to a setter as a new
 * CMemoryBuffer handle (WGMemoryBuffer.GetWGMemoryStream) that the setter owns, and a getter returns a
 * new CMemoryBuffer handle that C# copies out and destroys (WGMemoryBuffer.GetBytes).
 */
#ifndef IDRS_MEMBUF_H
#define IDRS_MEMBUF_H

#include "idrs.h"

/* For a setter: stores a copy of the buffer's bytes in the property `name` of o, and destroys the
 * buffer handle. A NULL handle (C# null) leaves the property unset again. */
void membuf_store(idrs_obj *o, const char *name, void *buffer);

/* For a getter: a new CMemoryBuffer handle holding the bytes of the property `name`, NULL when unset. */
void *membuf_handle(const idrs_obj *o, const char *name);

#endif
