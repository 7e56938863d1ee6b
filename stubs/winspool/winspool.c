/*
 * Stand-in for Windows' winspool.drv on Linux/Mono (OpenPrinterA, StartDocPrinterA, WritePrinter,
 * EndDocPrinter, ClosePrinter), used by TxtToCfe.SAT.CutterForce to send raw bytes to a printer.
 * The bytes of a document are collected and handed to CUPS with `lp -d <printer> -o raw`.
 * Mono finds it through the <dllmap> in TxtToCfe.dll.config. Build: gcc -shared -fPIC -o libwinspool.so winspool.c
 */
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <unistd.h>
#include <sys/wait.h>

typedef struct { char nome[256]; char *dados; size_t tam; } Impressora;

static int executar(char *const argv[], const char *entrada, size_t tam)
{
    int fd[2], st = -1;
    if (pipe(fd) != 0) return -1;
    pid_t pid = fork();
    if (pid == 0) {
        dup2(fd[0], 0); close(fd[0]); close(fd[1]);
        freopen("/dev/null", "w", stdout); freopen("/dev/null", "w", stderr);
        execvp(argv[0], argv); _exit(127);
    }
    close(fd[0]);
    if (entrada && tam) { ssize_t w = write(fd[1], entrada, tam); (void)w; }
    close(fd[1]);
    if (pid < 0 || waitpid(pid, &st, 0) < 0) return -1;
    return WIFEXITED(st) ? WEXITSTATUS(st) : -1;
}

int OpenPrinterA(const char *nome, void **h, void *pd)
{
    (void)pd;
    if (!nome || !*nome) return 0;
    char *argv[] = { "lpstat", "-p", (char *)nome, NULL };
    if (executar(argv, NULL, 0) != 0) return 0;
    Impressora *p = calloc(1, sizeof(Impressora));
    strncpy(p->nome, nome, sizeof(p->nome) - 1);
    *h = p;
    return 1;
}

int StartDocPrinterA(void *h, int nivel, void *di)
{
    (void)nivel; (void)di;
    Impressora *p = h;
    free(p->dados); p->dados = NULL; p->tam = 0;
    return 1;
}

int WritePrinter(void *h, const char *bytes, int n, int *escritos)
{
    Impressora *p = h;
    char *novo = realloc(p->dados, p->tam + n);
    if (!novo) return 0;
    memcpy(novo + p->tam, bytes, n);
    p->dados = novo; p->tam += n; *escritos = n;
    return 1;
}

int EndDocPrinter(void *h)
{
    Impressora *p = h;
    char *argv[] = { "lp", "-d", p->nome, "-o", "raw", NULL };
    return executar(argv, p->dados, p->tam) == 0;
}

int ClosePrinter(void *h)
{
    Impressora *p = h;
    free(p->dados); free(p);
    return 1;
}
