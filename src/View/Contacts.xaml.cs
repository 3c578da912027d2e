/*
 * Code-behind for the contacts view; its constructor builds the XAML-defined content and does
 * nothing else.
 */
using System.Windows;
using Evritra.SimpleTapAddOns.FlickrNS.ViewModel;
using Evritra.TVT.Core.Logging;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.SimpleTapAddOns.FlickrNS.Command;

namespace Evritra.SimpleTapAddOns.FlickrNS.View
{
    /// <summary>
    /// Contacts page
    /// </summary>
    public partial class Contacts
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Contacts()
        {
            // Creates the elements declared in the XAML before the view is shown.
            InitializeComponent();
        }
    }
}
