using Newtonsoft.Json.Linq;
using SBCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace MyIP
{
    /// <summary>
    /// The start: reads the settings, puts up the tray icon, checks for an update off the UI
    /// thread and shows the login window. Also signs in and keeps the connection window.
    /// </summary>
    public partial class App : Application
    {
        public static NotifyIconWrapper NotifyIcon;

        /// <summary>
        /// When set, the main window closes without asking first.
        /// </summary>
        public static bool ExitThrough = false;

        private static ConnectionWindow _connectionWindow;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            UserDataHolder.ReadRegistory();
            // MainWindow's constructor calls changeicon, so the tray icon comes first.
            NotifyIcon = new NotifyIconWrapper();
            Task.Factory.StartNew(CheckUpdate);
            MainWindow = new MainWindow();
            MainWindow.Show();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            NotifyIcon.Dispose();
        }

        private void CheckUpdate()
        {
            try
            {
                Directory.CreateDirectory(Config.AppConfigPath);
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(Constants.update_url, Config.UpdateXmlPath);
                }
            }
            catch (Exception ex)
            {
                SystemLog.WriteLine(ex);
            }
            UpdateUri.LoadData();

            // Below the Loaded priority, so MainWindow.Window_Loaded has collapsed the update row
            // before it is shown again here.
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)delegate ()
            {
                if (UpdateUri.IsNeedForceUpdate)
                {
                    MessageBox.Show("マイIPのアップデートが必要です。\r\n最新版をインストールしてください。", "マイIP", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    ExitThrough = true;
                    MainWindow.Close();
                }
                else if (UpdateUri.IsNeedUpdate)
                {
                    MainWindow main = (MainWindow)MainWindow;
                    main.MainGrid.RowDefinitions[2].Height = new GridLength(30);
                    main.Height += 30;
                }
            });
        }

        /// <summary>
        /// Signs in with the stored RADUSER and RADPASS. Called on the UI thread with the login
        /// inputs locked; the request runs off the UI thread.
        /// </summary>
        public static void Auth()
        {
            MainWindow main = (MainWindow)Current.MainWindow;
            main.LoadingImage.Visibility = Visibility.Visible;
            main.ServerLoadingMessage.Visibility = Visibility.Visible;
            Dictionary<string, string> form = new Dictionary<string, string>
            {
                { "user", UserDataHolder.Data.RADUSER },
                { "pass", Util.pwddec(UserDataHolder.Data.RADPASS) },
            };

            Task.Factory.StartNew(() =>
            {
                bool answered = false;
                int result = 0;
                string message = "";
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        HttpResponseMessage response = client.PostAsync(Constants.AuthHostURL, new FormUrlEncodedContent(form)).Result;
                        JObject jo = JObject.Parse(response.Content.ReadAsStringAsync().Result);
                        result = JSonUtil.getIntParam("result", jo);
                        message = JSonUtil.getStringParam("message", jo);
                        answered = true;
                    }
                }
                catch (Exception ex)
                {
                    SystemLog.WriteLine(ex);
                }

                main.Dispatcher.BeginInvoke((Action)delegate ()
                {
                    main.LoadingImage.Visibility = Visibility.Hidden;
                    main.ServerLoadingMessage.Visibility = Visibility.Hidden;
                    if (!answered)
                    {
                        MessageBox.Show("認証サーバーに接続できませんでした。\r\nネットワークの接続を確認してください。", "マイIP", MessageBoxButton.OK, MessageBoxImage.Error);
                        main.UnlockWindow();
                    }
                    else if (result == 1)
                    {
                        UserDataHolder.CurrentSelectHost = UserDataHolder.Data.SSHOST;
                        _connectionWindow = new ConnectionWindow();
                        _connectionWindow.Closed += delegate { _connectionWindow = null; };
                        _connectionWindow.Show();
                        main.Hide();
                    }
                    else
                    {
                        MessageBox.Show(message, "マイIP", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        main.DoLogOut();
                        main.UnlockWindow();
                    }
                });
            });
        }

        /// <summary>
        /// The open connection window, or null.
        /// </summary>
        public static ConnectionWindow ConnectionWindow()
        {
            return _connectionWindow;
        }

        public static void CloseConnectionWindow()
        {
            if (_connectionWindow != null)
            {
                _connectionWindow.Close();
            }
        }

        public static Version GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
