/*
 * Stands in for kernel32.dll's CreateFile and CloseHandle as the Velnedor assembly's DeviceLock
 * (Velnedor/src/Efx/DeviceLock.cs) uses them: it opens the teaming driver (\\?\EFX_SINGLETON)
 * and each port's device interface path with share mode 0, so that on Windows a second open of
 * the same device fails while the first handle is held.
 *
 * Here a device name is a lock file in $TMPDIR (or /tmp) named from a hash of the name, held with
 * flock: an exclusive lock for share mode 0, else a shared one. flock locks belong to the open
 * file, so a second open fails in this process as in another; the lock goes with CloseHandle or
 * when the process ends.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/file.h>
#include <unistd.h>

#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_SHARING_VIOLATION 32

/* Windows error numbers are left in errno, where Mono reads the last error from. */
void *CreateFile(const char *lpFileName, uint32_t dwDesiredAccess, uint32_t dwShareMode,
                 void *lpSecurityAttributes, uint32_t dwCreationDisposition,
                 uint32_t dwFlagsAndAttributes, void *hTemplateFile)
{
    const char *dir = getenv("TMPDIR");
    char path[4096];
    uint64_t hash = 14695981039346656037ULL; /* FNV-1a */
    const unsigned char *p;
    int fd;

    if (lpFileName == NULL) {
        errno = ERROR_PATH_NOT_FOUND;
        return INVALID_HANDLE_VALUE;
    }
    for (p = (const unsigned char *)lpFileName; *p; p++)
        hash = (hash ^ *p) * 1099511628211ULL;
    snprintf(path, sizeof path, "%s/efx-device-%016llx.lock", dir && *dir ? dir : "/tmp",
             (unsigned long long)hash);

    fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
    if (fd < 0) {
        errno = ERROR_ACCESS_DENIED;
        return INVALID_HANDLE_VALUE;
    }
    if (flock(fd, (dwShareMode == 0 ? LOCK_EX : LOCK_SH) | LOCK_NB) != 0) {
        close(fd);
        errno = ERROR_SHARING_VIOLATION;
        return INVALID_HANDLE_VALUE;
    }
    /* The descriptor plus one, so that a handle is never 0, which the caller takes as failure. */
    return (void *)(intptr_t)(fd + 1);
}

void CloseHandle(void *handle)
{
    close((int)(intptr_t)handle - 1);
}
