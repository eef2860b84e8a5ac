using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Threading;
using System.Globalization;
using System.IO.IsolatedStorage;


namespace ConverterUnitApps
{
    public partial class App : Application
    {

        /// <summary>
        /// Shared by every page; created on first read of ViewModel, so the app never builds a
        /// second instance.
        /// </summary>
        private static MainViewModel viewModel = null;
        public static MainViewModel ViewModel
        {
            get
            {
                // Delay creation of the view model until necessary
                if (viewModel == null)
                    viewModel = new MainViewModel();

                return viewModel;
            }
        }

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
            }

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();
        }

        /// <summary>
        /// Restores the culture saved by Application_Closing. Only runs on a fresh launch; a return
        /// from the background goes through Application_Activated instead.
        /// </summary>
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

            // On the first run nothing is stored yet, so cul is left as whatever TryGetValue
            // writes when the key is missing. Any CultureInfo failure lands in the catch and the
            // device culture stays.
            string cul="";
            try
            {
                settings.TryGetValue<string>("culture", out cul);
                // Only the current thread's culture is set, so this affects number formatting and
                // parsing on the UI thread, which is where the text boxes are converted.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(cul);
                Debug.WriteLine(cul);
            }
            catch
            {
                // The failure is swallowed on purpose so a bad or absent saved value cannot stop
                // the app from starting.
                Debug.WriteLine("error load the culture info..");
                
            }
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // Guards against reloading when the view model survived deactivation in memory.
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            // Saved only on closing, not on deactivation, so a culture picked before the app is
            // sent to the background and then ended by the system is not kept.
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;

            // Add throws if the key already exists, hence the split between Add and the indexer.
            if (!settings.Contains("culture"))
            {
                settings.Add("culture", ci.Name);
            }
            else
            {
                settings["culture"] = ci.Name;
            }

            // Without Save the change may not reach isolated storage before the process ends.
            settings.Save();
            Debug.WriteLine("save the culture..");
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // Keeps a second call from creating another frame and attaching its handlers twice.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // Setting RootVisual only after the first navigation keeps the splash screen up until
            // the page can render.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
