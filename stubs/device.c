/*
 * Stand-in for the Windows CE device: the entries of coredll.dll and commdlg that melsatix declares
 * and calls, built as libcedevice.so and mapped to those names in melsatix.dll.config.
 * It is no Windows: the foreground window is the one SetForegroundWindow last set, the soft keyboard
 * is never shown, the screen DC is a plain handle at 96 dpi and the colour dialog accepts the colour it
 * is given. Process, module, font and folder calls answer for this machine: processes are started,
 * the module is the running program, fonts are handed to fontconfig and the special folders are real
 * per-user folders under $XDG_DATA_HOME/ce-device (or ~/.local/share/ce-device).
 */
#include <errno.h>
#include <limits.h>
#include <pwd.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

typedef int32_t BOOL;
typedef void *HANDLE;

extern char **environ;

/* ---- windows and the screen DC ---- */

static HANDLE foreground;
static int screen_dc;

HANDLE GetForegroundWindow(void) { return foreground; }

BOOL SetForegroundWindow(HANDLE hwnd)
{
	if (hwnd == NULL)
		return 0;
	foreground = hwnd;
	return 1;
}

/* Every window draws on the one screen DC. */
HANDLE GetDC(HANDLE hwnd) { (void)hwnd; return &screen_dc; }

int ReleaseDC(HANDLE hwnd, HANDLE hdc) { (void)hwnd; return hdc == &screen_dc; }

enum { LOGPIXELSX = 88, LOGPIXELSY = 90 };

int GetDeviceCaps(HANDLE hdc, int index)
{
	if (hdc != &screen_dc)
		return 0;
	return index == LOGPIXELSX || index == LOGPIXELSY ? 96 : 0;
}

typedef struct { int32_t left, top, right, bottom; } RECT;

/* The focus rectangle is drawn by XOR on the device; the stand-in has no screen to draw on. */
BOOL DrawFocusRect(HANDLE hdc, const RECT *rc)
{
	return hdc == &screen_dc && rc != NULL && rc->left <= rc->right && rc->top <= rc->bottom;
}

/* ---- soft keyboard: never shown ---- */

typedef struct { int32_t x, y, width, height; } RECTANGLE; /* System.Drawing.Rectangle */
typedef struct {
	uint32_t cbSize, fdwFlags;
	RECTANGLE rcVisibleDesktop, rcSipRect;
	uint32_t dwImDataSize;
	int32_t pvImData;
} SIPINFO;

int SipShowIM(int flag) { (void)flag; return 1; }

BOOL SipGetInfo(SIPINFO *info)
{
	if (info == NULL || info->cbSize != sizeof(SIPINFO))
		return 0;
	uint32_t size = info->cbSize;
	memset(info, 0, sizeof(SIPINFO));
	info->cbSize = size;
	return 1;
}

/* ---- colour dialog: the user takes the colour offered ---- */

typedef struct {
	uint32_t lStructSize;
	int32_t hwndOwner, hInstance, rgbResult, lpCustColors;
	uint32_t Flags;
	int32_t lCustData, lpfnHook, lpTemplateName;
} CHOOSECOLOR;

enum { CC_RGBINIT = 1 };

BOOL ChooseColor(CHOOSECOLOR *cc)
{
	if (cc == NULL || cc->lStructSize != sizeof(CHOOSECOLOR))
		return 0;
	if (!(cc->Flags & CC_RGBINIT))
		cc->rgbResult = 0;
	return 1;
}

/* ---- processes and modules ---- */

typedef struct { int32_t hProcess, hThread; uint32_t dwProcessId, dwThreadId; } PROCESS_INFORMATION;

int CreateProcess(const char *image, const char *cmdLine, HANDLE pa, HANDLE ta, int32_t inherit,
	int32_t flags, HANDLE env, HANDLE dir, void *si, PROCESS_INFORMATION *pi)
{
	(void)pa; (void)ta; (void)inherit; (void)flags; (void)env; (void)dir; (void)si;
	char *argv[3] = { (char *)image, (char *)cmdLine, NULL };
	pid_t pid;
	if (image == NULL || posix_spawnp(&pid, image, NULL, NULL, argv, environ) != 0)
		return 0;
	if (pi != NULL) {
		memset(pi, 0, sizeof(*pi));
		pi->dwProcessId = (uint32_t)pid;
	}
	return 1;
}

/* CreateProcess hands out no process or thread handles here, so there is nothing to close. */
BOOL CloseHandle(int32_t handle)
{
	(void)handle;
	return 1;
}

/* Writes the path of the running program as UTF-16 (ASCII and UTF-8 sequences kept as bytes). */
int GetModuleFileName(int module, uint16_t *buf, int size)
{
	char path[PATH_MAX];
	ssize_t n;
	if (module != 0 || buf == NULL || size <= 0 || (n = readlink("/proc/self/exe", path, sizeof(path) - 1)) < 0)
		return 0;
	if (n >= size)
		n = size - 1;
	for (ssize_t i = 0; i < n; i++)
		buf[i] = (unsigned char)path[i];
	buf[n] = 0;
	return (int)n;
}

/* ---- special folders: real, per user ---- */

static int make_dirs(char *path)
{
	for (char *p = path + 1; *p; p++) {
		if (*p != '/')
			continue;
		*p = 0;
		int r = mkdir(path, 0755);
		*p = '/';
		if (r != 0 && errno != EEXIST)
			return 0;
	}
	return mkdir(path, 0755) == 0 || errno == EEXIST;
}

