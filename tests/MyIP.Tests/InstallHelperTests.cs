using System;
using System.IO;
using InstallHelper;
using Microsoft.Win32;
using Xunit;

namespace MyIP.Tests
{
	public class InstallHelperTests
	{
		const string ClientKey = @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";

		static void DeleteClientKey()
		{
			using ( RegistryKey hklm = RegistryKey.OpenBaseKey( RegistryHive.LocalMachine, RegistryView.Registry64 ) )
			{
				hklm.DeleteSubKeyTree( ClientKey, false );
			}
		}

		[Fact]
		public void InstallsWebView2ThroughTheBootstrapperBesideTheHelper()
		{
			DeleteClientKey();
			try
			{
				Assert.False( Program.IsWebView2Install() );

				new InstallerAction().InstallWebView2( Path.GetDirectoryName( typeof( Program ).Assembly.Location ) );

				Assert.True( Program.IsWebView2Install() );
			}
			finally
			{
				DeleteClientKey();
			}
		}
	}
}
