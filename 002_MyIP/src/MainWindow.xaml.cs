/*
 * Drives the login window: it fills the user and password boxes from UserDataHolder.Data when
 * loaded, checks and stores them when the login button is clicked, then calls App.Auth. Both boxes
 * show gray placeholder labels while empty, tracked by isPlaceHolder and isPlaceHolderPasswd,
 * which the login, logout and show-password paths check before trusting the box contents. The
 * password is stored as produced by Util.pwdenc and read back through Util.pwddec. The header is
 * dragged by hand through the mouse handlers and the _preX, _preY and _InMove fields, and closing
 * asks for confirmation unless App.ExitThrough is set.
 */
using NiXControls;
using SBCommon;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;

namespace MyIP
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Can be called from any thread: the work is queued onto the window's dispatcher with
        /// BeginInvoke, so the method returns before the boxes are cleared. The boxes are emptied
        /// before setPlaceholder and setPlaceholderPasswd run, because those write their labels
        /// only into an empty box.
        /// </summary>
        public void DoLogOut()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                RADUSERBOX.Text = "";
                RADPASSBOX.Password = "";
                setPlaceholder();
                setPlaceholderPasswd();
                UserDataHolder.Data.RADUSER = "";
                UserDataHolder.Data.RADPASS = "";
            }));
        }

        /// <summary>
        /// Cursor position inside the window at the start of a drag; (0, 0) means not yet captured,
        /// and HeaderPanel_MouseMove records it on its first call.
        /// </summary>
        private double _preX;
        private double _preY;
        /// <summary>
        /// True from a header mouse-down until a move is seen with the left button released.
        /// </summary>
        private bool _InMove = false;

        Brush _hoverMb = new SolidColorBrush(Color.FromArgb(255, 16, 71, 133));
        Brush _defaultMb = new SolidColorBrush(Color.FromArgb(255, 19, 86, 163));

        public MainWindow()
        {
            InitializeComponent();
            // Sets App.NotifyIcon to IconState.NOT_CONNECTED as soon as the window is built,
            // before any login.
            App.NotifyIcon.changeicon(IconState.NOT_CONNECTED);
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Row index 2 of MainGrid is collapsed to zero height and the window is shortened by
            // 30 to match.
            Height -= 30;
            MainGrid.RowDefinitions[2].Height = new GridLength(0);



            // The placeholder setters run after the saved values are restored, so a box whose
            // saved value is empty shows its label instead.
            RADUSERBOX.Text = UserDataHolder.Data.RADUSER;
            RADPASSBOX.Password = Util.pwddec(UserDataHolder.Data.RADPASS);
            SaveCheck.IsChecked = (UserDataHolder.Data.SAVEINFO == 1);
            setPlaceholder();
            setPlaceholderPasswd();

            // Asks Rasapi32Utils to delete the entry named MyIP, passing null for the phonebook,
            // on every load.
            Rasapi32Utils.RasDeleteEntry(null, "MyIP");
        }

        void Window_Initialized(object sender, EventArgs e)
        {
        }

        void WindowsFormHost_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any child other than a PictureBox makes the cast throw, which is logged and
                // leaves the host as it is.
                PictureBox pb = (PictureBox)((System.Windows.Forms.Integration.WindowsFormsHost)sender).Child;
                pb.Image = Properties.Resources.loading;
                pb.BackColor = System.Drawing.Color.Transparent;
            }
            catch (Exception ex)
            {
                SystemLog.WriteLine(ex);
            }
        }

        /// <summary>
        /// Shows a message and returns false unless the user name has at least two characters and
        /// starts with lowercase m then i; the test is case-sensitive and ignores the rest, so
        /// "mi12345" and "mix" pass while "Mi123" and "m" fail.
        /// </summary>
        bool Validate()
        {
            // The length test must come first, since reading Text[1] on a shorter string would
            // throw.
            if (RADUSERBOX.Text.Length < 2)
            {
                System.Windows.MessageBox.Show("ユーザー名の入力に誤りがあります。\r\nユーザー名はアルファベット2文字と数字の組み合わせになります。\r\n例）mi12345", "マイIP", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return false;
            }

            if (RADUSERBOX.Text[0] != 'm' || RADUSERBOX.Text[1] != 'i')
            {
                System.Windows.MessageBox.Show("ユーザー名の入力に誤りがあります。\r\nユーザー名はアルファベット2文字と数字の組み合わせになります。\r\n例）mi12345", "マイIP", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Undoes the disabling done in LoginButton_Click before App.Auth is called.
        /// </summary>
        public void UnlockWindow()
        {
            loginbutton.IsEnabled = true;
            RADUSERBOX.IsEnabled = true;
            RADPASSBOX.IsEnabled = true;
        }

        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A box showing its placeholder holds the label text, not user input, so login
                // stops here before Validate would judge the label.
                if (isPlaceHolder || isPlaceHolderPasswd)
                {
                    System.Windows.MessageBox.Show("ユーザー名またはパスワードを入力してください。", "マイIP", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    return;
                }

                if (!Validate()) { return; }
                // Inputs are locked before the values are copied and App.Auth runs, so they cannot
                // change during the attempt.
                loginbutton.IsEnabled = false;
                RADUSERBOX.IsEnabled = false;
                RADPASSBOX.IsEnabled = false;

                UserDataHolder.Data.RADUSER = RADUSERBOX.Text;
                UserDataHolder.Data.RADPASS = Util.pwdenc(RADPASSBOX.Password);

                App.Auth();


                // When the save box is checked, the user name and encoded password are written to
                // UserDataHolder.Data again after App.Auth returns, with an empty string for any
                // box whose placeholder flag is set.
                if (SaveCheck.IsChecked.Value)
                {
                    if (isPlaceHolder)
                    {
                        UserDataHolder.Data.RADUSER = "";
                    }
                    else
                    {
                        UserDataHolder.Data.RADUSER = RADUSERBOX.Text;
                    }

                    if (isPlaceHolderPasswd)
                    {
                        UserDataHolder.Data.RADPASS = "";
                    }
                    else
                    {
                        UserDataHolder.Data.RADPASS = Util.pwdenc(RADPASSBOX.Password);
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged; if one came after the inputs were locked, they stay
                // disabled.
                SystemLog.WriteLine(ex);
            }
        }

        void closelbl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        void Window_Closing(object sender, CancelEventArgs e)
        {
            // With App.ExitThrough false the UI thread pauses 200 ms and then asks for
            // confirmation; answering No cancels the close and also skips closing the connection
            // window.
            if (!App.ExitThrough)
            {
                Thread.Sleep(200);
                if (System.Windows.MessageBox.Show("マイIPを終了しますか？", "マイIP", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }

            ConnectionWindow cw = App.ConnectionWindow();
            if (cw != null)
            {
                cw.Close();
            }
        }

        void MenuItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow win = new SettingsWindow();
            win.Owner = this;
            win.ShowDialog();
        }

        /// <summary>
        /// Clears the grab point and starts a drag; the first MouseMove then records where the
        /// cursor sits inside the window.
        /// </summary>
        void HeaderPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _preX = 0f;
            _preY = 0f;
            _InMove = true;
        }

        void HeaderPanel_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!_InMove)
            {
                return;
            }

            if (e.LeftButton == MouseButtonState.Released)
            {
                _InMove = false;
                _preX = 0f;
                _preY = 0f;
                return;
            }

            if (_preX == 0f && _preY == 0f)
            {
                _preX = e.GetPosition(this).X;
                _preY = e.GetPosition(this).Y;
            }

            // The window moves by the cursor's drift from the grab point, keeping that point under
            // the cursor: grabbed at (40, 10), a move reported at (45, 12) shifts Left by 5 and
            // Top by 2, after which the cursor is back at (40, 10) in window coordinates.
            double newX = this.Left + (e.GetPosition(this).X - _preX);
            double newY = this.Top + (e.GetPosition(this).Y - _preY);

            this.Left = newX;
            this.Top = newY;
        }

        void minimizelbl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        void SettingsPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SettingsPanel.ContextMenu.IsOpen = true;
        }

        void minimizelbl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        void minimizelbl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        void closelbl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        void closelbl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        void SettingsPanel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SettingsPanel.Background = _hoverMb;
        }

        void SettingsPanel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SettingsPanel.Background = _defaultMb;
        }

        void hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link through the shell and marks the event handled so the hyperlink does
            // not navigate by itself.
            Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }

        private void ShowPasswd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // While the password placeholder shows, the box stays unmasked so the label is
                // readable; removePlaceHolderPasswd applies the checkbox state later. Exceptions,
                // such as a null IsChecked, are swallowed.
                if (!isPlaceHolderPasswd)
                {
                    RADPASSBOX.Unmasked = ShowPasswd.IsChecked.Value;
                }
            }
            catch { }
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }

        ///ユーザー名のプレースホルダー

        private void RADUSERBOX_GotFocus(object sender, RoutedEventArgs e)
        {
            removePlaceHolder();
        }

        private void RADUSERBOX_LostFocus(object sender, RoutedEventArgs e)
        {
            setPlaceholder();
        }

        /// <summary>
        /// True while RADUSERBOX holds the label rather than user text.
        /// </summary>
        bool isPlaceHolder = false;

        /// <summary>
        /// Writes the gray label only into an empty box, so focus loss or loading leaves typed or
        /// saved text untouched.
        /// </summary>
        private void setPlaceholder()
        {
            System.Diagnostics.Trace.WriteLine("setPlaceholder");

            if (String.IsNullOrEmpty(RADUSERBOX.Text))
            {
                RADUSERBOX.Text = "\u3000ユーザー名";
                RADUSERBOX.Foreground = Brushes.Gray;
                isPlaceHolder = true;
            }
        }

        /// <summary>
        /// Clears the box only when it holds the label, so focusing a box with real text keeps it.
        /// </summary>
        private void removePlaceHolder()
        {
            System.Diagnostics.Trace.WriteLine("removePlaceHolder");

            if (isPlaceHolder)
            {
                RADUSERBOX.Text = "";
                RADUSERBOX.Foreground = Brushes.Black;
                isPlaceHolder = false;
            }
        }

        ///パスワード
        bool isPlaceHolderPasswd = false;

        String _placeHolderText;

        String _placeHolderTextPasswd;

        private void RADPASSBOX_GotFocus(object sender, RoutedEventArgs e)
        {
            removePlaceHolderPasswd((CustomTextBox)sender);
        }

        private void RADPASSBOX_LostFocus(object sender, RoutedEventArgs e)
        {
            setPlaceholderPasswd();
        }

        /// <summary>
        /// An empty box is cleared, switched to unmasked so the label shows as plain text, then
        /// given the gray label; the flag keeps that label from being taken as a password.
        /// </summary>
        private void setPlaceholderPasswd()
        {
            System.Diagnostics.Trace.WriteLine("setPlaceholderPasswd");

            if (String.IsNullOrEmpty(RADPASSBOX.Password))
            {
                RADPASSBOX.Password = "";
                RADPASSBOX.Unmasked = true;
                RADPASSBOX.Password = "\u3000パスワード";
                RADPASSBOX.Foreground = Brushes.Gray;
                isPlaceHolderPasswd = true;
            }
        }

        private void removePlaceHolderPasswd(CustomTextBox sender)
        {
            System.Diagnostics.Trace.WriteLine("removePlaceHolderPasswd");

            if (isPlaceHolderPasswd)
            {
                // Masking returns to the show-password checkbox state before the label is erased.
                sender.Unmasked = ShowPasswd.IsChecked.Value;
                sender.Password = "";
                sender.Foreground = Brushes.Black;
                isPlaceHolderPasswd = false;
            }
        }

        /// <summary>
        /// Unless SAVEINFO is 1, the stored user name and password are wiped on close, so they
        /// persist only when saving was chosen; App.CloseConnectionWindow runs either way.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                if (UserDataHolder.Data.SAVEINFO != 1)
                {
                    UserDataHolder.Data.RADUSER = "";
                    UserDataHolder.Data.RADPASS = "";
                }

                App.CloseConnectionWindow();
            }
            catch (Exception ex)
            {
                SystemLog.WriteLine(ex);
            }
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            VersionWindow win = new VersionWindow();
            win.Owner = this;
            win.ShowDialog();
        }

        /// <summary>
        /// Ignores the clicked link's own address and, after a Yes answer, opens
        /// UpdateUri.downloadurl instead.
        /// </summary>
        private void Hyperlink_RequestNavigate_1(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                if (System.Windows.MessageBox.Show("マイIP接続アプリのアップデートがあります。\r\nダウンロードURLを表示しますか？", "マイIP", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                {
                    Process.Start(UpdateUri.downloadurl);
                }
            }
            catch (Exception ex)
            {
                SystemLog.WriteLine(ex);
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void SaveCheck_Click(object sender, RoutedEventArgs e)
        {
            // Stored as 1 or 0. Window_Loaded and Window_Closed test it against 1.
            UserDataHolder.Data.SAVEINFO = SaveCheck.IsChecked.Value ? 1 : 0;
        }
    }
}
