/*
 * Colours the date picker's text by whether it is empty: white while its text is empty, black once
 * it holds a date. The constructor sets the starting colour and the selection-changed handler
 * applies the same rule after each change. Errors are logged rather than rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Evritra.SimpleTapAddOns.FlickrNS.ViewModel;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.TVT.Core.Logging;

namespace Evritra.SimpleTapAddOns.FlickrNS.View
{
	/// <summary>
	/// Interaction logic for explore.xaml
	/// </summary>
	public partial class Explore : UserControl
	{
		/// <summary>
		/// Constructor.
		/// </summary>
        public Explore()
        {
            try
            {
                InitializeComponent();
                // Text is read right after InitializeComponent, so this reflects whatever date the
                // markup or bindings supplied at start.
                if (datePicker1.Text == "")
                {
                    datePicker1.Foreground = new SolidColorBrush(Colors.White);
                }
                else
                {
                    datePicker1.Foreground = new SolidColorBrush(Colors.Black);
                }
            }
            catch (Exception ex)
            {
                // Logging without rethrowing lets construction finish even when the markup fails
                // to load.
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }

		}

        /// <summary>
        /// This method will execute when date is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datePicker1_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same rule as the constructor, so the colour follows each new or cleared
                // selection.
                if (datePicker1.Text == "")
                {
                    datePicker1.Foreground = new SolidColorBrush(Colors.White);
                }
                else
                {
                    datePicker1.Foreground = new SolidColorBrush(Colors.Black);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
	}
}
