using System.Windows.Controls;

using Evritra.TVT.Core.Logging;

namespace Evritra.SimpleTapAddOns.FlickrNS.View
{
	/// <summary>
	/// Interaction logic for photostream.xaml
	/// </summary>
	public partial class Photostream : UserControl
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public Photostream()
		{
			// Construction errors are logged here instead of reaching the caller.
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
