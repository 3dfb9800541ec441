/*
 * STAND-IN for the terminal's native XAML renderer (MT.Spectra.XamlBridgeCore.dll), which these
 * machines do not have. It implements the 68 entry points that 023's
 * Bridge/XamlEmbedded/NativeMethods.cs imports, so the bridge runs under Mono on Linux.
 *
 * IT RENDERS NOTHING. There is no window, no XAML parsing and no drawing. What it keeps:
 *  - a tree of view objects (a root panel, created user controls, frames) with reference counts,
 *    children, a data context and property values;
 *  - property bags, bag types and collections created by the managed side;
 *  - a run loop: XamlBridgeRun calls the startup callback, then runs posted dispatcher operations
 *    and queued view events on the calling thread until XamlBridgeShutdown, then calls the exit
 *    callback and returns; the exit code is kept.
 * Binding rule of the stand-in: a view object bound to a bag (directly or through its parent)
 * takes a bag property under the same name when the bag reports that property as changed.
 * Named elements (frames among them): a name looked up below a host element is answered as the
 * markup would: the first lookup creates the element below that host and keeps it, so the same
 * name under the same host gives the same element. A frame whose proxy is disposed (with the view
 * that hosts it) lets its content go.
 * Output: each view a frame shows prints "[view] <frame>: <view type>" on stderr.
 * Input: there is no touch screen; the XamlBridgeStandIn* functions at the end stand for a user
 * touching a text box or pressing a button or hard key on the view. Lines on standard input drive
 * them (read once the startup callback has returned, each taken when the view is idle):
 *   press <CommandName>        touches the button bound to that command, on the view shown last
 *                              whose data context has it (a dotted name is a binding path:
 *                              press PrimaryWorkactionViewModel.Command); the button of XCommand is
 *                              disabled while the bag's IsXEnabled (IsXButtonActivated) is false: the
 *                              press is tried again for a few seconds, as a user waits for it
 *   type <BoundProperty> <text> touches that text box on the view shown last, types the text and
 *                              confirms it; where that view's data context has no such property (keeps
 *                              no text), on the newest shown view whose data context gives it a value
 *                              (the login view below which the error screen shows); a path Part.Property names a property of the view model
 *                              that Part holds (on the view shown last that has Part); a refused
 *                              text keeps the keyboard open: the next type goes to that box's view
 *   show <Property> [<Part>]   reads the screen: prints "[show] ..." with the value bound to that
 *                              property (on the view shown last that gives it one; a list: its
 *                              row count); with <Part>,
 *                              that property of each item of a list, or of a view model the
 *                              property holds (a part of the view bound to it)
 *   check <BoolProperty>       touches the toggle, radio button, tab or list row bound to that
 *                              bool property (on the view shown last whose data context has it): it
 *   uncheck <BoolProperty>     becomes true (false)
 *   toggle <BoolProperty>      touches the check box bound to that bool property: it flips
 *   select <ListProperty> <n>  touches the n-th item (from 1) of the list bound to that collection
 *                              property: its IsChecked and IsSelected become true where its
 *                              template binds both, else the list selects it alone (IsSelected);
 *                              select <ListProperty> <label> touches the item with that Label
 *   set <BoundProperty> <value> touches a control bound two-way to that property (a toggle
 *                              button, an item of a selector), which writes the value to it
 *   key <HardKey>              presses a hard key: runs <HardKey>Command of the main page
 *   wait <seconds>             the next line is taken no sooner than that, as a user who waits
 *   quit                       closes the renderer (exit code 0)
 * A command, property or text box may be named by its binding path: <Bag>.<Name> for a control
 * bound to a nested bag (a message box's PrimaryWorkactionViewModel.Command), <List>[<n>].<Name>
 * for row n (from 0) of a list (ItemViewModels[0].IsSelected).
 * A line is taken once a view has been shown and the views have not changed for a moment, as a
 * user waits for the screen before touching it. A line it can't use is reported on stderr and
 * ignored.
 * Strings are UTF-8 (Mono's marshalling of the project's default string arguments).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

#define S_OK 0
#define S_FALSE 1
#define E_FAIL ((int)0x80004005)
#define E_INVALIDARG ((int)0x80070057)
#define E_ACCESSDENIED ((int)0x80070005)
#define E_OUTOFMEMORY ((int)0x8007000E)
#define REGDB_E_CLASSNOTREG ((int)0x80040154)

/* Value kinds, as XRValueType in 023. */
enum { XR_NONE = 0, XR_FLOAT = 1, XR_INT = 2, XR_BOOL = 3, XR_UINT = 4, XR_COLOR = 5, XR_ROSTRING = 6,
       XR_BSTR = 7, XR_DEPOBJ = 14, XR_BAG = 15, XR_ENUMERABLE = 16 };
/* Keyboard edit states, as KeyboardEditState in 023. */
enum { EDIT_INACTIVE = 0, EDIT_ACTIVE = 1, EDIT_CANCELED = 2 };

/* Layout of 023's XRValue class: type, int, float, pointer, string. */
typedef struct XRValue { int type; int i; float f; void *p; char *s; } XRValue;

typedef void (*AppCallback)(void);
typedef void (*LoggerCallback)(int level, const char *text);
typedef int (*GetValueCallback)(void *type, void *bag, const char *name, int *info, XRValue **value);
typedef int (*SetValueCallback)(void *type, void *bag, const char *name, int info, XRValue *value);
typedef int (*CommandCallback)(void *type, void *bag, const char *name, XRValue *parameter);
typedef int (*KeyCommandCallback)(void *type, void *bag, const char *name, unsigned action, unsigned key);
typedef int (*BarcodeCallback)(const char *barcode);
typedef int (*LocalizedTextCallback)(const char *id, XRValue **value);
typedef int (*ViewEventCallback)(void *element, const char *name, XRValue *a1, XRValue *a2, XRValue *a3);
typedef void (*PostCallback)(void);

typedef struct Guid { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } Guid;

enum { KIND_ELEMENT = 1, KIND_BAG, KIND_COLLECTION };

typedef struct Obj { int kind; int refs; int guarded; } Obj;

typedef struct Prop { char *name; XRValue value; struct Prop *next; } Prop;

typedef struct BagType { void *managed; char *name; struct BagType *next; } BagType;

typedef struct Bag { Obj hdr; BagType *type; void *managed; } Bag;

typedef struct Element {
    Obj hdr;
    char *typeName;
    char *name;
    Guid iid;
    struct Element *parent;
    struct Element **slots;
    int slotCount;
    struct Element *content; /* frame content set by XamlBridgeViewChange */
    long shownAt;            /* when the frame last took a view, for "the view shown last" */
    Bag *dataContext;
    Prop *props;
    struct Element *nextLive, *prevLive;
} Element;

typedef struct Collection { Obj hdr; int itemType; XRValue *items; int count; } Collection;

typedef struct Control { Guid iid; char *name; char *ns; int resourceId; int objectId; struct Control *next; } Control;

typedef struct NamedFloat { char *name; float h, v; struct NamedFloat *next; } NamedFloat;

/* isEvent: 0 posted dispatcher operation, 1 view event, 2 an input line (eventName holds it). */
typedef struct QueueItem { int isEvent; Element *element; char *eventName; struct QueueItem *next; } QueueItem;

static const Guid PanelIid = { 0x06CE6596, 0x3F09, 0x458d, { 0x83, 0x61, 0xA5, 0xD0, 0xA0, 0x0E, 0x7E, 0x9F } };
static const Guid BorderIid = { 0xCB767F85, 0xC6D3, 0x4BE0, { 0xB8, 0x6B, 0x00, 0xB9, 0xFE, 0x1D, 0x68, 0x27 } };
static const Guid GridIid = { 0x99466A3D, 0xC815, 0x4B0E, { 0xA2, 0x22, 0x55, 0x77, 0x4C, 0x09, 0x33, 0xA1 } };

