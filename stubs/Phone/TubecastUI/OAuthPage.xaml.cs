// Stand-in for the sign-in page: the sign-in service (OAuth with the video service) is not rebuilt.
// The page takes an access token typed in and stores it through OAuthTokenHelper.AccessToken,
// which the account actions then send.
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using TubeCastCore;

namespace TubecastUI
{
    public partial class OAuthPage : PhoneApplicationPage
    {
        /// <summary>
        /// True when a user is signed in; else false, and with bAskLogin the sign-in page opens.
        /// </summary>
        public static Boolean HandleLogin(Boolean bAskLogin)
        {
            if (OAuthTokenHelper.IsUserLogged())
                return true;
            if (bAskLogin)
                ((PhoneApplicationFrame)Application.Current.RootVisual).Navigate(new Uri("/TubecastUI;component/OAuthPage.xaml", UriKind.Relative));
            return false;
        }

        public OAuthPage()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            OAuthTokenHelper.AccessToken = txtToken.Text;
            if (NavigationService.CanGoBack)
                NavigationService.GoBack();
        }
    }
}
