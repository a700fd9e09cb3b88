/* jetodbc.c - stand-in for the MS Access (Jet) ODBC driver: forwards every ANSI ODBC call to
 * SQLite's ODBC driver (libsqlite3odbc.so) and rewrites only the Jet SQL forms SQLite rejects:
 *   DELETE * FROM ...           ->  DELETE FROM ...
 *   CREATE TABLE column types   COUNTER -> INTEGER,  YesNo -> BIT,
 *                               Text (n), Memo, Char, VarChar, LongText -> the same + COLLATE NOCASE
 *                               (Access compares text in any letter case; SQLite by default does not)
 * No W (Unicode) entry points are exported; the unixODBC driver manager maps W calls to ANSI. */
#include <ctype.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sql.h>
#include <sqlext.h>

#ifndef REAL_DRIVER
#define REAL_DRIVER "/usr/lib/x86_64-linux-gnu/odbc/libsqlite3odbc.so"
#endif

static void *lib;
static pthread_once_t once = PTHREAD_ONCE_INIT;

static void load(void)
{
    lib = dlopen(REAL_DRIVER, RTLD_NOW | RTLD_LOCAL);
    if (!lib) fprintf(stderr, "jetodbc: cannot load %s: %s\n", REAL_DRIVER, dlerror());
}

/* Resolve a symbol of the real driver once; the slot caches it. */
static void *sym(const char *name, void **slot)
{
    void *p = __atomic_load_n(slot, __ATOMIC_ACQUIRE);
    if (p) return p;
    pthread_once(&once, load);
    if (!lib || !(p = dlsym(lib, name))) return NULL;
    __atomic_store_n(slot, p, __ATOMIC_RELEASE);
    return p;
}

/* ---- Jet -> SQLite statement rewriting ---- */

static int idch(char c) { return isalnum((unsigned char)c) || c == '_' || (unsigned char)c >= 0x80; }

static size_t skipws(const char *s, size_t n, size_t i)
{
    while (i < n && isspace((unsigned char)s[i])) i++;
    return i;
}

/* Whole word w (case-insensitive) at s[i]? (caller ensures s[i] starts a word) */
static int word(const char *s, size_t n, size_t i, const char *w)
{
    size_t k = strlen(w);
    return i + k <= n && strncasecmp(s + i, w, k) == 0 && (i + k == n || !idch(s[i + k]));
}

/* Returns a malloc'd rewritten copy (length in *outn), or NULL if nothing needs changing. */
static char *rewrite(const char *s, size_t n, size_t *outn)
{
    size_t i = skipws(s, n, 0), o = 0, j;
    int create = 0, depth = 0, expect = 0, changed = 0; /* expect: 1 = column name, 2 = type */
    char *b;

    if (word(s, n, i, "CREATE") && word(s, n, skipws(s, n, i + 6), "TABLE")) create = 1;
    if (!(b = malloc(n * 4 + 16))) return NULL;   /* room for " COLLATE NOCASE" after each type */
    for (i = 0; i < n;) {
        char c = s[i];
        if (c == '\'' || c == '"' || c == '[' || c == '`') {          /* literal / quoted name */
            char close = c == '[' ? ']' : c;
            for (j = i + 1; j < n && s[j] != close; j++);
            j = j < n ? j + 1 : n;
            memcpy(b + o, s + i, j - i), o += j - i, i = j;
            if (create && depth == 1 && expect) expect = expect == 1 ? 2 : 0;
            continue;
        }
        if (idch(c)) {                                               /* a whole word */
            for (j = i; j < n && idch(s[j]); j++);
            const char *rep = NULL;
            size_t end = j;
            if (!create && word(s, n, i, "DELETE")) {
                size_t k = skipws(s, n, j);
                if (k < n && s[k] == '*' && word(s, n, (k = skipws(s, n, k + 1)), "FROM"))
                    rep = "DELETE FROM", end = k + 4;
            } else if (create && depth == 1 && expect == 2) {
                if (word(s, n, i, "COUNTER")) rep = "INTEGER";
                else if (word(s, n, i, "YESNO")) rep = "BIT";
                else if (word(s, n, i, "TEXT") || word(s, n, i, "MEMO") || word(s, n, i, "CHAR") ||
                         word(s, n, i, "VARCHAR") || word(s, n, i, "LONGTEXT")) {
                    size_t k = skipws(s, n, j);                      /* keep the size, e.g. (50) */
                    if (k < n && s[k] == '(') { while (k < n && s[k] != ')') k++; end = k < n ? k + 1 : n; }
                    memcpy(b + o, s + i, end - i), o += end - i;
                    rep = " COLLATE NOCASE";
                }
            }
            if (create && depth == 1 && expect) expect = expect == 1 ? 2 : 0;
            if (rep) memcpy(b + o, rep, strlen(rep)), o += strlen(rep), changed = 1;
            else memcpy(b + o, s + i, end - i), o += end - i;
            i = end;
            continue;
        }
        if (create) {
            if (c == '(' && ++depth == 1) expect = 1;
            else if (c == ')') depth--;
            else if (c == ',' && depth == 1) expect = 1;
        }
        b[o++] = c, i++;
    }
    if (!changed) { free(b); return NULL; }
    b[o] = 0, *outn = o;
    return b;
}

