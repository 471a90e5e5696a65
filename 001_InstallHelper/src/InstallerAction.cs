using System.Diagnostics;
using System.IO;

namespace InstallHelper
{
	/// <summary>
	/// Setup-time install steps run by Program.Main.
	/// </summary>
	class InstallerAction
	{
		/// <summary>
		/// Starts the WebView2 bootstrapper found in dir silently and waits for it to end.
		/// </summary>
		public void InstallWebView2( string dir )
		{
			ProcessStartInfo info = new ProcessStartInfo( Path.Combine( dir, "MicrosoftEdgeWebview2Setup.exe" ), "/silent /install" );
			info.UseShellExecute = false;
			using ( Process process = Process.Start( info ) )
			{
				process.WaitForExit();
			}
		}
	}
}
