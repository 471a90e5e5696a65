/*
 * Checks the machine-wide registry for the WebView2 runtime and, if it is missing, has
 * InstallerAction install it from the executable's folder, then shows any first argument.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace InstallHelper
{
	static class Program
	{
		[STAThread]
		static void Main( string[] args )
		{
			InstallerAction installer_action = new InstallerAction();
			string install_dir = AppDomain.CurrentDomain.BaseDirectory;

			if ( ! IsWebView2Install() )
			{
				installer_action.InstallWebView2( install_dir );
			}

			// The first argument, if given, is shown whether or not an install ran.
			if ( 0 < args.Length )
			{
				MessageBox.Show( args[0] );
			}
		}

		public static bool IsWebView2Install()
		{
			RegistryKey _HKLM64 = RegistryKey.OpenBaseKey( RegistryHive.LocalMachine, RegistryView.Registry64 );
			RegistryKey _HKLM32 = RegistryKey.OpenBaseKey( RegistryHive.LocalMachine, RegistryView.Registry32 );

			RegistryKey key = _HKLM32.OpenSubKey( @"SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}", false );
			// If the 32-bit view lacks the key, the 64-bit view is tried under WOW6432Node; a hit
			// in either counts as installed.
			if ( key == null )
				key = _HKLM64.OpenSubKey( @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}", false );

			_HKLM32.Close();
			_HKLM64.Close();

			if ( key == null )
				return false;
			key.Close();

			return true;
		}
	}
}
