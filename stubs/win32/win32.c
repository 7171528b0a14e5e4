/*
 * Stand-in for the Windows system DLLs (kernel32, user32, wintrust, ...) that the suite calls through
 * P/Invoke. Windows is the host this machine lacks: under Mono on Linux each assembly's .dll.config maps
 * the Windows DLL names to this library. Each function does the plain Linux equivalent of the Windows call
 * that a job reaches; a function that only drives Windows itself answers as Windows does when it can't
 * help, so the code's own fallback runs. Strings are UTF-16 (CharSet.Unicode); errors go to errno, which
 * Mono reads for Marshal.GetLastWin32Error.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <fnmatch.h>
#include <ftw.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <time.h>
#include <unistd.h>

typedef uint16_t wchar;

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_NO_MORE_FILES 18
#define ERROR_FILE_EXISTS 80
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_ALREADY_EXISTS 183
#define ERROR_REQUEST_ABORTED 1235
#define ERROR_CALL_NOT_IMPLEMENTED 120

/* ---- UTF-16 <-> UTF-8 ---- */

static char *to_utf8(const wchar *s)
{
  size_t n = 0, i = 0, o = 0;
  char *r;
  if (!s)
    return NULL;
  while (s[n])
    n++;
  r = malloc(n * 3 + 1);
  for (i = 0; i < n; i++)
  {
    uint32_t c = s[i];
    if (c >= 0xD800 && c < 0xDC00 && i + 1 < n)
      c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
    if (c < 0x80)
      r[o++] = (char)c;
    else if (c < 0x800)
    {
      r[o++] = 0xC0 | (c >> 6);
      r[o++] = 0x80 | (c & 0x3F);
    }
    else if (c < 0x10000)
    {
      r[o++] = 0xE0 | (c >> 12);
      r[o++] = 0x80 | ((c >> 6) & 0x3F);
      r[o++] = 0x80 | (c & 0x3F);
    }
    else
    {
      r = realloc(r, n * 3 + o + 5);
      r[o++] = 0xF0 | (c >> 18);
      r[o++] = 0x80 | ((c >> 12) & 0x3F);
      r[o++] = 0x80 | ((c >> 6) & 0x3F);
      r[o++] = 0x80 | (c & 0x3F);
    }
  }
  r[o] = 0;
  return r;
}

