/*
 * Stand-in for what Debian's libgdiplus lacks: fonts added from memory to a PrivateFontCollection
 * (TRCheck's UIResources.InitFonts) cannot be measured or drawn there. This library stands
 * between Mono and libgdiplus, passes every call on, and answers the collection's family list
 * with the installed family of the same name (TRCheck's font resource is DejaVu Sans, from
 * fonts-dejavu-core). The build maps gdiplus to it in mono.config beside TRCheck.exe; the README's
 * commands set MONO_CONFIG to that file.
 * Build: gcc -shared -fPIC -o libgdiplus-fonts.so gdiplus-fonts.c -l:libgdiplus.so.0 -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>

typedef int GpStatus;

GpStatus GdipGetFamilyName(void *family, uint16_t *name, int language);
GpStatus GdipCreateFontFamilyFromName(const uint16_t *name, void *collection, void **family);

GpStatus GdipGetFontCollectionFamilyList(void *collection, int numSought, void **families, int *numFound)
{
    GpStatus (*list)(void *, int, void **, int *) =
        (GpStatus (*)(void *, int, void **, int *))dlsym(RTLD_NEXT, "GdipGetFontCollectionFamilyList");
    GpStatus status = list(collection, numSought, families, numFound);
    for (int i = 0; status == 0 && i < *numFound; i++) {
        uint16_t name[32];
        void *installed;
        if (GdipGetFamilyName(families[i], name, 0) == 0 && GdipCreateFontFamilyFromName(name, 0, &installed) == 0)
            families[i] = installed;
    }
    return status;
}
