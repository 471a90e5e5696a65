using System;
using System.IO;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyIP.Tests
{
	/// <summary>
	/// The client's non-WPF classes, with the settings key and Config.AppConfigPath pointed at
	/// a fresh key and folder for each test.
	/// </summary>
	public class ClientTests : IDisposable
	{
		readonly string _dir = Path.Combine( Path.GetTempPath(), "myip-tests-" + Guid.NewGuid().ToString( "N" ) );

		public ClientTests()
		{
			Registry.CurrentUser.DeleteSubKeyTree( Constants.SETTINGS_REGKEY, false );
			Directory.CreateDirectory( _dir );
			Config.AppConfigPath = _dir;
		}

		public void Dispose()
		{
			Registry.CurrentUser.DeleteSubKeyTree( Constants.SETTINGS_REGKEY, false );
			Directory.Delete( _dir, true );
		}

		[Fact]
		public void ReadRegistoryTurnsTheShippedConfigIntoDefaultsAndKeepsLaterChanges()
		{
			File.Copy( "config.xml", Config.ConfigDatPath );

			UserDataHolder.ReadRegistory();

			Assert.False( File.Exists( Config.ConfigDatPath ) );
			UserSettings data = UserDataHolder.Data;
			Assert.Equal( "relay.example", data.SSHOST );
			Assert.Equal( 443, data.SSPORT );
			Assert.Equal( 1, data.SAVEINFO );
			Assert.Equal( "IKEv2", data.VPNSTRATEGYNAME );
			Assert.Equal( "", Util.pwddec( data.RADPASS ) );

			data.VPNSTRATEGY = 3;
			UserDataHolder.ReadRegistory();
			Assert.Equal( "L2TP", UserDataHolder.Data.VPNSTRATEGYNAME );
		}

		[Fact]
		public void ServerListLoadsTheShippedServers()
		{
			File.Copy( "serverlist.xml", Config.ServerlistPath );

			ServerList.LoadData();

			Assert.Equal( 2, ServerList.ServerNode.Count );
			Assert.Equal( "relay.example", ServerList.ServerNode[0].Attributes.GetNamedItem( "host" ).Value );
			Assert.Equal( "0", ServerList.ServerNode[1].Attributes.GetNamedItem( "status" ).Value );
		}

		[Fact]
		public void UpdateUriReadsVersionAndUrlAndIgnoresABrokenFile()
		{
			File.WriteAllText( Config.UpdateXmlPath, "<Update><Windows LatestVersion=\"2.1.0\"><Download url=\"https://update.example/myip.msi\"/></Windows></Update>" );
			UpdateUri.LoadData();
			Assert.Equal( new Version( 2, 1, 0 ), UpdateUri.version );
			Assert.Equal( "https://update.example/myip.msi", UpdateUri.downloadurl );

			File.WriteAllText( Config.UpdateXmlPath, "<Update><Windows>" );
			UpdateUri.LoadData();
			Assert.Equal( new Version( 2, 1, 0 ), UpdateUri.version );
		}

		[Fact]
		public void JSonUtilDefaultsAnAbsentKeyAndThrowsOnAnUnparsableOne()
		{
			JObject jo = JObject.Parse( "{\"result\":\"yes\",\"message\":\"ok\"}" );

			Assert.Equal( "ok", JSonUtil.getStringParam( "message", jo ) );
			Assert.Equal( "", JSonUtil.getStringParam( "Message", jo ) );
			Assert.Equal( 0, JSonUtil.getIntParam( "code", jo ) );
			Assert.False( JSonUtil.getBooleanParam( "flag", jo ) );
			Assert.Throws<FormatException>( () => JSonUtil.getIntParam( "result", jo ) );
		}

		[Fact]
		public void PasswordRoundTripsAndThePlaceholderDecodesEmpty()
		{
			string stored = Util.pwdenc( "pässwörd:1" );

			Assert.NotEqual( "pässwörd:1", stored );
			Assert.Equal( "pässwörd:1", Util.pwddec( stored ) );
			Assert.Equal( "", Util.pwddec( "RADPASS_PLACEHOLDER" ) );
			Assert.Equal( "", Util.pwddec( "" ) );
		}

		[Fact]
		public void AuthHostIsOverriddenFromTheSettingsKeyAndFallsBack()
		{
			Assert.Equal( "https://myipauth.isp.example/auth", Constants.AuthHostURL );

			using ( RegistryKey key = Registry.CurrentUser.CreateSubKey( Constants.SETTINGS_REGKEY ) )
			{
				key.SetValue( "AUTHHOST", "http://127.0.0.1:8080/auth" );
			}
			Assert.Equal( "http://127.0.0.1:8080/auth", Constants.AuthHostURL );
		}
	}
}