/* Writes s into buf (size in UTF-16 units, including the terminator); returns the units written. */
static uint32_t from_utf8(const char *s, wchar *buf, uint32_t size)
{
  uint32_t o = 0;
  const unsigned char *p = (const unsigned char *)s;
  while (*p && o + 1 < size)
  {
    uint32_t c = *p++;
    if (c >= 0xF0 && p[0] && p[1] && p[2])
    {
      c = ((c & 7) << 18) | ((p[0] & 0x3F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F);
      p += 3;
    }
    else if (c >= 0xE0 && p[0] && p[1])
    {
      c = ((c & 0xF) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F);
      p += 2;
    }
    else if (c >= 0xC0 && p[0])
      c = ((c & 0x1F) << 6) | (*p++ & 0x3F);
    if (c >= 0x10000)
    {
      if (o + 2 >= size)
        break;
      c -= 0x10000;
      buf[o++] = 0xD800 + (c >> 10);
      c = 0xDC00 + (c & 0x3FF);
    }
    buf[o++] = (wchar)c;
  }
  if (size)
    buf[o] = 0;
  return o;
}

static int win_error(int e)
{
  switch (e)
  {
  case ENOENT:
    return ERROR_FILE_NOT_FOUND;
  case ENOTDIR:
    return ERROR_PATH_NOT_FOUND;
  case EACCES:
  case EPERM:
    return ERROR_ACCESS_DENIED;
  case EEXIST:
    return ERROR_FILE_EXISTS;
  default:
    return e;
  }
}

/* ---- process and loader ---- */

/* The running program: under Mono, the first .exe named on the command line; else the binary itself. */
uint32_t GetModuleFileNameW(void *module, wchar *buf, uint32_t size)
{
  char cmd[8192], path[PATH_MAX], *found = NULL;
  ssize_t len = 0;
  int fd = open("/proc/self/cmdline", O_RDONLY);
  uint32_t n;
  if (fd >= 0)
  {
    len = read(fd, cmd, sizeof(cmd) - 1);
    close(fd);
  }
  for (ssize_t i = 0; i < len && !found; i += strlen(cmd + i) + 1)
  {
    size_t l = strlen(cmd + i);
    if (l > 4 && strcasecmp(cmd + i + l - 4, ".exe") == 0)
      found = cmd + i;
  }
  if (!(found && realpath(found, path)))
  {
    len = readlink("/proc/self/exe", path, sizeof(path) - 1);
    path[len < 0 ? 0 : len] = 0;
  }
  n = from_utf8(path, buf, size);
  if (strlen(path) >= size)
  {
    errno = ERROR_INSUFFICIENT_BUFFER;
    return size;
  }
  errno = 0;
  return n;
}

int SetDllDirectoryW(const wchar *path)
{
  return 1;
}

/* ---- file finding ---- */

typedef struct
{
  uint32_t low, high;
} filetime;

typedef struct
{
  uint32_t attributes;
  filetime created, accessed, written;
  uint32_t size_high, size_low, reserved0, reserved1;
  wchar name[260];
  wchar alternate[14];
} find_data;

typedef struct
{
  DIR *dir;
  char *folder, *mask;
} find_state;

static filetime to_filetime(time_t t, long nsec)
{
  uint64_t v = ((uint64_t)t + 11644473600ULL) * 10000000ULL + nsec / 100;
  filetime f = {(uint32_t)v, (uint32_t)(v >> 32)};
  return f;
}

static void fill_find_data(const char *folder, const char *name, find_data *data)
{
  char full[PATH_MAX];
  struct stat st;
  memset(data, 0, sizeof(*data));
  snprintf(full, sizeof(full), "%s/%s", folder, name);
  if (stat(full, &st) == 0)
  {
    data->attributes = S_ISDIR(st.st_mode) ? 0x10 : 0x80;
    if (!(st.st_mode & S_IWUSR))
      data->attributes |= 0x1;
    data->created = to_filetime(st.st_ctim.tv_sec, st.st_ctim.tv_nsec);
    data->accessed = to_filetime(st.st_atim.tv_sec, st.st_atim.tv_nsec);
    data->written = to_filetime(st.st_mtim.tv_sec, st.st_mtim.tv_nsec);
    if (!S_ISDIR(st.st_mode))
    {
      data->size_high = (uint32_t)((uint64_t)st.st_size >> 32);
      data->size_low = (uint32_t)st.st_size;
    }
  }
  if (name[0] == '.' && strcmp(name, ".") && strcmp(name, ".."))
    data->attributes = (data->attributes & ~0x80u) | 0x2;
  from_utf8(name, data->name, 260);
}

int FindNextFileW(find_state *state, find_data *data)
{
  struct dirent *entry;
  while ((entry = readdir(state->dir)))
  {
    if (fnmatch(state->mask, entry->d_name, FNM_CASEFOLD) == 0)
    {
      fill_find_data(state->folder, entry->d_name, data);
      errno = 0;
      return 1;
    }
  }
  errno = ERROR_NO_MORE_FILES;
  return 0;
}

int FindClose(find_state *state)
{
  if (!state || state == (void *)-1)
    return 0;
  closedir(state->dir);
  free(state->folder);
  free(state->mask);
  free(state);
  return 1;
}

void *FindFirstFileW(const wchar *search, find_data *data)
{
  char *path = to_utf8(search), *slash = strrchr(path, '/');
  find_state *state = calloc(1, sizeof(find_state));
  state->folder = strdup(slash ? (slash == path ? "/" : (*slash = 0, path)) : ".");
  state->mask = strdup(slash ? slash + 1 : path);
  if (strcmp(state->mask, "*.*") == 0)
    state->mask[1] = 0;
  free(path);
  state->dir = opendir(state->folder);
  if (!state->dir)
  {
    int e = win_error(errno);
    free(state->folder);
    free(state->mask);
    free(state);
    errno = e == ERROR_FILE_NOT_FOUND ? ERROR_PATH_NOT_FOUND : e;
    return (void *)-1;
  }
  if (!FindNextFileW(state, data))
  {
    FindClose(state);
    errno = ERROR_FILE_NOT_FOUND;
    return (void *)-1;
  }
  return state;
}

void *FindFirstFileExW(const wchar *search, int level, find_data *data, int op, void *filter, uint32_t flags)
{
  return FindFirstFileW(search, data);
}

/* ---- INI profile strings ---- */

static char *trim(char *s)
{
  char *e;
  while (*s == ' ' || *s == '\t')
    s++;
  e = s + strlen(s);
  while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n'))
    *--e = 0;
  return s;
}

uint32_t GetPrivateProfileStringW(const wchar *section, const wchar *key, const wchar *fallback, wchar *buf, uint32_t size, const wchar *file)
{
  char *name = to_utf8(file), *want_section = to_utf8(section), *want_key = to_utf8(key), line[4096], *value = NULL;
  FILE *f = fopen(name, "r");
  int in_section = 0;
  uint32_t n;
  while (f && !value && fgets(line, sizeof(line), f))
  {
    char *t = trim(line), *eq;
    if (*t == '[')
    {
      char *end = strchr(t, ']');
      if (end)
        *end = 0;
      in_section = strcasecmp(trim(t + 1), want_section) == 0;
    }
    else if (in_section && *t != ';' && (eq = strchr(t, '=')))
    {
      *eq = 0;
      if (strcasecmp(trim(t), want_key) == 0)
        value = strdup(trim(eq + 1));
    }
  }
  if (f)
    fclose(f);
  if (value)
  {
    n = from_utf8(value, buf, size);
    free(value);
  }
  else
  {
    char *d = to_utf8(fallback);
    n = from_utf8(d ? d : "", buf, size);
    free(d);
  }
  free(name);
  free(want_section);
  free(want_key);
  errno = 0;
  return n;
}

/* Sets key=value in section (value NULL removes the key, key NULL removes the section). */
int WritePrivateProfileStringW(const wchar *section, const wchar *key, const wchar *value, const wchar *file)
{
  char *name = to_utf8(file), *want_section = to_utf8(section), *want_key = to_utf8(key), *new_value = to_utf8(value);
  char line[4096], *out = NULL;
  size_t out_size = 0;
  FILE *f = fopen(name, "r"), *o = open_memstream(&out, &out_size);
  int in_section = 0, found_section = 0, written = 0;
  while (f && fgets(line, sizeof(line), f))
  {
    char copy[4096], *t, *eq;
    strcpy(copy, line);
    t = trim(copy);
    if (*t == '[')
    {
      char *end = strchr(t, ']');
      if (in_section && !written && want_key && new_value)
        fprintf(o, "%s=%s\n", want_key, new_value), written = 1;
      if (end)
        *end = 0;
      in_section = strcasecmp(trim(t + 1), want_section) == 0;
      found_section |= in_section;
      if (in_section && !want_key)
        continue;
    }
    else if (in_section && !want_key)
      continue;
    else if (in_section && *t != ';' && (eq = strchr(t, '=')))
    {
      *eq = 0;
      if (strcasecmp(trim(t), want_key) == 0)
      {
        if (new_value && !written)
          fprintf(o, "%s=%s\n", want_key, new_value);
        written = 1;
        continue;
      }
    }
    fputs(line, o);
    if (line[strlen(line) - 1] != '\n')
      fputc('\n', o);
  }
  if (!written && want_key && new_value)
  {
    if (!found_section)
      fprintf(o, "[%s]\n", want_section);
    fprintf(o, "%s=%s\n", want_key, new_value);
  }
  if (f)
    fclose(f);
  fclose(o);
  f = fopen(name, "w");
  if (f)
  {
    fwrite(out, 1, out_size, f);
    fclose(f);
  }
  free(out);
  free(name);
  free(want_section);
  free(want_key);
  free(new_value);
  errno = f ? 0 : ERROR_ACCESS_DENIED;
  return f != NULL;
}

/* ---- copy and move with progress ---- */

typedef uint32_t (*progress_routine)(int64_t total, int64_t transferred, int64_t stream_size, int64_t stream_transferred, uint32_t stream, uint32_t reason, void *source, void *destination, void *data);

#define PROGRESS_CANCEL 1
#define PROGRESS_STOP 2
#define PROGRESS_QUIET 3

static int copy_file(const char *source, const char *destination, progress_routine progress, void *data, int *cancel, int fail_if_exists)
{
  char buffer[65536];
  struct stat st;
  int in, out, result = 1, quiet = !progress;
  int64_t done = 0;
  ssize_t n;
  if (stat(source, &st) != 0 || (in = open(source, O_RDONLY)) < 0)
  {
    errno = win_error(errno);
    return 0;
  }
  out = open(destination, O_WRONLY | O_CREAT | O_TRUNC | (fail_if_exists ? O_EXCL : 0), st.st_mode & 0777);
  if (out < 0)
  {
    int e = win_error(errno);
    close(in);
    errno = e;
    return 0;
  }
  if (!quiet)
  {
    uint32_t r = progress(st.st_size, 0, st.st_size, 0, 1, 1, NULL, NULL, data);
    quiet = r == PROGRESS_QUIET;
    if (r == PROGRESS_CANCEL || r == PROGRESS_STOP)
      result = -(int)r;
  }
  while (result > 0 && (n = read(in, buffer, sizeof(buffer))) > 0)
  {
    if (write(out, buffer, n) != n)
    {
      result = 0;
      break;
    }
    done += n;
    if (cancel && *cancel)
      result = -PROGRESS_CANCEL;
    else if (!quiet)
    {
      uint32_t r = progress(st.st_size, done, st.st_size, done, 1, 0, NULL, NULL, data);
      quiet = r == PROGRESS_QUIET;
      if (r == PROGRESS_CANCEL || r == PROGRESS_STOP)
        result = -(int)r;
    }
  }
  close(in);
  close(out);
  if (result > 0)
  {
    struct timespec times[2] = {st.st_atim, st.st_mtim};
    utimensat(AT_FDCWD, destination, times, 0);
    errno = 0;
    return 1;
  }
  if (result == -PROGRESS_CANCEL)
    unlink(destination);
  errno = result < 0 ? ERROR_REQUEST_ABORTED : ERROR_ACCESS_DENIED;
  return 0;
}

int CopyFileExW(const wchar *source, const wchar *destination, progress_routine progress, void *data, int *cancel, uint32_t flags)
{
  char *s = to_utf8(source), *d = to_utf8(destination);
  int r = copy_file(s, d, progress, data, cancel, flags & 1);
  int e = errno;
  free(s);
  free(d);
  errno = e;
  return r;
}

/* flags: 1 replace an existing file, 2 copy and delete across file systems. */
int MoveFileWithProgressW(const wchar *source, const wchar *destination, progress_routine progress, void *data, uint32_t flags)
{
  char *s = to_utf8(source), *d = to_utf8(destination);
  struct stat st;
  int r = 0, e;
  if (!(flags & 1) && stat(d, &st) == 0)
    e = ERROR_ALREADY_EXISTS;
  else if (rename(s, d) == 0)
    r = 1, e = 0;
  else if (errno == EXDEV && (flags & 2))
  {
    r = copy_file(s, d, progress, data, NULL, 0);
    e = errno;
    if (r)
      unlink(s);
  }
  else
    e = win_error(errno);
  free(s);
  free(d);
  errno = e;
  return r;
}

/* kernel32 GetConsoleWindow: a console "window" exists when standard output is a terminal. */
void *GetConsoleWindow(void)
{
  return isatty(STDOUT_FILENO) ? (void *)1 : NULL;
}

/* Free and total space of the volume holding the folder. Declared with CharSet.Auto, which Mono passes
 * as UTF-8. */
int GetDiskFreeSpaceEx(const char *folder, int64_t *available, int64_t *total, int64_t *free_bytes)
{
  struct statvfs volume;
  if (statvfs(folder, &volume) != 0)
  {
    errno = win_error(errno);
    return 0;
  }
  if (available)
    *available = (int64_t)volume.f_bavail * volume.f_frsize;
  if (total)
    *total = (int64_t)volume.f_blocks * volume.f_frsize;
  if (free_bytes)
    *free_bytes = (int64_t)volume.f_bfree * volume.f_frsize;
  errno = 0;
  return 1;
}

/* ---- shell file operations ---- */

typedef struct
{
  void *window;
  uint32_t function;
  const wchar *from, *to;
  uint16_t flags;
  int aborted;
  void *name_mappings;
  const wchar *title;
} shell_file_operation;

static int remove_entry(const char *path, const struct stat *st, int type, struct FTW *ftw)
{
  return remove(path);
}

/* Creates the folders of a path that are missing (mkdir -p). */
static void make_folders(char *path)
{
  char *slash;
  for (slash = strchr(path + 1, '/'); slash; slash = strchr(slash + 1, '/'))
  {
    *slash = 0;
    mkdir(path, 0777);
    *slash = '/';
  }
}

/* Copies a file, or a folder with its contents, to the destination path, creating missing folders. */
static int copy_entry(const char *source, const char *destination)
{
  struct stat st;
  DIR *dir;
  struct dirent *entry;
  char *parent = strdup(destination);
  make_folders(parent);
  free(parent);
  if (stat(source, &st) != 0)
    return win_error(errno);
  if (!S_ISDIR(st.st_mode))
    return copy_file(source, destination, NULL, NULL, NULL, 0) ? 0 : errno;
  if (mkdir(destination, st.st_mode & 0777) != 0 && errno != EEXIST)
    return win_error(errno);
  if (!(dir = opendir(source)))
    return win_error(errno);
  while ((entry = readdir(dir)))
  {
    char from[PATH_MAX], to[PATH_MAX];
    int e;
    if (!strcmp(entry->d_name, ".") || !strcmp(entry->d_name, ".."))
      continue;
    snprintf(from, sizeof(from), "%s/%s", source, entry->d_name);
    snprintf(to, sizeof(to), "%s/%s", destination, entry->d_name);
    if ((e = copy_entry(from, to)))
    {
      closedir(dir);
      return e;
    }
  }
  closedir(dir);
  return 0;
}

/* FO_MOVE (1), FO_COPY (2) and FO_DELETE (3) of each file or folder (with its contents) of the
 * double-null-terminated list; copies and moves go to the one destination path, creating missing folders.
 * There is no recycle bin here, so FOF_ALLOWUNDO deletes too. */
int SHFileOperationW(shell_file_operation *operation)
{
  const wchar *item;
  if (operation->function < 1 || operation->function > 3)
    return ERROR_CALL_NOT_IMPLEMENTED;
  for (item = operation->from; item && *item; item += 1)
  {
    char *path = to_utf8(item), *to = operation->to ? to_utf8(operation->to) : NULL;
    int e = 0;
    if (operation->function == 3)
      e = nftw(path, remove_entry, 16, FTW_DEPTH | FTW_PHYS) ? win_error(errno) : 0;
    else if (!to)
      e = ERROR_PATH_NOT_FOUND;
    else if (operation->function == 2)
      e = copy_entry(path, to);
    else
    {
      char *parent = strdup(to);
      make_folders(parent);
      free(parent);
      if (rename(path, to) != 0)
        e = errno == EXDEV ? copy_entry(path, to) : win_error(errno);
    }
    if (operation->function == 1 && !e && access(path, F_OK) == 0)
      e = nftw(path, remove_entry, 16, FTW_DEPTH | FTW_PHYS) ? win_error(errno) : 0;
    free(path);
    free(to);
    if (e)
      return e;
    while (*item)
      item++;
  }
  return 0;
}

/* kernel32 DeleteFileW: removes a file (not a folder). */
int DeleteFileW(const wchar *name)
{
  char *path = to_utf8(name);
  struct stat st;
  int r = stat(path, &st) == 0 && S_ISDIR(st.st_mode) ? (errno = EISDIR, -1) : unlink(path);
  int e = win_error(errno);
  free(path);
  errno = r == 0 ? 0 : e;
  return r == 0;
}

/* kernel32 GetFileAttributesExW (GetFileExInfoStandard): attributes, times and size of a file or folder. */
int GetFileAttributesExW(const wchar *name, int level, uint32_t *data)
{
  char *path = to_utf8(name), *slash;
  find_data found;
  struct stat st;
  int r = stat(path, &st) == 0;
  if (r)
  {
    slash = strrchr(path, '/');
    if (slash && slash != path)
      *slash = 0, fill_find_data(path, slash + 1, &found);
    else
      fill_find_data(".", path, &found);
    memcpy(data, &found, 36);
    errno = 0;
  }
  else
    errno = win_error(errno);
  free(path);
  return r;
}

/* ---- what only Windows itself can answer ---- */

/* Loading a Windows module for its resources: there are none here (ERROR_BAD_EXE_FORMAT). */
void *LoadLibraryExW(const wchar *name, void *file, uint32_t flags)
{
  errno = 193;
  return NULL;
}

/* Authenticode: no file here carries a signature (TRUST_E_NOSIGNATURE). */
uint32_t WinVerifyTrust(void *window, void *action, void *data)
{
  return 0x800B0100u;
}

/* NTFS compression: the volume does not support it (ERROR_INVALID_FUNCTION). */
int DeviceIoControl(void *device, int code, void *in, int in_size, void *out, int out_size, int *returned, void *overlapped)
{
  errno = 1;
  return 0;
}

/* ---- the Windows shell and user interface ----
 * Mono draws its own windows on X11, so these calls have no Windows window, theme or shell to work on. Each
 * answers as Windows does when it can't help: 0, FALSE or a NULL handle, or a failed HRESULT for the
 * COM-style calls, so that the code's own fallback runs. */

#define CANT_HELP(name) \
  intptr_t name() { return 0; }
#define FAILED_HRESULT(name) \
  int32_t name() { return (int32_t)0x80004005; }

CANT_HELP(AppendMenuW) CANT_HELP(AppendMenu) CANT_HELP(BitBlt) CANT_HELP(CloseThemeData) CANT_HELP(CreateCompatibleBitmap)
CANT_HELP(CreateCompatibleDC) CANT_HELP(CreateFontIndirectW) CANT_HELP(CreateIconIndirect) CANT_HELP(DeleteDC)
CANT_HELP(DestroyIcon) CANT_HELP(DrawIconEx)
CANT_HELP(GetComboBoxInfo) CANT_HELP(GetDC) CANT_HELP(GetDesktopWindow) CANT_HELP(GetDlgItem) CANT_HELP(GetFocus) CANT_HELP(GetIconInfo)
CANT_HELP(GetPixel) CANT_HELP(GetScrollInfo) CANT_HELP(GetSystemMenu) CANT_HELP(GetWindowLong) CANT_HELP(GetWindowLongW)
CANT_HELP(GetWindowLongPtr) CANT_HELP(GetWindowLongPtrW) CANT_HELP(GetWindowPlacement) CANT_HELP(GetWindowRect)
CANT_HELP(ImageList_GetIcon) CANT_HELP(InsertMenuItemW) CANT_HELP(LoadImageW) CANT_HELP(OpenThemeData) CANT_HELP(RealGetWindowClassW)
CANT_HELP(ReleaseCapture) CANT_HELP(ReleaseDC) CANT_HELP(SendMessage) CANT_HELP(SendMessageW)
CANT_HELP(SetBkColor) CANT_HELP(SetBkMode) CANT_HELP(SetCapture) CANT_HELP(SetForegroundWindow) CANT_HELP(SetPixel)
CANT_HELP(SetWindowLong) CANT_HELP(SetWindowLongW) CANT_HELP(SetWindowPos) CANT_HELP(SetWindowTheme)
CANT_HELP(SHAddToRecentDocs) CANT_HELP(SHGetFileInfoW) CANT_HELP(ShellExecuteExW) CANT_HELP(StretchBlt) CANT_HELP(SystemParametersInfo)
CANT_HELP(ShutdownBlockReasonCreate) CANT_HELP(ShutdownBlockReasonDestroy)
CANT_HELP(SystemParametersInfoW) CANT_HELP(WindowFromPoint)

FAILED_HRESULT(GetThemeColor) FAILED_HRESULT(GetThemeFont) FAILED_HRESULT(SHCreateItemFromParsingName)
FAILED_HRESULT(SHGetStockIconInfo) FAILED_HRESULT(TaskDialog) FAILED_HRESULT(TaskDialogIndirect)

/* ---- text on Mono's device contexts ----
 * Under Mono, Graphics.GetHdc hands out the libgdiplus graphics itself and Font.ToHfont its libgdiplus font, so
 * DrawTextExW measures and draws through libgdiplus, with the font and text colour that the caller selected into
 * the device context just before, on the same thread. CreateFontIndirect makes a libgdiplus font from the LOGFONT;
 * DeleteObject frees those fonts and leaves every other handle to its owner. */

typedef struct
{
  float x, y, width, height;
} rect_f;

typedef struct created_font
{
  void *font;
  struct created_font *next;
} created_font;

int GdipCreateFontFromLogfontW(void *dc, const void *logfont, void **font);
int GdipDeleteFont(void *font);
int GdipCreateStringFormat(int flags, int language, void **format);
int GdipSetStringFormatAlign(void *format, int align);
int GdipSetStringFormatLineAlign(void *format, int align);
int GdipSetStringFormatTrimming(void *format, int trimming);
int GdipSetStringFormatHotkeyPrefix(void *format, int prefix);
int GdipDeleteStringFormat(void *format);
int GdipMeasureString(void *graphics, const wchar *text, int length, void *font, const rect_f *layout, void *format, rect_f *bounds, int *fitted, int *lines);
int GdipCreateSolidFill(uint32_t argb, void **brush);
int GdipDrawString(void *graphics, const wchar *text, int length, void *font, const rect_f *layout, void *format, void *brush);
int GdipDeleteBrush(void *brush);

static __thread void *selected_font;
static __thread uint32_t text_color;
static __thread created_font *created_fonts;

void *CreateFontIndirect(const void *logfont)
{
  created_font *entry;
  void *font = NULL;
  /* libgdiplus asks for a device context beside the LOGFONT but only checks that one is given */
  if (GdipCreateFontFromLogfontW((void *)logfont, logfont, &font) != 0)
    return NULL;
  entry = malloc(sizeof(created_font));
  entry->font = font;
  entry->next = created_fonts;
  created_fonts = entry;
  return font;
}

int DeleteObject(void *object)
{
  created_font **entry;
  for (entry = &created_fonts; *entry; entry = &(*entry)->next)
    if ((*entry)->font == object)
    {
      created_font *found = *entry;
      *entry = found->next;
      GdipDeleteFont(found->font);
      free(found);
      return 1;
    }
  return 0;
}

/* Memory device contexts are never made here (CreateCompatibleDC answers NULL), so what is selected into a real
 * device context is a font. */
void *SelectObject(void *dc, void *object)
{
  void *previous = selected_font;
  if (!dc)
    return NULL;
  selected_font = object;
  return previous;
}

uint32_t SetTextColor(void *dc, uint32_t color)
{
  uint32_t previous = text_color;
  text_color = color;
  return previous;
}

/* DT_CENTER 1, DT_RIGHT 2, DT_VCENTER 4 and DT_BOTTOM 8 (single lines only), DT_WORDBREAK 0x10, DT_SINGLELINE 0x20,
 * DT_CALCRECT 0x400, DT_NOPREFIX 0x800, DT_END_ELLIPSIS 0x8000, DT_HIDEPREFIX 0x100000. Returns the text height. */
int DrawTextExW(void *dc, const wchar *text, int length, int32_t *rect, uint32_t flags, void *params)
{
  void *format = NULL, *brush = NULL;
  rect_f layout, bounds = { 0, 0, 0, 0 };
  int single = (flags & 0x20) || !(flags & 0x10);
  if (!dc || !selected_font || !text)
    return 0;
  if (length < 0)
    for (length = 0; text[length]; length++)
      ;
  GdipCreateStringFormat(single ? 0x1000 : 0, 0, &format);
  GdipSetStringFormatAlign(format, flags & 1 ? 1 : flags & 2 ? 2 : 0);
  GdipSetStringFormatLineAlign(format, !(flags & 0x20) ? 0 : flags & 4 ? 1 : flags & 8 ? 2 : 0);
  GdipSetStringFormatTrimming(format, flags & 0x8000 ? 3 : 1);
  GdipSetStringFormatHotkeyPrefix(format, flags & 0x800 ? 0 : flags & 0x100000 ? 2 : 1);
  layout.x = rect[0];
  layout.y = rect[1];
  layout.width = rect[2] > rect[0] ? rect[2] - rect[0] : 0;
  layout.height = rect[3] > rect[1] && !(flags & 0x400) ? rect[3] - rect[1] : 0;
  GdipMeasureString(dc, text, length, selected_font, &layout, format, &bounds, NULL, NULL);
  if (flags & 0x400)
  {
    rect[2] = rect[0] + (int)(bounds.width + 0.999f);
    rect[3] = rect[1] + (int)(bounds.height + 0.999f);
  }
  else
  {
    GdipCreateSolidFill(0xFF000000 | (text_color & 0xFF) << 16 | (text_color & 0xFF00) | (text_color >> 16 & 0xFF), &brush);
    GdipDrawString(dc, text, length, selected_font, &layout, format, brush);
    GdipDeleteBrush(brush);
  }
  GdipDeleteStringFormat(format);
  return (int)(bounds.height + 0.999f);
}

/* Screen resolution: the 96 dots per inch of an X display (LOGPIXELSX 88, LOGPIXELSY 90). */
int GetDeviceCaps(void *dc, int index)
{
  return index == 88 || index == 90 ? 96 : 0;
}

uint32_t GetTickCount(void)
{
  struct timespec now;
  clock_gettime(CLOCK_MONOTONIC, &now);
  return (uint32_t)(now.tv_sec * 1000 + now.tv_nsec / 1000000);
}

/* Window class names: Mono's windows have no Windows class name. */
CANT_HELP(GetClassName) CANT_HELP(GetClassNameW)

/* Keeping the system awake: there is no Windows power manager to ask. */
CANT_HELP(SetThreadExecutionState)