static struct {
    int initialized, running, shutdownRequested, exitCode, uiThreadId;
    char *viewDllPath;
    char **viewDlls; int viewDllCount;
    char **dictionaries; int dictionaryCount;
    Control *controls; int controlCount;
    BagType *bagTypes;
    Element *root, *liveElements;
    int bagCount, collectionCount;
    LoggerCallback logger;
    GetValueCallback getValue; SetValueCallback setValue; CommandCallback command;
    KeyCommandCallback keyCommand; BarcodeCallback barcode; LocalizedTextCallback localizedText;
    ViewEventCallback viewEvent; PostCallback post;
    unsigned barcodeTimeDelta;
    /* keyboard and the text box it edits */
    int editState, keyboardSuspended, screenHeight, keyPressSound;
    Element *textBox; char *textProperty; char *text; char *originalText; size_t cursor;
    NamedFloat *scrollOffsets;
    long shownCount;
    int inputStarted;
    char lastError[512];
} g;

static pthread_mutex_t queueLock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t queueSignal = PTHREAD_COND_INITIALIZER;
static QueueItem *queueHead, *queueTail;
static QueueItem *inputHead, *inputTail;

static char *dupstr(const char *s) { return s ? strdup(s) : NULL; }

static int fail(int hr, const char *message)
{
    snprintf(g.lastError, sizeof g.lastError, "%s", message);
    return hr;
}

/* The managed thread id of the calling thread when running inside Mono (the terminal's runtime
 * reports the same number natively and to managed code); the kernel thread id otherwise. */
static int currentThreadId(void)
{
    void *(*current)(void) = (void *(*)(void))dlsym(RTLD_DEFAULT, "mono_thread_current");
    int (*managedId)(void *) = (int (*)(void *))dlsym(RTLD_DEFAULT, "mono_thread_get_managed_id");
    if (current && managedId) {
        void *thread = current();
        if (thread) return managedId(thread);
    }
    return (int)syscall(SYS_gettid);
}

static void logText(int level, const char *text) { if (g.logger) g.logger(level, text); }

/* ---- values ---- */

static void valueClear(XRValue *v) { free(v->s); memset(v, 0, sizeof *v); }

static void valueCopy(XRValue *to, const XRValue *from)
{
    memset(to, 0, sizeof *to);
    if (!from) return;
    *to = *from;
    to->s = dupstr(from->s);
}

/* Takes over a value the managed marshaller allocated for an out parameter. */
static void valueTake(XRValue *to, XRValue *from)
{
    valueCopy(to, from);
    if (from) { free(from->s); free(from); }
}

/* ---- objects ---- */

static void elementRelease(Element *e);
static void bagRelease(Bag *b);

static void propsClear(Element *e)
{
    while (e->props) { Prop *p = e->props; e->props = p->next; free(p->name); valueClear(&p->value); free(p); }
}

static Prop *propFind(Element *e, const char *name)
{
    for (Prop *p = e->props; p; p = p->next) if (strcmp(p->name, name) == 0) return p;
    return NULL;
}

static void propSet(Element *e, const char *name, const XRValue *value)
{
    Prop *p = propFind(e, name);
    if (!p) { p = calloc(1, sizeof *p); p->name = strdup(name); p->next = e->props; e->props = p; }
    else valueClear(&p->value);
    valueCopy(&p->value, value);
}

static Element *elementCreate(const char *typeName, const Guid *iid)
{
    Element *e = calloc(1, sizeof *e);
    e->hdr.kind = KIND_ELEMENT;
    e->hdr.refs = 1;
    e->typeName = dupstr(typeName);
    if (iid) e->iid = *iid;
    e->nextLive = g.liveElements;
    if (g.liveElements) g.liveElements->prevLive = e;
    g.liveElements = e;
    return e;
}

static void elementSetDataContext(Element *e, Bag *bag)
{
    if (bag) bag->hdr.refs++;
    if (e->dataContext) bagRelease(e->dataContext);
    e->dataContext = bag;
    propsClear(e);
}

static void elementRelease(Element *e)
{
    if (!e || --e->hdr.refs > 0) return;
    for (int i = 0; i < e->slotCount; i++) if (e->slots[i]) { e->slots[i]->parent = NULL; elementRelease(e->slots[i]); }
    if (e->content) { e->content->parent = NULL; elementRelease(e->content); }
    elementSetDataContext(e, NULL);
    if (g.textBox == e) g.textBox = NULL;
    if (e->prevLive) e->prevLive->nextLive = e->nextLive; else g.liveElements = e->nextLive;
    if (e->nextLive) e->nextLive->prevLive = e->prevLive;
    free(e->slots); free(e->typeName); free(e->name); free(e);
}

static void bagRelease(Bag *b)
{
    if (b && --b->hdr.refs == 0) { free(b); g.bagCount--; }
}

static Bag *effectiveDataContext(Element *e)
{
    for (; e; e = e->parent) if (e->dataContext) return e->dataContext;
    return NULL;
}

static Element *findByName(Element *e, const char *name)
{
    if (!e) return NULL;
    if (e->name && strcmp(e->name, name) == 0) return e;
    for (int i = 0; i < e->slotCount; i++) { Element *f = findByName(e->slots[i], name); if (f) return f; }
    return findByName(e->content, name);
}

static void setSlot(Element *parent, int index, Element *child)
{
    if (index >= parent->slotCount) {
        parent->slots = realloc(parent->slots, (size_t)(index + 1) * sizeof *parent->slots);
        memset(parent->slots + parent->slotCount, 0, (size_t)(index + 1 - parent->slotCount) * sizeof *parent->slots);
        parent->slotCount = index + 1;
    }
    Element *old = parent->slots[index];
    if (child) { child->hdr.refs++; child->parent = parent; }
    parent->slots[index] = child;
    if (old) { old->parent = NULL; elementRelease(old); }
}

static int guidEqual(const Guid *a, const Guid *b) { return memcmp(a, b, sizeof *a) == 0; }

static Control *controlFind(const Guid *iid)
{
    for (Control *c = g.controls; c; c = c->next) if (guidEqual(&c->iid, iid)) return c;
    return NULL;
}

/* Reads a bag property through the managed callback. */
static int bagGet(Bag *bag, const char *name, XRValue *out)
{
    memset(out, 0, sizeof *out);
    if (!g.getValue || !bag) return E_FAIL;
    int info = 0;
    XRValue *value = NULL;
    int hr = g.getValue(bag->type->managed, bag->managed, name, &info, &value);
    valueTake(out, value);
    return hr;
}

static XRValue bagValue(Bag *bag)
{
    XRValue v = { 0 };
    if (bag) { v.type = XR_BAG; v.p = bag->managed; }
    return v;
}

static XRValue stringValue(const char *s)
{
    XRValue v = { 0 };
    v.type = XR_BSTR;
    v.s = (char *)s;
    return v;
}

/* The bag that a binding path leads to from a data context: each step before the last names a
 * bag property, or a list and its row as <List>[<n>]; the last step is left in *name. */
static Bag *pathBag(Bag *bag, const char *path, const char **name)
{
    char step[256];
    const char *dot;
    while (bag && (dot = strchr(path, '.'))) {
        snprintf(step, sizeof step, "%.*s", (int)(dot - path), path);
        char *bracket = strchr(step, '[');
        int row = bracket ? atoi(bracket + 1) : -1;
        if (bracket) *bracket = 0;
        XRValue v;
        bagGet(bag, step, &v);
        Collection *c = bracket && v.type == XR_ENUMERABLE ? v.p : NULL;
        if (c) bag = row >= 0 && row < c->count && c->items[row].type == XR_BAG ? c->items[row].p : NULL;
        else bag = !bracket && v.type == XR_BAG ? v.p : NULL;
        valueClear(&v);
        path = dot + 1;
    }
    *name = path;
    return bag;
}

static int raiseEvent(Element *e, const char *name, XRValue *a1, XRValue *a2, XRValue *a3)
{
    return g.viewEvent ? g.viewEvent(e, name, a1, a2, a3) : S_OK;
}

