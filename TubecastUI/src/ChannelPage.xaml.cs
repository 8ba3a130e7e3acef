using System;
using System.Windows;
using System.Windows.Navigation;
using TubecastUI.Strings;

namespace TubecastUI
{
    /// <summary>
    /// Shows the channel it is handed (stored in the tombstone state under the key of its query).
    /// </summary>
    public partial class ChannelPage : myPhoneApplicationPage
    {
        private String mKey;

        protected override void CreatePage(NavigationMode pNavigationMode)
        {
            InitializeComponent();
        }

        protected override void DisposePage()
        {
        }

        protected override Thickness UpdateMediaPIP()
        {
            return new Thickness();
        }

        public override void PageBackupClearTombstone(NavigationMode NavigationMode)
        {
            if (NavigationMode == NavigationMode.Back && mKey != null)
                TombstoneState.Clear(null, mKey + LocalizedResources.NAVIGATE_BY_STRING_CHANNEL);
        }

        protected override void MyOnNavigatedTo(NavigationEventArgs e)
        {
            if (GetNavigateParameterString(null, out mKey))
                DataContext = TombstoneState.GetTombstoneObject(null, mKey + LocalizedResources.NAVIGATE_BY_STRING_CHANNEL);
        }
    }
}
