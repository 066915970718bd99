/*
 * Stand-in for the Windows API functions (kernel32, user32, gdi32, netapi32) that
 * Mivotor.Common.Controls declares, written from this library's calls. Mono maps the
 * four libraries onto this one through Mivotor.Common.Controls.dll.config.
 *
 * Strings of the Unicode calls come as UTF-16, as Mono marshals them.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>

typedef int BOOL;
typedef uint16_t WCHAR;

/* ------------------------------------------------------------------ low memory */

/*
 * Blocks below 2 GiB, because the library passes their addresses as int. Each block is
 * its own mapping; its size and lock count sit just before the address handed out.
 */
typedef struct
{
	size_t size;
	int locks;
	int pad;
} BlockHeader;

static void *low_alloc(size_t size)
{
	BlockHeader *h = mmap(NULL, sizeof(BlockHeader) + size, PROT_READ | PROT_WRITE,
		MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
	if (h == MAP_FAILED)
	{
		return NULL;
	}
	h->size = size;
	h->locks = 0;
	return h + 1;
}

static BlockHeader *header_of(void *p)
{
	return (BlockHeader *)p - 1;
}

static void low_free(void *p)
{
	BlockHeader *h = header_of(p);
	munmap(h, sizeof(BlockHeader) + h->size);
}

/* ------------------------------------------------------------------ kernel32 */

/* The handle is the address of the memory (mapped zeroed, so GMEM_ZEROINIT holds too). */
void *GlobalAlloc(int flags, int bytes)
{
	(void)flags;
	return bytes < 0 ? NULL : low_alloc((size_t)bytes);
}

void *GlobalLock(void *hMem)
{
	if (hMem == NULL)
	{
		return NULL;
	}
	header_of(hMem)->locks++;
	return hMem;
}

/* Nonzero while the block is still locked, zero once its lock count reaches 0. */
BOOL GlobalUnlock(void *hMem)
{
	BlockHeader *h;
	if (hMem == NULL)
	{
		return 0;
	}
	h = header_of(hMem);
	if (h->locks > 0)
	{
		h->locks--;
	}
	return h->locks != 0;
}

size_t GlobalSize(void *hMem)
{
	return hMem == NULL ? 0 : header_of(hMem)->size;
}

/* NULL on success. */
void *GlobalFree(void *hMem)
{
	if (hMem != NULL)
	{
		low_free(hMem);
	}
	return NULL;
}

#define MOVEFILE_REPLACE_EXISTING 0x1
#define MOVEFILE_DELAY_UNTIL_REBOOT 0x4

static char *utf8_of(const WCHAR *s)
{
	size_t n = 0, i, o = 0;
	char *r;
	if (s == NULL)
	{
		return NULL;
	}
	while (s[n])
	{
		n++;
	}
	r = malloc(n * 3 + 1);
	for (i = 0; i < n; i++)
	{
		uint32_t c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
		{
			c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
		}
		if (c < 0x80)
		{
			r[o++] = (char)c;
		}
		else if (c < 0x800)
		{
			r[o++] = (char)(0xC0 | c >> 6);
			r[o++] = (char)(0x80 | (c & 0x3F));
		}
		else if (c < 0x10000)
		{
			r[o++] = (char)(0xE0 | c >> 12);
			r[o++] = (char)(0x80 | (c >> 6 & 0x3F));
			r[o++] = (char)(0x80 | (c & 0x3F));
		}
		else
		{
			r[o++] = (char)(0xF0 | c >> 18);
			r[o++] = (char)(0x80 | (c >> 12 & 0x3F));
			r[o++] = (char)(0x80 | (c >> 6 & 0x3F));
			r[o++] = (char)(0x80 | (c & 0x3F));
		}
	}
	r[o] = 0;
	return r;
}

/* Moves (or with no new name deletes) a file now. */
static BOOL move_now(const char *from, const char *to, int flags)
{
	if (to == NULL)
	{
		return unlink(from) == 0;
	}
	if (!(flags & MOVEFILE_REPLACE_EXISTING) && access(to, F_OK) == 0)
	{
		return 0;
	}
	return rename(from, to) == 0;
}

typedef struct Pending
{
	char *from;
	char *to;
	int flags;
	struct Pending *next;
} Pending;

static Pending *pending_head = NULL;

static void run_pending(void)
{
	Pending *p;
	for (p = pending_head; p != NULL; p = p->next)
	{
		move_now(p->from, p->to, p->flags | MOVEFILE_REPLACE_EXISTING);
	}
}

/*
 * With MOVEFILE_DELAY_UNTIL_REBOOT the operation is queued. This host has no queue of
 * operations run at restart, so the queue runs when the process ends, the soonest point at
 * which this process no longer holds the file.
 */
BOOL MoveFileEx(const WCHAR *existing, const WCHAR *newName, int flags)
{
	char *from = utf8_of(existing);
	char *to = utf8_of(newName);
	BOOL ok;
	if (from == NULL)
	{
		free(to);
		return 0;
	}
	if (flags & MOVEFILE_DELAY_UNTIL_REBOOT)
	{
		Pending *p = malloc(sizeof(Pending));
		if (pending_head == NULL)
		{
			atexit(run_pending);
		}
		p->from = from;
		p->to = to;
		p->flags = flags;
		p->next = pending_head;
		pending_head = p;
		return 1;
	}
	ok = move_now(from, to, flags);
	free(from);
	free(to);
	return ok;
}

/* ------------------------------------------------------------------ user32 */

/*
 * The windows here are Mono's own, drawn by its toolkit; they have no native style bits,
 * scroll bars or update lock that these calls could reach. Each such call answers as a window
 * without that state would, except the style's vertical scroll bar, read from Mono's control.
 * A message is handed to the window's procedure through Mono's own dispatcher
 * (XplatUI.SendMessage); both are found with the runtime's embedding functions.
 */

typedef void *(*MonoFunc)();

static void *mono_func(const char *name)
{
	return dlsym(RTLD_DEFAULT, name);
}

/* The window procedure's answer; 0 when the window is unknown or its procedure throws. */
intptr_t SendMessage(void *hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
	static void *method = NULL;
	void *args[4], *exc = NULL, *result;
	if (method == NULL)
	{
		MonoFunc loaded = (MonoFunc)mono_func("mono_image_loaded"), fromName = (MonoFunc)mono_func("mono_class_from_name");
		MonoFunc byName = (MonoFunc)mono_func("mono_class_get_method_from_name");
		void *image = loaded && fromName && byName ? loaded("System.Windows.Forms") : NULL;
		void *klass = image ? fromName(image, "System.Windows.Forms", "XplatUI") : NULL;
		method = klass ? byName(klass, "SendMessage", 4) : NULL;
		if (method == NULL)
		{
			return 0;
		}
	}
	args[0] = &hWnd;
	args[1] = &msg;
	args[2] = &wParam;
	args[3] = &lParam;
	result = ((MonoFunc)mono_func("mono_runtime_invoke"))(method, NULL, args, &exc);
	return result != NULL && exc == NULL ? *(intptr_t *)((MonoFunc)mono_func("mono_object_unbox"))(result) : 0;
}

/* A window without a scroll bar is at position 0. */
int GetScrollPos(void *hWnd, int bar)
{
	(void)hWnd;
	(void)bar;
	return 0;
}

/* A window without a scroll bar keeps no position: the previous one is 0. */
int SetScrollPos(void *hWnd, int bar, int pos, BOOL redraw)
{
	(void)hWnd;
	(void)bar;
	(void)pos;
	(void)redraw;
	return 0;
}

/*
 * The style (GWL_STYLE, -16) has the vertical scroll bar bit (WS_VSCROLL) while the window's
 * control shows a vertical scroll bar among its children, as Mono draws scroll bars; every other
 * bit and index is 0.
 */
int GetWindowLong(void *hWnd, int index)
{
	static void *fromHandle = NULL, *getControls, *getAll, *scrollBarClass, *visibleField;
	void *args[1] = { &hWnd }, *exc = NULL, *value = NULL;
	MonoFunc invoke = (MonoFunc)mono_func("mono_runtime_invoke");
	uintptr_t i, count;
	uint8_t visible;
	if (fromHandle == NULL)
	{
		MonoFunc loaded = (MonoFunc)mono_func("mono_image_loaded"), fromName = (MonoFunc)mono_func("mono_class_from_name");
		MonoFunc byName = (MonoFunc)mono_func("mono_class_get_method_from_name");
		void *image = loaded && fromName && byName ? loaded("System.Windows.Forms") : NULL;
		void *control = image ? fromName(image, "System.Windows.Forms", "Control") : NULL;
		void *collection = image ? fromName(image, "System.Windows.Forms", "Control/ControlCollection") : NULL;
		if (control == NULL || collection == NULL)
		{
			return 0;
		}
		getControls = byName(control, "get_Controls", 0);
		getAll = byName(collection, "GetAllControls", 0);
		scrollBarClass = fromName(image, "System.Windows.Forms", "VScrollBar");
		visibleField = ((MonoFunc)mono_func("mono_class_get_field_from_name"))(control, "is_visible");
		fromHandle = byName(control, "FromHandle", 1);
	}
	if (index != -16 || fromHandle == NULL || (value = invoke(fromHandle, NULL, args, &exc)) == NULL || exc != NULL ||
		(value = invoke(getControls, value, NULL, &exc)) == NULL || exc != NULL ||
		(value = invoke(getAll, value, NULL, &exc)) == NULL || exc != NULL)
	{
		return 0;
	}
	count = (uintptr_t)((MonoFunc)mono_func("mono_array_length"))(value);
	for (i = 0; i < count; i++)
	{
		void *child = *(void **)((MonoFunc)mono_func("mono_array_addr_with_size"))(value, (int)sizeof(void *), i);
		visible = 0;
		if (child != NULL && ((MonoFunc)mono_func("mono_object_isinst"))(child, scrollBarClass) != NULL)
		{
			((MonoFunc)mono_func("mono_field_get_value"))(child, visibleField, &visible);
		}
		if (visible)
		{
			return 0x00200000;
		}
	}
	return 0;
}

/*
 * One window at a time may be locked: locking another while one is locked fails, and a zero
 * handle releases the lock. Drawing goes on, since Mono's toolkit draws the windows.
 */
static void *locked_window = NULL;

BOOL LockWindowUpdate(void *hWnd)
{
	if (hWnd == NULL)
	{
		locked_window = NULL;
		return 1;
	}
	if (locked_window != NULL)
	{
		return 0;
	}
	locked_window = hWnd;
	return 1;
}

/* ------------------------------------------------------------------ gdi32 */

/*
 * Here an enhanced metafile handle is the image of the graphics library Mono draws with
 * (Metafile.GetHenhmetafile hands it out), and a device context is a token.
 * GetWinMetaFileBits draws the metafile into a bitmap and writes a Windows metafile that
 * stretches that bitmap over the metafile's size.
 */

typedef int (*GdipFunc)();

#define PIXEL_FORMAT_32BPP_ARGB 0x0026200A

static GdipFunc gdip(const char *name)
{
	static void *lib = NULL;
	if (lib == NULL)
	{
		lib = dlopen("libgdiplus.so.0", RTLD_LAZY);
	}
	return lib == NULL ? NULL : (GdipFunc)dlsym(lib, name);
}

void *CreateCompatibleDC(void *hdc)
{
	(void)hdc;
	return low_alloc(1);
}

BOOL DeleteDC(void *hdc)
{
	if (hdc == NULL)
	{
		return 0;
	}
	low_free(hdc);
	return 1;
}

/*
 * The handle belongs to the Metafile object that handed it out, which releases it when it is
 * disposed or finalized; releasing it here too would free it twice.
 */
BOOL DeleteEnhMetaFile(void *hemf)
{
	return hemf != NULL;
}

static void put16(uint8_t **p, uint16_t v)
{
	(*p)[0] = (uint8_t)v;
	(*p)[1] = (uint8_t)(v >> 8);
	*p += 2;
}

static void put32(uint8_t **p, uint32_t v)
{
	put16(p, (uint16_t)v);
	put16(p, (uint16_t)(v >> 16));
}

typedef struct
{
	unsigned width, height;
	int stride, format;
	uint8_t *scan0;
	uintptr_t reserved;
	/* room for the fields of its own that the graphics library writes after these */
	uint8_t spare[256];
} BitmapData;

/* Renders the metafile into 32-bit BGRA rows, top row first, on white. */
static uint8_t *render(void *hemf, unsigned *w, unsigned *h)
{
	GdipFunc getW = gdip("GdipGetImageWidth"), getH = gdip("GdipGetImageHeight");
	GdipFunc create = gdip("GdipCreateBitmapFromScan0"), context = gdip("GdipGetImageGraphicsContext");
	GdipFunc clear = gdip("GdipGraphicsClear"), draw = gdip("GdipDrawImageRectI");
	GdipFunc delG = gdip("GdipDeleteGraphics"), dispose = gdip("GdipDisposeImage");
	GdipFunc lock = gdip("GdipBitmapLockBits"), unlock = gdip("GdipBitmapUnlockBits");
	void *bitmap = NULL, *graphics = NULL;
	uint8_t *bits = NULL;
	int rect[4], ok;
	unsigned y;
	BitmapData data;
	if (!getW || !getH || !create || !context || !clear || !draw || !delG || !dispose || !lock || !unlock
		|| getW(hemf, w) != 0 || getH(hemf, h) != 0 || *w == 0 || *h == 0 || *w > 0x7FFF || *h > 0x7FFF
		|| (uint64_t)*w * *h * 4 > 0x7FFF0000u
		|| create((int)*w, (int)*h, (int)*w * 4, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0)
	{
		return NULL;
	}
	ok = context(bitmap, &graphics) == 0;
	if (ok)
	{
		ok = clear(graphics, 0xFFFFFFFFu) == 0 && draw(graphics, hemf, 0, 0, (int)*w, (int)*h) == 0;
		delG(graphics);
	}
	rect[0] = 0;
	rect[1] = 0;
	rect[2] = (int)*w;
	rect[3] = (int)*h;
	if (ok && lock(bitmap, rect, 1, PIXEL_FORMAT_32BPP_ARGB, &data) == 0)
	{
		bits = malloc((size_t)*w * *h * 4);
		for (y = 0; y < *h; y++)
		{
			memcpy(bits + (size_t)y * *w * 4, data.scan0 + (ptrdiff_t)y * data.stride, (size_t)*w * 4);
		}
		unlock(bitmap, &data);
	}
	dispose(bitmap);
	return bits;
}

unsigned GetWinMetaFileBits(void *hemf, unsigned cbBuffer, uint8_t *buffer, int mapMode, void *hdcRef)
{
	unsigned w, h, y, size, stretchWords;
	uint8_t *bits, *p;
	(void)hdcRef;
	if (hemf == NULL || (bits = render(hemf, &w, &h)) == NULL)
	{
		return 0;
	}
	/* META_STRETCHDIB: 3 words of record head, 11 of parameters, the DIB header and bits. */
	stretchWords = 3 + 11 + (40 + w * h * 4) / 2;
	/* header 9 words, SETMAPMODE 4, SETWINDOWORG 5, SETWINDOWEXT 5, stretch, EOF 3 */
	size = (9 + 4 + 5 + 5 + stretchWords + 3) * 2;
	if (buffer == NULL || cbBuffer == 0)
	{
		free(bits);
		return size;
	}
	if (cbBuffer < size)
	{
		free(bits);
		return 0;
	}
	p = buffer;
	put16(&p, 1);           /* in memory */
	put16(&p, 9);           /* header words */
	put16(&p, 0x0300);      /* version */
	put32(&p, size / 2);    /* words in all */
	put16(&p, 0);           /* objects */
	put32(&p, stretchWords);/* largest record */
	put16(&p, 0);
	put32(&p, 4); put16(&p, 0x0103); put16(&p, (uint16_t)mapMode);
	put32(&p, 5); put16(&p, 0x020B); put16(&p, 0); put16(&p, 0);
	put32(&p, 5); put16(&p, 0x020C); put16(&p, (uint16_t)h); put16(&p, (uint16_t)w);
	put32(&p, stretchWords); put16(&p, 0x0F43);
	put32(&p, 0x00CC0020);  /* SRCCOPY */
	put16(&p, 0);           /* DIB_RGB_COLORS */
	put16(&p, (uint16_t)h); put16(&p, (uint16_t)w); put16(&p, 0); put16(&p, 0);
	put16(&p, (uint16_t)h); put16(&p, (uint16_t)w); put16(&p, 0); put16(&p, 0);
	put32(&p, 40); put32(&p, w); put32(&p, h); put16(&p, 1); put16(&p, 32);
	put32(&p, 0); put32(&p, w * h * 4); put32(&p, 0); put32(&p, 0); put32(&p, 0); put32(&p, 0);
	for (y = 0; y < h; y++)
	{
		/* the DIB runs bottom row first */
		memcpy(p, bits + (size_t)(h - 1 - y) * w * 4, (size_t)w * 4);
		p += (size_t)w * 4;
	}
	put32(&p, 3); put16(&p, 0);
	free(bits);
	return size;
}

/*
 * A Windows metafile handle here is the address of a copy of its bits, below 2 GiB as the
 * library passes it as int; the bits' header carries their size.
 */
void *SetMetaFileBitsEx(unsigned size, const uint8_t *data)
{
	void *copy;
	if (data == NULL || size < 18 || (copy = low_alloc(size)) == NULL)
	{
		return NULL;
	}
	memcpy(copy, data, size);
	return copy;
}

/* ------------------------------------------------------------------ netapi32 */

#define NERR_Success 0
#define ERROR_NO_BROWSER_SERVERS_FOUND 6118
#define SV_TYPE_WORKSTATION 0x1
#define SV_TYPE_SERVER 0x2
#define PLATFORM_ID_NT 500

typedef struct
{
	uint32_t platform_id;
	WCHAR *name;
	uint32_t version_major;
	uint32_t version_minor;
	uint32_t type;
	WCHAR *comment;
} ServerInfo101;

static int wequals_ascii_nocase(const WCHAR *a, const char *b)
{
	for (; *a && *b; a++, b++)
	{
		WCHAR x = *a >= 'a' && *a <= 'z' ? (WCHAR)(*a - 32) : *a;
		char y = *b >= 'a' && *b <= 'z' ? (char)(*b - 32) : *b;
		if (x != (WCHAR)(unsigned char)y)
		{
			return 0;
		}
	}
	return *a == 0 && *b == 0;
}

/*
 * The list is this machine alone, a workstation and server, named by its host name in upper
 * case. It is listed for the primary domain (no name) or for this machine's own domain name;
 * another domain has no browser here.
 */
int NetServerEnum(const WCHAR *serverName, uint32_t level, uint8_t **bufptr, uint32_t prefmaxlen,
	uint32_t *entriesRead, uint32_t *totalEntries, uint32_t serverType, const WCHAR *domain, uint32_t *resume)
{
	char host[256], dom[256];
	size_t n, i;
	ServerInfo101 *info;
	(void)serverName;
	(void)prefmaxlen;
	(void)resume;
	(void)serverType;
	*bufptr = NULL;
	*entriesRead = 0;
	*totalEntries = 0;
	(void)level;
	if (domain != NULL && domain[0] != 0
		&& (getdomainname(dom, sizeof(dom)) != 0 || !wequals_ascii_nocase(domain, dom)))
	{
		return ERROR_NO_BROWSER_SERVERS_FOUND;
	}
	if (gethostname(host, sizeof(host)) != 0)
	{
		return ERROR_NO_BROWSER_SERVERS_FOUND;
	}
	host[sizeof(host) - 1] = 0;
	n = strlen(host);
	info = calloc(1, sizeof(ServerInfo101) + (n + 2) * sizeof(WCHAR));
	info->platform_id = PLATFORM_ID_NT;
	info->name = (WCHAR *)(info + 1);
	for (i = 0; i < n; i++)
	{
		char c = host[i];
		info->name[i] = (WCHAR)(unsigned char)(c >= 'a' && c <= 'z' ? c - 32 : c);
	}
	info->name[n] = 0;
	info->comment = info->name + n + 1;
	info->comment[0] = 0;
	info->type = SV_TYPE_WORKSTATION | SV_TYPE_SERVER;
	*bufptr = (uint8_t *)info;
	*entriesRead = 1;
	*totalEntries = 1;
	return NERR_Success;
}

int NetApiBufferFree(void *buffer)
{
	free(buffer);
	return NERR_Success;
}