static void enqueue(int isEvent, Element *e, const char *eventName)
{
    QueueItem *item = calloc(1, sizeof *item);
    item->isEvent = isEvent;
    item->element = e;
    item->eventName = dupstr(eventName);
    if (e) e->hdr.refs++;
    pthread_mutex_lock(&queueLock);
    if (queueTail) queueTail->next = item; else queueHead = item;
    queueTail = item;
    pthread_cond_signal(&queueSignal);
    pthread_mutex_unlock(&queueLock);
}

static void queueDrop(void)
{
    pthread_mutex_lock(&queueLock);
    QueueItem *item = queueHead;
    queueHead = queueTail = NULL;
    pthread_mutex_unlock(&queueLock);
    while (item) { QueueItem *next = item->next; if (item->element) elementRelease(item->element); free(item->eventName); free(item); item = next; }
}

/* ---- lifetime ---- */

EXPORT int XamlBridgeInitialize(void)
{
    if (g.initialized) return fail(E_FAIL, "The XAML bridge is already initialized.");
    g.initialized = 1;
    g.shutdownRequested = 0;
    g.exitCode = 0;
    g.uiThreadId = currentThreadId();
    g.root = elementCreate("Panel", &PanelIid);
    return S_OK;
}

EXPORT int XamlBridgeTerminate(void)
{
    if (!g.initialized) return fail(E_FAIL, "The XAML bridge is not initialized.");
    queueDrop();
    Element *root = g.root;
    g.root = NULL;
    elementRelease(root);
    g.textBox = NULL;
    g.initialized = 0;
    return S_OK;
}

EXPORT int XamlBridgeSetViewDllPath(const char *path)
{
    if (!path) return fail(E_INVALIDARG, "No path given.");
    free(g.viewDllPath);
    g.viewDllPath = strdup(path);
    return S_OK;
}

/* There are no view libraries to load; each name gets its own handle. */
EXPORT void *XamlBridgeLoadViewDLL(const char *dllName)
{
    if (!dllName || !*dllName) { errno = EINVAL; return NULL; }
    for (int i = 0; i < g.viewDllCount; i++) if (strcmp(g.viewDlls[i], dllName) == 0) return (void *)(intptr_t)(i + 1);
    g.viewDlls = realloc(g.viewDlls, (size_t)(g.viewDllCount + 1) * sizeof *g.viewDlls);
    g.viewDlls[g.viewDllCount++] = strdup(dllName);
    return (void *)(intptr_t)g.viewDllCount;
}

static int addDictionary(const char *name)
{
    g.dictionaries = realloc(g.dictionaries, (size_t)(g.dictionaryCount + 1) * sizeof *g.dictionaries);
    g.dictionaries[g.dictionaryCount++] = strdup(name);
    return S_OK;
}

EXPORT int XamlBridgeLoadResourceDictionary(void *instance, int resourceId)
{
    char name[64];
    if (!g.initialized) return fail(E_FAIL, "The XAML bridge is not initialized.");
    snprintf(name, sizeof name, "#%d@%p", resourceId, instance);
    return addDictionary(name);
}

EXPORT int XamlBridgeLoadResourceDictionaryEx(const char *uri)
{
    if (!g.initialized) return fail(E_FAIL, "The XAML bridge is not initialized.");
    if (!uri || !*uri) return fail(E_INVALIDARG, "No resource dictionary given.");
    return addDictionary(uri);
}

EXPORT int XamlBridgeRegisterUserControl(void *instance, int resourceId, Guid *iid, const char *name, const char *ns, int *objectId)
{
    (void)instance;
    if (!iid || !name || !objectId) return fail(E_INVALIDARG, "Incomplete user control registration.");
    Control *c = controlFind(iid);
    if (!c) {
        c = calloc(1, sizeof *c);
        c->iid = *iid;
        c->objectId = ++g.controlCount;
        c->next = g.controls;
        g.controls = c;
    }
    free(c->name); free(c->ns);
    c->name = strdup(name);
    c->ns = dupstr(ns);
    c->resourceId = resourceId;
    *objectId = c->objectId;
    return S_OK;
}

/* Input lines (standard input): read on their own thread, run on the UI thread at a user's pace. */
#define INPUT_PAUSE_MS 500
static struct timespec inputDue, waitUntil;
static pthread_t inputReader;
static void runInput(char *line);

static void dueIn(int ms)
{
    clock_gettime(CLOCK_REALTIME, &inputDue);
    inputDue.tv_nsec += (ms % 1000) * 1000000L;
    inputDue.tv_sec += ms / 1000 + inputDue.tv_nsec / 1000000000L;
    inputDue.tv_nsec %= 1000000000L;
}

/* Called with queueLock held: waits until the next input line is due. Returns non-zero when work
 * or a shutdown came first. */
static int waitIdle(void)
{
    while (!queueHead && !g.shutdownRequested) {
        int waiting = waitUntil.tv_sec > inputDue.tv_sec || (waitUntil.tv_sec == inputDue.tv_sec && waitUntil.tv_nsec > inputDue.tv_nsec);
        if (pthread_cond_timedwait(&queueSignal, &queueLock, waiting ? &waitUntil : &inputDue) == ETIMEDOUT) break;
    }
    return queueHead || g.shutdownRequested;
}

static void *readInput(void *unused)
{
    char line[1024];
    (void)unused;
    while (fgets(line, sizeof line, stdin)) {
        line[strcspn(line, "\r\n")] = 0;
        QueueItem *item = calloc(1, sizeof *item);
        item->isEvent = 2;
        item->eventName = strdup(line);
        pthread_mutex_lock(&queueLock);
        if (inputTail) inputTail->next = item; else inputHead = item;
        inputTail = item;
        pthread_cond_signal(&queueSignal);
        pthread_mutex_unlock(&queueLock);
    }
    return NULL;
}

static void startInput(void)
{
    if (!g.shownCount) { /* nothing shown yet; views shown by the startup callback count */
        inputDue.tv_sec = (time_t)1 << 40;
        inputDue.tv_nsec = 0;
    }
    g.inputStarted = pthread_create(&inputReader, NULL, readInput, NULL) == 0;
}

/* The reader waits on standard input; it ends with the run, so that the process can end. */
static void stopInput(void)
{
    if (!g.inputStarted) return;
    pthread_cancel(inputReader);
    pthread_join(inputReader, NULL);
    g.inputStarted = 0;
    pthread_mutex_lock(&queueLock);
    while (inputHead) { QueueItem *next = inputHead->next; free(inputHead->eventName); free(inputHead); inputHead = next; }
    inputTail = NULL;
    pthread_mutex_unlock(&queueLock);
}

EXPORT int XamlBridgeRun(void *parentWindow, int allowMultipleThreadAccess, AppCallback startup, AppCallback exitCallback)
{
    (void)parentWindow; (void)allowMultipleThreadAccess;
    if (!g.initialized) return fail(E_FAIL, "The XAML bridge is not initialized.");
    if (g.running) return fail(E_FAIL, "The user interface is already running.");
    g.running = 1;
    if (startup) startup();
    startInput();
    for (;;) {
        pthread_mutex_lock(&queueLock);
        QueueItem *item = NULL;
        while (!item && !g.shutdownRequested) {
            if (queueHead) {
                item = queueHead;
                queueHead = item->next;
                if (!queueHead) queueTail = NULL;
            } else if (inputHead && !waitIdle()) {
                item = inputHead;
                inputHead = item->next;
                if (!inputHead) inputTail = NULL;
            } else if (!inputHead) {
                pthread_cond_wait(&queueSignal, &queueLock);
            }
        }
        if (g.shutdownRequested) {
            if (item) { if (item->element) elementRelease(item->element); free(item->eventName); free(item); }
            pthread_mutex_unlock(&queueLock);
            break;
        }
        pthread_mutex_unlock(&queueLock);
        if (item->isEvent == 2) {
            runInput(item->eventName);
        } else if (item->isEvent) {
            raiseEvent(item->element, item->eventName, NULL, NULL, NULL);
            elementRelease(item->element);
        } else if (g.post) {
            g.post();
        }
        free(item->eventName);
        free(item);
    }
    queueDrop();
    stopInput();
    if (exitCallback) exitCallback();
    g.running = 0;
    return S_OK;
}

