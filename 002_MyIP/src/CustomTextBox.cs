using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace MyIP
{
    /// <summary>
    /// Password input that masks its text unless Unmasked is true. A PasswordBox and a TextBox
    /// stand on top of each other with one Password behind both, and only one of them is shown.
    /// </summary>
    public class CustomTextBox : UserControl
    {
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(CustomTextBox), new PropertyMetadata(string.Empty));

        private readonly PasswordBox _passwordBox = new PasswordBox();

        private readonly TextBox _textBox = new TextBox();

        private bool _unmasked;

        public CustomTextBox()
        {
            Binding password = new Binding("Password") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            Binding foreground = new Binding("Foreground") { Source = this };

            _textBox.SetBinding(TextBox.TextProperty, password);
            PasswordBoxAssistant.SetBindPassword(_passwordBox, true);
            _passwordBox.SetBinding(PasswordBoxAssistant.BoundPassword, password);

            Grid grid = new Grid();
            foreach (Control box in new Control[] { _passwordBox, _textBox })
            {
                box.VerticalContentAlignment = VerticalAlignment.Center;
                box.SetBinding(Control.ForegroundProperty, foreground);
                grid.Children.Add(box);
            }
            Content = grid;
            Unmasked = false;
        }

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        /// <summary>
        /// Shows the plain text when true and the masked box when false. Keyboard focus follows
        /// to the box that is shown.
        /// </summary>
        public bool Unmasked
        {
            get { return _unmasked; }
            set
            {
                _unmasked = value;
                Control shown = value ? (Control)_textBox : _passwordBox;
                Control hidden = value ? (Control)_passwordBox : _textBox;
                bool focused = hidden.IsKeyboardFocusWithin;
                shown.Visibility = Visibility.Visible;
                if (focused)
                {
                    shown.Focus();
                }
                hidden.Visibility = Visibility.Collapsed;
            }
        }
    }
}