typedef SQLRETURN (*sqlfn)(SQLHSTMT, SQLCHAR *, SQLINTEGER);

static SQLRETURN with_sql(sqlfn real, SQLHSTMT h, SQLCHAR *text, SQLINTEGER len)
{
    size_t n;
    char *b;
    SQLRETURN r;
    if (!real) return SQL_ERROR;
    if (!text || (len < 0 && len != SQL_NTS)) return real(h, text, len);
    n = len == SQL_NTS ? strlen((char *)text) : (size_t)len;
    if (!(b = rewrite((char *)text, n, &n))) return real(h, text, len);
    r = real(h, (SQLCHAR *)b, (SQLINTEGER)n);
    free(b);
    return r;
}

static void *p_SQLPrepare, *p_SQLExecDirect;

SQLRETURN SQL_API SQLPrepare(SQLHSTMT h, SQLCHAR *text, SQLINTEGER len)
{
    return with_sql((sqlfn)sym("SQLPrepare", &p_SQLPrepare), h, text, len);
}

SQLRETURN SQL_API SQLExecDirect(SQLHSTMT h, SQLCHAR *text, SQLINTEGER len)
{
    return with_sql((sqlfn)sym("SQLExecDirect", &p_SQLExecDirect), h, text, len);
}

/* ---- Plain forwarders (prototypes exactly as in <sql.h>/<sqlext.h>) ---- */

#define FWD(name, params, args)                                                        \
    static void *p_##name;                                                             \
    SQLRETURN SQL_API name params                                                      \
    {                                                                                  \
        __typeof__(name) *real_ = (__typeof__(name) *)sym(#name, &p_##name);           \
        return real_ ? real_ args : SQL_ERROR;                                         \
    }

FWD(SQLAllocConnect, (SQLHENV a, SQLHDBC *b), (a, b))
FWD(SQLAllocEnv, (SQLHENV *a), (a))
FWD(SQLAllocHandle, (SQLSMALLINT a, SQLHANDLE b, SQLHANDLE *c), (a, b, c))
FWD(SQLAllocStmt, (SQLHDBC a, SQLHSTMT *b), (a, b))
FWD(SQLBindCol, (SQLHSTMT a, SQLUSMALLINT b, SQLSMALLINT c, SQLPOINTER d, SQLLEN e, SQLLEN *f), (a,
    b, c, d, e, f))
FWD(SQLBindParam, (SQLHSTMT a, SQLUSMALLINT b, SQLSMALLINT c, SQLSMALLINT d, SQLULEN e, SQLSMALLINT
    f, SQLPOINTER g, SQLLEN *h), (a, b, c, d, e, f, g, h))
FWD(SQLBindParameter, (SQLHSTMT a, SQLUSMALLINT b, SQLSMALLINT c, SQLSMALLINT d, SQLSMALLINT e,
    SQLULEN f, SQLSMALLINT g, SQLPOINTER h, SQLLEN i, SQLLEN *j), (a, b, c, d, e, f, g, h, i, j))
FWD(SQLBrowseConnect, (SQLHDBC a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLSMALLINT
    *f), (a, b, c, d, e, f))
FWD(SQLBulkOperations, (SQLHSTMT a, SQLSMALLINT b), (a, b))
FWD(SQLCancel, (SQLHSTMT a), (a))
FWD(SQLCloseCursor, (SQLHSTMT a), (a))
FWD(SQLColAttribute, (SQLHSTMT a, SQLUSMALLINT b, SQLUSMALLINT c, SQLPOINTER d, SQLSMALLINT e,
    SQLSMALLINT *f, SQLLEN *g), (a, b, c, d, e, f, g))
FWD(SQLColAttributes, (SQLHSTMT a, SQLUSMALLINT b, SQLUSMALLINT c, SQLPOINTER d, SQLSMALLINT e,
    SQLSMALLINT *f, SQLLEN *g), (a, b, c, d, e, f, g))
FWD(SQLColumnPrivileges, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLCHAR
    *f, SQLSMALLINT g, SQLCHAR *h, SQLSMALLINT i), (a, b, c, d, e, f, g, h, i))