EXPORT int XamlBridgeShutdown(int exitCode)
{
    pthread_mutex_lock(&queueLock);
    g.exitCode = exitCode;
    g.shutdownRequested = 1;
    pthread_cond_signal(&queueSignal);
    pthread_mutex_unlock(&queueLock);
    return S_OK;
}

EXPORT int XamlBridgeApplicationGetExitCode(void) { return g.exitCode; }

/* ---- logging and errors ---- */

EXPORT int XamlBridgeRegisterLogger(LoggerCallback logger) { g.logger = logger; return S_OK; }

EXPORT int XamlBridgeDumpToLogger(void)
{
    char text[256];
    int elements = 0;
    for (Element *e = g.liveElements; e; e = e->nextLive) elements++;
    snprintf(text, sizeof text, "XamlBridgeCore stand-in: %d view objects, %d bags, %d collections, %d user controls, %d resource dictionaries",
             elements, g.bagCount, g.collectionCount, g.controlCount, g.dictionaryCount);
    logText(8, text);
    return S_OK;
}

EXPORT int XamlBridgeGetError(int hr, char *errorCode, char *errorMessage)
{
    const char *symbol = hr == E_INVALIDARG ? "E_INVALIDARG" : hr == E_FAIL ? "E_FAIL" : hr == E_OUTOFMEMORY ? "E_OUTOFMEMORY"
                         : hr == REGDB_E_CLASSNOTREG ? "REGDB_E_CLASSNOTREG" : "";
    if (errorCode) snprintf(errorCode, 256, "%s", symbol);
    if (errorMessage) snprintf(errorMessage, 2048, "%s", g.lastError);
    return S_OK;
}

/* ---- callbacks ---- */

EXPORT int XamlBridgeRegisterCallbacks(GetValueCallback getValue, SetValueCallback setValue, CommandCallback command,
                                       KeyCommandCallback keyCommand, BarcodeCallback barcode, LocalizedTextCallback localizedText)
{
    g.getValue = getValue; g.setValue = setValue; g.command = command;
    g.keyCommand = keyCommand; g.barcode = barcode; g.localizedText = localizedText;
    return S_OK;
}

EXPORT int XamlBridgeUnregisterCallbacks(void)
{
    g.getValue = NULL; g.setValue = NULL; g.command = NULL; g.keyCommand = NULL; g.barcode = NULL; g.localizedText = NULL;
    return S_OK;
}

EXPORT int XamlBridgeRegisterViewCallbacks(ViewEventCallback eventCallback) { g.viewEvent = eventCallback; return S_OK; }

EXPORT int XamlBridgeUnregisterViewCallbacks(void) { g.viewEvent = NULL; return S_OK; }

EXPORT unsigned XamlBridgeBarcodeScannerGetTimeDelta(void) { return g.barcodeTimeDelta; }

EXPORT void XamlBridgeBarcodeScannerSetTimeDelta(unsigned value) { g.barcodeTimeDelta = value; }

/* ---- property bags ---- */

EXPORT int XamlBridgeRegisterBagType(void *managedType, const char *typeName, void **nativeType)
{
    if (!managedType || !nativeType) return fail(E_INVALIDARG, "Incomplete bag type registration.");
    BagType *t = calloc(1, sizeof *t);
    t->managed = managedType;
    t->name = dupstr(typeName);
    t->next = g.bagTypes;
    g.bagTypes = t;
    *nativeType = t;
    return S_OK;
}

EXPORT int XamlBridgeBagCreate(void *nativeType, void *managedBag, void **nativeBag)
{
    if (!nativeType || !managedBag || !nativeBag) return fail(E_INVALIDARG, "Incomplete bag creation.");
    Bag *b = calloc(1, sizeof *b);
    b->hdr.kind = KIND_BAG;
    b->hdr.refs = 1;
    b->type = nativeType;
    b->managed = managedBag;
    g.bagCount++;
    *nativeBag = b;
    return S_OK;
}

EXPORT int XamlBridgeBagDispose(void *nativeBag, void **managedBag, unsigned *referenceCount)
{
    Bag *b = nativeBag;
    if (!b) { errno = EINVAL; return fail(E_INVALIDARG, "No bag given."); }
    *managedBag = b->managed;
    *referenceCount = (unsigned)(b->hdr.refs - 1);
    bagRelease(b);
    return S_OK;
}

/* Every view object bound to the bag takes the changed property; an empty name refreshes the
 * properties it already holds. */
EXPORT int XamlBridgeBagPropertyChanged(void *nativeBag, const char *propertyName)
{
    Bag *bag = nativeBag;
    if (!bag) return fail(E_INVALIDARG, "No bag given.");
    for (Element *e = g.liveElements; e; e = e->nextLive) {
        if (effectiveDataContext(e) != bag) continue;
        if (propertyName && *propertyName) {
            XRValue v;
            if (bagGet(bag, propertyName, &v) == S_OK) propSet(e, propertyName, &v);
            valueClear(&v);
        } else {
            for (Prop *p = e->props; p; p = p->next) {
                XRValue v;
                if (bagGet(bag, p->name, &v) == S_OK) { valueClear(&p->value); p->value = v; } else valueClear(&v);
            }
        }
    }
    return S_OK;
}

/* Texts are looked up when a view needs them; the stand-in shows none, so nothing is refetched. */
EXPORT int XamlBridgeBagLocalizationTextChanged(const char *key) { (void)key; return S_OK; }

/* ---- collections ---- */

EXPORT int XamlBridgeCollectionCreate(int collectionType, void **collection)
{
    if (!collection) return fail(E_INVALIDARG, "No collection pointer given.");
    Collection *c = calloc(1, sizeof *c);
    c->hdr.kind = KIND_COLLECTION;
    c->hdr.refs = 1;
    c->itemType = collectionType;
    g.collectionCount++;
    *collection = c;
    return S_OK;
}

EXPORT int XamlBridgeCollectionDispose(void *collection, int *referenceCount)
{
    Collection *c = collection;
    if (!c) return fail(E_INVALIDARG, "No collection given.");
    *referenceCount = --c->hdr.refs;
    if (c->hdr.refs == 0) {
        for (int i = 0; i < c->count; i++) valueClear(&c->items[i]);
        free(c->items); free(c);
        g.collectionCount--;
    }
    return S_OK;
}

EXPORT int XamlBridgeCollectionSetItem(void *collection, int index, XRValue *value)
{
    Collection *c = collection;
    if (!c || index < 0 || index >= c->count) return fail(E_INVALIDARG, "Collection index out of range.");
    valueClear(&c->items[index]);
    valueCopy(&c->items[index], value);
    return S_OK;
}

EXPORT int XamlBridgeCollectionInsertItem(void *collection, int index, XRValue *value)
{
    Collection *c = collection;
    if (!c || index < 0 || index > c->count) return fail(E_INVALIDARG, "Collection index out of range.");
    c->items = realloc(c->items, (size_t)(c->count + 1) * sizeof *c->items);
    memmove(c->items + index + 1, c->items + index, (size_t)(c->count - index) * sizeof *c->items);
    valueCopy(&c->items[index], value);
    c->count++;
    return S_OK;
}

EXPORT int XamlBridgeCollectionRemoveItem(void *collection, int index)
{
    Collection *c = collection;
    if (!c || index < 0 || index >= c->count) return fail(E_INVALIDARG, "Collection index out of range.");
    valueClear(&c->items[index]);
    memmove(c->items + index, c->items + index + 1, (size_t)(c->count - index - 1) * sizeof *c->items);
    c->count--;
    return S_OK;
}

EXPORT int XamlBridgeCollectionClear(void *collection)
{
    Collection *c = collection;
    if (!c) return fail(E_INVALIDARG, "No collection given.");
    for (int i = 0; i < c->count; i++) valueClear(&c->items[i]);
    c->count = 0;
    return S_OK;
}

/* ---- view objects ---- */

