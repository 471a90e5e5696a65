using System.Windows;

namespace MyIP
{
    /// <summary>
    /// Shows the product name and the running version.
    /// </summary>
    public partial class VersionWindow : Window
    {
        public VersionWindow()
        {
            InitializeComponent();
            ProductText.Text = Config.ProductName;
            VersionText.Text = "Version " + App.GetVersion().ToString();
        }
    }
}
