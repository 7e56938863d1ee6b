/*
 * Stand-in for Windows' kernel32.dll (LoadLibrary, GetProcAddress, FreeLibrary), for running on
 * Linux/Mono. zenvara.sat.externo.dll.config maps "kernel32.dll" to this library. A Windows
 * library name is mapped to its Linux file name ("SAT.dll" -> "libSAT.so") and looked for where
 * Windows would look first: the program's folder (the folder of this library, shipped beside the
 * assemblies), then the current folder, then the system's library path. Returns NULL when the
 * library is not found, as LoadLibrary does.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define EXPORT __attribute__((visibility("default")))

static void *abrir(const char *dir, const char *nome)
{
    char caminho[4096];
    if (dir) snprintf(caminho, sizeof caminho, "%s/%s", dir, nome);
    else snprintf(caminho, sizeof caminho, "%s", nome);
    return dlopen(caminho, RTLD_NOW | RTLD_LOCAL);
}

EXPORT void *LoadLibrary(const char *dllToLoad)
{
    if (!dllToLoad || !*dllToLoad) return NULL;
    /* the file name only, without a Windows or Unix folder part */
    const char *base = dllToLoad, *p;
    for (p = dllToLoad; *p; p++) if (*p == '\\' || *p == '/') base = p + 1;
    size_t n = strlen(base);
    if (n > 4 && !strcasecmp(base + n - 4, ".dll")) n -= 4;
    char nome[1024];
    snprintf(nome, sizeof nome, "%s%.*s.so", strncmp(base, "lib", 3) ? "lib" : "", (int)n, base);

    void *h = NULL;
    Dl_info i;
    if (dladdr((void *)LoadLibrary, &i) && i.dli_fname) {
        char *c = strdup(i.dli_fname);
        h = abrir(dirname(c), nome);
        free(c);
    }
    if (!h) h = abrir(".", nome);
    if (!h) h = abrir(NULL, nome);
    return h;
}

EXPORT void *GetProcAddress(void *hModule, const char *procedureName)
{
    return hModule && procedureName ? dlsym(hModule, procedureName) : NULL;
}

EXPORT int FreeLibrary(void *hModule)
{
    return hModule && dlclose(hModule) == 0;
}
