/*
 * Stand-in for Windows' user32.dll (a host library these machines lack).
 * The program calls only SendMessage, to switch a control's redrawing off and on (WM_SETREDRAW)
 * and to size list view columns. Under Mono, WinForms has no native window behind that call,
 * so this stand-in accepts the message and answers 0, which the callers treat as "nothing done".
 * Built by PW_Communicator.csproj into libuser32.so; PW_Communicator.exe.config maps both
 * spellings of the DLL name to it.
 */
#include <stdint.h>

intptr_t SendMessage(void *hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    (void)hWnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
