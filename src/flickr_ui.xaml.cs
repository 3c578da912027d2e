using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.SimpleTapAddOns.FlickrNS.ViewModel;
using Evritra.TVT.Core.Logging;

// Namespace.
namespace Evritra.SimpleTapAddOns.FlickrNS
{
	/// <summary>
	/// Interaction logic for flickr_ui.xaml
	/// </summary>
	public partial class Flickr_UI : System.Windows.Controls.UserControl
	{
        /// <summary>
        /// Width step value for Contacts (screen sharing) rectangle.
        /// </summary>
        private const int CntScreenWidth = 80;

        /// <summary>
        /// Height step value for Contacts (screen sharing) rectangle.
        /// </summary>
        private const int CntScreenHeight = 45;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Flickr_UI()
        {
            // Instantiate
            InitializeComponent();
        }

        /// <summary>
        /// Event invoked when property panel is expanded.
        /// Rectangle size should increased to fit in remaining 
        /// screen area which is free.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">Arguments.</param>
        private void Expander_Expanded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Each handler creates a fresh view model. Whether PanelList holds anything
                // depends on state that this instance shares.
                FlickrViewModel objViewModel = new FlickrViewModel();

                // With the panel expanded, MonitorSize (400 pixels) is set aside for it. On a
                // 1920-pixel-wide monitor that leaves 1520.
                int intScreenWidth = SystemInformation.PrimaryMonitorSize.Width - FlickrVariables.MonitorSize;

                // When there are no panels, nothing is resized and the call below is skipped.
                if (objViewModel.PanelList != null && objViewModel.PanelList.Count > 0)
                {
                    objViewModel.SetRectangleWidth(intScreenWidth, true);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Event invoked when property panel is collapsed.
        /// Rectangle size should be increased to the original level.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">Arguments.</param>
        private void Expander_Collapsed(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                FlickrViewModel objViewModel = new FlickrViewModel();

                // With the panel collapsed, only CntScreenWidth, 80 pixels, is reserved. On a
                // 1920-pixel-wide monitor that leaves 1840.
                int intScreenWidth = SystemInformation.PrimaryMonitorSize.Width - CntScreenWidth;

                if (objViewModel.PanelList != null && objViewModel.PanelList.Count > 0)
                {
                    // false tells SetRectangleWidth that the panel is collapsed, unlike the true
                    // passed on expand.
                    objViewModel.SetRectangleWidth(intScreenWidth, false);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

	}
}
