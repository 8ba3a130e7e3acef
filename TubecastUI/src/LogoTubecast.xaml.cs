/*
 * A header control shows a back arrow and a logo and lays them out for portrait or landscape. On
 * each measure pass the host page's state picks the orientation, and SetOrientation swaps the logo
 * geometry, margins, minimum size and grid cells. On each arrange pass the back arrow is shown
 * only when the page can navigate back. A click on the logo button goes back.
 */
using Microsoft.Phone.Controls;
using SL2RT;
using HttpHelperLib;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TubecastUI {
	public partial class LogoTubecast: MediaPlayer.myUserControl {
		/// <summary>
		/// The flag is not read and InitializeComponent is not called, so the named elements such
		/// as pathBack stay null with this overload.
		/// </summary>
		public LogoTubecast(bool bCache): base() { }

		public LogoTubecast(): base() {
			this.InitializeComponent();
		}
		private void LogoTubecast_Loaded(object sender, RoutedEventArgs e) {
		}

		protected override void DisposeUserControl() {
		}

		/// <summary>
		/// With no host page the arrow is hidden; with bCheckFrame false any page shows it; with
		/// true the page's back stack must also be non-empty.
		/// </summary>
		private void ShowOrHideBackButton(bool bCheckFrame) {
			bool bShow = false;
			PhoneApplicationPage oPage = this.Page();

			if (oPage != null) {
				if ((bCheckFrame == false) || ((bCheckFrame == true) && oPage.NavigationService.CanGoBack)) {
					bShow = true;
				}
			}
			pathBack.Visibility = (bShow == true)
				? Visibility.Visible
				: Visibility.Collapsed;
			return;
		}

		protected override Size ArrangeOverride(Size finalSize) {
			// Re-checked on every arrange pass, so the arrow follows the back stack as pages are
			// navigated.
			ShowOrHideBackButton(true);
			return (base.ArrangeOverride(finalSize));
		}

		protected override Size MeasureOverride(Size availableSize) {
			// set Orientation
			myPhoneApplicationPage oPage =
				this.Page() as myPhoneApplicationPage;

			// With no host page (not attached yet, or in a popup) the portrait arrangement is used.
			bool bIsLandscape = oPage != null && oPage.IsLandscape;
			// A snapped-and-adapted page gets the portrait layout even when it reports landscape.
			if (oPage != null && oPage.IsSnappedAndAdapted == true) {
				bIsLandscape = false;
			}
			SetOrientation(bIsLandscape);
			// --

			return (base.MeasureOverride(availableSize));
		}

		/// <summary>
		/// Set Orientation requested
		/// </summary>
		/// <param name="bIsLandscape"></param>
		public void SetOrientation(bool bIsLandscape) {
			// gestion dynamique de la vue 
			if (pathBack.MyData == null) {
				// The back-arrow geometry is looked up only once, while MyData is still null; the
				// resource key comes from StringX._.
				pathBack.MyData = (string)Application.Current.Resources[StringX._(new ushort[] { 76, 75, 103, 111, 70, 225, 99, 249, 107 })];
			}
			// Portrait puts arrow and logo side by side in columns 0 and 1, each spanning both
			// rows; landscape stacks them in rows 0 and 1, each spanning both columns.
			if (bIsLandscape == false) {
				// Portrait
				this.btnLogo.Margin = new Thickness(12, 0, 0, 0);

				this.pathBack.Width = 30;
				this.pathBack.Margin = new Thickness(0);

				this.pathLogo.Margin = new Thickness(12, 0, 0, 0);
				this.pathLogo.MyData = (string)Application.Current.Resources[StringX._(new ushort[] { 76, 75, 103, 111, 80, 249, 98, 235, 97, 115, 116, 249, 162 })];
				this.pathLogo.MaxHeight = 30;
				this.pathLogo.MaxWidth = Double.PositiveInfinity;

				// ajust the size of control
				this.MinWidth = 0;
				// Landscape sets MinWidth from this same resource key, so the value bounds
				// whichever axis the control runs along.
				this.MinHeight = (double)Application.Current.Resources[StringX._(new ushort[] { 76, 75, 103, 111, 80, 249, 98, 235, 97, 115, 116, 249, 77, 402, 107, 78, 226, 69, 229, 77, 103, 402, 104, 69, 235 })];

				// Memory stats are shown only in portrait and collapsed in landscape.
				this.ctlMemoryStats.Visibility = Visibility.Visible;

				// Grid.SetRow, Grid.SetRowSpan, Grid.SetColumn, Grid.SetColumnSpan
				// pathBack
				Grid.SetColumn(this.pathBack, 0);
				Grid.SetColumnSpan(this.pathBack, 1);
				Grid.SetRow(this.pathBack, 0);
				Grid.SetRowSpan(this.pathBack, 2);

				// pathLogo
				Grid.SetColumn(this.pathLogo, 1);
				Grid.SetColumnSpan(this.pathLogo, 1);
				Grid.SetRow(this.pathLogo, 0);
				Grid.SetRowSpan(this.pathLogo, 2);
			}
			else {
				// Landscape
				this.btnLogo.Margin = new Thickness(0, 24, 0, 0);

				this.pathBack.Width = 36;
				this.pathBack.Margin = new Thickness(0, 0, 0, 12);

				this.pathLogo.Margin = new Thickness(0);
				this.pathLogo.MyData = (string)Application.Current.Resources[StringX._(new ushort[] { 76, 75, 103, 111, 80, 249, 98, 235, 97, 115, 116, 249, 80, 103, 114, 116, 105, 71, 97, 108 })];
				this.pathLogo.MaxHeight = Double.PositiveInfinity;
				this.pathLogo.MaxWidth = 36;

				// ajust the size of control
				this.MinWidth = (double)Application.Current.Resources[StringX._(new ushort[] { 76, 75, 103, 111, 80, 249, 98, 235, 97, 115, 116, 249, 77, 402, 107, 78, 226, 69, 229, 77, 103, 402, 104, 69, 235 })];
				this.MinHeight = 0;

				this.ctlMemoryStats.Visibility = Visibility.Collapsed;

				// Grid.SetRow, Grid.SetRowSpan, Grid.SetColumn, Grid.SetColumnSpan
				// pathBack
				Grid.SetColumn(this.pathBack, 0);
				Grid.SetColumnSpan(this.pathBack, 2);
				Grid.SetRow(this.pathBack, 0);
				Grid.SetRowSpan(this.pathBack, 1);

				// pathLogo
				Grid.SetColumn(this.pathLogo, 0);
				Grid.SetColumnSpan(this.pathLogo, 2);
				Grid.SetRow(this.pathLogo, 1);
				Grid.SetRowSpan(this.pathLogo, 1);
			}
		}

		private void btnLogo_Click(object sender, RoutedEventArgs e) {
			// If there is no host page, the null dereference throws and the empty catch swallows
			// it, so the click does nothing.
			try {
				PhoneApplicationPage oPage = this.Page();
				if (oPage.NavigationService.CanGoBack == true) {
					oPage.NavigationService.GoBack();
				}
			}
			catch (Exception) {}
		}
	}
}
