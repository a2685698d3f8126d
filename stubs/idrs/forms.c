/*
 * Stand-in for the idrs engine: the interactive forms of a page (CPageInteractiveForm_*), their fields
 * (CFormField_* and the field kinds CFormCheckboxField_*, CFormCombedTextField_*, CFormDropdownField_*,
 * CFormListBoxField_*, CFormRadioButtonField_*, CFormRadioButtonItem_*, CFormTextField_*,
 * CFormPasswordField_*, CFormFieldGroup_*), their option items, styles and actions (CFormFieldOptionItem_*,
 * CFormFieldStyle_*, CFormAction_*, CFormJavaScriptAction_*).
 * Every property is stored under the Get/Set suffix of its entry point, so the functions of CFormField
 * accept every kind of field. A field knows its kind ("FormFieldType"); an action is stored per event
 * under "FormAction<event>". A field's parent is the live group or radio button field that holds it.
 */
#include "idrs.h"
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* FormFieldType values, and the class of each */
enum { FF_TEXT, FF_COMBED, FF_PASSWORD, FF_CHECKBOX, FF_RADIO_ITEM, FF_RADIO, FF_GROUP, FF_DROPDOWN, FF_LISTBOX };
static const char *const field_class[] = {
    "CFormTextField", "CFormCombedTextField", "CFormPasswordField", "CFormCheckboxField",
    "CFormRadioButtonItem", "CFormRadioButtonField", "CFormFieldGroup", "CFormDropdownField", "CFormListBoxField"};
enum { FFBS_SOLID = 2, FFTA_LEFT = 2, FA_JAVASCRIPT = 0 };

/* ---- Containers: the live groups and radio button fields, to find a field's parent ---------------- */
static pthread_mutex_t containers_lock = PTHREAD_MUTEX_INITIALIZER;
static idrs_obj **containers;
static size_t n_containers, cap_containers;

static void container_gone(idrs_obj *o)
{
    pthread_mutex_lock(&containers_lock);
    for (size_t k = 0; k < n_containers; k++)
        if (containers[k] == o)
        {
            containers[k] = containers[--n_containers];
            break;
        }
    pthread_mutex_unlock(&containers_lock);
}

static idrs_obj *field_new(int32_t type)
{
    if (type < FF_TEXT || type > FF_LISTBOX)
        return NULL;
    idrs_obj *o = obj_new(field_class[type]);
    set_int(o, "FormFieldType", type);
    if (type == FF_GROUP || type == FF_RADIO)
    {
        o->free_data = container_gone;
        pthread_mutex_lock(&containers_lock);
        if (n_containers == cap_containers)
            containers = realloc(containers, (cap_containers = cap_containers ? 2 * cap_containers : 16) * sizeof *containers);
        containers[n_containers++] = o;
        pthread_mutex_unlock(&containers_lock);
    }
    return o;
}

static int arr_has(const idrs_obj *a, const idrs_obj *v)
{
    for (uint32_t i = 0; i < arr_count(a); i++)
        if (arr_obj_at(a, i) == v)
            return 1;
    return 0;
}

/* A new handle to the group or radio button field holding o, or NULL */
static void *parent_of(const idrs_obj *o)
{
    void *r = NULL;
    pthread_mutex_lock(&containers_lock);
    for (size_t k = 0; k < n_containers && !r; k++)
    {
        idrs_obj *c = containers[k];
        int refs = __atomic_load_n(&c->refs, __ATOMIC_SEQ_CST);
        if ((arr_has(prop_obj(c, "Children"), o) || arr_has(prop_obj(c, "RadioButtonItems"), o)) &&
            refs > 0 && __atomic_compare_exchange_n(&c->refs, &refs, refs + 1, 0, __ATOMIC_SEQ_CST, __ATOMIC_SEQ_CST))
            r = handle_take(c);
    }
    pthread_mutex_unlock(&containers_lock);
    return r;
}

/* ---- Shared shapes -------------------------------------------------------------------------------- */
#define FIELD_LIFECYCLE(CLS, TYPE) \
    EXPORT void *CLS##_Create(idrs_exception *e) { return handle_take(field_new(TYPE)); } \
    EXPORT void CLS##_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }

