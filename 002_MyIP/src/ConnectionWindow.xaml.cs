/*
 * Runs the VPN connect window. A click in the idle state starts a background attempt that hands
 * fresh Win32 event handles to NCMgr; a click while connecting or connected signals the close
 * event instead. Two watcher tasks wait on those events: the connect watcher confirms the RAS
 * link, starts the elapsed-time clock and fetches the public address, and the close watcher
 * cancels it and resets the UI. _statConnect is set only through ChangeConnButtonImg and decides
 * what the next click does. Every control update from a worker thread goes through the Dispatcher.
 */
using Microsoft.Win32;
using SBCommon;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using MyIP;
using Newtonsoft.Json.Linq;

namespace MyIP
{
    public partial class ConnectionWindow : Window
    {
        /// <summary>
        /// Attempt counter checked by doConnection; once it exceeds 4, the failure message is shown
        /// and the counter returns to 0.
        /// </summary>
        private int _retryCnt;

        /// <summary>
        /// doConnection wraps it back to 0 once it reaches 5, and a give-up resets it.
        /// </summary>
        private int _VPNSTRATEGIES_INDEX;

        /// <summary>
        /// Strategy of the attempt in progress, copied from user data; a value above 0 is what lets
        /// StartConnection and StopConnection call NCMgr.
        /// </summary>
        private int _CURRENT_VPNSTRATEGY;

        private int[] _VPNSTRATEGIES = new int[3] { 7, 3, 1 };

        /// <summary>
        /// Only ever disarmed and disposed by the click handler when the user stops a connection.
        /// </summary>
        private Timer _AutoConnectionTimer;

        /// <summary>
        /// Auto-reset, initially unsignaled; StaRASEvent replaces this and the close event before
        /// each attempt, and both are passed to NCMgr.StartConnection.
        /// </summary>
        private nint _hRASConnectEvent = Win32API.CreateEvent(IntPtr.Zero, false, false, null);

        /// <summary>
        /// Signalling it wakes the close watcher, which tears the connection state down.
        /// </summary>
        private nint _hRASCloseEvent = Win32API.CreateEvent(IntPtr.Zero, false, false, null);

        private nint _hAutoConnectEvent = Win32API.CreateEvent(IntPtr.Zero, false, false, null);

        /// <summary>
        /// Button state: 0 idle, 1 connecting, 2 connected; written only inside ChangeConnButtonImg
        /// on the UI thread.
        /// </summary>
        private int _statConnect = 0;

        /// <summary>
        /// Pointer offset inside the window, captured on the first move of a drag; 0,0 doubles as
        /// the "not yet captured" marker.
        /// </summary>
        private double _preX = 0.0;

        private double _preY = 0.0;

        private bool _InMove = false;

        /// <summary>
        /// Cancelled whenever the button enters state 0 or 2.
        /// </summary>
        private CancellationTokenSource _textUpdateTokenSource;

        /// <summary>
        /// One-second tick that advances _elapsedts; created once and then only re-armed or
        /// stopped.
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// Cancellation source for the connect watcher; created lazily there and disposed in its
        /// finally, while the close watcher cancels it.
        /// </summary>
        private CancellationTokenSource _tokenSource;

        /// <summary>
        /// True when the stop came from the button, so the close watcher can tell a user stop from
        /// a dropped link.
        /// </summary>
        private bool _userCancel;

        private TimeSpan _elapsedts = TimeSpan.Zero;

        /// <summary>
        /// Captured by connectionButton_Initialized; ChangeConnButtonImg writes its Source, so it
        /// must be set before the first state change.
        /// </summary>
        private Image _connectionButtonImg;


        /// <summary>
        /// Fire-and-forget WebView2 start-up using Config.GAFolder as its user data folder, which
        /// Window_Loaded creates first; any failure is swallowed and the view stays empty.
        /// </summary>
        private async void InitializeAsync()
        {
            try
            {
                var environment = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(userDataFolder: Config.GAFolder);
                await webView2.EnsureCoreWebView2Async(environment);
                webView2.Source = new Uri(Constants.GAHOST);
            }
            catch
            {
            }
        }

