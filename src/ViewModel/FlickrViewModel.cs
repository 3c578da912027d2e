/*
 * Builds and drives the Flickr tile. The parameterless constructor makes the tile its own
 * aggregate, so later writes land on this instance. InitialisePanelView creates the child view
 * models, registers them once in a static provider list, places that list in the left panel slot
 * and opens Explore on the right. MakeHomeEnabled and MakeHomeDisabled switch the login captions
 * and command strings on the aggregate. SetRectangleWidth turns the primary monitor size into
 * widths and heights and copies them to whichever child view model FlickrVariables.ProcessFlag
 * names. LoginViewModel shows the sign-in view by swapping objects into the right panel slot.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Evritra.SimpleTapAddOns.FlickrNS.Command;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Shell;
using System.IO;
using System.Runtime.InteropServices;
using Evritra.TVT.Core.Logging;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Diagnostics;
using static Evritra.TVT.Core.Logging.CLog;

namespace Evritra.SimpleTapAddOns.FlickrNS.ViewModel
{
    #region Class FlickrViewModel
    /// <summary>
    /// Flickr ViewModel
    /// </summary>
    public class FlickrViewModel :  AggregateTileBaseViewModel
    {
        #region private variables

        #region if container width is 1160 that is maximize
        //In View Mode
        private const int CntRightRectangleWidth = 58;
        /// <summary>
        /// Subtracted from the screen width only when that width equals the full primary monitor
        /// width, together with CntRightRectangleWidth and CntUserWrapWidth.
        /// </summary>
        private const int CntUserControlWidth = 120;
        /// <summary>
        /// With a full width of 1920 the wrap width becomes 1920 - 160 = 1760.
        /// </summary>
        private const int CntUserWrapWidth = 160;
        //In Edit Mode
        private const int ExpandedRightRectangleWidth = 7;
        /// <summary>
        /// Subtracted in both narrower cases of SetRectangleWidth, together with
        /// ExpandedUserWrapWidth, which also sets the second case's expected width (primary width
        /// minus 80).
        /// </summary>
        private const int ExpandedUserControlWidth = 40;
        private const int ExpandedUserWrapWidth = 80;
        #endregion

        #region if container width is 760 that is minimize
        /// <summary>
        /// Added rather than subtracted: when the width is the primary width minus 80, the right
        /// rectangle becomes that width plus 22, e.g. 1840 + 22 = 1862 for a 1920 monitor.
        /// </summary>
        private const int CollapsedRightRectangleWidth = 22;
        #endregion

        /// <summary>
        /// Taken off the usable screen height to give ContainerHeight, which both left rectangle
        /// heights below are scaled from.
        /// </summary>
        private const int CntContainerHeight = 20;
        /// <summary>
        /// Fraction of ContainerHeight for the top left rectangle; a container of 990 gives
        /// Convert.ToInt32(594.0) = 594.
        /// </summary>
        private const double CntTopLeftRectangleHeight = 0.6;
        /// <summary>
        /// Fraction of ContainerHeight for the bottom left rectangle; 990 * 0.35 rounds to 346,
        /// because Convert.ToInt32 rounds a half to the even neighbour.
        /// </summary>
        private const double CntBottomLeftRectangleHeight = 0.35;

        /// <summary>
        /// The tile that login state, visibility and sizes are written to: this instance after the
        /// parameterless constructor, or the object passed to the other constructor.
        /// </summary>
        public AggregateTileBaseViewModel m_AggregateTileViewModel = null;


        #region Process floe

        #region  used for MyPictures
        /// <summary>
        /// The child view model fields stay null until InitialisePanelView creates them.
        /// </summary>
        private MyPicturesViewModel m_Mypicviewmodel = null;
        #endregion

        #region  used for Contact
        private ContactsViewModel m_ContactVM = null;
        #endregion

        #region  used for Explore
        private ExploreViewModel m_ExploreVM = null;
        #endregion

        #region  used for Enlarge
        private EnlargeViewModel m_EnlargeVM = null;
        #endregion

        #region used for Home
        /// <summary>
        /// Only set through the FlickrVM property; InitialisePanelView does not assign it.
        /// </summary>
        private FlickrViewModel m_FlickrVM = null;
        #endregion

        #region used for You
        private PhotoViewModel m_PhotoVM = null;
        #endregion

        #region used for Browse

        private BrowseViewModel m_BrowseVM = null;
        #endregion

        #endregion

        #region used to hold the view model providers
        /// <summary>
        /// Static, so every FlickrViewModel instance shares one provider list and only the first
        /// InitialisePanelView call fills it.
        /// </summary>
        private static ObservableCollection<CustomCollection> m_ProvidersList = new ObservableCollection<CustomCollection>();
        #endregion

        #region used to show the images of a folder
        private RelayCommand m_FolderCommand;
        #endregion

        /// <summary>
        /// Static like ProvidersList, so all instances share one file list.
        /// </summary>
        private static ObservableCollection<FileDetail> m_FilesList = new ObservableCollection<FileDetail>();

        /// <summary>
        /// Supplies the localised captions read by MakeHomeEnabled and MakeHomeDisabled through
        /// RetrieveCultureInfo.
        /// </summary>
        private FlickrAPI objAPI = new FlickrAPI();
        #endregion

        #region Constructor
        /// <summary>
        /// FlickrViewModel is constructor for FlickrViewModel Class
        /// </summary>
        public FlickrViewModel()
        {
            try
            {
                // Pointing the aggregate at itself makes MakeHomeEnabled and the other methods
                // write to this tile's own bound properties.
                m_AggregateTileViewModel = this;

                // A token held from an earlier sign-in enables the tile at once. A null Token also
                // differs from string.Empty, so it enables the tile as well.
                if (FlickrVariables.Token != string.Empty)
                {
                    m_AggregateTileViewModel.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // Every method in the file catches all exceptions and only logs them, so a failure
                // partway through leaves any earlier assignments in place.
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        /// <summary>
        /// FlickrViewModel is constructor for FlickrViewModel Class
        /// </summary>
        /// <param name="aggregateViewModel">IAggregateTileViewModel as the parameter</param>
        public FlickrViewModel(AggregateTileBaseViewModel aggregateViewModel)
        {
            try
            {
                // A null argument leaves m_AggregateTileViewModel null. Methods that write to it
                // then throw NullReferenceException, which their handlers catch and log.
                if (aggregateViewModel != null)
                {
                    m_AggregateTileViewModel = aggregateViewModel;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }
        #endregion

        #region Class properties

        /// <summary>
        /// Gets or sets ViewModelMyPictures
        /// </summary>
        public MyPicturesViewModel MyPicViewModel
        {
            get
            {
                // Returns null until InitialisePanelView has run on this instance.
                return m_Mypicviewmodel;
            }
            set
            {
                m_Mypicviewmodel = value;
            }
        }

        /// <summary>
        /// Gets or sets ContactViewModel
        /// </summary>
        public ContactsViewModel ContactVM
        {
            get
            {
                return m_ContactVM;
            }
            set
            {
                m_ContactVM = value;
            }
        }

        /// <summary>
        /// Gets or sets ViewModelExplore
        /// </summary>
        public ExploreViewModel ExploreVM
        {
            get
            {
                return m_ExploreVM;
            }
            set
            {
                m_ExploreVM = value;
            }
        }

        /// <summary>
        /// Gets or sets ViewModelEnlarge
        /// </summary>
        public EnlargeViewModel EnlargeVM
        {
            get
            {
                return m_EnlargeVM;
            }
            set
            {
                m_EnlargeVM = value;
            }
        }

        /// <summary>
        /// Gets or sets ViewModelHome
        /// </summary>
        public FlickrViewModel FlickrVM
        {
            get
            {
                return m_FlickrVM;
            }
            set
            {
                m_FlickrVM = value;
            }
        }

        /// <summary>
        /// Gets or sets ViewModelYou
        /// </summary>
        public PhotoViewModel PhotoVM
        {
            get
            {
                return m_PhotoVM;
            }
            set
            {
                m_PhotoVM = value;
            }
        }

        /// <summary>
        /// Gets or sets ViewModelBrowse
        /// </summary>

        public BrowseViewModel BrowseVM
        {
            get
            {
                return m_BrowseVM;
            }
            set
            {
                m_BrowseVM = value;
            }
        }
        #endregion

        #region Class methods

        /// <summary>
        /// View -->Home
        /// Initialise the Panel View
        /// </summary>
        public virtual void InitialisePanelView()
        {
            try
            {
                // Three null placeholders are added first so the slots indexed by PanelPosition
                // exist before anything is assigned into them.
                for (int PanelIndex = 0; PanelIndex < 3; PanelIndex++)
                {
                    PanelList.Add(null);
                }

                // Each child receives this tile as its aggregate, so the children place their
                // views in this tile's PanelList.
                m_Mypicviewmodel = new MyPicturesViewModel(this);
                m_ExploreVM = new ExploreViewModel(this);
                m_EnlargeVM = new EnlargeViewModel(this);
                m_ContactVM = new ContactsViewModel(this);
                m_PhotoVM = new PhotoViewModel(this);
                m_BrowseVM = new BrowseViewModel(this);

                // Because the list is static, a second tile finds it already filled. That tile
                // still builds its own children but registers none of them and inserts nothing
                // into its PanelList.
                if (ProvidersList != null)
                {
                    if (ProvidersList.Count == 0)
                    {
                        // Each entry pairs a name with a view model. GetViewModelObjects is called
                        // with these names, and the command strings built in MakeHomeEnabled refer
                        // to them too.
                        ProvidersList.Add(new CustomCollection("LoginViewModel", new LoginViewModel(this)));
                        ProvidersList.Add(new CustomCollection("ExploreViewModel", m_ExploreVM));
                        ProvidersList.Add(new CustomCollection("EnlargeViewModel", m_EnlargeVM));
                        ProvidersList.Add(new CustomCollection("PhotoViewModel", m_PhotoVM));
                        ProvidersList.Add(new CustomCollection("ContactsViewModel", m_ContactVM));
                        ProvidersList.Add(new CustomCollection("UploadViewModel", new UploadViewModel(this)));
                        ProvidersList.Add(new CustomCollection("MyPicturesViewModel", m_Mypicviewmodel));
                        ProvidersList.Add(new CustomCollection("BrowseViewModel", m_BrowseVM));
                        ProvidersList.Add(new CustomCollection("SlideshowViewModel", new SlideshowViewModel(this)));

                        // Insert adds rather than replaces, so the placeholders after the Left
                        // index shift up by one and the list ends with four entries.
                        PanelList.Insert(Convert.ToInt32(PanelPosition.Left), ProvidersList);
                    }
                }

                // Loads Explore into the right panel straight after registration, so the tile
                // opens on Explore.
                m_ExploreVM.InitialiseRightSideView();
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        /// <summary>
        /// Gets obervablecollection providerslist or sets value to it.
        /// </summary>
        public ObservableCollection<CustomCollection> ProvidersList
        {
            get
            {
                return m_ProvidersList;
            }

            private set
            {
                m_ProvidersList = value;
                // Raises the change so bindings pick up a replaced collection instance. Changes
                // inside the collection raise their own notifications.
                this.OnPropertyChanged("ProvidersList");
            }
        }

        /// <summary>
        /// Gets FolderCommand
        /// </summary>
        public RelayCommand FolderCommand
        {
            get
            {
                // Created lazily on first read and then reused, so every binding shares one
                // command that calls ShowFolderImages.
                if (m_FolderCommand == null)
                {
                    m_FolderCommand = new RelayCommand(param => this.ShowFolderImages(param));
                }

                return m_FolderCommand;
            }
        }

        /// <summary>
        /// Gets obervablecollection filesList or sets value to it.
        /// </summary>
        public ObservableCollection<FileDetail> FilesList
        {
            get
            {
                return m_FilesList;
            }

            private set
            {
                m_FilesList = value;
                this.OnPropertyChanged("FilesList");
            }
        }

        /// <summary>
        /// Show only particular folder in Right side of container
        /// </summary>
        /// <param name="param">CommandParameter as the parameter</param>
        public void ShowFolderImages(object param)
        {
            string strDirPath;

            try
            {
                // A param that is not a CommandParameter<object> makes this cast throw; the
                // exception is caught and logged, and nothing changes.
                if (((CommandParameter<object>)param).CustomParameter != null)
                {
                    // CustomParameter must be a HeaderedItemsControl, such as a tree item, whose
                    // Header is a ShellFileSystemFolder; its Path is the folder to show. Any other
                    // type throws an InvalidCastException, which is logged.
                    strDirPath = ((ShellFileSystemFolder)((HeaderedItemsControl)((CommandParameter<object>)param).CustomParameter).Header).Path;

                    if (PanelList != null)
                    {
                        // The result is cast with as, so a missing or differently typed provider
                        // gives null and the folder switch is skipped.
                        MyPicturesViewModel objMyPicturesViewModel = this.GetViewModelObjects("MyPicturesViewModel") as MyPicturesViewModel;

                        if (objMyPicturesViewModel != null)
                        {
                            objMyPicturesViewModel.DirDetails = strDirPath.ToString();
                            //Initially Set Total items to zero to get real totalnumber of photos in particular folder
                            objMyPicturesViewModel.TotalItems = 0;
                            // Runs only after DirDetails and TotalItems are set, so the reload
                            // reads the new folder with a zero count.
                            objMyPicturesViewModel.InitialiseRightSideView();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //methods which can throws  NullReferenceException
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        /// <summary>
        /// Make Home Enabled
        /// </summary>
        public void MakeHomeEnabled()
        {
            try
            {
                // Each property is written to the aggregate, and then the change is raised on this
                // instance under the same name. Bindings on this tile therefore refresh even when
                // the aggregate is another object.
                m_AggregateTileViewModel.IsEnabled = true;
                // Opacity is a string; signing in resets it to full, while MakeHomeDisabled uses
                // FlickrVariables.DullOpacity.
                m_AggregateTileViewModel.Opacity = "1";
                this.OnPropertyChanged("Opacity");
                m_AggregateTileViewModel.LoginMessage = objAPI.RetrieveCultureInfo("Signedinas");
                this.OnPropertyChanged("LoginMessage");
                // The caption becomes " : " followed by the user name, so it reads on from the
                // Signedinas text.
                m_AggregateTileViewModel.LoginUserName = " : " + FlickrVariables.Username;
                this.OnPropertyChanged("LoginUserName");
                m_AggregateTileViewModel.LoginButton = objAPI.RetrieveCultureInfo("SignOut");
                this.OnPropertyChanged("LoginButton");
                // The first part of each string is a method name and the second a provider name
                // from ProvidersList. Here the login button leads to
                // LoginViewModel.InitialiseRightSideViewForLogOut.
                m_AggregateTileViewModel.LoginCommandParameters = "InitialiseRightSideViewForLogOut,LoginViewModel";
                this.OnPropertyChanged("LoginCommandParameters");
                // Once signed in, Home opens PhotoViewModel; MakeHomeDisabled points it at the
                // login view instead.
                m_AggregateTileViewModel.HomeCommandParameters = "InitialiseRightSideView,PhotoViewModel";
                this.OnPropertyChanged("HomeCommandParameters");
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        /// <summary>
        /// Make Home Disabled
        /// </summary>
        public void MakeHomeDisabled()
        {
            try
            {
                // Mirrors MakeHomeEnabled, writing the same properties in the same order, so
                // either method fully overwrites the state the other left.
                m_AggregateTileViewModel.IsEnabled = false;
                m_AggregateTileViewModel.Opacity = FlickrVariables.DullOpacity;
                this.OnPropertyChanged("Opacity");
                m_AggregateTileViewModel.LoginMessage = objAPI.RetrieveCultureInfo("NotSignedin");
                this.OnPropertyChanged("LoginMessage");
                m_AggregateTileViewModel.LoginUserName = "";
                this.OnPropertyChanged("LoginUserName");
                m_AggregateTileViewModel.LoginButton = objAPI.RetrieveCultureInfo("SignIn");
                this.OnPropertyChanged("LoginButton");
                m_AggregateTileViewModel.LoginCommandParameters = "InitialiseRightSideView,LoginViewModel";
                this.OnPropertyChanged("LoginCommandParameters");
                // While signed out, Home and Login both lead to the same login view.
                m_AggregateTileViewModel.HomeCommandParameters = "InitialiseRightSideView,LoginViewModel";
                this.OnPropertyChanged("HomeCommandParameters");
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        /// <summary>
        /// Set Rectangle Width
        /// </summary>
        /// <param name="screenWidth">int as the parameter</param>
        /// <param name="isFirstTime">IsFirstTime as the parameter</param>
        public void SetRectangleWidth(int screenWidth, bool isFirstTime)
        {
            // objFlickrViewModel receives every computed size, while the change notifications at
            // the end are raised on this instance.
            FlickrViewModel objFlickrViewModel = null;
            int primaryScreenWidth = 0;
            int primaryScreenHeight = 0;
            try
            {
                if (PanelList != null)
                {
                    primaryScreenWidth = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
                    // ScreenHeight (70 pixels) is taken off the monitor height before the container
                    // margin. For a 1080 monitor that leaves 1010, and the container height below
                    // becomes 990.
                    primaryScreenHeight = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height - FlickrVariables.ScreenHeight;

                    // The as-cast yields null when no FlickrViewModel is found, and then nothing
                    // is resized at all.
                    objFlickrViewModel = this.GetViewModelObjects("FlickrViewModel") as FlickrViewModel;
                    if (objFlickrViewModel != null)
                    {
                        // The flag is written to the found tile and to its aggregate, which are
                        // the same object when the parameterless constructor built it.
                        if (isFirstTime)
                        {
                            objFlickrViewModel.m_AggregateTileViewModel.IsExpanded = true;
                            objFlickrViewModel.IsExpanded = true;
                            this.OnPropertyChanged("IsExpanded");
                        }
                        else
                        {
                            objFlickrViewModel.m_AggregateTileViewModel.IsExpanded = false;
                            objFlickrViewModel.IsExpanded = false;
                            this.OnPropertyChanged("IsExpanded");
                        }
                        // The three branches recognise only exact widths: the primary width less
                        // MonitorSize, less ExpandedUserWrapWidth or the full primary width. Any
                        // other width leaves the widths as they were, but the heights below are
                        // still recalculated. With a primary width of 1920, a width of 1520 gives
                        // 1513 / 1480 / 1440 for right rectangle / user control / wrap.
                        if (screenWidth == primaryScreenWidth - FlickrVariables.MonitorSize)
                        {
                            objFlickrViewModel.m_AggregateTileViewModel.RightRectangleWidth = screenWidth - ExpandedRightRectangleWidth;
                            objFlickrViewModel.m_AggregateTileViewModel.UserControlWidth = screenWidth - ExpandedUserControlWidth;
                            objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth = screenWidth - ExpandedUserWrapWidth;
                            objFlickrViewModel.RightRectangleWidth = screenWidth - ExpandedRightRectangleWidth;
                            objFlickrViewModel.UserControlWidth = screenWidth - ExpandedUserControlWidth;
                            objFlickrViewModel.UserWrapWidth = screenWidth - ExpandedUserWrapWidth;
                        }
                        else if (screenWidth == primaryScreenWidth - ExpandedUserWrapWidth)
                        {
                            objFlickrViewModel.m_AggregateTileViewModel.RightRectangleWidth = screenWidth + CollapsedRightRectangleWidth;
                            objFlickrViewModel.m_AggregateTileViewModel.UserControlWidth = screenWidth - ExpandedUserControlWidth;
                            objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth = screenWidth - ExpandedUserWrapWidth;
                            objFlickrViewModel.RightRectangleWidth = screenWidth + CollapsedRightRectangleWidth;
                            objFlickrViewModel.UserControlWidth = screenWidth - ExpandedUserControlWidth;
                            objFlickrViewModel.UserWrapWidth = screenWidth - ExpandedUserWrapWidth;
                        }
                        else if (screenWidth == primaryScreenWidth)
                        {
                            objFlickrViewModel.m_AggregateTileViewModel.RightRectangleWidth = screenWidth - CntRightRectangleWidth;
                            objFlickrViewModel.m_AggregateTileViewModel.UserControlWidth = screenWidth - CntUserControlWidth;
                            objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth = screenWidth - CntUserWrapWidth;
                            objFlickrViewModel.RightRectangleWidth = screenWidth - CntRightRectangleWidth;
                            objFlickrViewModel.UserControlWidth = screenWidth - CntUserControlWidth;
                            objFlickrViewModel.UserWrapWidth = screenWidth - CntUserWrapWidth;
                        }

                        // The container height is recalculated on every call, even when no width
                        // branch matched.
                        objFlickrViewModel.ContainerHeight = primaryScreenHeight - CntContainerHeight;
                        objFlickrViewModel.TopLeftRectangleHeight = Convert.ToInt32(objFlickrViewModel.ContainerHeight * CntTopLeftRectangleHeight);
                        objFlickrViewModel.BottomLeftRectangleHeight = Convert.ToInt32(objFlickrViewModel.ContainerHeight * CntBottomLeftRectangleHeight);

                        // PhotoViewModel always gets the wrap width, whatever the process flag;
                        // the "You" branch below repeats the same assignment.
                        PhotoViewModel objPhotoViewModel = this.GetViewModelObjects("PhotoViewModel") as PhotoViewModel;
                        if (objPhotoViewModel != null)
                        {
                            objPhotoViewModel.UserWrapWidth = objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth;
                        }
                        // Only the child matching the current process flag gets the new sizes.
                        // Others keep old values until a later call runs while their flag is set.
                        if (FlickrVariables.ProcessFlag == "MyPictures")
                        {
                            MyPicturesViewModel objMyPicturesViewModel = this.GetViewModelObjects("MyPicturesViewModel") as MyPicturesViewModel;
                            if (objMyPicturesViewModel != null)
                            {
                                objMyPicturesViewModel.UserWrapWidth = objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth;
                            }
                        }
                        if (FlickrVariables.ProcessFlag == "Explore")
                        {
                            ExploreViewModel objExploreViewModel = this.GetViewModelObjects("ExploreViewModel") as ExploreViewModel;
                            if (objExploreViewModel != null)
                            {
                                objExploreViewModel.UserWrapWidth = objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth;
                            }
                        }
                        // All four enlarge flags share one EnlargeViewModel, which receives both
                        // the wrap width and the control width.
                        if (FlickrVariables.ProcessFlag == "ExploreEnlarge" || FlickrVariables.ProcessFlag == "ContactsEnlarge" || FlickrVariables.ProcessFlag == "YouEnlarge" || FlickrVariables.ProcessFlag == "MyPicturesEnlarge")
                        {
                            EnlargeViewModel objEnlargeViewModel = this.GetViewModelObjects("EnlargeViewModel") as EnlargeViewModel;
                            if (objEnlargeViewModel != null)
                            {
                                objEnlargeViewModel.UserWrapWidth = objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth;
                                objEnlargeViewModel.UserControlWidth = objFlickrViewModel.m_AggregateTileViewModel.UserControlWidth;
                            }
                        }
                        if (FlickrVariables.ProcessFlag == "Contact")
                        {
                            ContactsViewModel objContactsViewModel = this.GetViewModelObjects("ContactsViewModel") as ContactsViewModel;
                            if (objContactsViewModel != null)
                            {
                                objContactsViewModel.UserWrapWidth = objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth;
                                // These heights are copied from this instance's aggregate, not
                                // from objFlickrViewModel, and this method does not compute them.
                                objContactsViewModel.ContactsControlHeight = m_AggregateTileViewModel.ContactsControlHeight;
                                objContactsViewModel.TopContactsControlHeight = m_AggregateTileViewModel.TopContactsControlHeight;
                            }
                        }
                        if (FlickrVariables.ProcessFlag == "You")
                        {
                            PhotoViewModel objPhotoDetailsViewModel = this.GetViewModelObjects("PhotoViewModel") as PhotoViewModel;
                            if (objPhotoDetailsViewModel != null)
                            {
                                objPhotoDetailsViewModel.UserWrapWidth = objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth;
                            }
                        }
                        // Only the Login, Browse and Enlarge children also receive
                        // UserControlWidth; the others get just the wrap width.
                        if (FlickrVariables.ProcessFlag == "Login")
                        {
                            LoginViewModel objLoginViewModel = this.GetViewModelObjects("LoginViewModel") as LoginViewModel;
                            if (objLoginViewModel != null)
                            {
                                objLoginViewModel.UserWrapWidth = objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth;
                                objLoginViewModel.UserControlWidth = objFlickrViewModel.m_AggregateTileViewModel.UserControlWidth;
                            }
                        }
                        if (FlickrVariables.ProcessFlag == "Browse")
                        {
                            BrowseViewModel objBrowseViewModel = this.GetViewModelObjects("BrowseViewModel") as BrowseViewModel;
                            if (objBrowseViewModel != null)
                            {
                                objBrowseViewModel.UserWrapWidth = objFlickrViewModel.m_AggregateTileViewModel.UserWrapWidth;
                                objBrowseViewModel.UserControlWidth = objFlickrViewModel.m_AggregateTileViewModel.UserControlWidth;
                            }
                        }

                        // Raised after every value is written, so a bound view reads one finished
                        // set of sizes.
                        this.OnPropertyChanged("RightRectangleWidth");
                        this.OnPropertyChanged("UserControlWidth");
                        this.OnPropertyChanged("UserWrapWidth");
                        this.OnPropertyChanged("ContainerHeight");
                        this.OnPropertyChanged("TopLeftRectangleHeight");
                        this.OnPropertyChanged("BottomLeftRectangleHeight");
                    }
                }
            }
            catch (Exception ex)
            {
                //methods which can throws  NullReferenceException
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        /// <summary>
        /// Make the Progressbar visible
        /// </summary>
        /// <param name="isvisible">Bool value as the parameter</param>
        public void MakeProgressBarVisibile(bool isvisible)
        {
            try
            {
                if (isvisible)
                {
                    // Hidden keeps the progress bar's layout space, so showing it again does not
                    // shift the surrounding controls.
                    m_AggregateTileViewModel.visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    m_AggregateTileViewModel.visibility = System.Windows.Visibility.Hidden;
                }
                // The property name must match the lowercase visibility member exactly or the
                // binding is not refreshed.
                this.OnPropertyChanged("visibility");
            }
            catch (Exception ex)
            {
                //methods which can throws  NullReferenceException
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        #endregion
    }
    #endregion

    #region Class LoginViewModel
    /// <summary>
    /// Flickr LoginViewModel Class
    /// </summary>
    class LoginViewModel :AggregateTileBaseViewModel
    {
        #region Private variables

        /// <summary>
        /// Used to set DelayInMilliSeconds to 1 Second
        /// </summary>
        public const int SleepTime = 1000;
        /// <summary>
        /// Set by the constructor; PanelList is read through it, so an instance made by the
        /// parameterless constructor throws NullReferenceException there, which is logged.
        /// </summary>
        private AggregateTileBaseViewModel m_AggregateTileViewModel = null;

        #region Boollen value for try again
        /// <summary>
        /// Static, so all LoginViewModel instances share the flag that InitialiseRightSideView
        /// waits on.
        /// </summary>
        public static bool IsControlUnloaded = true;

        #endregion

        #endregion

        #region Constructor
        public LoginViewModel()
        {

        }
        /// <summary>
        /// LoginViewModel is constructor for LoginViewModel Class
        /// </summary>
        /// <param name="AggregateTileViewModel">IAggregateTileViewModel as the parameter</param>
        public LoginViewModel(AggregateTileBaseViewModel AggregateTileViewModel)
        {
            try
            {
                m_AggregateTileViewModel = AggregateTileViewModel;

                // A freshly built login view model starts hidden.
                this.IsVisible = false;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        #endregion
        /// <summary>
        /// Performs no checks and returns true unless an exception is logged, in which case it
        /// returns false.
        /// </summary>
        public override bool PreProcess()
        {
            bool returnType = false;
            try
            {
                returnType = true;


            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
                returnType = false;
            }

            return returnType;
        }
        public void InitialiseRightSideView()
        {
            try
            {
                // The process flag is set first, so a later SetRectangleWidth call passes its
                // sizes to the login view.
                FlickrVariables.ProcessFlag = "Login";

                //null previous controls from right side panel
                IsControlUnloaded = true;

                // Clearing the slot first removes the previous right-side view before the new
                // login view is placed.
                m_AggregateTileViewModel.PanelList[Convert.ToInt32(PanelPosition.Right)] = null;

                // Spins until IsControlUnloaded is true. It was set true just above, so the loop
                // ends at once unless another thread resets the flag in between.
                do
                {
                } while (!IsControlUnloaded);

                // The new LoginViewModel gets this login view model, not the tile, as its
                // aggregate. Its own PanelList writes therefore go to this object's PanelList.
                m_AggregateTileViewModel.PanelList[Convert.ToInt32(PanelPosition.Right)] = new LoginViewModel(this);
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        /// <summary>
        /// View -->Home
        /// Used for InitialiseRightSide View when tring to login after deleting credentials
        /// </summary>
        public void InitialiseRightSideViewForLogOut()
        {
            try
            {
                // Sets the shared logout flag before the view is shown, so whatever reads
                // FlickrVariables.Logout treats this as a sign-out.
                FlickrVariables.Logout = true;

                FlickrVariables.ProcessFlag = "Login";

                m_AggregateTileViewModel.PanelList[Convert.ToInt32(PanelPosition.Right)] = null;
                // The same instance is put back. Writing null first means the slot takes a
                // different value before this object returns to it.
                m_AggregateTileViewModel.PanelList[Convert.ToInt32(PanelPosition.Right)] = this;
            }

            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }
        /// <summary>
        /// Like PreProcess, returns true unless an exception is logged, in which case it returns
        /// false.
        /// </summary>
        public override bool PostProcess()
        {
            bool returnType = false;
            try
            {
                returnType = true;


            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
                returnType = false;
            }

            return returnType;
        }
    }
    #endregion
}
