/*
 * Stand-in for WinINet's URL cache (wininet.dll), which Mono cannot load here: only the seven
 * functions DeleteCache imports. The cache is the regular files of the folder named by the
 * environment variable WININET_CACHE, one entry per file, its URL being the file's name. There are
 * no cache groups. Failures leave a Win32 error code in errno, which Mono's
 * Marshal.GetLastWin32Error reads: 259 no more items, 2 not found, 6 invalid handle, 122 buffer
 * too small.
 */
#include <dirent.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
/* INTERNET_CACHE_ENTRY_INFOA in the platform's own layout: 80 bytes with 4-byte pointers. */
struct entry_info
{
    uint32_t dwStructSize;
    char *lpszSourceUrlName;
    char *lpszLocalFileName;
    uint32_t CacheEntryType, dwUseCount, dwHitRate, dwSizeLow, dwSizeHigh;
    uint32_t times[8];
    void *lpHeaderInfo;
    uint32_t dwHeaderInfoSize;
    char *lpszFileExtension;
    uint32_t dwExemptDelta;
};
#define ENTRY_HEADER ((int32_t)sizeof(struct entry_info))

struct find
{
    DIR *dir;
    char pending[256];
    int has_pending;
};

static int entry_path(const char *url, char *path, size_t size)
{
    const char *folder = getenv("WININET_CACHE");
    return folder != NULL && snprintf(path, size, "%s/%s", folder, url) < (int)size;
}

/* Reads the next regular file's name into find->pending unless one is already waiting. */
static int next_file(struct find *find)
{
    struct dirent *item;
    char path[4096];
    struct stat info;
    while (!find->has_pending && (item = readdir(find->dir)) != NULL)
    {
        if (entry_path(item->d_name, path, sizeof path) && stat(path, &info) == 0 && S_ISREG(info.st_mode)
            && strlen(item->d_name) < sizeof find->pending)
        {
            strcpy(find->pending, item->d_name);
            find->has_pending = 1;
        }
    }
    return find->has_pending;
}

/* Writes the waiting entry into the caller's buffer; 0 and the needed size when it is too small. */
static int fill(struct find *find, void *buffer, int32_t *size)
{
    int32_t needed = ENTRY_HEADER + (int32_t)strlen(find->pending) + 1;
    char *url;
    if (buffer == NULL || *size < needed)
    {
        *size = needed;
        return 0;
    }
    memset(buffer, 0, ENTRY_HEADER);
    url = (char *)buffer + ENTRY_HEADER;
    strcpy(url, find->pending);
    ((struct entry_info *)buffer)->dwStructSize = ENTRY_HEADER;
    ((struct entry_info *)buffer)->lpszSourceUrlName = url;
    *size = needed;
    find->has_pending = 0;
    return 1;
}

void *FindFirstUrlCacheEntryA(const char *pattern, void *buffer, int32_t *size)
{
    const char *folder = getenv("WININET_CACHE");
    struct find *find = calloc(1, sizeof *find);
    int error = ERROR_NO_MORE_ITEMS;
    (void)pattern;
    if (find != NULL && folder != NULL && (find->dir = opendir(folder)) != NULL)
    {
        if (next_file(find))
        {
            if (fill(find, buffer, size))
            {
                return find;
            }
            error = ERROR_INSUFFICIENT_BUFFER;
        }
        closedir(find->dir);
    }
    free(find);
    errno = error;
    return NULL;
}

int FindNextUrlCacheEntryA(void *handle, void *buffer, int32_t *size)
{
    if (handle == NULL || !next_file(handle))
    {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    if (!fill(handle, buffer, size))
    {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    return 1;
}

int DeleteUrlCacheEntryA(const char *url)
{
    char path[4096];
    if (url == NULL || !entry_path(url, path, sizeof path) || unlink(path) != 0)
    {
        errno = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    return 1;
}

void *FindFirstUrlCacheGroup(int32_t flags, int32_t filter, void *condition, int32_t condition_size, int64_t *group, void *reserved)
{
    errno = ERROR_NO_MORE_ITEMS;
    return NULL;
}

int FindNextUrlCacheGroup(void *handle, int64_t *group, void *reserved)
{
    errno = handle == NULL ? ERROR_INVALID_HANDLE : ERROR_NO_MORE_ITEMS;
    return 0;
}

int FindCloseUrlCache(void *handle)
{
    if (handle == NULL)
    {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    closedir(((struct find *)handle)->dir);
    free(handle);
    return 1;
}

int DeleteUrlCacheGroup(int64_t group, int32_t flags, void *reserved)
{
    errno = ERROR_FILE_NOT_FOUND;
    return 0;
}
