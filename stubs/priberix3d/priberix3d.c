/* Stand-in for the native 3D player priberix3dsharp.dll: keeps the scene the program edits through its text protocol, renders nothing. */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdarg.h>
#include <stdint.h>
#include <pthread.h>
#include <time.h>
#include <math.h>
#include <dlfcn.h>

typedef void (*tell_fn)(void *hwnd, const char *s);
typedef char *(*pw_fn)(void);

/* ---- scene store: classes hold lists of elements, an element holds key=value properties ---- */
typedef struct { char *k, *v; } KV;
typedef struct List List;
typedef struct { int n; List **l; } Set;
typedef struct { int n; KV *kv; int ver, uid; Set sub; } Elem;
struct List { char *cls; int n, cur, ver; Elem **e; };

typedef struct Player {
	void *hwnd; tell_fn tell; pw_fn pw;
	Set s; int seq, ver, tree, modified, uids, frames, dead;
	pthread_t th; pthread_cond_t cv; int stop, ready, playing;
	char *q[256]; int qh, qn;
	double next_refresh, anim_end;
	struct Player *next;
} Player;

static pthread_mutex_t G;
static pthread_once_t once = PTHREAD_ONCE_INIT;
static Player *players;

static const char *SUBS[] = { "Instance", "ParentHook", "ChildHook", "HotSpot", "HotSegment", 0 };
static const char *LISTS[] = { "Object", "Color", "Material", "Picture", "LightSource", "Script", "RealisticLight", "WorkLight", "ColorMap", "SolidTexture", 0 };
static const char *VIEWER[] = { "Player", "Tool", "ToolsPreferences", "Renderer", "View", "Snapshot", "3DSImporter", "DXFImporter", 0 };
/* reference properties: class (or * ), property, class referred to */
static const char *REFS[][3] = {
	{ "Instance", "Object", "Object" }, { "Instance", "Material", "Material" }, { "*", "On*Script", "Script" },
	{ "Material", "AmbientColor", "Color" }, { "Material", "DiffuseColor", "Color" }, { "Material", "ReflectionColor", "Color" },
	{ "Material", "SpecularColor", "Color" }, { "Material", "Texture", "Picture" }, { "Material", "BumpMap", "Picture" },
	{ "Material", "ReflectionMap", "Picture" }, { "Material", "AnisotropyOrientationMap", "Picture" },
	{ "Material", "ColorMap", "ColorMap" }, { "Material", "SolidTexture", "SolidTexture" },
	{ "LightSource", "Color", "Color" }, { "LightSource", "LightSource", "LightSource" }, { "Object", "Light", "LightSource" },
	{ "Background", "Color", "Color" }, { "Background", "Picture", "Picture" }, { "RealisticLight", "Color", "Color" },
	{ "RealisticLighting", "AmbientColor", "Color" }, { "RealisticLighting", "FogColor", "Color" }, { 0, 0, 0 } };
/* defaults of the form each getter's caller parses; anything not listed answers 0 */
static const char *DEFS[][2] = {
	{ "*.Position", "0,0,0" }, { "*.Orientation", "0,0,0" }, { "*.MaterialOrientation", "0,0,0" }, { "*.MaterialPosition", "0,0,0" },
	{ "*.Start", "0,0,0" }, { "*.End", "100,0,0" }, { "*.SunDirection", "0,-1,0" }, { "*.RGB", "1,1,1" }, { "*.Scales", "1,1,1" },
	{ "*.AnisotropyOrientationScales", "1,1" }, { "*.BumpScales", "1,1" }, { "*.TextureOffsets", "0,0" }, { "*.TextureScales", "1,1" },
	{ "Snapshot.Dimensions", "640,480" }, { "Snapshot.Quality", "90" },
	{ "Background.Style", "PlainColor" }, { "Renderer.Shading", "Textured" }, { "Renderer.Antialiasing", "Auto" },
	{ "Renderer.AntialiasingFilter", "Box" }, { "Renderer.AntialiasingMethod", "x4" }, { "View.AxesStyle", "None" },
	{ "View.SelectionStyle", "Highlight" }, { "*.TextureProjection", "UV" }, { "*.BumpMapProjection", "UV" },
	{ "Model.LicenseType", "None" }, { "Tool.Current", "None" }, { "Tool.Axis", "X" }, { "ToolsPreferences.DragDropMode", "Auto" },
	{ "*.Name", "" }, { "*.Tooltip", "" }, { "*.UserData", "" }, { "*.FileName", "" }, { "*.Code", "" }, { "Model.UserKey", "" },
	{ "Model.OwnerPasswordHash", "" }, { "Player.Name", "" }, { "View.SelectionTint", "1,1,1" },
	{ "*.Size", "1" }, { "*.MaterialScale", "1" }, { "*.Scale", "1" }, { "Camera.FieldOfView", "45" }, { "Camera.EyesSeparation", "65" },
	{ "Camera.FrontClipDistance", "1" }, { "Animation.LastFrame", "100" }, { "Animation.FrameRate", "25" },
	{ "Player.RefreshPeriod", "100" }, { "*.Intensity", "1" }, { "LightSource.Range", "1000" }, { "LightSource.Aperture", "45" },
	{ "LightSource.Attenuation0", "1" }, { "Material.Diffuse", "1" }, { "Material.Ambient", "0.2" }, { "Material.Specular", "0.5" },
	{ "Material.TextureAmount", "1" }, { "Renderer.Gamma", "1" }, { "Renderer.MipmapsScaling", "1" }, { "*.Multiplier", "1" },
	{ "*.AmbientIntensity", "0.2" }, { "Model.PicturesQuality", "10" }, { "Background.BackPlaneDepth", "1000" },
	{ "*.Visible", "1" }, { "*.Pickable", "1" }, { "Object.CastShadows", "1" }, { "*.Selectable", "1" }, { "*.Enabled", "1" },
	{ "Camera.Perspective", "1" }, { "Player.RefreshDisplay", "1" }, { "Renderer.SmoothShading", "1" }, { "Renderer.SpecularLighting", "1" },
	{ "*.TextureTiling", "1" }, { "*.TextureInterpolation", "1" }, { "*.PictureInterpolation", "1" }, { "Model.SavePictures", "1" },
	{ "Object.Dimensions", "100,100,100" }, { "Object.Center", "0,0,0" }, { 0, 0 } };

static int in(const char **set, const char *s) { for (; *set; set++) if (!strcmp(*set, s)) return 1; return 0; }
static char *dup(const char *s) { return strdup(s ? s : ""); }
static char *fmt(const char *f, ...) { char *r; va_list a; va_start(a, f); if (vasprintf(&r, f, a) < 0) r = 0; va_end(a); return r; }

static int wild(const char *p, const char *s)
{
	const char *st = strchr(p, '*');
	if (!st) return !strcmp(p, s);
	size_t a = st - p, b = strlen(st + 1), n = strlen(s);
	return n >= a + b && !strncmp(p, s, a) && !strcmp(s + n - b, st + 1);
}
static const char *ref_target(const char *cls, const char *prop)
{
	for (int i = 0; REFS[i][0]; i++) if ((!strcmp(REFS[i][0], "*") || !strcmp(REFS[i][0], cls)) && wild(REFS[i][1], prop)) return REFS[i][2];
	return 0;
}
static const char *def_value(const char *cls, const char *prop)
{
	char k[160];
	if (ref_target(cls, prop)) return "null";
	snprintf(k, sizeof k, "%s.%s", cls, prop);
	for (int i = 0; DEFS[i][0]; i++) if (!strcmp(DEFS[i][0], k)) return DEFS[i][1];
	snprintf(k, sizeof k, "*.%s", prop);
	for (int i = 0; DEFS[i][0]; i++) if (!strcmp(DEFS[i][0], k)) return DEFS[i][1];
	return "0";
}

