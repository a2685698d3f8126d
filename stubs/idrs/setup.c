/*
 * Stand-in for the idrs engine: setting up the SDK and logging its messages.
 * CIDRS (engine instances), CIDRSSetup (licence check and settings), CIDRSLicense, and the
 * loggers (ILogger, CConsoleLogger, CFileLogger). The licence check always refuses: the
 * stand-in accepts no key. Every message of idrs_log/idrs_fail reaches the loggers
 * registered with CIDRSSetup_SetLoggerCallback and CIDRS_SetLoggerCallback at or above their level.
 */
#define _GNU_SOURCE
#include "idrs.h"
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* Guards the registered loggers, the live CIDRS list and the settings */
static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

/* ---- Loggers -------------------------------------------------------------------------- */
typedef void (*PtrOnReceivedMessageFn)(int32_t evSeverityLevel, void *strMessage);

static const char *severity_name(int32_t sev)
{
    static const char *names[] = {"DEBUG", "INFO", "WARNING", "ERROR", "CRITICAL"};
    return sev >= SEV_DEBUG && sev <= SEV_CRITICAL ? names[sev] : "MESSAGE";
}

static void file_append(const char *path, int32_t sev, const char *msg, idrs_exception *e, const char *where)
{
    FILE *f = fopen(path, "a");
    if (!f)
    {
        idrs_fail(e, IDRS_ERROR_FILE_OPEN, where);
        return;
    }
    fprintf(f, "[%s] %s\n", severity_name(sev), msg);
    fclose(f);
}

/* Sends one message to a logger object: a caller's ILogger, a CConsoleLogger or a CFileLogger */
static void logger_send(idrs_obj *l, int32_t sev, const char *msg, idrs_exception *e)
{
    if (obj_is(l, "ILogger"))
    {
        PtrOnReceivedMessageFn fn = (PtrOnReceivedMessageFn)l->data;
        if (!fn) /* the managed side destroyed it */
            return;
        idrs_string *s = str_new(msg); /* borrowed by the callback */
        fn(sev, s);
        free(s->buf);
        free(s);
    }
    else if (obj_is(l, "CConsoleLogger"))
    {
        printf("[%s] %s\n", severity_name(sev), msg);
        fflush(stdout);
    }
    else if (obj_is(l, "CFileLogger"))
        file_append(prop_str(l, "FilePath"), sev, msg, e, "CFileLogger_OnReceivedMessage");
    else
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "ILogger_OnReceivedMessage");
}

EXPORT void *ILogger_Create(PtrOnReceivedMessageFn fn, idrs_exception *e)
{
    idrs_obj *o = obj_new("ILogger");
    o->data = (void *)fn;
    return handle_take(o);
}

/* The managed logger goes with its handle: the stand-in stops calling it. */
EXPORT void ILogger_Destroy(void *h, idrs_exception *e)
{
    idrs_obj *o = O(h);
    if (obj_is(o, "ILogger"))
    {
        pthread_mutex_lock(&g_lock);
        o->data = NULL;
        pthread_mutex_unlock(&g_lock);
    }
    handle_destroy(h);
}

EXPORT void ILogger_OnReceivedMessage(void *h, int32_t sev, void *msg, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "ILogger_OnReceivedMessage");
    if (o)
        logger_send(o, sev, str_c(msg), e);
}

LIFECYCLE(CConsoleLogger)

EXPORT void CConsoleLogger_OnReceivedMessage(void *h, int32_t sev, void *msg, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CConsoleLogger_OnReceivedMessage");
    if (o)
        logger_send(o, sev, str_c(msg), e);
}

EXPORT void *CFileLogger_Create(void *path, idrs_exception *e)
{
    if (!*str_c(path))
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CFileLogger_Create");
        return NULL;
    }
    FILE *f = fopen(str_c(path), "a");
    if (!f)
    {
        idrs_fail(e, IDRS_ERROR_FILE_OPEN, "CFileLogger_Create");
        return NULL;
    }
    fclose(f);
    idrs_obj *o = obj_new("CFileLogger");
    set_str(o, "FilePath", str_c(path));
    return handle_take(o);
}