FWD(SQLColumns, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLCHAR *f,
    SQLSMALLINT g, SQLCHAR *h, SQLSMALLINT i), (a, b, c, d, e, f, g, h, i))
FWD(SQLConnect, (SQLHDBC a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLCHAR *f,
    SQLSMALLINT g), (a, b, c, d, e, f, g))
FWD(SQLCopyDesc, (SQLHDESC a, SQLHDESC b), (a, b))
FWD(SQLDataSources, (SQLHENV a, SQLUSMALLINT b, SQLCHAR *c, SQLSMALLINT d, SQLSMALLINT *e, SQLCHAR
    *f, SQLSMALLINT g, SQLSMALLINT *h), (a, b, c, d, e, f, g, h))
FWD(SQLDescribeCol, (SQLHSTMT a, SQLUSMALLINT b, SQLCHAR *c, SQLSMALLINT d, SQLSMALLINT *e,
    SQLSMALLINT *f, SQLULEN *g, SQLSMALLINT *h, SQLSMALLINT *i), (a, b, c, d, e, f, g, h, i))
FWD(SQLDescribeParam, (SQLHSTMT a, SQLUSMALLINT b, SQLSMALLINT *c, SQLULEN *d, SQLSMALLINT *e,
    SQLSMALLINT *f), (a, b, c, d, e, f))
FWD(SQLDisconnect, (SQLHDBC a), (a))
FWD(SQLDriverConnect, (SQLHDBC a, SQLHWND b, SQLCHAR *c, SQLSMALLINT d, SQLCHAR *e, SQLSMALLINT f,
    SQLSMALLINT *g, SQLUSMALLINT h), (a, b, c, d, e, f, g, h))
FWD(SQLDrivers, (SQLHENV a, SQLUSMALLINT b, SQLCHAR *c, SQLSMALLINT d, SQLSMALLINT *e, SQLCHAR *f,
    SQLSMALLINT g, SQLSMALLINT *h), (a, b, c, d, e, f, g, h))
FWD(SQLEndTran, (SQLSMALLINT a, SQLHANDLE b, SQLSMALLINT c), (a, b, c))
FWD(SQLError, (SQLHENV a, SQLHDBC b, SQLHSTMT c, SQLCHAR *d, SQLINTEGER *e, SQLCHAR *f, SQLSMALLINT
    g, SQLSMALLINT *h), (a, b, c, d, e, f, g, h))
FWD(SQLExecute, (SQLHSTMT a), (a))
FWD(SQLExtendedFetch, (SQLHSTMT a, SQLUSMALLINT b, SQLLEN c, SQLULEN *d, SQLUSMALLINT *e), (a, b, c,
    d, e))
