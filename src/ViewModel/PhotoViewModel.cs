/*
 * Backs the view that lists the signed-in user's Flickr photos one page at a time, with paging
 * commands, an enlarge command and a slideshow command. Each load goes through
 * InitialiseRightSideView, which starts a BackgroundWorker whose DoWork swaps in a fresh
 * collection and calls Flickr_GetPhotoStream. That method signs and sends the request, fetches
 * sizes and details for each photo, and queues each finished Photo onto the UI dispatcher. Back in
 * DoWork, the page counts the service returned in FlickrVariables decide which paging buttons, and
 * which of the list or the no-photos view, are visible. worker_RunWorkerCompleted then clears the
 * worker so the next load can start, and the paging commands do nothing while PaginationProgress
 * marks a load in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;
using Microsoft.WindowsAPICodePack.Shell;
using System.Xml;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.SimpleTapAddOns.FlickrNS.Command;
using Evritra.TVT.Core.Logging;
using System.Windows.Forms;
using System.Reflection;

namespace Evritra.SimpleTapAddOns.FlickrNS.ViewModel
{
    /// <summary>
    /// View model of the Your Photos view.
    /// PhotoViewModel is derived from the AggregateTileBaseViewModel.
    /// </summary>
    public class PhotoViewModel : AggregateTileBaseViewModel
    {
        /// <summary>
        /// Helper used for the signed request, the per-photo size and info lookups, the response
        /// status check and the localized tool-tip strings.
        /// </summary>
        FlickrAPI fAPI = new FlickrAPI();
        /// <summary>
        /// The bound photo list. DoWork replaces it with a new collection for every page, so code
        /// that keeps a reference to an older instance will not see later pages.
        /// </summary>
        ObservableCollection<Photo> obsCollectionPhotostream = new ObservableCollection<Photo>();

        /// <summary>
        /// Parent view model whose PanelList slot 0 receives this instance whenever a load finishes
        /// or a photo arrives while ProcessFlag is "You". Only the parameterized constructor sets
        /// it.
        /// </summary>
        private AggregateTileBaseViewModel m_AggregateViewModel;

        // Respective Test String. FlickrYourPhotoMethodName = "flickr.people.getPhotos"; Represents the Method Name to get the logged in
        // users photo.
        const string FlickrYourPhotoMethodName = "flickr.people.getPhotos";
        // ViewYourPhotosString = "ViewYourPhotos"; Represents the designer to enable or disable Your Photo tab
        const string ViewYourPhotosString = "ViewYourPhotos";
        // ViewNoPhotosString = "ViewNoPhotos"; Represents the designer to enable or disable Empty Your Photo tab
        const string ViewNoPhotosString = "ViewNoPhotos";
        // UserIDString = "user_id"; Represents the flag for User id 
        const string UserIDString = "user_id";

        /// <summary>
        /// The slideshow button and the no-photos view start hidden. m_ViewYourPhotos starts at the
        /// enum default, Visible.
        /// </summary>
        private Visibility m_ViewSlideshowBtn = Visibility.Hidden, m_ViewYourPhotos, m_ViewNoPictures = Visibility.Hidden; 
        private string m_SlideshowToolTip, m_NoImagesToolTip, m_NextToolTip, m_PrevToolTip, m_FirstToolTip, m_LastToolTip, m_OfToolTip, m_ToToolTip;
        /// <summary>
        /// Paging state. m_Start is the zero-based page index and m_StartItem is the zero-based
        /// index of that page's first photo. The commands keep m_StartItem equal to m_Start *
        /// m_ItemCount. m_ItemCount is the same PageLimit sent as per_page, so local page
        /// arithmetic lines up with the service's pages. m_TotalItems is the total the service
        /// reported.
        /// </summary>
        private int m_Start, m_StartItem, m_ItemCount = FlickrVariables.PageLimit, m_TotalItems;
        private Visibility m_FirstPrevButtonEnabled = Visibility.Hidden, m_NextLastButtonEnabled = Visibility.Hidden, m_ViewPagination = Visibility.Hidden;
        /// <summary>
        /// True from the start of DoWork until the worker completes. Each paging command checks it
        /// and ignores clicks during a load.
        /// </summary>
        private bool m_PaginationProgress = false;

        private ICommand m_FirstCommand, m_PreviousCommand, m_NextCommand, m_LastCommand;
        private RelayCommand m_EnlargeCommand, m_EnlargeSlideCommand;

        /// <summary>
        /// Parameterless delegate type that wraps the anonymous methods passed to
        /// Dispatcher.BeginInvoke, which needs a concrete delegate type rather than an anonymous
        /// method.
        /// </summary>
        private delegate void workerdelegate();

        /// <summary>
        /// Non-null only while a page load is running. InitialiseRightSideView uses it as a guard,
        /// and worker_RunWorkerCompleted resets it to null.
        /// </summary>
        BackgroundWorker worker;
        /// <summary>
        /// The <see cref="Dispatcher"/> associated with this <see cref="PhotoViewModel"/>.
        /// </summary>

        private readonly Dispatcher _dispatcher;

        /// <summary>
        /// This method is to get the full list of the photo stream collection
        /// </summary>
        public ObservableCollection<Photo> PhotostreamCollection
        {
            get { return obsCollectionPhotostream; }
            set
            {
                // Replacing the collection through this setter raises the change so the view
                // rebinds. DoWork assigns the field directly instead and leaves the notification
                // to the first queued photo add.
                obsCollectionPhotostream = value;
                OnPropertyChanged("PhotostreamCollection");
            }
        }
        /// <summary>
        /// This is to view the Slideshow button
        /// </summary>
        public Visibility ViewSlideshowBtn
        {
            get { return m_ViewSlideshowBtn; }
            set
            {
                m_ViewSlideshowBtn = value;
                OnPropertyChanged("ViewSlideshowBtn");
            }
        }
        /// <summary>
        /// To View the Photoslist
        /// </summary>
        public Visibility ViewYourPhotos
        {
            get { return m_ViewYourPhotos; }
            set
            {
                m_ViewYourPhotos = value;
                // The constants above hold the property names, so the notification matches the
                // binding path "ViewYourPhotos".
                OnPropertyChanged(ViewYourPhotosString);
            }
        }
        /// <summary>
        /// To View the sreen with message that there are no photos.
        /// </summary>
        public Visibility ViewNoPhotos
        {
            get { return m_ViewNoPictures; }
            set
            {
                m_ViewNoPictures = value;
                OnPropertyChanged(ViewNoPhotosString);
            }
        }
        /// <summary>
        /// In pagination Slideshow tool tip.
        /// </summary>
        public string SlideshowToolTip
        {
            get { return m_SlideshowToolTip; }
            set
            {
                m_SlideshowToolTip = value;
                OnPropertyChanged("SlideshowToolTip");
            }
        }
        /// <summary>
        /// In pagination No Image.
        /// </summary>
        public string NoImagesToolTip
        {
            get { return m_NoImagesToolTip; }
            set
            {
                m_NoImagesToolTip = value;
                OnPropertyChanged("NoImagesToolTip");
            }
        }
        /// <summary>
        /// In pagination next tool tip.
        /// </summary>
        public string NextToolTip
        {
            get { return m_NextToolTip; }
            set
            {
                m_NextToolTip = value;
                OnPropertyChanged("NextToolTip");
            }
        }
        /// <summary>       
        /// In pagination previous tool tip.
        /// </summary>
        public string PrevToolTip
        {
            get { return m_PrevToolTip; }
            set
            {
                m_PrevToolTip = value;
                OnPropertyChanged("PrevToolTip");
            }
        }
        /// <summary>
        /// In pagination first tool tip.
        /// </summary>
        public string FirstToolTip
        {
            get { return m_FirstToolTip; }
            set
            {
                m_FirstToolTip = value;
                OnPropertyChanged("FirstToolTip");
            }
        }
        /// <summary>
        /// In pagination last tool tip.
        /// </summary>
        public string LastToolTip
        {
            get { return m_LastToolTip; }
            set
            {
                m_LastToolTip = value;
                OnPropertyChanged("LastToolTip");
            }
        }
        /// <summary>
        /// In Pagination of tool tip.
        /// </summary>
        public string OfToolTip
        {
            get { return m_OfToolTip; }
            set
            {
                m_OfToolTip = value;
                OnPropertyChanged("OfToolTip");
            }
        }
        /// <summary>
        /// In Pagination to tool tip.
        /// </summary>
        public string ToToolTip
        {
            get { return m_ToToolTip; }
            set
            {
                m_ToToolTip = value;
                OnPropertyChanged("ToToolTip");
            }
        }
        /// <summary>
        /// To show and hide the First and Previous Buttons in Pagination
        /// They are hidden if user is in the first page.
        /// </summary>
        public Visibility FirstPrevButtonEnabled
        {
            get { return m_FirstPrevButtonEnabled; }
            set
            {
                m_FirstPrevButtonEnabled = value;
                OnPropertyChanged("FirstPrevButtonEnabled");
            }
        }
        /// <summary>
        /// To show and hide the Next and Last Buttons in Pagination
        /// They are visible if user is NOT on the last page i.e., there are more photos.
        /// </summary>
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
        /// To get the Pagination visibility
        /// </summary>
        public Visibility ViewPagination
        {
            get { return m_ViewPagination; }
            set
            {
                // Unlike the other properties, this setter raises no change notification, so every
                // place that must update the view calls OnPropertyChanged("ViewPagination")
                // itself.
                m_ViewPagination = value;
            }
        }
        /// <summary>
        /// To get the Pagination progress visibility
        /// </summary>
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
        /// To get the Start Item
        /// </summary>
        public int StartItem { get { return m_StartItem + 1; } }
        /// <summary>
        /// To get the current page number
        /// </summary>
        public int Start { get { return m_Start + 1; } }
        /// <summary>
        /// End variable
        /// On the last page the total number of items is returned.
        /// </summary>
        public int End
        {
            get
            {
                // Caps the upper bound of the "x to y of z" range at the total. For example, with
                // m_StartItem 40, m_ItemCount 20 and m_TotalItems 45, 60 >= 45 gives 45, so the
                // view reads 41 to 45 of 45.
                if (m_StartItem + m_ItemCount >= m_TotalItems)
                {
                    return m_TotalItems;
                }
                else
                {
                    return m_StartItem + m_ItemCount;
                }
            }
        }
        /// <summary>
        /// To get the total items
        /// </summary>
        public int TotalItems
        {
            get { return m_TotalItems; }
        }
        /// <summary>
        /// TO get the first command
        /// </summary>
        public ICommand FirstCommand
        {
            get
            {
                try
                {
                    // Each command is created on first access and cached, so bindings that read
                    // the property repeatedly share one RelayCommand.
                    if (m_FirstCommand == null)
                        m_FirstCommand = new RelayCommand((param) =>
                        {
                            // Clicks that arrive while a page is loading are ignored, so the page
                            // indexes cannot move under a running request.
                            if (!PaginationProgress)
                            { 
                                // Returning to the first page resets both indexes together, which
                                // keeps the m_StartItem = m_Start * m_ItemCount relation.
                                m_Start = 0;
                                m_StartItem = 0;
                                FirstPrevButtonEnabled = Visibility.Hidden;
                                NextLastButtonEnabled = Visibility.Visible;
                                InitialiseRightSideView();
                            }
                        }
                            );
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }

                return m_FirstCommand;
            }
        }
        /// <summary>
        /// To get the Previous command
        /// </summary>
        public ICommand PreviousCommand
        {
            get
            {
                try
                {
                    if (m_PreviousCommand == null)
                        m_PreviousCommand = new RelayCommand((param) =>
                        {
                            if (!PaginationProgress)
                            {
                                // Steps both indexes back by one page. For example, m_Start 2 and
                                // m_StartItem 40 become 1 and 20 with a page size of 20.
                                m_Start--;
                                m_StartItem -= m_ItemCount;
                                // Back on page index 0 there is nothing earlier, so First and
                                // Previous are hidden. Moving back always leaves a later page, so
                                // Next and Last are shown.
                                if (m_Start == 0)
                                {
                                    FirstPrevButtonEnabled = Visibility.Hidden;
                                }

                                NextLastButtonEnabled = Visibility.Visible;
                                InitialiseRightSideView();
                            }
                        }
                            );
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }

                return m_PreviousCommand;
            }
        }
        /// <summary>
        /// To get the Next command
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                try
                {
                    if (m_NextCommand == null)
                        m_NextCommand = new RelayCommand((param) =>
                        {
                            if (!PaginationProgress)
                            {
                                // Steps forward by one page, and m_StartItem moves by the same
                                // page size.
                                m_Start++;
                                m_StartItem += m_ItemCount;

                                // Hides Next and Last when the new index equals total divided by
                                // page size, using integer division. For example, 45 photos at 20
                                // per page give 45 / 20 = 2, which is the index of the third and
                                // last page. The m_ItemCount check avoids dividing by zero. DoWork
                                // later compares the index with the page count the service
                                // returned and hides the buttons on the last page as well.
                                if ((m_ItemCount > 0) && (m_Start == (m_TotalItems / m_ItemCount)))
                                {
                                    NextLastButtonEnabled = Visibility.Hidden;
                                }

                                FirstPrevButtonEnabled = Visibility.Visible;
                                InitialiseRightSideView();
                            }
                        }
                            );
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }

                return m_NextCommand;
            }
        }
        /// <summary>
        /// To get the Last command
        /// </summary>
        public ICommand LastCommand
        {
            get
            {
                try
                {
                    if (m_LastCommand == null)
                        m_LastCommand = new RelayCommand((param) =>
                        {
                            if (!PaginationProgress)
                            {
                                // Computes the last page index from the total. A zero page size
                                // skips this, and the indexes are left as they were.
                                if (m_ItemCount > 0)
                                {
                                    // When the total divides evenly there is no partial page. For
                                    // example, 40 photos at 20 per page give 40 / 20 - 1 = 1, the
                                    // second page.
                                    if ((m_TotalItems % m_ItemCount) == 0)
                                    {
                                        m_Start = (m_TotalItems / m_ItemCount)-1;
                                    }
                                    else
                                    {
                                        // A remainder means a partial last page. For example, 45
                                        // photos at 20 per page give 45 / 20 = 2, and that page
                                        // holds photos 41 to 45.
                                        m_Start = m_TotalItems / m_ItemCount;
                                    }
                                    // Keeps the first-item index in step with the page index. In
                                    // the 45-photo example this is 2 * 20 = 40.
                                    m_StartItem = m_Start * m_ItemCount;
                                }

                                NextLastButtonEnabled = Visibility.Hidden;
                                FirstPrevButtonEnabled = Visibility.Visible;
                                InitialiseRightSideView();
                            }
                        }
                            );
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }

                return m_LastCommand;
            }
        }
        /// <summary>
        /// To get the Enlarge Image command
        /// </summary>
        public RelayCommand EnlargeCommand
        {
            get
            {
                try
                {
                    // The command parameter is passed through unchanged. EnlargeViewMethod expects
                    // the EventCommandParameter wrapper that the view's event binding supplies.
                    if (m_EnlargeCommand == null)
                        m_EnlargeCommand = new RelayCommand((param) =>
                        {
                            EnlargeViewMethod(param);
                        }
                            );
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }

                return m_EnlargeCommand;
            }
        }
        /// <summary>
        /// To get the Enlarge Image command in SlidesHow.
        /// </summary>
        public RelayCommand EnlargeSlideCommand
        {
            get
            {
                try
                {
                    // The command parameter is not used. The slideshow always starts from the
                    // current page's first photo.
                    if (m_EnlargeSlideCommand == null)
                        m_EnlargeSlideCommand = new RelayCommand((param) =>
                        {
                            EnlargeSlideViewMethod();
                        }
                            );
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }

                return m_EnlargeSlideCommand;
            }
        }

        /*
        * Name: EnlargeViewMethod
        * Input: Object.
        * Output: None.
        * Description: This function is to navigate to the LightboxView page. 
        */
        private void EnlargeViewMethod(Object param)
        {
            try
            {
                // The clicked Photo travels as CustomParameter inside the event wrapper. A
                // parameter of any other type makes the cast throw, and the catch below logs it
                // and nothing is shown.
                Photo downloadSource = (Photo)(((EventCommandParameter<object, RoutedEventArgs>)param).CustomParameter);
                // ElementAt reads this instance's own PanelList, not the parent's. It throws if
                // the list holds fewer than two entries, which also ends in the catch.
                if ((downloadSource != null) && (System.Linq.Enumerable.ElementAt(PanelList, 1) != null))
                {
                    #region EnlargeViewModel Class Methods
                    // Looks up the shared enlarge view model by name and hands it the clicked
                    // photo's details. A missing Medium size, title, description or tags leaves a
                    // null that throws on ToString, so nothing is enlarged and the error is
                    // logged.
                    EnlargeViewModel enlargeViewModel = GetViewModelObjects("EnlargeViewModel") as EnlargeViewModel;
                    if (enlargeViewModel != null)
                    {
                        Type type = enlargeViewModel.GetType();
                        enlargeViewModel.SourcePath = downloadSource.Medium500Source.ToString();
                        enlargeViewModel.DownloadPath = downloadSource;
                        enlargeViewModel.Title = downloadSource.Title.ToString();
                        enlargeViewModel.Description = downloadSource.PhotoDescription.ToString();
                        enlargeViewModel.Tags = downloadSource.PhotoTags.ToString();
                        // Calls the target's public InitialiseRightSideView through reflection.
                        // Invoke with null passes no arguments, so that method must stay
                        // parameterless.
                        type.GetMethod("InitialiseRightSideView").Invoke(enlargeViewModel, null);
                        enlargeViewModel = null;
                        type = null;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /*
        * Name: EnlargeSlideViewMethod
        * Input: None.
        * Output: None.
        * Description: This function is to navigate to the SlideshowView page.
        */
        private void EnlargeSlideViewMethod()
        {
            try
            {
                // The slideshow view model is found by name. When it is absent, nothing happens.
                SlideshowViewModel slideViewModel = GetViewModelObjects("SlideshowViewModel") as SlideshowViewModel;
                if (slideViewModel != null)
                {
                    Type type = slideViewModel.GetType();
                    //Added null check to prevent an exception when SlideshowButtonClick() is invoked before PhotostreamCollection is populated
                    if (PhotostreamCollection != null && PhotostreamCollection.Count > 0)
                    {
                        // Seeds the slideshow with the first photo of the current page. On an
                        // empty page the slideshow keeps whatever SourcePath it already had.
                        slideViewModel.SourcePath = PhotostreamCollection[0].Medium500Source;
                    }
                    // Starts the slideshow view through the same reflective parameterless call
                    // that EnlargeViewMethod uses.
                    type.GetMethod("InitialiseRightSideView").Invoke(slideViewModel, null);
                    FlickrViewModel flickr = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;
                    // Collapses the expander but leaves it usable while the slideshow is shown.
                    IsExpanded = false;
                    ExpanderEnabled = true;
                    // The full primary monitor width, read through Windows Forms
                    // SystemInformation, is handed to the Flickr view model so the slideshow area
                    // can be sized to it.
                    int winwidth = SystemInformation.PrimaryMonitorSize.Width;
                    if (flickr != null)
                    {
                        flickr.SetRectangleWidth(winwidth, false);
                        flickr = null;
                    }

                    slideViewModel = null;
                    type = null;
                }

            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// This is the default constructor.
        /// </summary>
        public PhotoViewModel()
        {
        }

        /// <summary>
        /// This is the overloaded constructor which stores the parameter to the member which is declared to store the AggregateBaseViewModel.
        /// To intialize the dispatcher instance.
        /// </summary>
        /// <param name="aggregateViewModel"></param>
        public PhotoViewModel(AggregateTileBaseViewModel aggregateViewModel)
        {
            try
            {
                // The parent is stored for the later PanelList[0] assignments, which need this
                // constructor. The parameterless constructor leaves both the parent and the
                // dispatcher null.
                m_AggregateViewModel = aggregateViewModel;
                // The view starts hidden. DoWork also sets IsVisible to false at the end of each
                // load.
                IsVisible = false;
                // Gets the application's dispatcher instance if it has been loaded by
                // WPF; otherwise it gets the current thread's dispatcher.
                if (System.Windows.Application.Current != null)
                {
                    _dispatcher = System.Windows.Application.Current.Dispatcher;
                }
                else
                {
                    _dispatcher = Dispatcher.CurrentDispatcher;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }

        }
        /*
        * Name: Flickr_GetPhotoStream
        * Input: string.
        *        int.
        * Output: None.
        * Description: This function is to get the user's photostream from Flickr.com
        */
        public void Flickr_GetPhotoStream(string user_id, int pagenum = 1)
        {
            // The signature input is the API secret followed by each parameter name and value with
            // no separators, in alphabetical order of name. The query string below must carry
            // exactly the same values, or the computed api_sig will not match the request.
            string sFullPath = FlickrVariables.FlickrAPIURL, 
                tempSign = FlickrVariables.ApiSecret + "api_key" + FlickrVariables.ApiKey + "auth_token" + FlickrVariables.Token + "method" + FlickrYourPhotoMethodName + "page" + pagenum + "per_page" + FlickrVariables.PageLimit + UserIDString + user_id, 
                xmlRspString;
            // The collection DoWork made for this page: the queued adds and clear go to it, so a
            // later page's collection never gets this page's photos.
            ObservableCollection<Photo> photos = obsCollectionPhotostream;
            try
            {
                // The API key is appended straight onto FlickrAPIURL, then the remaining
                // parameters and the hash of tempSign as api_sig.
                sFullPath = sFullPath + FlickrVariables.ApiKey + "&user_id=" + user_id + "&page=" + pagenum + "&per_page=" + FlickrVariables.PageLimit + "&auth_token=" + FlickrVariables.Token + "&method=" + FlickrYourPhotoMethodName + "&api_sig=" + fAPI.GetMD5Hash(tempSign);
                // Success is judged by FlickrVariables.NetStatus read after the request, not by
                // the returned text.
                xmlRspString = fAPI.MakeWebRequest(sFullPath);
                // When the request fails, the paging counters are zeroed as strings, so DoWork's
                // Convert.ToInt32 calls later read 0.
                if (FlickrVariables.NetStatus == false)
                {
                    FlickrVariables.Page = "0";
                    FlickrVariables.Pages = "0";
                    FlickrVariables.Perpage = "0";
                    FlickrVariables.Total = "0";
                    // This clear runs on the calling thread. When called from DoWork, the field
                    // already holds the new empty collection, so there is nothing to clear.
                    if (obsCollectionPhotostream.Count > 0)
                    {
                        obsCollectionPhotostream.Clear();
                    }
                    NoImagesToolTip = fAPI.RetrieveCultureInfo("NetConnectionMsg");
                    // The slot is taken over only while ProcessFlag is still "You", the value that
                    // InitialiseRightSideView and InitialiseRightSideViewBack set. Any other value
                    // leaves the parent's panel alone.
                    if (FlickrVariables.ProcessFlag == "You")
                    {
                        ((m_AggregateViewModel).PanelList[0]) = this;
                    }
                }
                else
                {
                    // LoadXml throws on malformed text, which ends the method in the catch with
                    // nothing added.
                    XmlDocument x = new XmlDocument();
                    x.LoadXml(xmlRspString);
                    // When XmlStatus reports a failed response, the else branch at the end zeroes
                    // the counters the same way a network failure does.
                    bool m_Status = fAPI.XmlStatus(x);

                    if (m_Status)
                    {
                        // Copies the page attributes of the photos element into FlickrVariables as
                        // strings. If several such elements existed, the last one would win.
                        XmlNodeList elements = x.SelectNodes("/rsp/photos");
                        if ((elements != null) && (elements.Count > 0))
                        {
                            foreach (XmlNode element in elements)
                            {
                                FlickrVariables.Page = element.Attributes["page"].Value.ToString();
                                FlickrVariables.Pages = element.Attributes["pages"].Value.ToString();
                                FlickrVariables.Perpage = element.Attributes["perpage"].Value.ToString();
                                FlickrVariables.Total = element.Attributes["total"].Value.ToString();
                            }
                        }
                        // Each photo element becomes one Photo. Building it costs two more service
                        // calls, one for sizes and one for details.
                        XmlNodeList nodes = x.SelectNodes("/rsp/photos/photo");
                        if ((nodes != null) && (nodes.Count > 0))
                        {
                            foreach (XmlNode node in nodes)
                            {
                                // tempPhoto is declared inside the loop, so each queued dispatcher
                                // delegate captures its own photo rather than a shared variable.
                                Photo tempPhoto = new Photo();
                                tempPhoto.Id = node.Attributes["id"].Value.ToString();
                                // The network status is read again after this call, so the size
                                // request is also what detects a connection lost part way through
                                // the page.
                                List<Sizes> list = fAPI.GetPhotoSizes(tempPhoto.Id);
                                // The network status is checked again after each per-photo size
                                // request. A drop part way through a page zeroes the counters,
                                // clears the list and ends the loop.
                                if (FlickrVariables.NetStatus == false)
                                {
                                    FlickrVariables.Page = "0";
                                    FlickrVariables.Pages = "0";
                                    FlickrVariables.Perpage = "0";
                                    FlickrVariables.Total = "0";
                                    // The clear is queued on the UI thread at Input priority,
                                    // after any adds already queued for this page, so those photos
                                    // are removed too.
                                    _dispatcher.BeginInvoke(DispatcherPriority.Input, new workerdelegate(delegate
                                    {
                                        if ((photos != null) && (photos.Count > 0))
                                        {
                                            photos.Clear();
                                        }
                                    }
                                    ));
                                    NoImagesToolTip = fAPI.RetrieveCultureInfo("NetConnectionMsg");
                                    if (FlickrVariables.ProcessFlag == "You")
                                    {
                                        ((m_AggregateViewModel).PanelList[0]) = this;
                                    }
                                    // Stops the page. Photos already queued stay queued, but the
                                    // clear above runs after them.
                                    break;
                                }
                                else
                                {

                                    if ((list != null) && (list.Count > 0))
                                    {
                                        // Sorts each reported size into the Photo by its label.
                                        // Any label other than the six named ones, for example
                                        // Original, fills the Original fields, and a later
                                        // unmatched label overwrites an earlier one.
                                        for (int i = 0; i < list.Count; i++)
                                        {
                                            if (list[i].Label == "Square")
                                            {
                                                tempPhoto.SquareSource = list[i].Source;
                                                tempPhoto.SquareWidth = list[i].Width;
                                                tempPhoto.SquareHeight = list[i].Height;
                                            }
                                            else if (list[i].Label == "Thumbnail")
                                            {
                                                tempPhoto.ThumbSource = list[i].Source;
                                                tempPhoto.ThumbWidth = list[i].Width;
                                                tempPhoto.ThumbHeight = list[i].Height;
                                            }
                                            else if (list[i].Label == "Small")
                                            {
                                                tempPhoto.SmallSource = list[i].Source;
                                                tempPhoto.SmallWidth = list[i].Width;
                                                tempPhoto.SmallHeight = list[i].Height;
                                            }
                                            else if (list[i].Label == "Medium")
                                            {
                                                tempPhoto.Medium500Source = list[i].Source;
                                                tempPhoto.Medium500Width = list[i].Width;
                                                tempPhoto.Medium500Height = list[i].Height;
                                            }
                                            else if (list[i].Label == "Medium 640")
                                            {
                                                tempPhoto.Medium640Source = list[i].Source;
                                                tempPhoto.Medium640Width = list[i].Width;
                                                tempPhoto.Medium640Height = list[i].Height;
                                            }
                                            else if (list[i].Label == "Large")
                                            {
                                                tempPhoto.LargeSource = list[i].Source;
                                                tempPhoto.LargeWidth = list[i].Width;
                                                tempPhoto.LargeHeight = list[i].Height;
                                            }
                                            else
                                            {
                                                // When no size matches, the Original fields hold
                                                // whichever unmatched size came last.
                                                tempPhoto.OriginalSource = list[i].Source;
                                                tempPhoto.OriginalWidth = list[i].Width;
                                                tempPhoto.OriginalHeight = list[i].Height;
                                            }
                                        }
                                    }
                                    // Only the first info entry is used. A null or empty list
                                    // throws here, the outer catch logs it and the rest of the
                                    // page is skipped, while photos already queued are still
                                    // added.
                                    List<Evritra.SimpleTapAddOns.FlickrNS.Model.PhotoInfo> photoInfoList = fAPI.GetPhotoInfo(tempPhoto.Id);
                                    tempPhoto.PhotoDescription = photoInfoList[0].Description;
                                    tempPhoto.PhotoTags = photoInfoList[0].Tags;
                                    // A missing attribute makes Attributes[...] return null, which
                                    // throws and ends the page the same way.
                                    tempPhoto.Owner = node.Attributes["owner"].Value.ToString();
                                    tempPhoto.Secret = node.Attributes["secret"].Value.ToString();
                                    tempPhoto.Server = node.Attributes["server"].Value.ToString();
                                    tempPhoto.Farm = node.Attributes["farm"].Value.ToString();
                                    tempPhoto.Title = node.Attributes["title"].Value.ToString();
                                    tempPhoto.IsPublic = node.Attributes["ispublic"].Value.ToString();
                                    tempPhoto.IsFamily = node.Attributes["isfamily"].Value.ToString();
                                    tempPhoto.IsFriend = node.Attributes["isfriend"].Value.ToString();
                                    // Marks the photo as the signed-in user's own. DoWork always
                                    // passes Nsid as user_id, so the flag is true for photos
                                    // loaded through it.
                                    if (FlickrVariables.Nsid == user_id)
                                    {
                                        tempPhoto.ISYourStream = true;
                                    }
                                    else
                                    {
                                        tempPhoto.ISYourStream = false;
                                    }
                                    // The add runs on the UI thread because the bound collection
                                    // belongs to the view. It goes to the captured photos
                                    // collection rather than the field, and each add raises
                                    // PhotostreamCollection so the view picks up the new
                                    // collection instance.
                                    _dispatcher.BeginInvoke(DispatcherPriority.Input, new workerdelegate(delegate
                                    {
                                        // Photos appear in the order the service listed them,
                                        // because the BeginInvoke calls all share one priority.
                                        photos.Add(tempPhoto);
                                        OnPropertyChanged("PhotostreamCollection");
                                        if (FlickrVariables.ProcessFlag == "You")
                                        {
                                            ((m_AggregateViewModel).PanelList[0]) = this;
                                        }
                                    }
                                    ));

                                }
                            }
                        }

                    }
                    else
                    {
                        // A response whose status check fails is treated like an empty result, so
                        // DoWork reads 0 for the total and the page count.
                        FlickrVariables.Page = "0";
                        FlickrVariables.Pages = "0";
                        FlickrVariables.Perpage = "0";
                        FlickrVariables.Total = "0";
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /*
        * Name: InitialiseRighSideView
        * Input: None.
        * Output: None.
        * Description: This function is responsible for re-loading the data to the Your Photos view..
        */
        public void InitialiseRightSideView()
        {
            try
            {
                // Starts a load only when none is running. A call made during a load is ignored,
                // and the paging indexes it changed are used by the next load instead.
                if (worker == null)
                {
                    FlickrVariables.ProcessFlag = "You";
                    FirstToolTip = fAPI.RetrieveCultureInfo("First");
                    PrevToolTip = fAPI.RetrieveCultureInfo("Previous");
                    NextToolTip = fAPI.RetrieveCultureInfo("Next");
                    LastToolTip = fAPI.RetrieveCultureInfo("Last");
                    // The surrounding spaces let these words sit between numbers in the range
                    // text, as in "41 to 45 of 45".
                    OfToolTip = " " + fAPI.RetrieveCultureInfo("OF") + " ";
                    ToToolTip = " " + fAPI.RetrieveCultureInfo("TO") + " ";
                    NoImagesToolTip = fAPI.RetrieveCultureInfo("NoImages");
                    SlideshowToolTip = fAPI.RetrieveCultureInfo("Slideshow");
                    // The explicit notification is needed because the ViewPagination setter raises
                    // none. The no-photos view is also hidden until DoWork decides again.
                    ViewPagination = Visibility.Hidden;
                    OnPropertyChanged("ViewPagination");
                    ViewNoPhotos = Visibility.Hidden;

                    // A new worker is made for each load, and its handlers are attached before
                    // RunWorkerAsync so the completion handler always runs.
                    worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                    // Returns at once. DoWork runs on a pool thread, and worker_RunWorkerCompleted
                    // runs afterwards to end the load.
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /*
        * Name: InitialiseRighSideViewBack
        * Input: None.
        * Output: None.
        * Description: This function is responsible for not-re-loading the data to the Your Photos view.
        */
        public void InitialiseRightSideViewBack()
        {
            try
            {
                // The field starts as an empty collection and DoWork always replaces it with a new
                // one. The reload branch is therefore taken only after the setter has been given
                // null, and otherwise the page already shown is put back without a request.
                if (PhotostreamCollection != null)
                {
                    // Reclaims the panel for this view so that later photo adds and loads keep
                    // assigning it.
                    FlickrVariables.ProcessFlag = "You";
                    (m_AggregateViewModel.PanelList[0]) = this;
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
        /// This event invokes once worker completes its task.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Ends the load: hides the progress bar, clears the worker so
                // InitialiseRightSideView can start again, and re-enables the paging commands.
                SetProgressBarVisibility(false);
                worker = null;
                PaginationProgress = false;
                // The notification is repeated here because the ViewPagination setter raises none,
                // and DoWork may have changed the value on the worker thread.
                OnPropertyChanged("ViewPagination");
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /// <summary>
        /// This event invokes when your photo's view invokes.
        /// from this methods we are calling the rest api to get the flickr logged in user photos.
        /// from flickr_getphotostream we returning the current pagenumber.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                #region YourPhotos Class Methods
                // Marks the load as running before any request, so paging clicks during the whole
                // load are ignored.
                SetProgressBarVisibility(true);
                PaginationProgress = true;
                // A fresh collection is created for each page, and the UI is not told at this
                // point. The view picks it up when the first photo is added and
                // "PhotostreamCollection" is raised. If the page has no photos, the bound list
                // keeps whatever it showed before, collapsed behind the no-photos view.
                obsCollectionPhotostream = new ObservableCollection<Photo>();
                // Start is the one-based page number, m_Start + 1, which matches the service's
                // page parameter.
                Flickr_GetPhotoStream(FlickrVariables.Nsid, Start);
                if (FlickrVariables.NetStatus == false)
                {
                    FlickrVariables.Page = "0";
                    FlickrVariables.Pages = "0";
                    FlickrVariables.Perpage = "0";
                    FlickrVariables.Total = "0";
                    // The delegate reads the field when it runs on the UI thread, so it clears
                    // whichever collection the field holds at that time.
                    _dispatcher.BeginInvoke(DispatcherPriority.Input, new workerdelegate(delegate
                    {
                        if (obsCollectionPhotostream.Count > 0)
                        {
                            obsCollectionPhotostream.Clear();
                        }
                    }
                          ));
                    NoImagesToolTip = fAPI.RetrieveCultureInfo("NetConnectionMsg");
                    ViewNoPhotos = Visibility.Visible;
                    if (FlickrVariables.ProcessFlag == "You")
                    {
                        ((m_AggregateViewModel).PanelList[0]) = this;
                    }
                }
                else
                {
                    // Total and Pages arrive as strings from the response, or as "0" after a
                    // failure. Text that is not numeric throws here, and the catch skips the rest
                    // of the visibility updates.
                    m_TotalItems = Convert.ToInt32(FlickrVariables.Total);
                    // Any page count above zero shows the paging bar and assumes there is a later
                    // page until the next check says otherwise.
                    if (Convert.ToInt32(FlickrVariables.Pages) > 0)
                    {
                        ViewPagination = Visibility.Visible;
                        ViewSlideshowBtn = Visibility.Visible;
                        NextLastButtonEnabled = Visibility.Visible;
                    }
                    // Compares the service's page count with the one-based current page. For
                    // example, with Pages 3 and m_Start 2, 3 equals 2 + 1, so this is the last
                    // page and Next and Last are hidden.
                    if (Convert.ToInt32(FlickrVariables.Pages) == (m_Start+1))
                    {
                        NextLastButtonEnabled = Visibility.Hidden;
                    }
                    // The photos are added through BeginInvoke, so the collection may still be
                    // short of this page here: the total the service answered decides between the
                    // list and the no-photos view.
                    if (m_TotalItems > 0)
                    {
                        ViewSlideshowBtn = Visibility.Visible;
                        ViewYourPhotos = Visibility.Visible;
                    }
                    else if (FlickrVariables.NetStatus || (obsCollectionPhotostream.Count == 0))
                    {
                        // Reached when the total is zero. NetStatus is true on this branch, so the
                        // no-photos view replaces the list and the paging bar and slideshow button
                        // are hidden.
                        ViewSlideshowBtn = Visibility.Hidden;
                        ViewPagination = Visibility.Hidden;
                        OnPropertyChanged("ViewPagination");
                        ViewYourPhotos = Visibility.Collapsed;
                        ViewNoPhotos = Visibility.Visible;
                    }
                    // A single page needs no navigation in either direction.
                    if (Convert.ToInt32(FlickrVariables.Pages) == 1)
                    {
                        FirstPrevButtonEnabled = Visibility.Hidden;
                        NextLastButtonEnabled = Visibility.Hidden;
                    }
                    // Start, StartItem, End and TotalItems are computed properties with no
                    // setters, so the range display refreshes only through these explicit
                    // notifications.
                    OnPropertyChanged("Start");
                    OnPropertyChanged("StartItem");
                    OnPropertyChanged("End");
                    OnPropertyChanged("TotalItems");
                }
                // The panel is claimed even after a network failure, so the error message and
                // no-photos view are shown in this view's slot.
                if (FlickrVariables.ProcessFlag == "You")
                {
                    ((m_AggregateViewModel).PanelList[0]) = this;
                }
                // Keeps this view model's own IsVisible false after every load, the same value the
                // constructor sets.
                IsVisible = false;
                #endregion
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
    }
}
