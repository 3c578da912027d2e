/*
 * Loads the signed-in user's Flickr contacts five at a time and, when a contact is picked, that
 * contact's photos, exposing both as bound collections plus visibility and tooltip flags for a WPF
 * pane. Network work runs on a BackgroundWorker. InitialiseRightSideView starts DoWork, which
 * calls Flickr_ContactsPhoto for a contacts page, and InitialiseView starts InitialiseViewWorker,
 * which calls Flickr_GetContactsPhoto for photos. Each parsed item is added to its collection
 * through the dispatcher. The worker field, cleared in worker_RunWorkerCompleted, and
 * PaginationProgress gate new loads. The paging commands move m_Start and m_StartItem, then
 * reload, and request results are read back from the shared FlickrVariables.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using Evritra.SimpleTapAddOns.FlickrNS.Command;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.TVT.Core.Logging;
using System.Collections.ObjectModel;

#endregion

namespace Evritra.SimpleTapAddOns.FlickrNS.ViewModel
{
    /// <summary>
    /// Pane view model that puts itself into slot 0 of the aggregate's PanelList after loads while
    /// FlickrVariables.ProcessFlag is "Contact", so the host shows this pane.
    /// </summary>
    public class ContactsViewModel : AggregateTileBaseViewModel
    {
        #region Initialization

        // String Constants
        private const String ViewMyContactsString = "ViewMyContacts";
        /// <summary>
        /// These strings are passed to OnPropertyChanged, so each must match its property's name
        /// exactly or bindings will not refresh.
        /// </summary>
        private const String ViewNoContactsString = "ViewNoContacts";
        private const String ViewMyImagesString = "ViewMyImages";
        private const String ViewNoImagesString = "ViewNoImages";
        private const String NoContactsToolTipString = "NoContactsToolTip";
        /// <summary>
        /// Property name raised for the photo collection; it is also raised after every queued
        /// photo add.
        /// </summary>
        private const String PhotostreamCollection1String = "PhotostreamCollection1";
        /// <summary>
        /// Page size used in both request signatures as per_page and in all paging arithmetic, so
        /// the server's pages and the local offsets stay aligned.
        /// </summary>
        private const int ContactsItemCount = 5;
        /// <summary>
        /// Appears in both the signed string and the query for the photo request; the two must
        /// agree or the signature check fails.
        /// </summary>
        private const String FlickrPhotoMethodName = "flickr.people.getPhotos";
        private const String UserIDString = "user_id";
        
        //XML Constants
        private const String FlickrContactMethodName = "flickr.contacts.getList";
        /// <summary>
        /// Combined with ContactXmlString to give the XPath "/rsp/contacts/contact" for the contact
        /// elements; on its own it selects the element carrying page, pages, perpage and total.
        /// </summary>
        private const String RSPContactXmlString = "/rsp/contacts";
        private const String ContactXmlString = "/contact";
        /// <summary>
        /// Attribute names read from each contact element; a missing attribute makes the indexer
        /// return null, the following .Value throws, and the rest of that page is dropped by the
        /// catch.
        /// </summary>
        private const String NSIDXmlString = "nsid";
        private const String UserNameXmlString = "username";
        private const String IconServerXmlString = "iconserver";
        private const String IconFarmXmlString = "iconfarm";
        private const String IgnoredXmlString = "ignored";
        private const String RealnameXmlString = "realname";
        private const String FriendXmlString = "friend";
        private const String FamilyXmlString = "family";
        private const String PathAliasXmlString = "path_alias";
        private const String LocationXmlString = "location";

        // Flickr Constants
        private const String FarmUrl = "http://farm";
        private const String FarmUrlMethod = ".static.flickr.com/";
        private const String FarmUrlServer = "/buddyicons/";
        /// <summary>
        /// Resource key for the localized empty-contacts tooltip, looked up through
        /// RetrieveCultureInfo.
        /// </summary>
        private const String CultureNoContactsString = "NoContacts";
        private const String ParamString = "Param";
         
        /// <summary>
        /// Parameterless delegate type that lets anonymous methods be handed to
        /// Dispatcher.BeginInvoke, which takes a Delegate.
        /// </summary>
        private delegate void workerdelegate();
        /// <summary>
        /// Helper that signs requests, performs web requests, checks response status and looks up
        /// localized strings; every fetch in this class goes through this one instance.
        /// </summary>
        FlickrAPI fAPI = new FlickrAPI();
        
        /// <summary>
        /// Aggregate view model whose PanelList slot 0 is set to this instance after loads; set
        /// only by the one-argument constructor, so it stays null with the parameterless one.
        /// </summary>
        private AggregateTileBaseViewModel m_AggregateViewModel;
        private Visibility m_ViewMyContacts;
        private Visibility m_ViewNoContacts = Visibility.Hidden;
        /// <summary>
        /// Photo area starts collapsed until a photo load reports results.
        /// </summary>
        private Visibility m_ViewMyImages = Visibility.Collapsed;
        private Visibility m_ViewNoImages = Visibility.Hidden;
        private Visibility m_ViewSlideshowBtn = Visibility.Hidden;
        private string m_SlideshowToolTip;
        private string m_NoImagesToolTip;
        private string m_NoContactsToolTip;
        private String m_NextToolTip;
        private String m_PrevToolTip;
        private String m_FirstToolTip;
        private String m_LastToolTip;
        private String m_OfToolTip;
        private String m_ToToolTip;
        private Visibility m_FirstPrevButtonEnabled = Visibility.Hidden;
        private Visibility m_NextLastButtonEnabled = Visibility.Hidden;
        private Visibility m_ViewPagination = Visibility.Hidden;
        /// <summary>
        /// True while a worker is loading; the paging commands and InitialiseView do nothing while
        /// it is set.
        /// </summary>
        private bool m_PaginationProgress;
        /// <summary>
        /// Zero-based index of the first contact on the current page; always a multiple of the page
        /// size, e.g. page index 2 gives 10.
        /// </summary>
        private int m_StartItem;
        /// <summary>
        /// Zero-based page index; the Flickr page number sent in requests is this plus one, through
        /// the Start property.
        /// </summary>
        private int m_Start;
        /// <summary>
        /// Page size for offset math; starts equal to ContactsItemCount and is never changed in
        /// this class.
        /// </summary>
        private int m_ItemCount = ContactsItemCount;
        /// <summary>
        /// Total contacts reported by the last contacts response, parsed from FlickrVariables.Total
        /// in DoWork.
        /// </summary>
        private int m_TotalItems;
        /// <summary>
        /// Command parameter of the last contact click, stored so the background worker can read
        /// the chosen contact.
        /// </summary>
        private object m_Param;

        /// <summary>
        /// Bound list of contacts for the current page, despite its name; cleared and refilled on
        /// the UI thread for each page load.
        /// </summary>
        private ObservableCollection<Contacts> obsCollectionPhotostream = new ObservableCollection<Contacts>();
        /// <summary>
        /// Photos of the selected contact; Flickr_GetContactsPhoto swaps in a new instance on each
        /// load without raising a change for the swap itself.
        /// </summary>
        private ObservableCollection<Photo> obsCollectionPhotostream1 = new ObservableCollection<Photo>();
        private RelayCommand m_EnlargeCommand;
        private RelayCommand m_ContactsDelegateCommand;
        private RelayCommand m_ContactsSlideCommand;
        private ICommand m_FirstCommand;
        private ICommand m_PreviousCommand;
        private ICommand m_NextCommand;
        private ICommand m_LastCommand;

        /// <summary>
        /// UI-thread dispatcher; every change to the bound collections from worker code is queued
        /// through it at Input priority.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Non-null from the moment a load starts until its completion handler runs; a second load
        /// is refused while it is set.
        /// </summary>
        private BackgroundWorker worker = null;
        #endregion

        #region Properties

        /// <summary>
        /// Shows the contacts list; set to Visible whenever a queued contact add finds the list
        /// non-empty.
        /// </summary>
        public Visibility ViewMyContacts
        {
            get
            {
                return m_ViewMyContacts;
            }
            set
            {
                m_ViewMyContacts = value;
                this.OnPropertyChanged(ViewMyContactsString);
            }
        }

        /// <summary>
        /// Shows the empty or offline message in place of the contact list.
        /// </summary>
        public Visibility ViewNoContacts
        {
            get
            {
                return m_ViewNoContacts;
            }
            set
            {
                m_ViewNoContacts = value;
                this.OnPropertyChanged(ViewNoContactsString);
            }
        }

        /// <summary>
        /// Shows the photo area for the selected contact; toggled against ViewNoImages so only one
        /// of them is visible.
        /// </summary>
        public Visibility ViewMyImages
        {
            get
            {
                return m_ViewMyImages;
            }
            set
            {
                m_ViewMyImages = value;
                this.OnPropertyChanged(ViewMyImagesString);
            }
        }

        public Visibility ViewNoImages
        {
            get
            {
                return m_ViewNoImages;
            }
            set
            {
                m_ViewNoImages = value;
                this.OnPropertyChanged(ViewNoImagesString);
            }
        }

        /// <summary>
        /// Slideshow button visibility; only made Visible once at least one photo is in the photo
        /// collection.
        /// </summary>
        public Visibility ViewSlideshowBtn
        {
            get
            {
                return m_ViewSlideshowBtn;
            }
            set
            {
                m_ViewSlideshowBtn = value;
                this.OnPropertyChanged("ViewSlideshowBtn");
            }   
        }

        public string SlideshowToolTip
        {
            get
            {
                return m_SlideshowToolTip;
            }
            set
            {
                m_SlideshowToolTip = value;
                this.OnPropertyChanged("SlideshowToolTip");
            }
        }

        public string NoImagesToolTip
        {
            get
            {
                return m_NoImagesToolTip;
            }
            set
            {
                m_NoImagesToolTip = value;
                this.OnPropertyChanged("NoImagesToolTip");
            }
        }

        /// <summary>
        /// Holds either the localized no-contacts text or, after a failed request, the
        /// network-connection message.
        /// </summary>
        public string NoContactsToolTip
        {
            get
            {
                return m_NoContactsToolTip;
            }
            set
            {
                m_NoContactsToolTip = value;
                this.OnPropertyChanged(NoContactsToolTipString);
            }
        }

        public String NextToolTip
        {
            get
            {
                return m_NextToolTip;
            }
            set
            {
                m_NextToolTip = value;
                this.OnPropertyChanged("NextToolTip");
            }
        }

        public String PrevToolTip
        {
            get
            {
                return m_PrevToolTip;
            }
            set
            {
                m_PrevToolTip = value;
                this.OnPropertyChanged("PrevToolTip");
            }
        }

        public String FirstToolTip
        {
            get
            {
                return m_FirstToolTip;
            }
            set
            {
                m_FirstToolTip = value;
                this.OnPropertyChanged("FirstToolTip");
            }
        }

        public String LastToolTip
        {
            get
            {
                return m_LastToolTip;
            }
            set
            {
                m_LastToolTip = value;
                this.OnPropertyChanged("LastToolTip");
            }
        }
        
        /// <summary>
        /// Stored with a space on each side so a bound range label reads as start, word, end
        /// without extra spacing in the view.
        /// </summary>
        public String OfToolTip
        {
            get
            {
                return m_OfToolTip;
            }
            set
            {
                m_OfToolTip = value;
                this.OnPropertyChanged("OfToolTip");
            }
        }

        public String ToToolTip
        {
            get
            {
                return m_ToToolTip;
            }
            set
            {
                m_ToToolTip = value;
                this.OnPropertyChanged("ToToolTip");
            }
        }

        /// <summary>
        /// Despite the name, this is a Visibility that hides or shows the First and Previous
        /// buttons rather than enabling them.
        /// </summary>
        public Visibility FirstPrevButtonEnabled
        {
            get
            {
                return m_FirstPrevButtonEnabled;
            }
            set
            {
                m_FirstPrevButtonEnabled = value;
                this.OnPropertyChanged("FirstPrevButtonEnabled");
            }
        }

        public Visibility NextLastButtonEnabled
        {
            get
            {
                return m_NextLastButtonEnabled;
            }
            set
            {
                m_NextLastButtonEnabled = value;
                this.OnPropertyChanged("NextLastButtonEnabled");
            }
        }

        /// <summary>
        /// The setter raises no change notification, so every caller follows it with
        /// OnPropertyChanged("ViewPagination"), and the completion handler raises it once more.
        /// </summary>
        public Visibility ViewPagination
        {
            get
            {
                return m_ViewPagination;
            }
            set
            {
                m_ViewPagination = value;
            }
        }

        /// <summary>
        /// Raises a change so the view can reflect that a load is under way; set and cleared by the
        /// two worker methods.
        /// </summary>
        public bool PaginationProgress
        {
            get
            {
                return m_PaginationProgress;
            }
            set
            {
                m_PaginationProgress = value;
                this.OnPropertyChanged("PaginationProgress");
            }
        }

        /// <summary>
        /// Setter is private and unused here, so the same collection instance stays bound for the
        /// pane's lifetime.
        /// </summary>
        public ObservableCollection<Contacts> PhotostreamCollection
        {
            get
            {
                return obsCollectionPhotostream;
            }
            private set
            {
                obsCollectionPhotostream = value;
                this.OnPropertyChanged("PhotostreamCollection");
            }
        }

        /// <summary>
        /// The public setter raises a change; the field is also reassigned directly in
        /// Flickr_GetContactsPhoto, which does not.
        /// </summary>
        public ObservableCollection<Photo> PhotostreamCollection1
        {
            get
            {
                return obsCollectionPhotostream1;
            }
            set
            {
                obsCollectionPhotostream1 = value;              
                this.OnPropertyChanged(PhotostreamCollection1String);
            }
        }

        /// <summary>
        /// One-based number of the first contact on the page for display; m_StartItem 5 shows as 6.
        /// </summary>
        public Int32 StartItem
        {
            get
            {
                return m_StartItem + 1;
            }
        }

        /// <summary>
        /// One-based page number; DoWork passes it as the Flickr page, so page index 0 requests
        /// page 1.
        /// </summary>
        public Int32 Start
        {
            get
            {
                return m_Start + 1;
            }
        }

        /// <summary>
        /// One-based number of the last contact on the page, capped at the total; with m_StartItem
        /// 10, size 5 and 12 contacts, 15 &gt;= 12 so End is 12, while with 20 contacts it is 15.
        /// </summary>
        public Int32 End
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
        /// Read-only; the value changes in DoWork, which raises the notification itself.
        /// </summary>
        public Int32 TotalItems
        {
            get
            {
                return m_TotalItems;
            }
        }

        /// <summary>
        /// Raises a change on set; InitialiseView sets it before starting the worker that reads it.
        /// </summary>
        public object Param
        {
            get
            {
                return m_Param;
            }
            set
            {
                m_Param = value;
                this.OnPropertyChanged(ParamString);
            }
        }

        #endregion
        #region Commands

        #region EnlargeCommand
        /// <summary>
        /// ContactsViewModel.EnlargeCommand is a command which is used when ever the Enlarge button on Contacts Pane is clicked
        /// </summary>
        public RelayCommand EnlargeCommand
        {
            get
            {
                // Created on first read and cached, so the view binds to the same command object
                // every time.
                if (m_EnlargeCommand == null)
                {
                    m_EnlargeCommand = new RelayCommand(param => this.EnlargeViewMethod(param));

                }
                return m_EnlargeCommand;
            }
        }
        #endregion

        #region ContactsDelegateCommand
        /// <summary>
        /// Calls the method InitialiseView to populate the right pane with default first contact
        /// </summary>
        public RelayCommand ContactsDelegateCommand
        {
            get
            {
                // Lazily creates and caches the command; the clicked element's parameter is
                // forwarded to InitialiseView.
                return m_ContactsDelegateCommand ?? (m_ContactsDelegateCommand = new RelayCommand(param => this.InitialiseView(param)));
               
            }
        }
        #endregion

        #region ContactsSlideCommand
        /// <summary>
        /// Calls the method ContactsSlideViewMethod to open the slide show with the contact photo list
        /// </summary>
        public RelayCommand ContactsSlideCommand
        {
            get
            {
                // The command parameter is ignored; the slideshow always starts from the current
                // photo collection.
                return m_ContactsSlideCommand ?? (m_ContactsSlideCommand = new RelayCommand(param => this.ContactsSlideViewMethod()));

            }
        }
        #endregion

        #region FirstCommand
        /// <summary>
        /// Invokes when First Button is clicked
        /// </summary>
        public ICommand FirstCommand
        {
            get
            {
                // Any exception while building the command is logged and swallowed, and the field,
                // possibly still null, is returned.
                try
                {
                    if (m_FirstCommand == null)
                    {
                        m_FirstCommand = new RelayCommand(param =>
                                                              {
                                                                  // Clicks during a load are ignored so the page
                                                                  // offsets cannot change under a running worker.
                                                                  if (PaginationProgress == false)
                                                                  {
                                                                      // Both offsets go back to zero, so the reload asks
                                                                      // Flickr for page 1.
                                                                      m_Start = 0;
                                                                      m_StartItem = 0;
                                                                      FirstPrevButtonEnabled = Visibility.Hidden;
                                                                      NextLastButtonEnabled = Visibility.Visible;
                                                                      // Reloads the page; if a worker is still set, only
                                                                      // the list clear runs and no fetch starts.
                                                                      InitialiseRightSideView();
                                                                  }
                                                              }
                            );
                    }
                }
                catch(Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_FirstCommand;
            }
        }
        #endregion

        #region Previous Command

        /// <summary>
        /// Called when previous button is clicked
        /// </summary>
        public ICommand PreviousCommand
        {
            get
            {
                try
                {
                    if (m_PreviousCommand == null)
                    {
                        m_PreviousCommand = new RelayCommand(param =>
                                                                 {
                                                                     if (PaginationProgress == false)
                                                                     {
                                                                         // Steps back one page; m_StartItem moves by
                                                                         // ContactsItemCount, which equals m_ItemCount, so
                                                                         // the two offsets stay in step.
                                                                         m_Start--;
                                                                         m_StartItem -= ContactsItemCount;
                                                                         // Reaching page index 0 hides First and Previous;
                                                                         // Next and Last are shown again because a later page
                                                                         // now exists.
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
                }
                catch(Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_PreviousCommand;
            }
        }

        #endregion

        #region Next Command

        /// <summary>
        /// Called when Next button is clicked
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                try
                {
                    if (m_NextCommand == null)
                    {
                        m_NextCommand = new RelayCommand(param =>
                                                             {
                                                                 if (PaginationProgress == false)
                                                                 {
                                                                     // Advances one page, e.g. from page index 1 with
                                                                     // offset 5 to index 2 with offset 10.
                                                                     m_Start++;
                                                                     m_StartItem = m_StartItem + m_ItemCount;
                                                                     // Guards the division below against a zero page
                                                                     // size.
                                                                     if (m_ItemCount > 0)
                                                                     {
                                                                       
                                                                         // Hides Next and Last when the new index equals
                                                                         // total divided by size minus one; with 20 contacts
                                                                         // that is 20/5-1 = 3. DoWork sets these buttons
                                                                         // again from Pages after the reload.
                                                                         if (m_Start == m_TotalItems / m_ItemCount - 1)
                                                                         {
                                                                             NextLastButtonEnabled = Visibility.Hidden;
                                                                         }
                                                                         
                                                                     }
                                                                     FirstPrevButtonEnabled = Visibility.Visible;
                                                                     InitialiseRightSideView();
                                                                 }
                                                             }
                            );
                    }
                }
                catch(Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_NextCommand;
            }
        }

        #endregion

        #region Last Command

        /// <summary>
        /// Called when Last button is clicked
        /// </summary>
        public ICommand LastCommand
        {
            get
            {
                try
                {
                    if (m_LastCommand == null)
                    {
                        m_LastCommand = new RelayCommand(param =>
                                                             {
                                                                 if (PaginationProgress == false)
                                                                 {
                                                                     if (m_ItemCount > 0)
                                                                     {
                                                                         // Computes the last page index: with 10 contacts
                                                                         // 10%5 is 0, so index 1 and offset 5; with 12
                                                                         // contacts 12%5 is 2, so index 12/5 = 2 and offset
                                                                         // 10.
                                                                         if (m_TotalItems % m_ItemCount == 0)
                                                                         {
                                                                             m_Start = m_TotalItems / m_ItemCount - 1;
                                                                         }
                                                                         else
                                                                         {
                                                                             m_Start = m_TotalItems / m_ItemCount;
                                                                         }
                                                                         m_StartItem = m_Start * m_ItemCount;
                                                                     }
                                                                     // The last page has nothing after it, so Next and
                                                                     // Last are hidden and First and Previous shown.
                                                                     NextLastButtonEnabled = Visibility.Hidden;
                                                                     FirstPrevButtonEnabled = Visibility.Visible;
                                                                     InitialiseRightSideView();
                                                                 }
                                                             }
                            );
                    }
                }
                catch(Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                }
                return m_LastCommand;
            }
        }

        #endregion
         
        #endregion

        #region Methods

        private void EnlargeViewMethod(object param)
        {
            try
            {
                // The parameter must be an EventCommandParameter whose CustomParameter is a Photo;
                // any other shape throws a cast exception, which the catch logs.
                var selectedPhoto = (Photo)((EventCommandParameter<object, RoutedEventArgs>)param).CustomParameter;
                if (selectedPhoto != null)
                {
                    // ElementAt(1) throws when PanelList has fewer than two entries; that case
                    // ends in the catch, not in this null check.
                    if (PanelList.ElementAt(1) != null)
                    {
                        // The enlarge view model is fetched by name; the as-cast yields null for
                        // any other type, which skips the rest.
                        var enlargeViewModel = GetViewModelObjects("EnlargeViewModel") as EnlargeViewModel;
                        if (enlargeViewModel != null)
                        {
                            // Populates the enlarge view with the chosen photo's medium image,
                            // title, description and tags, then calls its public
                            // InitialiseRightSideView by name through reflection.
                            var type = enlargeViewModel.GetType();
                            enlargeViewModel.SourcePath = selectedPhoto.Medium500Source;
                            enlargeViewModel.DownloadPath = selectedPhoto;
                            enlargeViewModel.Title = selectedPhoto.Title.ToString();
                            enlargeViewModel.Description = selectedPhoto.PhotoDescription;
                            enlargeViewModel.Tags = selectedPhoto.PhotoTags.ToString();
                            // The shared flag is set before the invoke so it is already "Contact"
                            // while the enlarge view initialises.
                            FlickrVariables.ProcessFlag = "Contact";
                            type.GetMethod("InitialiseRightSideView").Invoke(enlargeViewModel, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Slide show view will be opened with the contact photo list.
        /// </summary>
        private void ContactsSlideViewMethod()
        {
            try
            {
                if (PanelList.ElementAt(1) != null)
                {
                    // Same lookup pattern as the enlarge view; a non-matching or missing slideshow
                    // view model skips the rest.
                    var slideshowViewModel = GetViewModelObjects("SlideshowViewModel") as SlideshowViewModel;
                    if (slideshowViewModel != null)
                    {
                        var type = slideshowViewModel.GetType();
                        // The first photo's medium image is the slideshow's starting picture; with
                        // an empty photo collection the index throws and the catch logs it, so the
                        // slideshow is not opened.
                        slideshowViewModel.SourcePath = this.PhotostreamCollection1[0].Medium500Source;
                        type.GetMethod("InitialiseRightSideView").Invoke(slideshowViewModel, null);
                        var flickrViewModel = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;
                        
                        if (flickrViewModel != null)
                        {
                            // Width of the primary monitor in pixels is handed to the main Flickr
                            // view model along with false.
                            Int32 screenWidth = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
                            flickrViewModel.SetRectangleWidth(screenWidth, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Retrieves the list of photo , photo properties and sizes using flickr's getPhoto api method
        /// </summary>
        /// <param name="user_id"></param>
        /// <param name="pagenum"></param>
        public void Flickr_GetContactsPhoto(string user_id, int pagenum = 1)
        {
            try
            {
                // The API key is appended straight after this base URL, so FlickrAPIURL must end
                // where the key's value begins.
                string url = FlickrVariables.FlickrAPIURL;
                obsCollectionPhotostream1 = new ObservableCollection<Photo>();
                // The queued adds go to this load's collection, so a later load's collection never
                // gets this load's photos.
                ObservableCollection<Photo> photos = obsCollectionPhotostream1;
                // Flickr's signed call form: the secret followed by each parameter name and value
                // sorted by name (api_key, auth_token, method, page, per_page, user_id), hashed
                // with MD5 into api_sig. Any parameter added to the query must also be added here
                // in sorted position.
                string strToSign = FlickrVariables.ApiSecret + "api_key" + FlickrVariables.ApiKey + "auth_token" +
                                   FlickrVariables.Token + "method" + FlickrPhotoMethodName + "page" + pagenum + "per_page" +
                                   ContactsItemCount + UserIDString + user_id;
                url = url + FlickrVariables.ApiKey + "&user_id=" + user_id + "&page=" + pagenum + "&per_page=" +
                      ContactsItemCount + "&auth_token=" + FlickrVariables.Token + "&method=" + FlickrPhotoMethodName +
                      "&api_sig=" + fAPI.GetMD5Hash(strToSign);
                // Runs on the worker thread and blocks until the response arrives;
                // FlickrVariables.NetStatus reports whether it succeeded.
                string strStatus = fAPI.MakeWebRequest(url);

                if (FlickrVariables.NetStatus == false)
                {
                    // The counters are reset to "0" as strings, since DoWork parses Total and
                    // Pages with Convert.ToInt32.
                    FlickrVariables.Page = "0";
                    FlickrVariables.Pages = "0";
                    FlickrVariables.Perpage = "0";
                    FlickrVariables.Total = "0";
                    if (obsCollectionPhotostream1.Count > 0)
                    {
                        obsCollectionPhotostream1.Clear();
                    }
                    // The contacts list is bound, so it is cleared on the UI thread.
                    _dispatcher.BeginInvoke(DispatcherPriority.Input, new workerdelegate(delegate { obsCollectionPhotostream.Clear(); }));
                    // Puts the network message in the tooltip and shows the empty panel in place
                    // of the contact list.
                    NoContactsToolTip = fAPI.RetrieveCultureInfo("NetConnectionMsg");
                    ViewNoContacts = Visibility.Visible;
                    if (FlickrVariables.ProcessFlag == "Contact")
                    {
                        m_AggregateViewModel.PanelList[0] = this;
                    }
                }
                else
                {
                    var flickrxml = new XmlDocument();
                    // Without a resolver, the parser fetches no external DTDs or entities named in
                    // the response.
                    flickrxml.XmlResolver = null;
                    flickrxml.LoadXml(strStatus);
                    // Only a response that XmlStatus accepts is parsed; otherwise nothing is added
                    // and the counters keep their earlier values.
                    bool status = fAPI.XmlStatus(flickrxml);
                    if (status)
                    {
                        // Copies the paging attributes of the photos element into the shared
                        // variables; if several matched, the last one would win.
                        XmlNodeList nodeList = flickrxml.SelectNodes("/rsp/photos");
                        foreach (XmlNode node in nodeList)
                        {
                            FlickrVariables.Page = node.Attributes["page"].Value.ToString();
                            FlickrVariables.Pages = node.Attributes["pages"].Value.ToString();
                            FlickrVariables.Perpage = node.Attributes["perpage"].Value.ToString();
                            FlickrVariables.Total = node.Attributes["total"].Value.ToString(); 
                        }
                        XmlNodeList nodePhotoList = flickrxml.SelectNodes("/rsp/photos/photo");
                        if (nodePhotoList != null && nodePhotoList.Count > 0)
                        {
                            foreach (XmlNode nodePhoto in nodePhotoList)
                            {
                                // One photo object per element; its Id drives the two extra
                                // per-photo requests below.
                                var tempPhoto = new Photo {Id = nodePhoto.Attributes["id"].Value.ToString()};

                                // One extra request per photo for its sizes, plus GetPhotoInfo
                                // below, so a page of five photos costs up to eleven requests.
                                List<Sizes> sizelist = fAPI.GetPhotoSizes(tempPhoto.Id);
                                // NetStatus is set by the request just made. If the sizes call
                                // went offline, the view switches to the offline message, this
                                // photo is not added and the later photos are not requested.
                                if (FlickrVariables.NetStatus == false)
                                {
                                    FlickrVariables.Page = "0";
                                    FlickrVariables.Pages = "0";
                                    FlickrVariables.Perpage = "0";
                                    FlickrVariables.Total = "0";
                                    workerdelegate workerdel = delegate
                                                                   {
                                                                       if (obsCollectionPhotostream1.Count > 0)
                                                                       {
                                                                           obsCollectionPhotostream1.Clear();
                                                                       }
                                                                   };
                                    _dispatcher.BeginInvoke(DispatcherPriority.Input, workerdel);

                                    NoContactsToolTip = fAPI.RetrieveCultureInfo("NetConnectionMsg");
                                    ViewNoContacts = Visibility.Visible;
                                    ViewMyContacts = Visibility.Hidden;
                                    ViewMyImages = Visibility.Hidden;
                                    if (FlickrVariables.ProcessFlag == "Contact")
                                    {
                                        m_AggregateViewModel.PanelList[0] = this;
                                    }
                                    break;
                                }
                                else
                                {
                                    //if size>0
                                    if (sizelist != null && sizelist.Count > 0)
                                    {
                                        // Maps each size label to its fields; any label not
                                        // listed, original included, lands in the Original fields,
                                        // so with several unlisted labels the last one wins.
                                        for (Int32 i = 0; i < sizelist.Count; i++)
                                        {
                                            if (sizelist[i].Label == "Square")
                                            {
                                                tempPhoto.SquareSource = sizelist[i].Source;
                                                tempPhoto.SquareWidth = sizelist[i].Width;
                                                tempPhoto.SquareHeight = sizelist[i].Height;
                                            }
                                            else if (sizelist[i].Label == "Thumbnail")
                                            {
                                                tempPhoto.ThumbSource = sizelist[i].Source;
                                                tempPhoto.ThumbWidth = sizelist[i].Width;
                                                tempPhoto.ThumbHeight = sizelist[i].Height;
                                            }
                                            else if (sizelist[i].Label == "Small")
                                            {
                                                tempPhoto.SmallSource = sizelist[i].Source;
                                                tempPhoto.SmallWidth = sizelist[i].Width;
                                                tempPhoto.SmallHeight = sizelist[i].Height;
                                            }
                                            else if (sizelist[i].Label == "Medium")
                                            {
                                                tempPhoto.Medium500Source = sizelist[i].Source;
                                                tempPhoto.Medium500Width = sizelist[i].Width;
                                                tempPhoto.Medium500Height = sizelist[i].Height;
                                            }
                                            else if (sizelist[i].Label == "Medium 640")
                                            {
                                                tempPhoto.Medium640Source = sizelist[i].Source;
                                                tempPhoto.Medium640Width = sizelist[i].Width;
                                                tempPhoto.Medium640Height = sizelist[i].Height;
                                            }
                                            else if (sizelist[i].Label == "Large")
                                            {
                                                tempPhoto.LargeSource = sizelist[i].Source;
                                                tempPhoto.LargeWidth = sizelist[i].Width;
                                                tempPhoto.LargeHeight = sizelist[i].Height;
                                            }
                                            else
                                            {
                                                tempPhoto.OriginalSource = sizelist[i].Source;
                                                tempPhoto.OriginalWidth = sizelist[i].Width;
                                                tempPhoto.OriginalHeight = sizelist[i].Height;
                                            }
                                        }
                                    }
                                    // Only the first info entry is used; an empty list throws and
                                    // the catch drops the remaining photos of the page.
                                    List<PhotoInfo> photoinfolist = fAPI.GetPhotoInfo(tempPhoto.Id);
                                    tempPhoto.PhotoDescription = photoinfolist[0].Description;
                                    tempPhoto.PhotoTags = photoinfolist[0].Tags;
                                    tempPhoto.Owner = nodePhoto.Attributes["owner"].Value.ToString();
                                    tempPhoto.Secret = nodePhoto.Attributes["secret"].Value.ToString();
                                    tempPhoto.Server = nodePhoto.Attributes["server"].Value.ToString();
                                    tempPhoto.Farm = nodePhoto.Attributes["farm"].Value.ToString();
                                    tempPhoto.Title = nodePhoto.Attributes["title"].Value.ToString();
                                    tempPhoto.IsPublic = nodePhoto.Attributes["ispublic"].Value.ToString();
                                    tempPhoto.IsFamily = nodePhoto.Attributes["isfamily"].Value.ToString();
                                    tempPhoto.IsFriend = nodePhoto.Attributes["isfriend"].Value.ToString();
                                    // Marks whether the photos belong to the signed-in user by
                                    // comparing the requested user id with the user's own Nsid.
                                    if (FlickrVariables.Nsid == user_id)
                                    {
                                        tempPhoto.ISYourStream = true;
                                    }
                                    else
                                    {
                                        tempPhoto.ISYourStream = false;
                                    }


                                    // tempPhoto is declared inside the loop, so each queued
                                    // delegate adds its own photo and not the last one.
                                    workerdelegate workerdel =
                                        delegate
                                            {
                                                photos.Add(tempPhoto);
                                                // Raised after each add so bindings on the
                                                // collection property refresh as photos arrive one
                                                // by one.
                                                OnPropertyChanged(PhotostreamCollection1String);
                                                // The visibility flags are recomputed from the
                                                // current collection every time a photo is added.
                                                if (obsCollectionPhotostream1 != null &&
                                                    obsCollectionPhotostream1.Count > 0)
                                                {
                                                    ViewMyImages = Visibility.Visible;
                                                    ViewNoImages = Visibility.Collapsed;
                                                    ViewSlideshowBtn = Visibility.Visible;
                                                }
                                                else
                                                {
                                                    ViewMyImages = Visibility.Collapsed;
                                                    ViewNoImages = Visibility.Visible;
                                                    ViewSlideshowBtn = Visibility.Hidden;
                                                }
                                                if (FlickrVariables.ProcessFlag == "Contact")
                                                {
                                                    m_AggregateViewModel.PanelList[0] = this;
                                                }
                                            };
                                    // Queued at Input priority, so adds run in request order but
                                    // possibly after this method has already returned.
                                    _dispatcher.BeginInvoke(DispatcherPriority.Input, workerdel);

                                }

                            } // foreach 

                        } // if( nodes > 0 )

                    } // if(status )

                } // if(NetStatus)

            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Retrieves the list of people , people properties using flickr's getList api method
        /// </summary>
        /// <param name="pagenum"></param>
        public void Flickr_ContactsPhoto(int pagenum = 1)
        {
            try
            {
                string strUserProfilePhoto = string.Empty;
                string url = FlickrVariables.FlickrAPIURL;
                // Signature for the contacts list call, parameters sorted by name: api_key,
                // auth_token, method, page, per_page.
                string strToSign = FlickrVariables.ApiSecret + "api_key" + FlickrVariables.ApiKey + "auth_token" +
                                   FlickrVariables.Token + "method" + FlickrContactMethodName + "page" + pagenum + "per_page" +
                                   ContactsItemCount;
                // The query order does not matter to Flickr, but every pair here must also appear
                // in the signed string above.
                url = url + FlickrVariables.ApiKey + "&auth_token=" + FlickrVariables.Token + "&method=" +
                      FlickrContactMethodName + "&per_page=" + ContactsItemCount + "&page=" + pagenum + "&api_sig=" +
                      fAPI.GetMD5Hash(strToSign);
                string strStatus = fAPI.MakeWebRequest(url);
                // On a failed request the counters are zeroed and the bound contacts are cleared,
                // so DoWork then shows the empty panel.
                if (FlickrVariables.NetStatus == false)
                {
                    FlickrVariables.Page = "0";
                    FlickrVariables.Pages = "0";
                    FlickrVariables.Perpage = "0";
                    FlickrVariables.Total = "0";
                    // The contacts list is bound, so it is cleared on the UI thread.
                    _dispatcher.BeginInvoke(DispatcherPriority.Input, new workerdelegate(delegate
                    {
                        if (obsCollectionPhotostream.Count > 0)
                        {
                            obsCollectionPhotostream.Clear();
                        }
                    }));

                    NoContactsToolTip = fAPI.RetrieveCultureInfo("NetConnectionMsg");
                    if (FlickrVariables.ProcessFlag == "Contact")
                    {
                        m_AggregateViewModel.PanelList[0] = this;
                    }
                }
                else
                {
                    var flickrxml = new XmlDocument();
                    flickrxml.XmlResolver = null;
                    flickrxml.LoadXml(strStatus);
                    bool status = fAPI.XmlStatus(flickrxml);
                    if (status)
                    {
                        // Reads the paging attributes that DoWork later uses for the total and
                        // page count.
                        XmlNodeList nodeList = flickrxml.SelectNodes(RSPContactXmlString);
                        foreach (XmlNode node in nodeList)
                        {
                            FlickrVariables.Page = node.Attributes["page"].Value.ToString();
                            FlickrVariables.Pages = node.Attributes["pages"].Value.ToString();
                            FlickrVariables.Perpage = node.Attributes["perpage"].Value.ToString();
                            FlickrVariables.Total = node.Attributes["total"].Value.ToString();
                        }
                        XmlNodeList nodePhotoList = flickrxml.SelectNodes(RSPContactXmlString + ContactXmlString);
                        if (nodePhotoList != null && nodePhotoList.Count > 0)
                        {
                            foreach (XmlNode nodePhoto in nodePhotoList)
                            {
                                var tempContact = new Contacts();
                                // Every listed attribute must be present on each contact; one
                                // missing attribute throws and the rest of the page is not added.
                                tempContact.Nsid = nodePhoto.Attributes[NSIDXmlString].Value.ToString();
                                tempContact.Username = nodePhoto.Attributes[UserNameXmlString].Value.ToString();
                                tempContact.Iconserver = nodePhoto.Attributes[IconServerXmlString].Value.ToString();
                                tempContact.Iconfarm = nodePhoto.Attributes[IconFarmXmlString].Value.ToString();
                                tempContact.Ignored = nodePhoto.Attributes[IgnoredXmlString].Value.ToString();
                                tempContact.Realname = nodePhoto.Attributes[RealnameXmlString].Value.ToString();
                                tempContact.Friend = nodePhoto.Attributes[FriendXmlString].Value.ToString();
                                tempContact.Family = nodePhoto.Attributes[FamilyXmlString].Value.ToString();
                                tempContact.Path_alias = nodePhoto.Attributes[PathAliasXmlString].Value.ToString();
                                tempContact.Loacation = nodePhoto.Attributes[LocationXmlString].Value.ToString();
                                // An iconserver of 0 means the contact has no own icon, so the
                                // default buddy icon URL is used; a non-numeric value throws from
                                // Convert.ToInt32.
                                if (Convert.ToInt32(tempContact.Iconserver) > 0)
                                {
                                    strUserProfilePhoto = FarmUrl + tempContact.Iconfarm + FarmUrlMethod
                                                          + tempContact.Iconserver + FarmUrlServer + tempContact.Nsid
                                                          + ".jpg";
                                }
                                else
                                {
                                    strUserProfilePhoto = FlickrVariables.BuddyIconURl;
                                }
                                tempContact.ProfileImage = strUserProfilePhoto;
                                // tempContact is per iteration, so each queued delegate adds its
                                // own contact.
                                workerdelegate workerdel = delegate
                                                               {
                                                                   // The add runs on the UI thread because the list is
                                                                   // bound to the view.
                                                                   obsCollectionPhotostream.Add(tempContact);

                                                                   OnPropertyChanged("PhotostreamCollection");
                                                                   if (obsCollectionPhotostream != null &&
                                                                       obsCollectionPhotostream.Count > 0)
                                                                   {
                                                                       // Once a contact is present the list replaces the
                                                                       // empty message.
                                                                       ViewMyContacts = Visibility.Visible;
                                                                       ViewNoContacts = Visibility.Hidden;
                                                                   }
                                                                   else
                                                                   {
                                                                       // ViewPagination has no notifying setter, so the
                                                                       // change is raised by hand.
                                                                       ViewPagination = Visibility.Hidden;
                                                                       OnPropertyChanged("ViewPagination");
                                                                       ViewMyContacts = Visibility.Collapsed;
                                                                       ViewNoContacts = Visibility.Visible;
                                                                   }
                                                                   if (FlickrVariables.ProcessFlag == "Contact")
                                                                   {
                                                                       m_AggregateViewModel.PanelList[0] = this;
                                                                   }
                                                               };
                                _dispatcher.BeginInvoke(DispatcherPriority.Input, workerdel);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Called to enable InitialiseRightSideView method call to be invoked, whenever 
        /// for next and previous button commands
        /// </summary>
        public void InitialiseRightSideView()
        {
             
            try
            {
                // The clear is queued before any adds of the new page, and both use Input
                // priority, so it runs first and old entries never mix with new ones.
                workerdelegate workerdel = delegate
                              {
                                        obsCollectionPhotostream.Clear();                                  
                              }; 
                _dispatcher.BeginInvoke(DispatcherPriority.Input, workerdel);

                // Starts a fetch only when no load is running; otherwise only the clear above
                // takes effect.
                if (worker == null)
                {
                    // Sets the shared flag that tells the other methods this pane should claim
                    // PanelList slot 0.
                    FlickrVariables.ProcessFlag = "Contact";
                    FirstToolTip = fAPI.RetrieveCultureInfo("First");
                    PrevToolTip = fAPI.RetrieveCultureInfo("Previous");
                    NextToolTip = fAPI.RetrieveCultureInfo("Next");
                    LastToolTip = fAPI.RetrieveCultureInfo("Last");
                    // Pads the localized words with spaces for a range label such as 1 to 5 of 12.
                    OfToolTip = " " + fAPI.RetrieveCultureInfo("OF") + " ";
                    ToToolTip = " " + fAPI.RetrieveCultureInfo("TO") + " ";
                    NoContactsToolTip = fAPI.RetrieveCultureInfo(CultureNoContactsString);
                    // Pagination stays hidden until DoWork sees how many pages exist.
                    ViewPagination = Visibility.Hidden;
                    OnPropertyChanged("ViewPagination");
                    ViewNoContacts = Visibility.Hidden;
 
                    // A fresh worker per load; the completion handler clears the field so the next
                    // load can run.
                    worker = new BackgroundWorker();
                    worker.DoWork += DoWork;
                    worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                    worker.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }

        }

        /// <summary>
        /// Called when InitialiseView method execute from command binding eg. when user clicks the contact profile image.
        /// This will process the given image and results are populated on Right Panel.
        /// </summary>  
        /// <param name="param"></param> 
        public void InitialiseView(object param)
        {
            try
            {
                // Refused while a page or photo load runs, so only one worker exists at a time.
                if (PaginationProgress == false && worker == null)
                {
                    // Stored before the worker starts because InitialiseViewWorker reads the
                    // chosen contact from Param.
                    Param = param;

                    // Localized strings for the photo area are loaded on the UI thread before the
                    // worker runs.
                    NoImagesToolTip = fAPI.RetrieveCultureInfo("NoImages");
                    SlideshowToolTip = fAPI.RetrieveCultureInfo("Slideshow");
                    
                    // As in InitialiseRightSideView, a worker that is still set means a load has
                    // started, even before it sets PaginationProgress, and the click is ignored.
                    worker = new BackgroundWorker();
                    worker.DoWork += InitialiseViewWorker;
                    worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                    worker.RunWorkerAsync(); 
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        
        /// <summary>
        /// Initialise View Worker method which is executed when Invoked from the Initialise View
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void InitialiseViewWorker(object sender, DoWorkEventArgs e)
        {
            try
            {
                string strUserProfilePhoto = string.Empty;
                // The base class progress indicator is shown for the length of the photo load.
                SetProgressBarVisibility(true);
                PaginationProgress = true;
                workerdelegate workerdel = delegate
                              {
                                      // The clear is queued on the UI thread; it targets whichever
                                      // collection the field holds when it runs.
                                      if (obsCollectionPhotostream1 != null && obsCollectionPhotostream1.Count > 0)
                                        {
                                            obsCollectionPhotostream1.Clear();
                                        }
                              }; 
                _dispatcher.BeginInvoke(DispatcherPriority.Input, workerdel);

                // A click carries the contact's nsid as a string in CustomParameter; a non-string
                // value throws and is logged.
                if (Param != null)
                {
                    strUserProfilePhoto =
                        (string) ((EventCommandParameter<object, RoutedEventArgs>) Param).CustomParameter;
                }
                else if (strUserProfilePhoto == "" && PhotostreamCollection.Count > 0)
                {
                    strUserProfilePhoto = PhotostreamCollection[0].Nsid;
                }

                // Runs synchronously on this worker thread; the photos arrive later through queued
                // dispatcher adds.
                Flickr_GetContactsPhoto(strUserProfilePhoto);
                // When offline, both bound collections are cleared and every list, photo and
                // pagination area is hidden behind the network message.
                if (FlickrVariables.NetStatus == false)
                {
                    FlickrVariables.Page = "0";
                    FlickrVariables.Pages = "0";
                    FlickrVariables.Perpage = "0";
                    FlickrVariables.Total = "0";

                    workerdelegate workdel = delegate
                                    {
                                        if (obsCollectionPhotostream1 != null && obsCollectionPhotostream1.Count > 0)
                                        {
                                            obsCollectionPhotostream1.Clear();
                                        }
                                        if (obsCollectionPhotostream != null && obsCollectionPhotostream.Count > 0)
                                        {
                                            obsCollectionPhotostream.Clear();
                                        }
                                    }; 
                    _dispatcher.BeginInvoke(DispatcherPriority.Input, workdel);

                    NoContactsToolTip = fAPI.RetrieveCultureInfo("NetConnectionMsg");
                    ViewNoContacts = Visibility.Visible;
                    ViewMyContacts = Visibility.Hidden;
                    ViewMyImages = Visibility.Hidden;
                    // This setter does not notify; the completion handler raises ViewPagination
                    // afterwards.
                    ViewPagination = Visibility.Hidden;
                    ViewSlideshowBtn = Visibility.Hidden;

                    if (FlickrVariables.ProcessFlag == "Contact")
                    {
                        m_AggregateViewModel.PanelList[0] = this;
                    }
                }
                else if (obsCollectionPhotostream1 != null && obsCollectionPhotostream1.Count > 0)
                {
                    ViewMyImages = Visibility.Visible;
                    ViewNoImages = Visibility.Collapsed;
                    ViewSlideshowBtn = Visibility.Visible;
                }
                else
                {
                    ViewMyImages = Visibility.Collapsed;
                    ViewNoImages = Visibility.Visible;
                    ViewSlideshowBtn = Visibility.Hidden;

                }
                // Cleared at the end so the paging commands and InitialiseView accept input again;
                // an exception before this point leaves it set.
                PaginationProgress = false;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Process the modified photos to populate on the Right Panel.
        /// </summary>
        public void InitialiseRightSideViewBack()
        {
            try
            {
                //code to retain the content on right pane when backbutton is clicked
                if (this.PhotostreamCollection1 != null)
                {
                    // With a photo collection present the pane is re-registered in slot 0 without
                    // refetching; only a null collection triggers a reload.
                    FlickrVariables.ProcessFlag = "Contact"; 
                    m_AggregateViewModel.PanelList[0] = this;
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

        #region  Worker Completed Events

        public void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs on the thread that started the worker, so the UI work here needs no
                // dispatcher.
                SetProgressBarVisibility(false);
                // Clearing the field is what lets the next InitialiseRightSideView or
                // InitialiseView start a worker.
                worker = null;
                if (FlickrVariables.ProcessFlag == "Contact")
                {
                    m_AggregateViewModel.PanelList[0] = this;
                }

                // Raised here because the ViewPagination setter never notifies.
                OnPropertyChanged("ViewPagination");
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }


        public void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                SetProgressBarVisibility(true);
                PaginationProgress = true;
                // Start is one-based, so page index 0 requests Flickr page 1.
                Flickr_ContactsPhoto(Start);
                // Parses the total written by the fetch, which is "0" after a network failure.
                m_TotalItems = Convert.ToInt32(FlickrVariables.Total);
                // The count seen here may still lack contacts whose adds are queued; each add sets
                // these flags again.
                if (obsCollectionPhotostream != null && obsCollectionPhotostream.Count > 0)
                {
                    ViewMyContacts = Visibility.Visible;
                    ViewNoContacts = Visibility.Hidden;
                }
                else
                {
                    ViewPagination = Visibility.Hidden;
                    OnPropertyChanged("ViewPagination");
                    ViewMyContacts = Visibility.Collapsed;
                    ViewNoContacts = Visibility.Visible;
                }
                // Any page count above zero shows the pager with Next and Last, narrowed by the
                // checks that follow.
                if (Convert.ToInt32(FlickrVariables.Pages) > 0)
                {
                    ViewPagination = Visibility.Visible;
                    NextLastButtonEnabled = Visibility.Visible;
                }
                // On the last page Next and Last are hidden; with 3 pages that is page index 2.
                if (Convert.ToInt32(FlickrVariables.Pages) == m_Start + 1)
                {
                    NextLastButtonEnabled = Visibility.Hidden;
                }
                // A single page needs no navigation, so all four buttons are hidden.
                if (Convert.ToInt32(FlickrVariables.Pages) == 1)
                {
                    FirstPrevButtonEnabled = Visibility.Hidden;
                    NextLastButtonEnabled = Visibility.Hidden;
                }

                // These computed properties have no setters, so their changes are raised here
                // after the offsets and total are final.
                OnPropertyChanged("Start");
                OnPropertyChanged("StartItem");
                OnPropertyChanged("End");
                OnPropertyChanged("TotalItems");
               
                // Sets the base class flag to false once the page is loaded.
                IsVisible = false;
                PaginationProgress = false;
                if (FlickrVariables.ProcessFlag == "Contact")
                {
                    m_AggregateViewModel.PanelList[0] = this;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ContactsViewModel()
        {
        }
        public ContactsViewModel(AggregateTileBaseViewModel aggregateViewModel)
        {
            try
            {
                m_AggregateViewModel = aggregateViewModel;
                // with WPF getting the Dispatcher can be tricky because this
                // ViewModel may in our case sometimes not be created in a UI thread. We 
                // make sure it gets created in the UI thread though, by creating it first
                // in the View, which of course runs in the UI thread. It is OK to get the
                // Dispatcher from the Application if it is there.
                if (Application.Current != null)
                {
                    // Any later marshalling goes through the application's UI dispatcher.
                    _dispatcher = Application.Current.Dispatcher;
                }
                else
                {
                    // Without an application this takes the current thread's dispatcher, which is
                    // then used for every collection update.
                    _dispatcher = Dispatcher.CurrentDispatcher;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        #endregion


    }
}
