/*
 * Wraps a Windows Forms tray icon and its context menu in a component used from the WPF
 * application. The parameterless constructor builds the controls in InitializeComponent and then
 * hooks the settings, troubleshooting and exit items. Opening the menu reads
 * UserDataHolder.IsConnection to refresh the status line and to enable or disable the settings
 * item. Double-clicking the icon brings the connection window, or else the main window, to the
 * front. changeicon swaps the tray image by status number and shows a balloon for any non-zero
 * status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Windows;
using System.Resources;

using System.Xml.XPath;
using System.Xml;
using System.Drawing;

namespace MyIP
{
    public class NotifyIconWrapper : System.ComponentModel.Component
    {
        /// <summary>
        /// Owns the tray icon and context menu created in InitializeComponent; Dispose releases
        /// them through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NotifyIcon SBnotifyIcon;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_CurrentConnection;
        private System.Windows.Forms.ContextMenuStrip SBcontextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

        public NotifyIconWrapper()
        {
            try
            {
                // コンポーネントの初期化。
                InitializeComponent();
                // The item click handlers are attached here, not in InitializeComponent, so only
                // this constructor wires them.
                this.toolStripMenuItem1.Click      += new System.EventHandler(this.ToolStripMenuItem1_Click);
                this.toolStripMenuItem2.Click      += new System.EventHandler(this.ToolStripMenuItem2_Click);
                this.toolStripMenuItem4.Click      += new System.EventHandler(this.ToolStripMenuItem4_Click);
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, so construction always completes.
                SBCommon.SystemLog.WriteLine(e);
            }
        }

        /// <summary>
        /// Region List managed by the client
        /// </summary>
        private class ServerListMenuItem : ToolStripMenuItem
        {
            /// <summary>
            /// the host string of the region
            /// </summary>
            private string _host;
            /// <summary>
            /// XML element hodling the information of the server
            /// </summary>
            public System.Xml.XmlNode _serverListItem;
            /// <summary>
            /// Host of the service.
            /// </summary>
            public string Host { get { return this._host; }}	
            /// <summary>
            /// initializing the object by the structure of a given XMLnode 
            /// </summary>
            /// <param name="item">XML element hodling the information of the server</param>
            public ServerListMenuItem(System.Xml.XmlNode item)
            {
                _serverListItem  = item;
                // The node must carry name, host and status attributes; GetNamedItem yields null
                // for a missing one, and reading .Value then throws.
                this.Name        = item.Attributes.GetNamedItem("name").Value;
                this.Text        = item.Attributes.GetNamedItem("name").Value;
                _host        = item.Attributes.GetNamedItem("host").Value;
                String sv    = item.Attributes.GetNamedItem("status").Value;
                // Status "0" shows a gray light and disables the item. "1", "2" and "3" show
                // green, yellow and orange lights and leave the item enabled. Any other value
                // keeps the default image and the enabled state.
                switch (sv)
                {
                    //region under the maintenance
                    case "0":
                        this.Image = MyIP.Properties.Resources.gray_light.ToBitmap();
                        this.Enabled = false;
                        break;
                    //available region
                    case "1":
                        this.Image = MyIP.Properties.Resources.green_light.ToBitmap();
                        break;
                    case "2":
                        this.Image = MyIP.Properties.Resources.yellow_light.ToBitmap();
                        break;
                    case "3":
                        this.Image = MyIP.Properties.Resources.orange_light.ToBitmap();
                        break;
                    default:
                        break;
                }
            }
        }

        private void ToolStripMenuItem_RegionList_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks this handler until the server selection window closes.
            ServerSelectWindow window = new ServerSelectWindow();
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowDialog();
        }

        private void ToolStripMenuItem5_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 接続中の状態を示すためにRegionListのアイテムを選択する。
        /// </summary>
        private void CheckItem()
        {
            try
            {
                // Puts UserDataHolder.CurrentSelectHost into the status line and disables the
                // settings item, so SettingsWindow cannot be opened from the tray while connected.
                this.toolStripMenuItem_CurrentConnection.Text = "ステータス：接続中(" + UserDataHolder.CurrentSelectHost + ")";
                this.toolStripMenuItem1.Enabled = false;
            }
            catch (Exception e)
            {
                SBCommon.SystemLog.WriteLine(e);
            }

        }
        /// <summary>
        /// 選択中のRegionListのアイテム選択を解除
        /// </summary>
        private void UnCheckItem()
        {
            try
            {
                this.toolStripMenuItem_CurrentConnection.Text = "ステータス：未接続";
                // Restores the disconnected text and re-enables the settings item, undoing
                // CheckItem.
                this.toolStripMenuItem1.Enabled = true;
            }
            catch (Exception e)
            {
                SBCommon.SystemLog.WriteLine(e);
            }
        }


        private void ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SettingsWindow window = new SettingsWindow();
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowDialog();
        }

        private void ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            try
            {
                // Process.Start opens the resource string through the shell. Every exception is
                // swallowed, so a failure here never reaches the menu click.
                System.Diagnostics.Process.Start(MyIP.Properties.Resources.TroubleShootURL);
            }
            catch (Exception) { }
        }



        private void ToolStripMenuItem4_Click(object sender, EventArgs e)
        {
            // When App.ConnectionWindow() returns null, the current WPF main window is closed;
            // otherwise shutdown goes through the connection window's TerminateWindow.
            ConnectionWindow window = App.ConnectionWindow();
            if (window == null)
            {
                System.Windows.Application.Current.MainWindow.Close();
                return;
            }
            else
            {
                window.TerminateWindow();
            }
        }

        // IContainer コンテナー を引数に取るコンストラクターが必要です。
        public NotifyIconWrapper(System.ComponentModel.IContainer container)
        {
            // この機能には、Windows.Forms クラス コンポーネント コンストラクターの 
            // サポートが必要です。
            container.Add(this);
            // Unlike the parameterless constructor, this overload attaches no menu click handlers
            // and does not catch exceptions from InitializeComponent.
            InitializeComponent();
        }

        // SBcontextMenuOpening
        private void SBcontextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                // The status line is refreshed each time the menu opens, so it shows the
                // UserDataHolder state at the moment of the right-click.
                if (UserDataHolder.IsConnection)
                {
                    CheckItem();
                }
                else
                {
                    UnCheckItem();
                }
            }
            catch (Exception ex)
            {
                SBCommon.SystemLog.WriteLine(ex);
            }
        }

        // SBnotifyIconをクリック
        private void SBnotifyIcon_Click(object sender, EventArgs e)
        {
        }

        // SBnotifyIconをダブルクリック
        private void SBnotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                //既存ウィンドウがあるかどうか
                IntPtr hWnd = Win32API.FindWindow(null, "マイIP");
                //Mainウィンドウ生成
                if (App.ConnectionWindow() == null)
                {
                    //任意のウィンドウを最小化状態から通常の状態に戻して前面に表示する
                    System.Windows.Application.Current.MainWindow.Visibility = System.Windows.Visibility.Visible;
                    // Setting Topmost to true and then back to false raises the window above
                    // others without leaving it pinned on top; the WindowState step then restores
                    // it from minimized.
                    System.Windows.Application.Current.MainWindow.Topmost = true;
                    System.Windows.Application.Current.MainWindow.Topmost = false;
                    System.Windows.Application.Current.MainWindow.WindowState = WindowState.Normal;
                }
                else
                {
                    //任意のウィンドウを最小化状態から通常の状態に戻して前面に表示する
                    App.ConnectionWindow().Visibility = System.Windows.Visibility.Visible;
                    App.ConnectionWindow().Topmost = true;
                    App.ConnectionWindow().Topmost = false;
                    App.ConnectionWindow().WindowState = WindowState.Normal;
                }
            }
            catch (Exception ex)
            {
                // Errors here go to the console rather than to SystemLog.
                Console.WriteLine(ex);
            }
        }

        // SBcontextMenuをダブルクリック
        private void SBcontextMenuStrip_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        #region icon状態をchange
        /// <summary>
        /// Status 1, 2 and 3 select the green, yellow and red icons; any other value, including 0,
        /// restores the application icon.
        /// </summary>
        public void changeicon(int status)
        {
            switch (status)
            {
                case 1:
                    this.SBnotifyIcon.Icon = MyIP.Properties.Resources.icon_green;
                    break;
                case 2:
                    this.SBnotifyIcon.Icon = MyIP.Properties.Resources.icon_yellow;
                    break;
                case 3:
                    this.SBnotifyIcon.Icon = MyIP.Properties.Resources.icon_red;
                    break;
                default:
                    this.SBnotifyIcon.Icon = MyIP.Properties.Resources.app_ico;
                    break;
            }

            // 各ステージでの通知。
            if (status != 0)
            {
                // Every non-zero status, including values outside 1 to 3, shows the same success
                // balloon with the current host. Only status 0 changes the icon without a balloon.
                // The 1000 passed to ShowBalloonTip is a timeout in milliseconds.
                this.SBnotifyIcon.BalloonTipText = "接続に成功しました（" + MyIP.UserDataHolder.CurrentSelectHost + "）";
                this.SBnotifyIcon.BalloonTipTitle = "マイIP";
                this.SBnotifyIcon.ShowBalloonTip(1000);
            }
        }
        #endregion

        /// <summary>
        /// Owned components are released only when disposing is true; on the finalizer path they
        /// are left alone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the icon and the menu under components and attaches the menu to the icon. It
        /// then lays out six items in order: a disabled status line, a separator, settings,
        /// troubleshooting, another separator and exit. The icon becomes visible as soon as this
        /// runs, and the menu Opening and icon double-click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotifyIconWrapper));
            this.SBnotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.SBcontextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_CurrentConnection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.SBcontextMenuStrip.SuspendLayout();
            // 
            // SBnotifyIcon
            // 
            this.SBnotifyIcon.ContextMenuStrip = this.SBcontextMenuStrip;
            this.SBnotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("SBnotifyIcon.Icon")));
            this.SBnotifyIcon.Text = "マイIP";
            this.SBnotifyIcon.Visible = true;
            this.SBnotifyIcon.Click += new System.EventHandler(this.SBnotifyIcon_Click);
            this.SBnotifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.SBnotifyIcon_MouseDoubleClick);
            // 
            // SBcontextMenuStrip
            // 
            this.SBcontextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_CurrentConnection,
            this.toolStripSeparator1,
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripSeparator4,
            this.toolStripMenuItem4});
            this.SBcontextMenuStrip.Name = "SBcontextMenuStrip";
            this.SBcontextMenuStrip.Size = new System.Drawing.Size(248, 132);
            this.SBcontextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.SBcontextMenuStrip_Opening);
            this.SBcontextMenuStrip.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.SBcontextMenuStrip_MouseDoubleClick);
            // 
            // toolStripMenuItem_CurrentConnection
            // 
            this.toolStripMenuItem_CurrentConnection.Enabled = false;
            this.toolStripMenuItem_CurrentConnection.Font = new System.Drawing.Font("メイリオ", 9F);
            this.toolStripMenuItem_CurrentConnection.Name = "toolStripMenuItem_CurrentConnection";
            this.toolStripMenuItem_CurrentConnection.Size = new System.Drawing.Size(247, 22);
            this.toolStripMenuItem_CurrentConnection.Text = "ステータス：未接続";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(244, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Font = new System.Drawing.Font("メイリオ", 9F);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(247, 22);
            this.toolStripMenuItem1.Text = "設定";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Font = new System.Drawing.Font("メイリオ", 9F);
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(247, 22);
            this.toolStripMenuItem2.Text = "トラブルシューティング（FAQ)";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(244, 6);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Font = new System.Drawing.Font("メイリオ", 9F);
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(247, 22);
            this.toolStripMenuItem4.Text = "マイIPを終了";
            this.SBcontextMenuStrip.ResumeLayout(false);
        }
    }
}
