// Stand-in for Microsoft.Phone, the Windows Phone host's page, frame and application service:
// only the members that the app calls.
using System;
using System.Windows;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        public PhoneApplicationFrame()
        {
            Created = this;
        }

        /// <summary>The frame that the app made last; the host navigates it to the start page.</summary>
        internal static PhoneApplicationFrame Created { get; private set; }

        /// <summary>The page that the frame shows.</summary>
        internal PhoneApplicationPage Page { get; private set; }

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Creates the page of the XAML at source (by its x:Class), shows it, raises Navigated and
        /// then the page's Loaded. For a page that is not there it raises NavigationFailed and throws.
        /// </summary>
        public bool Navigate(Uri source)
        {
            var xaml = Application.Xaml(source);
            if (xaml == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                throw new InvalidOperationException("No page at " + source);
            }
            string type = (string)xaml.Attribute(System.Xml.Linq.XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml"));
            Page = (PhoneApplicationPage)Activator.CreateInstance(GetType().Assembly.GetType(type, true));
            Add(Page);
            Navigated?.Invoke(this, new NavigationEventArgs());
            Page.OnLoaded();
            return true;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void OnLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());

        internal void OnClosing() => Closing?.Invoke(this, new ClosingEventArgs());

        internal void OnActivated() => Activated?.Invoke(this, new ActivatedEventArgs());

        internal void OnDeactivated() => Deactivated?.Invoke(this, new DeactivatedEventArgs());
    }
}