static const char *kv_get(Elem *e, const char *k) { for (int i = 0; e && i < e->n; i++) if (!strcmp(e->kv[i].k, k)) return e->kv[i].v; return 0; }
static void kv_set(Elem *e, const char *k, const char *v)
{
	for (int i = 0; i < e->n; i++) if (!strcmp(e->kv[i].k, k)) { free(e->kv[i].v); e->kv[i].v = dup(v); return; }
	e->kv = realloc(e->kv, (e->n + 1) * sizeof(KV));
	e->kv[e->n].k = dup(k); e->kv[e->n++].v = dup(v);
}
static List *set_find(Set *s, const char *cls, int create)
{
	for (int i = 0; i < s->n; i++) if (!strcmp(s->l[i]->cls, cls)) return s->l[i];
	if (!create) return 0;
	List *l = calloc(1, sizeof(List)); l->cls = dup(cls); l->cur = -1;
	s->l = realloc(s->l, (s->n + 1) * sizeof(List *)); s->l[s->n++] = l;
	return l;
}
static void set_free(Set *s);
static void elem_free(Elem *e)
{
	if (!e) return;
	for (int i = 0; i < e->n; i++) { free(e->kv[i].k); free(e->kv[i].v); }
	free(e->kv); set_free(&e->sub); free(e);
}
static void list_free(List *l) { for (int i = 0; i < l->n; i++) elem_free(l->e[i]); free(l->e); free(l->cls); free(l); }
static void set_free(Set *s) { for (int i = 0; i < s->n; i++) list_free(s->l[i]); free(s->l); s->l = 0; s->n = 0; }
static Elem *elem_dup(Elem *e)
{
	Elem *d = calloc(1, sizeof(Elem));
	for (int i = 0; i < e->n; i++) kv_set(d, e->kv[i].k, e->kv[i].v);
	for (int i = 0; i < e->sub.n; i++) {
		List *l = set_find(&d->sub, e->sub.l[i]->cls, 1);
		for (int j = 0; j < e->sub.l[i]->n; j++) { l->e = realloc(l->e, (l->n + 1) * sizeof(Elem *)); l->e[l->n++] = elem_dup(e->sub.l[i]->e[j]); }
	}
	d->uid = e->uid;
	return d;
}
static int list_add(List *l, Elem *e) { l->e = realloc(l->e, (l->n + 1) * sizeof(Elem *)); l->e[l->n] = e; return l->n++; }
static Elem *list_at(List *l, int i) { return l && i >= 0 && i < l->n ? l->e[i] : 0; }

/* visits every element (with its class) of a set, sub-elements of objects included */
typedef void (*visit_fn)(const char *cls, Elem *e, void *ctx);
static void visit(Set *s, visit_fn f, void *ctx)
{
	for (int i = 0; i < s->n; i++) for (int j = 0; j < s->l[i]->n; j++) {
		Elem *e = s->l[i]->e[j];
		f(s->l[i]->cls, e, ctx);
		visit(&e->sub, f, ctx);
	}
}
typedef struct { const char *target; int idx, count, newidx, off; } RefCtx;
static void v_count(const char *cls, Elem *e, void *c)
{
	RefCtx *r = c;
	for (int i = 0; i < e->n; i++) { const char *t = ref_target(cls, e->kv[i].k); if (t && !strcmp(t, r->target) && atoi(e->kv[i].v) == r->idx && strcmp(e->kv[i].v, "null")) r->count++; }
}
/* after an element is removed (or merged into newidx) the references to it and after it move */
static void v_shift(const char *cls, Elem *e, void *c)
{
	RefCtx *r = c;
	for (int i = 0; i < e->n; i++) {
		const char *t = ref_target(cls, e->kv[i].k);
		if (!t || strcmp(t, r->target) || !strcmp(e->kv[i].v, "null")) continue;
		int v = atoi(e->kv[i].v), nv = v == r->idx ? r->newidx : v > r->idx ? v - 1 : v;
		if (nv != v) { char b[16]; if (nv < 0) strcpy(b, "null"); else sprintf(b, "%d", nv); kv_set(e, e->kv[i].k, b); }
	}
}
static void v_offset(const char *cls, Elem *e, void *c)
{
	Set *off = c;
	for (int i = 0; i < e->n; i++) {
		const char *t = ref_target(cls, e->kv[i].k); List *l;
		if (!t || !strcmp(e->kv[i].v, "null") || !(l = set_find(off, t, 0))) continue;
		char b[16]; sprintf(b, "%d", atoi(e->kv[i].v) + l->cur); kv_set(e, e->kv[i].k, b);
	}
}
static int refcount(Set *s, const char *cls, int idx) { RefCtx r = { cls, idx, 0, -1, 0 }; visit(s, v_count, &r); return r.count; }
static void remove_at(Set *s, List *l, int idx, int newidx)
{
	RefCtx r = { l->cls, idx, 0, newidx, 0 };
	elem_free(l->e[idx]);
	memmove(l->e + idx, l->e + idx + 1, (l->n - idx - 1) * sizeof(Elem *)); l->n--;
	if (l->cur == idx) l->cur = -1; else if (l->cur > idx) l->cur--;
	visit(s, v_shift, &r);
}

/* ---- players ---- */
static double now(void) { struct timespec t; clock_gettime(CLOCK_MONOTONIC, &t); return t.tv_sec + t.tv_nsec / 1e9; }
static int is_viewer(const char *c) { return in(VIEWER, c); }
static int is_sub(const char *c) { return in(SUBS, c); }
static int is_list(const char *c) { return in(LISTS, c) || is_sub(c); }
static Elem *single(Player *p, const char *cls)
{
	List *l = set_find(&p->s, cls, 1);
	if (!l->n) { Elem *e = calloc(1, sizeof(Elem)); e->ver = ++p->seq; list_add(l, e); l->cur = 0; }
	return l->e[0];
}
static const char *prop(Player *p, const char *cls, const char *k) { const char *v = kv_get(single(p, cls), k); return v ? v : def_value(cls, k); }
static Elem *cur_object(Player *p) { List *l = set_find(&p->s, "Object", 0); return l ? list_at(l, l->cur) : 0; }
static List *get_list(Player *p, const char *cls, int create)
{
	if (is_sub(cls)) { Elem *o = cur_object(p); return o ? set_find(&o->sub, cls, create) : 0; }
	return set_find(&p->s, cls, create);
}
static void queue(Player *p, const char *s)
{
	if (p->qn < 256) { p->q[(p->qh + p->qn++) % 256] = dup(s); pthread_cond_signal(&p->cv); }
}
/* elements read, copied or imported get a version of their own */
static void v_stamp(const char *cls, Elem *e, void *c) { (void)cls; if (!e->ver) e->ver = ++((Player *)c)->seq; }
/* marks a change: element, its list, the model, and what else shows it */
static void touch(Player *p, const char *cls, List *l, Elem *e)
{
	visit(&p->s, v_stamp, p);
	int v = ++p->seq;
	if (e) e->ver = v;
	if (l) l->ver = v;
	if (is_viewer(cls)) return;
	if (is_sub(cls)) { Elem *o = cur_object(p); List *ol = set_find(&p->s, "Object", 0); if (o) o->ver = v; if (ol) ol->ver = v; }
	if (is_sub(cls) || !strcmp(cls, "Object")) p->tree = v;
	if (!strcmp(cls, "RealisticLight")) single(p, "RealisticLighting")->ver = v;
	if (!strcmp(cls, "WorkLight")) single(p, "WorkLighting")->ver = v;
	if (strcmp(cls, "Camera")) { p->ver = v; p->modified = 1; }
}
static Player *find_player(const char *name)
{
	for (Player *q = players; q; q = q->next) if (!q->dead && !strcmp(prop(q, "Player", "Name"), name)) return q;
	return 0;
}

/* ---- copying elements between scenes with what they refer to ---- */
static int elem_same(Elem *a, Elem *b)
{
	if (a->n != b->n || a->sub.n || b->sub.n) return 0;
	for (int i = 0; i < a->n; i++) { const char *v = kv_get(b, a->kv[i].k); if (!v || strcmp(v, a->kv[i].v)) return 0; }
	return 1;
}
static int import_elem(Set *d, Set *s, const char *cls, int idx, int dedupe, int *uids);
static void import_refs(Set *d, Set *s, const char *cls, Elem *e, int dedupe, int *uids)
{
	for (int i = 0; i < e->n; i++) {
		const char *t = ref_target(cls, e->kv[i].k);
		if (!t || !strcmp(e->kv[i].v, "null")) continue;
		int ni = import_elem(d, s, t, atoi(e->kv[i].v), dedupe, uids);
		char b[16]; if (ni < 0) strcpy(b, "null"); else sprintf(b, "%d", ni);
		kv_set(e, e->kv[i].k, b);
	}
	for (int i = 0; i < e->sub.n; i++) for (int j = 0; j < e->sub.l[i]->n; j++) import_refs(d, s, e->sub.l[i]->cls, e->sub.l[i]->e[j], dedupe, uids);
}
static int import_elem(Set *d, Set *s, const char *cls, int idx, int dedupe, int *uids)
{
	Elem *src = list_at(set_find(s, cls, 0), idx);
	if (!src) return -1;
	Elem *e = elem_dup(src);
	List *dl = set_find(d, cls, 1);
	if (uids) e->uid = ++*uids;
	if (!dedupe) { int k = list_add(dl, e); import_refs(d, s, cls, e, 0, uids); return k; }
	import_refs(d, s, cls, e, 1, uids);
	for (int k = 0; k < dl->n; k++) if (elem_same(dl->e[k], e)) { elem_free(e); return k; }
	return list_add(dl, e);
}