FWD(SQLFetch, (SQLHSTMT a), (a))
FWD(SQLFetchScroll, (SQLHSTMT a, SQLSMALLINT b, SQLLEN c), (a, b, c))
FWD(SQLForeignKeys, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLCHAR *f,
    SQLSMALLINT g, SQLCHAR *h, SQLSMALLINT i, SQLCHAR *j, SQLSMALLINT k, SQLCHAR *l, SQLSMALLINT m),
    (a, b, c, d, e, f, g, h, i, j, k, l, m))
FWD(SQLFreeConnect, (SQLHDBC a), (a))
FWD(SQLFreeEnv, (SQLHENV a), (a))
FWD(SQLFreeHandle, (SQLSMALLINT a, SQLHANDLE b), (a, b))
FWD(SQLFreeStmt, (SQLHSTMT a, SQLUSMALLINT b), (a, b))
FWD(SQLGetConnectAttr, (SQLHDBC a, SQLINTEGER b, SQLPOINTER c, SQLINTEGER d, SQLINTEGER *e), (a, b,
    c, d, e))
FWD(SQLGetConnectOption, (SQLHDBC a, SQLUSMALLINT b, SQLPOINTER c), (a, b, c))
FWD(SQLGetCursorName, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c, SQLSMALLINT *d), (a, b, c, d))
FWD(SQLGetData, (SQLHSTMT a, SQLUSMALLINT b, SQLSMALLINT c, SQLPOINTER d, SQLLEN e, SQLLEN *f), (a,
    b, c, d, e, f))
FWD(SQLGetDescField, (SQLHDESC a, SQLSMALLINT b, SQLSMALLINT c, SQLPOINTER d, SQLINTEGER e,
    SQLINTEGER *f), (a, b, c, d, e, f))
FWD(SQLGetDescRec, (SQLHDESC a, SQLSMALLINT b, SQLCHAR *c, SQLSMALLINT d, SQLSMALLINT *e,
    SQLSMALLINT *f, SQLSMALLINT *g, SQLLEN *h, SQLSMALLINT *i, SQLSMALLINT *j, SQLSMALLINT *k), (a,
    b, c, d, e, f, g, h, i, j, k))
FWD(SQLGetDiagField, (SQLSMALLINT a, SQLHANDLE b, SQLSMALLINT c, SQLSMALLINT d, SQLPOINTER e,
    SQLSMALLINT f, SQLSMALLINT *g), (a, b, c, d, e, f, g))
FWD(SQLGetDiagRec, (SQLSMALLINT a, SQLHANDLE b, SQLSMALLINT c, SQLCHAR *d, SQLINTEGER *e, SQLCHAR
    *f, SQLSMALLINT g, SQLSMALLINT *h), (a, b, c, d, e, f, g, h))
FWD(SQLGetEnvAttr, (SQLHENV a, SQLINTEGER b, SQLPOINTER c, SQLINTEGER d, SQLINTEGER *e), (a, b, c,
    d, e))
FWD(SQLGetFunctions, (SQLHDBC a, SQLUSMALLINT b, SQLUSMALLINT *c), (a, b, c))
FWD(SQLGetInfo, (SQLHDBC a, SQLUSMALLINT b, SQLPOINTER c, SQLSMALLINT d, SQLSMALLINT *e), (a, b, c,
    d, e))
FWD(SQLGetStmtAttr, (SQLHSTMT a, SQLINTEGER b, SQLPOINTER c, SQLINTEGER d, SQLINTEGER *e), (a, b, c,
    d, e))
FWD(SQLGetStmtOption, (SQLHSTMT a, SQLUSMALLINT b, SQLPOINTER c), (a, b, c))
FWD(SQLGetTypeInfo, (SQLHSTMT a, SQLSMALLINT b), (a, b))
FWD(SQLMoreResults, (SQLHSTMT a), (a))
FWD(SQLNativeSql, (SQLHDBC a, SQLCHAR *b, SQLINTEGER c, SQLCHAR *d, SQLINTEGER e, SQLINTEGER *f),
    (a, b, c, d, e, f))