EXPORT int XamlBridgeViewFindRootFrameworkElement(void **rootElement)
{
    if (!g.initialized) return fail(E_FAIL, "The XAML bridge is not initialized.");
    *rootElement = g.root;
    g.root->hdr.refs++;
    return S_OK;
}

EXPORT int XamlBridgeViewCreate(Guid *viewType, void **element)
{
    if (!g.initialized) return fail(E_FAIL, "The XAML bridge is not initialized.");
    if (!viewType || !element) return fail(E_INVALIDARG, "No view type given.");
    Control *c = controlFind(viewType);
    const char *typeName = c ? c->name : guidEqual(viewType, &PanelIid) ? "Panel" : guidEqual(viewType, &BorderIid) ? "Border"
                           : guidEqual(viewType, &GridIid) ? "Grid" : NULL;
    if (!typeName) return fail(REGDB_E_CLASSNOTREG, "The view type has not been registered.");
    char fullName[512];
    snprintf(fullName, sizeof fullName, "%s%s%s", c && c->ns ? c->ns : "", c && c->ns ? "." : "", typeName);
    *element = elementCreate(fullName, viewType);
    return S_OK;
}

EXPORT int XamlBridgeViewFindDependencyObject(void *hostElement, const char *name, void **element)
{
    if (!hostElement || !name) return fail(E_INVALIDARG, "No host element or name given.");
    Element *found = findByName(hostElement, name);
    if (!found) {
        /* As the markup would hold it: created below the host on the first lookup and kept there. */
        Element *host = hostElement;
        found = elementCreate(name, NULL);
        found->name = strdup(name);
        setSlot(host, host->slotCount, found);
        elementRelease(found);
    }
    if (found) found->hdr.refs++;
    *element = found;
    return S_OK;
}

/* Slot semantics: content at an index replaces what was there, no content empties the slot. */
EXPORT int XamlBridgeViewSetFrameworkElementContent(void *element, void *content, int index, int clear)
{
    Element *e = element;
    if (!e || index < 0) return fail(E_INVALIDARG, "No element or a negative index given.");
    if (clear) for (int i = 0; i < e->slotCount; i++) setSlot(e, i, NULL);
    setSlot(e, index, content);
    return S_OK;
}

/* The new view replaces the frame's content. Without a storyboard the change is done at once and
 * ContentChanged is raised before returning; with one it follows from the run loop, as after the
 * finished transition. */
EXPORT int XamlBridgeViewChange(void *elementHandle, void *viewHandle, const char *storyboardName)
{
    Element *frame = elementHandle, *view = viewHandle;
    (void)storyboardName;
    if (!frame) return fail(E_INVALIDARG, "No frame given.");
    if (view) { view->hdr.refs++; view->parent = frame; }
    Element *old = frame->content;
    frame->content = view;
    frame->shownAt = ++g.shownCount;
    if (old) { old->parent = NULL; elementRelease(old); }
    if (view) fprintf(stderr, "[view] %s: %s\n", frame->name ? frame->name : "(frame)", view->typeName ? view->typeName : "(view)");
    if (view) dueIn(INPUT_PAUSE_MS);
    if (storyboardName && *storyboardName) enqueue(1, frame, "ContentChanged");
    else raiseEvent(frame, "ContentChanged", NULL, NULL, NULL);
    return S_OK;
}

EXPORT int XamlBridgeViewSetDataContext(void *element, XRValue *context)
{
    Element *e = element;
    if (!e) return fail(E_INVALIDARG, "No element given.");
    elementSetDataContext(e, context && context->type == XR_BAG ? context->p : NULL);
    return S_OK;
}

EXPORT int XamlBridgeViewDispose(void *element, int *referenceCount)
{
    Element *e = element;
    if (!g.initialized) return fail(E_FAIL, "The XAML engine is shut down.");
    if (!e) return fail(E_INVALIDARG, "No element given.");
    *referenceCount = e->hdr.refs - 1;
    /* A frame's proxy goes with the view that hosts the frame: the frame lets its content go. */
    if (e->content) { Element *content = e->content; e->content = NULL; content->parent = NULL; elementRelease(content); }
    elementRelease(e);
    return S_OK;
}

EXPORT int XamlBridgeViewValidateElementType(void *element, Guid *typeIdentification)
{
    Element *e = element;
    if (!e || !typeIdentification) return E_INVALIDARG;
    return guidEqual(&e->iid, typeIdentification) ? S_OK : S_FALSE;
}

/* ---- keyboard: edits the text of the active text box ---- */

static void textSet(const char *text)
{
    free(g.text);
    g.text = strdup(text ? text : "");
    g.cursor = strlen(g.text);
}

static int editing(void) { return g.textBox && g.editState == EDIT_ACTIVE && !g.keyboardSuspended; }

static void endTextBox(void)
{
    g.textBox = NULL;
    free(g.textProperty); g.textProperty = NULL;
    free(g.originalText); g.originalText = NULL;
}

EXPORT int XamlBridgeViewKeyboardInsert(const char *value)
{
    if (!value) return fail(E_INVALIDARG, "No value given.");
    if (!editing() || !*value) return S_OK;
    size_t length = strlen(g.text), add = strlen(value);
    char *text = malloc(length + add + 1);
    memcpy(text, g.text, g.cursor);
    memcpy(text + g.cursor, value, add);
    memcpy(text + g.cursor + add, g.text + g.cursor, length - g.cursor + 1);
    free(g.text);
    g.text = text;
    g.cursor += add;
    return S_OK;
}

/* A canceled edit drops the typed text; the box keeps the touch (a touch on a box while a refused
 * text keeps the keyboard open cancels that edit before the touched box begins its own). */
EXPORT int XamlBridgeViewKeyboardSetEditState(int state)
{
    if (state < EDIT_INACTIVE || state > EDIT_CANCELED) return fail(E_INVALIDARG, "Unknown edit state.");
    g.editState = state;
    if (state == EDIT_CANCELED && g.textBox) textSet(g.originalText);
    return S_OK;
}

static int isContinuation(char c) { return ((unsigned char)c & 0xC0) == 0x80; }

static size_t stepLeft(size_t at) { do { at--; } while (at > 0 && isContinuation(g.text[at])); return at; }

static size_t stepRight(size_t at) { do { at++; } while (g.text[at] && isContinuation(g.text[at])); return at; }

EXPORT int XamlBridgeViewKeyboardControlMoveCursorRight(int count, int *handled)
{
    *handled = editing();
    for (int i = 0; *handled && i < count && g.text[g.cursor]; i++) g.cursor = stepRight(g.cursor);
    return S_OK;
}

EXPORT int XamlBridgeViewKeyboardControlMoveCursorLeft(int count, int *handled)
{
    *handled = editing();
    for (int i = 0; *handled && i < count && g.cursor > 0; i++) g.cursor = stepLeft(g.cursor);
    return S_OK;
}

/* Text boxes of the stand-in have one line. */
EXPORT int XamlBridgeViewKeyboardControlMoveCursorUp(int lines, int *handled) { (void)lines; *handled = 0; return S_OK; }

EXPORT int XamlBridgeViewKeyboardControlMoveCursorDown(int lines, int *handled) { (void)lines; *handled = 0; return S_OK; }

EXPORT int XamlBridgeViewKeyboardControlBackspace(int count, int *handled)
{
    *handled = editing();
    for (int i = 0; *handled && i < count && g.cursor > 0; i++) {
        size_t from = stepLeft(g.cursor);
        memmove(g.text + from, g.text + g.cursor, strlen(g.text + g.cursor) + 1);
        g.cursor = from;
    }
    return S_OK;
}

EXPORT int XamlBridgeViewKeyboardControlReverseSign(int *handled)
{
    *handled = editing();
    if (!*handled) return S_OK;
    if (g.text[0] == '-') {
        memmove(g.text, g.text + 1, strlen(g.text));
        if (g.cursor > 0) g.cursor--;
    } else {
        size_t length = strlen(g.text);
        g.text = realloc(g.text, length + 2);
        memmove(g.text + 1, g.text, length + 1);
        g.text[0] = '-';
        g.cursor++;
    }
    return S_OK;
}

