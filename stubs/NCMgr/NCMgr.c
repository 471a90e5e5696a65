/*
 * Stand-in for NCMgr.dll, the maker's native connection manager over Windows RAS, which can't be
 * had. It dials nothing: StartConnection records a connected state and signals the client's
 * connect event, StopConnection records a disconnected state and signals the close event that
 * StartConnection kept. Exports the four functions the client calls, cdecl with UTF-16 strings as
 * NCMgr.cs declares them. Built for 64-bit Windows with mingw-w64 by build.sh.
 */
#include <windows.h>

#define RASCS_CONNECTED    0x2000
#define RASCS_DISCONNECTED 0x2001

static HANDLE close_event = NULL;
static volatile LONG conn_status = RASCS_DISCONNECTED;

__declspec(dllexport) int __cdecl StartConnection(const wchar_t *server, const wchar_t *user, const wchar_t *pass,
                                                  int vpn_strategy, HANDLE conn_event, HANDLE close)
{
    (void)server; (void)user; (void)pass; (void)vpn_strategy;
    close_event = close;
    conn_status = RASCS_CONNECTED;
    SetEvent(conn_event);
    return 0;
}

__declspec(dllexport) int __cdecl StopConnection(void)
{
    conn_status = RASCS_DISCONNECTED;
    if (close_event != NULL)
        SetEvent(close_event);
    return 0;
}

__declspec(dllexport) int __cdecl GetRASConnStatus(void)
{
    return conn_status;
}

/* The stand-in never fails to dial, so no RAS error is ever recorded. */
__declspec(dllexport) UINT32 __cdecl GetRASErrorCode(void)
{
    return 0;
}
