/*
 * STAND-IN for the Windows system libraries user32.dll, kernel32.dll and
 * gdi32.dll, which do not exist on Linux.
 *
 * WellaVia.Console.exe P/Invokes a handful of Win32 functions.  Under Mono on
 * Linux every such call throws DllNotFoundException / EntryPointNotFoundException
 * (RegisterWindowMessage runs in MainForm's constructor, outside any try, so the
 * program would exit at once).  This library exports exactly the functions the
 * program imports and calls, with C signatures matching the C# declarations,
 * and answers the way Windows does on a machine that has no window to restore
 * and no disc in the drive.  WellaVia.Console.exe.config (from
 * WellaVia.Console/App.config) maps "user32.dll", "Kernel32.dll",
 * "kernel32.dll", "kernel32" and "gdi32.dll" to this library with <dllmap>.
 *
 * Build:  gcc -shared -fPIC -O2 -o libwellavia-winapi.so winapi.c
 * The .so must sit next to WellaVia.Console.exe (bin/).
 *
 * Callers (C# declaration -> C signature here):
 *   MainForm.cs      [user32]   uint   RegisterWindowMessage(string)            CharSet.Auto = UTF-8 char*
 *   MainForm.cs      [Kernel32] IntPtr CreateFile(string, uint, uint, IntPtr, uint, uint, IntPtr)
 *   MainForm.cs      [Kernel32] int    DeviceIoControl(IntPtr, uint, IntPtr, uint, IntPtr, uint, ref uint, IntPtr)
 *   MainForm.cs      [Kernel32] int    CloseHandle(IntPtr)
 *   Program.cs       [user32]   bool   IsIconic / SetForegroundWindow(IntPtr), ShowWindowAsync(IntPtr, int)
 *   IssuePrintDocument.cs [gdi32] int  GetDeviceCaps(IntPtr, int)
 * A C# bool return is marshalled as a 4-byte Win32 BOOL, hence int here.
 * DVDManagerComponent.cs declares LoadLibrary/FreeLibrary but never calls them,
 * so they are not provided.
 *
 * Mono resolves CharSet.Auto/Ansi entry points by trying the plain name first,
 * so the plain names are exported.
 */

#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define WINAPI_EXPORT __attribute__((visibility("default")))

/* ------------------------------------------------------------------ user32 */

/* Registered window messages: Windows hands out ids in 0xC000..0xFFFF, one
 * per distinct (case-insensitive) name, the same id for the same name for the
 * whole session.  Here the table lives for the life of the process. */
#define FIRST_REGISTERED_MESSAGE 0xC000u
#define LAST_REGISTERED_MESSAGE  0xFFFFu

struct registered_message {
	char *name;
	uint32_t id;
	struct registered_message *next;
};

static pthread_mutex_t registered_messages_lock = PTHREAD_MUTEX_INITIALIZER;
static struct registered_message *registered_messages = NULL;
static uint32_t next_registered_message = FIRST_REGISTERED_MESSAGE;

static int ascii_casecmp(const char *a, const char *b)
{
	unsigned char ca, cb;
	do {
		ca = (unsigned char)*a++;
		cb = (unsigned char)*b++;
		if (ca >= 'A' && ca <= 'Z') ca = (unsigned char)(ca - 'A' + 'a');
		if (cb >= 'A' && cb <= 'Z') cb = (unsigned char)(cb - 'A' + 'a');
	} while (ca != 0 && ca == cb);
	return (int)ca - (int)cb;
}

