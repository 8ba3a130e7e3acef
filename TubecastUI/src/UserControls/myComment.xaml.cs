/*
 * Displays one comment bound through DataContext and lets the user open its author's channel or
 * delete the comment. Loaded creates a fresh YoutubeHelper and Unloaded disposes and clears it, so
 * the helper exists only while the control is in the visual tree. Deleting reads the comment's
 * IdURL and calls CommentDelete on a background thread. It then goes back through the Dispatcher
 * to either show a retry message or collapse the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using System.Diagnostics;
using System.ComponentModel;
using TubeCastCore;
using System.Threading;
using TubecastUI.Strings;
using HttpHelperLib;

namespace TubecastUI
{
    public partial class myComment : MediaPlayer.myUserControl
    {
        /// <summary>
        /// Created on Loaded, disposed and set to null on Unloaded.
        /// </summary>
        private TubeCastCore.YoutubeHelper m_YoutubeHelper;
        private Uri m_UriPage;
        private bool m_bIsDisposed = false;


        public myComment(bool bCache) : base ()
        {
        }
        

        public myComment() : base()
        {
            InitializeComponent();
        }


        protected override void DisposeUserControl()
        {

        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // Loaded can fire again when the control re-enters the tree, so any earlier helper is
            // disposed before it is replaced.
            if (m_YoutubeHelper != null)
            {
                this.m_YoutubeHelper.Dispose();
                this.m_YoutubeHelper = null;
            }
            m_YoutubeHelper = new YoutubeHelper();

            if (!DesignerProperties.IsInDesignTool)
            {
                AddContextMenuDeleteCommentary();
            }

        }



        private void AddContextMenuDeleteCommentary()
        {
        }

        private void btnChannel_Click(object sender, RoutedEventArgs e)
        {
            myChannel c = new myChannel();
            // Passes this control's DataContext as the sender, not the clicked button.
            c.vBtnChannel_Click(this.DataContext, EventArgs.Empty);

        }

        private void menuDelete_Click(object sender, RoutedEventArgs e)
        {
            MenuItem b = (MenuItem)sender;

            TubeCastCore.Comment c = (TubeCastCore.Comment)b.DataContext;

            // Nothing happens unless the control is bound to a Comment.
            if (this.DataContext is TubeCastCore.Comment)
            {
                // Read here on the UI thread, because the background thread below must not touch
                // DataContext.
                string urlComment = ((TubeCastCore.Comment)this.DataContext).IdURL.Value;
                // So is the helper: Unloaded disposes and clears the field while the thread runs.
                YoutubeHelper vYoutubeHelper = m_YoutubeHelper;

                // The network call runs off the UI thread, and each UI change is posted back
                // through the Dispatcher.
                new Thread(new ThreadStart(() =>
                {

                    if (!vYoutubeHelper.CommentDelete(urlComment))
                    {

                        // On failure the control stays visible, so the user can try the delete
                        // again.
                        this.Dispatcher.MyBeginInvoke(() => { MyMessageBox.Show(Strings.LocalizedResources.ERROR_RETRY); });
                        return;
                    }

                    this.Dispatcher.MyBeginInvoke(() =>
                    {

                        // Collapsing and setting Height to 0 frees the deleted comment's layout
                        // space.
                        this.Visibility = System.Windows.Visibility.Collapsed;
                        this.Height = 0;
                    });





                })).Start();
            }
        }



        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (m_YoutubeHelper != null)
            {
                this.m_YoutubeHelper.Dispose();
                // Cleared so that the next Loaded starts without a helper to dispose.
                this.m_YoutubeHelper = null;
            }

            if (m_bIsDisposed == true)
                this.Unloaded -= this.UserControl_Unloaded;
        }


    }



    public partial class myComment
    {
        internal System.Windows.Controls.Button btnChannel;
        internal TubecastUI.myImage ctlImage;
        internal System.Windows.Controls.StackPanel ctlPanelMessage;
        internal System.Windows.Controls.RichTextBox ctlComment;
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/TubecastUI;component/UserControls/myComment.xaml", System.UriKind.Relative));
            this.btnChannel = ((System.Windows.Controls.Button)(this.FindName("btnChannel")));
            this.ctlImage = ((TubecastUI.myImage)(this.FindName("ctlImage")));
            this.ctlPanelMessage = ((System.Windows.Controls.StackPanel)(this.FindName("ctlPanelMessage")));
            this.ctlComment = ((System.Windows.Controls.RichTextBox)(this.FindName("ctlComment")));
        }
    }
}
