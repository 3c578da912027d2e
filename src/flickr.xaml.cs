/*
 * Plugs the Flickr tile into the host. Initialize stores the host and its string table, and ShowUI
 * builds a new Flickr_UI panel on each call and binds it to a view model chosen by whether
 * FlickrVariables.Token holds a value. HideUI and OnClosingUI empty that view model's lists. The
 * aggregate view model and the Flickr view model stay in fields between calls, so a later ShowUI
 * either reuses the registered model or replaces it. Each public entry point catches exceptions
 * and logs them through CLog instead of letting them reach the host.
 */
namespace Evritra.SimpleTapAddOns.FlickrNS
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Collections.Specialized;
    using System.Windows.Controls;
    using Evritra.SimpleTap.AddOns;
    using Evritra.SimpleTapAddOns.FlickrNS.ViewModel;
    using Evritra.SimpleTapAddOns.FlickrNS.Model;


    public class Flickr : IPluggableTile, IAddOnInit
    {
        /// <summary>
        /// Backing delegate for ClosingUI; OnClosingUI raises it and does nothing when nobody has
        /// subscribed.
        /// </summary>
        private ClosingUIEventHandler closingUI;
        public event ClosingUIEventHandler ClosingUI
        {
            add { closingUI += value; }
            remove { closingUI -= value; }
        }
        /// <summary>
        /// Static, so every Flickr instance shares the table passed to the most recent Initialize
        /// call.
        /// </summary>
        public static StringDictionary TileInfoCollection;

        /// <summary>
        /// Null until Initialize runs; Uninitialize checks it before detaching the window handlers.
        /// </summary>
        private IAddOnHost m_host = null;
        
        /// <summary>
        /// Assigned only in the empty-token branch of ShowUI, while HideUI and OnClosingUI read its
        /// lists.
        /// </summary>
        FlickrViewModel flickrViewModel;
        FlickrAPI objAPI;
        AggregateTileBaseViewModel aggViewModel;

        #region IAddOnInit Members

        public bool Initialize(IAddOnHost host, StringDictionary stringTable)
        {
            try
            {
                // The new dictionary is replaced at once by stringTable, so the field ends up
                // referring to the host's own table.
                TileInfoCollection = new StringDictionary();
                TileInfoCollection = stringTable;
                m_host = host;
                m_host.MainWindowShown +=new EventHandler(this.OnMainWindowShown);
                m_host.MainWindowHidden += new EventHandler(this.OnMainWindowHidden); 

                // Starts with the forced authorization URL; ShowUI switches to the general one
                // when a token exists.
                FlickrVariables.FlickrAuthURL = FlickrVariables.FlickrForceAuthURL;
            }
            catch (Exception ex)
            {
                Evritra.TVT.Core.Logging.CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
            // Returns true even when the setup above threw and was logged.
            return true;
        }

        public void Uninitialize()
        {            
            if (m_host != null)
            {
                // A new delegate for the same instance and method compares equal, so these lines
                // remove the handlers added in Initialize.
                m_host.MainWindowShown -= new EventHandler(this.OnMainWindowShown);
                m_host.MainWindowHidden -= new EventHandler(this.OnMainWindowHidden);
            }
        }

        #endregion

        #region IPluggableTile Members

        /// <summary>
        /// Determines if this tile is applicable to the current environment and should be 
        /// displayed to the user.
        /// </summary>
        public bool IsApplicable
        {
            get
            {
                // always applicable
                return true;
            }
        }

        public object TileContent
        {
            get { return null; }
        }

        public Control ShowUI(Rect containerRect, Rect tileRect)
        {
            Flickr_UI control = null;
            try
            {
                control = new Flickr_UI();
                objAPI = new FlickrAPI();

                // The page size comes from the culture string keyed "PerPage". Convert.ToInt32
                // turns null into 0 and throws FormatException on non-numeric text, which the
                // catch below logs.
                FlickrVariables.PageLimit = Convert.ToInt32(objAPI.RetrieveCultureInfo("PerPage"));

                string token = FlickrVariables.Token;

                // Created only when missing, so the token branch reuses the aggregate model kept
                // from an earlier call.
                if (aggViewModel == null)
                    aggViewModel = new AggregateTileBaseViewModel();

                // A null Token also takes this branch, because only the empty string fails the
                // test.
                if (token != string.Empty)
                {
                    FlickrVariables.FlickrAuthURL = FlickrVariables.FlickrGenralAuthURL;
                    objAPI.GetAuthToken(true);
                    aggViewModel.SetIsEnabled();
                    // Looks up the view model by the key the empty-token branch registers and
                    // casts it. An entry of another type throws on the cast, and a missing one
                    // throws on the next line, so both end in the catch.
                    FlickrViewModel registeredViewModel = (FlickrViewModel)aggViewModel.GetViewModelObjects("FlickrViewModel");
                    registeredViewModel.IsExpanded = true;
                    aggViewModel.IsExpanded = true;
                    control.DataContext = registeredViewModel;
                    registeredViewModel.InitialisePanelView();
                }
                else
                {
                    // Without a token, the aggregate model is rebuilt, which drops what earlier
                    // calls held, and the new FlickrViewModel is registered under
                    // "FlickrViewModel" after its panel view is initialised.
                    aggViewModel = new AggregateTileBaseViewModel();
                    FlickrVariables.FlickrAuthURL = FlickrVariables.FlickrForceAuthURL;
                    flickrViewModel = new FlickrViewModel(aggViewModel);
                    flickrViewModel.IsExpanded = true;
                    aggViewModel.IsExpanded = true;
                    control.DataContext = flickrViewModel;
                    flickrViewModel.InitialisePanelView();
                    flickrViewModel.ProvidersList.Add(new CustomCollection("FlickrViewModel", flickrViewModel));
                }
            }
            catch (Exception ex)
            {
                Evritra.TVT.Core.Logging.CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
            // Returns the control even after a logged failure, so the host may get a partly set-up
            // panel, or null if the constructor threw.
            return control;
        }

        public Container UIContainer { get { return Container.DialogUI; } }

        /// <summary>Gets the position of the Pluggable Tile.</summary>
        public Position UIPosition { get{ return Position.CenterMiddle; } }

        /// <summary>gets the color of the UI to be filled with</summary>
        public System.Windows.Media.Brush UIFill { get{ return null; } }

        /// <summary>gets the color of the UI border</summary>
        public System.Windows.Media.Brush UIStroke { get { return null; } }

        /// <summary>gets the thickness of the border</summary>
        public double UIStrokeThickness { get { return double.NaN; } }

        /// <summary>
        /// Provides the AddIn a chance to adjust the UI based on the tile dimensions (passed in as tile rect) and overall UI dimensions 
        /// (passed in with tile rect) based on translating to Main Window coordinates.
        /// <para>Becase this method is called on the AddIn's UI thread, the AddIn is free to modify the 
        /// width and height of the returned contro and also the shape's properties, such as Shape.Width and Shape.Height.
        /// </para></summary>
        public void AdjustUI(Rect tileRect, Rect tileUIRect)
        {
            // Makes no change, so the layout stays as the host sized it.
            return;
        }

        /// <summary>
        /// Provides a chance for the AddOn to react a moment before the IPluggableTile's UI is hidden.
        /// </summary>
        public void HideUI()
        {
            try
            {
                // Detaches the window handlers, and ShowUI does not attach them again, so they
                // stay detached until Initialize runs once more.
                Uninitialize();

                // The lists are emptied only when there is no token; with a token they are left as
                // they are.
                if (FlickrVariables.Token == string.Empty)
                {
                    if (this.flickrViewModel.ProvidersList.Count > 0)
                        this.flickrViewModel.ProvidersList.Clear();
                    if (this.flickrViewModel.PanelList.Count > 0)
                        this.flickrViewModel.PanelList.Clear();
                    if (this.flickrViewModel.FilesList.Count > 0)
                        this.flickrViewModel.FilesList.Clear();
                    else
                        this.flickrViewModel.FilesList.Clear();
                }
            }
            catch (Exception ex)
            {
                Evritra.TVT.Core.Logging.CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        #endregion

        #region Private Methods

        private void OnMainWindowShown(object sender, EventArgs args)
        {
        }

        private void OnMainWindowHidden(object sender, EventArgs args)
        {
        }

        protected void OnClosingUI(ClosingUIEventArgs args)
        {
            try
            {
                if (this.closingUI != null)
                {
                    // Subscribers are notified first and the lists are cleared afterwards, and
                    // this happens only when at least one handler is attached.
                    this.closingUI(this, args);

                    if (this.flickrViewModel.ProvidersList.Count > 0)
                        this.flickrViewModel.ProvidersList.Clear();
                    if (this.flickrViewModel.PanelList.Count > 0)
                        this.flickrViewModel.PanelList.Clear();
                    if (this.flickrViewModel.FilesList.Count > 0)
                        this.flickrViewModel.FilesList.Clear();
                    else
                        this.flickrViewModel.FilesList.Clear();
                }
            }
            catch (Exception ex)
            {
                Evritra.TVT.Core.Logging.CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        private void OnMouseUpClose(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ClosingUIEventArgs args = new ClosingUIEventArgs();
                // Passes CloseMainWindow set to false to the ClosingUI subscribers.
                args.CloseMainWindow = false;
                this.OnClosingUI(args);
            }
            catch (Exception ex)
            {
                Evritra.TVT.Core.Logging.CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        #endregion
    }
}