EXPORT int XamlBridgeViewKeyboardControlDiscardChanges(int *handled)
{
    *handled = editing();
    if (*handled) textSet(g.originalText);
    return S_OK;
}

/* Closing the keyboard confirms the input: the text box asks for validation, writes its text to
 * the bound bag property and ends the edit. A rejected text keeps the edit open. The text box is
 * named as the markup names it: its bound property (for a path, the first part) and "TextBox". */
EXPORT int XamlBridgeViewKeyboardControlHide(int *handled)
{
    *handled = 0;
    if (!g.textBox) return S_OK;
    Element *box = g.textBox;
    const char *leaf;
    char *property = strdup(g.textProperty), *text = strdup(g.text);
    Bag *bag = pathBag(effectiveDataContext(box), property, &leaf);
    char boxName[300];
    snprintf(boxName, sizeof boxName, "%.*sTextBox", (int)strcspn(property, "."), property);
    XRValue name = stringValue(boxName), value = stringValue(text), validate = { XR_BOOL, 1, 0, NULL, NULL };
    if (raiseEvent(box, "TextBoxDeactivated", &name, &value, &validate) == S_OK) {
        int hr = g.setValue && bag ? g.setValue(bag->type->managed, bag->managed, leaf, 0, &value) : E_FAIL;
        if (hr == S_OK) propSet(box, property, &value);
        if (g.textBox == box) endTextBox();
        raiseEvent(box, "OnEndEdit", NULL, NULL, NULL);
        *handled = hr == S_OK;
    }
    free(property); free(text);
    return S_OK;
}

EXPORT int XamlBridgeViewKeyboardControlHideLongPressPopup(int *handled) { *handled = 0; return S_OK; }

EXPORT int XamlBridgeViewKeyboardControlSetScreenHeight(int height, int *handled)
{
    g.screenHeight = height;
    *handled = 1;
    return S_OK;
}

EXPORT int XamlBridgeViewKeyboardControlSuspend(int *handled) { g.keyboardSuspended = 1; *handled = 1; return S_OK; }

EXPORT int XamlBridgeViewKeyboardControlResume(int *handled) { g.keyboardSuspended = 0; *handled = 1; return S_OK; }

EXPORT int XamlBridgeViewKeyboardControlSetText(const char *text, int *handled)
{
    *handled = editing();
    if (*handled) textSet(text);
    return S_OK;
}

/* Nothing is played; the stand-in only notes whether a sound was given. */
EXPORT int XamlBridgeViewKeyboardEnableKeyPressSound(const unsigned char *soundResource)
{
    if (!soundResource) return fail(E_INVALIDARG, "No sound given.");
    g.keyPressSound = 1;
    return S_OK;
}

EXPORT int XamlBridgeViewKeyboardDisableKeyPressSound(void) { g.keyPressSound = 0; return S_OK; }

/* No keyboard is drawn, so no key of it can be selected. */
EXPORT int XamlBridgeKeyboardGetSelectedItem(void **outNativeString) { *outNativeString = NULL; return S_OK; }

/* ---- scrolling ---- */

static NamedFloat *scrollFind(const char *name, int create)
{
    for (NamedFloat *n = g.scrollOffsets; n; n = n->next) if (strcmp(n->name, name) == 0) return n;
    if (!create) return NULL;
    NamedFloat *n = calloc(1, sizeof *n);
    n->name = strdup(name);
    n->next = g.scrollOffsets;
    g.scrollOffsets = n;
    return n;
}

EXPORT int XamlBridgeGetHorizontalScrollOffset(const char *name, float *position)
{
    if (!name) return fail(E_INVALIDARG, "No scroll viewer name given.");
    NamedFloat *n = scrollFind(name, 0);
    *position = n ? n->h : 0;
    return S_OK;
}

EXPORT int XamlBridgeGetVerticalScrollOffset(const char *name, float *position)
{
    if (!name) return fail(E_INVALIDARG, "No scroll viewer name given.");
    NamedFloat *n = scrollFind(name, 0);
    *position = n ? n->v : 0;
    return S_OK;
}

EXPORT int XamlBridgeScrollToHorizontalOffset(const char *name, float position)
{
    if (!name) return fail(E_INVALIDARG, "No scroll viewer name given.");
    scrollFind(name, 1)->h = position;
    return S_OK;
}

EXPORT int XamlBridgeScrollToVerticalOffset(const char *name, float position)
{
    if (!name) return fail(E_INVALIDARG, "No scroll viewer name given.");
    scrollFind(name, 1)->v = position;
    return S_OK;
}

EXPORT int XamlBridgeListBoxScrollIntoView(const char *listBoxName, int itemIndex)
{
    if (!listBoxName || itemIndex < 0) return fail(E_INVALIDARG, "No list box or a negative index given.");
    return S_OK;
}

/* ---- testing and diagnostics ---- */

EXPORT int XamlBridgeTestGetDependencyObjectPropertyValue(void *control, const char *controlName, const char *propertyName,
                                                          XRValue *value, int *found)
{
    *found = 0;
    if (!control || !propertyName) return fail(E_INVALIDARG, "No control or property given.");
    Element *e = controlName && *controlName ? findByName(control, controlName) : control;
    Prop *p = e ? propFind(e, propertyName) : NULL;
    if (p) { valueCopy(value, &p->value); *found = 1; }
    return S_OK;
}

/* Three lines: type name, description, reference counted (1). The caller frees the text. */
EXPORT int XamlBridgeQueryObjectInfo(void *object, char **statusString)
{
    Obj *o = object;
    char text[512];
    if (!o) return fail(E_INVALIDARG, "No object given.");
    if (o->kind == KIND_ELEMENT) {
        Element *e = object;
        snprintf(text, sizeof text, "%s\n%s refs=%d guarded=%d\n1", e->typeName ? e->typeName : "", e->name ? e->name : "", o->refs, o->guarded);
    } else if (o->kind == KIND_BAG) {
        snprintf(text, sizeof text, "%s\nrefs=%d guarded=%d\n1", ((Bag *)object)->type->name ? ((Bag *)object)->type->name : "", o->refs, o->guarded);
    } else {
        snprintf(text, sizeof text, "Collection\ncount=%d refs=%d guarded=%d\n1", ((Collection *)object)->count, o->refs, o->guarded);
    }
    *statusString = strdup(text);
    return S_OK;
}

EXPORT int XamlBridgeTestSetObjectGuarded(void *object, unsigned char guarded)
{
    Obj *o = object;
    if (!o) { errno = EINVAL; return fail(E_INVALIDARG, "No object given."); }
    o->guarded = guarded != 0;
    return S_OK;
}

/* ---- dispatcher ---- */

EXPORT int XamlBridgeDispatcherRegisterCallback(PostCallback post) { g.post = post; return S_OK; }

EXPORT int XamlBridgeDispatcherUnregisterCallback(void) { g.post = NULL; return S_OK; }

EXPORT int XamlBridgeDispatcherPostOperation(void)
{
    if (!g.post) return fail(E_FAIL, "No dispatcher callback registered.");
    enqueue(0, NULL, NULL);
    return S_OK;
}

EXPORT int XamlBridgeDispatcherGetUserInterfaceThreadID(int *uiThreadId)
{
    if (!g.initialized) return fail(E_FAIL, "The XAML bridge is not initialized.");
    *uiThreadId = g.uiThreadId;
    return S_OK;
}

/* ---- stand-in input: what a user touching the view would cause ---- */

/* A touch on a text box bound to a bag property (or a path "Part.Property"): the box takes the
 * property's text and asks the application for the keyboard of the given type. */
