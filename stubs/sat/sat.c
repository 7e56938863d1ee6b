/*
 * Stand-in for the SAT fiscal device (CF-e SAT) and its makers' libraries (SAT.dll, BemaSAT.dll,
 * GERSAT.dll, dllsat.dll), for running on Linux/Mono. One source, built by build.sh into
 * libSAT.so, libBemaSAT.so, libGERSAT.so and libdllsat.so. It exports the functions that
 * SATGenerico looks up and GerSatDll imports and answers in the reply layouts that Caixa, Venda,
 * Cancelar and Tipos.StatusOp read (fields split on '|').
 *
 * Settings (environment, read at each call):
 *   SAT_CODIGO_ATIVACAO  activation code of the device (default 12345678); TrocarCodigoDeAtivacao
 *                        replaces it in the state file
 *   SAT_ESTADO           state file (default sat_estado.txt beside the library); <file>.log holds
 *                        the device log, <file>.sessoes the last replies by session
 *   SAT_NSERIE           9-digit serial number (default 900000001)
 *   SAT_EMIT_XNOME, SAT_EMIT_XFANT, SAT_EMIT_XLGR, SAT_EMIT_NRO, SAT_EMIT_XCPL, SAT_EMIT_XBAIRRO,
 *   SAT_EMIT_XMUN, SAT_EMIT_CEP, SAT_EMIT_CREGTRIB   emitter name and address put in the CF-e
 * The state file keeps the numbering (last nCFe), the last sale (for the cancellation), the
 * CF-e still in memory, the lock state, the network setup and the dates the status reports.
 * The QR-code signature is a digest of the QR data, not an RSA signature.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <sys/mman.h>
#include <unistd.h>
#include <libxml/parser.h>
#include <libxml/tree.h>

#define EXPORT __attribute__((visibility("default")))

/* ---------- small helpers ---------- */

static __thread char *resposta; /* reply buffer owned by the library, kept until the next call */

static const char *cfg(const char *nome, const char *padrao)
{
    const char *v = getenv(nome);
    return v && *v ? v : padrao;
}

static char *fmt(const char *f, ...)
{
    char *s = NULL;
    va_list ap;
    va_start(ap, f);
    if (vasprintf(&s, f, ap) < 0) s = NULL;
    va_end(ap);
    return s;
}

static int digitos(const char *s, size_t n) /* exactly n digits */
{
    if (!s || strlen(s) != n) return 0;
    for (; *s; s++) if (*s < '0' || *s > '9') return 0;
    return 1;
}

