/*
 * Stand-in for Windows' shell32.dll, which Mono lacks: only FindExecutable, the one
 * function that BGEdit calls. Mono loads it as libshell32.so for DllImport("shell32.dll").
 * The program that opens a file by its type on Linux is xdg-open (Debian's xdg-utils).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define MAX_PATH 260
#define SE_ERR_FNF 2
#define SE_ERR_NOASSOC 31

int FindExecutable(const char *file, const char *directory, char *result)
{
	char path[4096];
	const char *dir;
	size_t length;

	result[0] = '\0';
	snprintf(path, sizeof(path), "%s/%s", directory, file);
	if (access(path, F_OK) != 0)
		return SE_ERR_FNF;

	/* look for xdg-open in each folder of PATH */
	for (dir = getenv("PATH"); dir != NULL && *dir != '\0'; dir += length + (dir[length] == ':'))
	{
		length = strcspn(dir, ":");
		snprintf(path, sizeof(path), "%.*s/xdg-open", (int)length, dir);
		if (length > 0 && access(path, X_OK) == 0)
		{
			snprintf(result, MAX_PATH, "%s", path);
			return 42;
		}
	}
	return SE_ERR_NOASSOC;
}