EXPORT int XamlBridgeStandInTouchTextBox(void *element, const char *boundProperty, const char *keyboardType)
{
    Element *e = element;
    Bag *bag = e ? effectiveDataContext(e) : NULL;
    const char *leaf;
    Bag *owner = boundProperty ? pathBag(bag, boundProperty, &leaf) : NULL;
    if (!owner) return fail(E_INVALIDARG, "The text box is not bound to a bag property.");
    XRValue current;
    bagGet(owner, leaf, &current);
    endTextBox();
    g.textBox = e;
    g.textProperty = strdup(boundProperty);
    char number[64] = "";
    if (current.type == XR_INT) snprintf(number, sizeof number, "%d", current.i);
    else if (current.type == XR_FLOAT) snprintf(number, sizeof number, "%g", (double)current.f);
    textSet(current.type == XR_BSTR || current.type == XR_ROSTRING ? current.s : number);
    g.originalText = strdup(g.text);
    valueClear(&current);
    /* a box of a list row (a path through "[n]") has the row as its data context */
    Bag *context = strchr(boundProperty, '[') ? owner : bag;
    XRValue model = bagValue(context), type = stringValue(keyboardType), tag = bagValue(context);
    return raiseEvent(e, "TextBoxActivated", &model, &type, &tag);
}

/* A press on a button whose command is bound to the named command of the element's bag; a dotted
 * name is a binding path through bag properties ("PrimaryWorkactionViewModel.Command"). */
EXPORT int XamlBridgeStandInPressButton(void *element, const char *commandName)
{
    Bag *bag = element ? effectiveDataContext(element) : NULL;
    if (!bag || !commandName || !g.command) return fail(E_INVALIDARG, "The button is not bound to a bag command.");
    bag = pathBag(bag, commandName, &commandName);
    if (!bag) return fail(E_INVALIDARG, "The binding path does not lead to a bag.");
    /* The button of XCommand is enabled by the bag's IsXEnabled (or IsXButtonActivated) where the
     * bag has one; a disabled button does not react to a touch. */
    size_t length = strlen(commandName);
    for (int i = 0; i < 2 && length > 7 && strcmp(commandName + length - 7, "Command") == 0; i++) {
        char enabled[256];
        XRValue on = { 0 };
        snprintf(enabled, sizeof enabled, i ? "Is%.*sButtonActivated" : "Is%.*sEnabled", (int)(length - 7), commandName);
        int disabled = bagGet(bag, enabled, &on) == S_OK && on.type == XR_BOOL && !on.i;
        valueClear(&on);
        if (disabled) return fail(E_ACCESSDENIED, "The button is disabled.");
    }
    return g.command(bag->type->managed, bag->managed, commandName, NULL);
}

/* Writes a bool to a bag property, as a bound box or list item does when touched. */
static int bagSetBool(Bag *bag, const char *name, int on)
{
    XRValue value = { XR_BOOL, on, 0, NULL, NULL };
    return g.setValue(bag->type->managed, bag->managed, name, 0, &value);
}

/* A touch on a check box or radio button bound to a bool bag property: the box flips the value and
 * writes it to the property. */
static int XamlBridgeStandInToggleBox(void *element, const char *boundProperty)
{
    Element *e = element;
    Bag *bag = e ? effectiveDataContext(e) : NULL;
    XRValue current = { 0 };
    if (!bag || !boundProperty || !g.setValue || bagGet(bag, boundProperty, &current) != S_OK || current.type != XR_BOOL) {
        valueClear(&current);
        return fail(E_INVALIDARG, "The box is not bound to a bool bag property.");
    }
    int on = !current.i, hr = bagSetBool(bag, boundProperty, on);
    XRValue value = { XR_BOOL, on, 0, NULL, NULL };
    valueClear(&current);
    if (hr == S_OK) propSet(e, boundProperty, &value);
    return hr;
}

/* A touch on a control bound two-way to the named property of the element's bag (a toggle button,
 * an item of a selector): the control writes its new value, given as text, to the bag. */
static int XamlBridgeStandInSetBoundProperty(void *element, const char *boundProperty, const char *text)
{
    Bag *bag = element ? effectiveDataContext(element) : NULL;
    if (!bag || !boundProperty || !g.setValue) return fail(E_INVALIDARG, "The control is not bound to a bag property.");
    XRValue value = stringValue(text);
    return g.setValue(bag->type->managed, bag->managed, boundProperty, 0, &value);
}

/* A hard key bound to the named command of the element's bag (no element: no command). */
EXPORT int XamlBridgeStandInPressHardKey(void *element, const char *commandName, unsigned keyId)
{
    Bag *bag = element ? effectiveDataContext(element) : NULL;
    if (!g.keyCommand) return fail(E_FAIL, "No key callback registered.");
    return g.keyCommand(bag ? bag->type->managed : NULL, bag ? bag->managed : NULL, commandName, 1, keyId);
}

/* The views the frames show, the one shown last first. */
#define MAX_SHOWN 256
static int shownViews(Element **views)
{
    Element *frames[MAX_SHOWN];
    int n = 0;
    for (Element *e = g.liveElements; e && n < MAX_SHOWN; e = e->nextLive) {
        if (!e->content) continue;
        int i = n++;
        while (i > 0 && frames[i - 1]->shownAt < e->shownAt) { frames[i] = frames[i - 1]; i--; }
        frames[i] = e;
    }
    for (int i = 0; i < n; i++) views[i] = frames[i]->content;
    return n;
}

/* The view that a frame took last and still shows. */
static Element *lastShownView(void)
{
    Element *views[MAX_SHOWN];
    return shownViews(views) ? views[0] : NULL;
}

/* The view shown last whose data context gives a value for the property (a list or a text). */
static Element *viewWithValue(const char *property, int type, XRValue *value)
{
    Element *views[MAX_SHOWN];
    int n = shownViews(views);
    for (int i = 0; i < n; i++) {
        const char *name;
        Bag *bag = pathBag(effectiveDataContext(views[i]), property, &name);
        memset(value, 0, sizeof *value);
        if (bag && bagGet(bag, name, value) == S_OK && value->type != XR_NONE && (!type || value->type == type)) return views[i];
        valueClear(value);
    }
    return NULL;
}

static void printValue(const char *property, int number, const char *itemProperty, const XRValue *v)
{
    char text[64] = "";
    if (v->type == XR_INT) snprintf(text, sizeof text, "%d", v->i);
    else if (v->type == XR_FLOAT) snprintf(text, sizeof text, "%g", (double)v->f);
    else if (v->type == XR_BOOL) snprintf(text, sizeof text, "%s", v->i ? "true" : "false");
    else if (v->type == XR_ENUMERABLE) snprintf(text, sizeof text, "%d rows", v->p ? ((Collection *)v->p)->count : 0);
    else if (v->type != XR_BSTR && v->type != XR_ROSTRING) snprintf(text, sizeof text, "(value of type %d)", v->type);
    if (number) fprintf(stderr, "[show] %s %d %s: %s\n", property, number, itemProperty, *text ? text : v->s ? v->s : "");
    else fprintf(stderr, "[show] %s%s%s: %s\n", property, itemProperty ? " " : "", itemProperty ? itemProperty : "", *text ? text : v->s ? v->s : "");
}

/* What a user reads on the screen: the value a bound property gives, or for a list the given
 * property of each of its items. */
static int showValue(const char *property, const char *itemProperty)
{
    XRValue value;
    if (!viewWithValue(property, 0, &value)) return fail(E_INVALIDARG, "No view shows a value bound to that property.");
    Collection *c = value.type == XR_ENUMERABLE && *itemProperty ? value.p : NULL;
    XRValue part = { 0 };
    if (value.type == XR_BAG && *itemProperty && bagGet(value.p, itemProperty, &part) == S_OK) printValue(property, 0, itemProperty, &part);
    else if (!c) printValue(property, 0, NULL, &value);
    valueClear(&part);
    for (int i = 0; c && i < c->count; i++) {
        XRValue item = { 0 };
        if (c->items[i].type == XR_BAG && c->items[i].p && bagGet(c->items[i].p, itemProperty, &item) == S_OK) printValue(property, i + 1, itemProperty, &item);
        valueClear(&item);
    }
    valueClear(&value);
    return S_OK;
}

/* A touch on a button or box of the views the frames show: the view shown last first, then the
 * views shown before it, until one has the command or property (a button of the menu or header
 * stays touchable while a later view shows in another frame). */
