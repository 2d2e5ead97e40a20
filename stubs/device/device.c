/*
 * Stand-in for the handheld terminal's native drivers: BCRCTL.DLL and bcrctl.dll (barcode
 * reader and camera), coredll.dll (message queues) and SYSCTL.DLL (system control). It is not
 * the terminal. It answers the calls that the libraries make with state of its own: what is set
 * is read back, trigger presses "decode" the lines of a text file, and scans reach the reader's
 * message queue as the driver sends them. Built as one shared object, so every driver name
 * loads the same copy and shares one state.
 *
 * Strings and char[] buffers arrive as UTF-16; BOOL is a 4-byte int.
 */
#include <errno.h>
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef int32_t BOOL;
typedef uint16_t WCHAR;
#define TRUE 1
#define FALSE 0

#define STR_MAX 256      /* BeepFile, AdditionalCommandString */
#define MAX_PATH 260     /* function-key programs */
#define CODES 19         /* code-option groups, symbology 1 to 19 */
#define DATA_MAX 8192    /* barcode bytes in one scan */

/* Copies a NUL-terminated UTF-16 string into a buffer of n units, always terminating it. */
static void wcopy(WCHAR *dst, const WCHAR *src, size_t n)
{
    size_t i = 0;
    for (; src != NULL && i + 1 < n && src[i] != 0; i++)
        dst[i] = src[i];
    dst[i] = 0;
}

/* Copies an ASCII string into a UTF-16 buffer. */
static void put(WCHAR *dst, const char *src)
{
    do
        *dst++ = (unsigned char)*src;
    while (*src++ != 0);
}

/* ---------------------------------------------------------------- message queues (coredll) */

#define WAIT_TIMEOUT 0x102
#define WAIT_FAILED 0xFFFFFFFFu
#define INFINITE 0xFFFFFFFFu
#define HANDLES 32

typedef struct {
    int32_t dwSize, dwFlags, dwMaxMessages, cbMaxMessage;
    BOOL bReadAccess;
} MSGQUEUEOPTIONS;

typedef struct message {
    struct message *next;
    uint32_t size;
    unsigned char data[];
} MESSAGE;

typedef struct queue {
    struct queue *next;
    char name[64];
    uint32_t max_message;
    int handles;
    MESSAGE *head, *tail;
} QUEUE;

/* One lock guards the queues: the decoder's worker waits and reads while the caller's thread
   presses the trigger. */
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER;
static QUEUE *queues;
static struct { intptr_t id; QUEUE *queue; } handles[HANDLES];
static intptr_t last_id;

static QUEUE *queue_named(const char *name)
{
    QUEUE *q = queues;
    while (q != NULL && strcmp(q->name, name) != 0)
        q = q->next;
    return q;
}

/* The slot of an open handle, or -1. */
static int handle_slot(void *h)
{
    for (int i = 0; i < HANDLES; i++)
        if (h != NULL && handles[i].id == (intptr_t)h)
            return i;
    return -1;
}

static QUEUE *queue_of(void *h)
{
    int slot = handle_slot(h);
    return slot >= 0 ? handles[slot].queue : NULL;
}

static void queue_clear(QUEUE *q)
{
    while (q->head != NULL) {
        MESSAGE *m = q->head;
        q->head = m->next;
        free(m);
    }
    q->tail = NULL;
}

/* The driver's side of a queue: writes one message to the queue of that name, if it is open.
   The caller holds the lock. */
static BOOL queue_post(const char *name, const void *data, uint32_t size)
{
    QUEUE *q = queue_named(name);
    if (q == NULL || size > q->max_message)
        return FALSE;
    MESSAGE *m = malloc(sizeof(MESSAGE) + size);
    if (m == NULL)
        return FALSE;
    m->next = NULL;
    m->size = size;
    memcpy(m->data, data, size);
    if (q->tail != NULL)
        q->tail->next = m;
    else
        q->head = m;
    q->tail = m;
    pthread_cond_broadcast(&changed);
    return TRUE;
}