/* ---- reading arguments ---- */
static char *unquote(const char *a)
{
	size_t n = strlen(a);
	if (n >= 2 && a[0] == '\'' && a[n - 1] == '\'') { char *r = strndup(a + 1, n - 2); return r; }
	return dup(a);
}
static char *path_arg(const char *a) { char *r = unquote(a); for (char *c = r; *c; c++) if (*c == '\\') *c = '/'; return r; }
/* an element argument: index, null, 'name' or playerName:index of another player */
static int ref_arg(Player *p, const char *cls, const char *a)
{
	List *l = get_list(p, cls, 1);
	if (!l || !*a || !strcmp(a, "null")) return -1;
	if (a[0] == '\'') {
		char *n = unquote(a); int r = -1;
		for (int i = 0; i < l->n && r < 0; i++) { const char *v = kv_get(l->e[i], "Name"); if (v && !strcmp(v, n)) r = i; }
		free(n); return r;
	}
	const char *c = strrchr(a, ':');
	if (c) {
		char *pn = strndup(a, c - a); Player *o = find_player(pn); free(pn);
		if (!o || is_sub(cls)) return -1;
		if (o == p) return atoi(c + 1) < l->n ? atoi(c + 1) : -1;
		int r = import_elem(&p->s, &o->s, cls, atoi(c + 1), 1, &p->uids);
		touch(p, cls, l, 0);
		return r;
	}
	char *end; long v = strtol(a, &end, 10);
	if (end == a) return -1;
	return v >= 0 && v < l->n ? (int)v : -1;
}

