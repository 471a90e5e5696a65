// Stand-in for MicrosoftEdgeWebview2Setup.exe, Microsoft's WebView2 runtime bootstrapper, which
// can't be had here. It installs no runtime: it only registers one the way the real installer
// does, so that InstallHelper's registry check finds it afterwards.
using System;
using Microsoft.Win32;

namespace WebView2Setup
{
	static class Program
	{
		static int Main( string[] args )
		{
			using ( RegistryKey hklm = RegistryKey.OpenBaseKey( RegistryHive.LocalMachine, RegistryView.Registry64 ) )
			using ( RegistryKey key = hklm.CreateSubKey( @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}" ) )
			{
				key.SetValue( "pv", typeof( Program ).Assembly.GetName().Version.ToString() );
			}
			Console.WriteLine( "WebView2 runtime registered (" + string.Join( " ", args ) + ")" );
			return 0;
		}
	}
}
