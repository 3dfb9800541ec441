/*
 * Stand-in for the terminal's operating system (coredll.dll) and the OEM's OS services library
 * (Oss.dll) on a Linux host running Mono. It implements the entry points the operating system
 * interface P/Invokes: kernel objects (events, waits, point-to-point message queues) for real,
 * time and memory from the host, and the terminal hardware (status light, backlight, GPIO, splash
 * screen, image installer) as an in-process device model that keeps its state and writes what
 * the terminal would show (status light, backlight, splash screen) to stderr. The USB serial
 * devices are those TERMINAL_USB_DEVICES names, plugged while their node exists in the current
 * folder (see "USB" below); the USB disks it reports attached are the "UsbDisk*" directories of
 * the current directory (the terminal root). Its crypto store holds no key (security disabled).
 * Nothing here touches the host's hardware or configuration: reboot, factory reset and image
 * installation are reported, not performed.
 * Failures set errno to the Win32 error code, which Mono reports as Marshal.GetLastWin32Error().
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <sys/sysinfo.h>
#include <time.h>
#include <unistd.h>

typedef int BOOL;
typedef uint16_t WCHAR;
typedef uintptr_t HANDLE;

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_SUPPORTED 50
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_MOD_NOT_FOUND 126
#define ERROR_TIMEOUT 1460
#define ERROR_ALREADY_EXISTS 183
#define ERROR_NO_DATA 232
#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 258
#define WAIT_FAILED (-1)
#define INFINITE 0xFFFFFFFFu
#define HANDLE_BASE 0x1000
#define MAX_HANDLES 1024

/* ---------- wide strings ---------- */

static void narrow(const WCHAR *w, char *out, size_t size)
{
    size_t i = 0;
    if (w != NULL) {
        for (; w[i] != 0 && i + 1 < size; i++) {
            out[i] = w[i] < 128 ? (char)w[i] : '?';
        }
    }
    out[i] = 0;
}

static void widen(const char *s, WCHAR *out, size_t count)
{
    size_t i = 0;
    for (; s[i] != 0 && i + 1 < count; i++) {
        out[i] = (unsigned char)s[i];
    }
    out[i] = 0;
}

/* ---------- kernel objects ---------- */

enum { OBJ_FREE = 0, OBJ_EVENT, OBJ_QUEUE, OBJ_DEVICE, OBJ_NOTIFICATION };

typedef struct queue {
    char name[128];
    int refs;
    int max_messages;      /* 0: no limit */
    int max_size;
    int count;
    struct message { int size; int flags; unsigned char *data; } *messages;
    int capacity;
} queue_t;

typedef struct object {
    int type;
    /* event */
    char name[128];
    int manual_reset;
    int signaled;
    /* queue */
    queue_t *queue;
    int read_access;
    int aborted;           /* SetEvent on a queue handle releases one waiter */
    /* device */
    char device[64];
    /* notification: the queue of a device registration of the port or USB function class, that
     * class, and whether the registration still waits for the report of the devices present */
    HANDLE usb_queue;
    const unsigned char *usb_class;
    int report_present;
} object_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER;
static object_t objects[MAX_HANDLES];

static HANDLE new_object(int type)
{
    for (int i = 0; i < MAX_HANDLES; i++) {
        if (objects[i].type == OBJ_FREE) {
            memset(&objects[i], 0, sizeof(object_t));
            objects[i].type = type;
            return HANDLE_BASE + i;
        }
    }
    return 0;
}

static object_t *get_object(HANDLE h)
{
    if (h < HANDLE_BASE || h >= HANDLE_BASE + MAX_HANDLES) {
        return NULL;
    }
    object_t *o = &objects[h - HANDLE_BASE];
    return o->type == OBJ_FREE ? NULL : o;
}

static void deadline_after(unsigned int ms, struct timespec *ts)
{
    clock_gettime(CLOCK_REALTIME, ts);
    ts->tv_sec += ms / 1000;
    ts->tv_nsec += (long)(ms % 1000) * 1000000L;
    if (ts->tv_nsec >= 1000000000L) {
        ts->tv_sec++;
        ts->tv_nsec -= 1000000000L;
    }
}

HANDLE CreateEvent(void *attributes, BOOL manual_reset, BOOL initial_state, const WCHAR *name)
{
    char n[128];
    narrow(name, n, sizeof n);
    pthread_mutex_lock(&lock);
    if (n[0] != 0) {
        for (int i = 0; i < MAX_HANDLES; i++) {
            if (objects[i].type == OBJ_EVENT && strcmp(objects[i].name, n) == 0) {
                /* A named event is shared: a second create opens a handle to the same state. */
                HANDLE h = new_object(OBJ_EVENT);
                if (h != 0) {
                    objects[h - HANDLE_BASE] = objects[i];
                    errno = ERROR_ALREADY_EXISTS;
                }
                pthread_mutex_unlock(&lock);
                return h;
            }
        }
    }
    HANDLE h = new_object(OBJ_EVENT);
    if (h != 0) {
        object_t *o = &objects[h - HANDLE_BASE];
        strcpy(o->name, n);
        o->manual_reset = manual_reset;
        o->signaled = initial_state;
        errno = 0;
    }
    pthread_mutex_unlock(&lock);
    return h;
}

static void set_named(object_t *o, int value)
{
    /* Every handle of a named event carries the state, so all of them are updated. */
    if (o->name[0] == 0) {
        o->signaled = value;
        return;
    }
    for (int i = 0; i < MAX_HANDLES; i++) {
        if (objects[i].type == OBJ_EVENT && strcmp(objects[i].name, o->name) == 0) {
            objects[i].signaled = value;
        }
    }
}