static int touchShownViews(int (*touch)(void *, const char *), const char *name)
{
    Element *views[MAX_SHOWN];
    int n = shownViews(views), hr = fail(E_INVALIDARG, "No view shows a control bound to that name.");
    for (int i = 0; i < n && (hr == E_FAIL || hr == E_INVALIDARG); i++) hr = touch(views[i], name);
    return hr;
}

/* A touch on an item of the list bound to a collection property, on the view shown last that
 * shows it: the n-th item (from 1), or with number 0 the item whose Label is the text. The n-th
 * item's toggle checks it: its IsChecked, then its IsSelected become true; where that fails, the
 * list (a single-selection list box) unselects the items selected before and selects it alone
 * (IsSelected). The labelled item takes IsSelected (where that fails, IsChecked) as true. */
static int touchListItem(const char *listProperty, int number, const char *label)
{
    XRValue list, text;
    if (!viewWithValue(listProperty, XR_ENUMERABLE, &list)) return fail(E_INVALIDARG, "No view shows a list bound to that property.");
    Collection *c = list.p;
    valueClear(&list);
    Bag *item = NULL;
    for (int i = 0; c && i < c->count && !item; i++) {
        item = c->items[i].type == XR_BAG ? c->items[i].p : NULL;
        if (number) { if (i != number - 1) item = NULL; continue; }
        if (!item || bagGet(item, "Label", &text) != S_OK) { if (item) valueClear(&text); item = NULL; continue; }
        if (!text.s || strcmp(text.s, label) != 0) item = NULL;
        valueClear(&text);
    }
    if (!item || !g.setValue) return fail(E_INVALIDARG, number ? "The list has no such item." : "The list has no item with that label.");
    if (!number) {
        int hr = bagSetBool(item, "IsSelected", 1);
        return hr == S_OK ? hr : bagSetBool(item, "IsChecked", 1);
    }
    int hr = bagSetBool(item, "IsChecked", 1);
    if (hr == S_OK && (hr = bagSetBool(item, "IsSelected", 1)) == S_OK) return hr;
    for (int i = 0; i < c->count; i++) {
        XRValue selected = { 0 };
        if (i != number - 1 && c->items[i].type == XR_BAG && c->items[i].p && bagGet(c->items[i].p, "IsSelected", &selected) == S_OK
            && selected.type == XR_BOOL && selected.i) bagSetBool(c->items[i].p, "IsSelected", 0);
        valueClear(&selected);
    }
    return bagSetBool(item, "IsSelected", 1);
}

/* A touch on a check box, radio button, toggle or list row: the control writes its bound bool
 * property on the data context of the view shown last that has it. */
static int touchCheck(const char *path, int checked)
{
    XRValue v;
    const char *name;
    Element *view = viewWithValue(path, XR_BOOL, &v);
    if (!view) return fail(E_INVALIDARG, "No view shown has that bool property.");
    valueClear(&v);
    Bag *bag = pathBag(effectiveDataContext(view), path, &name);
    return g.setValue ? bagSetBool(bag, name, checked) : E_FAIL;
}

/* A touch on the text box bound to the property on the view: the text is typed and confirmed. */
static int typeText(Element *view, const char *property, const char *text)
{
    int handled = 0, hr = XamlBridgeStandInTouchTextBox(view, property, "Alphanumeric");
    if (hr == S_OK && (g.textBox != view || !editing())) hr = fail(E_FAIL, "The text box is not in edit.");
    if (hr == S_OK) {
        textSet(text);
        hr = XamlBridgeViewKeyboardControlHide(&handled);
        if (hr == S_OK && !handled) hr = fail(E_INVALIDARG, "The text was not taken.");
    }
    return hr;
}

/* Whether the data context of the view gives the property (a binding path) a value. */
static int givesValue(Element *view, const char *property)
{
    const char *name;
    XRValue value;
    Bag *bag = pathBag(effectiveDataContext(view), property, &name);
    int gives = bag && bagGet(bag, name, &value) == S_OK && value.type != XR_NONE;
    if (bag) valueClear(&value);
    return gives;
}

/* One input line, on the UI thread. */
/* A press on a disabled button is tried again for a while, as a user waits for the button. */
#define DISABLED_TRIES 10
static int disabledTries;

static void runInput(char *line)
{
    char *again = strdup(line);
    char *save = NULL, *verb = strtok_r(line, " ", &save), *arg = verb ? strtok_r(NULL, " ", &save) : NULL;
    char *rest = save && *save ? save : "";
    Element *view = lastShownView(), *box;
    int hr = S_OK;
    if (!verb) { free(again); return; }
    if (strcmp(verb, "quit") == 0 && !arg) {
        XamlBridgeShutdown(0);
    } else if (strcmp(verb, "press") == 0 && arg && view) {
        hr = touchShownViews(XamlBridgeStandInPressButton, arg);
        if (hr == E_ACCESSDENIED && ++disabledTries < DISABLED_TRIES) {
            QueueItem *item = calloc(1, sizeof *item);
            item->isEvent = 2;
            item->eventName = again;
            pthread_mutex_lock(&queueLock);
            item->next = inputHead;
            inputHead = item;
            if (!inputTail) inputTail = item;
            pthread_mutex_unlock(&queueLock);
            dueIn(INPUT_PAUSE_MS);
            return;
        }
    } else if (strcmp(verb, "show") == 0 && arg && view) {
        hr = showValue(arg, rest);
    } else if (strcmp(verb, "check") == 0 && arg && view) {
        hr = touchCheck(arg, 1);
    } else if (strcmp(verb, "toggle") == 0 && arg && view) {
        hr = touchShownViews(XamlBridgeStandInToggleBox, arg);
    } else if (strcmp(verb, "select") == 0 && arg && view) {
        hr = touchListItem(arg, atoi(rest) > 0 ? atoi(rest) : 0, rest);
    } else if (strcmp(verb, "uncheck") == 0 && arg) {
        hr = touchCheck(arg, 0);
    } else if (strcmp(verb, "type") == 0 && arg && view) {
        char part[256];
        XRValue holder;
        snprintf(part, sizeof part, "%.*s", (int)strcspn(arg, "."), arg);
        if (editing()) view = g.textBox; /* a refused text keeps the keyboard open on its view */
        if (strchr(arg, '.') && (box = viewWithValue(part, XR_BAG, &holder)) != NULL) { valueClear(&holder); view = box; }
        hr = typeText(view, arg, rest);
        /* a view whose data context has no such property keeps no text: the newest shown view whose data
         * context has it (gives it a value) takes the text, as press tries the shown views */
        if ((hr == S_OK || !effectiveDataContext(view)) && !givesValue(view, arg) && (box = viewWithValue(arg, 0, &holder)) != NULL) {
            valueClear(&holder);
            hr = typeText(box, arg, rest);
        }
    } else if (strcmp(verb, "set") == 0 && arg && view) {
        hr = XamlBridgeStandInSetBoundProperty(view, arg, rest);
    } else if (strcmp(verb, "wait") == 0 && arg) {
        clock_gettime(CLOCK_REALTIME, &waitUntil);
        waitUntil.tv_sec += atoi(arg);
        free(again);
        return;
    } else if (strcmp(verb, "key") == 0 && arg) {
        char command[256];
        Element *mainPage = findByName(g.root, "MainPage");
        snprintf(command, sizeof command, "%sCommand", arg);
        hr = XamlBridgeStandInPressHardKey(mainPage ? mainPage : view, command, 0);
    } else {
        fprintf(stderr, "[input] not used: %s%s%s\n", verb, arg ? " " : "", arg ? arg : "");
        free(again);
        dueIn(INPUT_PAUSE_MS);
        return;
    }
    if (hr != S_OK) fprintf(stderr, "[input] %s %s: failed (0x%08X) %s\n", verb, arg ? arg : "", (unsigned)hr, g.lastError);
    disabledTries = 0;
    free(again);
    dueIn(INPUT_PAUSE_MS);
}
