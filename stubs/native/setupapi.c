/*
 * Stands in for setupapi.dll: the calls Velnedor.Win32.Devcon (Velnedor/src/Win32/Devcon.cs)
 * makes. This machine has no Windows device tree, so a device information set holds no device:
 * enumerating it ends at once and no device of it can be named, so Devcon finds nothing to
 * restart or remove. Windows error numbers are left in errno, where Mono reads the last error.
 */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>

#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NO_MORE_ITEMS 259

struct device_info_set {
    uint32_t flags; /* DIGCF_* it was asked for; no device matches any of them here */
};

typedef struct {
    uint32_t cbSize;
    unsigned char ClassGuid[16];
    uint32_t DevInst;
    uintptr_t Reserved;
} SP_DEVINFO_DATA;

static int valid_set(const struct device_info_set *set)
{
    if (set == NULL || set == INVALID_HANDLE_VALUE) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    return 1;
}

/* No element of a set can be named, as the sets hold no device. */
static int no_such_device(const struct device_info_set *set)
{
    if (valid_set(set))
        errno = ERROR_INVALID_PARAMETER;
    return 0;
}

void *SetupDiGetClassDevsW(const void *ClassGuid, const uint16_t *Enumerator, void *hwndParent,
                           uint32_t Flags)
{
    struct device_info_set *set = calloc(1, sizeof *set);

    if (set == NULL) {
        errno = ERROR_NOT_ENOUGH_MEMORY;
        return INVALID_HANDLE_VALUE;
    }
    set->flags = Flags;
    return set;
}

int SetupDiEnumDeviceInfo(struct device_info_set *set, uint32_t MemberIndex,
                          SP_DEVINFO_DATA *DeviceInfoData)
{
    /* The enumeration ends at the first index. */
    if (valid_set(set))
        errno = ERROR_NO_MORE_ITEMS;
    return 0;
}

int SetupDiGetDeviceInstanceIdW(struct device_info_set *set, SP_DEVINFO_DATA *DeviceInfoData,
                                uint16_t *DeviceInstanceId, int DeviceInstanceIdSize,
                                uint32_t *RequiredSize)
{
    return no_such_device(set);
}

int SetupDiSetClassInstallParamsW(struct device_info_set *set, SP_DEVINFO_DATA *DeviceInfoData,
                                  void *ClassInstallParams, int ClassInstallParamsSize)
{
    return no_such_device(set);
}

int SetupDiCallClassInstaller(uint32_t InstallFunction, struct device_info_set *set,
                              SP_DEVINFO_DATA *DeviceInfoData)
{
    return no_such_device(set);
}

int SetupDiDestroyDeviceInfoList(struct device_info_set *set)
{
    if (!valid_set(set))
        return 0;
    free(set);
    return 1;
}
