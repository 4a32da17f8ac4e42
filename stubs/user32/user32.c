/*
 * Stand-in for the three user32.dll functions that SmartUpdate P/Invokes (Win32Native and
 * CommonTool). Mono on Linux has no user32, so this is built into libuser32.dll.so beside the
 * managed outputs. Plain answers: no window is ever minimised, and the calls succeed.
 */
#include <stdint.h>

int32_t GetWindowLong(void *hWnd, int32_t nIndex)
{
    (void)hWnd;
    (void)nIndex;
    return 0;
}

int32_t ShowWindow(void *hWnd, int32_t nCmdShow)
{
    (void)hWnd;
    (void)nCmdShow;
    return 1;
}

void *SetForegroundWindow(void *hWnd)
{
    return hWnd;
}
