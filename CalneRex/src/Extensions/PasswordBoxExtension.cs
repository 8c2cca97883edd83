/*
 * Adds a bindable Text attached property to a PasswordBox. Setting Text copies it into the box,
 * and the first change also hooks PasswordChanged, so typing writes back to Text, which binds
 * two-way by default.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace CalneRex.Extensions
{
    internal class PasswordBoxExtension
    {
        /// <summary>
        /// The default is a fixed text, so the first bound value that differs from it raises OnText
        /// and hooks the box.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached("Text",
            typeof(string),
            typeof(PasswordBoxExtension),
            new FrameworkPropertyMetadata("{39AC9421-9F98-44DB-9749-711878A0880B}",
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnText));

        /// <summary>
        /// Weak keys, so a closed box is not kept alive by this table.
        /// </summary>
        private static ConditionalWeakTable<DependencyObject, object> PasswordChanged = new ConditionalWeakTable<DependencyObject, object>();

        public static string GetText(DependencyObject obj)
        {
            return (string)obj.GetValue(TextProperty);
        }

        public static void SetText(DependencyObject obj, string value)
        {
            obj.SetValue(TextProperty, value);
        }

        private static void OnText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is PasswordBox passwordBox))
            {
                return;
            }

            // The table marks boxes that are already hooked, so later changes do not add a second
            // handler.
            if (!PasswordChanged.TryGetValue(d, out _))
            {
                PasswordChanged.Add(d, null);

                passwordBox.PasswordChanged += (s, e2) => SetText(d, passwordBox.Password);
            }

            var str = (string)e.NewValue;
            // Comparing first stops a loop: typing sets Text, Text calls OnText, and an equal
            // Password is not written back.
            if (str != passwordBox.Password)
            {
                passwordBox.Password = str;
            }
        }
    }
}