/* ---- text scene format (.kmo), Base64 (.kmo_b64 and the string forms) ---- */
static const char HEAD[] = "KMO-TEXT 1\n";
typedef struct { char *b; size_t n, cap; } Buf;
static void put(Buf *b, const void *s, size_t n)
{
	if (b->n + n + 1 > b->cap) { b->cap = (b->n + n + 1) * 2; b->b = realloc(b->b, b->cap); }
	if (n) memcpy(b->b + b->n, s, n);
	b->n += n; b->b[b->n] = 0;
}
static void puts_(Buf *b, const char *s) { put(b, s, strlen(s)); }
static void put_elem(Buf *b, const char *tag, Elem *e)
{
	puts_(b, "@"); puts_(b, tag); puts_(b, "\n");
	for (int i = 0; i < e->n; i++) {
		puts_(b, e->kv[i].k); puts_(b, "=");
		for (const char *c = e->kv[i].v; *c; c++)
			if (*c == '\n') puts_(b, "\\n"); else if (*c == '\r') puts_(b, "\\r"); else if (*c == '\\') puts_(b, "\\\\"); else put(b, c, 1);
		puts_(b, "\n");
	}
	for (int i = 0; i < e->sub.n; i++) for (int j = 0; j < e->sub.l[i]->n; j++) {
		char t[96]; snprintf(t, sizeof t, "%s/%s", tag, e->sub.l[i]->cls); put_elem(b, t, e->sub.l[i]->e[j]);
	}
}
static char *scene_text(Set *s)
{
	Buf b = { 0 }; puts_(&b, HEAD);
	for (int i = 0; i < s->n; i++) if (!is_viewer(s->l[i]->cls)) for (int j = 0; j < s->l[i]->n; j++) put_elem(&b, s->l[i]->cls, s->l[i]->e[j]);
	return b.b;
}
static int scene_parse(const char *t, Set *s, int *uids)
{
	if (strncmp(t, HEAD, sizeof HEAD - 2)) return 0;
	Elem *e = 0, *obj = 0;
	for (const char *ln = strchr(t, '\n'); ln && *++ln;) {
		const char *end = strchr(ln, '\n'); if (!end) end = ln + strlen(ln);
		char *line = strndup(ln, end - ln), *sl, *eq;
		if (line[0] == '@') {
			e = calloc(1, sizeof(Elem));
			if ((sl = strchr(line, '/'))) { if (obj) list_add(set_find(&obj->sub, sl + 1, 1), e); else { elem_free(e); e = 0; } }
			else { list_add(set_find(s, line + 1, 1), e); if (!strcmp(line + 1, "Object")) obj = e, e->uid = ++*uids; }
		} else if (e && (eq = strchr(line, '='))) {
			*eq = 0; char *v = eq + 1, *w = v;
			for (char *c = v; *c; c++) if (*c == '\\' && c[1]) { c++; *w++ = *c == 'n' ? '\n' : *c == 'r' ? '\r' : *c; } else *w++ = *c;
			*w = 0; kv_set(e, line, v);
		}
		free(line); ln = *end ? end : 0;
	}
	return 1;
}
static const char B64[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
static char *b64enc(const unsigned char *s, size_t n)
{
	char *o = malloc(n / 3 * 4 + 5), *w = o;
	for (size_t i = 0; i < n; i += 3) {
		unsigned v = s[i] << 16 | (i + 1 < n ? s[i + 1] << 8 : 0) | (i + 2 < n ? s[i + 2] : 0);
		*w++ = B64[v >> 18]; *w++ = B64[v >> 12 & 63];
		*w++ = i + 1 < n ? B64[v >> 6 & 63] : '='; *w++ = i + 2 < n ? B64[v & 63] : '=';
	}
	*w = 0; return o;
}
static char *b64dec(const char *s)
{
	char *o = malloc(strlen(s) * 3 / 4 + 4), *w = o; unsigned v = 0; int k = 0;
	for (; *s; s++) {
		const char *c = strchr(B64, *s);
		if (*s == '=' || !c) continue;
		v = v << 6 | (c - B64);
		if (++k == 4) { *w++ = v >> 16; *w++ = v >> 8; *w++ = v; k = 0; v = 0; }
	}
	if (k == 3) { *w++ = v >> 10; *w++ = v >> 2; } else if (k == 2) *w++ = v >> 4;
	*w = 0; return o;
}
static char *read_file(const char *path)
{
	FILE *f = fopen(path, "rb"); if (!f) return 0;
	Buf b = { 0 }; char t[65536]; size_t n;
	while ((n = fread(t, 1, sizeof t, f)) > 0) put(&b, t, n);
	fclose(f); if (!b.b) b.b = dup("");
	return b.b;
}
static int write_file(const char *path, const void *d, size_t n)
{
	FILE *f = fopen(path, "wb"); if (!f) return 0;
	int ok = fwrite(d, 1, n, f) == n; return fclose(f) == 0 && ok;
}
static const char *ext(const char *path) { const char *d = strrchr(path, '.'), *s = strrchr(path, '/'); return d && (!s || d > s) ? d : ""; }
/* text or Base64 scene into s; a .3ds/.dxf path becomes one object named after the file */
static int load(const char *data, const char *path, Set *s, int *uids)
{
	if (path && (!strcasecmp(ext(path), ".3ds") || !strcasecmp(ext(path), ".dxf"))) {
		const char *b = strrchr(path, '/'); b = b ? b + 1 : path;
		char *n = strndup(b, strlen(b) - strlen(ext(b)));
		Elem *e = calloc(1, sizeof(Elem)); kv_set(e, "Name", n); free(n);
		e->uid = ++*uids; list_add(set_find(s, "Object", 1), e);
		return 1;
	}
	if (scene_parse(data, s, uids)) return 1;
	char *t = b64dec(data); int ok = scene_parse(t, s, uids); free(t);
	return ok;
}
static char *hash(const char *pw)
{
	uint64_t h = 1469598103934665603ULL;
	if (!pw || !*pw) return dup("");
	for (; *pw; pw++) h = (h ^ (unsigned char)*pw) * 1099511628211ULL;
	return fmt("%016llx", (unsigned long long)h);
}
/* asks the password callback when the loaded scene has an owner password */
static int password_ok(Player *p, Set *s)
{
	Elem *m = list_at(set_find(s, "Model", 0), 0);
	const char *h = kv_get(m, "OwnerPasswordHash");
	if (!h || !*h) return 1;
	char *pw = p->pw ? p->pw() : 0, *ph = hash(pw ? pw : "");
	int ok = !strcmp(ph, h); free(ph); free(pw);
	return ok;
}
static void first_top_level(Player *p)
{
	List *l = set_find(&p->s, "Object", 0);
	if (!l) return;
	l->cur = -1;
	for (int i = 0; i < l->n && l->cur < 0; i++) if (!refcount(&p->s, "Object", i)) l->cur = i;
}
static void clear_scene(Player *p)
{
	for (int i = 0; i < p->s.n;) if (!is_viewer(p->s.l[i]->cls)) { list_free(p->s.l[i]); p->s.l[i] = p->s.l[--p->s.n]; } else i++;
}
static void replace_scene(Player *p, Set *t)
{
	clear_scene(p);
	for (int i = 0; i < t->n; i++) if (!is_viewer(t->l[i]->cls)) { p->s.l = realloc(p->s.l, (p->s.n + 1) * sizeof(List *)); p->s.l[p->s.n++] = t->l[i]; t->l[i] = 0; }
	for (int i = 0; i < t->n; i++) if (t->l[i]) list_free(t->l[i]);
	free(t->l);
	for (int i = 0; i < p->s.n; i++) p->s.l[i]->ver = ++p->seq;
	visit(&p->s, v_stamp, p);
	p->ver = p->tree = ++p->seq; p->modified = 0;
	first_top_level(p);
}
static void merge_scene(Player *p, Set *t)
{
	Set off = { 0 };
	for (int i = 0; i < t->n; i++) { List *d = set_find(&p->s, t->l[i]->cls, 0); set_find(&off, t->l[i]->cls, 1)->cur = d ? d->n : 0; }
	visit(t, v_offset, &off);
	for (int i = 0; i < t->n; i++) {
		if (!is_list(t->l[i]->cls)) continue;
		List *d = set_find(&p->s, t->l[i]->cls, 1);
		for (int j = 0; j < t->l[i]->n; j++) { list_add(d, t->l[i]->e[j]); t->l[i]->e[j] = 0; }
		t->l[i]->n = 0; touch(p, d->cls, d, 0);
	}
	set_free(t); set_free(&off);
}
enum { OPEN, ADD, FROMSTRING };
static const char *open_model(Player *p, const char *path, const char *data, int mode)
{
	Set t = { 0 }; char *d = path ? read_file(path) : 0;
	int ok = (d || !path) && load(path ? d : data, path, &t, &p->uids);
	free(d);
	if (!ok) { set_free(&t); return mode == FROMSTRING ? "0" : "UnknownError"; }
	if (!password_ok(p, &t)) { set_free(&t); return mode == FROMSTRING ? "0" : "WrongPassword"; }
	if (mode == ADD) merge_scene(p, &t); else { replace_scene(p, &t); queue(p, "ModelOpened"); }
	kv_set(single(p, "Player"), "RefreshDisplay", "1");
	return mode == FROMSTRING ? "1" : "OK";
}
static int save_text(const char *path, const char *text)
{
	if (!strcasecmp(ext(path), ".kmo_b64")) { char *b = b64enc((const unsigned char *)text, strlen(text)); int ok = write_file(path, b, strlen(b)); free(b); return ok; }
	return write_file(path, text, strlen(text));
}
/* one object with what it instances and refers to, plus the model's own settings */
static int save_object(Player *p, int idx, const char *path)
{
	static const char *keep[] = { "Model", "Background", "Camera", "Animation", "RealisticLighting", "WorkLighting", 0 };
	Set t = { 0 }; int u = 0;
	if (import_elem(&t, &p->s, "Object", idx, 0, &u) < 0) return 0;
	for (int i = 0; keep[i]; i++) import_elem(&t, &p->s, keep[i], 0, 0, 0);
	char *text = scene_text(&t); int ok = save_text(path, text);
	free(text); set_free(&t);
	return ok;
}

/* ---- blank images ---- */
static uint32_t crc_tab[256];
static uint32_t crc(uint32_t c, const unsigned char *d, size_t n)
{
	if (!crc_tab[1]) for (uint32_t i = 0; i < 256; i++) { uint32_t x = i; for (int k = 0; k < 8; k++) x = x & 1 ? 0xEDB88320 ^ x >> 1 : x >> 1; crc_tab[i] = x; }
	c = ~c; while (n--) c = crc_tab[(c ^ *d++) & 255] ^ c >> 8; return ~c;
}
static void be32(Buf *b, uint32_t v) { unsigned char t[4] = { v >> 24, v >> 16, v >> 8, v }; put(b, t, 4); }
static void le32(Buf *b, uint32_t v) { unsigned char t[4] = { v, v >> 8, v >> 16, v >> 24 }; put(b, t, 4); }
static void le16(Buf *b, unsigned v) { unsigned char t[2] = { v, v >> 8 }; put(b, t, 2); }
static void chunk(Buf *b, const char *type, const unsigned char *d, size_t n)
{
	be32(b, n); size_t at = b->n; put(b, type, 4); put(b, d, n); be32(b, crc(0, (unsigned char *)b->b + at, n + 4));
}
static void png(Buf *b, int w, int h, unsigned char rgb[3])
{
	size_t row = w * 3 + 1, n = row * h; unsigned char *raw = calloc(n, 1), ih[13]; Buf z = { 0 };
	for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) memcpy(raw + y * row + 1 + x * 3, rgb, 3);
	put(b, "\x89PNG\r\n\x1a\n", 8);
	uint32_t v[2] = { w, h };
	for (int i = 0; i < 2; i++) for (int k = 0; k < 4; k++) ih[i * 4 + k] = v[i] >> (24 - 8 * k);
	memcpy(ih + 8, "\x08\x02\x00\x00\x00", 5); chunk(b, "IHDR", ih, 13);
	put(&z, "\x78\x01", 2);
	uint32_t a = 1, s2 = 0;
	for (size_t i = 0; i < n; i++) { a = (a + raw[i]) % 65521; s2 = (s2 + a) % 65521; }
	for (size_t i = 0; i < n || !i; i += 65535) {
		size_t m = n - i < 65535 ? n - i : 65535; unsigned char hd[5] = { i + m >= n, m, m >> 8, ~m, ~m >> 8 };
		put(&z, hd, 5); put(&z, raw + i, m); if (!n) break;
	}
	be32(&z, s2 << 16 | a); chunk(b, "IDAT", (unsigned char *)z.b, z.n); chunk(b, "IEND", 0, 0);
	free(raw); free(z.b);
}
static void bmp(Buf *b, int w, int h, unsigned char rgb[3])
{
	int row = (w * 3 + 3) & ~3; unsigned char px[3] = { rgb[2], rgb[1], rgb[0] }, pad[3] = { 0 };
	put(b, "BM", 2); le32(b, 54 + row * h); le32(b, 0); le32(b, 54);
	le32(b, 40); le32(b, w); le32(b, h); le16(b, 1); le16(b, 24); le32(b, 0); le32(b, row * h); le32(b, 2835); le32(b, 2835); le32(b, 0); le32(b, 0);
	for (int y = 0; y < h; y++) { for (int x = 0; x < w; x++) put(b, px, 3); put(b, pad, row - w * 3); }
}
static void tif(Buf *b, int w, int h, unsigned char rgb[3])
{
	static const unsigned short tags[] = { 256, 257, 258, 259, 262, 273, 277, 278, 279, 282, 283, 284, 296 };
	uint32_t n = w * h * 3, ifd = 8, extra = ifd + 2 + 13 * 12 + 4, img = extra + 22;
	uint32_t val[] = { w, h, extra, 1, 2, img, 3, h, n, extra + 6, extra + 14, 1, 2 };
	unsigned short type[] = { 4, 4, 3, 3, 3, 4, 3, 4, 4, 5, 5, 3, 3 }, cnt[] = { 1, 1, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
	put(b, "II*\0", 4); le32(b, ifd); le16(b, 13);
	for (int i = 0; i < 13; i++) { le16(b, tags[i]); le16(b, type[i]); le32(b, cnt[i]); if (type[i] == 3 && cnt[i] == 1) { le16(b, val[i]); le16(b, 0); } else le32(b, val[i]); }
	le32(b, 0); le16(b, 8); le16(b, 8); le16(b, 8); le32(b, 72); le32(b, 1); le32(b, 72); le32(b, 1);
	for (uint32_t i = 0; i < n; i += 3) put(b, rgb, 3);
}
typedef struct { Buf *b; unsigned acc; int nb; unsigned char blk[255]; int bn; } Bits;
static void gif_flush(Bits *s) { if (s->bn) { unsigned char c = s->bn; put(s->b, &c, 1); put(s->b, s->blk, s->bn); s->bn = 0; } }
static void gif_code(Bits *s, unsigned c, int len)
{
	s->acc |= c << s->nb; s->nb += len;
	while (s->nb >= 8) { s->blk[s->bn++] = s->acc; s->acc >>= 8; s->nb -= 8; if (s->bn == 255) gif_flush(s); }
}
static void gif(Buf *b, int w, int h, unsigned char rgb[3])
{
	Bits s = { .b = b };
	unsigned char pal[12] = { rgb[0], rgb[1], rgb[2] };
	put(b, "GIF89a", 6); le16(b, w); le16(b, h); put(b, "\x81\x00\x00", 3); put(b, pal, 12);
	put(b, ",", 1); le16(b, 0); le16(b, 0); le16(b, w); le16(b, h); put(b, "\x00\x02", 2);
	/* a clear code before every two pixels keeps the codes at 3 bits */
	for (long i = 0, n = (long)w * h; i < n; i += 2) { gif_code(&s, 4, 3); gif_code(&s, 0, 3); if (i + 1 < n) gif_code(&s, 0, 3); }
	gif_code(&s, 5, 3); if (s.nb) gif_code(&s, 0, 8 - s.nb); gif_flush(&s);
	put(b, "\x00;", 2);
}
static void jbits(Bits *s, unsigned c, int len)
{
	while (len--) {
		s->acc = s->acc << 1 | (c >> len & 1);
		if (++s->nb == 8) { unsigned char x = s->acc; put(s->b, &x, 1); if (x == 0xFF) put(s->b, "", 1); s->acc = 0; s->nb = 0; }
	}
}
/* baseline JPEG of one colour: every 8x8 block has only its DC term, with tiny Huffman tables of our own */
static void jpg(Buf *b, int w, int h, unsigned char rgb[3])
{
	double r = rgb[0], g = rgb[1], bl = rgb[2], ycc[3] = { 0.299 * r + 0.587 * g + 0.114 * bl, -0.168736 * r - 0.331264 * g + 0.5 * bl + 128, 0.5 * r - 0.418688 * g - 0.081312 * bl + 128 };
	int dc[3], cat[3]; Bits s = { .b = b };
	put(b, "\xFF\xD8\xFF\xE0\x00\x10JFIF\x00\x01\x01\x00\x00\x01\x00\x01\x00\x00", 20);
	put(b, "\xFF\xDB\x00\x43\x00", 5); for (int i = 0; i < 64; i++) put(b, "\x01", 1);
	put(b, "\xFF\xC0\x00\x11\x08", 5); unsigned char sz[4] = { h >> 8, h, w >> 8, w }; put(b, sz, 4);
	put(b, "\x03\x01\x11\x00\x02\x11\x00\x03\x11\x00", 10);
	for (int c = 0; c < 3; c++) {
		long v = lround(ycc[c]); if (v > 255) v = 255; if (v < 0) v = 0;
		dc[c] = 8 * (v - 128); cat[c] = 0; for (int a = abs(dc[c]); a; a >>= 1) cat[c]++;
		/* DC table c: symbol 0 -> 00, symbol cat -> 01 */
		int ns = cat[c] ? 2 : 1; unsigned char t[23] = { 0xFF, 0xC4, 0, 19 + ns, c };
		t[6] = ns; t[22] = cat[c]; put(b, t, 21 + ns);
	}
	/* AC table 0: EOB -> 0 */
	put(b, "\xFF\xC4\x00\x14\x10\x01\x00\x00\x00\x00\x00\x00\x00\x00\x00\x00\x00\x00\x00\x00\x00\x00", 22);
	put(b, "\xFF\xDA\x00\x0C\x03\x01\x00\x02\x10\x03\x20\x00\x3F\x00", 14);
	long mcus = (long)((w + 7) / 8) * ((h + 7) / 8);
	for (long m = 0; m < mcus; m++) for (int c = 0; c < 3; c++) {
		if (m == 0 && cat[c]) { jbits(&s, 1, 2); jbits(&s, dc[c] >= 0 ? dc[c] : dc[c] + (1 << cat[c]) - 1, cat[c]); }
		else jbits(&s, 0, 2);
		jbits(&s, 0, 1);
	}
	if (s.nb) jbits(&s, 0xFF, 8 - s.nb);
	put(b, "\xFF\xD9", 2);
}
static void background_rgb(Player *p, unsigned char rgb[3])
{
	List *cl = set_find(&p->s, "Color", 0);
	const char *ci = kv_get(single(p, "Background"), "Color");
	Elem *c = ci && strcmp(ci, "null") ? list_at(cl, atoi(ci)) : 0;
	double v[3] = { 0, 0, 0 };
	if (c) sscanf(kv_get(c, "RGB") ? kv_get(c, "RGB") : "1,1,1", "%lf,%lf,%lf", v, v + 1, v + 2);
	for (int i = 0; i < 3; i++) rgb[i] = v[i] < 0 ? 0 : v[i] > 1 ? 255 : (unsigned char)(v[i] * 255);
}
static void dims(Player *p, int *w, int *h)
{
	double a = 640, b = 480; sscanf(prop(p, "Snapshot", "Dimensions"), "%lf,%lf", &a, &b);
	*w = a < 1 ? 1 : a; *h = b < 1 ? 1 : b;
}
static int render_to_path(Player *p, const char *path)
{
	int w, h; unsigned char rgb[3]; Buf b = { 0 }; const char *x = ext(path);
	dims(p, &w, &h); background_rgb(p, rgb);
	if (!strcasecmp(x, ".png")) png(&b, w, h, rgb);
	else if (!strcasecmp(x, ".jpg") || !strcasecmp(x, ".jpeg")) jpg(&b, w, h, rgb);
	else if (!strcasecmp(x, ".gif")) gif(&b, w, h, rgb);
	else if (!strcasecmp(x, ".tif") || !strcasecmp(x, ".tiff")) tif(&b, w, h, rgb);
	else bmp(&b, w, h, rgb);
	int ok = write_file(path, b.b, b.n); free(b.b);
	return ok;
}
static char *render_to_string(Player *p)
{
	int w, h; unsigned char rgb[3]; char px[7]; Buf b = { 0 };
	dims(p, &w, &h); background_rgb(p, rgb);
	char *hd = fmt("%d/%d/", w, h); puts_(&b, hd); free(hd);
	sprintf(px, "%02X%02X%02X", rgb[0], rgb[1], rgb[2]);
	for (long i = 0; i < (long)w * h; i++) put(&b, px, 6);
	return b.b;
}

/* ---- tools ---- */
static const char *TOOLS[] = { "None", "CameraMove", "CameraNaturalMove", "CameraPan", "CameraSmartPerspective", "CameraFrontalMove", "CameraWalk",
	"CameraFreeWalk", "CameraFly", "CameraPlaneMove", "CameraHorizontalMove", "CameraVerticalMove", "CameraOrbit", "CameraOrbitCenter",
	"CameraLeftRight", "CameraUpDown", "CameraLookAt", "CameraRoll", "CameraZoom", "CameraMagnify", "CameraClip", 0 };
static int change_flags(const char *t)
{
	if (!strcmp(t, "CameraZoom")) return 1;
	if (!strcmp(t, "CameraClip")) return 2;
	if (!strcmp(t, "CameraMagnify")) return 16;
	if (strcmp(t, "None") && in(TOOLS, t)) return 4 | 8;
	if (!strncmp(t, "Instance", 8)) return strstr(t, "Rotate") || strstr(t, "AimAt") ? 32 : strstr(t, "Sizing") ? 128 : 64;
	return 0;
}
/* what a drag of the current tool changes, done between the ToolAction signals */
static void tool_act(Player *p)
{
	int f = change_flags(prop(p, "Tool", "Current"));
	const char *cls = f & 31 ? "Camera" : "Instance";
	List *l = f & 31 ? set_find(&p->s, "Camera", 1) : get_list(p, "Instance", 0);
	Elem *e = f & 31 ? single(p, "Camera") : l ? list_at(l, l->cur) : 0;
	if (!e) return;
	const char *key = f & 1 ? "FieldOfView" : f & 2 ? "FrontClipDistance" : f & 16 ? "Scale" : f & 32 ? "Orientation" : f & 128 ? "Size" : "Position";
	double v[3] = { 0 }; int n = sscanf(kv_get(e, key) ? kv_get(e, key) : def_value(cls, key), "%lf,%lf,%lf", v, v + 1, v + 2);
	char *s = n == 3 ? fmt("%.17g,%.17g,%.17g", v[0] + 10, v[1], v[2]) : fmt("%.17g", f & 128 || f & 16 ? v[0] * 1.1 : v[0] + 1);
	kv_set(e, key, s); free(s); touch(p, cls, l, e);
}

/* ---- signals, from a thread of the player's own ---- */
/* Mono waits at exit for every thread that has called into it: the signal thread ends once the
   runtime shuts down, as the real player's threads end with the process. */
static int runtime_exiting(void)
{
	static int (*exiting)(void); static int looked;
	if (!looked) { looked = 1; exiting = (int (*)(void))dlsym(RTLD_DEFAULT, "mono_runtime_is_shutting_down"); }
	return exiting && exiting();
}

static void *signals(void *arg)
{
	Player *p = arg;
	struct timespec ts; double start = now() + 0.05;
	pthread_mutex_lock(&G);
	while (!p->stop && !runtime_exiting()) {
		double t = now(), wake = t + 1;
		char *s = 0;
		if (!p->ready && t >= start) { p->ready = 1; s = dup("Ready"); p->next_refresh = t; }
		else if (p->qn && p->ready) { s = p->q[p->qh]; p->qh = (p->qh + 1) % 256; p->qn--; }
		else if (p->playing && t >= p->anim_end) {
			p->playing = 0; kv_set(single(p, "Animation"), "CurrentFrame", prop(p, "Animation", "LastFrame"));
			touch(p, "Animation", 0, single(p, "Animation")); s = dup("AnimationFinished");
		} else if (p->ready && atoi(prop(p, "Player", "RefreshDisplay")) && atof(prop(p, "Player", "RefreshPeriod")) > 0) {
			if (t >= p->next_refresh) { p->next_refresh = t + atof(prop(p, "Player", "RefreshPeriod")) / 1000; p->frames++; s = dup("Refresh"); }
			else wake = p->next_refresh;
		}
		if (s && !strcmp(s, "!act")) { tool_act(p); free(s); continue; }
		if (s) {
			pthread_mutex_unlock(&G);
			if (p->tell) p->tell(p->hwnd, s);
			free(s);
			pthread_mutex_lock(&G);
			continue;
		}
		if (!p->ready && start < wake) wake = start;
		if (p->playing && p->anim_end < wake) wake = p->anim_end;
		/* the condition variable runs on CLOCK_REALTIME: convert the monotonic wake time */
		clock_gettime(CLOCK_REALTIME, &ts);
		double d = wake - now(); if (d < 0.001) d = 0.001;
		long long ns = ts.tv_nsec + (long long)(d * 1e9);
		ts.tv_sec += ns / 1000000000; ts.tv_nsec = ns % 1000000000;
		pthread_cond_timedwait(&p->cv, &G, &ts);
	}
	while (p->qn) { free(p->q[p->qh]); p->qh = (p->qh + 1) % 256; p->qn--; }
	set_free(&p->s);
	pthread_mutex_unlock(&G);
	return 0;
}

/* ---- commands ---- */
static int inquiry(Player *p) { return atoi(prop(p, "Player", "InquiryOnly")) != 0; }
static char *stats(Player *p, const char *type)
{
	List *o = set_find(&p->s, "Object", 0), *l = set_find(&p->s, "LightSource", 0); int n = o ? o->n : 0, d = 0, pt = 0;
	for (int i = 0; l && i < l->n; i++) if (atoi(kv_get(l->e[i], "Directional") ? kv_get(l->e[i], "Directional") : "0")) d++; else pt++;
	if (!strcmp(type, "DirectionalLightCount")) return fmt("%d", d);
	if (!strcmp(type, "PointLightCount")) return fmt("%d", pt);
	return fmt("%d", !strcmp(type, "VertexCount") ? n * 8 : !strcmp(type, "QuadCount") ? n * 6 : n * 12);
}
static char *deep_delete(Player *p, int idx)
{
	List *l = set_find(&p->s, "Object", 0);
	if (!list_at(l, idx) || refcount(&p->s, "Object", idx)) return dup("0");
	int *uids = 0, nu = 0, changed = 1;
	/* gathers every object this one instances, then removes those left unused */
	uids = malloc(sizeof(int) * (l->n + 1)); uids[nu++] = l->e[idx]->uid;
	for (int k = 0; k < nu; k++) for (int i = 0; i < l->n; i++) if (l->e[i]->uid == uids[k]) {
		List *il = set_find(&l->e[i]->sub, "Instance", 0);
		for (int j = 0; il && j < il->n; j++) {
			const char *o = kv_get(il->e[j], "Object"); Elem *t = o ? list_at(l, atoi(o)) : 0; int seen = 0;
			for (int m = 0; t && m < nu; m++) seen |= uids[m] == t->uid;
			if (t && !seen) uids[nu++] = t->uid;
		}
	}
	while (changed) {
		changed = 0;
		for (int i = l->n - 1; i >= 0; i--) for (int k = 0; k < nu; k++)
			if (l->e[i]->uid == uids[k] && !refcount(&p->s, "Object", i)) { remove_at(&p->s, l, i, -1); changed = 1; break; }
	}
	free(uids); touch(p, "Object", l, 0);
	return dup("1");
}
static int would_cycle(Player *p, int cur, int obj, int depth)
{
	List *l = set_find(&p->s, "Object", 0); Elem *o = list_at(l, obj);
	if (obj == cur || depth > 64) return 1;
	List *il = o ? set_find(&o->sub, "Instance", 0) : 0;
	for (int j = 0; il && j < il->n; j++) { const char *v = kv_get(il->e[j], "Object"); if (v && strcmp(v, "null") && would_cycle(p, cur, atoi(v), depth + 1)) return 1; }
	return 0;
}
static char *new_elem(Player *p, const char *cls, List *l, const char *args)
{
	Elem *e = calloc(1, sizeof(Elem));
	if (!strcmp(cls, "Instance")) {
		List *ol = set_find(&p->s, "Object", 0); int o = ref_arg(p, "Object", args);
		if (!l || o < 0 || would_cycle(p, ol->cur, o, 0)) { free(e); return dup("-1"); }
		char b[16]; sprintf(b, "%d", o); kv_set(e, "Object", b);
		kv_set(e, "Name", kv_get(ol->e[o], "Name") ? kv_get(ol->e[o], "Name") : "Instance");
	}
	if (!l) { free(e); return dup("-1"); }
	if (!kv_get(e, "Name")) { char *n = fmt("%s %d", cls, l->n + 1); kv_set(e, "Name", n); free(n); }
	if (!strcmp(cls, "Object")) e->uid = ++p->uids;
	int k = list_add(l, e); touch(p, cls, l, e);
	return fmt("%d", k);
}
static char *list_op(Player *p, const char *cls, List *l, int idx, const char *op, const char *a, int *done)
{
	Elem *e = list_at(l, idx);
	*done = 1;
	if (!strcmp(op, "GetCount")) return fmt("%d", l ? l->n : 0);
	if (!strcmp(op, "GetCurrent")) return l && l->cur >= 0 && l->cur < l->n ? fmt("%d", l->cur) : dup("null");
	if (!strcmp(op, "SetCurrent")) { if (l) l->cur = ref_arg(p, cls, a); return dup("1"); }
	if (!strcmp(op, "GetListVersion")) return fmt("%d", l ? l->ver : 0);
	if (!strcmp(op, "New")) return new_elem(p, cls, l, a);
	if (!strcmp(op, "Copy")) {
		if (!e) return dup("-1");
		Elem *c = elem_dup(e); const char *n = kv_get(e, "Name"); char *nn = fmt("%s copy", n ? n : cls);
		kv_set(c, "Name", nn); free(nn); if (!strcmp(cls, "Object")) c->uid = ++p->uids;
		int k = list_add(l, c); touch(p, cls, l, c);
		return fmt("%d", k);
	}
	if (!strcmp(op, "Delete")) {
		if (!e || refcount(&p->s, cls, idx)) return dup("0");
		if (!inquiry(p)) { remove_at(&p->s, l, idx, -1); touch(p, cls, l, 0); }
		return dup("1");
	}
	if (!strcmp(op, "DeleteAllUnused") || !strcmp(op, "Simplify")) {
		int any = 0, simp = op[0] == 'S';
		for (int i = l ? l->n - 1 : -1; i >= 0; i--) {
			int to = -1;
			if (simp) { for (int j = 0; j < i && to < 0; j++) { Elem *a2 = elem_dup(l->e[j]), *b2 = elem_dup(l->e[i]); kv_set(a2, "Name", ""); kv_set(b2, "Name", ""); if (elem_same(a2, b2)) to = j; elem_free(a2); elem_free(b2); } if (to < 0) continue; }
			else if (!strcmp(cls, "Object") || refcount(&p->s, cls, i)) continue;
			any = 1;
			if (inquiry(p)) break;
			remove_at(&p->s, l, i, to);
		}
		if (any && !inquiry(p)) touch(p, cls, l, 0);
		return dup(any ? "1" : "0");
	}
	*done = 0;
	return 0;
}
static char *model_op(Player *p, const char *op, const char *a, int *done)
{
	Elem *m = single(p, "Model");
	*done = 1;
	if (!strcmp(op, "GetVersion")) return fmt("%d", p->ver);
	if (!strcmp(op, "GetTreeViewVersion")) return fmt("%d", p->tree);
	if (!strcmp(op, "GetModified")) return dup(p->modified ? "1" : "0");
	if (!strcmp(op, "SetModified")) { p->modified = atoi(a) != 0; return dup("1"); }
	if (!strcmp(op, "GetPicturesMemory")) return dup("0");
	if (!strcmp(op, "New")) { clear_scene(p); p->ver = p->tree = ++p->seq; p->modified = 0; kv_set(single(p, "Player"), "RefreshDisplay", "1"); return dup("1"); }
	if (!strcmp(op, "Open") || !strcmp(op, "Add")) { char *path = path_arg(a); const char *r = open_model(p, path, 0, op[0] == 'A' ? ADD : OPEN); free(path); return dup(r); }
	if (!strcmp(op, "OpenFromString")) return dup(open_model(p, 0, a, FROMSTRING));
	if (!strcmp(op, "Save")) {
		char *path = path_arg(a), *t = scene_text(&p->s); int ok = save_text(path, t);
		if (ok) p->modified = 0;
		free(path); free(t); return dup(ok ? "1" : "0");
	}
	if (!strcmp(op, "SaveToString")) { char *t = scene_text(&p->s), *r = b64enc((unsigned char *)t, strlen(t)); free(t); return r; }
	if (!strcmp(op, "SetOwnerPassword")) {
		char *pw = unquote(a), *h = hash(pw); const char *old = kv_get(m, "OwnerPasswordHash");
		if (!(old && *pw && !strcmp(pw, old))) kv_set(m, "OwnerPasswordHash", h);
		free(pw); free(h); touch(p, "Model", 0, m); return dup("1");
	}
	if (!strcmp(op, "GetMetadata")) { char *k = fmt("Metadata.%s", a); const char *v = kv_get(m, k); free(k); return dup(v); }
	if (!strcmp(op, "SetMetadata")) {
		const char *c = strchr(a, ','); if (!c) return dup("0");
		char *k = fmt("Metadata.%.*s", (int)(c - a), a), *v = unquote(c + 1); const char *old = kv_get(m, k);
		if (strcmp(old ? old : "", v)) { kv_set(m, k, v); touch(p, "Model", 0, m); }
		free(k); free(v); return dup("1");
	}
	*done = 0;
	return 0;
}
/* what Center, Rotate X|Y|Z (a quarter turn) and Scale f do to an object's bounding box */
static void transform(Elem *e, const char *op, const char *a)
{
	double c[3] = { 0 }, d[3] = { 100, 100, 100 }, t; char *s;
	sscanf(kv_get(e, "Center") ? kv_get(e, "Center") : "0,0,0", "%lf,%lf,%lf", c, c + 1, c + 2);
	sscanf(kv_get(e, "Dimensions") ? kv_get(e, "Dimensions") : "100,100,100", "%lf,%lf,%lf", d, d + 1, d + 2);
	if (op[0] == 'C') c[0] = c[1] = c[2] = 0;
	else if (op[0] == 'S') for (int i = 0; i < 3; i++) c[i] *= atof(a), d[i] *= atof(a);
	else {
		int i = *a == 'X' ? 1 : *a == 'Y' ? 2 : 0, j = (i + 1) % 3;
		t = d[i]; d[i] = d[j]; d[j] = t; t = c[i]; c[i] = -c[j]; c[j] = t;
	}
	s = fmt("%.17g,%.17g,%.17g", c[0], c[1], c[2]); kv_set(e, "Center", s); free(s);
	s = fmt("%.17g,%.17g,%.17g", d[0], d[1], d[2]); kv_set(e, "Dimensions", s); free(s);
}
static char *special(Player *p, const char *cls, List *l, int idx, Elem *e, const char *op, const char *a, int *done)
{
	*done = 1;
	if (!strcmp(op, "GetVersion")) return fmt("%d", e ? e->ver : 0);
	if (!strcmp(cls, "Object")) {
		if (!strcmp(op, "GetUID")) return fmt("%d", e ? e->uid : 0);
		if (!strcmp(op, "GetStats")) return stats(p, a);
		if (!strcmp(op, "DeepDelete")) { char *end; long i = strtol(a, &end, 10); return deep_delete(p, *a && end != a ? (int)i : idx); }
		if (!strcmp(op, "Save")) { char *path = path_arg(a); int ok = e && save_object(p, idx, path); free(path); return dup(ok ? "1" : "0"); }
		if (!strcmp(op, "Drop")) {
			List *ol = set_find(&p->s, "Object", 0); List *il = get_list(p, "Instance", 1);
			if (!e || !il || would_cycle(p, ol->cur, idx, 0)) return dup("0");
			if (!inquiry(p)) { char b[16]; sprintf(b, "%d", idx); free(new_elem(p, "Instance", il, b)); }
			return dup("1");
		}
		if (!strcmp(op, "Center") || !strcmp(op, "Rotate") || !strcmp(op, "Scale")) { if (e) { transform(e, op, a); touch(p, cls, l, e); } return dup(e ? "1" : "0"); }
	}
	if (!strcmp(op, "Drop")) {
		if (!e) return dup("0");
		if (!strcmp(cls, "Material")) {
			List *il = get_list(p, "Instance", 0); Elem *i = list_at(il, il ? il->cur : -1);
			if (!i) return dup("0");
			if (!inquiry(p)) { char b[16]; sprintf(b, "%d", idx); kv_set(i, "Material", b); touch(p, "Instance", il, i); }
		}
		return dup(strcmp(cls, "Script") ? "1" : "0");
	}
	if (!strcmp(cls, "Instance") && (!strcmp(op, "GetAbsolutePosition") || !strcmp(op, "GetAbsoluteOrientation")))
	{ const char *v = kv_get(e, op + 11); return dup(v ? v : "0,0,0"); }
	if (!strcmp(cls, "Picture") && !strcmp(op, "GetIsVideo")) {
		static const char *VIDEO[] = { ".avi", ".mpg", ".mpeg", ".wmv", ".mp4", ".mov", 0 };
		const char *f = kv_get(e, "FileName"), *x = ext(f ? f : "");
		for (int i = 0; VIDEO[i]; i++) if (!strcasecmp(x, VIDEO[i])) return dup("1");
		return dup("0");
	}
	if (!strcmp(op, "Run") || !strcmp(op, "StopVideo") || !strcmp(op, "LookAt")) return dup(e ? "1" : "0");
	if (!strcmp(cls, "Camera") && (!strcmp(op, "FitViewToScene") || !strcmp(op, "DefaultView"))) {
		if (op[0] == 'D') { kv_set(e, "Position", "0,0,1000"); kv_set(e, "Orientation", "0,0,0"); }
		touch(p, cls, l, e); return dup("1");
	}
	if (!strcmp(cls, "Snapshot")) {
		if (!strcmp(op, "RenderToPath")) { char *path = path_arg(a); int ok = render_to_path(p, path); free(path); return dup(ok ? "1" : "0"); }
		if (!strcmp(op, "RenderToString")) return render_to_string(p);
		if (!strcmp(op, "RenderToClipboard")) return dup("1");
		if (!strcmp(op, "RenderToFile")) return dup("0");
	}
	if (!strcmp(cls, "Player")) {
		if (!strcmp(op, "GetPerformance")) return dup("20");
		if (!strcmp(op, "Update")) return dup("1");
	}
	if (!strcmp(cls, "Renderer") && !strcmp(op, "GetFrameCount")) return fmt("%d", p->frames);
	if (!strcmp(cls, "Tool")) {
		if (!strcmp(op, "GetChangeFlags")) return fmt("%d", change_flags(prop(p, "Tool", "Current")));
		if ((!strcmp(op, "SetCurrent") || !strcmp(op, "Current")) && (!*a || !strcmp(a, "null"))) { kv_set(e, "Current", "None"); return dup("1"); }
		if (!strcmp(op, "DoAction")) { queue(p, "ToolActionStarting"); queue(p, "!act"); queue(p, "ToolActionFinished"); return dup("1"); }
		if (!strcmp(op, "DoClick")) { queue(p, "ToolClickStarting"); queue(p, "ToolClickFinished"); return dup("1"); }
	}
	if (!strcmp(cls, "Animation")) {
		Elem *an = single(p, "Animation");
		double first = atof(prop(p, cls, "FirstFrame")), last = atof(prop(p, cls, "LastFrame")), rate = atof(prop(p, cls, "FrameRate"));
		const char *key = 0;
		static const char *acts[] = { "Play", "Stop", "FirstKey", "LastKey", "NextKey", "PreviousKey", "DeleteKey", 0 };
		if (inquiry(p) && in(acts, op)) return dup("1");
		if (!strcmp(op, "Play")) { double d = rate > 0 ? (last - first) / rate : 0; p->playing = 1; p->anim_end = now() + (d < 0 ? 0 : d > 60 ? 60 : d); pthread_cond_signal(&p->cv); return dup("1"); }
		if (!strcmp(op, "Stop")) { p->playing = 0; return dup("1"); }
		if (!strcmp(op, "GetPlaying")) return dup(p->playing ? "1" : "0");
		if (!strcmp(op, "FirstKey") || !strcmp(op, "PreviousKey")) key = "FirstFrame";
		if (!strcmp(op, "LastKey") || !strcmp(op, "NextKey")) key = "LastFrame";
		if (key) { kv_set(an, "CurrentFrame", prop(p, cls, key)); touch(p, cls, 0, an); return dup("1"); }
		if (!strcmp(op, "DeleteKey")) { touch(p, cls, 0, an); return dup("1"); }
	}
	*done = 0;
	return 0;
}
static char *run(Player *p, const char *cmd)
{
	char cls[64] = "", op[64] = ""; int idx = -1, has_idx = 0, done;
	const char *s = cmd; size_t n = strcspn(s, " [");
	if (n >= sizeof cls) return dup("");
	memcpy(cls, s, n); cls[n] = 0; s += n;
	if (*s == '[') { idx = atoi(s + 1); has_idx = 1; s = strchr(s, ']'); if (!s) return dup(""); s++; }
	while (*s == ' ') s++;
	n = strcspn(s, " "); if (n >= sizeof op) return dup("");
	memcpy(op, s, n); op[n] = 0; s += n; if (*s == ' ') s++;
	char *a = dup(s), *r;
	for (char *e = a + strlen(a); e > a && (e[-1] == '\r' || e[-1] == '\n'); ) *--e = 0;
	if (!strcmp(cls, "Model") && (r = model_op(p, op, a, &done), done)) { free(a); return r; }
	List *l = is_list(cls) ? get_list(p, cls, 1) : set_find(&p->s, cls, 1);
	if (!is_list(cls)) { single(p, cls); idx = 0; }
	else if (!has_idx) idx = l ? l->cur : -1;
	if (is_list(cls) && (r = list_op(p, cls, l, has_idx ? idx : -1, op, a, &done), done)) { free(a); return r; }
	if (is_list(cls) && has_idx && !strcmp(op, "Delete")) { free(a); return dup("0"); }
	Elem *e = list_at(l, idx);
	if ((r = special(p, cls, l, idx, e, op, a, &done), done)) { free(a); return r; }
	/* generic property: "X v" / "SetX v" store, "X" / "GetX" read back */
	const char *key = op; int set = *a != 0;
	if (!strncmp(op, "Set", 3) && op[3]) key = op + 3, set = 1;
	else if (!strncmp(op, "Get", 3) && op[3]) key = op + 3, set = 0;
	if (!set) { const char *v = kv_get(e, key); r = dup(v ? v : def_value(cls, key)); free(a); return r; }
	if (!e) { free(a); return dup("0"); }
	const char *t = ref_target(cls, key); char *v;
	if (t) { int k = ref_arg(p, t, a); v = k < 0 ? dup("null") : fmt("%d", k); }
	else v = !strcmp(a, "True") ? dup("1") : !strcmp(a, "False") ? dup("0") : unquote(a);
	/* a set that stores the value already there changes nothing */
	const char *old = kv_get(e, key);
	if (!strcmp(old ? old : def_value(cls, key), v)) { free(v); free(a); return dup("1"); }
	if (!strcmp(cls, "Picture") && !strcmp(key, "FileName")) {
		const char *nm = kv_get(e, "Name"), *b = strrchr(v, '/'), *b2 = strrchr(v, '\\');
		if (b2 > b) b = b2;
		b = b ? b + 1 : v;
		if (*b && (!nm || !strncmp(nm, "Picture ", 8))) { char *x = strndup(b, strlen(b) - strlen(ext(b))); kv_set(e, "Name", x); free(x); }
	}
	kv_set(e, key, v); free(v); free(a);
	touch(p, cls, l, e);
	return dup("1");
}

/* ---- exported functions ---- */
static void init(void)
{
	pthread_mutexattr_t at; pthread_mutexattr_init(&at); pthread_mutexattr_settype(&at, PTHREAD_MUTEX_RECURSIVE);
	pthread_mutex_init(&G, &at);
}
void *CreatePriberixPlayer(void *hwnd, void *tell, void *pw, const char *path)
{
	(void)path;
	pthread_once(&once, init);
	Player *p = calloc(1, sizeof(Player));
	p->hwnd = hwnd; p->tell = (tell_fn)tell; p->pw = (pw_fn)pw;
	pthread_cond_init(&p->cv, 0);
	pthread_mutex_lock(&G);
	p->next = players; players = p;
	pthread_create(&p->th, 0, signals, p); pthread_detach(p->th);
	pthread_mutex_unlock(&G);
	return p;
}
static Player *live(void *h) { for (Player *q = players; q; q = q->next) if (q == h && !q->dead) return q; return 0; }
void DestroyPriberixPlayer(void *h)
{
	pthread_once(&once, init);
	pthread_mutex_lock(&G);
	Player *p = live(h);
	/* the signal thread frees the scene as it stops; the record stays so a late call finds it dead */
	if (p) { p->dead = 1; p->stop = 1; pthread_cond_signal(&p->cv); }
	pthread_mutex_unlock(&G);
}
/* the reply as a BSTR: 4-byte byte length, UTF-16LE text, two zero bytes; the pointer is past the length */
static void *bstr(const char *s)
{
	size_t n = strlen(s); uint16_t *w = malloc(4 + 4 * n + 4), *o = (uint16_t *)((char *)w + 4);
	size_t k = 0;
	for (const unsigned char *c = (const unsigned char *)s; *c;) {
		uint32_t u = *c++;
		if (u >= 0xF0 && c[0] && c[1] && c[2]) { u = (u & 7) << 18 | (c[0] & 63) << 12 | (c[1] & 63) << 6 | (c[2] & 63); c += 3; }
		else if (u >= 0xE0 && c[0] && c[1]) { u = (u & 15) << 12 | (c[0] & 63) << 6 | (c[1] & 63); c += 2; }
		else if (u >= 0xC0 && c[0]) { u = (u & 31) << 6 | (c[0] & 63); c += 1; }
		if (u > 0xFFFF) { u -= 0x10000; o[k++] = 0xD800 | u >> 10; o[k++] = 0xDC00 | (u & 0x3FF); }
		else o[k++] = u;
	}
	o[k] = 0; *(uint32_t *)w = k * 2;
	return o;
}
void *PriberixPlayerDo(void *h, const char *args)
{
	pthread_once(&once, init);
	pthread_mutex_lock(&G);
	Player *p = live(h);
	char *r = p && args ? run(p, args) : dup("");
	pthread_mutex_unlock(&G);
	void *b = bstr(r ? r : ""); free(r);
	return b;
}