        protected void doConnection()
        {
            // Runs off the UI thread because it sleeps and the give-up path blocks on
            // Dispatcher.Invoke inside ChangeConnButtonImg.
            Task.Factory.StartNew(() =>
            {
                if (_retryCnt > 4)
                {
                    this.Dispatcher.BeginInvoke((Action)delegate ()
                    {
                        string s = $"VPN接続に失敗しました。\r\nご利用のネットワーク上でVPNの通信が制限されている可能性があります。ブロードバンドルーターのVPNパススルー設定の確認、およびご契約のプロバイダーにVPN通信が制限されていないかご相談ください。\r\nVPNの通信が制限されている場合は、ネットワークを変更して再度VPN接続を行ってください。";
                        System.Windows.MessageBox.Show(this, s, "マイIP",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    });
                    // The button returns to idle while the message box is still queued on the
                    // dispatcher.
                    ChangeConnButtonImg(0);
                    _retryCnt = 0;
                    _VPNSTRATEGIES_INDEX = 0;
                    return;
                }
                ChangeConnButtonImg(1);
                // Event handles must be recreated and both watchers started before NCMgr gets the
                // handles in StartConnection.
                StaRASEvent();
                this.Dispatcher.BeginInvoke((Action)delegate ()
                {
                    // Re-enabled here, after state 1 is set, so a second click now takes the stop
                    // path instead of starting another attempt.
                    ConnectionButton.IsEnabled = true;
                });
                // Half-second pause before the strategy is read and the connection is started.
                Thread.Sleep(500);

                _CURRENT_VPNSTRATEGY = UserDataHolder.Data.VPNSTRATEGY;
                Console.WriteLine("StartCOnnection : " + _CURRENT_VPNSTRATEGY.ToString());

                if (_VPNSTRATEGIES_INDEX >= 5)
                {
                    _VPNSTRATEGIES_INDEX = 0;
                }

                StartConnection(_CURRENT_VPNSTRATEGY);
            });

        }


        public ConnectionWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IsAutoText.Text = UserDataHolder.Data.VPNSTRATEGYNAME;
            ProgressPanel.Visibility = Visibility.Collapsed;
            ServerText.Text = UserDataHolder.CurrentSelectHost;

            try
            {
                if (!Directory.Exists(Config.GAFolder))
                {
                    Directory.CreateDirectory(Config.GAFolder);
                }



            }
            catch
            {

            }


            InitializeAsync();


            // Runs last, so an auto-started click sees the loaded host and strategy.
            ConnectCheck();
        }