static char *b64(const unsigned char *d, size_t n)
{
    static const char t[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    char *o = malloc(4 * ((n + 2) / 3) + 1), *p = o;
    for (size_t i = 0; i < n; i += 3) {
        uint32_t v = d[i] << 16 | (i + 1 < n ? d[i + 1] << 8 : 0) | (i + 2 < n ? d[i + 2] : 0);
        *p++ = t[v >> 18 & 63];
        *p++ = t[v >> 12 & 63];
        *p++ = i + 1 < n ? t[v >> 6 & 63] : '=';
        *p++ = i + 2 < n ? t[v & 63] : '=';
    }
    *p = 0;
    return o;
}

/* Fixed-point decimal text ("12.5", "0.0165") to an integer scaled by 10^casas; -1 if invalid. */
static long long dec(const char *s, int casas)
{
    long long v = 0;
    int frac = -1, neg = 0;
    if (!s || !*s) return -1;
    if (*s == '-') { neg = 1; s++; }
    for (; *s; s++) {
        if (*s == '.' && frac < 0) { frac = 0; continue; }
        if (*s < '0' || *s > '9') return -1;
        if (frac >= casas) continue;
        v = v * 10 + (*s - '0');
        if (frac >= 0) frac++;
    }
    for (int i = frac < 0 ? 0 : frac; i < casas; i++) v *= 10;
    return neg ? -v : v;
}

static long long arred(long long num, long long den) { return (num + den / 2) / den; }

static char *moeda(long long c) { return fmt("%s%lld.%02lld", c < 0 ? "-" : "", llabs(c) / 100, llabs(c) % 100); }

static char *dh(time_t t, const char *f)
{
    char b[32];
    struct tm tm;
    localtime_r(&t, &tm);
    strftime(b, sizeof b, f, &tm);
    return strdup(b);
}

static char *dir_lib(void)
{
    Dl_info i;
    if (dladdr((void *)dir_lib, &i) && i.dli_fname) {
        char *c = strdup(i.dli_fname), *d = strdup(dirname(c));
        free(c);
        return d;
    }
    return strdup(".");
}

/* ---------- device state ---------- */

typedef struct {
    int ncfe, cuf, bloqueado, cancelado;
    long long t_ativacao, t_certificado, t_comunicacao, t_transmissao, t_venda;
    char codigo[64], versao_sb[40], ultimo_cf[45], primeiro_mem[45];
    char cnpj_sh[15], cnpj_contrib[15], assinatura_ac[400];
    char tipo_lan[16], ip[40], mascara[40], gateway[40], dns1[40], dns2[40];
    /* last sale */
    char venda_chave[45], venda_vcfe[24], venda_dest_tag[5], venda_dest[15];
    char venda_emit_cnpj[15], venda_ie[20], venda_im[20];
} Estado;

static char *arq_estado(const char *sufixo)
{
    const char *e = getenv("SAT_ESTADO");
    if (e && *e) return fmt("%s%s", e, sufixo);
    char *d = dir_lib(), *r = fmt("%s/sat_estado.txt%s", d, sufixo);
    free(d);
    return r;
}

#define CAMPOS_TXT(X) X(codigo) X(versao_sb) X(ultimo_cf) X(primeiro_mem) X(cnpj_sh) X(cnpj_contrib) \
    X(assinatura_ac) X(tipo_lan) X(ip) X(mascara) X(gateway) X(dns1) X(dns2) X(venda_chave) X(venda_vcfe) \
    X(venda_dest_tag) X(venda_dest) X(venda_emit_cnpj) X(venda_ie) X(venda_im)
#define CAMPOS_NUM(X) X(ncfe) X(cuf) X(bloqueado) X(cancelado) X(t_ativacao) X(t_certificado) \
    X(t_comunicacao) X(t_transmissao) X(t_venda)

static void ler_estado(Estado *e)
{
    time_t agora = time(NULL);
    memset(e, 0, sizeof *e);
    e->cuf = 35;
    e->t_ativacao = e->t_certificado = e->t_comunicacao = e->t_transmissao = agora;
    strcpy(e->versao_sb, "01.00.00");
    strcpy(e->tipo_lan, "DHCP");
    strcpy(e->ip, "127.0.0.1");
    strcpy(e->mascara, "255.0.0.0");
    strcpy(e->gateway, "127.0.0.1");
    strcpy(e->dns1, "127.0.0.1");
    strcpy(e->dns2, "127.0.0.1");
    char *p = arq_estado("");
    FILE *f = fopen(p, "r");
    free(p);
    if (!f) return;
    char l[1024];
    while (fgets(l, sizeof l, f)) {
        char *v = strchr(l, '=');
        if (!v) continue;
        *v++ = 0;
        v[strcspn(v, "\r\n")] = 0;
#define LE_TXT(c) if (!strcmp(l, #c)) snprintf(e->c, sizeof e->c, "%s", v);
#define LE_NUM(c) if (!strcmp(l, #c)) e->c = atoll(v);
        CAMPOS_TXT(LE_TXT)
        CAMPOS_NUM(LE_NUM)
    }
    fclose(f);
}

static void gravar_estado(const Estado *e)
{
    char *p = arq_estado(""), *tmp = fmt("%s.tmp", p);
    FILE *f = fopen(tmp, "w");
    if (f) {
#define GR_TXT(c) fprintf(f, "%s=%s\n", #c, e->c);
#define GR_NUM(c) fprintf(f, "%s=%lld\n", #c, (long long)e->c);
        CAMPOS_TXT(GR_TXT)
        CAMPOS_NUM(GR_NUM)
        fclose(f);
        rename(tmp, p);
    }
    free(p);
    free(tmp);
}

static const char *codigo_atual(const Estado *e) { return *e->codigo ? e->codigo : cfg("SAT_CODIGO_ATIVACAO", "12345678"); }

static const char *nserie(void) { return cfg("SAT_NSERIE", "900000001"); }

/* Talking to SEFAZ also transmits the CF-e held in memory. */
static void comunicar_sefaz(Estado *e)
{
    e->t_comunicacao = time(NULL);
    if (*e->primeiro_mem) {
        e->t_transmissao = e->t_comunicacao;
        *e->primeiro_mem = 0;
    }
}

/* Every reply is logged and kept by session (ConsultarNumeroSessao answers from it). */
static const char *responder(const char *funcao, int sessao, char *r)
{
    char *p = arq_estado(".log"), *agora = dh(time(NULL), "%Y%m%d%H%M%S");
    char cod[6] = "";
    sscanf(r, "%*[^|]|%5[^|]", cod);
    FILE *f = fopen(p, "a");
    if (f) { fprintf(f, "%s|%06d|%s|%s\n", agora, sessao, funcao, cod); fclose(f); }
    free(p);
    free(agora);
    if (strcmp(funcao, "ConsultarNumeroSessao")) {
        p = arq_estado(".sessoes");
        char *linhas[20] = {0}, l[8192];
        int n = 0;
        FILE *g = fopen(p, "r");
        while (g && fgets(l, sizeof l, g) && n < 20) {
            if (!strchr(l, '\n')) continue; /* too long to keep */
            if (n == 19) { free(linhas[0]); memmove(linhas, linhas + 1, 18 * sizeof *linhas); n--; }
            linhas[n++] = strdup(l);
        }
        if (g) fclose(g);
        if ((g = fopen(p, "w"))) {
            for (int i = 0; i < n; i++) fputs(linhas[i], g);
            if (strlen(r) < sizeof l - 16) fprintf(g, "%06d\t%s\n", sessao, r);
            fclose(g);
        }
        for (int i = 0; i < n; i++) free(linhas[i]);
        free(p);
    }
    free(resposta);
    resposta = r;
    return r;
}

/* Common checks of the administrative commands: activation code, then lock. */
static char *recusar(int ee, int sessao, const char *cAtivacao, const Estado *e, int checar_bloqueio)
{
    if (!cAtivacao || strcmp(cAtivacao, codigo_atual(e)))
        return fmt("%06d|%02d001|Código de ativação inválido||", sessao, ee);
    if (checar_bloqueio && e->bloqueado)
        return fmt("%06d|%02d006|SAT bloqueado pelo contribuinte||", sessao, ee);
    return NULL;
}

/* ---------- CF-e helpers ---------- */

static int dv_mod11(const char *chave43)
{
    int soma = 0, peso = 2;
    for (int i = (int)strlen(chave43) - 1; i >= 0; i--) {
        soma += (chave43[i] - '0') * peso;
        peso = peso == 9 ? 2 : peso + 1;
    }
    int dv = 11 - soma % 11;
    return dv >= 10 ? 0 : dv;
}

/* Builds the 44-digit key and consumes the next nCFe. */
static void nova_chave(Estado *e, time_t t, const char *cnpj, char *chave, char *ncfe, char *cnf, char *cdv)
{
    e->ncfe = e->ncfe % 999999 + 1;
    char *aamm = dh(t, "%y%m");
    sprintf(ncfe, "%06d", e->ncfe);
    sprintf(cnf, "%06u", (unsigned)((uint64_t)t * 2654435761u ^ (unsigned)getpid() ^ (unsigned)e->ncfe * 40503u) % 1000000u);
    sprintf(chave, "%02d%s%s59%s%s%s", e->cuf, aamm, cnpj, nserie(), ncfe, cnf);
    sprintf(cdv, "%d", dv_mod11(chave));
    strcat(chave, cdv);
    free(aamm);
    snprintf(e->ultimo_cf, sizeof e->ultimo_cf, "%s", chave);
    if (!*e->primeiro_mem) snprintf(e->primeiro_mem, sizeof e->primeiro_mem, "%s", chave);
}

/* Stand-in QR-code signature: 256 bytes derived from the QR data, in Base64. */
static char *assinar(const char *dados)
{
    unsigned char b[256];
    uint64_t h = 1469598103934665603ULL;
    for (const char *p = dados; *p; p++) { h ^= (unsigned char)*p; h *= 1099511628211ULL; }
    for (int i = 0; i < 256; i++) { h ^= i; h *= 1099511628211ULL; h ^= h >> 29; b[i] = h & 0xff; }
    return b64(b, sizeof b);
}

static xmlNodePtr filho(xmlNodePtr p, const char *nome)
{
    for (xmlNodePtr c = p ? p->children : NULL; c; c = c->next)
        if (c->type == XML_ELEMENT_NODE && !strcmp((const char *)c->name, nome)) return c;
    return NULL;
}

static xmlNodePtr primeiro_elem(xmlNodePtr p)
{
    for (xmlNodePtr c = p ? p->children : NULL; c; c = c->next)
        if (c->type == XML_ELEMENT_NODE) return c;
    return NULL;
}

static const char *val(xmlNodePtr p, const char *nome)
{
    xmlNodePtr c = filho(p, nome);
    if (!c) return NULL;
    return c->children && c->children->type == XML_TEXT_NODE ? (const char *)c->children->content : "";
}

static void add(xmlNodePtr p, const char *nome, const char *v)
{
    if (v) xmlNewTextChild(p, NULL, BAD_CAST nome, BAD_CAST v);
}

static void add_livre(xmlNodePtr p, const char *nome, char *v) { add(p, nome, v); free(v); }

static void copiar(xmlNodePtr destino, xmlNodePtr origem, const char *nome)
{
    xmlNodePtr c = filho(origem, nome);
    if (c) xmlAddChild(destino, xmlDocCopyNode(c, destino->doc, 1));
}

static xmlDocPtr ler_xml(const char *s)
{
    return s ? xmlReadMemory(s, strlen(s), NULL, "UTF-8", XML_PARSE_NOBLANKS | XML_PARSE_NONET | XML_PARSE_IGNORE_ENC | XML_PARSE_NOERROR | XML_PARSE_NOWARNING) : NULL;
}

static char *xml_base64(xmlDocPtr d)
{
    xmlChar *buf;
    int n;
    xmlDocDumpMemoryEnc(d, &buf, &n, "UTF-8");
    char *r = b64(buf, n);
    xmlFree(buf);
    return r;
}

/* Copies a tax group and appends its value computed from the rate: p<imp> on base (ICMS on the
 * item value), or q/vAliqProd. Returns the value in cents. */
static long long imposto(xmlNodePtr dest, xmlNodePtr grupo, const char *imp, long long vitem)
{
    char p[16], v[16];
    long long r = -1, a, b;
    xmlNodePtr copia = xmlDocCopyNode(grupo, dest->doc, 1);
    xmlAddChild(dest, copia);
    xmlNodePtr g = strcmp((const char *)grupo->name, "PISST") && strcmp((const char *)grupo->name, "COFINSST") ? primeiro_elem(copia) : copia;
    snprintf(p, sizeof p, "p%s", imp);
    snprintf(v, sizeof v, "v%s", imp);
    if (!g) return 0;
    if (!strcmp(imp, "ICMS") && (a = dec(val(g, p), 2)) >= 0)
        r = arred(vitem * a, 10000);
    else if ((a = dec(val(g, "vBC"), 2)) >= 0 && (b = dec(val(g, p), 4)) >= 0)
        r = arred(a * b, 10000);
    else if ((a = dec(val(g, "qBCProd"), 4)) >= 0 && (b = dec(val(g, "vAliqProd"), 4)) >= 0)
        r = arred(a * b, 1000000);
    if (r < 0) return 0;
    add_livre(g, v, moeda(r));
    return r;
}

/* ---------- sale ---------- */

typedef struct { const char *ccc, *msg; } Erro;

/* Builds the signed CF-e (CfeRecepcao layout) from the sale XML; on a content error fills *erro. */
static char *montar_venda(Estado *e, xmlDocPtr in, time_t t, Erro *erro, char *chave, char *vcfe_txt, char *dest_txt, char **qr)
{
    xmlNodePtr cfe = xmlDocGetRootElement(in), inf = filho(cfe, "infCFe");
    xmlNodePtr ide = filho(inf, "ide"), emit = filho(inf, "emit"), dest = filho(inf, "dest"), total = filho(inf, "total"), pgto = filho(inf, "pgto");
    xmlChar *ver = inf ? xmlGetProp(inf, BAD_CAST "versaoDadosEnt") : NULL;
    int nitens = 0;
    long long soma_base = 0, desc_sub = 0, acr_sub = 0;
#define ERRO(c, m) do { erro->ccc = c; erro->msg = m; xmlFree(ver); return NULL; } while (0)
    if (!cfe || strcmp((const char *)cfe->name, "CFe") || !inf) ERRO("1999", "Erro não identificado: XML de venda inválido");
    if (!ver || (strcmp((char *)ver, "0.06") && strcmp((char *)ver, "0.07") && strcmp((char *)ver, "0.08")))
        ERRO("1004", "Versão do leiaute do arquivo de entrada do SAT não é válida");
    if (!digitos(val(ide, "CNPJ"), 14)) ERRO("1224", "CNPJ da Software House inválido");
    if (*e->cnpj_sh && strcmp(val(ide, "CNPJ"), e->cnpj_sh)) ERRO("1224", "CNPJ da Software House inválido");
    if (*e->assinatura_ac && (!val(ide, "signAC") || strcmp(val(ide, "signAC"), e->assinatura_ac)))
        ERRO("1222", "Assinatura do Aplicativo Comercial não é válida");
    if (!digitos(val(emit, "CNPJ"), 14)) ERRO("1207", "CNPJ do emitente inválido");
    if (*e->cnpj_contrib && strcmp(val(emit, "CNPJ"), e->cnpj_contrib)) ERRO("1203", "Emitente não autorizado para uso do SAT");
    if (!val(emit, "IE") || !*val(emit, "IE")) ERRO("1229", "IE do emitente não informada");
    if (val(dest, "CNPJ") && !digitos(val(dest, "CNPJ"), 14)) ERRO("1235", "CNPJ do destinatário inválido");
    if (val(dest, "CPF") && !digitos(val(dest, "CPF"), 11)) ERRO("1237", "CPF do destinatário inválido");
    xmlNodePtr dar = filho(total, "DescAcrEntr");
    if (val(dar, "vDescSubtot") && (desc_sub = dec(val(dar, "vDescSubtot"), 2)) < 0)
        ERRO("1073", "Valor de Desconto sobre total não é maior ou igual a zero");
    if (val(dar, "vAcresSubtot") && (acr_sub = dec(val(dar, "vAcresSubtot"), 2)) < 0)
        ERRO("1074", "Valor de Acréscimo sobre total não é maior ou igual a zero");

    /* items: checks and base of each item for the subtotal discount/increase */
    for (xmlNodePtr d = inf->children; d; d = d->next) {
        if (d->type != XML_ELEMENT_NODE || strcmp((const char *)d->name, "det")) continue;
        xmlNodePtr prod = filho(d, "prod");
        xmlChar *n = xmlGetProp(d, BAD_CAST "nItem");
        int ok = n && atoi((char *)n) == nitens + 1;
        xmlFree(n);
        if (!ok) ERRO("1019", "Numeração dos itens não é sequencial crescente");
        if (!val(prod, "cProd") || !*val(prod, "cProd")) ERRO("1459", "Código do produto ou serviço em branco");
        if (!val(prod, "xProd") || !*val(prod, "xProd")) ERRO("1461", "Descrição do produto ou serviço em branco");
        long long q = dec(val(prod, "qCom"), 4), u = dec(val(prod, "vUnCom"), 3);
        if (q <= 0 || u < 0) ERRO("1464", "Quantidade Comercial do item inválido");
        long long vprod = arred(q * u, 100000), vdesc = val(prod, "vDesc") ? dec(val(prod, "vDesc"), 2) : 0, vout = val(prod, "vOutro") ? dec(val(prod, "vOutro"), 2) : 0;
        soma_base += vprod - vdesc + vout;
        nitens++;
    }
    if (!nitens) ERRO("1999", "Erro não identificado: venda sem itens");

    /* signed CF-e */
    char ncfe[8], cnf[8], cdv[2];
    nova_chave(e, t, val(emit, "CNPJ"), chave, ncfe, cnf, cdv);
    char *dEmi = dh(t, "%Y%m%d"), *hEmi = dh(t, "%H%M%S");
    xmlDocPtr out = xmlNewDoc(BAD_CAST "1.0");
    xmlNodePtr ocfe = xmlNewNode(NULL, BAD_CAST "CFe");
    xmlDocSetRootElement(out, ocfe);
    xmlNodePtr oinf = xmlNewChild(ocfe, NULL, BAD_CAST "infCFe", NULL);
    char *id = fmt("CFe%s", chave);
    xmlNewProp(oinf, BAD_CAST "Id", BAD_CAST id);
    xmlNewProp(oinf, BAD_CAST "versao", BAD_CAST "0.07");
    xmlNewProp(oinf, BAD_CAST "versaoDadosEnt", ver);
    xmlNewProp(oinf, BAD_CAST "versaoSB", BAD_CAST "010000");
    free(id);
    xmlNodePtr oide = xmlNewChild(oinf, NULL, BAD_CAST "ide", NULL);
    add_livre(oide, "cUF", fmt("%02d", e->cuf));
    add(oide, "cNF", cnf);
    add(oide, "mod", "59");
    add(oide, "nserieSAT", nserie());
    add(oide, "nCFe", ncfe);
    add(oide, "dEmi", dEmi);
    add(oide, "hEmi", hEmi);
    add(oide, "cDV", cdv);
    add(oide, "tpAmb", "2");
    add(oide, "CNPJ", val(ide, "CNPJ"));
    add(oide, "signAC", val(ide, "signAC"));
    xmlNodePtr oqr = xmlNewChild(oide, NULL, BAD_CAST "assinaturaQRCODE", NULL);
    add(oide, "numeroCaixa", val(ide, "numeroCaixa"));
    xmlNodePtr oemit = xmlNewChild(oinf, NULL, BAD_CAST "emit", NULL);
    add(oemit, "CNPJ", val(emit, "CNPJ"));
    add(oemit, "xNome", cfg("SAT_EMIT_XNOME", "EMPRESA DE DEMONSTRACAO LTDA"));
    add(oemit, "xFant", cfg("SAT_EMIT_XFANT", "LOJA DEMONSTRACAO"));
    xmlNodePtr end = xmlNewChild(oemit, NULL, BAD_CAST "enderEmit", NULL);
    add(end, "xLgr", cfg("SAT_EMIT_XLGR", "RUA DAS FLORES"));
    add(end, "nro", cfg("SAT_EMIT_NRO", "100"));
    add(end, "xCpl", cfg("SAT_EMIT_XCPL", "SALA 1"));
    add(end, "xBairro", cfg("SAT_EMIT_XBAIRRO", "CENTRO"));
    add(end, "xMun", cfg("SAT_EMIT_XMUN", "SAO PAULO"));
    add(end, "CEP", cfg("SAT_EMIT_CEP", "01001000"));
    add(oemit, "IE", val(emit, "IE"));
    add(oemit, "IM", val(emit, "IM"));
    add(oemit, "cRegTrib", cfg("SAT_EMIT_CREGTRIB", "3"));
    add(oemit, "indRatISSQN", val(emit, "indRatISSQN") ? val(emit, "indRatISSQN") : "N");
    xmlNodePtr odest = xmlNewChild(oinf, NULL, BAD_CAST "dest", NULL);
    copiar(odest, dest, "CPF");
    copiar(odest, dest, "CNPJ");
    copiar(odest, dest, "xNome");

    long long tprod = 0, tdesc = 0, tout = 0, ticms = 0, tpis = 0, tcof = 0, tpisst = 0, tcofst = 0, vcfe = 0, rat_d = 0, rat_a = 0;
    int i = 0;
    for (xmlNodePtr d = inf->children; d; d = d->next) {
        if (d->type != XML_ELEMENT_NODE || strcmp((const char *)d->name, "det")) continue;
        xmlNodePtr prod = filho(d, "prod"), imp = filho(d, "imposto");
        long long q = dec(val(prod, "qCom"), 4), u = dec(val(prod, "vUnCom"), 3);
        long long vprod = arred(q * u, 100000), vdesc = val(prod, "vDesc") ? dec(val(prod, "vDesc"), 2) : 0, vout = val(prod, "vOutro") ? dec(val(prod, "vOutro"), 2) : 0;
        long long base = vprod - vdesc + vout, rd, ra;
        /* the subtotal discount/increase is spread in proportion to each item; the last takes the rest */
        i++;
        rd = i == nitens ? desc_sub - rat_d : (soma_base > 0 ? arred(desc_sub * base, soma_base) : 0);
        ra = i == nitens ? acr_sub - rat_a : (soma_base > 0 ? arred(acr_sub * base, soma_base) : 0);
        rat_d += rd;
        rat_a += ra;
        long long vitem = base - rd + ra;
        if (vdesc < 0 || vout < 0 || base < 0 || vitem < 0) {
            xmlFreeDoc(out);
            free(dEmi);
            free(hEmi);
            ERRO(rd ? "1220" : "1228", rd ? "Valor do rateio do desconto sobre subtotal do item inválido" : "Valor do rateio do acréscimo sobre subtotal do item inválido");
        }
        xmlNodePtr od = xmlNewChild(oinf, NULL, BAD_CAST "det", NULL);
        xmlChar *n = xmlGetProp(d, BAD_CAST "nItem");
        xmlNewProp(od, BAD_CAST "nItem", n);
        xmlFree(n);
        xmlNodePtr op = xmlNewChild(od, NULL, BAD_CAST "prod", NULL);
        const char *antes[] = {"cProd", "cEAN", "xProd", "NCM", "CFOP", "uCom", "qCom", "vUnCom"};
        for (size_t k = 0; k < sizeof antes / sizeof *antes; k++) copiar(op, prod, antes[k]);
        add_livre(op, "vProd", moeda(vprod));
        copiar(op, prod, "indRegra");
        copiar(op, prod, "vDesc");
        copiar(op, prod, "vOutro");
        add_livre(op, "vItem", moeda(vitem));
        if (desc_sub) add_livre(op, "vRatDesc", moeda(rd));
        if (acr_sub) add_livre(op, "vRatAcr", moeda(ra));
        xmlNodePtr oi = xmlNewChild(od, NULL, BAD_CAST "imposto", NULL);
        copiar(oi, imp, "vItem12741");
        for (xmlNodePtr g = imp ? imp->children : NULL; g; g = g->next) {
            if (g->type != XML_ELEMENT_NODE) continue;
            const char *nm = (const char *)g->name;
            if (!strcmp(nm, "ICMS")) ticms += imposto(oi, g, "ICMS", vitem);
            else if (!strcmp(nm, "PIS")) tpis += imposto(oi, g, "PIS", vitem);
            else if (!strcmp(nm, "PISST")) tpisst += imposto(oi, g, "PIS", vitem);
            else if (!strcmp(nm, "COFINS")) tcof += imposto(oi, g, "COFINS", vitem);
            else if (!strcmp(nm, "COFINSST")) tcofst += imposto(oi, g, "COFINS", vitem);
            else if (!strcmp(nm, "ISSQN")) xmlAddChild(oi, xmlDocCopyNode(g, out, 1));
        }
        tprod += vprod;
        tdesc += vdesc;
        tout += vout;
        vcfe += vitem;
    }
    xmlNodePtr ot = xmlNewChild(oinf, NULL, BAD_CAST "total", NULL), tot = xmlNewChild(ot, NULL, BAD_CAST "ICMSTot", NULL);
    add_livre(tot, "vICMS", moeda(ticms));
    add_livre(tot, "vProd", moeda(tprod));
    add_livre(tot, "vDesc", moeda(tdesc));
    add_livre(tot, "vPIS", moeda(tpis));
    add_livre(tot, "vCOFINS", moeda(tcof));
    add_livre(tot, "vPISST", moeda(tpisst));
    add_livre(tot, "vCOFINSST", moeda(tcofst));
    add_livre(tot, "vOutro", moeda(tout));
    add_livre(ot, "vCFe", moeda(vcfe));
    copiar(ot, total, "DescAcrEntr");
    copiar(ot, total, "vCFeLei12741");

    long long pago = 0;
    xmlNodePtr opg = xmlNewChild(oinf, NULL, BAD_CAST "pgto", NULL);
    for (xmlNodePtr m = pgto ? pgto->children : NULL; m; m = m->next) {
        if (m->type != XML_ELEMENT_NODE || strcmp((const char *)m->name, "MP")) continue;
        xmlNodePtr om = xmlNewChild(opg, NULL, BAD_CAST "MP", NULL);
        copiar(om, m, "cMP");
        copiar(om, m, "vMP");
        long long v = dec(val(m, "vMP"), 2);
        pago += v > 0 ? v : 0;
    }
    if (pago < vcfe) {
        xmlFreeDoc(out);
        free(dEmi);
        free(hEmi);
        ERRO("1408", "Valor total do CF-e-SAT maior que o somatório dos valores de Meio de Pagamento empregados em seu pagamento");
    }
    add_livre(opg, "vTroco", moeda(pago - vcfe));
    const char *cpl = val(filho(inf, "infAdic"), "infCpl");
    if (cpl) add(xmlNewChild(oinf, NULL, BAD_CAST "infAdic", NULL), "infCpl", cpl);

    char *v = moeda(vcfe), *ts = fmt("%s%s", dEmi, hEmi);
    snprintf(vcfe_txt, 24, "%s", v);
    snprintf(dest_txt, 15, "%s", val(dest, "CPF") ? val(dest, "CPF") : val(dest, "CNPJ") ? val(dest, "CNPJ") : "");
    char *dados = fmt("%s|%s|%s|%s|%s", chave, ts, v, dest_txt, val(ide, "signAC") ? val(ide, "signAC") : "");
    *qr = assinar(dados);
    xmlNodeSetContent(oqr, BAD_CAST *qr);
    char *r = xml_base64(out);
    /* the last sale, for CancelarUltimaVenda */
    snprintf(e->venda_chave, sizeof e->venda_chave, "%s", chave);
    snprintf(e->venda_vcfe, sizeof e->venda_vcfe, "%s", v);
    snprintf(e->venda_dest_tag, sizeof e->venda_dest_tag, "%s", val(dest, "CPF") ? "CPF" : val(dest, "CNPJ") ? "CNPJ" : "");
    snprintf(e->venda_dest, sizeof e->venda_dest, "%s", dest_txt);
    snprintf(e->venda_emit_cnpj, sizeof e->venda_emit_cnpj, "%s", val(emit, "CNPJ"));
    snprintf(e->venda_ie, sizeof e->venda_ie, "%s", val(emit, "IE"));
    snprintf(e->venda_im, sizeof e->venda_im, "%s", val(emit, "IM") ? val(emit, "IM") : "");
    e->t_venda = t;
    e->cancelado = 0;
    free(v); free(ts); free(dados); free(dEmi); free(hEmi);
    xmlFreeDoc(out);
    xmlFree(ver);
    return r;
#undef ERRO
}

static const char *venda(const char *funcao, int ee, int numeroSessao, const char *codigoDeAtivacao, const char *dadosVenda, int teste)
{
    Estado e;
    ler_estado(&e);
    if (strcmp(codigoDeAtivacao ? codigoDeAtivacao : "", codigo_atual(&e)))
        return responder(funcao, numeroSessao, fmt("%06d|%02d001|0000|Código de ativação inválido||", numeroSessao, ee));
    if (e.bloqueado)
        return responder(funcao, numeroSessao, fmt("%06d|%02d006|0000|SAT bloqueado pelo contribuinte||", numeroSessao, ee));
    xmlDocPtr in = ler_xml(dadosVenda);
    if (!in)
        return responder(funcao, numeroSessao, fmt("%06d|%02d010|1999|Erro não identificado: XML de venda mal formado||", numeroSessao, ee));
    Erro erro = {0};
    char chave[45], vcfe[24], dest[15], *qr = NULL;
    time_t t = time(NULL);
    Estado antes = e;
    char *b = montar_venda(&e, in, t, &erro, chave, vcfe, dest, &qr);
    xmlFreeDoc(in);
    if (!b)
        return responder(funcao, numeroSessao, fmt("%06d|%02d010|%s|%s||", numeroSessao, ee, erro.ccc, erro.msg));
    char *ts = dh(t, "%Y%m%d%H%M%S"), *r;
    if (teste) { /* end-to-end test: the CF-e goes to SEFAZ and the device keeps nothing */
        e = antes;
        comunicar_sefaz(&e);
        r = fmt("%06d|09000|0000|Emitido com sucesso|||%s|%s|%.6s|CFe%s", numeroSessao, b, ts, chave + 31, chave);
    } else
        r = fmt("%06d|06000|0000|Emitido com sucesso + conteúdo notas.|||%s|%s|CFe%s|%s|%s|%s", numeroSessao, b, ts, chave, vcfe, dest, qr);
    gravar_estado(&e);
    free(b); free(ts); free(qr);
    return responder(funcao, numeroSessao, r);
}

/* ---------- exported functions ---------- */

EXPORT const char *EnviarDadosVenda(int numeroSessao, const char *codigoDeAtivacao, const char *dadosVenda)
{
    return venda("EnviarDadosVenda", 6, numeroSessao, codigoDeAtivacao, dadosVenda, 0);
}

EXPORT const char *TesteFimAFim(int numeroSessao, const char *codigoDeAtivacao, const char *dadosVenda)
{
    return venda("TesteFimAFim", 9, numeroSessao, codigoDeAtivacao, dadosVenda, 1);
}

EXPORT const char *CancelarUltimaVenda(int numeroSessao, const char *codigoDeAtivacao, const char *chave, const char *dadosCancelamento)
{
    Estado e;
    ler_estado(&e);
    const char *f = "CancelarUltimaVenda";
    if (strcmp(codigoDeAtivacao ? codigoDeAtivacao : "", codigo_atual(&e)))
        return responder(f, numeroSessao, fmt("%06d|07001|0000|Código de ativação inválido||", numeroSessao));
    if (e.bloqueado)
        return responder(f, numeroSessao, fmt("%06d|07006|0000|SAT bloqueado pelo contribuinte||", numeroSessao));
    char *esperada = fmt("CFe%s", e.venda_chave);
    xmlDocPtr in = ler_xml(dadosCancelamento);
    xmlNodePtr raiz = in ? xmlDocGetRootElement(in) : NULL, inf = filho(raiz, "infCFe");
    xmlChar *ch = inf ? xmlGetProp(inf, BAD_CAST "chCanc") : NULL;
    xmlNodePtr ide = filho(inf, "ide"), dest = filho(inf, "dest");
    const char *ccc = NULL, *msg = NULL;
    if (!inf || strcmp((const char *)raiz->name, "CFeCanc")) { ccc = "1999"; msg = "Erro não identificado: XML de cancelamento inválido"; }
    else if (!*e.venda_chave || !chave || strcmp(chave, esperada) || !ch || strcmp((char *)ch, esperada)) { ccc = "1270"; msg = "Chave de acesso do CFe a ser cancelado inválido"; }
    else if (e.cancelado) { ccc = "1218"; msg = "Chave de acesso do CF-e-SAT já consta como cancelado"; }
    else if (time(NULL) - e.t_venda > 30 * 60) { ccc = "1210"; msg = "Intervalo de tempo entre a emissão do CF-e a ser cancelado e a emissão do respectivo CF-e de cancelamento é maior que 30 (trinta) minutos"; }
    else if (!strcmp(e.venda_dest_tag, "CPF") ? !val(dest, "CPF") || strcmp(val(dest, "CPF"), e.venda_dest) : val(dest, "CPF") != NULL) { ccc = "1233"; msg = "CPF do destinatário do CF-e de cancelamento diferente daquele do CF-e a ser cancelado"; }
    else if (!strcmp(e.venda_dest_tag, "CNPJ") ? !val(dest, "CNPJ") || strcmp(val(dest, "CNPJ"), e.venda_dest) : val(dest, "CNPJ") != NULL) { ccc = "1232"; msg = "CNPJ do destinatário do CF-e de cancelamento diferente daquele do CF-e a ser cancelado"; }
    if (ccc) {
        xmlFree(ch); xmlFreeDoc(in); free(esperada);
        return responder(f, numeroSessao, fmt("%06d|07007|%s|%s||", numeroSessao, ccc, msg));
    }

    time_t t = time(NULL);
    char novo[45], ncfe[8], cnf[8], cdv[2];
    nova_chave(&e, t, e.venda_emit_cnpj, novo, ncfe, cnf, cdv);
    char *dEmi = dh(t, "%Y%m%d"), *hEmi = dh(t, "%H%M%S"), *ts = fmt("%s%s", dEmi, hEmi);
    char *vdEmi = dh(e.t_venda, "%Y%m%d"), *vhEmi = dh(e.t_venda, "%H%M%S");
    xmlDocPtr out = xmlNewDoc(BAD_CAST "1.0");
    xmlNodePtr oc = xmlNewNode(NULL, BAD_CAST "CFeCanc");
    xmlDocSetRootElement(out, oc);
    xmlNodePtr oinf = xmlNewChild(oc, NULL, BAD_CAST "infCFe", NULL);
    char *id = fmt("CFe%s", novo);
    xmlNewProp(oinf, BAD_CAST "Id", BAD_CAST id);
    xmlNewProp(oinf, BAD_CAST "chCanc", BAD_CAST esperada);
    xmlNewProp(oinf, BAD_CAST "versao", BAD_CAST "0.07");
    add(oinf, "dEmi", vdEmi);
    add(oinf, "hEmi", vhEmi);
    xmlNodePtr oide = xmlNewChild(oinf, NULL, BAD_CAST "ide", NULL);
    add_livre(oide, "cUF", fmt("%02d", e.cuf));
    add(oide, "cNF", cnf);
    add(oide, "mod", "59");
    add(oide, "nserieSAT", nserie());
    add(oide, "nCFe", ncfe);
    add(oide, "dEmi", dEmi);
    add(oide, "hEmi", hEmi);
    add(oide, "cDV", cdv);
    add(oide, "CNPJ", val(ide, "CNPJ"));
    add(oide, "signAC", val(ide, "signAC"));
    char *dados = fmt("%s|%s|%s|%s|%s", novo, ts, e.venda_vcfe, e.venda_dest, val(ide, "signAC") ? val(ide, "signAC") : "");
    char *qr = assinar(dados);
    add(oide, "assinaturaQRCODE", qr);
    add(oide, "numeroCaixa", val(ide, "numeroCaixa"));
    xmlNodePtr oemit = xmlNewChild(oinf, NULL, BAD_CAST "emit", NULL);
    add(oemit, "CNPJ", e.venda_emit_cnpj);
    add(oemit, "xNome", cfg("SAT_EMIT_XNOME", "EMPRESA DE DEMONSTRACAO LTDA"));
    add(oemit, "xFant", cfg("SAT_EMIT_XFANT", "LOJA DEMONSTRACAO"));
    xmlNodePtr end = xmlNewChild(oemit, NULL, BAD_CAST "enderEmit", NULL);
    add(end, "xLgr", cfg("SAT_EMIT_XLGR", "RUA DAS FLORES"));
    add(end, "nro", cfg("SAT_EMIT_NRO", "100"));
    add(end, "xBairro", cfg("SAT_EMIT_XBAIRRO", "CENTRO"));
    add(end, "xMun", cfg("SAT_EMIT_XMUN", "SAO PAULO"));
    add(end, "CEP", cfg("SAT_EMIT_CEP", "01001000"));
    add(oemit, "IE", e.venda_ie);
    if (*e.venda_im) add(oemit, "IM", e.venda_im);
    xmlNodePtr odest = xmlNewChild(oinf, NULL, BAD_CAST "dest", NULL);
    if (*e.venda_dest_tag) add(odest, e.venda_dest_tag, e.venda_dest);
    add(xmlNewChild(oinf, NULL, BAD_CAST "total", NULL), "vCFe", e.venda_vcfe);
    char *b = xml_base64(out);
    char *r = fmt("%06d|07000|0000|Cupom cancelado com sucesso + conteúdo CF-e-SAT cancelado.|||%s|%s|CFe%s|%s|%s|%s",
                  numeroSessao, b, ts, novo, e.venda_vcfe, e.venda_dest, qr);
    e.cancelado = 1;
    gravar_estado(&e);
    xmlFreeDoc(out); xmlFreeDoc(in); xmlFree(ch);
    free(esperada); free(dEmi); free(hEmi); free(ts); free(vdEmi); free(vhEmi); free(id); free(dados); free(qr); free(b);
    return responder(f, numeroSessao, r);
}

EXPORT const char *ConsultarSAT(int numeroSessao)
{
    Estado e;
    ler_estado(&e);
    return responder("ConsultarSAT", numeroSessao, fmt("%06d|08000|SAT em operação%s||", numeroSessao, e.bloqueado ? " (bloqueado pelo contribuinte)" : ""));
}

EXPORT const char *ConsultarStatusOperacional(int numeroSessao, const char *codigoDeAtivacao)
{
    Estado e;
    ler_estado(&e);
    char *r = recusar(10, numeroSessao, codigoDeAtivacao, &e, 0);
    if (r) return responder("ConsultarStatusOperacional", numeroSessao, r);
    time_t agora = time(NULL);
    int ultimo = 0, primeiro = 0;
    sscanf(e.ultimo_cf + 31, "%6d", &ultimo);
    sscanf(e.primeiro_mem + 31, "%6d", &primeiro);
    int na_memoria = *e.primeiro_mem ? ultimo - primeiro + 1 : 0;
    if (na_memoria < 0) na_memoria += 999999;
    unsigned long sn = strtoul(nserie(), NULL, 10);
    char *dh_atual = dh(agora, "%Y%m%d%H%M%S"), *dh_tr = dh(e.t_transmissao, "%Y%m%d%H%M%S"), *dh_com = dh(e.t_comunicacao, "%Y%m%d%H%M%S");
    char *emissao = dh(e.t_certificado, "%Y%m%d"), *venc = dh(e.t_certificado + 5LL * 365 * 86400, "%Y%m%d");
    r = fmt("%06d|10000|Resposta com Sucesso.|||%s|%s|%s|02:00:%02lX:%02lX:%02lX:%02lX|%s|%s|%s|%s|CONECTADO|ALTO|2 GB|%d MB|%s|%s|00.07|%s|%s|%s|%s|%s|%s|%s|%d",
            numeroSessao, nserie(), e.tipo_lan, e.ip, sn >> 24 & 255, sn >> 16 & 255, sn >> 8 & 255, sn & 255,
            e.mascara, e.gateway, e.dns1, e.dns2, (na_memoria * 8 + 1023) / 1024, dh_atual, e.versao_sb, e.ultimo_cf,
            *e.primeiro_mem ? e.primeiro_mem : "", *e.primeiro_mem ? e.ultimo_cf : "", dh_tr, dh_com, emissao, venc,
            e.bloqueado ? 2 : 0);
    free(dh_atual); free(dh_tr); free(dh_com); free(emissao); free(venc);
    return responder("ConsultarStatusOperacional", numeroSessao, r);
}

EXPORT const char *AtivarSAT(int numeroSessao, int subComando, const char *codigoDeAtivacao, const char *CNPJ, int cUF)
{
    Estado e;
    ler_estado(&e);
    char *r = recusar(4, numeroSessao, codigoDeAtivacao, &e, 0);
    if (!r && (subComando < 1 || subComando > 3)) r = fmt("%06d|04007|Subcomando inválido||", numeroSessao);
    if (!r && !digitos(CNPJ, 14)) r = fmt("%06d|04004|CNPJ do contribuinte inválido||", numeroSessao);
    if (!r && (cUF < 11 || cUF > 53)) r = fmt("%06d|04005|Código da UF inválido||", numeroSessao);
    if (r) return responder("AtivarSAT", numeroSessao, r);
    e.cuf = cUF;
    snprintf(e.cnpj_contrib, sizeof e.cnpj_contrib, "%s", CNPJ);
    e.t_ativacao = e.t_certificado = time(NULL);
    comunicar_sefaz(&e);
    gravar_estado(&e);
    char *csr = fmt("CN=%s,serialNumber=%s,ST=%02d,subcomando=%d", CNPJ, nserie(), cUF, subComando), *b = b64((unsigned char *)csr, strlen(csr));
    r = fmt("%06d|04000|Ativado corretamente|||%s", numeroSessao, b);
    free(csr);
    free(b);
    return responder("AtivarSAT", numeroSessao, r);
}

EXPORT const char *ComunicarCertificadoICPBRASIL(int numeroSessao, const char *codigoDeAtivacao, const char *certificado)
{
    Estado e;
    ler_estado(&e);
    char *r = recusar(5, numeroSessao, codigoDeAtivacao, &e, 0);
    if (!r && (!certificado || strlen(certificado) < 16)) r = fmt("%06d|05002|Certificado inválido||", numeroSessao);
    if (r) return responder("ComunicarCertificadoICPBRASIL", numeroSessao, r);
    e.t_certificado = time(NULL);
    comunicar_sefaz(&e);
    gravar_estado(&e);
    return responder("ComunicarCertificadoICPBRASIL", numeroSessao, fmt("%06d|05000|Certificado transmitido com sucesso (%zu bytes)||", numeroSessao, strlen(certificado)));
}

static int mapeado(const void *p)
{
    unsigned char v;
    uintptr_t pg = (uintptr_t)sysconf(_SC_PAGESIZE);
    return p && mincore((void *)((uintptr_t)p & ~(pg - 1)), 1, &v) == 0;
}

/* CNPJvalue is the text of both CNPJs (software house then contribuinte, 28 digits) or, from the
 * array form, a pointer to two strings. The text form starts with eight digits; an x86-64 user
 * address has zero top bytes and points into mapped memory. */
EXPORT const char *AssociarAssinatura(int numeroSessao, const char *codigoDeAtivacao, const void *CNPJvalue, const char *assinaturaCNPJs)
{
    Estado e;
    ler_estado(&e);
    char cnpjs[64] = "";
    const unsigned char *b = CNPJvalue;
    int texto = b != NULL;
    for (int i = 0; texto && i < 8; i++) texto = b[i] >= '0' && b[i] <= '9';
    if (b && !texto && !b[6] && !b[7] && mapeado(*(const char *const *)b) && mapeado(b + 8)) {
        const char *const *v = CNPJvalue;
        snprintf(cnpjs, sizeof cnpjs, "%s%s", v[0], mapeado(v[1]) ? v[1] : "");
    } else if (b)
        snprintf(cnpjs, sizeof cnpjs, "%s", (const char *)b);
    char *r = recusar(13, numeroSessao, codigoDeAtivacao, &e, 0);
    if (!r && !digitos(cnpjs, 28)) r = fmt("%06d|13002|CNPJs informados inválidos||", numeroSessao);
    if (!r && (!assinaturaCNPJs || !*assinaturaCNPJs || strlen(assinaturaCNPJs) >= sizeof e.assinatura_ac))
        r = fmt("%06d|13003|Assinatura do AC inválida||", numeroSessao);
    if (r) return responder("AssociarAssinatura", numeroSessao, r);
    snprintf(e.cnpj_sh, sizeof e.cnpj_sh, "%.14s", cnpjs);
    snprintf(e.cnpj_contrib, sizeof e.cnpj_contrib, "%.14s", cnpjs + 14);
    snprintf(e.assinatura_ac, sizeof e.assinatura_ac, "%s", assinaturaCNPJs);
    comunicar_sefaz(&e);
    gravar_estado(&e);
    return responder("AssociarAssinatura", numeroSessao, fmt("%06d|13000|Assinatura do AC registrada (SH %.14s, contribuinte %s)||", numeroSessao, cnpjs, cnpjs + 14));
}

EXPORT const char *AtualizarSoftwareSAT(int numeroSessao, const char *codigoDeAtivacao)
{
    Estado e;
    ler_estado(&e);
    char *r = recusar(14, numeroSessao, codigoDeAtivacao, &e, 1);
    if (r) return responder("AtualizarSoftwareSAT", numeroSessao, r);
    int a = 1, b = 0, c = 0;
    sscanf(e.versao_sb, "%d.%d.%d", &a, &b, &c);
    snprintf(e.versao_sb, sizeof e.versao_sb, "%02d.%02d.%02d", a, b, c + 1);
    comunicar_sefaz(&e);
    gravar_estado(&e);
    return responder("AtualizarSoftwareSAT", numeroSessao, fmt("%06d|14000|Software atualizado com sucesso (versão %s)||", numeroSessao, e.versao_sb));
}

EXPORT const char *ExtrairLogs(int numeroSessao, const char *codigoDeAtivacao)
{
    Estado e;
    ler_estado(&e);
    char *r = recusar(15, numeroSessao, codigoDeAtivacao, &e, 0);
    if (r) return responder("ExtrairLogs", numeroSessao, r);
    char *p = arq_estado(".log"), *txt = NULL;
    size_t n = 0;
    FILE *f = fopen(p, "r"), *m = open_memstream(&txt, &n);
    if (f) {
        char l[512];
        while (fgets(l, sizeof l, f)) fputs(l, m);
        fclose(f);
    }
    fclose(m);
    char *b = b64((unsigned char *)txt, n);
    r = fmt("%06d|15000|Transferência completa|||%s", numeroSessao, b);
    free(p); free(txt); free(b);
    return responder("ExtrairLogs", numeroSessao, r);
}

EXPORT const char *BloquearSAT(int numeroSessao, const char *codigoDeAtivacao)
{
    Estado e;
    ler_estado(&e);
    char *r = recusar(16, numeroSessao, codigoDeAtivacao, &e, 0);
    if (r) return responder("BloquearSAT", numeroSessao, r);
    e.bloqueado = 1;
    gravar_estado(&e);
    return responder("BloquearSAT", numeroSessao, fmt("%06d|16000|Equipamento SAT bloqueado com sucesso||", numeroSessao));
}

EXPORT const char *DesbloquearSAT(int numeroSessao, const char *codigoDeAtivacao)
{
    Estado e;
    ler_estado(&e);
    char *r = recusar(17, numeroSessao, codigoDeAtivacao, &e, 0);
    if (r) return responder("DesbloquearSAT", numeroSessao, r);
    e.bloqueado = 0;
    gravar_estado(&e);
    return responder("DesbloquearSAT", numeroSessao, fmt("%06d|17000|Equipamento SAT desbloqueado com sucesso||", numeroSessao));
}

EXPORT const char *ConfigurarInterfaceDeRede(int numeroSessao, const char *codigoDeAtivacao, const char *dadosConfiguracao)
{
    Estado e;
    ler_estado(&e);
    char *r = recusar(12, numeroSessao, codigoDeAtivacao, &e, 0);
    xmlDocPtr in = r ? NULL : ler_xml(dadosConfiguracao);
    xmlNodePtr c = in ? xmlDocGetRootElement(in) : NULL;
    if (!r && !c) r = fmt("%06d|12003|Erro de formatação do arquivo de configuração||", numeroSessao);
    if (r) return responder("ConfigurarInterfaceDeRede", numeroSessao, r);
#define CONF(campo, tag) if (val(c, tag)) snprintf(e.campo, sizeof e.campo, "%s", val(c, tag));
    CONF(tipo_lan, "tipoLan") CONF(ip, "lanIP") CONF(mascara, "lanMask") CONF(gateway, "lanGW") CONF(dns1, "lanDNS1") CONF(dns2, "lanDNS2")
    xmlFreeDoc(in);
    gravar_estado(&e);
    return responder("ConfigurarInterfaceDeRede", numeroSessao, fmt("%06d|12000|Rede Configurada com Sucesso (%s %s)||", numeroSessao, e.tipo_lan, e.ip));
}

EXPORT const char *ConsultarNumeroSessao(int numeroSessao, const char *codigoDeAtivacao, int cNumeroDeSessao)
{
    Estado e;
    ler_estado(&e);
    char *r = recusar(11, numeroSessao, codigoDeAtivacao, &e, 0);
    if (r) return responder("ConsultarNumeroSessao", numeroSessao, r);
    char *p = arq_estado(".sessoes"), l[8192], chave[16];
    snprintf(chave, sizeof chave, "%06d\t", cNumeroDeSessao);
    FILE *f = fopen(p, "r");
    while (f && fgets(l, sizeof l, f))
        if (!strncmp(l, chave, strlen(chave))) { free(r); l[strcspn(l, "\n")] = 0; r = strdup(l + strlen(chave)); }
    if (f) fclose(f);
    free(p);
    return responder("ConsultarNumeroSessao", numeroSessao, r ? r : fmt("%06d|11003|Sessão não existe||", numeroSessao));
}

/* opcao is an int from GERSAT's import and a string from SATGenerico's delegate. */
EXPORT const char *TrocarCodigoDeAtivacao(int numeroSessao, const char *codigoDeAtivacao, int op, const char *novoCodigo, const char *confNovoCodigo)
{
    Estado e;
    ler_estado(&e);
    char *r = recusar(18, numeroSessao, codigoDeAtivacao, &e, 0);
    if (!r && (op < 1 || op > 2)) r = fmt("%06d|18002|Opção inválida||", numeroSessao);
    if (!r && (!novoCodigo || !confNovoCodigo || strcmp(novoCodigo, confNovoCodigo) || strlen(novoCodigo) < 8 || strlen(novoCodigo) >= sizeof e.codigo))
        r = fmt("%06d|18003|Novo código de ativação e confirmação não conferem||", numeroSessao);
    if (r) return responder("TrocarCodigoDeAtivacao", numeroSessao, r);
    snprintf(e.codigo, sizeof e.codigo, "%s", novoCodigo);
    gravar_estado(&e);
    return responder("TrocarCodigoDeAtivacao", numeroSessao, fmt("%06d|18000|Código de ativação alterado com sucesso||", numeroSessao));
}

EXPORT const char *VersaoDllGerSAT(void)
{
    Estado e;
    ler_estado(&e);
    free(resposta);
    return resposta = fmt("%s (stand-in, libxml2 %s)", e.versao_sb, xmlParserVersion);
}
