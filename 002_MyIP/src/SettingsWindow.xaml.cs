using System.Windows;

namespace MyIP
{
    /// <summary>
    /// The VPN strategy and auto-connect settings, saved to UserDataHolder.Data on OK.
    /// </summary>
    public partial class SettingsWindow : Window
    {
        public SettingsWindow()
        {
            InitializeComponent();
            switch ((NCMgr.VpnStrategy)UserDataHolder.Data.VPNSTRATEGY)
            {
                case NCMgr.VpnStrategy.VS_L2tpOnly:
                    L2tpRadio.IsChecked = true;
                    break;
                case NCMgr.VpnStrategy.VS_PptpOnly:
                    PptpRadio.IsChecked = true;
                    break;
                default:
                    Ikev2Radio.IsChecked = true;
                    break;
            }
            AutoStartCheck.IsChecked = (UserDataHolder.Data.AUTOSTART == 1);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            NCMgr.VpnStrategy strategy = NCMgr.VpnStrategy.VS_Ikev2Only;
            if (L2tpRadio.IsChecked.Value)
            {
                strategy = NCMgr.VpnStrategy.VS_L2tpOnly;
            }
            else if (PptpRadio.IsChecked.Value)
            {
                strategy = NCMgr.VpnStrategy.VS_PptpOnly;
            }
            UserDataHolder.Data.VPNSTRATEGY = (int)strategy;
            UserDataHolder.Data.AUTOSTART = AutoStartCheck.IsChecked.Value ? 1 : 0;
            DialogResult = true;
        }
    }
}
