/*
 * Stand-in for the Windows API functions that TRCheck calls directly (user32.dll, gdi32.dll,
 * kernel32.dll) and that Mono does not have. TRCheck.exe.config maps those DLLs here on systems
 * other than Windows. The answers are plain; AddFontMemResourceEx reports the one font that
 * GDI+ already holds, and MoveFileEx with MOVEFILE_DELAY_UNTIL_REBOOT records the queued path in
 * $WINSTUB_DIR/PendingFileRenameOperations.txt (default /tmp/winstub), as Windows keeps them.
 * Build: gcc -shared -fPIC -o libwinapi.so winapi.c
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define MOVEFILE_DELAY_UNTIL_REBOOT 4

int ReleaseCapture(void) { return 1; }
int SendMessage(void *hwnd, int msg, int wParam, int lParam) { return 0; }
int IsIconic(void *hwnd) { return 0; }
int ShowWindowAsync(void *hwnd, int nCmdShow) { return 1; }
int SetForegroundWindow(void *hwnd) { return 1; }

void *AddFontMemResourceEx(void *pbFont, uint32_t cbFont, void *pdv, uint32_t *pcFonts)
{
    *pcFonts = 1;
    return pbFont;
}

/* Writes a UTF-16 string (as Mono passes CharSet.Unicode) as UTF-8. */
static void put_utf16(FILE *f, const uint16_t *s)
{
    for (; s && *s; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        if (c < 0x80) fputc(c, f);
        else if (c < 0x800) fprintf(f, "%c%c", 0xC0 | c >> 6, 0x80 | (c & 0x3F));
        else if (c < 0x10000) fprintf(f, "%c%c%c", 0xE0 | c >> 12, 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
        else fprintf(f, "%c%c%c%c", 0xF0 | c >> 18, 0x80 | (c >> 12 & 0x3F), 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
    }
}

int MoveFileEx(const uint16_t *existing, const uint16_t *newName, uint32_t flags)
{
    if (!(flags & MOVEFILE_DELAY_UNTIL_REBOOT))
        return 0;
    const char *dir = getenv("WINSTUB_DIR");
    char path[4096];
    snprintf(path, sizeof path, "%s", dir && *dir ? dir : "/tmp/winstub");
    mkdir(path, 0777);
    snprintf(path + strlen(path), sizeof path - strlen(path), "/PendingFileRenameOperations.txt");
    FILE *f = fopen(path, "a");
    if (!f)
        return 0;
    put_utf16(f, existing);
    fputs(newName ? " -> " : "\t(delete)", f);
    put_utf16(f, newName);
    fputc('\n', f);
    fclose(f);
    return 1;
}
