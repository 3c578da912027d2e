/*
 * Spinner control whose first construction changes the default desired frame rate of every
 * Timeline to AnimationFramerate, 50 frames per second, for animations that set no rate of their
 * own. A shared FlickrVariables flag keeps later instances from repeating that change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.TVT.Core.Logging;

namespace Evritra.SimpleTapAddOns.FlickrNS.View
{
    /// <summary>
    /// Spinning progress indicator.
    /// </summary>
    public partial class RoundProgressBar : UserControl
    {
        /// <summary>
        /// Round Progess.
        /// </summary>
        public RoundProgressBar()
        {
            try
            {
                InitializeComponent();
                // OverrideMetadata may be called only once for a given type, and a second call
                // throws, so the flag set just after it guards this step.
                if (FlickrVariables.RoundBar == false)
                {
                    Timeline.DesiredFrameRateProperty.OverrideMetadata(
                        typeof(Timeline),
                        new FrameworkPropertyMetadata { DefaultValue = AnimationFramerate });
                    FlickrVariables.RoundBar = true;
                }
            }
            catch (System.Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Can be modified to adjust the framerate of the spinner animation.
        /// </summary>
        public const int AnimationFramerate = 50;
    }
}
