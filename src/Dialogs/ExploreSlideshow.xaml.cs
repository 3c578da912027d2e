/*
 * Code-behind for a slideshow view with two item lists. When the selection changes, it scrolls the
 * selected entry of whichever list is showing into view, and it logs any exception instead of
 * rethrowing it.
 */
namespace Evritra.SimpleTapAddOns.FlickrNS.Dialogs
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Evritra.SimpleTap.AddOns;
    using Evritra.SimpleTapAddOns.FlickrNS.ViewModel;
    using Evritra.SimpleTapAddOns.FlickrNS.Model;
    using Evritra.SimpleTapAddOns.FlickrNS.Command;

    /// <summary>
    /// Interaction logic for ExploreSlideshow.xaml
    /// </summary>
    public partial class ExploreSlideshow : UserControl
    {
        public ExploreSlideshow()
        {
            this.InitializeComponent();
        }
        
        private void list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The visibility of mypiclist decides which list is scrolled, whichever list
                // raised the event: if mypiclist is collapsed, list is used, otherwise mypiclist
                // is.
                if (this.mypiclist.Visibility == Visibility.Collapsed)
                {
                    // SelectedIndex is -1 when nothing is selected, so this check keeps Items from
                    // being indexed with a negative value.
                    if (this.list.Items != null && this.list.Items.Count > 0 && this.list.SelectedIndex >= 0)
                        this.list.ScrollIntoView(this.list.Items[this.list.SelectedIndex]);
                }
                else
                {
                    if (this.mypiclist.Items != null && this.mypiclist.Items.Count > 0 && this.mypiclist.SelectedIndex >= 0)
                        this.mypiclist.ScrollIntoView(this.mypiclist.Items[this.mypiclist.SelectedIndex]);
                }
            }
            catch (Exception ex)
            {
                Evritra.TVT.Core.Logging.CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }
    }
}