static const char *device_folder(int csidl)
{
	switch (csidl) {
	case 0x00: return "Windows/Desktop";
	case 0x02: return "Windows/Start Menu/Programs";
	case 0x05: return "My Documents";
	case 0x06: case 0x16: return "Windows/Favorites";
	case 0x07: return "Windows/StartUp";
	case 0x0b: return "Windows/Start Menu";
	case 0x14: return "Windows/Fonts";
	default: return NULL;
	}
}

BOOL SHGetSpecialFolderPath(int hwnd, char *path, int csidl, BOOL create)
{
	(void)hwnd;
	const char *sub = device_folder(csidl), *data = getenv("XDG_DATA_HOME"), *home = getenv("HOME");
	char buf[PATH_MAX];
	if (path == NULL || sub == NULL)
		return 0;
	if (data == NULL || *data == 0) {
		struct passwd *pw = getpwuid(getuid());
		if (home == NULL || *home == 0)
			home = pw != NULL ? pw->pw_dir : "/tmp";
		snprintf(buf, sizeof(buf), "%s/.local/share/ce-device/%s", home, sub);
	} else {
		snprintf(buf, sizeof(buf), "%s/ce-device/%s", data, sub);
	}
	if (strlen(buf) >= 260 || (create && !make_dirs(buf)))
		return 0;
	strcpy(path, buf); /* the caller's buffer holds MAX_PATH (260) characters */
	return 1;
}

/* ---- the owner entry of the registry: this machine's user ---- */

enum { ERROR_SUCCESS = 0, ERROR_FILE_NOT_FOUND = 2, ERROR_INVALID_HANDLE = 6, ERROR_MORE_DATA = 234 };
#define HKEY_CURRENT_USER 0x80000001u
static const uint32_t owner_key = 1;

int RegCreateKeyEx(uint32_t key, const char *subKey, uint32_t reserved, const char *cls, uint32_t options,
	int sam, HANDLE security, uint32_t *result, uint32_t *disposition)
{
	(void)reserved; (void)cls; (void)options; (void)sam; (void)security;
	if (key != HKEY_CURRENT_USER || subKey == NULL || strcmp(subKey, "\\ControlPanel\\Owner") != 0)
		return ERROR_FILE_NOT_FOUND;
	*result = owner_key;
	*disposition = 2; /* REG_OPENED_EXISTING_KEY */
	return ERROR_SUCCESS;
}

/* The owner key is the only key and stays valid; closing it ends nothing. */
int RegCloseKey(uint32_t key)
{
	return key == owner_key ? ERROR_SUCCESS : ERROR_INVALID_HANDLE;
}

/* The owner is the user's full name from the password database, else the login name. Unicode. */
int RegQueryValueEx(uint32_t key, const uint16_t *name, int reserved, uint32_t *type, uint16_t *data, uint32_t *size)
{
	(void)reserved;
	const char *owner_name = "Owner";
	struct passwd *pw = getpwuid(getuid());
	int i = 0;
	while (name != NULL && owner_name[i] != 0 && name[i] == (unsigned char)owner_name[i])
		i++;
	if (key != owner_key || name == NULL || owner_name[i] != 0 || name[i] != 0 || pw == NULL)
		return ERROR_FILE_NOT_FOUND;
	const char *owner = pw->pw_gecos != NULL && *pw->pw_gecos && *pw->pw_gecos != ',' ? pw->pw_gecos : pw->pw_name;
	size_t n = strcspn(owner, ",");
	uint32_t need = (uint32_t)(n + 1) * 2;
	*type = 3; /* REG_BINARY */
	if (data == NULL || *size < need) {
		*size = need;
		return ERROR_MORE_DATA;
	}
	for (size_t i = 0; i < n; i++)
		data[i] = (unsigned char)owner[i];
	data[n] = 0;
	*size = need;
	return ERROR_SUCCESS;
}

/* ---- fonts: through fontconfig, as the rest of the program's drawing ---- */

extern int FcConfigAppFontAddFile(void *config, const unsigned char *file);
extern void FcConfigAppFontClear(void *config);

#define MAX_FONTS 64
static char *fonts[MAX_FONTS];
static int font_count;

int AddFontResource(const char *file)
{
	if (file == NULL || font_count == MAX_FONTS || access(file, R_OK) != 0)
		return 0;
	if (!FcConfigAppFontAddFile(NULL, (const unsigned char *)file))
		return 0;
	fonts[font_count++] = strdup(file);
	return 1;
}

/* fontconfig drops the program's fonts only all at once: the others are added again. */
BOOL RemoveFontResource(const char *file)
{
	int found = -1;
	for (int i = 0; i < font_count && file != NULL; i++)
		if (strcmp(fonts[i], file) == 0)
			found = i;
	if (found < 0)
		return 0;
	free(fonts[found]);
	fonts[found] = fonts[--font_count];
	FcConfigAppFontClear(NULL);
	for (int i = 0; i < font_count; i++)
		FcConfigAppFontAddFile(NULL, (const unsigned char *)fonts[i]);
	return 1;
}

/* A font object made from the 28 bytes of LOGFONT fields and the UTF-16 face name that follow them. */
typedef struct { int32_t height; unsigned char rest[24]; uint16_t face[32]; } LOGFONT;
typedef struct { uint32_t magic; LOGFONT lf; } FONT;
#define FONT_MAGIC 0x464f4e54u

HANDLE CreateFontIndirect(const LOGFONT *lf)
{
	FONT *f;
	if (lf == NULL || (f = malloc(sizeof(FONT))) == NULL)
		return NULL;
	f->magic = FONT_MAGIC;
	f->lf = *lf;
	f->lf.face[31] = 0;
	return f;
}

BOOL DeleteObject(HANDLE obj)
{
	FONT *f = obj;
	if (f == NULL || f->magic != FONT_MAGIC)
		return 0;
	f->magic = 0;
	free(f);
	return 1;
}
