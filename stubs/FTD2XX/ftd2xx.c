/*
 * Stand-in for the FTDI D2XX USB driver (FTD2XX.dll) on a Linux host running Mono. It offers the
 * entry points the GPIO service P/Invokes and behaves like the driver with no FTDI device
 * attached: opening a device reports FT_DEVICE_NOT_FOUND, calls on a handle that was never
 * opened report FT_INVALID_HANDLE.
 */
#include <stdint.h>

typedef uint32_t FT_STATUS;
#define FT_INVALID_HANDLE 1
#define FT_DEVICE_NOT_FOUND 2

FT_STATUS FT_OpenEx(const void *device, uint32_t flags, void **handle)
{
    *handle = 0;
    return FT_DEVICE_NOT_FOUND;
}

FT_STATUS FT_Close(void *handle) { return FT_INVALID_HANDLE; }
FT_STATUS FT_SetBitMode(void *handle, uint8_t mask, uint8_t mode) { return FT_INVALID_HANDLE; }
FT_STATUS FT_GetBitMode(void *handle, uint8_t *mode) { return FT_INVALID_HANDLE; }
FT_STATUS FT_SetEventNotification(void *handle, uint32_t mask, void *event) { return FT_INVALID_HANDLE; }
FT_STATUS FT_GetStatus(void *handle, uint32_t *rx, uint32_t *tx, uint32_t *events) { return FT_INVALID_HANDLE; }