void *CreateMsgQueue(const WCHAR *name, const MSGQUEUEOPTIONS *options)
{
    char narrow[64] = "";
    for (int i = 0; name != NULL && name[i] != 0 && i < 63; i++)
        narrow[i] = (char)name[i];

    pthread_mutex_lock(&lock);
    int slot = 0;
    while (slot < HANDLES && handles[slot].id != 0)
        slot++;
    QUEUE *q = name != NULL ? queue_named(narrow) : NULL;
    if (slot == HANDLES || (q == NULL && (q = calloc(1, sizeof(QUEUE))) == NULL)) {
        pthread_mutex_unlock(&lock);
        return NULL;
    }
    if (q->handles == 0) {
        strcpy(q->name, narrow);
        q->max_message = (uint32_t)options->cbMaxMessage;
        q->next = queues;
        queues = q;
    }
    q->handles++;
    handles[slot].id = ++last_id;
    handles[slot].queue = q;
    pthread_mutex_unlock(&lock);
    return (void *)handles[slot].id;
}

BOOL CloseMsgQueue(void *h)
{
    pthread_mutex_lock(&lock);
    int slot = handle_slot(h);
    if (slot < 0) {
        pthread_mutex_unlock(&lock);
        return FALSE;
    }
    QUEUE *q = handles[slot].queue;
    handles[slot].id = 0;
    if (--q->handles == 0) {
        QUEUE **p = &queues;
        while (*p != q)
            p = &(*p)->next;
        *p = q->next;
        queue_clear(q);
        free(q);
    }
    pthread_cond_broadcast(&changed);
    pthread_mutex_unlock(&lock);
    return TRUE;
}

/* Takes one message at once; the timeout is not waited for. */
BOOL ReadMsgQueue(void *h, void *buffer, uint32_t size, uint32_t *read, uint32_t timeout, uint32_t *flags)
{
    (void)timeout;
    pthread_mutex_lock(&lock);
    QUEUE *q = queue_of(h);
    MESSAGE *m = q != NULL ? q->head : NULL;
    if (m == NULL || m->size > size) {
        pthread_mutex_unlock(&lock);
        return FALSE;
    }
    q->head = m->next;
    if (q->head == NULL)
        q->tail = NULL;
    pthread_mutex_unlock(&lock);
    memcpy(buffer, m->data, m->size);
    *read = m->size;
    *flags = 0;
    free(m);
    return TRUE;
}

/* Waits until the queue holds a message (0), the time runs out (WAIT_TIMEOUT) or the handle
   is closed or unknown (WAIT_FAILED). */