/* UINT RegisterWindowMessage(LPCTSTR lpString); returns 0 on failure. */
WINAPI_EXPORT uint32_t RegisterWindowMessage(const char *lpString)
{
	struct registered_message *entry;
	uint32_t id = 0;

	if (lpString == NULL || lpString[0] == '\0')
		return 0; /* Windows: ERROR_INVALID_PARAMETER */

	pthread_mutex_lock(&registered_messages_lock);
	for (entry = registered_messages; entry != NULL; entry = entry->next) {
		if (ascii_casecmp(entry->name, lpString) == 0) {
			id = entry->id;
			goto done;
		}
	}
	if (next_registered_message > LAST_REGISTERED_MESSAGE)
		goto done; /* table full: 0, as Windows */
	entry = (struct registered_message *)malloc(sizeof *entry);
	if (entry == NULL)
		goto done;
	entry->name = strdup(lpString);
	if (entry->name == NULL) {
		free(entry);
		goto done;
	}
	entry->id = next_registered_message++;
	entry->next = registered_messages;
	registered_messages = entry;
	id = entry->id;
done:
	pthread_mutex_unlock(&registered_messages_lock);
	return id;
}

/* There is no window manager API to reach: no window is ever minimized, and
 * restoring / activating "succeeds". */

/* BOOL IsIconic(HWND hWnd); */
WINAPI_EXPORT int32_t IsIconic(void *hWnd)
{
	(void)hWnd;
	return 0;
}

/* BOOL ShowWindowAsync(HWND hWnd, int nCmdShow); */
WINAPI_EXPORT int32_t ShowWindowAsync(void *hWnd, int32_t nCmdShow)
{
	(void)hWnd;
	(void)nCmdShow;
	return 1;
}

/* BOOL SetForegroundWindow(HWND hWnd); */
WINAPI_EXPORT int32_t SetForegroundWindow(void *hWnd)
{
	(void)hWnd;
	return 1;
}

/* ---------------------------------------------------------------- kernel32 */

#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)

/* HANDLE CreateFile(LPCTSTR, DWORD, DWORD, LPSECURITY_ATTRIBUTES, DWORD, DWORD, HANDLE);
 * Answers as Windows does for a drive with no disc (or no such drive):
 * INVALID_HANDLE_VALUE.  MainForm's eject code checks handle.ToInt32() > 0 and
 * therefore skips DeviceIoControl/CloseHandle. */
WINAPI_EXPORT void *CreateFile(const char *lpFileName, uint32_t dwDesiredAccess,
	uint32_t dwShareMode, void *lpSecurityAttributes, uint32_t dwCreationDisposition,
	uint32_t dwFlagsAndAttributes, void *hTemplateFile)
{
	(void)lpFileName;
	(void)dwDesiredAccess;
	(void)dwShareMode;
	(void)lpSecurityAttributes;
	(void)dwCreationDisposition;
	(void)dwFlagsAndAttributes;
	(void)hTemplateFile;
	return INVALID_HANDLE_VALUE;
}

/* BOOL DeviceIoControl(HANDLE, DWORD, LPVOID, DWORD, LPVOID, DWORD, LPDWORD, LPOVERLAPPED);
 * No device can be opened, so every request fails; nothing is returned. */
WINAPI_EXPORT int32_t DeviceIoControl(void *hDevice, uint32_t dwIoControlCode,
	void *lpInBuffer, uint32_t nInBufferSize, void *lpOutBuffer, uint32_t nOutBufferSize,
	uint32_t *lpBytesReturned, void *lpOverlapped)
{
	(void)hDevice;
	(void)dwIoControlCode;
	(void)lpInBuffer;
	(void)nInBufferSize;
	(void)lpOutBuffer;
	(void)nOutBufferSize;
	(void)lpOverlapped;
	if (lpBytesReturned != NULL)
		*lpBytesReturned = 0;
	return 0;
}

/* BOOL CloseHandle(HANDLE hObject); */
WINAPI_EXPORT int32_t CloseHandle(void *hObject)
{
	(void)hObject;
	return 1;
}

/* ------------------------------------------------------------------- gdi32 */

/* int GetDeviceCaps(HDC hdc, int index);
 * The caller asks only for PHYSICALOFFSETX (112) and PHYSICALOFFSETY (113),
 * the unprintable margin of the printer in device units.  Mono's printing
 * already reports PageBounds relative to the paper, so 0 is the right answer
 * for those; every other index also gets 0. */
WINAPI_EXPORT int32_t GetDeviceCaps(void *hdc, int32_t index)
{
	(void)hdc;
	(void)index;
	return 0;
}
