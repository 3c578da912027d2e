/*
 * Loads one page of Flickr's interestingness list for a chosen date into a photo collection, and
 * drives the paging, slideshow and enlarge views from it. A page load starts in
 * InitialiseRightSideView, which runs DoWork on a BackgroundWorker. DoWork calls Flickr_Explore,
 * which fetches the list, makes two more requests per photo and posts each built Photo to the UI
 * dispatcher. DoWork then sets the pagination counts and visibilities from the shared
 * FlickrVariables totals. worker_RunWorkerCompleted clears the busy state and replays any date
 * picked during the load. The paging commands and StartDate move the zero-based page state and
 * then call InitialiseRightSideView; while PaginationProgress is set, the commands do nothing and
 * StartDate defers its date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using System.ComponentModel;
using System.Threading;
using Evritra.SimpleTapAddOns.FlickrNS.Command;
using System.Collections.ObjectModel;
using Microsoft.WindowsAPICodePack.Shell;
using System.Xml;
using Evritra.TVT.Core.Logging;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Runtime.Serialization.Json;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Evritra.SimpleTapAddOns.FlickrNS.ViewModel
{
    public class ExploreViewModel : AggregateTileBaseViewModel
    {
        #region Strings
        /// <summary>
        /// Names passed to OnPropertyChanged for the matching properties, so they must stay equal
        /// to those property names.
        /// </summary>
        private const string LastDateString = "LastDate";
        private const string ViewMyExploreString = "ViewMyExplore";
        private const string ViewDateString = "ViewDate";
        private const string GoToolTipString = "GoToolTip";
        private const string CultureGoString = "Go";
        /// <summary>
        /// Format of LastDate, which is sent unchanged as the date query parameter: a four-digit
        /// year, then a two-digit month and day, joined by hyphens.
        /// </summary>
        private const string DateFormatString = "yyyy-MM-dd";
        private const string DateString = "date";
        /// <summary>
        /// Method name sent in the query string of every page request that Flickr_Explore builds.
        /// </summary>
        private const string ExploreApiMethodName = "flickr.interestingness.getList";
        #endregion
        /// <summary>
        /// Aggregate view whose PanelList slot 0 is set to this instance whenever ProcessFlag is
        /// "Explore" after a load step or a return to this view.
        /// </summary>
        AggregateTileBaseViewModel m_AggregateTileViewModel;
        /// <summary>
        /// Non-null only from the moment InitialiseRightSideView starts a load until
        /// worker_RunWorkerCompleted; InitialiseRightSideView starts nothing while it is set.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// Used for culture strings and response status checks; Flickr_Explore makes its own
        /// FlickrAPI for its web requests.
        /// </summary>
        private FlickrAPI objApi = new FlickrAPI();        
        /// <summary>
        /// UI dispatcher through which the background load posts its changes to the photo
        /// collection.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private string m_LastDate;
        private Visibility m_ViewMyExplore;
        private Visibility m_ViewDate;
        /// <summary>
        /// The slideshow button and the no-pictures label start hidden and are shown by DoWork once
        /// a load's totals are known.
        /// </summary>
        private Visibility m_ViewSlideshowBtn = Visibility.Hidden;
        private Visibility m_ViewNoPictures = Visibility.Hidden;

        public Visibility ViewSlideshowBtn
        {
            get { return m_ViewSlideshowBtn; }
            set { m_ViewSlideshowBtn = value; OnPropertyChanged("ViewSlideshowBtn"); }
        }

        /// <summary>
        /// Selected date as text in DateFormatString form; StartDate sets it and DoWork passes it
        /// to Flickr_Explore.
        /// </summary>
        public string LastDate { get { return m_LastDate; } set { m_LastDate = value; OnPropertyChanged(LastDateString); } }

        public Visibility ViewMyExplore { get { return m_ViewMyExplore; } set { m_ViewMyExplore = value; OnPropertyChanged(ViewMyExploreString); } }

        public Visibility ViewNoPictures { get { return m_ViewNoPictures; } set { m_ViewNoPictures = value; OnPropertyChanged("ViewNoPictures"); } }

        public Visibility ViewDate { get { return m_ViewDate; } set { m_ViewDate = value; OnPropertyChanged(ViewDateString); } }

        #region Pagination
        private Visibility m_FirstPrevButtonEnabled = Visibility.Hidden;
        private Visibility m_NextLastButtonEnabled = Visibility.Hidden;
        private Visibility m_ViewPagination = Visibility.Hidden;
        private string m_SlideshowToolTip;
        private string m_NoImagesToolTip;
        private string m_NextToolTip;
        private string m_PrevToolTip;
        private string m_FirstToolTip;
        private string m_LastToolTip;
        private string m_GoToolTip;
        private string m_OfToolTip;
        private string m_ToToolTip;

        public string SlideshowToolTip { get { return m_SlideshowToolTip; } set { m_SlideshowToolTip = value; OnPropertyChanged("SlideshowToolTip"); } }

        public string NoImagesToolTip { get { return m_NoImagesToolTip; } set { m_NoImagesToolTip = value; OnPropertyChanged("NoImagesToolTip"); } }

        public string NextToolTip { get { return m_NextToolTip; } set { m_NextToolTip = value; OnPropertyChanged("NextToolTip"); } }

        public string PrevToolTip { get { return m_PrevToolTip; } set { m_PrevToolTip = value; OnPropertyChanged("PrevToolTip"); } }

        public string FirstToolTip { get { return m_FirstToolTip; } set { m_FirstToolTip = value; OnPropertyChanged("FirstToolTip"); } }

        public string LastToolTip { get { return m_LastToolTip; } set { m_LastToolTip = value; OnPropertyChanged("LastToolTip"); } }

        public string GoToolTip { get { return m_GoToolTip; } set { m_GoToolTip = value; OnPropertyChanged(GoToolTipString); } }

        public string OfToolTip { get { return m_OfToolTip; } set { m_OfToolTip = value; OnPropertyChanged("OfToolTip"); } }

        public string ToToolTip { get { return m_ToToolTip; } set { m_ToToolTip = value; OnPropertyChanged("ToToolTip"); } }

        public Visibility FirstPrevButtonEnabled
        {
            get { return m_FirstPrevButtonEnabled; }
            set
            {
                m_FirstPrevButtonEnabled = value;
                OnPropertyChanged("FirstPrevButtonEnabled");
            }
        }
        public Visibility NextLastButtonEnabled
        {
            get { return m_NextLastButtonEnabled; }
            set
            {
                m_NextLastButtonEnabled = value;
                OnPropertyChanged("NextLastButtonEnabled");
            }
        }
        /// <summary>
        /// Unlike the other visibility properties, this setter raises no change notification, so
        /// each caller that sets it raises OnPropertyChanged("ViewPagination") itself.
        /// </summary>
        public Visibility ViewPagination
        {
            get { return m_ViewPagination; }
            set
            {
                m_ViewPagination = value;
            }
        }
        /// <summary>
        /// True while DoWork's load runs; the paging commands ignore clicks while it is set, and
        /// StartDate defers its date.
        /// </summary>
        private bool m_PaginationProgress;
        /// <summary>
        /// A date picked while a page was loading; the load's completion fetches it.
        /// </summary>
        private object m_PendingDate;
        public bool PaginationProgress
        {
            get { return m_PaginationProgress; }
            set
            {
                m_PaginationProgress = value;
                OnPropertyChanged("PaginationProgress");
            }
        }
        /// <summary>
        /// Page size used for the paging arithmetic; the same PageLimit is sent as per_page, so a
        /// page here matches a page of the service's list.
        /// </summary>
        private int m_ItemCount = FlickrVariables.PageLimit;

        /// <summary>
        /// Zero-based index of the current page; Start exposes it one-based, and that is the page
        /// number requested.
        /// </summary>
        private int m_Start;

        /// <summary>
        /// One-based position of the page's first photo; for m_StartItem 200 it returns 201.
        /// </summary>
        public int StartItem
        {
            get { return m_StartItem + 1; }
        }
        /// <summary>
        /// Zero-based index of the page's first photo, kept equal to m_Start times m_ItemCount by
        /// the paging commands.
        /// </summary>
        private int m_StartItem;

        public int Start
        {
            get { return m_Start + 1; }
        }

        /// <summary>
        /// Last photo position on the page, capped at the total. With 100 per page, 250 photos and
        /// m_StartItem 200, the sum 300 exceeds 250, so it returns 250; on the first page it
        /// returns 100.
        /// </summary>
        public int End
        {
            get
            {
                if (m_StartItem + m_ItemCount >= m_TotalItems)
                {
                    return m_TotalItems;
                }
                return m_StartItem + m_ItemCount;
            }
        }
        /// <summary>
        /// Total photo count for the date, read from the service answer in DoWork; it is zero after
        /// a failed or rejected request.
        /// </summary>
        private int m_TotalItems;

        public int TotalItems
        {
            get { return m_TotalItems; }
        }
        #endregion


        #region Class Functionality
        public ExploreViewModel()
        {
        }
        /// <summary>
        /// Keeps the aggregate view whose panel list this view model is placed into, and captures
        /// the dispatcher used for later posts from the background load.
        /// </summary>
        public ExploreViewModel(AggregateTileBaseViewModel AggregateTileViewModel)
        {
            try
            {
                m_AggregateTileViewModel = AggregateTileViewModel;
                // The collection field is static, so this replaces the collection seen by every
                // instance.
                obsCollectionPhotostream = new ObservableCollection<Photo>();
                if (System.Windows.Application.Current != null)
                {
                    //Storing Dispatcher
                    _dispatcher = System.Windows.Application.Current.Dispatcher;
                }
                else
                {
                    //Current Thread Dispatcher
                    _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                }
            }
            catch (Exception ex)
            {
                // As with every catch block in this class, the exception is only logged, so
                // callers never see it.
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Static: every ExploreViewModel shares this collection, and DoWork swaps in a new one at
        /// the start of each load.
        /// </summary>
        private static ObservableCollection<Photo> obsCollectionPhotostream = new ObservableCollection<Photo>();

        /// <summary>
        /// Bound list of the current page's photos; setting it to null, as StartDate does, leaves
        /// the next load to create a fresh collection.
        /// </summary>
        public ObservableCollection<Photo> ExploreCollection
        {
            get
            {
                return obsCollectionPhotostream;
            }
            set
            {
                obsCollectionPhotostream = value;
                OnPropertyChanged("ExploreCollection");
            }
        }
        #endregion

        #region RelayCommand
        /// <summary>
        /// The commands below are created on first read, and the same instance is returned
        /// afterwards.
        /// </summary>
        private RelayCommand m_EnlargeCommand;

        public RelayCommand EnlargeCommand
        {
            get
            {
                try
                {
                    if (m_EnlargeCommand == null)
                    {
                        // The parameter is passed through to EnlargeViewMethod, which expects an
                        // EventCommandParameter carrying the clicked Photo.
                        m_EnlargeCommand = new RelayCommand(
                                         (param) => EnlargeViewMethod(param)
                                        );
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_EnlargeCommand;
            }
        }

        private RelayCommand m_EnlargeSlideCommand;

        public RelayCommand EnlargeSlideCommand
        {
            get
            {
                try
                {
                    if (m_EnlargeSlideCommand == null)
                    {
                        // The command parameter is ignored; the slideshow always starts from the
                        // current page's first photo.
                        m_EnlargeSlideCommand = new RelayCommand(
                                         (param) => EnlargeSlideViewMethod()
                                        );
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_EnlargeSlideCommand;
            }
        }

        private ICommand m_FirstCommand;
        public ICommand FirstCommand
        {
            get
            {
                try
                {
                    if (m_FirstCommand == null)
                    {
                        m_FirstCommand = new RelayCommand
                        (
                            (param) =>
                            {
                                // Ignored while a load runs, so the page counters cannot move
                                // under a load in progress.
                                if (!PaginationProgress)
                                {
                                    // Back to page index 0; the next load requests page number 1
                                    // through Start.
                                    m_Start = 0;
                                    m_StartItem = 0;
                                    FirstPrevButtonEnabled = Visibility.Hidden;
                                    NextLastButtonEnabled = Visibility.Visible;
                                    InitialiseRightSideView();
                                }
                            }
                        );
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_FirstCommand;
            }
        }

        private ICommand m_PreviousCommand;
        public ICommand PreviousCommand
        {
            get
            {
                try
                {
                    if (m_PreviousCommand == null)
                    {
                        m_PreviousCommand = new RelayCommand
                        (
                            (param) =>
                            {
                                if (!PaginationProgress)
                                {
                                    // Nothing here stops m_Start from going below zero; the
                                    // precondition m_Start > 0 is kept by hiding First and
                                    // Previous once page 0 is reached, as below and in
                                    // FirstCommand and StartDate.
                                    m_Start--;
                                    // Keeps m_StartItem equal to m_Start times m_ItemCount: with
                                    // 100 per page, going back from page index 2 moves m_StartItem
                                    // from 200 to 100.
                                    m_StartItem -= m_ItemCount;
                                    if (m_Start == 0)
                                    {
                                        FirstPrevButtonEnabled = Visibility.Hidden;
                                    }
                                    // Going back always leaves a later page, so Next and Last are
                                    // shown again.
                                    NextLastButtonEnabled = Visibility.Visible;
                                    InitialiseRightSideView();
                                }
                            }
                        );
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_PreviousCommand;
            }
        }

        private ICommand m_NextCommand;
        public ICommand NextCommand
        {
            get
            {
                try
                {
                    if (m_NextCommand == null)
                    {
                        m_NextCommand = new RelayCommand
                        (
                            (param) =>
                            {
                                if (!PaginationProgress)
                                {
                                    m_Start++;
                                    m_StartItem += m_ItemCount;
                                    // Guards the division; m_ItemCount comes from PageLimit.
                                    if (m_ItemCount > 0)
                                    {
                                        // Hides Next and Last when the new index reaches
                                        // TotalItems divided by the page size, minus one: with 300
                                        // photos and 100 per page, that happens at m_Start 2.
                                        // DoWork hides them again from the page count after the
                                        // load.
                                        if (m_Start == (m_TotalItems / m_ItemCount) - 1)
                                        {
                                            NextLastButtonEnabled = Visibility.Hidden;
                                        }
                                    }
                                    // Every page after the first can go back, so First and
                                    // Previous are shown.
                                    FirstPrevButtonEnabled = Visibility.Visible;
                                    InitialiseRightSideView();
                                }
                            }
                        );
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_NextCommand;
            }
        }

        private ICommand m_LastCommand;
        public ICommand LastCommand
        {
            get
            {
                try
                {
                    if (m_LastCommand == null)
                    {
                        m_LastCommand = new RelayCommand
                        (
                            (param) =>
                            {
                                if (!PaginationProgress)
                                {
                                    if (m_ItemCount > 0)
                                    {
                                        // Picks the last zero-based page. 300 photos at 100 per
                                        // page divide evenly and give page 2; 250 photos give 250
                                        // / 100 = 2 as well, which is the partial third page.
                                        if (m_TotalItems % m_ItemCount == 0)
                                        {
                                            m_Start = (m_TotalItems / m_ItemCount) - 1;
                                        }
                                        else
                                        {
                                            m_Start = m_TotalItems / m_ItemCount;
                                        }
                                        // m_StartItem follows the page index and is 200 in both
                                        // examples, so End returns 300 or 250.
                                        m_StartItem = m_Start * m_ItemCount;
                                    }
                                    NextLastButtonEnabled = Visibility.Hidden;
                                    FirstPrevButtonEnabled = Visibility.Visible;
                                    InitialiseRightSideView();
                                }
                            }
                        );
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_LastCommand;
            }
        }

        private RelayCommand m_DateCommand;

        public RelayCommand DateCommand
        {
            get
            {
                try
                {
                    if (m_DateCommand == null)
                    {
                        // The parameter is the picked date, which StartDate casts to DateTime.
                        m_DateCommand = new RelayCommand(
                                         (param) => StartDate(param)
                                        );
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_DateCommand;
            }
        }
        #endregion

        #region RelayCommandMethods
        private void EnlargeViewMethod(object param)
        {
            try
            {
                // The parameter must be an EventCommandParameter whose CustomParameter is a Photo;
                // any other object makes the cast throw, and the exception is logged.
                Photo SelectedPhoto = (Photo)((EventCommandParameter<object, System.Windows.RoutedEventArgs>)param).CustomParameter;
                if (SelectedPhoto != null)
                {
                    // ElementAt(1) throws when PanelList holds fewer than two entries, and that is
                    // logged like any other failure.
                    if (PanelList.ElementAt(1) != null)
                    {

                        // The enlarge view model is obtained through GetViewModelObjects with its
                        // type name. It is filled from the clicked photo's Medium500Source, its
                        // metadata and the photo itself as DownloadPath.
                        EnlargeViewModel ObjEnlargeViewModel = GetViewModelObjects("EnlargeViewModel") as EnlargeViewModel;
                        if (ObjEnlargeViewModel != null)
                        {
                            Type myInstCreationType = ObjEnlargeViewModel.GetType();
                            ObjEnlargeViewModel.SourcePath = SelectedPhoto.Medium500Source.ToString();
                            ObjEnlargeViewModel.DownloadPath = SelectedPhoto;
                            // ToString on a null title, description or tags throws; the earlier
                            // assignments stay, and the view is not initialised.
                            ObjEnlargeViewModel.Title = SelectedPhoto.Title.ToString();
                            ObjEnlargeViewModel.Description = SelectedPhoto.PhotoDescription.ToString();
                            ObjEnlargeViewModel.Tags = SelectedPhoto.PhotoTags.ToString();
                            // InitialiseRightSideView is called by reflection on the object's
                            // runtime type; if that type has no public method of that name,
                            // GetMethod returns null and the call throws.
                            myInstCreationType.GetMethod("InitialiseRightSideView").Invoke(ObjEnlargeViewModel, null);
                            ObjEnlargeViewModel = null;
                        }
                    }

                }
            }

            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        private void EnlargeSlideViewMethod()
        {
            try
            {
                if (PanelList.ElementAt(1) != null)
                {
                    SlideshowViewModel ObjSlideshowViewModel = GetViewModelObjects("SlideshowViewModel") as SlideshowViewModel;
                    if (ObjSlideshowViewModel != null)
                    {
                        Type myInstCreationType = ObjSlideshowViewModel.GetType();
                        // With no photos on the page nothing is started, because the slideshow
                        // begins from the first photo.
                        if (ExploreCollection.Count > 0)
                        {
                            ObjSlideshowViewModel.SourcePath = ExploreCollection[0].Medium500Source;
                            myInstCreationType.GetMethod("InitialiseRightSideView").Invoke(ObjSlideshowViewModel, null);

                            FlickrViewModel tempFlickrViewModel = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;
                            // Collapses this view's expander and passes the primary screen width
                            // to the Flickr view model's SetRectangleWidth, with false as the
                            // second argument.
                            IsExpanded = false;
                            ExpanderEnabled = true;
                            int Width = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
                            if (tempFlickrViewModel != null)
                            {
                                tempFlickrViewModel.SetRectangleWidth(Width, false);
                                tempFlickrViewModel = null;
                            }
                        }
                        myInstCreationType = null;

                    }
                    ObjSlideshowViewModel = null;
                }
            }

            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Switches to a new date: it resets to the first page, shows the photo area, drops the
        /// current collection and starts a load for that date.
        /// </summary>
        public void StartDate(object param)
        {
            try
            {
                // While a load is running the date waits for it, as the load's queued adds still
                // use the collection that would be dropped below: worker_RunWorkerCompleted
                // fetches it.
                if (PaginationProgress)
                {
                    m_PendingDate = param;
                    return;
                }
                // The parameter must be a DateTime; a null or any other value makes the unboxing
                // throw, which is logged, and nothing is reset.
                DateTime SelectedDate = (DateTime)param;
                LastDate = SelectedDate.ToString(DateFormatString);
                // A new date always starts at page index 0, so First and Previous are hidden.
                m_Start = 0;
                m_StartItem = 0;
                FirstPrevButtonEnabled = Visibility.Hidden;
                ViewMyExplore = Visibility.Visible;
                ViewPagination = Visibility.Hidden;
                // ViewPagination's setter does not notify, so the change is raised here
                // explicitly.
                OnPropertyChanged("ViewPagination");
                OnPropertyChanged(ViewMyExploreString);
                ViewNoPictures = Visibility.Hidden;
                OnPropertyChanged("ViewNoPictures");
                if (ExploreCollection != null)
                {
                    // Dropping the collection makes InitialiseRightSideViewBack reload rather than
                    // reuse, and DoWork assigns a new collection for the load that follows.
                    ExploreCollection = null;
                }
                InitialiseRightSideView();
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        #endregion RelayCommandMethods

        #region Explore

        /// <summary>
        /// Runs on the worker thread. It fetches one page of the date's interestingness list,
        /// stores the page counts in FlickrVariables, and builds and posts a Photo for each entry.
        /// pagenum is one-based.
        /// </summary>
        public void Flickr_Explore(string date, int pagenum = 1)
        {
            try
            {
                // A separate instance from objApi; it makes the list request and the two requests
                // per photo.
                FlickrAPI ObjFlickrUtility = new FlickrAPI();
                // The collection DoWork made for this page: the queued adds and clear go to it,
                // so a later page's collection never gets this page's photos.
                ObservableCollection<Photo> photos = obsCollectionPhotostream;
                // The query string appends the API key, date, method name, PageLimit as per_page
                // and pagenum as page to FlickrAPIURL; for pagenum 3 it ends with page=3.
                string URLstr = string.Concat(FlickrVariables.FlickrAPIURL, FlickrVariables.ApiKey, "&date=", date, "&", "method=", ExploreApiMethodName, "&per_page=", FlickrVariables.PageLimit, "&page=", pagenum);
                string response = ObjFlickrUtility.MakeWebRequest(URLstr);
                // NetStatus is read right after the request to detect a failed connection.
                if (FlickrVariables.NetStatus == false)
                {
                    // The counts are kept as strings; zeroing them makes DoWork compute a total of
                    // zero.
                    FlickrVariables.Page = "0";
                    FlickrVariables.Pages = "0";
                    FlickrVariables.Perpage = "0";
                    FlickrVariables.Total = "0";
                    if (obsCollectionPhotostream.Count > 0)
                    {
                        obsCollectionPhotostream.Clear();
                    }
                    // The no-images text becomes the connection message and the date is hidden;
                    // DoWork repeats these steps when it sees NetStatus false.
                    NoImagesToolTip = objApi.RetrieveCultureInfo("NetConnectionMsg");
                    ViewDate = Visibility.Hidden;
                    if (FlickrVariables.ProcessFlag == "Explore")
                    {
                        if (m_AggregateTileViewModel.PanelList != null && m_AggregateTileViewModel.PanelList.Count > 0)
                        {
                            m_AggregateTileViewModel.PanelList[0] = this;
                        }
                    }
                    return;
                }
                else
                {
                    XmlDocument doc = new XmlDocument();
                    // LoadXml throws on a response that is not XML; the exception is logged, and
                    // the page stays empty.
                    doc.LoadXml(response);
                    // XmlStatus decides whether the answer is a success; when it is not, the
                    // counts are zeroed below and no photo is built.
                    bool stat = objApi.XmlStatus(doc);
                    ViewDate = Visibility.Visible;
                    if (stat)
                    {
                        XmlNodeList xmlnlattr = doc.SelectNodes("/rsp/photos");
                        if (xmlnlattr != null && xmlnlattr.Count > 0)
                        {
                            // If several photos elements match, the counts from the last one are
                            // kept.
                            foreach (XmlNode xmlnAttr in xmlnlattr)
                            {
                                FlickrVariables.Page = (xmlnAttr.Attributes["page"].Value.ToString());
                                FlickrVariables.Pages = (xmlnAttr.Attributes["pages"].Value.ToString());
                                FlickrVariables.Perpage = (xmlnAttr.Attributes["perpage"].Value.ToString());
                                FlickrVariables.Total = (xmlnAttr.Attributes["total"].Value.ToString());
                            }
                        }

                        XmlNodeList xmlnl = doc.SelectNodes("/rsp/photos/photo");

                        if (xmlnl != null && xmlnl.Count > 0)
                        {
                            // Each photo costs two more requests, for sizes and for info, so a
                            // page of n photos makes 1 + 2n requests in sequence on the worker
                            // thread.
                            foreach (XmlNode photoData in xmlnl)
                            {
                                Photo tempPhoto = new Photo();
                                // The id is used for both follow-up requests; a missing attribute
                                // makes the Attributes lookup return null, and the access throws,
                                // ending the whole page.
                                tempPhoto.Id = photoData.Attributes["id"].Value.ToString();
                                // Get the size of the Image
                                List<Sizes> objSizes = ObjFlickrUtility.GetPhotoSizes(tempPhoto.Id);
                                // The connection is checked after each photo's size request,
                                // because it can drop partway through a page. Clearing the
                                // collection on the dispatcher also throws away the photos already
                                // added for this page, and the rest of the page is not requested.
                                if (FlickrVariables.NetStatus == false)
                                {
                                    FlickrVariables.Page = "0";
                                    FlickrVariables.Pages = "0";
                                    FlickrVariables.Perpage = "0";
                                    FlickrVariables.Total = "0";
                                    _dispatcher.BeginInvoke(DispatcherPriority.Input, new workerdelegate(() =>
                                    {
                                        if (photos.Count > 0)
                                        {
                                            photos.Clear();
                                        }
                                    }
                                    ));
                                    NoImagesToolTip = objApi.RetrieveCultureInfo("NetConnectionMsg");
                                    ViewDate = Visibility.Hidden;
                                    if (FlickrVariables.ProcessFlag == "Explore")
                                    {
                                        if (m_AggregateTileViewModel.PanelList != null && m_AggregateTileViewModel.PanelList.Count > 0)
                                        {
                                            m_AggregateTileViewModel.PanelList[0] = this;
                                        }
                                    }
                                    break;
                                }
                                else
                                {
                                    // A photo whose size list is null or empty is skipped and
                                    // never added.
                                    if (objSizes != null && objSizes.Count > 0)
                                    {
                                        for (int j = 0; j < objSizes.Count; j++)
                                        {
                                            // Each listed size label fills its own set of fields;
                                            // every other label fills the Original fields, and a
                                            // later such label overwrites an earlier one.
                                            if (objSizes[j].Label == "Square")
                                            {
                                                tempPhoto.SquareSource = objSizes[j].Source;
                                                tempPhoto.SquareWidth = objSizes[j].Width;
                                                tempPhoto.SquareHeight = objSizes[j].Height;
                                            }
                                            else if (objSizes[j].Label == "Thumbnail")
                                            {
                                                tempPhoto.ThumbSource = objSizes[j].Source;
                                                tempPhoto.ThumbWidth = objSizes[j].Width;
                                                tempPhoto.ThumbHeight = objSizes[j].Height;
                                            }
                                            else if (objSizes[j].Label == "Small")
                                            {
                                                tempPhoto.SmallSource = objSizes[j].Source;
                                                tempPhoto.SmallWidth = objSizes[j].Width;
                                                tempPhoto.SmallHeight = objSizes[j].Height;
                                            }
                                            else if (objSizes[j].Label == "Medium")
                                            {
                                                tempPhoto.Medium500Source = objSizes[j].Source;
                                                tempPhoto.Medium500Width = objSizes[j].Width;
                                                tempPhoto.Medium500Height = objSizes[j].Height;
                                            }
                                            else if (objSizes[j].Label == "Medium 640")
                                            {
                                                tempPhoto.Medium640Source = objSizes[j].Source;
                                                tempPhoto.Medium640Width = objSizes[j].Width;
                                                tempPhoto.Medium640Height = objSizes[j].Height;
                                            }
                                            else if (objSizes[j].Label == "Large")
                                            {
                                                tempPhoto.LargeSource = objSizes[j].Source;
                                                tempPhoto.LargeWidth = objSizes[j].Width;
                                                tempPhoto.LargeHeight = objSizes[j].Height;
                                            }
                                            else
                                            {
                                                tempPhoto.OriginalSource = objSizes[j].Source;
                                                tempPhoto.OriginalWidth = objSizes[j].Width;
                                                tempPhoto.OriginalHeight = objSizes[j].Height;
                                            }
                                        }

                                        // Only the first PhotoInfo entry is used; an empty list
                                        // throws and ends the page.
                                        List<PhotoInfo> photoInfo = ObjFlickrUtility.GetPhotoInfo(tempPhoto.Id);
                                        tempPhoto.PhotoDescription = photoInfo[0].Description;
                                        tempPhoto.PhotoTags = photoInfo[0].Tags;
                                        tempPhoto.Owner = photoData.Attributes["owner"].Value.ToString();
                                        tempPhoto.Secret = photoData.Attributes["secret"].Value.ToString();
                                        tempPhoto.Server = photoData.Attributes["server"].Value.ToString();
                                        tempPhoto.Farm = photoData.Attributes["farm"].Value.ToString();
                                        tempPhoto.Title = photoData.Attributes["title"].Value.ToString();
                                        tempPhoto.IsPublic = photoData.Attributes["ispublic"].Value.ToString();
                                        tempPhoto.IsFamily = photoData.Attributes["isfamily"].Value.ToString();
                                        tempPhoto.IsFriend = photoData.Attributes["isfriend"].Value.ToString();
                                        // Marks the photo as coming from this list.
                                        tempPhoto.ISExplore = true;
                                        // The closure captures this iteration's tempPhoto, which
                                        // is declared inside the loop, so each queued add inserts
                                        // its own photo.
                                        workerdelegate addPhoto = new workerdelegate(() =>
                                        {
                                            photos.Add(tempPhoto);
                                            // Raising ExploreCollection after each add lets
                                            // bindings pick up the collection that DoWork swapped
                                            // in without calling the setter.
                                            OnPropertyChanged("ExploreCollection");
                                            if (FlickrVariables.ProcessFlag == "Explore")
                                            {
                                                if (m_AggregateTileViewModel.PanelList != null && m_AggregateTileViewModel.PanelList.Count > 0)
                                                {
                                                    m_AggregateTileViewModel.PanelList[0] = this;
                                                }
                                            }
                                        }
                                       );
                                        // Posts at Input priority run in the order they were
                                        // queued. These adds therefore run after DoWork's earlier
                                        // clear, and before any date replay that
                                        // worker_RunWorkerCompleted posts later.
                                        _dispatcher.BeginInvoke(DispatcherPriority.Input, addPhoto);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A rejected request zeroes the counts, so DoWork shows the no-pictures
                        // label.
                        FlickrVariables.Page = "0";
                        FlickrVariables.Pages = "0";
                        FlickrVariables.Perpage = "0";
                        FlickrVariables.Total = "0";
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Always returns true; nothing in the try block can fail.
        /// </summary>
        public override bool PreProcess()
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

        /// <summary>
        /// Starts a page load for LastDate and Start unless one is already running; the culture
        /// texts are refreshed at each start.
        /// </summary>
        public void InitialiseRightSideView()
        {
            try
            {
                // ProcessFlag is set even when a load is already running, so the shared flag names
                // this view either way.
                FlickrVariables.ProcessFlag = "Explore";
                if (worker == null)
                {
                    FlickrVariables.ProcessFlag = "Explore";
                    FirstToolTip = objApi.RetrieveCultureInfo("First");
                    PrevToolTip = objApi.RetrieveCultureInfo("Previous");
                    NextToolTip = objApi.RetrieveCultureInfo("Next");
                    LastToolTip = objApi.RetrieveCultureInfo("Last");
                    NoImagesToolTip = objApi.RetrieveCultureInfo("NoImagesToolTip");
                    SlideshowToolTip = objApi.RetrieveCultureInfo("Slideshow");
                    GoToolTip = objApi.RetrieveCultureInfo(CultureGoString);
                    // The Of and To texts get a space on each side so they can sit between the
                    // item numbers.
                    OfToolTip = " " + objApi.RetrieveCultureInfo("OF") + " ";
                    ToToolTip = " " + objApi.RetrieveCultureInfo("TO") + " ";
                    ViewPagination = Visibility.Hidden;
                    OnPropertyChanged("ViewPagination");
                    ViewNoPictures = Visibility.Hidden;
                    // Each load gets a fresh worker. DoWork runs on a pool thread, and
                    // RunWorkerCompleted is raised on the starting thread's synchronization
                    // context when that thread has one.
                    worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Returns to this view. If the loaded collection still exists, it is reused and this
        /// instance is put back in panel slot 0; if StartDate has dropped the collection, a load
        /// starts.
        /// </summary>
        public void InitialiseRightSideViewBack()
        {
            try
            {
                if (ExploreCollection != null)
                {
                    FlickrVariables.ProcessFlag = "Explore";
                    if (m_AggregateTileViewModel.PanelList != null && m_AggregateTileViewModel.PanelList.Count > 0)
                    {
                        m_AggregateTileViewModel.PanelList[0] = this;
                    }
                }
                else
                {
                    InitialiseRightSideView();
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Always returns true, like PreProcess.
        /// </summary>
        public override bool PostProcess()
        {
            bool status = false;
            try
            {
                status = true;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message , ex.TargetSite.ToString(), ex );
                status = false;
            }
            return status;
        }
        #endregion


        #region BackgroundWorker
        /// <summary>
        /// Ends a load: it hides the progress bar and clears the busy flag and the worker, so
        /// InitialiseRightSideView can start another load.
        /// </summary>
        public void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                SetProgressBarVisibility(false);
                PaginationProgress = false;
                worker = null;
                OnPropertyChanged("ViewPagination");
                // A date picked during the load is fetched once the load's queued adds have run.
                if (m_PendingDate != null)
                {
                    object date = m_PendingDate;
                    // Cleared before posting, so a later load's completion does not replay the
                    // same date again.
                    m_PendingDate = null;
                    _dispatcher.BeginInvoke(DispatcherPriority.Input, new workerdelegate(() => StartDate(date)));
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message , ex.TargetSite.ToString(), ex );
            }
        }

        /// <summary>
        /// Runs on the worker thread. It swaps in a new collection, loads the page through
        /// Flickr_Explore, then turns the shared counts into pagination and visibility state.
        /// </summary>
        public void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                SetProgressBarVisibility(true);
                PaginationProgress = true;
                // Assigned before Flickr_Explore runs, because Flickr_Explore takes this instance
                // as the page's target.
                obsCollectionPhotostream = new ObservableCollection<Photo>();
                // The queued clear reads the field when it runs, not when it is queued.
                _dispatcher.BeginInvoke(DispatcherPriority.Input, new workerdelegate(() =>
                {
                    if (obsCollectionPhotostream != null)
                    {
                        if (obsCollectionPhotostream.Count > 0)
                        {
                            obsCollectionPhotostream.Clear();
                        }
                    }
                }
                    ));

                // Start is the one-based page number, so page index 0 requests page 1.
                Flickr_Explore(LastDate, Start);

                // Repeats the failure handling of Flickr_Explore and also shows the no-pictures
                // label.
                if (FlickrVariables.NetStatus == false)
                {
                    FlickrVariables.Page = "0";
                    FlickrVariables.Pages = "0";
                    FlickrVariables.Perpage = "0";
                    FlickrVariables.Total = "0";
                    _dispatcher.BeginInvoke(DispatcherPriority.Input, new workerdelegate(() =>
                    {
                        if (obsCollectionPhotostream != null)
                        {
                            if (obsCollectionPhotostream.Count > 0)
                            {
                                obsCollectionPhotostream.Clear();
                            }
                        }
                    }
                    ));
                    NoImagesToolTip = objApi.RetrieveCultureInfo("NetConnectionMsg");
                    ViewNoPictures = Visibility.Visible;
                    ViewDate = Visibility.Hidden;
                    if (FlickrVariables.ProcessFlag == "Explore")
                    {
                        if (m_AggregateTileViewModel.PanelList != null && m_AggregateTileViewModel.PanelList.Count > 0)
                        {
                            m_AggregateTileViewModel.PanelList[0] = this;
                        }
                    }
                }
                else
                {
                    // Convert.ToInt32 parses the string counts; after any failure they are "0", so
                    // TotalItems becomes zero.
                    m_TotalItems = Convert.ToInt32(FlickrVariables.Total);
                    if (Convert.ToInt32(FlickrVariables.Pages) > 0)
                    {
                        ViewPagination = Visibility.Visible;
                        ViewSlideshowBtn = Visibility.Visible;
                        NextLastButtonEnabled = Visibility.Visible;
                    }
                    // On the last page Next and Last are hidden: with Pages 3 and m_Start 2 the
                    // test is 3 == 3.
                    if (Convert.ToInt32(FlickrVariables.Pages) == m_Start + 1)
                    {
                        NextLastButtonEnabled = Visibility.Hidden;
                    }
                    // Photos are added through BeginInvoke, so the collection may still be short
                    // of this page here: the total the service answered decides between the list
                    // and the "no pictures" label.
                    if (m_TotalItems > 0)
                    {
                        ViewMyExplore = Visibility.Visible;
                        OnPropertyChanged(ViewMyExploreString);
                        ViewSlideshowBtn = Visibility.Visible;
                        ViewNoPictures = Visibility.Hidden;
                    }
                    else if (FlickrVariables.NetStatus == true)
                    {
                        ViewPagination = Visibility.Hidden;
                        OnPropertyChanged("ViewPagination");
                        ViewSlideshowBtn = Visibility.Hidden;
                        ViewMyExplore = Visibility.Collapsed;
                        ViewNoPictures = Visibility.Visible;
                    }

                    // A single page needs no paging buttons at all.
                    if (Convert.ToInt32(FlickrVariables.Pages) == 1)
                    {
                        FirstPrevButtonEnabled = Visibility.Hidden;
                        NextLastButtonEnabled = Visibility.Hidden;
                    }

                }
                if (FlickrVariables.ProcessFlag == "Explore")
                {
                    if (m_AggregateTileViewModel.PanelList != null && m_AggregateTileViewModel.PanelList.Count > 0)
                    {
                        m_AggregateTileViewModel.PanelList[0] = this;
                    }
                }
                // Start, StartItem, End and TotalItems are computed getters with no notifications
                // of their own, so they are raised here after the counts change.
                OnPropertyChanged("Start");
                OnPropertyChanged("StartItem");
                OnPropertyChanged("End");
                OnPropertyChanged("TotalItems");
                IsVisible = false;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message , ex.TargetSite.ToString(), ex );
            }
        }
        #endregion

        #region Delgates
        /// <summary>
        /// Parameterless delegate used to post lambdas to the dispatcher with BeginInvoke.
        /// </summary>
        private delegate void workerdelegate();
        #endregion
    }
}