        private void ConnectCheck()
        {

            if (UserDataHolder.Data.AUTOSTART == 1)
            {
                // Posted rather than called directly, so the click runs after loading finishes; it
                // goes through the same handler as a real click.
                this.Dispatcher.BeginInvoke((Action)delegate { ConnectionButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, ConnectionButton)); });

            }

        }

        private void Window_Initialized(object sender, EventArgs e)
        {

            // The update banner row starts hidden and the window 30 units shorter; both are
            // restored together if an update turns out to be needed.
            MainGrid.RowDefinitions[2].Height = new GridLength(0);
            this.Height -= 30;

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(1000);
                if (UpdateUri.IsNeedUpdate)
                {
                    this.Dispatcher.BeginInvoke((Action)delegate { MainGrid.RowDefinitions[2].Height = new GridLength(30); updateLinkText.Text = "v" + UpdateUri.version.ToString(3) + "にアップデートしてください"; this.Height += 30; });

                }
            });
        }

        private void minimizelbl_MouseDown(object sender, MouseButtonEventArgs e)
        {

            this.WindowState = WindowState.Minimized;
        }

        private void HeaderPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing the stored offset makes the next move capture a new grab point.
            _preX = 0;
            _preY = 0;
            _InMove = true;
        }

        private void HeaderPanel_MouseMove(object sender, MouseEventArgs e)
        {

            if (!_InMove)
            {
                return;
            }

            // A released button ends the drag even if MouseUp was missed.
            if (e.LeftButton == MouseButtonState.Released)
            {
                _InMove = false;
                _preX = 0;
                _preY = 0;
                return;
            }

            if (_preX == 0 && _preY == 0)
            {
                _preX = e.GetPosition(this).X;
                _preY = e.GetPosition(this).Y;
            }

            // The window moves by the pointer's shift from the grab point; grabbing at (40,10) and
            // moving to (45,12) moves the window 5 right and 2 down, which puts the grab point
            // back under the pointer.
            double X = this.Left + (e.GetPosition(this).X - _preX);
            double Y = this.Top + (e.GetPosition(this).Y - _preY);
            this.Left = X;
            this.Top = Y;
        }

        private void SettingsPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SettingsPanel.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Maps a state to the button image, bar colour, status text and panel locks.
        /// Dispatcher.Invoke blocks the calling worker until the UI has changed, so _statConnect is
        /// current before the worker goes on. Callers pass only 0, 1 or 2.
        /// </summary>
        private void ChangeConnButtonImg(int status)
        {
            this.Dispatcher.Invoke(() =>
            {
                _statConnect = status;
                BitmapImage bitmapImage = new BitmapImage();
                switch (status)
                {
                    case 0:
                        if (_textUpdateTokenSource != null)
                        {
                            _textUpdateTokenSource.Cancel();
                        }

                        bitmapImage.BeginInit();
                        bitmapImage.UriSource = new Uri("pack://application:,,,/ico/connect/connect_button_gray.png");
                        bitmapImage.EndInit();
                        // Server and settings choices are unlocked only when idle; states 1 and 2
                        // lock them.
                        ServerInfoPanel.IsEnabled = true;
                        SettingsPanel.IsEnabled = true;
                        connectionText.Text = "未接続";
                        connectionBar.Background = new SolidColorBrush(Color.FromArgb(255, 187, 187, 187));
                        App.NotifyIcon.changeicon(IconState.NOT_CONNECTED);


                        // Shared flag that the rest of the app reads for the connection state;
                        // only states 0 and 2 change it.
                        UserDataHolder.IsConnection = false;
                        break;
                    case 1:
                        bitmapImage.BeginInit();
                        bitmapImage.UriSource = new Uri("pack://application:,,,/ico/connect/connect_button_orange.png");
                        bitmapImage.EndInit();
                        ServerInfoPanel.IsEnabled = false;
                        SettingsPanel.IsEnabled = false;
                        connectionBar.Background = new SolidColorBrush(Color.FromArgb(255, 255, 155, 0));
                        connectionText.Text = "接続中";
                        break;
                    case 2:
                        if (_textUpdateTokenSource != null)
                        {
                            _textUpdateTokenSource.Cancel();
                        }

                        bitmapImage.BeginInit();
                        bitmapImage.UriSource = new Uri("pack://application:,,,/ico/connect/connect_button_green.png");
                        bitmapImage.EndInit();
                        ServerInfoPanel.IsEnabled = false;
                        SettingsPanel.IsEnabled = false;
                        connectionText.Text = "接続中";
                        connectionBar.Background = new SolidColorBrush(Color.FromArgb(255, 118, 197, 0));
                        UserDataHolder.CurrentStatus = 1;
                        App.NotifyIcon.changeicon(UserDataHolder.CurrentStatus);

                        UserDataHolder.IsConnection = true;
                        break;
                }

                this._connectionButtonImg.Source = bitmapImage;
            });
        }

        /// <summary>
        /// An empty address also blanks the server name, which marks the link as down; otherwise
        /// the selected host is shown beside the address.
        /// </summary>
        private void ChangeIPAddr(string ipaddr)
        {
            this.Dispatcher.BeginInvoke((Action)delegate ()
            {
                ServerText.Text = UserDataHolder.CurrentSelectHost;
                if (ipaddr == "")
                {
                    ServerText.Text = "";
                }
                IPAddrText.Text = ipaddr;
            });
        }

        private void UpdateTime(string time)
        {
            this.Dispatcher.BeginInvoke((Action)delegate ()
            {
                TimeText.Text = time;
            });
        }

        /// <summary>
        /// A TESTHOST registry value, if present, overwrites the stored server host before
        /// connecting.
        /// </summary>
        private void StartConnection(int vpnstrategy)
        {

            // test
            object o = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Constants.SETTINGS_REGKEY).GetValue("TESTHOST");
            if (o != null)
            {
                UserDataHolder.Data.SSHOST = o.ToString();
            }

            // A strategy of 0 or less starts nothing, so no event is signalled by NCMgr and the
            // connect watcher waits until its timeout.
            if (vpnstrategy > 0)
            {
                NCMgr.StartConnection(UserDataHolder.Data.SSHOST, UserDataHolder.Data.RADUSER, Util.pwddec(UserDataHolder.Data.RADPASS), vpnstrategy, _hRASConnectEvent, _hRASCloseEvent);
            }
        }

        private void StopConnection()
        {
            if (_CURRENT_VPNSTRATEGY > 0)
            {
                NCMgr.StopConnection();
            }
        }

        private void ConnectionButton_Click(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("raise ConnectionButton_Click status: " + _statConnect.ToString());
            // States 1 and 2 share the stop path, so a user can abort an attempt that is still
            // connecting.
            switch (_statConnect)
            {
                case 0:
                    // Cleared before a new attempt so a later drop is treated as a failure rather
                    // than a user stop.
                    _userCancel = false;
                    _retryCnt = 0;
                    // Disabled until doConnection has set state 1, which blocks a double click
                    // from starting two attempts.
                    ConnectionButton.IsEnabled = false;
                    doConnection();
                    break;
                case 1:
                case 2:
                    System.Console.WriteLine("1");
                    _userCancel = true;
                    System.Console.WriteLine("2");

                    System.Console.WriteLine("3");
                    // Dispose alone could let a queued callback run, so the timer is disarmed
                    // first.
                    if (_AutoConnectionTimer != null)
                    {
                        System.Console.WriteLine("4");
                        _AutoConnectionTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        _AutoConnectionTimer.Dispose();
                        _AutoConnectionTimer = null;
                    }
                    System.Console.WriteLine("5");
                    StopConnection();
                    System.Console.WriteLine("6");
                    System.Console.WriteLine("7");
                    // Wakes the close watcher, which cancels the connect watcher and returns the
                    // button to idle.
                    Win32API.SetEvent(_hRASCloseEvent);
                    System.Console.WriteLine("8");

                    break;
            }

        }

        private void connectionButton_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Closes and recreates both events so a signal left over from a previous attempt cannot
        /// wake the new watchers, then starts the connect watcher and the close watcher.
        /// </summary>
        private void StaRASEvent()
        {
            Win32API.CloseHandle(_hRASConnectEvent);
            Win32API.CloseHandle(_hRASCloseEvent);
            _hRASConnectEvent = Win32API.CreateEvent(IntPtr.Zero, bManualReset: false, bInitialState: false, null);
            _hRASCloseEvent = Win32API.CreateEvent(IntPtr.Zero, bManualReset: false, bInitialState: false, null);
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (_tokenSource == null)
                    {
                        _tokenSource = new CancellationTokenSource();
                    }
                    if (_tokenSource != null)
                    {
                        SystemLog.WriteLine("ThrowIfCancellationRequested");
                        _tokenSource.Token.ThrowIfCancellationRequested();
                    }

                    Console.WriteLine("RASConnectEvent set");

                    // Wait in milliseconds; a registry value overrides the 60000 default, and a
                    // value that won't convert keeps the default.
                    object v = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Constants.SETTINGS_REGKEY).GetValue("RASCONNECTION_TIMEOUT");
                    uint waittimeout = 60000;
                    if (v != null)
                    {
                        try
                        {
                            waittimeout = Convert.ToUInt32(v);
                        }
                        catch
                        {

                        }
                    }

                    // Returns when NCMgr or the close watcher signals the event, or with
                    // WAIT_TIMEOUT when the wait runs out.
                    uint waitResult = Win32API.WaitForSingleObject(_hRASConnectEvent, waittimeout);
                    Console.WriteLine("RASConnectEvent recv");
                    // On WAIT_TIMEOUT the connection is stopped and the watcher gives up without
                    // changing the button.
                    if (waitResult == Constants.WAIT_TIMEOUT)
                    {
                        Console.WriteLine("RASConnectEvent WAIT TIMEOUT");
                        SystemLog.WriteLine("Connect Event WAIT TIMEOUT");
                        StopConnection();
 
                        return;
                    }
                    // A wake-up from the close watcher lands here with cancellation already
                    // requested, so this throws and the address is cleared.
                    if (_tokenSource != null)
                    {
                        SystemLog.WriteLine("ThrowIfCancellationRequested");
                        _tokenSource.Token.ThrowIfCancellationRequested();
                    }
                    // A signal without a CONNECTED RAS status means the attempt failed, so it is
                    // stopped before any UI shows success.
                    if (_CURRENT_VPNSTRATEGY > 0 && NCMgr.GetRASConnStatus() != (int)NCMgr.RASConnStatus.CONNECTED)
                    {
                        NCMgr.StopConnection();
                        return;
                    }
                    if (_tokenSource != null)
                    {
                        SystemLog.WriteLine("ThrowIfCancellationRequested");
                        _tokenSource.Token.ThrowIfCancellationRequested();
                    }
                    ChangeConnButtonImg(2);
                    if (_tokenSource != null)
                    {
                        SystemLog.WriteLine("ThrowIfCancellationRequested");
                        _tokenSource.Token.ThrowIfCancellationRequested();
                    }
                    // The timer is built stopped and reused across connections; each connection
                    // only resets the count and re-arms it.
                    if (_timer == null)
                    {
                        TimerCallback timerDelegate = delegate
                        {
                            _elapsedts = _elapsedts.Add(new TimeSpan(0, 0, 1));
                            UpdateTime(_elapsedts.ToString());
                        };
                        _timer = new Timer(timerDelegate, null, Timeout.Infinite, Timeout.Infinite);
                    }
                    _elapsedts = TimeSpan.Zero;
                    UpdateTime(DateTime.Now.ToString());
                    // The first tick fires at once, so the display goes from the current time to
                    // "00:00:01" and then counts up one second per tick.
                    _timer.Change(0, 1000);

                    if (_tokenSource != null)
                    {
                        _tokenSource.Token.ThrowIfCancellationRequested();
                    }
                    try
                    {
                        using WebResponse response = WebRequest.Create(Constants.remote_addr_url).GetResponse();
                        using Stream responseStream = response.GetResponseStream();
                        using StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
                        string text = streamReader.ReadToEnd();
                        char[] separator = new char[3] { ':', '\r', '\n' };
                        string[] fields = text.Split(separator);
                        if (fields.Length >= 2)
                        {
                            string ipaddr = fields[1];
                            ChangeIPAddr(ipaddr);
                        }
                    }
                    catch (Exception e)
                    {
                        SystemLog.WriteLine(e);
                        // A connection whose address can't be fetched is torn down.
                        StopConnection();
                        return;
                    }
                    if (_tokenSource != null)
                    {
                        SystemLog.WriteLine("ThrowIfCancellationRequested");
                        _tokenSource.Token.ThrowIfCancellationRequested();
                    }
                }
                catch (OperationCanceledException ex)
                {
                    SystemLog.WriteLine(SystemLog.LOG_LEVEL.WARN, ex);
                    ChangeIPAddr("");
                }
                catch (Exception ex)
                {
                    SystemLog.WriteLine(ex);
                }
                finally
                {
                    // Disposal lets the next attempt create a fresh, uncancelled source.
                    if (_tokenSource != null)
                    {
                        _tokenSource.Dispose();
                        _tokenSource = null;
                    }
                }
            });
            // Waits without a timeout, so this task lives until a stop signals the close event.
            Task.Factory.StartNew(() =>
            {
                Console.WriteLine("RASCloseEvent set");
                Win32API.WaitForSingleObject(_hRASCloseEvent, Win32API.INFINITE);
                Console.WriteLine("RASCloseEvent recv");
                if (_tokenSource != null)
                {
                    // Cancel comes before the connect event is set, so the connect watcher wakes
                    // already cancelled and takes the OperationCanceledException path.
                    _tokenSource.Cancel();
                }
                Win32API.SetEvent(_hRASConnectEvent);
                if (_userCancel)
                {
                    ChangeConnButtonImg(0);
                }
                ChangeIPAddr("");
                if (_timer != null)
                {
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                UpdateTime("00:00:00");
                uint errorCode = NCMgr.GetRASErrorCode();
                // With no user cancel and no RAS error, 926 is substituted so the failure message
                // is still shown for an unexpected drop.
                if (!_userCancel && errorCode == 0)
                {
                    errorCode = 926u;
                }
                if (errorCode > 0)
                {
                    this.Dispatcher.BeginInvoke((Action)delegate ()
                    {
                        string s = $"VPN接続に失敗しました。\r\nご利用のネットワーク上でVPNの通信が制限されている可能性があります。ブロードバンドルーターのVPNパススルー設定の確認、およびご契約のプロバイダーにVPN通信が制限されていないかご相談ください。\r\nVPNの通信が制限されている場合は、ネットワークを変更して再度VPN接続を行ってください。";
                        System.Windows.MessageBox.Show(s, "マイIP", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    });
                }
                // The button always ends idle, whichever way the connection closed.
                ChangeConnButtonImg(0);
            });
        }



        private void MenuItem_Click_Settings(object sender, RoutedEventArgs e)
        {
            Window window = new SettingsWindow();
            window.Owner = this;
            window.ShowDialog();
            // Runs after the modal dialog closes, so the strategy name shows any change made
            // there.
            IsAutoText.Text = UserDataHolder.Data.VPNSTRATEGYNAME;
        }

        public void CloseWindow()
        {
            this.Visibility = Visibility.Collapsed;
            // Hides this window and brings the main window forward; setting Topmost to true and
            // then false raises it without pinning it on top.
            System.Windows.Application.Current.MainWindow.Visibility = Visibility.Visible;
            System.Windows.Application.Current.MainWindow.Topmost = true;
            System.Windows.Application.Current.MainWindow.Topmost = false;
            System.Windows.Application.Current.MainWindow.WindowState = WindowState.Normal;
        }

        public void TerminateWindow()
        {
            this.Dispatcher.BeginInvoke((Action)delegate ()
            {
                // Posted to the UI thread so other threads can call it; the handler does not use
                // its arguments.
                closelbl_MouseDown(null, null);
            });
        }

        private void closelbl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Application.Current.MainWindow.Close();

            // The connection and clock are stopped only if MainWindow reads null after Close.
            if (System.Windows.Application.Current.MainWindow == null)
            {
                StopConnection();
                if (_timer != null)
                {
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }

        }

        private void MenuItem_Click_Close(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.MainWindow.Close();

            if (System.Windows.Application.Current.MainWindow == null)
            {
                // Unlike the close label, this calls NCMgr directly without checking the current
                // strategy.
                NCMgr.StopConnection();
                if (_timer != null)
                {
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }
        }

        private void MenuItem_Click_Version(object sender, RoutedEventArgs e)
        {
            Window window = new VersionWindow();
            window.Owner = this;
            window.ShowDialog();
        }

        private void ReloadButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Window window = new ServerSelectWindow();
                window.Owner = this;
                window.ShowDialog();
                // Shows the host chosen in the modal dialog; errors only go to the console.
                ServerText.Text = UserDataHolder.CurrentSelectHost;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        private void connectionButton_Initialized(object sender, EventArgs e)
        {
            // The sender is the Image element this handler is wired to.
            this._connectionButtonImg = (Image)sender;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (System.Windows.MessageBox.Show("マイIPのアップデートがあります。\r\nダウンロードURLを表示しますか？",
                "マイIP",
                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The download address opens only after the user answers Yes.
                System.Diagnostics.Process.Start(UpdateUri.downloadurl);
            }

        }
    }
}
