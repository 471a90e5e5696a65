/*
 * Lets a PasswordBox's Password take part in data binding through two attached properties: setting
 * BindPassword to true subscribes HandlePasswordChanged to the box's PasswordChanged event, which
 * copies each new password into BoundPassword, and a change to BoundPassword is written back into
 * Password. The private UpdatingPassword flag, raised while the box pushes its own value, and the
 * unsubscribe around the write-back keep the two directions from echoing into each other.
 */
namespace MyIP
{
    using System.Windows;
    using System.Windows.Controls;

    public static class PasswordBoxAssistant
    {
        /// <summary>
        /// Defaults to an empty string; its change callback writes into the box only when
        /// BindPassword is true on it.
        /// </summary>
        public static readonly DependencyProperty BoundPassword =
            DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant), new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached("BindPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

        private static readonly DependencyProperty UpdatingPassword =
            DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false));

        private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox box = d as PasswordBox;

            // only handle this event when the BindPassword attached property has been set to true
            if (d == null || !GetBindPassword(d))
            {
                return;
            }

            // avoid recursive updating by ignoring the box's changed event
            box.PasswordChanged -= HandlePasswordChanged;

            string newPassword = (string)e.NewValue;

            // When the change came from HandlePasswordChanged the box already holds this value, so
            // it is not written back.
            if (!GetUpdatingPassword(box))
            {
                box.Password = newPassword;
            }

            box.PasswordChanged += HandlePasswordChanged;
        }

        private static void OnBindPasswordChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            // when the BindPassword attached property is set on a PasswordBox,
            // start listening to its PasswordChanged event
            PasswordBox box = dp as PasswordBox;
            if (box == null)
            {
                return;
            }

            // Going from true to false detaches the handler and from false to true attaches it, so
            // a box holds at most one subscription.
            bool wasBound = (bool)(e.OldValue);
            bool needToBind = (bool)(e.NewValue);

            if (wasBound)
            {
                box.PasswordChanged -= HandlePasswordChanged;
            }

            if (needToBind)
            {
                box.PasswordChanged += HandlePasswordChanged;
            }
        }

        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox box = sender as PasswordBox;

            // set a flag to indicate that we're updating the password
            SetUpdatingPassword(box, true);
            // push the new password into the BoundPassword property
            SetBoundPassword(box, box.Password);
            // The flag is raised only around SetBoundPassword, so OnBoundPasswordChanged, which
            // runs inside that call, skips writing the same text back into the box.
            SetUpdatingPassword(box, false);
        }

        public static void SetBindPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(BindPassword, value);
        }

        public static bool GetBindPassword(DependencyObject dp)
        {
            return (bool)(dp.GetValue(BindPassword));
        }

        public static string GetBoundPassword(DependencyObject dp)
        {
            return (string)(dp.GetValue(BoundPassword));
        }

        public static void SetBoundPassword(DependencyObject dp, string value)
        {
            dp.SetValue(BoundPassword, value);
        }

        private static bool GetUpdatingPassword(DependencyObject dp)
        {
            return (bool)(dp.GetValue(UpdatingPassword));
        }

        private static void SetUpdatingPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(UpdatingPassword, value);
        }
    }
}
