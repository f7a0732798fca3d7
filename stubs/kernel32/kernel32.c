/* Stand-in for the kernel32 file-mapping calls that ShareMem's SharedMemory P/Invokes (there is no
 * kernel32 here). Built as libkernel32.so beside ShareMem.dll, where Mono resolves
 * DllImport("kernel32") to it. Named mappings are POSIX shared memory objects; every view lies
 * below 2 GiB, since SharedMemory keeps addresses as Int32. */
#define _GNU_SOURCE
#include <fcntl.h>
#include <stdint.h>
#include <string.h>
#include <sys/file.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

#ifndef MAP_FIXED_NOREPLACE
#define MAP_FIXED_NOREPLACE 0x100000
#endif

#define MAX_HANDLES 256
#define MAX_VIEWS 256
#define FILE_MAP_COPY 0x0001
#define FILE_MAP_WRITE 0x0002

static struct { int fd; char name[256]; } handles[MAX_HANDLES]; /* handle n is handles[n - 1] */
static struct { void *addr; size_t length; } views[MAX_VIEWS];

/* Windows names may hold '\' (Global\Name); a POSIX name is '/' and then no other '/'. */
static void posix_name(const char *name, char *out)
{
	size_t i;
	out[0] = '/';
	for (i = 0; name[i] && i < 250; i++)
		out[i + 1] = name[i] == '/' ? '_' : name[i];
	out[i + 1] = 0;
}

static int new_handle(int fd, const char *name)
{
	int i;
	flock(fd, LOCK_SH);
	for (i = 0; i < MAX_HANDLES; i++)
		if (handles[i].name[0] == 0) {
			handles[i].fd = fd;
			strcpy(handles[i].name, name);
			return i + 1;
		}
	close(fd);
	return 0;
}

static int valid(int handle)
{
	return handle > 0 && handle <= MAX_HANDLES && handles[handle - 1].name[0];
}

int CreateFileMapping(int hFile, int lpSecurityAttributes, int flProtect, int dwMaximumSizeHigh,
	int dwMaximumSizeLow, const char *lpName)
{
	char name[256];
	struct stat st;
	int fd;
	if (lpName == NULL || dwMaximumSizeLow <= 0)
		return 0;
	posix_name(lpName, name);
	fd = shm_open(name, O_RDWR | O_CREAT, 0600);
	if (fd < 0 || fstat(fd, &st) != 0) {
		if (fd >= 0)
			close(fd);
		return 0;
	}
	/* A new object gets the size asked for; an existing one is returned as it is. */
	if (st.st_size == 0 && ftruncate(fd, dwMaximumSizeLow) != 0) {
		close(fd);
		return 0;
	}
	return new_handle(fd, name);
}

int OpenFileMapping(int dwDesiredAccess, int bInheritHandle, const char *lpName)
{
	char name[256];
	int fd;
	if (lpName == NULL)
		return 0;
	posix_name(lpName, name);
	fd = shm_open(name, O_RDWR, 0600);
	if (fd < 0)
		return 0;
	return new_handle(fd, name);
}

int MapViewOfFile(int hFileMappingObject, int dwDesiredAccess, int dwFileOffsetHigh,
	int dwFileOffsetLow, int dwNumberOfBytesToMap)
{
	struct stat st;
	uintptr_t hint;
	size_t length, page = (size_t)sysconf(_SC_PAGESIZE);
	int v, prot = PROT_READ, flags = MAP_SHARED;
	if (!valid(hFileMappingObject) || dwFileOffsetLow < 0 || dwNumberOfBytesToMap < 0
		|| fstat(handles[hFileMappingObject - 1].fd, &st) != 0 || dwFileOffsetLow % page != 0)
		return 0;
	length = dwNumberOfBytesToMap ? (size_t)dwNumberOfBytesToMap : (size_t)(st.st_size - dwFileOffsetLow);
	if (length == 0 || (off_t)dwFileOffsetLow + (off_t)length > st.st_size)
		return 0;
	for (v = 0; v < MAX_VIEWS && views[v].addr; v++)
		;
	if (v == MAX_VIEWS)
		return 0;
	if (dwDesiredAccess & FILE_MAP_WRITE)
		prot |= PROT_WRITE;
	else if (dwDesiredAccess & FILE_MAP_COPY) {
		prot |= PROT_WRITE;
		flags = MAP_PRIVATE;
	}
	/* Steps through the low range until a free place below 2 GiB takes the whole view. */
	for (hint = 0x10000000; hint + length < 0x80000000u; hint += 0x100000) {
		void *addr = mmap((void *)hint, length, prot, flags | MAP_FIXED_NOREPLACE,
			handles[hFileMappingObject - 1].fd, dwFileOffsetLow);
		if (addr == MAP_FAILED)
			continue;
		if ((uintptr_t)addr != hint) { /* a kernel without MAP_FIXED_NOREPLACE took it as a hint */
			munmap(addr, length);
			continue;
		}
		views[v].addr = addr;
		views[v].length = length;
		return (int)hint;
	}
	return 0;
}

int UnmapViewOfFile(int lpBaseAddress)
{
	int v;
	for (v = 0; v < MAX_VIEWS; v++)
		if (views[v].addr && (uintptr_t)views[v].addr == (uintptr_t)(unsigned)lpBaseAddress) {
			munmap(views[v].addr, views[v].length);
			views[v].addr = NULL;
			return 1;
		}
	return 0;
}

/* As on Windows, the name goes when the last handle or view of it, in any process, closes: every
 * handle holds a shared flock, which its views keep while they are mapped, so an exclusive one
 * succeeds only when none is left. */
void CloseHandle(int Handle)
{
	int fd;
	if (!valid(Handle))
		return;
	close(handles[Handle - 1].fd);
	fd = shm_open(handles[Handle - 1].name, O_RDWR, 0600);
	if (fd >= 0) {
		if (flock(fd, LOCK_EX | LOCK_NB) == 0)
			shm_unlink(handles[Handle - 1].name);
		close(fd);
	}
	handles[Handle - 1].name[0] = 0;
}

/* As on Windows, the views and handles left open close when the process ends. */
__attribute__((destructor)) static void close_all_handles(void)
{
	int i;
	for (i = 0; i < MAX_VIEWS; i++)
		if (views[i].addr)
			munmap(views[i].addr, views[i].length);
	for (i = 0; i < MAX_HANDLES; i++)
		CloseHandle(i + 1);
}
