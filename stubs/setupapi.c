/* Stand-in for the Windows SetupAPI and user32 device calls, for running under Mono on Linux;
 * built as both libsetupapi.so and libuser32.so. Ports are the COMn links in the working directory. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <dirent.h>
#include <sys/stat.h>

typedef struct {
    uint32_t Data1;
    uint16_t Data2, Data3;
    uint8_t Data4[8];
} GUID;

typedef struct {
    uint32_t cbSize;
    GUID ClassGuid;
    uint32_t DevInst;
    void *Reserved;
} SP_DEVINFO_DATA;

#define INVALID_HANDLE 0xFFFFFFFFu
#define DIGCF_ALLCLASSES 0x4u
#define REG_SZ 1u
#define REG_MULTI_SZ 7u
#define MAX_SETS 16

static const GUID ports_class = { 0x4D36E978, 0xE325, 0x11CE, { 0xBF, 0xC1, 0x08, 0x00, 0x2B, 0xE1, 0x03, 0x18 } };

/* A device info set: the port numbers present when it was made, ascending; slot k is handle k+1. */
static struct {
    int used;
    uint32_t count;
    unsigned *ports;
} sets[MAX_SETS];

static int cmp_unsigned(const void *a, const void *b) {
    unsigned x = *(const unsigned *)a, y = *(const unsigned *)b;
    return x < y ? -1 : x > y;
}

/* Returns the port number of a "COMn" name, or -1 if the name has another form. */
static long com_number(const char *name) {
    if(strncmp(name, "COM", 3) != 0 || name[3] == '\0') return -1;
    for(const char *p = name + 3; *p; p++)
        if(*p < '0' || *p > '9') return -1;
    return strtol(name + 3, NULL, 10);
}

uint32_t SetupDiGetClassDevs(const GUID *class_guid, uint32_t enumerator, void *hwnd, uint32_t flags) {
    int k;
    for(k = 0; k < MAX_SETS && sets[k].used; k++);
    if(k == MAX_SETS) return INVALID_HANDLE;
    DIR *dir = opendir(".");
    if(dir == NULL) return INVALID_HANDLE;

    uint32_t count = 0, cap = 0;
    unsigned *ports = NULL;
    /* Only the ports class has members; a link counts as present while its target exists. */
    if((flags & DIGCF_ALLCLASSES) || memcmp(class_guid, &ports_class, sizeof(GUID)) == 0) {
        struct dirent *e;
        struct stat st;
        while((e = readdir(dir)) != NULL) {
            long n = com_number(e->d_name);
            if(n < 0 || stat(e->d_name, &st) != 0) continue;
            if(count == cap) {
                cap = cap ? cap * 2 : 8;
                ports = realloc(ports, cap * sizeof(unsigned));
            }
            ports[count++] = (unsigned)n;
        }
    }
    closedir(dir);
    qsort(ports, count, sizeof(unsigned), cmp_unsigned);
    sets[k].used = 1;
    sets[k].count = count;
    sets[k].ports = ports;
    return (uint32_t)k + 1;
}

/* DevInst is the port number n, which the property calls read back. */
int SetupDiEnumDeviceInfo(uint32_t h, uint32_t index, SP_DEVINFO_DATA *data) {
    if(h == 0 || h > MAX_SETS || !sets[h - 1].used || index >= sets[h - 1].count) return 0;
    data->DevInst = sets[h - 1].ports[index];
    return 1;
}

int SetupDiDestroyDeviceInfoList(uint32_t h) {
    if(h == 0 || h > MAX_SETS || !sets[h - 1].used) return 0;
    free(sets[h - 1].ports);
    sets[h - 1].used = 0;
    sets[h - 1].ports = NULL;
    return 1;
}

/* Copies size bytes of text when the buffer holds them; RequiredSize is always set. */
static int give(const char *text, uint32_t size, char *buf, uint32_t buf_size, uint32_t *required) {
    if(required) *required = size;
    if(buf == NULL || buf_size < size) return 0;
    memcpy(buf, text, size);
    return 1;
}

int SetupDiGetDeviceInstanceId(uint32_t h, const SP_DEVINFO_DATA *data, char *buf, uint32_t buf_size, uint32_t *required) {
    char text[64];
    int len = snprintf(text, sizeof text, "USB\\VID_1A86&PID_7523\\5&1A2B3C4D&0&%u", data->DevInst);
    return give(text, (uint32_t)len + 1, buf, buf_size, required);
}

/* Strings are 8-bit, as Marshal.PtrToStringAuto reads them under Mono on Linux; the multi-string
 * hardware ID ends with an extra NUL. */
int SetupDiGetDeviceRegistryProperty(uint32_t h, const SP_DEVINFO_DATA *data, uint32_t property, uint32_t *type, char *buf, uint32_t buf_size, uint32_t *required) {
    char text[64];
    int len;
    *type = REG_SZ;
    switch(property) {
        case 0x01:
            len = snprintf(text, sizeof text, "USB\\VID_1A86&PID_7523&REV_0254%c", '\0') + 1;
            *type = REG_MULTI_SZ;
            break;
        case 0x0C:
            len = snprintf(text, sizeof text, "USB-SERIAL CH340 (COM%u)", data->DevInst) + 1;
            break;
        case 0x0E:
            len = snprintf(text, sizeof text, "\\Device\\USBPDO-%u", data->DevInst) + 1;
            break;
        case 0x16:
            len = snprintf(text, sizeof text, "USB") + 1;
            break;
        default:
            if(required) *required = 0;
            return 0;
    }
    return give(text, (uint32_t)len, buf, buf_size, required);
}

static uint32_t last_notification;

/* Handles count up from 1; no notices are ever posted. */
uint32_t RegisterDeviceNotification(uint32_t recipient, void *filter, uint32_t flags) {
    return ++last_notification;
}

int UnregisterDeviceNotification(uint32_t h) {
    return 1;
}