EXPORT void CFileLogger_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT void CFileLogger_OnReceivedMessage(void *h, int32_t sev, void *msg, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CFileLogger_OnReceivedMessage");
    if (o)
        logger_send(o, sev, str_c(msg), e);
}

/* ---- Registered loggers and the sink ---------------------------------------------------- */
/* The logger of CIDRSSetup_SetLoggerCallback; those of CIDRS_SetLoggerCallback are the
   "Logger"/"LoggerLevel" properties of each live CIDRS. */
static idrs_obj *g_setup_logger;
static int32_t g_setup_level;

typedef struct live { struct live *next; idrs_obj *o; } live;
static live *g_instances;

static __thread int t_in_sink; /* a message a logger raises is not sent again */

static void sink(int32_t sev, const char *msg)
{
    if (t_in_sink)
        return;
    idrs_obj *targets[64];
    int n = 0;
    pthread_mutex_lock(&g_lock);
    if (g_setup_logger && sev >= g_setup_level)
        targets[n++] = obj_retain(g_setup_logger);
    for (live *l = g_instances; l && n < 64; l = l->next)
    {
        idrs_obj *lg = prop_obj(l->o, "Logger");
        int dup = 0;
        for (int k = 0; k < n; k++)
            dup |= targets[k] == lg;
        if (lg && !dup && sev >= prop_int(l->o, "LoggerLevel", SEV_DEBUG))
            targets[n++] = obj_retain(lg);
    }
    pthread_mutex_unlock(&g_lock);
    t_in_sink = 1;
    for (int k = 0; k < n; k++)
    {
        logger_send(targets[k], sev, msg, NULL);
        obj_release(targets[k]);
    }
    t_in_sink = 0;
}

__attribute__((constructor)) static void setup_init(void)
{
    idrs_log_sink = sink;
}

/* ---- CIDRS --------------------------------------------------------------------------- */
static void cidrs_free(idrs_obj *o)
{
    pthread_mutex_lock(&g_lock);
    for (live **p = &g_instances; *p; p = &(*p)->next)
        if ((*p)->o == o)
        {
            live *d = *p;
            *p = d->next;
            free(d);
            break;
        }
    pthread_mutex_unlock(&g_lock);
}

EXPORT void *CIDRS_Create(idrs_exception *e)
{
    idrs_obj *o = obj_new("CIDRS");
    o->free_data = cidrs_free;
    live *l = calloc(1, sizeof *l);
    l->o = o;
    pthread_mutex_lock(&g_lock);
    l->next = g_instances;
    g_instances = l;
    pthread_mutex_unlock(&g_lock);
    idrs_log(SEV_INFO, "CIDRS_Create: engine instance created (idrs stand-in)");
    return handle_take(o);
}

EXPORT void CIDRS_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

EXPORT void CIDRS_SetLoggerCallback(void *h, void *logger, int32_t level, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CIDRS_SetLoggerCallback");
    if (!o)
        return;
    pthread_mutex_lock(&g_lock);
    set_obj(o, "Logger", O(logger));
    set_int(o, "LoggerLevel", level);
    pthread_mutex_unlock(&g_lock);
}

/* ---- CIDRSSetup ---------------------------------------------------------------------- */
static idrs_obj *g_settings; /* class "CIDRSSetup": the settings, stored by name */

static idrs_obj *settings(void)
{
    if (!g_settings)
        g_settings = obj_new("CIDRSSetup");
    return g_settings;
}

