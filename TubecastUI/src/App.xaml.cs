using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace TubecastUI
{
    /// <summary>
    /// The phone app's start: the lifetime events drive the analytics session, and the root frame
    /// (see RootFrameTemplate in App.xaml) navigates to the manifest's start page.
    /// </summary>
    public partial class App : Application
    {
        public static PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();
            VideoRecorderCore.Instance = new WPVideoRecorder();
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Template = (ControlTemplate)Resources["RootFrameTemplate"];
            RootFrame.Navigated += CompleteInitializePhoneApplication;
        }

        /// <summary>
        /// The frame becomes the root visual once the start page is there.
        /// </summary>
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        private static string AnalyticsApiKey
        {
            get { return (string)Current.Resources["AnalyticsApiKey"]; }
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            ZalsaNo.Api.StartSession(AnalyticsApiKey);
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            ZalsaNo.Api.StartSession(AnalyticsApiKey);
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            ZalsaNo.Api.EndSession();
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            ZalsaNo.Api.EndSession();
        }
    }
}
