/* Stand-in for Windows' kernel32 ini calls that Ini.IniFile makes through DllImport("kernel32"):
   GetPrivateProfileString and WritePrivateProfileString, built as libkernel32.so beside the program.
   The path uses \ as separator; section and key match without regard to case, as on Windows. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

struct spot {
    char *section_end;          /* end of the section's last line; NULL when the section is missing */
    char *line, *line_end;      /* the key's line; NULL when the key is missing */
    char *value, *value_end;
};

static char *unix_path(const char *path)
{
    char *p = strdup(path);
    for (char *c = p; *c; c++)
        if (*c == '\\')
            *c = '/';
    return p;
}

/* The file's text; NULL when it can't be read. */
static char *read_text(const char *file)
{
    FILE *f = fopen(file, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    rewind(f);
    char *text = malloc(n + 1);
    text[fread(text, 1, n, f)] = 0;
    fclose(f);
    return text;
}

static void trim(char **s, char **e)
{
    while (*s < *e && isspace((unsigned char)**s))
        (*s)++;
    while (*e > *s && isspace((unsigned char)(*e)[-1]))
        (*e)--;
}

static int same(char *s, char *e, const char *name)
{
    trim(&s, &e);
    return (size_t)(e - s) == strlen(name) && strncasecmp(s, name, e - s) == 0;
}

static void find(char *text, const char *section, const char *key, struct spot *p)
{
    int inside = 0;
    memset(p, 0, sizeof *p);
    for (char *s = text, *end; *s; s = end + strspn(end, "\r\n")) {
        char *e = end = s + strcspn(s, "\r\n"), *t = s;
        trim(&t, &e);
        if (*t == '[') {
            char *close = memchr(t, ']', e - t);
            inside = close && same(t + 1, close, section);
            if (inside)
                p->section_end = e;
        } else if (inside && t < e) {
            char *eq = memchr(t, '=', e - t);
            p->section_end = e;
            if (eq && !p->line && same(t, eq, key)) {
                p->line = s;
                p->line_end = e;
                p->value = eq + 1;
                p->value_end = e;
                trim(&p->value, &p->value_end);
            }
        }
    }
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *path)
{
    char *file = unix_path(path), *text = read_text(file);
    const char *v = def ? def : "";
    size_t n = strlen(v);
    struct spot p;
    if (text) {
        find(text, section, key, &p);
        if (p.line) {
            v = p.value;
            n = p.value_end - p.value;
        }
    }
    if (n > (size_t)size - 1)
        n = size - 1;
    memcpy(ret, v, n);
    ret[n] = 0;
    free(text);
    free(file);
    return (int)n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    char *file = unix_path(path), *text = read_text(file);
    struct spot p;
    if (!text)
        text = calloc(1, 1);
    find(text, section, key, &p);
    FILE *f = fopen(file, "wb");
    if (f) {
        if (p.line) {
            fwrite(text, 1, p.line - text, f);
            fprintf(f, "%s=%s%s", key, val, p.line_end);
        } else if (p.section_end) {
            fwrite(text, 1, p.section_end - text, f);
            fprintf(f, "\n%s=%s%s", key, val, p.section_end);
        } else {
            size_t n = strlen(text);
            fprintf(f, "%s%s[%s]\n%s=%s\n", text, n && text[n - 1] != '\n' ? "\n" : "", section, key, val);
        }
        fclose(f);
    }
    free(text);
    free(file);
    return f != NULL;
}
