/*
 * Lets a PasswordBox's password take part in data binding through attached properties.
 * BindPassword turns syncing on or off by subscribing HandlePasswordChanged, which copies each
 * typed password into BoundPassword, while a change to BoundPassword from a binding is written
 * back into the box. The private UpdatingPassword flag is set on the box during that copy, so the
 * change coming back through OnBoundPasswordChanged does not reassign the box's own password.
 * BindPassword must be true on the box for BoundPassword changes to reach it.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALTEMEX.WPF.Core
{
    /// <summary>
    ///     Attached DependencyProperty for passing the password string as a protected DependencyProperty.
    /// </summary>
    public static class PasswordBoxAssistant
    {
        #region BoundPassword

        /// <summary>
        /// Defaults to an empty string; its change callback is where bound values reach the box.
        /// </summary>
        public static readonly DependencyProperty BoundPassword =
            DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant), new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        private static readonly DependencyProperty UpdatingPassword =
            DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false));

        private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox box = d as PasswordBox;

            // Nothing is pushed into the box unless BindPassword is true on it.
            if (d == null || !GetBindPassword(d))
                return;

            if (box != null)
            {
                // The handler is detached while Password is set so the assignment does not echo
                // straight back into BoundPassword, then reattached, leaving one subscription.
                box.PasswordChanged -= HandlePasswordChanged;

                string newPassword = (string)e.NewValue;

                // True only while HandlePasswordChanged is copying the box's own value out, in
                // which case the box already holds it.
                if (!GetUpdatingPassword(box))
                {
                    box.Password = newPassword;
                }

                box.PasswordChanged += HandlePasswordChanged;
            }
        }

        #endregion

        #region BindPassword

        public static readonly DependencyProperty BindPassword =
            DependencyProperty.RegisterAttached("BindPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

        private static void OnBindPasswordChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = dp as PasswordBox;

            if (passwordBox == null) return;

            // Both values are read so that a switch from true to false detaches the handler and a
            // switch from false to true attaches it.
            bool wasBound = (bool)(e.OldValue);
            bool needToBind = (bool)(e.NewValue);

            if (wasBound)
            {
                passwordBox.PasswordChanged -= HandlePasswordChanged;
            }

            if (needToBind)
            {
                passwordBox.PasswordChanged += HandlePasswordChanged;
            }
        }

        #endregion

        #region private functions

        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox box = sender as PasswordBox;
            if (box != null)
            {
                // Set a flag to indicate that we're updating the password
                SetUpdatingPassword(box, true);

                // Push the new password into the BoundPassword property
                SetBoundPassword(box, box.Password);

                // Cleared afterwards so later BoundPassword changes from a binding are written
                // into the box again.
                SetUpdatingPassword(box, false);
            }
        }

        #endregion

        #region get/set

        public static void SetBindPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(PasswordBoxAssistant.BindPassword, value);
        }

        public static bool GetBindPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(PasswordBoxAssistant.BindPassword);
        }

        public static string GetBoundPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(BoundPassword);
        }

        public static void SetBoundPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordBoxAssistant.BoundPassword, value);
        }

        private static bool GetUpdatingPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(PasswordBoxAssistant.UpdatingPassword);
        }

        private static void SetUpdatingPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(PasswordBoxAssistant.UpdatingPassword, value);
        }

        #endregion
    }
}