FWD(SQLNumParams, (SQLHSTMT a, SQLSMALLINT *b), (a, b))
FWD(SQLNumResultCols, (SQLHSTMT a, SQLSMALLINT *b), (a, b))
FWD(SQLParamData, (SQLHSTMT a, SQLPOINTER *b), (a, b))
FWD(SQLParamOptions, (SQLHSTMT a, SQLULEN b, SQLULEN *c), (a, b, c))
FWD(SQLPrimaryKeys, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLCHAR *f,
    SQLSMALLINT g), (a, b, c, d, e, f, g))
FWD(SQLProcedureColumns, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLCHAR
    *f, SQLSMALLINT g, SQLCHAR *h, SQLSMALLINT i), (a, b, c, d, e, f, g, h, i))
FWD(SQLProcedures, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLCHAR *f,
    SQLSMALLINT g), (a, b, c, d, e, f, g))
FWD(SQLPutData, (SQLHSTMT a, SQLPOINTER b, SQLLEN c), (a, b, c))
FWD(SQLRowCount, (SQLHSTMT a, SQLLEN *b), (a, b))
FWD(SQLSetConnectAttr, (SQLHDBC a, SQLINTEGER b, SQLPOINTER c, SQLINTEGER d), (a, b, c, d))
FWD(SQLSetConnectOption, (SQLHDBC a, SQLUSMALLINT b, SQLULEN c), (a, b, c))
FWD(SQLSetCursorName, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c), (a, b, c))
FWD(SQLSetDescField, (SQLHDESC a, SQLSMALLINT b, SQLSMALLINT c, SQLPOINTER d, SQLINTEGER e), (a, b,
    c, d, e))
FWD(SQLSetDescRec, (SQLHDESC a, SQLSMALLINT b, SQLSMALLINT c, SQLSMALLINT d, SQLLEN e, SQLSMALLINT
    f, SQLSMALLINT g, SQLPOINTER h, SQLLEN *i, SQLLEN *j), (a, b, c, d, e, f, g, h, i, j))
FWD(SQLSetEnvAttr, (SQLHENV a, SQLINTEGER b, SQLPOINTER c, SQLINTEGER d), (a, b, c, d))
FWD(SQLSetParam, (SQLHSTMT a, SQLUSMALLINT b, SQLSMALLINT c, SQLSMALLINT d, SQLULEN e, SQLSMALLINT
    f, SQLPOINTER g, SQLLEN *h), (a, b, c, d, e, f, g, h))
FWD(SQLSetPos, (SQLHSTMT a, SQLSETPOSIROW b, SQLUSMALLINT c, SQLUSMALLINT d), (a, b, c, d))
FWD(SQLSetScrollOptions, (SQLHSTMT a, SQLUSMALLINT b, SQLLEN c, SQLUSMALLINT d), (a, b, c, d))
FWD(SQLSetStmtAttr, (SQLHSTMT a, SQLINTEGER b, SQLPOINTER c, SQLINTEGER d), (a, b, c, d))
FWD(SQLSetStmtOption, (SQLHSTMT a, SQLUSMALLINT b, SQLULEN c), (a, b, c))
FWD(SQLSpecialColumns, (SQLHSTMT a, SQLUSMALLINT b, SQLCHAR *c, SQLSMALLINT d, SQLCHAR *e,
    SQLSMALLINT f, SQLCHAR *g, SQLSMALLINT h, SQLUSMALLINT i, SQLUSMALLINT j), (a, b, c, d, e, f, g,
    h, i, j))
FWD(SQLStatistics, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLCHAR *f,
    SQLSMALLINT g, SQLUSMALLINT h, SQLUSMALLINT i), (a, b, c, d, e, f, g, h, i))
FWD(SQLTablePrivileges, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLCHAR
    *f, SQLSMALLINT g), (a, b, c, d, e, f, g))
FWD(SQLTables, (SQLHSTMT a, SQLCHAR *b, SQLSMALLINT c, SQLCHAR *d, SQLSMALLINT e, SQLCHAR *f,
    SQLSMALLINT g, SQLCHAR *h, SQLSMALLINT i), (a, b, c, d, e, f, g, h, i))
FWD(SQLTransact, (SQLHENV a, SQLHDBC b, SQLUSMALLINT c), (a, b, c))
