/*
 * Builds the picture view from its markup; if InitializeComponent throws, the error is logged and
 * the constructor returns without rethrowing.
 */
using System.Windows;
using System.Windows.Controls;
using Evritra.TVT.Core.Logging;

namespace Evritra.SimpleTapAddOns.FlickrNS.View
{
	/// <summary>
	/// Interaction logic for MyPictures.xaml
	/// </summary>
	public partial class MyPictures : UserControl
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public MyPictures()
		{
			try
			{
				InitializeComponent();
			}
			catch (System.Exception ex)
			{

                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
			}
		}
	}
}
