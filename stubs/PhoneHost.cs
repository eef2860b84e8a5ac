// Stand-in for the Windows Phone host's part in running the app, as the program's Main: it starts
// the app as the phone does and shows its page in a phone-sized Windows Forms window.
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Forms = System.Windows.Forms;

namespace Microsoft.Phone
{
    public static class PhoneHost
    {
        [STAThread]
        static void Main()
        {
            Forms.Application.SetUnhandledExceptionMode(Forms.UnhandledExceptionMode.CatchException);
            Forms.Application.ThreadException += (sender, e) => Fail(e.Exception);
            Forms.Application.Run(Start());
        }

        /// <summary>
        /// Creates the app's Application subclass, raises Launching, navigates the app's frame to the
        /// manifest's NavigationPage and returns the window that shows RootVisual, titled from the
        /// manifest. Closing the window raises Closing; minimising it Deactivated; restoring it Activated
        /// and, as the phone shows the page again, the page's Loaded.
        /// </summary>
        public static Forms.Form Start()
        {
            XElement manifest = Application.Xaml(new Uri("WMAppManifest.xml", UriKind.Relative));
            XElement task = manifest.Descendants().First(element => element.Name.LocalName == "DefaultTask");
            Type type = typeof(PhoneHost).Assembly.GetTypes().First(t => t.IsSubclassOf(typeof(Application)));
            var app = (Application)Activator.CreateInstance(type);
            PhoneApplicationService service = app.ApplicationLifetimeObjects.OfType<PhoneApplicationService>().First();
            try
            {
                service.OnLaunching();
                PhoneApplicationFrame.Created.Navigate(new Uri("/" + (string)task.Attribute("NavigationPage"), UriKind.Relative));
            }
            catch (Exception exception)
            {
                Fail(exception);
            }

            var window = new Forms.Form { Text = (string)task.Parent.Parent.Attribute("Title"), ClientSize = new Size(480, 800) };
            if (app.RootVisual != null)
                window.Controls.Add(app.RootVisual.View);
            window.FormClosing += (sender, e) => service.OnClosing();
            bool minimised = false;
            window.Resize += (sender, e) =>
            {
                if (minimised == (window.WindowState == Forms.FormWindowState.Minimized))
                    return;
                minimised = !minimised;
                if (minimised)
                    service.OnDeactivated();
                else
                {
                    service.OnActivated();
                    ((PhoneApplicationFrame)app.RootVisual).Page.OnLoaded();
                }
            };
            return window;
        }

        /// <summary>Raises Application.UnhandledException and, when it is left unhandled, ends the program.</summary>
        static void Fail(Exception exception)
        {
            if (Application.Current.OnUnhandledException())
                return;
            Console.Error.WriteLine(exception);
            Environment.Exit(1);
        }
    }
}
