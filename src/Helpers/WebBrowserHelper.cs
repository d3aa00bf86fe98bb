/*
 * Exposes an attached Body string that, when set on a WebBrowser, becomes that browser's page. The
 * registered change callback reads the new text and navigates the control to it, so a binding can
 * supply HTML without code-behind.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace MilaTro.Engine.PrileNor.Services.Helpers
{
    public static class WebBrowserHelper
    {
        /// <summary>
        /// The property has no default text, so the page changes only once a value is set.
        /// </summary>
        public static readonly DependencyProperty BodyProperty =
            DependencyProperty.RegisterAttached("Body", typeof (string), typeof (WebBrowserHelper),
                                                new PropertyMetadata(OnBodyChanged));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetBody(DependencyObject dependencyObject)
        {
            return (string) dependencyObject.GetValue(BodyProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetBody(DependencyObject dependencyObject, string body)
        {
            dependencyObject.SetValue(BodyProperty, body);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnBodyChanged(object dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if Body is set on anything other than a WebBrowser.
            var webBrowser = (WebBrowser) dependencyObject;
            // Every change navigates again, so setting the same text twice is not a no-op. A null or
            // empty text, which NavigateToString refuses, shows a blank page.
            var body = (string) e.NewValue;
            if (string.IsNullOrEmpty(body))
                webBrowser.Navigate("about:blank");
            else
                webBrowser.NavigateToString(body);
        }
    }
}
