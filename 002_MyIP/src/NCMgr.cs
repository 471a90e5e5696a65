/*
 * Declares the entry points of the native NCMgr.dll so managed code can start and stop connections
 * and read their state. There are three start/stop pairs: a RAS connection whose kind is chosen by
 * a VpnStrategy value, an OVPN pair and an OpenConnect pair. Each start call takes the server,
 * user and password plus two native handles. Status, error codes and the OVPN error text come back
 * through separate calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace MyIP
{
    internal class NCMgr
    {
        /// <summary>
        /// Each value is passed unchanged as the dwVpnStrategy argument of StartConnection; only
        /// these three values are named.
        /// </summary>
        public enum VpnStrategy: int
        {
            VS_PptpOnly = 1,
            VS_L2tpOnly = 3,
            VS_Ikev2Only = 7,
        }
        /// <summary>
        /// RAS connection states (RASCONNSTATE) as GetRASConnStatus reports them.
        /// </summary>
        public enum RASConnStatus : int
        {
            /// <summary>
            /// Only the connected state is named, for comparison with the value GetRASConnStatus
            /// returns.
            /// </summary>
            CONNECTED = 0x2000,
        }
        #region Win32 API
        /// <summary>
        /// Every import uses Cdecl and CharSet.Unicode, so .NET strings reach the DLL as UTF-16
        /// wide strings. SetLastError lets Marshal.GetLastWin32Error read the native error after
        /// each call. The two IntPtr handles are passed through as raw values.
        /// </summary>
        [DllImport("NCMgr.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int StartConnection(string server, string user, string pass, int dwVpnStrategy, IntPtr hRASConnEvent, IntPtr hRASCloseEvent);

        [DllImport("NCMgr.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int StopConnection();

        [DllImport("NCMgr.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int GetRASConnStatus();

        [DllImport("NCMgr.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern UInt32 GetRASErrorCode();
        
        /// <summary>
        /// Unlike StartConnection, the OVPN and OpenConnect start calls return nothing, so their
        /// outcome has to be read through other calls.
        /// </summary>
        [DllImport("NCMgr.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void StartOVPNConnection(string server, string user, string pass, IntPtr hRASConnEvent, IntPtr hRASCloseEvent);
        
        [DllImport("NCMgr.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void StopOVPNConnection();
        
        [DllImport("NCMgr.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void SetServiceACL();

        /// <summary>
        /// The caller allocates the StringBuilder and passes a length as szBuff; the DLL writes
        /// UTF-16 text into that buffer, so szBuff must not exceed the builder's capacity.
        /// </summary>
        [DllImport("NCMgr.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void GetOVPNErrMsg(System.Text.StringBuilder lpszErrorString, int szBuff);

        [DllImport("NCMgr.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void StartOpenConnect(string server, string user, string pass, IntPtr hRASConnEvent, IntPtr hRASCloseEvent);
        
        [DllImport("NCMgr.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void StopOpenConnect();

        #endregion
    }
}
