#region "Using Directives"

using System;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.TVT.Core.Logging;

#endregion

namespace Evritra.SimpleTapAddOns.FlickrNS.ViewModel
{
    /// <summary>
    /// View model for the browse view
    /// </summary>
    public class BrowseViewModel : AggregateTileBaseViewModel
    {
        /// <summary>
        /// The member variable holding the reference to aggregateTileBaseViewModel
        /// </summary>
        private AggregateTileBaseViewModel m_AggregateTileBaseViewModel;

        /// <summary>
        /// Constructor for BrowseViewModel
        /// </summary>
        public BrowseViewModel(AggregateTileBaseViewModel AggregateTileBaseViewModel)
        {
            try
            {
                // Kept so the browse view can write into the panel list through the view model
                // passed in.
                m_AggregateTileBaseViewModel = AggregateTileBaseViewModel;
                
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /// <summary>
        /// This virtual method is used today for any pre processing thats required before actually processing. example setting progress bar visible.
        /// </summary>
        /// <returns>status</returns>
        public override Boolean PreProcess()
        {
            // Same as the base version: always returns true.
            bool status = false;
            try
            {
                status = true;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Shows the browse view in the right panel
        /// </summary>
        public void InitialiseRightSideView()
        {
            try
            {
                // Set before the guard, so it changes even when the panel list is empty and
                // nothing is placed.
                FlickrVariables.ProcessFlag = "Browse";
                if (!(m_AggregateTileBaseViewModel.PanelList == null) && !(m_AggregateTileBaseViewModel.PanelList.Count <= 0))
                {
                    // Replaces whatever view occupies slot 0. This method is reached by name
                    // through DoWork's reflection call, so it must stay public and parameterless
                    // to work with the two-part command form. When called that way, it runs on the
                    // worker thread.
                    m_AggregateTileBaseViewModel.PanelList[Convert.ToInt32(AggregateTileBaseViewModel.PanelPosition.Right)] = this;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// This virtual method is used today for any post processing thats required after actually processing. example setting progress bar hiddedn.
        /// </summary>
        /// <returns>status</returns>
        public override Boolean PostProcess()
        {
            bool status = false;
            try
            {
                status = true;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                status = false;
            }
            return status;
        }
    }
}