/* An action per event, stored under "FormAction<event>" */
#define FORM_ACTIONS(CLS) \
    EXPORT void *CLS##_GetFormAction(void *h, int32_t ev, idrs_exception *e) \
    { \
        idrs_obj *o = need(h, e, #CLS "_GetFormAction"); \
        char name[32]; \
        snprintf(name, sizeof name, "FormAction%d", ev); \
        return o ? handle_new(prop_obj(o, name)) : NULL; \
    } \
    EXPORT void CLS##_SetFormAction(void *h, int32_t ev, void *action, idrs_exception *e) \
    { \
        idrs_obj *o = need(h, e, #CLS "_SetFormAction"); \
        char name[32]; \
        snprintf(name, sizeof name, "FormAction%d", ev); \
        if (o) \
            set_obj(o, name, O(action)); \
    } \
    EXPORT void CLS##_UnbindFormAction(void *h, int32_t ev, idrs_exception *e) { CLS##_SetFormAction(h, ev, NULL, e); }

/* A read-only array property, created empty on first read */
#define ARRAY_GETTER(CLS, NAME) \
    EXPORT void *CLS##_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, #CLS "_Get" #NAME); return o ? handle_new(prop_array(o, #NAME, ARR_OBJ)) : NULL; }

/* ---- CPageInteractiveForm ------------------------------------------------------------------------- */
LIFECYCLE(CPageInteractiveForm)
ARRAY_GETTER(CPageInteractiveForm, FormFields)

EXPORT void *CPageInteractiveForm_GetDefaultFieldStyle(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageInteractiveForm_GetDefaultFieldStyle");
    return o ? handle_new(prop_obj_new(o, "DefaultFieldStyle", "CFormFieldStyle")) : NULL;
}
EXPORT void CPageInteractiveForm_SetDefaultFieldStyle(void *h, void *v, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CPageInteractiveForm_SetDefaultFieldStyle");
    if (o)
        set_obj(o, "DefaultFieldStyle", O(v));
}

/* ---- CFormField ----------------------------------------------------------------------------------- */
EXPORT void *CFormField_Create(int32_t type, idrs_exception *e)
{
    idrs_obj *o = field_new(type);
    if (!o)
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CFormField_Create");
    return handle_take(o);
}
EXPORT void *CFormField_Create2(int32_t type, IDRS_RECT *box, idrs_exception *e)
{
    void *h = CFormField_Create(type, e);
    if (h && box)
        set_rect(O(h), "BoundingBox", *box);
    return h;
}
EXPORT void CFormField_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT int32_t CFormField_GetFormFieldType(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CFormField_GetFormFieldType");
    return o ? (int32_t)prop_int(o, "FormFieldType", 0) : 0;
}
EXPORT void *CFormField_GetParent(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CFormField_GetParent");
    return o ? parent_of(o) : NULL;
}
PROP_STR(CFormField, Name)
PROP_INT(CFormField, CalculationPriority, int32_t, 0)
PROP_OBJ(CFormField, Style)
FORM_ACTIONS(CFormField)

/* ---- CFormFieldGroup ------------------------------------------------------------------------------ */
FIELD_LIFECYCLE(CFormFieldGroup, FF_GROUP)
ARRAY_GETTER(CFormFieldGroup, Children)
PROP_STR(CFormFieldGroup, AlternateName)

/* ---- Text fields ---------------------------------------------------------------------------------- */
FIELD_LIFECYCLE(CFormTextField, FF_TEXT)
PROP_STR(CFormTextField, AlternateName)
PROP_RECT(CFormTextField, BoundingBox)
PROP_STR(CFormTextField, Value)
PROP_STR(CFormTextField, DefaultValue)
PROP_INT(CFormTextField, MaxLength, uint32_t, 0)
PROP_INT(CFormTextField, Multiline, int32_t, 0)

FIELD_LIFECYCLE(CFormPasswordField, FF_PASSWORD)
PROP_STR(CFormPasswordField, AlternateName)
PROP_RECT(CFormPasswordField, BoundingBox)
PROP_STR(CFormPasswordField, Value)
PROP_STR(CFormPasswordField, DefaultValue)
PROP_INT(CFormPasswordField, MaxLength, uint32_t, 0)

FIELD_LIFECYCLE(CFormCombedTextField, FF_COMBED)
PROP_STR(CFormCombedTextField, AlternateName)
PROP_RECT(CFormCombedTextField, BoundingBox)
PROP_STR(CFormCombedTextField, Value)
PROP_STR(CFormCombedTextField, DefaultValue)
PROP_INT(CFormCombedTextField, PartsCount, uint32_t, 0)

/* ---- CFormCheckboxField --------------------------------------------------------------------------- */
FIELD_LIFECYCLE(CFormCheckboxField, FF_CHECKBOX)
PROP_STR(CFormCheckboxField, AlternateName)
PROP_RECT(CFormCheckboxField, BoundingBox)
PROP_INT(CFormCheckboxField, Value, int32_t, 0)
PROP_INT(CFormCheckboxField, DefaultValue, int32_t, 0)

/* ---- Option items and the fields that offer them -------------------------------------------------- */
LIFECYCLE(CFormFieldOptionItem)
PROP_STR(CFormFieldOptionItem, Value)
PROP_STR(CFormFieldOptionItem, ExportValue)

/* The field behind h when item is one of its option items (NULL item: none), else NULL with e set */
static idrs_obj *option_field(void *h, void *item, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    if (o && O(item) && !arr_has(prop_obj(o, "OptionItems"), O(item)))
    {
        idrs_fail(e, IDRS_ERROR_INVALID_ARGS, where);
        return NULL;
    }
    return o;
}

FIELD_LIFECYCLE(CFormDropdownField, FF_DROPDOWN)
PROP_STR(CFormDropdownField, AlternateName)
PROP_RECT(CFormDropdownField, BoundingBox)
PROP_STR(CFormDropdownField, Value)
PROP_STR(CFormDropdownField, DefaultValue)
PROP_INT(CFormDropdownField, Editable, int32_t, 0)
ARRAY_GETTER(CFormDropdownField, OptionItems)

/* Selecting an option item makes its value the field's value (or default value) */
#define DROPDOWN_SELECTION(NAME, VALUE) \
    EXPORT void *CFormDropdownField_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, "CFormDropdownField_Get" #NAME); return o ? handle_new(prop_obj(o, #NAME)) : NULL; } \
    EXPORT void CFormDropdownField_Set##NAME(void *h, void *item, idrs_exception *e) \
    { \
        idrs_obj *o = option_field(h, item, e, "CFormDropdownField_Set" #NAME); \
        if (!o) \
            return; \
        set_obj(o, #NAME, O(item)); \
        set_str(o, VALUE, O(item) ? prop_str(O(item), "Value") : ""); \
    }
DROPDOWN_SELECTION(SelectedItem, "Value")
DROPDOWN_SELECTION(DefaultSelectedItem, "DefaultValue")

FIELD_LIFECYCLE(CFormListBoxField, FF_LISTBOX)
PROP_STR(CFormListBoxField, AlternateName)
PROP_RECT(CFormListBoxField, BoundingBox)
PROP_INT(CFormListBoxField, MultiSelect, int32_t, 0)
ARRAY_GETTER(CFormListBoxField, OptionItems)
ARRAY_GETTER(CFormListBoxField, SelectedItems)
ARRAY_GETTER(CFormListBoxField, DefaultSelectedItems)

/* Selecting adds the item to the list, in place of the others unless MultiSelect; removing takes it
 * out only under MultiSelect; resetting empties the list. */
#define LISTBOX_SELECTION(ONE, LIST) \
    EXPORT void CFormListBoxField_Set##ONE(void *h, void *item, idrs_exception *e) \
    { \
        idrs_obj *o = option_field(h, item, e, "CFormListBoxField_Set" #ONE); \
        if (!o || !O(item)) \
            return; \
        idrs_obj *a = prop_array(o, #LIST, ARR_OBJ); \
        if (!prop_int(o, "MultiSelect", 0)) \
            arr_clear(a); \
        if (!arr_has(a, O(item))) \
            arr_add_obj(a, O(item)); \
    } \
    EXPORT void CFormListBoxField_Remove##ONE(void *h, void *item, idrs_exception *e) \
    { \
        idrs_obj *o = need(h, e, "CFormListBoxField_Remove" #ONE); \
        idrs_obj *a = o ? prop_array(o, #LIST, ARR_OBJ) : NULL; \
        if (!a || !prop_int(o, "MultiSelect", 0)) \
            return; \
        idrs_obj *keep = array_new(ARR_OBJ); \
        for (uint32_t i = 0; i < arr_count(a); i++) \
            if (arr_obj_at(a, i) != O(item)) \
                arr_add_obj(keep, arr_obj_at(a, i)); \
        arr_clear(a); \
        for (uint32_t i = 0; i < arr_count(keep); i++) \
            arr_add_obj(a, arr_obj_at(keep, i)); \
        obj_release(keep); \
    } \
    EXPORT void CFormListBoxField_Reset##LIST(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, "CFormListBoxField_Reset" #LIST); if (o) arr_clear(prop_array(o, #LIST, ARR_OBJ)); }
LISTBOX_SELECTION(SelectedItem, SelectedItems)
LISTBOX_SELECTION(DefaultSelectedItem, DefaultSelectedItems)

/* ---- Radio buttons -------------------------------------------------------------------------------- */
FIELD_LIFECYCLE(CFormRadioButtonField, FF_RADIO)
PROP_STR(CFormRadioButtonField, AlternateName)
PROP_INT(CFormRadioButtonField, ToggleOffAllowed, int32_t, 0)
PROP_INT(CFormRadioButtonField, ToggleInUnison, int32_t, 0)
ARRAY_GETTER(CFormRadioButtonField, RadioButtonItems)

/* The selected item is one of the field's items, or none */
#define RADIO_SELECTION(NAME) \
    EXPORT void *CFormRadioButtonField_Get##NAME(void *h, idrs_exception *e) \
    { idrs_obj *o = need(h, e, "CFormRadioButtonField_Get" #NAME); return o ? handle_new(prop_obj(o, #NAME)) : NULL; } \
    EXPORT void CFormRadioButtonField_Set##NAME(void *h, void *item, idrs_exception *e) \
    { \
        idrs_obj *o = need(h, e, "CFormRadioButtonField_Set" #NAME); \
        if (o && O(item) && !arr_has(prop_obj(o, "RadioButtonItems"), O(item))) \
            idrs_fail(e, IDRS_ERROR_INVALID_ARGS, "CFormRadioButtonField_Set" #NAME); \
        else if (o) \
            set_obj(o, #NAME, O(item)); \
    }
RADIO_SELECTION(SelectedItem)
RADIO_SELECTION(DefaultSelectedItem)

FIELD_LIFECYCLE(CFormRadioButtonItem, FF_RADIO_ITEM)
PROP_STR(CFormRadioButtonItem, Name)
PROP_RECT(CFormRadioButtonItem, BoundingBox)
PROP_OBJ(CFormRadioButtonItem, Style)
FORM_ACTIONS(CFormRadioButtonItem)

EXPORT void *CFormRadioButtonItem_GetParent(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CFormRadioButtonItem_GetParent");
    return o ? parent_of(o) : NULL;
}

/* An item is on when its radio button field has it selected (by default, for DefaultState) */
static int32_t item_state(void *h, const char *which, idrs_exception *e, const char *where)
{
    idrs_obj *o = need(h, e, where);
    void *p = o ? parent_of(o) : NULL;
    int32_t on = p && prop_obj(O(p), which) == o;
    handle_destroy(p);
    return on;
}
EXPORT int32_t CFormRadioButtonItem_GetState(void *h, idrs_exception *e)
{
    return item_state(h, "SelectedItem", e, "CFormRadioButtonItem_GetState");
}
EXPORT int32_t CFormRadioButtonItem_GetDefaultState(void *h, idrs_exception *e)
{
    return item_state(h, "DefaultSelectedItem", e, "CFormRadioButtonItem_GetDefaultState");
}

/* ---- CFormFieldStyle ------------------------------------------------------------------------------ */
LIFECYCLE(CFormFieldStyle)

/* A colour: set as IDRS_COLOR by reference (which turns Has<NAME> on), read as IDRS_COLOR2 */
#define STYLE_COLOR(NAME) \
    EXPORT IDRS_COLOR2 CFormFieldStyle_Get##NAME##_internal(void *h, idrs_exception *e) \
    { \
        idrs_obj *o = need(h, e, "CFormFieldStyle_Get" #NAME); \
        IDRS_COLOR c = o ? prop_color(o, #NAME) : (IDRS_COLOR){0, 0, 0}; \
        return (IDRS_COLOR2){c.ucRed, c.ucGreen, c.ucBlue}; \
    } \
    EXPORT void CFormFieldStyle_Set##NAME(void *h, IDRS_COLOR *v, idrs_exception *e) \
    { \
        idrs_obj *o = need(h, e, "CFormFieldStyle_Set" #NAME); \
        if (o && v) \
        { \
            set_color(o, #NAME, *v); \
            set_int(o, "Has" #NAME, 1); \
        } \
    } \
    PROP_INT(CFormFieldStyle, Has##NAME, int32_t, 0)
STYLE_COLOR(TextColor)
STYLE_COLOR(BorderColor)
STYLE_COLOR(BackgroundColor)
PROP_INT(CFormFieldStyle, BorderWidth, int32_t, 0)

/* Enums that C# passes by reference */
PROP_INT_REF(CFormFieldStyle, BorderStyle, int32_t, FFBS_SOLID)
PROP_INT_REF(CFormFieldStyle, TextAlignment, int32_t, FFTA_LEFT)

/* ---- Actions -------------------------------------------------------------------------------------- */
static idrs_obj *action_new(const char *cls, int32_t type)
{
    idrs_obj *o = obj_new(cls);
    set_int(o, "FormActionType", type);
    return o;
}
EXPORT void *CFormAction_Create(int32_t type, idrs_exception *e) { return handle_take(action_new("CFormAction", type)); }
EXPORT void CFormAction_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
EXPORT int32_t CFormAction_GetFormActionType(void *h, idrs_exception *e)
{
    idrs_obj *o = need(h, e, "CFormAction_GetFormActionType");
    return o ? (int32_t)prop_int(o, "FormActionType", FA_JAVASCRIPT) : 0;
}
PROP_ARR(CFormAction, NextFormActions, ARR_OBJ)

EXPORT void *CFormJavaScriptAction_Create(idrs_exception *e) { return handle_take(action_new("CFormJavaScriptAction", FA_JAVASCRIPT)); }
EXPORT void CFormJavaScriptAction_Destroy(void *h, idrs_exception *e) { handle_destroy(h); }
PROP_STR(CFormJavaScriptAction, Script)