#define SETUP_STR(NAME)                                                \
    EXPORT void *CIDRSSetup_Get##NAME(idrs_exception *e)               \
    {                                                                  \
        pthread_mutex_lock(&g_lock);                                   \
        void *s = str_new(prop_str(settings(), #NAME));                \
        pthread_mutex_unlock(&g_lock);                                 \
        return s;                                                      \
    }                                                                  \
    EXPORT void CIDRSSetup_Set##NAME(void *v, idrs_exception *e)       \
    {                                                                  \
        pthread_mutex_lock(&g_lock);                                   \
        set_str(settings(), #NAME, str_c(v));                          \
        pthread_mutex_unlock(&g_lock);                                 \
    }

SETUP_STR(TemporaryFolder)
SETUP_STR(InternalLibraryPath)
SETUP_STR(ResourcesPath)

EXPORT uint32_t CIDRSSetup_GetDocumentStorageWorkerThreads(idrs_exception *e)
{
    pthread_mutex_lock(&g_lock);
    uint32_t n = (uint32_t)prop_int(settings(), "DocumentStorageWorkerThreads", 0);
    pthread_mutex_unlock(&g_lock);
    return n;
}

EXPORT void CIDRSSetup_SetDocumentStorageWorkerThreads(uint32_t n, idrs_exception *e)
{
    pthread_mutex_lock(&g_lock);
    set_int(settings(), "DocumentStorageWorkerThreads", n);
    pthread_mutex_unlock(&g_lock);
}

EXPORT void CIDRSSetup_SetupExtraSettings(void *v, idrs_exception *e)
{
    pthread_mutex_lock(&g_lock);
    set_str(settings(), "ExtraSettings", str_c(v));
    pthread_mutex_unlock(&g_lock);
}

EXPORT void *CIDRSSetup_GetIdrsRevision(idrs_exception *e)
{
    return str_new("16.0-stand-in");
}

EXPORT void *CIDRSSetup_GetIdrsDescription(idrs_exception *e)
{
    return str_new("idrs engine stand-in (libidrsc16): plain C, no licensed modules, no glyph recognition");
}

EXPORT void CIDRSSetup_SetLoggerCallback(void *logger, int32_t level, idrs_exception *e)
{
    idrs_obj *old;
    pthread_mutex_lock(&g_lock);
    old = g_setup_logger;
    g_setup_logger = obj_retain(O(logger));
    g_setup_level = level;
    pthread_mutex_unlock(&g_lock);
    obj_release(old);
}

/* The licence check: the stand-in accepts no key. */
EXPORT void CIDRSSetup_SetupModule(void *lic, idrs_exception *e)
{
    idrs_obj *o = need(lic, e, "CIDRSSetup_SetupModule");
    if (!o)
        return;
    idrs_log(SEV_INFO, "CIDRSSetup_SetupModule: checking the licence of module %d",
             (int)prop_int(o, "Module", 0));
    idrs_log(SEV_ERROR, "CIDRSSetup_SetupModule: licence refused for module %d: the idrs stand-in accepts no key",
             (int)prop_int(o, "Module", 0));
    idrs_fail(e, IDRS_ERROR_LICENSE, "CIDRSSetup_SetupModule");
}

EXPORT int32_t CIDRSSetup_IsModuleReady(int32_t module, idrs_exception *e) { return 0; }
EXPORT int32_t CIDRSSetup_IsExtensionReady(int32_t ext, idrs_exception *e) { return 0; }

/* Drops the setup logger (its managed side goes after this call); reports success. */
EXPORT int32_t CIDRSSetup_Unload(idrs_exception *e)
{
    CIDRSSetup_SetLoggerCallback(NULL, SEV_DEBUG, e);
    return 1;
}

/* ---- CIDRSLicense -------------------------------------------------------------------- */
/* Enabled extensions: the "Extensions" array (ints, in the order enabled), each key under "Key<n>" */
LIFECYCLE(CIDRSLicense)

EXPORT void *CIDRSLicense_Create2(int32_t module, int32_t type, void *key, idrs_exception *e)
{
    idrs_obj *o = obj_new("CIDRSLicense");
    set_int(o, "Module", module);
    set_int(o, "LicenseType", type);
    set_str(o, "SoftwareKey", str_c(key));
    return handle_take(o);
}

#define LIC(where) idrs_obj *o = need(h, e, "CIDRSLicense_" where)

EXPORT int32_t CIDRSLicense_GetModule(void *h, idrs_exception *e) { LIC("GetModule"); return o ? (int32_t)prop_int(o, "Module", 0) : 0; }
EXPORT int32_t CIDRSLicense_GetLicenseType(void *h, idrs_exception *e) { LIC("GetLicenseType"); return o ? (int32_t)prop_int(o, "LicenseType", 0) : 0; }
EXPORT void CIDRSLicense_SetLicenseType(void *h, int32_t v, idrs_exception *e) { LIC("SetLicenseType"); if (o) set_int(o, "LicenseType", v); }
EXPORT void *CIDRSLicense_GetSoftwareKey(void *h, idrs_exception *e) { LIC("GetSoftwareKey"); return o ? str_new(prop_str(o, "SoftwareKey")) : NULL; }
/* A licence made without a module (CIDRSLicense_Create) is the null licence */
EXPORT int32_t CIDRSLicense_IsNull(void *h, idrs_exception *e) { LIC("IsNull"); return o ? !has_prop(o, "Module") : 1; }

static int ext_index(idrs_obj *o, int32_t ext)
{
    idrs_obj *a = prop_obj(o, "Extensions");
    for (uint32_t i = 0; i < arr_count(a); i++)
        if (arr_int_at(a, i) == ext)
            return (int)i;
    return -1;
}

static const char *key_name(char *buf, int32_t ext)
{
    sprintf(buf, "Key%d", ext);
    return buf;
}

EXPORT int32_t CIDRSLicense_IsExtensionEnabled(void *h, int32_t ext, idrs_exception *e)
{
    LIC("IsExtensionEnabled");
    return o && ext_index(o, ext) >= 0;
}

EXPORT void *CIDRSLicense_GetExtensionSoftwareKey(void *h, int32_t ext, idrs_exception *e)
{
    LIC("GetExtensionSoftwareKey");
    char buf[32];
    return o ? str_new(prop_str(o, key_name(buf, ext))) : NULL;
}

EXPORT void CIDRSLicense_EnableExtension(void *h, int32_t ext, void *key, idrs_exception *e)
{
    LIC("EnableExtension");
    char buf[32];
    if (!o)
        return;
    if (ext_index(o, ext) < 0)
        arr_add_int(prop_array(o, "Extensions", ARR_INT), ext);
    set_str(o, key_name(buf, ext), str_c(key));
}

EXPORT void CIDRSLicense_DisableExtension(void *h, int32_t ext, idrs_exception *e)
{
    LIC("DisableExtension");
    char buf[32];
    int i = o ? ext_index(o, ext) : -1;
    if (i < 0)
        return;
    /* rebuild the array without it */
    idrs_obj *a = prop_obj(o, "Extensions"), *b = array_new(ARR_INT);
    for (uint32_t k = 0; k < arr_count(a); k++)
        if ((int)k != i)
            arr_add_int(b, arr_int_at(a, k));
    set_obj(o, "Extensions", b);
    obj_release(b);
    set_str(o, key_name(buf, ext), "");
}

EXPORT uint32_t CIDRSLicense_GetExtensionCount(void *h, idrs_exception *e)
{
    LIC("GetExtensionCount");
    return o ? arr_count(prop_obj(o, "Extensions")) : 0;
}

EXPORT int32_t CIDRSLicense_GetExtensionAt(void *h, uint32_t i, idrs_exception *e)
{
    LIC("GetExtensionAt");
    if (!o)
        return 0;
    if (i >= arr_count(prop_obj(o, "Extensions")))
    {
        idrs_fail(e, IDRS_ERROR_OUT_OF_RANGE, "CIDRSLicense_GetExtensionAt");
        return -1;
    }
    return arr_int_at(prop_obj(o, "Extensions"), i);
}
