using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace MyIP
{
    /// <summary>
    /// Lists the servers of serverlist.xml; the one chosen becomes the host to connect to. A
    /// server whose status is 0 is under maintenance and can't be chosen.
    /// </summary>
    public partial class ServerSelectWindow : Window
    {
        public ServerSelectWindow()
        {
            InitializeComponent();
            ServerList.LoadData();
            foreach (XmlNode server in ServerList.ServerNode)
            {
                ListBoxItem item = new ListBoxItem();
                item.Content = server.Attributes.GetNamedItem("name").Value;
                item.Tag = server.Attributes.GetNamedItem("host").Value;
                item.IsEnabled = (server.Attributes.GetNamedItem("status").Value != "0");
                item.IsSelected = ((string)item.Tag == UserDataHolder.CurrentSelectHost);
                ServerListBox.Items.Add(item);
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = (ListBoxItem)ServerListBox.SelectedItem;
            if (item != null)
            {
                UserDataHolder.CurrentSelectHost = (string)item.Tag;
                UserDataHolder.Data.SSHOST = (string)item.Tag;
            }
            DialogResult = true;
        }
    }
}
