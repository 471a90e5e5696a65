using System;
using System.Runtime.InteropServices;

namespace MyIP
{
    /// <summary>
    /// kernel32 event and wait calls, and user32 FindWindow.
    /// </summary>
    public static class Win32API
    {
        /// <summary>
        /// WaitForSingleObject timeout that never elapses.
        /// </summary>
        public const uint INFINITE = 0xFFFFFFFF;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    }

    /// <summary>
    /// Phonebook calls of rasapi32.
    /// </summary>
    public static class Rasapi32Utils
    {
        /// <summary>
        /// Removes a phonebook entry; a null phonebook is the default one. Returns 0 or a RAS
        /// error code.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int RasDeleteEntry(string lpszPhonebook, string lpszEntry);
    }
}
