/* Stand-in for the two Windows system calls that Utility.CmdlineArgs.CmdlineArgParser imports:
   shell32 CommandLineToArgvW and kernel32 LocalFree. Mono on Linux has neither; Utility.dll.config
   maps both DLL names to this library, so the caller's DllImport code runs unchanged.
   The command line is split by the Windows rules: white space separates arguments outside quotes;
   2n backslashes before a quote give n backslashes and the quote toggles quoting; 2n+1 backslashes
   before a quote give n backslashes and a literal quote; "" inside quotes gives a literal quote;
   other backslashes are literal. The result is one block (pointer array, then the strings), as on
   Windows, so a single LocalFree releases it. Strings are UTF-16, as the LPWStr marshalling uses. */
#include <stdlib.h>
#include <stdint.h>

typedef uint16_t wchar16;

static int is_space(wchar16 c) { return c == ' ' || c == '\t' || c == '\n' || c == '\r'; }

/* Walks the line once; with out == NULL it only counts arguments and characters. */
static int split(const wchar16 *s, wchar16 **argv, wchar16 *out, size_t *chars)
{
    int argc = 0;
    size_t n = 0;
    while (*s) {
        while (is_space(*s)) s++;
        if (!*s) break;
        if (argv) argv[argc] = out + n;
        argc++;
        int quoted = 0;
        while (*s && (quoted || !is_space(*s))) {
            if (*s == '\\') {
                size_t bs = 0;
                while (*s == '\\') { bs++; s++; }
                if (*s == '"') {
                    for (size_t i = 0; i < bs / 2; i++) { if (out) out[n] = '\\'; n++; }
                    if (bs % 2) { if (out) out[n] = '"'; n++; s++; }
                } else {
                    for (size_t i = 0; i < bs; i++) { if (out) out[n] = '\\'; n++; }
                }
            } else if (*s == '"') {
                s++;
                if (quoted && *s == '"') { if (out) out[n] = '"'; n++; s++; }
                else quoted = !quoted;
            } else {
                if (out) out[n] = *s;
                n++; s++;
            }
        }
        if (out) out[n] = 0;
        n++;
    }
    *chars = n;
    return argc;
}

wchar16 **CommandLineToArgvW(const wchar16 *cmdline, int *numargs)
{
    static const wchar16 empty[] = { 0 };
    size_t chars = 0;
    if (numargs == NULL) return NULL;
    if (cmdline == NULL) cmdline = empty;
    int argc = split(cmdline, NULL, NULL, &chars);
    size_t head = (size_t)(argc + 1) * sizeof(wchar16 *);
    char *block = malloc(head + (chars + 1) * sizeof(wchar16));
    if (block == NULL) return NULL;
    wchar16 **argv = (wchar16 **)block;
    split(cmdline, argv, (wchar16 *)(block + head), &chars);
    argv[argc] = NULL;
    *numargs = argc;
    return argv;
}

void *LocalFree(void *mem)
{
    free(mem);
    return NULL;
}