BOOL SetEvent(HANDLE h)
{
    pthread_mutex_lock(&lock);
    object_t *o = get_object(h);
    if (o == NULL) {
        pthread_mutex_unlock(&lock);
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    if (o->type == OBJ_QUEUE) {
        o->aborted = 1;
    } else {
        set_named(o, 1);
    }
    pthread_cond_broadcast(&changed);
    pthread_mutex_unlock(&lock);
    return 1;
}

BOOL ResetEvent(HANDLE h)
{
    pthread_mutex_lock(&lock);
    object_t *o = get_object(h);
    if (o != NULL && o->type == OBJ_EVENT) {
        set_named(o, 0);
    }
    pthread_mutex_unlock(&lock);
    return o != NULL;
}

static void release_queue(queue_t *q)
{
    if (--q->refs > 0) {
        return;
    }
    for (int i = 0; i < q->count; i++) {
        free(q->messages[i].data);
    }
    free(q->messages);
    free(q);
}

BOOL CloseHandle(HANDLE h)
{
    pthread_mutex_lock(&lock);
    object_t *o = get_object(h);
    if (o == NULL) {
        pthread_mutex_unlock(&lock);
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    if (o->type == OBJ_QUEUE) {
        release_queue(o->queue);
    }
    o->type = OBJ_FREE;
    pthread_cond_broadcast(&changed);
    pthread_mutex_unlock(&lock);
    return 1;
}

/* Returns 1 and consumes the signal if the object is signaled. */
static int take_signal(object_t *o)
{
    if (o->type == OBJ_EVENT && o->signaled) {
        if (!o->manual_reset) {
            set_named(o, 0);
        }
        return 1;
    }
    if (o->type == OBJ_QUEUE) {
        if (o->aborted) {
            o->aborted = 0;
            return 1;
        }
        return o->read_access && o->queue->count > 0;
    }
    return 0;
}

/* A process that ends takes its threads' waits with it. Under Mono the runtime waits at exit for
 * its background threads to return to managed code, so a wait without end is taken in slices and
 * gives up once the runtime shuts down. */
static int runtime_shutting_down(void)
{
    int (*shutting_down)(void) = (int (*)(void))dlsym(RTLD_DEFAULT, "mono_runtime_is_shutting_down");
    return shutting_down != NULL && shutting_down();
}

int WaitForMultipleObjects(int count, const HANDLE *handles, BOOL wait_all, unsigned int timeout)
{
    struct timespec deadline;
    deadline_after(timeout, &deadline);
    pthread_mutex_lock(&lock);
    for (;;) {
        for (int i = 0; i < count; i++) {
            object_t *o = get_object(handles[i]);
            if (o == NULL) {
                pthread_mutex_unlock(&lock);
                errno = ERROR_INVALID_HANDLE;
                return WAIT_FAILED;
            }
            if (!wait_all && take_signal(o)) {
                pthread_mutex_unlock(&lock);
                return WAIT_OBJECT_0 + i;
            }
        }
        if (wait_all) {
            int all = 1;
            for (int i = 0; i < count; i++) {
                object_t *o = get_object(handles[i]);
                all &= (o->type == OBJ_EVENT && o->signaled) || (o->type == OBJ_QUEUE && (o->aborted || o->queue->count > 0));
            }
            if (all) {
                for (int i = 0; i < count; i++) {
                    take_signal(get_object(handles[i]));
                }
                pthread_mutex_unlock(&lock);
                return WAIT_OBJECT_0;
            }
        }
        if (timeout == 0) {
            break;
        }
        if (timeout == INFINITE) {
            struct timespec slice;
            deadline_after(200, &slice);
            if (pthread_cond_timedwait(&changed, &lock, &slice) == ETIMEDOUT && runtime_shutting_down()) {
                break;
            }
        } else if (pthread_cond_timedwait(&changed, &lock, &deadline) == ETIMEDOUT) {
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return WAIT_TIMEOUT;
}

int WaitForSingleObject(HANDLE h, unsigned int timeout)
{
    return WaitForMultipleObjects(1, &h, 0, timeout);
}

typedef struct { int size; int flags; int max_messages; int max_message; int read_access; } MSGQUEUEOPTIONS;

HANDLE CreateMsgQueue(const WCHAR *name, const MSGQUEUEOPTIONS *options)
{
    char n[128];
    narrow(name, n, sizeof n);
    if (options == NULL) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    pthread_mutex_lock(&lock);
    queue_t *q = NULL;
    if (n[0] != 0) {
        for (int i = 0; i < MAX_HANDLES && q == NULL; i++) {
            if (objects[i].type == OBJ_QUEUE && strcmp(objects[i].queue->name, n) == 0) {
                q = objects[i].queue;
            }
        }
    }
    if (q == NULL) {
        q = calloc(1, sizeof(queue_t));
        strcpy(q->name, n);
        q->max_messages = options->max_messages;
        q->max_size = options->max_message > 0 ? options->max_message : 4096;
    }
    int existed = q->refs > 0;
    HANDLE h = new_object(OBJ_QUEUE);
    if (h != 0) {
        object_t *o = get_object(h);
        o->queue = q;
        o->read_access = options->read_access;
        q->refs++;
        errno = existed ? ERROR_ALREADY_EXISTS : 0;
    } else if (q->refs == 0) {
        free(q);
    }
    pthread_mutex_unlock(&lock);
    return h;
}

BOOL CloseMsgQueue(HANDLE h)
{
    return CloseHandle(h);
}

BOOL ReadMsgQueue(HANDLE h, unsigned char *buffer, int size, int *read, int timeout, int *flags)
{
    struct timespec deadline;
    deadline_after((unsigned int)timeout, &deadline);
    pthread_mutex_lock(&lock);
    for (;;) {
        object_t *o = get_object(h);
        if (o == NULL || o->type != OBJ_QUEUE || !o->read_access) {
            pthread_mutex_unlock(&lock);
            errno = ERROR_INVALID_HANDLE;
            return 0;
        }
        queue_t *q = o->queue;
        if (q->count > 0) {
            struct message m = q->messages[0];
            if (m.size > size) {
                pthread_mutex_unlock(&lock);
                errno = ERROR_INSUFFICIENT_BUFFER;
                return 0;
            }
            memcpy(buffer, m.data, (size_t)m.size);
            *read = m.size;
            *flags = m.flags;
            free(m.data);
            memmove(q->messages, q->messages + 1, sizeof(struct message) * (size_t)(--q->count));
            pthread_cond_broadcast(&changed);
            pthread_mutex_unlock(&lock);
            return 1;
        }
        if (timeout == 0
            || (timeout == -1 ? pthread_cond_wait(&changed, &lock) : pthread_cond_timedwait(&changed, &lock, &deadline)) == ETIMEDOUT) {
            pthread_mutex_unlock(&lock);
            errno = ERROR_TIMEOUT;
            return 0;
        }
    }
}

BOOL WriteMsgQueue(HANDLE h, const unsigned char *buffer, int size, int timeout, int flags)
{
    struct timespec deadline;
    deadline_after((unsigned int)timeout, &deadline);
    pthread_mutex_lock(&lock);
    for (;;) {
        object_t *o = get_object(h);
        if (o == NULL || o->type != OBJ_QUEUE) {
            pthread_mutex_unlock(&lock);
            errno = ERROR_INVALID_HANDLE;
            return 0;
        }
        queue_t *q = o->queue;
        if (size > q->max_size) {
            pthread_mutex_unlock(&lock);
            errno = ERROR_INSUFFICIENT_BUFFER;
            return 0;
        }
        if (q->max_messages == 0 || q->count < q->max_messages) {
            if (q->count == q->capacity) {
                q->capacity = q->capacity == 0 ? 16 : 2 * q->capacity;
                q->messages = realloc(q->messages, sizeof(struct message) * (size_t)q->capacity);
            }
            struct message *m = &q->messages[q->count++];
            m->size = size;
            m->flags = flags;
            m->data = malloc(size > 0 ? (size_t)size : 1);
            memcpy(m->data, buffer, (size_t)size);
            pthread_cond_broadcast(&changed);
            pthread_mutex_unlock(&lock);
            return 1;
        }
        if (timeout == 0
            || (timeout == -1 ? pthread_cond_wait(&changed, &lock) : pthread_cond_timedwait(&changed, &lock, &deadline)) == ETIMEDOUT) {
            pthread_mutex_unlock(&lock);
            errno = ERROR_TIMEOUT;
            return 0;
        }
    }
}

/* Notification registrations: the host has no power events or adapters to report, so such a
 * registration is a handle that never produces messages, except the USB devices and disks. */
static HANDLE new_notification(void)
{
    pthread_mutex_lock(&lock);
    HANDLE h = new_object(OBJ_NOTIFICATION);
    pthread_mutex_unlock(&lock);
    return h;
}

/* A device registration's message (DEVDETAIL) for a device of the class: class 0, reserved 16,
 * attached 20, name bytes 24, name 28. */
static void post_device(HANDLE queue, const unsigned char *class, const char *name, int32_t attached)
{
    unsigned char message[28 + 2 * 260] = { 0 };
    WCHAR wide[260];
    int32_t bytes = 2 * (int32_t)(strlen(name) + 1);
    widen(name, wide, 260);
    memcpy(message, class, 16);
    memcpy(message + 20, &attached, 4);
    memcpy(message + 24, &bytes, 4);
    memcpy(message + 28, wide, (size_t)bytes);
    WriteMsgQueue(queue, message, 28 + bytes, 0, 0);
}

/* The attached USB disks are the "UsbDisk", "UsbDisk2", ... directories of the terminal root, the
 * current directory (003's FileSystemCatalog). A registration for the disk drive class that asks
 * for all devices gets each of them as an attached device (a DEVDETAIL message), as the terminal
 * reports the disks already mounted. */
static const unsigned char disk_drive_class[16] = { 0x48, 0x58, 0x11, 0xC1, 0xFD, 0x46, 0x76, 0x49, 0xBD, 0xE9, 0xD7, 0x94, 0x48, 0x45, 0x70, 0x04 };

static int is_usb_disk(const struct dirent *entry)
{
    struct stat st;
    return strncmp(entry->d_name, "UsbDisk", 7) == 0 && stat(entry->d_name, &st) == 0 && S_ISDIR(st.st_mode);
}

/* USB: the serial (COM port) devices that can be plugged in are those that the variable
 * TERMINAL_USB_DEVICES names, as blank-separated entries: "<device>=<VID>:<PID>[:<serial>]" with
 * hexadecimal ids for a device on a USB host port (port class), e.g. "COM5:=0EB8:2106", and
 * "<device>=function" for the cable from a PC on the terminal's USB device port (USB function
 * serial cable class), e.g. "COM4:=function". Such a device is plugged in while its node, the
 * device name without the colon ("COM5"), exists in the current folder (the terminal root), e.g.
 * as the link that a pseudo-terminal pair makes; it is unplugged when the node goes. The device
 * manager (a thread here, looking every 200 ms) posts an attach or detach message (DEVDETAIL) to
 * each device registration of the device's class, and first the devices present to one that asks
 * for all. */
#define USB_DEVICES 16
static const unsigned char port_class[16] = { 0xAC, 0x95, 0x51, 0xCC, 0x49, 0xBA, 0xA0, 0x48, 0xBE, 0x17, 0xDF, 0x6D, 0x1B, 0x01, 0x73, 0xDD };
static const unsigned char function_class[16] = { 0x98, 0xBA, 0xA6, 0xF8, 0x7A, 0x08, 0xAC, 0x43, 0xA9, 0xD8, 0xB7, 0xF1, 0x3C, 0x5B, 0xAE, 0x31 };
static struct { char name[64]; unsigned int vid, pid; char serial[64]; const unsigned char *class; int present; } usb_devices[USB_DEVICES];
static int usb_device_count;
static pthread_once_t usb_devices_read = PTHREAD_ONCE_INIT;

static void *watch_usb_devices(void *unused)
{
    for (;;) {
        HANDLE queues[MAX_HANDLES];
        const unsigned char *classes[MAX_HANDLES];
        int report[MAX_HANDLES], count = 0, changed[USB_DEVICES];
        for (int i = 0; i < usb_device_count; i++) {
            char node[64];
            snprintf(node, sizeof node, "%.*s", (int)strcspn(usb_devices[i].name, ":"), usb_devices[i].name);
            int present = access(node, F_OK) == 0;
            changed[i] = present != usb_devices[i].present;
            usb_devices[i].present = present;
        }
        pthread_mutex_lock(&lock);
        for (int i = 0; i < MAX_HANDLES; i++) {
            if (objects[i].type == OBJ_NOTIFICATION && objects[i].usb_queue != 0) {
                queues[count] = objects[i].usb_queue;
                classes[count] = objects[i].usb_class;
                report[count++] = objects[i].report_present;
                objects[i].report_present = 0;
            }
        }
        pthread_mutex_unlock(&lock);
        for (int q = 0; q < count; q++) {
            for (int i = 0; i < usb_device_count; i++) {
                if (usb_devices[i].class == classes[q] && (changed[i] || (report[q] && usb_devices[i].present))) {
                    post_device(queues[q], usb_devices[i].class, usb_devices[i].name, usb_devices[i].present);
                }
            }
        }
        usleep(200000);
    }
    return unused;
}

static void read_usb_devices(void)
{
    const char *list = getenv("TERMINAL_USB_DEVICES");
    char entry[160];
    int used;
    pthread_t watcher;
    while (list != NULL && usb_device_count < USB_DEVICES && sscanf(list, " %159s%n", entry, &used) == 1) {
        list += used;
        char *ids = strchr(entry, '=');
        if (ids != NULL) {
            *ids++ = 0;
            usb_devices[usb_device_count].class = strcmp(ids, "function") == 0 ? function_class : port_class;
            if (usb_devices[usb_device_count].class == function_class
                || sscanf(ids, "%x:%x:%63s", &usb_devices[usb_device_count].vid, &usb_devices[usb_device_count].pid, usb_devices[usb_device_count].serial) >= 2) {
                snprintf(usb_devices[usb_device_count++].name, sizeof usb_devices[0].name, "%.63s", entry);
            }
        }
    }
    if (usb_device_count > 0 && pthread_create(&watcher, NULL, watch_usb_devices, NULL) == 0) {
        pthread_detach(watcher);
    }
}

HANDLE RequestDeviceNotifications(const void *device_class, HANDLE queue, BOOL all)
{
    struct dirent **disks;
    int count = all && memcmp(device_class, disk_drive_class, 16) == 0 ? scandir(".", &disks, is_usb_disk, alphasort) : 0;
    for (int i = 0; i < count; i++) {
        post_device(queue, disk_drive_class, disks[i]->d_name, 1);
        free(disks[i]);
    }
    if (count > 0) {
        free(disks);
    }
    HANDLE h = new_notification();
    pthread_once(&usb_devices_read, read_usb_devices);
    const unsigned char *class = memcmp(device_class, port_class, 16) == 0 ? port_class
        : memcmp(device_class, function_class, 16) == 0 ? function_class : NULL;
    if (h != 0 && class != NULL) {
        pthread_mutex_lock(&lock);
        get_object(h)->usb_queue = queue;
        get_object(h)->usb_class = class;
        get_object(h)->report_present = all;
        pthread_mutex_unlock(&lock);
    }
    return h;
}

BOOL StopDeviceNotifications(HANDLE h) { return CloseHandle(h); }
HANDLE RequestPowerNotifications(HANDLE queue, int flags) { return new_notification(); }
int StopPowerNotifications(HANDLE h) { return CloseHandle(h); }

/* Stream devices ("CAN1:", "UIO1:") exist only on the terminal. */
HANDLE CreateFile(const WCHAR *name, unsigned int access, unsigned int share, void *security, unsigned int disposition, unsigned int flags, HANDLE templ)
{
    errno = ERROR_FILE_NOT_FOUND;
    return (HANDLE)-1;
}

BOOL DeviceIoControl(HANDLE h, unsigned int code, void *in, int in_size, void *out, int out_size, int *returned, void *overlapped)
{
    errno = ERROR_INVALID_HANDLE;
    return 0;
}

HANDLE RegisterDevice(const WCHAR *prefix, int index, const WCHAR *lib, void *info) { errno = ERROR_MOD_NOT_FOUND; return 0; }
BOOL DeregisterDevice(HANDLE h) { errno = ERROR_INVALID_HANDLE; return 0; }

/* Modules: the host's dynamic loader; Oss.dll is this library (as its dllmap says), the other
 * terminal libraries (wlanapi.dll, btdrt.dll) are not present, so their features report
 * themselves as unavailable. */
static void *load(const WCHAR *name)
{
    char n[260];
    Dl_info self;
    narrow(name, n, sizeof n);
    if (strcasecmp(n, "Oss.dll") == 0 && dladdr((void *)load, &self) != 0) {
        strncpy(n, self.dli_fname, sizeof n - 1);
    }
    void *module = dlopen(n, RTLD_LAZY | RTLD_LOCAL);
    if (module == NULL) {
        errno = ERROR_MOD_NOT_FOUND;
    }
    return module;
}

void *LoadLibraryW(const WCHAR *name) { return load(name); }
int LoadLibrary(const WCHAR *name) { return load(name) != NULL; }

void *GetProcAddressW(void *module, const WCHAR *name)
{
    char n[260];
    narrow(name, n, sizeof n);
    return module == NULL ? NULL : dlsym(module, n);
}

BOOL FreeLibrary(void *module) { return module != NULL && dlclose(module) == 0; }

int RegFlushKey(HANDLE key) { return 0; }
int SetSystemPowerState(const WCHAR *state, int flags, int options) { return 0; }
int SetDevicePower(const WCHAR *device, int flags, int state) { return ERROR_FILE_NOT_FOUND; }
int NotifyAddrChange(HANDLE *handle, void *overlapped) { return 0; }

static char host_name[256] = "";
int sethostname(const char *name, size_t length)
{
    /* The terminal's host name is kept for the process; the host's own name is not changed. */
    snprintf(host_name, sizeof host_name, "%.*s", (int)length, name);
    fprintf(stderr, "[coredll] host name set to '%s'\n", host_name);
    return 0;
}

unsigned int WNetAddConnection3(void *owner, void *resource, const WCHAR *password, const WCHAR *user, unsigned int flags) { return ERROR_NOT_SUPPORTED; }
unsigned int WNetCancelConnection2(const WCHAR *name, unsigned int flags, BOOL force) { return ERROR_NOT_SUPPORTED; }

/* ---------- time ---------- */

typedef struct { uint16_t year, month, day_of_week, day, hour, minute, second, milliseconds; } SYSTEMTIME;

static int64_t clock_offset_ms;          /* SetSystemTime moves the process's clock only */

static int64_t now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_REALTIME, &ts);
    return (int64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000 + clock_offset_ms;
}

static void to_systemtime(int64_t ms, SYSTEMTIME *st)
{
    time_t seconds = (time_t)(ms / 1000);
    struct tm tm;
    gmtime_r(&seconds, &tm);
    st->year = (uint16_t)(tm.tm_year + 1900);
    st->month = (uint16_t)(tm.tm_mon + 1);
    st->day_of_week = (uint16_t)tm.tm_wday;
    st->day = (uint16_t)tm.tm_mday;
    st->hour = (uint16_t)tm.tm_hour;
    st->minute = (uint16_t)tm.tm_min;
    st->second = (uint16_t)tm.tm_sec;
    st->milliseconds = (uint16_t)(ms % 1000);
}

static int64_t from_systemtime(const SYSTEMTIME *st)
{
    struct tm tm = { 0 };
    tm.tm_year = st->year - 1900;
    tm.tm_mon = st->month - 1;
    tm.tm_mday = st->day;
    tm.tm_hour = st->hour;
    tm.tm_min = st->minute;
    tm.tm_sec = st->second;
    return (int64_t)timegm(&tm) * 1000 + st->milliseconds;
}

/* Time zones: 444-byte records: id 0, bias 4, standard name 8, standard date 72, standard bias 88,
 * daylight name 92, daylight date 156, daylight bias 172, display name 176, reference name 316. */
#define ZONE_SIZE 444
typedef struct { uint32_t id; int32_t bias; const char *standard; const char *daylight; int32_t daylight_bias; const char *display; const char *reference; } zone_t;
static const zone_t zones[] = {
    { 1320, 0, "Coordinated Universal Time", "Coordinated Universal Time", 0, "(UTC) Coordinated Universal Time", "UTC" },
    { 110, -60, "W. Europe Standard Time", "W. Europe Daylight Time", -60, "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna", "W. Europe Standard Time" },
};
static uint32_t current_zone = 1320;

static const zone_t *find_zone(uint32_t id)
{
    for (size_t i = 0; i < sizeof zones / sizeof zones[0]; i++) {
        if (zones[i].id == id) {
            return &zones[i];
        }
    }
    return NULL;
}

void GetSystemTime(SYSTEMTIME *st) { to_systemtime(now_ms(), st); }

BOOL SetSystemTime(const SYSTEMTIME *st)
{
    struct timespec ts;
    clock_gettime(CLOCK_REALTIME, &ts);
    clock_offset_ms = from_systemtime(st) - ((int64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
    return 1;
}

void GetLocalTime(SYSTEMTIME *st) { to_systemtime(now_ms() - (int64_t)find_zone(current_zone)->bias * 60000, st); }

BOOL SetLocalTime(const SYSTEMTIME *st)
{
    SYSTEMTIME utc;
    to_systemtime(from_systemtime(st) + (int64_t)find_zone(current_zone)->bias * 60000, &utc);
    return SetSystemTime(&utc);
}

uint32_t GetTimeZoneInformationId(void) { return current_zone; }

BOOL SetTimeZoneInformationById(uint32_t id)
{
    if (find_zone(id) == NULL) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    current_zone = id;
    return 1;
}

uint32_t GetTimeZoneList(unsigned char *list, uint32_t count)
{
    uint32_t available = sizeof zones / sizeof zones[0];
    if (list == NULL) {
        return available;
    }
    uint32_t n = count < available ? count : available;
    for (uint32_t i = 0; i < n; i++) {
        unsigned char *r = list + (size_t)i * ZONE_SIZE;
        memset(r, 0, ZONE_SIZE);
        memcpy(r, &zones[i].id, 4);
        memcpy(r + 4, &zones[i].bias, 4);
        widen(zones[i].standard, (WCHAR *)(r + 8), 32);
        widen(zones[i].daylight, (WCHAR *)(r + 92), 32);
        memcpy(r + 172, &zones[i].daylight_bias, 4);
        widen(zones[i].display, (WCHAR *)(r + 176), 70);
        widen(zones[i].reference, (WCHAR *)(r + 316), 64);
    }
    return n;
}

uint32_t GetTickCount(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint32_t)((uint64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
}

uint32_t GetIdleTime(void)
{
    /* Idle milliseconds of all CPUs from /proc/stat, scaled to one CPU like the terminal's. */
    unsigned long long user, nice, system, idle;
    FILE *f = fopen("/proc/stat", "r");
    if (f == NULL) {
        return 0;
    }
    int fields = fscanf(f, "cpu %llu %llu %llu %llu", &user, &nice, &system, &idle);
    fclose(f);
    long ticks = sysconf(_SC_CLK_TCK);
    long cpus = sysconf(_SC_NPROCESSORS_ONLN);
    if (fields != 4 || ticks <= 0 || cpus <= 0) {
        return 0;
    }
    return (uint32_t)(idle * 1000ULL / (unsigned long long)ticks / (unsigned long long)cpus);
}

typedef struct { uint32_t length, load; uintptr_t total_phys, avail_phys, total_page, avail_page, total_virtual, avail_virtual; } MEMORYSTATUSEX;

void GlobalMemoryStatus(MEMORYSTATUSEX *status)
{
    struct sysinfo info;
    sysinfo(&info);
    uint64_t unit = info.mem_unit;
    status->total_phys = (uintptr_t)(info.totalram * unit);
    status->avail_phys = (uintptr_t)(info.freeram * unit);
    status->total_page = (uintptr_t)(info.totalswap * unit);
    status->avail_page = (uintptr_t)(info.freeswap * unit);
    status->total_virtual = status->total_phys + status->total_page;
    status->avail_virtual = status->avail_phys + status->avail_page;
    status->load = info.totalram == 0 ? 0 : (uint32_t)(100 - (100 * info.freeram) / info.totalram);
}

/* ---------- audio ---------- */

static uint32_t wave_volume = 0xFFFFFFFFu;
int WaveOutGetVolume(void *device, uint32_t *volume) { *volume = wave_volume; return 0; }
int WaveOutSetVolume(void *device, uint32_t volume) { wave_volume = volume; return 0; }

/* ---------- shell splash screen ---------- */

static int splash_visible;

BOOL ShellShowSplashScreen(void) { splash_visible = 1; fprintf(stderr, "[splash] shown\n"); return 1; }
BOOL ShellHideSplashScreen(void) { splash_visible = 0; fprintf(stderr, "[splash] hidden\n"); return 1; }
BOOL ShellIsSplashScreenVisible(void) { return splash_visible; }
BOOL ShellClearSplashScreen(void) { fprintf(stderr, "[splash] cleared\n"); return 1; }

BOOL ShellWriteSplashScreenText(int location, const WCHAR *text, BOOL bold)
{
    char t[512];
    narrow(text, t, sizeof t);
    fprintf(stderr, "[splash] %d%s: %s\n", location, bold ? " (bold)" : "", t);
    return 1;
}

/* ---------- OS services: status light and backlight ---------- */

static int light_brightness = 255, light_red, light_green = 255, light_blue, light_timeout = 500, light_resolution = 50;

BOOL OssStatusLightInfo(BOOL *brightness, BOOL *colors, int *min, int *max) { *brightness = 1; *colors = 1; *min = 0; *max = 255; return 1; }
BOOL OssStatusLightBrightnessGet(int *value) { *value = light_brightness; return 1; }

BOOL OssStatusLightBrightnessSet(int value)
{
    if (value < 0 || value > 255) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    light_brightness = value;
    fprintf(stderr, "[status light] brightness %d\n", value);
    return 1;
}

BOOL OssStatusLightColorGet(int *red, int *green, int *blue) { *red = light_red; *green = light_green; *blue = light_blue; return 1; }

BOOL OssStatusLightColorSet(int red, int green, int blue)
{
    light_red = red;
    light_green = green;
    light_blue = blue;
    fprintf(stderr, "[status light] color #%02X%02X%02X\n", red & 0xFF, green & 0xFF, blue & 0xFF);
    return 1;
}

BOOL OssStatusLightConfigGet(int *timeout, int *resolution) { *timeout = light_timeout; *resolution = light_resolution; return 1; }
BOOL OssStatusLightConfigSet(int timeout, int resolution) { light_timeout = timeout; light_resolution = resolution; return 1; }

static int backlight_enabled = 1, backlight_brightness = 80, backlight_speed = 200, backlight_resolution = 10;

BOOL OssBacklightInfo(BOOL *enable, BOOL *adjust, int *min, int *max) { *enable = 1; *adjust = 1; *min = 0; *max = 100; return 1; }
BOOL OssBacklightEnabled(BOOL *enabled) { *enabled = backlight_enabled; return 1; }
BOOL OssBacklightEnable(void) { backlight_enabled = 1; fprintf(stderr, "[backlight] on\n"); return 1; }
BOOL OssBacklightDisable(void) { backlight_enabled = 0; fprintf(stderr, "[backlight] off\n"); return 1; }
BOOL OssBacklightBrightnessGet(int *value) { *value = backlight_brightness; return 1; }
BOOL OssBacklightBrightnessSet(int value) { backlight_brightness = value; fprintf(stderr, "[backlight] brightness %d\n", value); return 1; }
BOOL OssBacklightBrightnessTarget(int *value) { *value = backlight_brightness; return 1; }
BOOL OssBacklightConfigGet(int *speed, int *resolution) { *speed = backlight_speed; *resolution = backlight_resolution; return 1; }
BOOL OssBacklightConfigSet(int speed, int resolution) { backlight_speed = speed; backlight_resolution = resolution; return 1; }

/* ---------- OS services: GPIO (pins kept in memory; nothing is wired to them) ---------- */

#define GPIO_PINS 256
static int gpio_value[GPIO_PINS], gpio_output[GPIO_PINS], gpio_mask[GPIO_PINS], gpio_reset[GPIO_PINS];
static int gpio_pwm_speed[GPIO_PINS], gpio_pwm_resolution[GPIO_PINS];

static BOOL no_gpio(void) { errno = ERROR_INVALID_PARAMETER; return 0; }
static BOOL gpio_ok(int id) { return id >= 0 && id < GPIO_PINS; }

BOOL OssGpioInfo(int id, int *type, WCHAR *vendor, int *vendor_size, WCHAR *board, int *board_size) { return no_gpio(); }
BOOL OssGpioGet(int id, int *value) { if (!gpio_ok(id)) return no_gpio(); *value = gpio_value[id]; return 1; }
BOOL OssGpioSet(int id, int value) { if (!gpio_ok(id)) return no_gpio(); gpio_value[id] = value; return 1; }
BOOL OssGpioGetTarget(int id, int *value) { return OssGpioGet(id, value); }
BOOL OssGpioPwmInfo(int id, int *min, int *max) { if (!gpio_ok(id)) return no_gpio(); *min = 0; *max = 255; return 1; }
BOOL OssGpioPwmConfigGet(int id, int *speed, int *resolution) { if (!gpio_ok(id)) return no_gpio(); *speed = gpio_pwm_speed[id]; *resolution = gpio_pwm_resolution[id]; return 1; }
BOOL OssGpioPwmConfigSet(int id, int speed, int resolution) { if (!gpio_ok(id)) return no_gpio(); gpio_pwm_speed[id] = speed; gpio_pwm_resolution[id] = resolution; return 1; }
BOOL OssGpioResetConfigGet(int id, int *value) { if (!gpio_ok(id)) return no_gpio(); *value = gpio_reset[id]; return 1; }
BOOL OssGpioResetConfigSet(int id, int value) { if (!gpio_ok(id)) return no_gpio(); gpio_reset[id] = value; return 1; }
BOOL OssGpioGetInputMask(int id, int *mask) { if (!gpio_ok(id)) return no_gpio(); *mask = gpio_mask[id]; return 1; }
BOOL OssGpioSetInputMask(int id, int mask) { if (!gpio_ok(id)) return no_gpio(); gpio_mask[id] = mask; return 1; }
BOOL OssGpioReset(int id) { if (!gpio_ok(id)) return no_gpio(); gpio_value[id] = gpio_reset[id]; return 1; }
BOOL OssGpioToOutput(int id) { if (!gpio_ok(id)) return no_gpio(); gpio_output[id] = 1; return 1; }
BOOL OssGpioToInput(int id) { if (!gpio_ok(id)) return no_gpio(); gpio_output[id] = 0; return 1; }
BOOL OssGpioWaitInputEvent(int id, int *event) { return no_gpio(); }
BOOL OssGpioWaitInputEventEx(int id, int timeout, int *event) { return no_gpio(); }
BOOL OssGpioSetPullMode(int id, int mode) { return gpio_ok(id) ? 1 : no_gpio(); }

/* ---------- OS services: device information ---------- */

static BOOL version(int *major, int *minor, int *build, int *revision)
{
    *major = 7;
    *minor = 0;
    *build = 0;
    if (revision != NULL) {
        *revision = 0;
    }
    return 1;
}

BOOL OssInfoGetRomVersion(int *a, int *b, int *c, int *d) { return version(a, b, c, d); }
BOOL OssInfoGetOSImageVersion(int *a, int *b, int *c, int *d) { return version(a, b, c, d); }
/* The boot loader of a current terminal: 1.1.2. */
BOOL OssInfoGetXldrVersion(int *a, int *b, int *c, int *d)
{
    *a = 1;
    *b = 1;
    *c = 2;
    *d = 0;
    return 1;
}
BOOL OssInfoGetEBootVersion(int *a, int *b, int *c, int *d) { return version(a, b, c, d); }
BOOL OssInfoGetBspVersion(int *a, int *b, int *c, int *d) { return version(a, b, c, d); }
BOOL OssInfoGetOSVersion(int *a, int *b, int *c) { return version(a, b, c, NULL); }

BOOL OssInfoGetPlatformName(WCHAR *name, int *size)
{
    static const char platform[] = "Linux host (terminal stand-in)";
    int needed = (int)sizeof platform;
    if (name == NULL || *size < needed) {
        *size = needed;
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    widen(platform, name, (size_t)*size);
    return 1;
}

BOOL OssInfoGetHardwareInfo(int *product, int *hardware) { *product = 0; *hardware = 0; return 1; }

/* ---------- OS services: images, control and power ---------- */

static BOOL report_image(const char *what, const WCHAR *path)
{
    char p[1024];
    struct stat st;
    narrow(path, p, sizeof p);
    if (stat(p, &st) != 0) {
        errno = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    fprintf(stderr, "[oss] %s from '%s' (%lld bytes) accepted; it takes effect on the terminal only\n", what, p, (long long)st.st_size);
    return 1;
}

BOOL OssUpdateOperatingSystem(const WCHAR *path) { return report_image("operating system image", path); }
BOOL OssUpdateBootLoader(const WCHAR *path) { return report_image("boot loader image", path); }
BOOL OssUpdateBootSplashScreen(const WCHAR *path) { return report_image("boot splash screen", path); }
BOOL OssReadBootLoaderConfig(const WCHAR *path) { errno = ERROR_NOT_SUPPORTED; return 0; }
BOOL OssWriteBootLoaderConfig(const WCHAR *path) { return report_image("boot loader configuration", path); }
BOOL OssControlReboot(int delay) { fprintf(stderr, "[oss] reboot requested (delay %d ms); not performed on this host\n", delay); return 1; }
BOOL OssControlFactoryReset(int type, int delay) { fprintf(stderr, "[oss] factory reset %d requested (delay %d ms); not performed on this host\n", type, delay); return 1; }

static BOOL audio_enabled = 1;
BOOL OssPowerAudioEnabled(BOOL *enabled) { *enabled = audio_enabled; return 1; }
BOOL OssPowerAudioEnable(void) { audio_enabled = 1; return 1; }
BOOL OssPowerAudioDisable(void) { audio_enabled = 0; return 1; }

/* ---------- OS services: USB (the host-port devices of TERMINAL_USB_DEVICES) ---------- */

BOOL OssUsbGetDeviceInfo(const WCHAR *device, int *vid, int *pid, WCHAR *serial, int *size)
{
    char d[64];
    narrow(device, d, sizeof d);
    pthread_once(&usb_devices_read, read_usb_devices);
    for (int i = 0; i < usb_device_count; i++) {
        if (usb_devices[i].class == port_class && strcmp(usb_devices[i].name, d) == 0) {
            int needed = (int)strlen(usb_devices[i].serial) + 1;
            if (*size < needed) {
                *size = needed;
                errno = ERROR_INSUFFICIENT_BUFFER;
                return 0;
            }
            *vid = (int)usb_devices[i].vid;
            *pid = (int)usb_devices[i].pid;
            widen(usb_devices[i].serial, serial, (size_t)*size);
            return 1;
        }
    }
    errno = ERROR_FILE_NOT_FOUND;
    return 0;
}
BOOL OssUsbFnKeyboardIsConnected(BOOL *connected) { *connected = 0; return 1; }
BOOL OssUsbFnWriteString(const char *data, int size) { errno = ERROR_NO_DATA; return 0; }

/* ---------- OS services: logging and cryptography ---------- */

void OssLogWriteMultiLine(const WCHAR *text)
{
    char t[2048];
    narrow(text, t, sizeof t);
    fprintf(stderr, "[oss log] %s\n", t);
}

BOOL OssLogFlush(int timeout) { fflush(stderr); return 1; }

/* The crypto store holds no key, as on a terminal whose store was never set up: the analysis
 * reports security disabled (0); no session opens, so nothing is verified or signed here. */
BOOL OssCryptAnalyzeSecurityStatus(int *status) { *status = 0; return 1; }
HANDLE OssCryptOpenSession(void) { errno = ERROR_NOT_SUPPORTED; return (HANDLE)-1; }

/* ---------- called by the updater (001) and the business logic (004) ---------- */

BOOL GetDiskFreeSpaceExW(const WCHAR *directory, uint64_t *free_available, uint64_t *total, uint64_t *total_free)
{
    char d[1024];
    struct statvfs st;
    narrow(directory, d, sizeof d);
    for (char *c = d; *c != 0; c++) {
        if (*c == '\\') {
            *c = '/';
        }
    }
    if (statvfs(d[0] != 0 ? d : "/", &st) != 0) {
        errno = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    *free_available = (uint64_t)st.f_bavail * st.f_frsize;
    *total = (uint64_t)st.f_blocks * st.f_frsize;
    *total_free = (uint64_t)st.f_bfree * st.f_frsize;
    return 1;
}

void keybd_event(uint8_t key, uint8_t scan, int flags, int extra)
{
    /* The terminal's keyboard input queue has no counterpart here; the key is reported. */
    fprintf(stderr, "[coredll] key 0x%02X %s\n", key, (flags & 2) ? "up" : "down");
}