uint32_t WaitForSingleObject(void *h, uint32_t ms)
{
    struct timespec until;
    clock_gettime(CLOCK_REALTIME, &until);
    until.tv_sec += ms / 1000;
    until.tv_nsec += (long)(ms % 1000) * 1000000L;
    if (until.tv_nsec >= 1000000000L) {
        until.tv_sec++;
        until.tv_nsec -= 1000000000L;
    }

    uint32_t result;
    int timed_out = 0;
    pthread_mutex_lock(&lock);
    for (;;) {
        QUEUE *q = queue_of(h);
        if (q == NULL) {
            result = WAIT_FAILED;
            break;
        }
        if (q->head != NULL) {
            result = 0;
            break;
        }
        if (timed_out) {
            result = WAIT_TIMEOUT;
            break;
        }
        if (ms == INFINITE)
            pthread_cond_wait(&changed, &lock);
        else
            timed_out = pthread_cond_timedwait(&changed, &lock, &until) == ETIMEDOUT;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

/* ---------------------------------------------------------------- barcode reader (BCRCTL) */

typedef struct {
    uint32_t Symbology, Mode, CheckDigit, TransmitCD, TransmitSTSP, SpecialOptions, Reserved;
} CODE_OPTIONS;

typedef struct {
    uint32_t Size, ValidFields, Codes0, Codes1;
} READABLE_CODES;

/* The reader's whole state, in the BCR_Settings_Ex layout. BCR_Settings is the same from
   PowerState through AdditionalCommandString. */
typedef struct {
    uint32_t dwSize;
    int32_t PowerState, TriggerKeyState, TriggerKey, OutputMode, BuzzerVolume;
    WCHAR BeepFile[STR_MAX];
    int32_t VibratorState, SuffixChar, ReadMode, ReadTime, Margin, Redundancy, NegativeBarcode,
        ScanAngle;
    uint32_t ReadableCode_Size, ReadableCode_ValidFields, ReadableCode_1, ReadableCode_2;
    CODE_OPTIONS Codes[CODES];
    WCHAR AdditionalCommandString[STR_MAX];
    uint32_t CentralReading, CollectiveLabelNumber, CapDecParallelMode, TriggerRepeat, Reserved;
    uint32_t CameraLEDMode, AimerMode, Reserved1, Reserved2;
} SETTINGS_EX;

#define SETTINGS_SIZE (offsetof(SETTINGS_EX, CentralReading) - offsetof(SETTINGS_EX, PowerState))
_Static_assert(sizeof(SETTINGS_EX) == 1664, "BCR_Settings_Ex is 1664 bytes");
_Static_assert(SETTINGS_SIZE == 1624, "BCR_Settings is 1624 bytes");
_Static_assert(offsetof(SETTINGS_EX, AdditionalCommandString) == 1116, "command string at 1116");

/* Last read status, numbered as LastReadStatusList. */
enum { NOT_READY = 1, GOOD, NO_DATA, TIMEOUT, DISABLED, ABORT };
#define SYMBOLOGY_CODE128 0x0d
#define SYMBOLOGY_NODATA 0xffff

static SETTINGS_EX bcr;
static uint32_t last_status = NOT_READY;

/* Power-up values: per code its mode, check digit, transmit check digit, start/stop and
   special option, in the drivers' numbering. */
static const CODE_OPTIONS default_codes[CODES] = {
    {1, 0, 1, 1, 1, 1, 0},  {2, 0, 1, 1, 1, 1, 0},  {3, 0, 1, 6, 1, 1, 0},
    {4, 0, 1, 6, 1, 1, 0},  {5, 1, 1, 5, 1, 1, 0},  {6, 6, 1, 5, 1, 1, 0},
    {7, 0, 1, 5, 1, 1, 0},  {8, 0, 1, 5, 1, 1, 0},  {9, 0, 1, 5, 1, 1, 0},
    {10, 0, 6, 5, 1, 1, 0}, {11, 10, 1, 5, 1, 1, 0}, {12, 0, 1, 5, 1, 1, 0},
    {13, 12, 1, 5, 1, 1, 0}, {14, 0, 1, 5, 1, 1, 0}, {15, 0, 10, 5, 1, 1, 0},
    {16, 0, 1, 6, 1, 2, 0}, {17, 0, 1, 5, 1, 1, 0}, {18, 0, 1, 5, 1, 1, 0},
    {19, 0, 1, 5, 1, 1, 0},
};

BOOL BCRSetDefault(void)
{
    memset(&bcr, 0, sizeof bcr);
    bcr.dwSize = sizeof bcr;
    bcr.TriggerKeyState = 1;
    bcr.TriggerKey = 3;       /* both keys */
    bcr.OutputMode = 1;       /* buffer */
    bcr.BuzzerVolume = 2;
    bcr.ReadTime = 3;
    bcr.Margin = 7;
    bcr.Redundancy = 1;
    bcr.NegativeBarcode = 1;  /* positive */
    bcr.ReadableCode_Size = sizeof(READABLE_CODES);
    bcr.ReadableCode_ValidFields = 45;
    bcr.ReadableCode_1 = 0x001fffff;
    memcpy(bcr.Codes, default_codes, sizeof default_codes);
    bcr.CollectiveLabelNumber = 1;
    bcr.CameraLEDMode = 1;
    bcr.AimerMode = 1;
    return TRUE;
}

__attribute__((constructor)) static void power_up(void)
{
    BCRSetDefault();
}

BOOL BCRPowerOn(void) { bcr.PowerState = 1; return TRUE; }
BOOL BCRPowerOff(void) { bcr.PowerState = 0; return TRUE; }
BOOL BCRGetPowerStatus(BOOL *on) { *on = bcr.PowerState != 0; return TRUE; }
BOOL BCREnableTriggerKey(void) { bcr.TriggerKeyState = 1; return TRUE; }
BOOL BCRDisableTriggerKey(void) { bcr.TriggerKeyState = 0; return TRUE; }
BOOL BCRGetTriggerKeyStatus(int32_t *state) { *state = bcr.TriggerKeyState; return TRUE; }

/* A Set/Get pair for one field of the settings record. */
#define FIELD(name, field)                                                                   \
    BOOL BCRSet##name(uint32_t value) { bcr.field = value; return TRUE; }                    \
    BOOL BCRGet##name(uint32_t *value) { *value = (uint32_t)bcr.field; return TRUE; }

FIELD(TriggerKey, TriggerKey)
FIELD(OutputMode, OutputMode)
FIELD(VibratorState, VibratorState)
FIELD(ReadMode, ReadMode)
FIELD(ReadTimeOption, ReadTime)
FIELD(ScanAngle, ScanAngle)
FIELD(SuffixChar, SuffixChar)
FIELD(Redundancy, Redundancy)
FIELD(NegativeBarcode, NegativeBarcode)
FIELD(MarginCheck, Margin)
FIELD(CameraLEDMode, CameraLEDMode)
FIELD(CameraAimerMode, AimerMode)
FIELD(CollectiveLabelNumber, CollectiveLabelNumber)
FIELD(CentralReadingMode, CentralReading)
FIELD(CaptureDecodeParallelMode, CapDecParallelMode)

BOOL BCRSetBuzzerStatus(uint32_t volume, const WCHAR *file)
{
    bcr.BuzzerVolume = volume;
    wcopy(bcr.BeepFile, file, STR_MAX);
    return TRUE;
}

/* The library hands in 256 chars. */
BOOL BCRGetBuzzerStatus(uint32_t *volume, WCHAR *file)
{
    *volume = bcr.BuzzerVolume;
    wcopy(file, bcr.BeepFile, STR_MAX);
    return TRUE;
}

BOOL BCRGetDriverVersion(WCHAR *s) { put(s, "1.00 stand-in driver"); return TRUE; }
BOOL BCRGetFirmwareVersion(WCHAR *s) { put(s, "1.00 stand-in firmware"); return TRUE; }
BOOL BCRGetLibraryVersion(WCHAR *s) { put(s, "1.00 stand-in library"); return TRUE; }
BOOL BCRGetModuleType(uint32_t *type) { *type = 2; return TRUE; } /* CMOS */

BOOL BCRGetSettings(void *s) { memcpy(s, &bcr.PowerState, SETTINGS_SIZE); return TRUE; }
BOOL BCRSetSettings(const void *s) { memcpy(&bcr.PowerState, s, SETTINGS_SIZE); return TRUE; }
BOOL BCRGetSettingsEx(void *s) { memcpy(s, &bcr, sizeof bcr); return TRUE; }
BOOL BCRSetSettingsEx(const void *s) { memcpy(&bcr, s, sizeof bcr); return TRUE; }

BOOL BCRSetReadableCode(READABLE_CODES codes)
{
    bcr.ReadableCode_1 = codes.Codes0;
    bcr.ReadableCode_2 = codes.Codes1;
    return TRUE;
}

BOOL BCRGetReadableCode(READABLE_CODES *codes)
{
    codes->Codes0 = bcr.ReadableCode_1;
    codes->Codes1 = bcr.ReadableCode_2;
    return TRUE;
}

BOOL BCRGetCodeOptions(CODE_OPTIONS *options)
{
    uint32_t symbology = options->Symbology;
    if (symbology < 1 || symbology > CODES)
        return FALSE;
    *options = bcr.Codes[symbology - 1];
    return TRUE;
}

BOOL BCRSetCodeOptions(const CODE_OPTIONS *options)
{
    if (options->Symbology < 1 || options->Symbology > CODES)
        return FALSE;
    bcr.Codes[options->Symbology - 1] = *options;
    return TRUE;
}

/* Reads up to the first NUL or the field's end. */
BOOL BCRSendCommand(const WCHAR *command) { wcopy(bcr.AdditionalCommandString, command, STR_MAX); return TRUE; }
BOOL BCRGetCommand(WCHAR *command) { wcopy(command, bcr.AdditionalCommandString, STR_MAX); return TRUE; }

BOOL BCRGetLastReadEventStatus(uint32_t *status) { *status = last_status; return TRUE; }
BOOL BCRAbortScan(void) { last_status = ABORT; return TRUE; }
BOOL BCRTriggerRelease(void) { return TRUE; }

BOOL BCRClearBuffer(void)
{
    pthread_mutex_lock(&lock);
    QUEUE *q = queue_named("BcrMessageQueue");
    if (q != NULL)
        queue_clear(q);
    pthread_mutex_unlock(&lock);
    return TRUE;
}

/* The labels to "decode": the lines of the file that BCRCTL_LABELS names, one per press. */
static FILE *labels;
static char labels_path[4096];

static int next_label(char *label, size_t size)
{
    const char *path = getenv("BCRCTL_LABELS");
    if (path == NULL)
        return -1;
    if (labels == NULL || strcmp(path, labels_path) != 0) {
        if (labels != NULL)
            fclose(labels);
        snprintf(labels_path, sizeof labels_path, "%s", path);
        labels = fopen(path, "rb");
    }
    if (labels == NULL || fgets(label, (int)size, labels) == NULL)
        return -1;
    size_t n = strcspn(label, "\r\n");
    label[n] = 0;
    return (int)n;
}

/* Scans the next label and sends it to the reader's queue: a header of status, length and type,
   then the label's bytes. With no label left the read is NO_DATA. */
BOOL BCRTriggerPress(void)
{
    static struct {
        int32_t status, length, type;
        char data[DATA_MAX + 2];
    } scan;

    if (!bcr.PowerState)
        return FALSE;
    int n = next_label(scan.data, sizeof scan.data);
    scan.status = n >= 0 ? GOOD : NO_DATA;
    scan.length = n >= 0 ? n : 0;
    scan.type = n >= 0 ? SYMBOLOGY_CODE128 : SYMBOLOGY_NODATA;
    pthread_mutex_lock(&lock);
    last_status = (uint32_t)scan.status;
    queue_post("BcrMessageQueue", &scan, (uint32_t)(offsetof(__typeof__(scan), data) + scan.length));
    pthread_mutex_unlock(&lock);
    return TRUE;
}

/* Writes a blank 1x1 bitmap as the snapshot; backslashes in the path are taken as '/'. */
BOOL BCRTakeSnapShot(const WCHAR *path)
{
    static const unsigned char bitmap[58] = {
        'B', 'M', 58, 0, 0, 0, 0, 0, 0, 0, 54, 0, 0, 0,
        40, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 24, 0, 0, 0, 0, 0, 4, 0, 0, 0,
        0x13, 0x0b, 0, 0, 0x13, 0x0b, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
        0xff, 0xff, 0xff, 0,
    };
    char name[4096];
    size_t n = 0;
    for (; path[0] != 0 && n + 4 < sizeof name; path++) {
        WCHAR c = path[0];
        if (c == '\\')
            name[n++] = '/';
        else if (c < 0x80)
            name[n++] = (char)c;
        else if (c < 0x800) {
            name[n++] = (char)(0xc0 | (c >> 6));
            name[n++] = (char)(0x80 | (c & 0x3f));
        } else {
            name[n++] = (char)(0xe0 | (c >> 12));
            name[n++] = (char)(0x80 | ((c >> 6) & 0x3f));
            name[n++] = (char)(0x80 | (c & 0x3f));
        }
    }
    name[n] = 0;
    FILE *f = fopen(name, "wb");
    if (f == NULL)
        return FALSE;
    size_t written = fwrite(bitmap, 1, sizeof bitmap, f);
    return fclose(f) == 0 && written == sizeof bitmap;
}

/* ---------------------------------------------------------------- system control (SYSCTL) */

#define PROFILES 16
#define PROFILE_SIZE 3456   /* WLAN_Profile_Data, kept as it is handed in */
#define KEYS 0x1d           /* function-key codes 1 to 0x1C */

enum { CONNECTED = 1, DISCONNECTED, UNAVAILABLE };

static struct {
    uint32_t suspend[2], backlight_timeout[2];   /* per power mode: 1 battery, 2 external */
    BOOL power_down_disabled, bluetooth, wlan, touch, function_keys, alternate[2];
    uint32_t wake_sources, regulatory;
    uint8_t backlight;
    struct { WCHAR app[MAX_PATH], parameters[MAX_PATH]; } programs[KEYS];
    unsigned char profiles[PROFILES][PROFILE_SIZE];
    uint32_t profile_count;
    int32_t current;
} sys = {
    .suspend = {5, 10},
    .backlight_timeout = {30, 60},
    .touch = TRUE,
    .function_keys = TRUE,
    .regulatory = 0x10,
    .backlight = 3,
    .current = -1,
};

static uint32_t *by_mode(uint32_t *pair, uint32_t mode)
{
    return mode == 1 || mode == 2 ? &pair[mode - 1] : NULL;
}

BOOL SysSetSuspendTime(uint32_t mode, uint32_t value)
{
    uint32_t *p = by_mode(sys.suspend, mode);
    return p != NULL ? (*p = value, TRUE) : FALSE;
}

BOOL SysGetSuspendTime(uint32_t mode, uint32_t *value)
{
    uint32_t *p = by_mode(sys.suspend, mode);
    return p != NULL ? (*value = *p, TRUE) : FALSE;
}

BOOL SysSetBacklightTimeout(uint32_t mode, uint32_t value)
{
    uint32_t *p = by_mode(sys.backlight_timeout, mode);
    return p != NULL ? (*p = value, TRUE) : FALSE;
}

BOOL SysGetBacklightTimeout(uint32_t mode, uint32_t *value)
{
    uint32_t *p = by_mode(sys.backlight_timeout, mode);
    return p != NULL ? (*value = *p, TRUE) : FALSE;
}

/* A Set/Get pair for one value of the system's state. */
#define SYS(name, type, field)                                                               \
    BOOL SysSet##name(type value) { sys.field = value; return TRUE; }                        \
    BOOL SysGet##name(type *value) { *value = sys.field; return TRUE; }

SYS(PowerDownDisableMode, BOOL, power_down_disabled)
SYS(WakeSources, uint32_t, wake_sources)
SYS(BluetoothPower, BOOL, bluetooth)
SYS(BacklightLevel, uint8_t, backlight)
SYS(WLANPower, BOOL, wlan)
SYS(WLANRegulatory, uint32_t, regulatory)
SYS(TouchPanelState, BOOL, touch)
SYS(FunctionKeySettingState, BOOL, function_keys)

/* These leave nothing to read back, so each says what it did. */
BOOL SysSetVibrator(uint32_t ms) { fprintf(stderr, "device: vibrator on for %u ms\n", ms); return TRUE; }
BOOL SysStopVibrator(void) { fprintf(stderr, "device: vibrator off\n"); return TRUE; }

BOOL SysPowerDown(uint32_t mode)
{
    fprintf(stderr, "device: power down, then %s\n", mode == 1 ? "reset" : "resume");
    return TRUE;
}

BOOL SysGetWLANConnectStatus(uint32_t *status)
{
    *status = !sys.wlan ? UNAVAILABLE : sys.current >= 0 ? CONNECTED : DISCONNECTED;
    return TRUE;
}

/* A steady signal while connected, none otherwise. */
BOOL SysGetWLANSignalLevel(uint32_t *level)
{
    *level = sys.wlan && sys.current >= 0 ? 80 : 0;
    return TRUE;
}

BOOL SysWLANGetProfileNumber(uint32_t *count) { *count = sys.profile_count; return TRUE; }

BOOL SysWLANAddProfile(const void *profile)
{
    if (sys.profile_count == PROFILES)
        return FALSE;
    memcpy(sys.profiles[sys.profile_count++], profile, PROFILE_SIZE);
    return TRUE;
}

BOOL SysWLANGetProfileData(uint32_t index, void *profile)
{
    if (index >= sys.profile_count)
        return FALSE;
    memcpy(profile, sys.profiles[index], PROFILE_SIZE);
    return TRUE;
}

BOOL SysWLANSetProfileData(uint32_t index, const void *profile)
{
    if (index >= sys.profile_count)
        return FALSE;
    memcpy(sys.profiles[index], profile, PROFILE_SIZE);
    return TRUE;
}

BOOL SysWLANDeleteProfile(uint32_t index)
{
    if (index >= sys.profile_count)
        return FALSE;
    memmove(sys.profiles[index], sys.profiles[index + 1],
            (size_t)(sys.profile_count - index - 1) * PROFILE_SIZE);
    sys.profile_count--;
    if (sys.current == (int32_t)index)
        sys.current = -1;
    else if (sys.current > (int32_t)index)
        sys.current--;
    return TRUE;
}

BOOL SysWLANSetCurrentProfile(uint32_t index)
{
    if (index >= sys.profile_count)
        return FALSE;
    sys.current = (int32_t)index;
    return TRUE;
}

BOOL SysWLANGetCurrentProfile(int32_t *index, void *profile)
{
    *index = sys.current;
    return sys.current >= 0 ? SysWLANGetProfileData((uint32_t)sys.current, profile) : FALSE;
}

BOOL SysSetAlternateKeyCode(uint32_t key, BOOL alternate)
{
    if (key != 1 && key != 2)
        return FALSE;
    sys.alternate[key - 1] = alternate;
    return TRUE;
}

BOOL SysGetAlternateKeyCode(uint32_t key, BOOL *alternate)
{
    if (key != 1 && key != 2)
        return FALSE;
    *alternate = sys.alternate[key - 1];
    return TRUE;
}

BOOL SysSetFunctionKeyPrograms(uint32_t key, const WCHAR *app, const WCHAR *parameters)
{
    if (key < 1 || key >= KEYS)
        return FALSE;
    wcopy(sys.programs[key].app, app, MAX_PATH);
    wcopy(sys.programs[key].parameters, parameters, MAX_PATH);
    return TRUE;
}

BOOL SysGetFunctionKeyPrograms(uint32_t key, WCHAR *app, WCHAR *parameters)
{
    if (key < 1 || key >= KEYS)
        return FALSE;
    wcopy(app, sys.programs[key].app, MAX_PATH);
    wcopy(parameters, sys.programs[key].parameters, MAX_PATH);
    return TRUE;
}

BOOL SysGetModelName(WCHAR *s) { put(s, "STANDIN-T1"); return TRUE; }
BOOL SysGetSerialNumber(WCHAR *s) { put(s, "SN00000001"); return TRUE; }
BOOL SysGetConfigNumber(WCHAR *s) { put(s, "CFG-0001"); return TRUE; }
BOOL SysGetLibraryVersion(WCHAR *s) { put(s, "1.00 stand-in"); return TRUE; }
