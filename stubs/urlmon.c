/*
 * Stand-in for urlmon.dll's session options, which Mono cannot load here: it keeps the user agent
 * set through UrlMkSetSessionOption for the rest of the process, and UrlMkGetSessionOption reads it
 * back. Other options are refused.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define URLMON_OPTION_USERAGENT 0x10000001
#define S_OK 0
#define E_OUTOFMEMORY ((int32_t)0x8007000E)
#define E_INVALIDARG ((int32_t)0x80070057)

static char *user_agent;

int32_t UrlMkSetSessionOption(uint32_t option, const char *buffer, uint32_t length, uint32_t reserved)
{
    char *copy;
    if (option != URLMON_OPTION_USERAGENT || buffer == NULL || (copy = strndup(buffer, length)) == NULL)
    {
        return E_INVALIDARG;
    }
    free(user_agent);
    user_agent = copy;
    return S_OK;
}

/* Copies the user agent and its terminator; *length_out is the size that needs. */
int32_t UrlMkGetSessionOption(uint32_t option, char *buffer, uint32_t length, uint32_t *length_out, uint32_t reserved)
{
    uint32_t needed;
    if (option != URLMON_OPTION_USERAGENT || user_agent == NULL)
    {
        return E_INVALIDARG;
    }
    needed = (uint32_t)strlen(user_agent) + 1;
    if (length_out != NULL)
    {
        *length_out = needed;
    }
    if (buffer == NULL || length < needed)
    {
        return E_OUTOFMEMORY;
    }
    memcpy(buffer, user_agent, needed);
    return S_OK;
}
