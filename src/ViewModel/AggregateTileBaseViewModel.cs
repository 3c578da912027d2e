/*
 * Derives panel sizes from the primary monitor's pixel size and exposes them, with localized
 * labels and sign-in state, as properties that raise PropertyChanged on every set. All instances
 * share one static PanelList, and element 1 of it is read as an
 * ObservableCollection<CustomCollection> registry that maps string keys to view models. That list
 * must hold at least two elements, with the registry at index 1, before commands or the sign-in
 * methods run; otherwise their exceptions are caught and logged and nothing else happens.
 * DelegateCommand passes its parameter to InvokeViewModelMethod, which starts a BackgroundWorker.
 * DoWork parses a "Method,Key" string, finds the view model under Key and calls Method on it by
 * reflection, with visibility Visible during the run and Hidden after it. SetIsEnabled,
 * SetIsDisabled and SetProgressBarVisibility find the "FlickrViewModel" entry in the same registry
 * and push sign-in or progress state into it.
 */
#region Using Directive

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Evritra.SimpleTapAddOns.FlickrNS.Command;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.TVT.Core.Logging;
using System.Windows.Input;

#endregion

namespace Evritra.SimpleTapAddOns.FlickrNS.ViewModel
{
    /// <summary>
    /// Base class for all other view models.
    /// </summary>
    public class AggregateTileBaseViewModel : INotifyPropertyChanged
    {
        #region Members 
        /// <summary>
        /// Static, so one list is shared by every instance of this class and its subclasses.
        /// Whatever one view model writes into a slot is seen by all the others.
        /// </summary>
        private static ObservableCollection<object> m_PanelList = new ObservableCollection<object>();
        /// <summary>
        /// Panel position.
        /// </summary>
        public enum PanelPosition
        {
            /// <summary>
            /// The numeric values are used as PanelList indexes. BrowseViewModel, for example,
            /// converts Right to 0 and writes itself into slot 0.
            /// </summary>
            Right = 0,
            Left = 1,
            Top = 2,
            Bottom = 3,
            BottomLeft = 4,
            BottomRight = 5,
            TopLeft = 6,
            TopRight = 7
        };
        /// <summary>
        /// CntActualScreenHeight
        /// </summary>
        private const int CntActualScreenHeight = 45;
        /// <summary>
        /// CntInitialUserControlWidth
        /// </summary>
        private const int CntInitialUserControlWidth = 40;
        /// <summary>
        /// CntInitialUserWrapWidth
        /// </summary>
        private const int CntInitialUserWrapWidth = 80;
        /// <summary>
        /// CNTContainerHeight
        /// </summary>
        private const int CntContainerHeight = 25;
        /// <summary>
        /// CNTScrollViewerHeight
        /// </summary>
        private const int CntScrollViewerHeight = 40;
        /// <summary>
        /// CNTUserControlHeight
        /// </summary>
        private const double CntUserControlHeight = 0.95;
        /// <summary>
        /// CNTTopLeftRectangleHeight
        /// </summary>
        private const double CntTopLeftRectangleHeight = 0.70;
        /// <summary>
        /// CNTBottomLeftRectangleHeight
        /// </summary>
        private const double CntBottomLeftRectangleHeight = 0.25;
        /// <summary>
        /// CNTTreeviewheight
        /// </summary>
        private const int CntTreeViewHeight = 57;

        /// <summary>
        /// CNTTreeviewheight1
        /// </summary>
        private const int CntTreeViewHeight1 = 50;

        /// <summary>
        /// CNTEnlargeControlHeight
        /// </summary>
        private const double CntEnlargeControlHeight = 0.9;
        /// <summary>
        /// CNTContactsControlHeight
        /// </summary>
        private const double CntContactsControlHeight = 0.65;
        /// <summary>
        /// CNTTopContactsControlHeight
        /// </summary>
        private const double CntTopContactsControlHeight = 0.20;
        /// <summary>
        /// CNTUserControlListHeight
        /// </summary>
        private const double CntUserControlListHeight = 0.8;

        /// <summary>
        /// Event handler for PropertyChanged. 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Expander enabled state.
        /// </summary>
        private bool m_ExpanderEnabled;

        /// <summary>
        /// Gets or sets ExpanderEnabled
        /// </summary>
        public bool ExpanderEnabled
        {
            get { return m_ExpanderEnabled; }
            // The setter raises PropertyChanged on every assignment, even when the new value
            // equals the old one. Every property in this class follows the same pattern, so
            // repeated sets cause repeated notifications.
            set
            {
                m_ExpanderEnabled = value;
                OnPropertyChanged("ExpanderEnabled");
            }
        }

        /// <summary>
        /// Expander expanded state.
        /// </summary>
        private bool m_IsExpanded;

        /// <summary>
        /// Gets or sets IsExpanded
        /// </summary>
        public bool IsExpanded
        {
            get { return m_IsExpanded; }
            set
            {
                m_IsExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// Right rectangle width.
        /// </summary>
        private int m_RightRectangleWidth;

        /// <summary>
        /// Gets or sets RightRectangleWidth
        /// </summary>
        public int RightRectangleWidth
        {
            get { return m_RightRectangleWidth; }
            set
            {
                m_RightRectangleWidth = value;
                OnPropertyChanged("RightRectangleWidth");
            }
        }

        /// <summary>
        /// Container height.
        /// </summary>
        private int m_ContainerHeight;

        /// <summary>
        /// Gets or sets ContainerHeight
        /// </summary>
        public int ContainerHeight
        {
            get { return m_ContainerHeight; }
            set
            {
                m_ContainerHeight = value;
                OnPropertyChanged("ContainerHeight");
            }
        }

        /// <summary>
        /// Top left rectangle height.
        /// </summary>
        private int m_TopLeftRectangleHeight;

        /// <summary>
        /// Gets or sets TopLeftRectangleHeight
        /// </summary>
        public int TopLeftRectangleHeight
        {
            get { return m_TopLeftRectangleHeight; }
            set
            {
                m_TopLeftRectangleHeight = value;
                OnPropertyChanged("TopLeftRectangleHeight");
            }
        }

        /// <summary>
        /// Bottom left rectangle height.
        /// </summary>
        private int m_BottomLeftRectangleHeight;

        /// <summary>
        /// Gets or sets BottomLeftRectangleHeight
        /// </summary>
        public int BottomLeftRectangleHeight
        {
            get { return m_BottomLeftRectangleHeight; }
            set
            {
                m_BottomLeftRectangleHeight = value;
                OnPropertyChanged("BottomLeftRectangleHeight");
            }
        }

        /// <summary>
        /// Scroll viewer height.
        /// </summary>
        private int m_ScrollViewerHeight;

        /// <summary>
        /// Gets or sets ScrollViewerHeight.
        /// </summary>
        public int ScrollViewerHeight
        {
            get { return m_ScrollViewerHeight; }
            set
            {
                m_ScrollViewerHeight = value;
                OnPropertyChanged("ScrollViewerHeight");
            }
        }

        /// <summary>
        /// User control height.
        /// </summary>
        private int m_UserControlHeight;

        /// <summary>
        /// Gets or sets UserControlHeight.
        /// </summary>
        public int UserControlHeight
        {
            get { return m_UserControlHeight; }
            set
            {
                m_UserControlHeight = value;
                OnPropertyChanged("UserControlHeight");
            }
        }

        /// <summary>
        /// Enlarge control height.
        /// </summary>
        private int m_EnlargeControlHeight;

        /// <summary>
        /// Gets or sets EnlargeControlHeight
        /// </summary>
        public int EnlargeControlHeight
        {
            get { return m_EnlargeControlHeight; }
            set
            {
                m_EnlargeControlHeight = value;
                OnPropertyChanged("EnlargeControlHeight");
            }
        }

        /// <summary>
        /// Contacts control height.
        /// </summary>
        private int m_ContactsControlHeight;

        /// <summary>
        /// Gets or sets ContactsControlHeight
        /// </summary>
        public int ContactsControlHeight
        {
            get { return m_ContactsControlHeight; }
            set
            {
                m_ContactsControlHeight = value;
                OnPropertyChanged("ContactsControlHeight");
            }
        }

        /// <summary>
        /// Top contacts control height.
        /// </summary>
        private int m_TopContactsControlHeight;

        /// <summary>
        /// Gets or sets TopContactsControlHeight.
        /// </summary>
        public int TopContactsControlHeight
        {
            get { return m_TopContactsControlHeight; }
            set
            {
                m_TopContactsControlHeight = value;
                OnPropertyChanged("TopContactsControlHeight");
            }
        }

        /// <summary>
        /// Tree view height.
        /// </summary>
        private int m_TreeViewHeight;

        /// <summary>
        /// Gets or sets TreeViewHeight
        /// </summary>
        public int TreeViewHeight
        {
            get { return m_TreeViewHeight; }
            set
            {
                m_TreeViewHeight = value;
                OnPropertyChanged("TreeViewHeight");
            }
        }

        /// <summary>
        /// Second tree view height.
        /// </summary>
        private int m_TreeViewHeight1;

        /// <summary>
        /// Gets or sets TreeViewHeight1
        /// </summary>
        public int TreeViewHeight1
        {
            get { return m_TreeViewHeight1; }
            set
            {
                m_TreeViewHeight1 = value;
                OnPropertyChanged("TreeViewHeight1");
            }
        }

        /// <summary>
        /// User control list height.
        /// </summary>
        private int m_UserControlListHeight;

        /// <summary>
        /// Gets or sets UserControlListHeight
        /// </summary>
        public int UserControlListHeight
        {
            get { return m_UserControlListHeight; }
            set
            {
                m_UserControlListHeight = value;
                OnPropertyChanged("UserControlListHeight");
            }
        }

        /// <summary>
        /// User control width.
        /// </summary>
        private int m_UserControlWidth;

        /// <summary>
        /// Gets or sets UserControlWidth.
        /// </summary>
        public int UserControlWidth
        {
            get { return m_UserControlWidth; }
            set
            {
                m_UserControlWidth = value;
                OnPropertyChanged("UserControlWidth");
            }
        }

        /// <summary>
        /// User wrap width.
        /// </summary>
        private int m_UserWrapWidth;

        /// <summary>
        /// Gets or sets UserWrapWidth.
        /// </summary>
        public int UserWrapWidth
        {
            get { return m_UserWrapWidth; }
            set
            {
                m_UserWrapWidth = value;
                OnPropertyChanged("UserWrapWidth");
            }
        }

        /// <summary>
        /// Visible state.
        /// </summary>
        private bool m_IsVisible;

        /// <summary>
        /// Gets or sets IsVisible.
        /// </summary>
        public bool IsVisible
        {
            get { return m_IsVisible; }
            set
            {
                m_IsVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Enabled state.
        /// </summary>
        private bool m_IsEnabled;

        /// <summary>
        /// Gets or sets that IsEnabled
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set
            {
                m_IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Opacity value.
        /// </summary>
        private string m_Opacity = FlickrVariables.DullOpacity;

        /// <summary>
        /// Gets or sets Opacity.
        /// </summary>
        public string Opacity
        {
            get { return m_Opacity; }
            set
            {
                // Opacity is a string. It starts as FlickrVariables.DullOpacity, SetIsEnabled sets
                // it to "1", and SetIsDisabled restores DullOpacity.
                m_Opacity = value;
                OnPropertyChanged("Opacity");
            }
        }

        /// <summary>
        /// Login message text.
        /// </summary>
        private string m_LoginMessage;

        /// <summary>
        /// Gets or sets LoginMessage.
        /// </summary>
        public string LoginMessage
        {
            get { return m_LoginMessage; }
            set
            {
                m_LoginMessage = value;
                OnPropertyChanged("LoginMessage");
            }
        }

        /// <summary>
        /// Login user name text.
        /// </summary>
        private string m_LoginUserName;

        /// <summary>
        /// Gets or sets LoginUserName.
        /// </summary>
        public string LoginUserName
        {
            get { return m_LoginUserName; }
            set
            {
                m_LoginUserName = value;
                OnPropertyChanged("LoginUserName");
            }
        }

        /// <summary>
        /// Login button text.
        /// </summary>
        private string m_LoginButton;

        /// <summary>
        /// Gets or sets LoginButton.
        /// </summary>
        public string LoginButton
        {
            get { return m_LoginButton; }
            set
            {
                m_LoginButton = value;
                OnPropertyChanged("LoginButton");
            }
        }

        /// <summary>
        /// member variable to bind to Photos UI.
        /// </summary>
        private string m_PictureLibrary;

        /// <summary>
        /// Label text set once in the constructor from the "Library" culture key.
        /// </summary>
        public string PictureLibrary
        {
            get { return m_PictureLibrary; }
            set
            {
                m_PictureLibrary = value;
                OnPropertyChanged("PictureLibrary");
            }
        }

        /// <summary>
        /// member variable to bind to Activity UI.
        /// </summary>
        private string m_Home;

        /// <summary>
        /// Label text set in the constructor from the "Home" culture key. It is separate from
        /// HomeCommandParameters, which decides what the Home action invokes.
        /// </summary>
        public string Home
        {
            get { return m_Home; }
            set
            {
                m_Home = value;
                OnPropertyChanged("Home");
            }
        }

        /// <summary>
        /// m_You through m_Browser hold label text that the constructor loads from culture keys of
        /// the same names, such as "You", "Contacts", "Explore", "UploadHome" and "Browser".
        /// </summary>
        private string m_You;

        public string You
        {
            get { return m_You; }
            set
            {
                m_You = value;
                OnPropertyChanged("You");
            }
        }

        private string m_Contacts;

        public string Contacts
        {
            get { return m_Contacts; }
            set
            {
                m_Contacts = value;
                OnPropertyChanged("Contacts");
            }
        }

        private string m_Explore;

        public string Explore
        {
            get { return m_Explore; }
            set
            {
                m_Explore = value;
                OnPropertyChanged("Explore");
            }
        }

        private string m_UploadHome;

        public string UploadHome
        {
            get { return m_UploadHome; }
            set
            {
                m_UploadHome = value;
                OnPropertyChanged("UploadHome");
            }
        }

        private string m_Browser;

        public string Browser
        {
            get { return m_Browser; }
            set
            {
                m_Browser = value;
                OnPropertyChanged("Browser");
            }
        }

        /// <summary>
        /// Login command parameters.
        /// </summary>
        private string m_LoginCommandParameters = "InitialiseRightSideView,LoginViewModel";

        /// <summary>
        /// Gets or sets LoginCommandParameters
        /// </summary>
        public string LoginCommandParameters
        {
            // The value has the form "Method,Key" that DoWork parses: the part before the comma is
            // a public method name and the part after is a registry key. The default opens
            // InitialiseRightSideView on the LoginViewModel entry.
            get { return m_LoginCommandParameters; }
            set
            {
                m_LoginCommandParameters = value;
                OnPropertyChanged("LoginCommandParameters");
            }
        }

        /// <summary>
        /// Home command parameters.
        /// </summary>
        private string m_HomeCommandParameters = "InitialiseRightSideView,LoginViewModel";

        /// <summary>
        /// Same "Method,Key" form as LoginCommandParameters, with the same default, so Home also
        /// opens the login view while signed out. SetIsEnabled switches it to
        /// "InitialiseRightSideView,PhotoViewModel" and SetIsDisabled switches it back.
        /// </summary>
        public string HomeCommandParameters
        {
            get { return m_HomeCommandParameters; }
            set
            {
                m_HomeCommandParameters = value;
                OnPropertyChanged("HomeCommandParameters");
            }
        }
        

        
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AggregateTileBaseViewModel()
        {
            int nscreenWidth, nScreenHeight, nrightRectangleWidth, constantUserControlWidth, constantUserWrapWidth;
            
            // SystemInformation.PrimaryMonitorSize is the primary display's size in pixels. Only
            // that monitor is considered, and the values are read once, when the instance is
            // built.
            nscreenWidth = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
            // The constant 45 is subtracted before any other height is derived, so every height
            // below starts from the monitor height minus 45.
            nScreenHeight = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height - CntActualScreenHeight;

            // The right panel gets the screen width less MonitorSize (400). Example: a screen 1024
            // wide gives 624, then UserControlWidth 584 and UserWrapWidth 544.
            nrightRectangleWidth = nscreenWidth - FlickrVariables.MonitorSize;
            // No lower bound is applied. A screen narrower than FlickrVariables.MonitorSize, or
            // only slightly wider, yields zero or negative widths that are stored as they are.
            constantUserControlWidth = nrightRectangleWidth - CntInitialUserControlWidth;
            constantUserWrapWidth = nrightRectangleWidth - CntInitialUserWrapWidth;
            RightRectangleWidth = nrightRectangleWidth;
            UserControlWidth = constantUserControlWidth;
            UserWrapWidth = constantUserWrapWidth;

            // Worked example for a 768-pixel-high monitor: 768 - 45 = 723, so ContainerHeight is
            // 698 and ScrollViewerHeight is 698 - 40 = 658. The order matters because each later
            // height reads a property set earlier.
            ContainerHeight = (nScreenHeight - CntContainerHeight);
            ScrollViewerHeight = ContainerHeight - CntScrollViewerHeight;
            // Convert.ToInt32 on a double rounds to the nearest integer and sends halves to the
            // even neighbor. For a ContainerHeight of 698 this gives 663 (663.1), TopLeft gives
            // 489 (488.6) and BottomLeft gives 174 (174.5 rounds to even).
            UserControlHeight = Convert.ToInt32(ContainerHeight * CntUserControlHeight);
            TopLeftRectangleHeight = Convert.ToInt32(ContainerHeight * CntTopLeftRectangleHeight);
            BottomLeftRectangleHeight = Convert.ToInt32(ContainerHeight * CntBottomLeftRectangleHeight);
            // Both tree view heights depend on the rounded TopLeftRectangleHeight, so it must be
            // set first. With 489 they become 432 and 439.
            TreeViewHeight = TopLeftRectangleHeight - CntTreeViewHeight;
            TreeViewHeight1 = TopLeftRectangleHeight - CntTreeViewHeight1;
            // These four use the rounded UserControlHeight, not ContainerHeight. With 663 they
            // give 597 (596.7), 431 (430.95), 133 (132.6) and 530 (530.4).
            EnlargeControlHeight = Convert.ToInt32(UserControlHeight * CntEnlargeControlHeight);
            ContactsControlHeight = Convert.ToInt32(UserControlHeight * CntContactsControlHeight);
            TopContactsControlHeight = Convert.ToInt32(UserControlHeight * CntTopContactsControlHeight);
            UserControlListHeight = Convert.ToInt32(UserControlHeight * CntUserControlListHeight);

            // objAPI is declared further down with an initializer, but field initializers run
            // before the constructor body, so it already exists here.
            LoginMessage = objAPI.RetrieveCultureInfo("NotSignedin");
            LoginButton = objAPI.RetrieveCultureInfo("SignIn");
            PictureLibrary = objAPI.RetrieveCultureInfo("Library");
            Home = objAPI.RetrieveCultureInfo("Home");
            You = objAPI.RetrieveCultureInfo("You");
            Contacts = objAPI.RetrieveCultureInfo("Contacts");
            Explore = objAPI.RetrieveCultureInfo("Explore");
            UploadHome = objAPI.RetrieveCultureInfo("UploadHome");
            Browser = objAPI.RetrieveCultureInfo("Browser");
        }

        #region Properties

        /// <summary>
        /// Gets or sets PanelList
        /// </summary>
        public ObservableCollection<object> PanelList
        {
            // Returns the shared static list, so every instance sees the same contents.
            get { return m_PanelList; }
            set
            {
                // Replacing the list changes it for every instance, but only subscribers of this
                // instance receive the PropertyChanged notification.
                m_PanelList = value;
                OnPropertyChanged("PanelList");
            }
        }

        /// <summary>
        /// Method to notify a property change
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        protected void OnPropertyChanged(String propertyName)
        {
            try
            {
                // The handler is copied to a local first, so an unsubscribe between the null check
                // and the call cannot leave a null delegate to invoke.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            catch (Exception ex)
            {
                // A subscriber that throws is logged here and the setter still returns normally.
                // Handlers after it in the multicast invocation list are not called for that
                // change.
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Property Visiblility.
        /// </summary>
        private Visibility m_Visibility = Visibility.Hidden;

        /// <summary>
        /// Gets or sets visibility
        /// </summary>
        public Visibility visibility
        {
            // DoWork sets this to Visible when a background run starts, and the completion handler
            // sets it back to Hidden. SetProgressBarVisibility sets it on the registered
            // FlickrViewModel.
            get { return m_Visibility; }
            set
            {
                m_Visibility = value;
                OnPropertyChanged("visibility");
            }
        }

        /// <summary>
        /// Expander's direction
        /// </summary>
        private ExpandDirection m_ExpanderDirection;

        /// <summary>
        /// Gets or sets ExpanderDirection
        /// </summary>
        public ExpandDirection ExpanderDirection
        {
            get { return m_ExpanderDirection; }
            set
            {
                m_ExpanderDirection = value;
                OnPropertyChanged("ExpanderDirection");
            }
        }


        /// <summary>
        /// Delegate command property.
        /// </summary>
        private RelayCommand m_DelegateCommand;

        /// <summary>
        /// Gets DelegateCommand.
        /// </summary>
        public RelayCommand DelegateCommand
        {
            get
            {
                if (m_DelegateCommand == null)
                {
                    // The command is created lazily, once per instance. Its delegate calls the
                    // virtual InvokeViewModelMethod, so an override in a subclass receives command
                    // parameters instead of the base method.
                    m_DelegateCommand = new RelayCommand(param => InvokeViewModelMethod(param));
                }
                return m_DelegateCommand;
            }
        }
        #endregion
        
        /// <summary>
        /// Parameter passed.
        /// </summary>
        private object argumentpassed;
        /// <summary>
        /// Bacground Worker Property for asynchronous processing.
        /// </summary>
        private BackgroundWorker worker;

        /// <summary>
        /// Method is called when the background worker starts working.
        /// </summary>
        /// <param name="sender">Background worker</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // This assignment runs on the worker thread, so PropertyChanged for visibility is
                // raised from that thread.
                visibility = Visibility.Visible;
                object[] result = new object[1];
                if (result != null)
                {
                    // Example: "InitialiseRightSideView,LoginViewModel" splits into two parts, so
                    // the first branch looks up key "LoginViewModel" and calls its parameterless
                    // public InitialiseRightSideView. Parts after the second are ignored. A null
                    // argument makes ToString throw, and the catch logs it.
                    result = argumentpassed.ToString().Split(new[] { ',' });
                    if (result.Length >=2)
                    {
                        // ElementAt(1) throws if PanelList has fewer than two elements, and the
                        // cast below throws if element 1 is not an
                        // ObservableCollection<CustomCollection>. Both are caught and logged at
                        // the end of the method, so nothing is invoked.
                        if (PanelList.ElementAt(1) != null)
                        {
                            ObservableCollection<CustomCollection> collection = (ObservableCollection<CustomCollection>)PanelList.ElementAt(1);
                            AggregateTileBaseViewModel aggregateTileBaseViewModel = null;
                            if (collection != null)
                            {
                                // Keys are compared with ordinal, case-sensitive string equality.
                                // The break means that with duplicate keys only the first entry in
                                // collection order is used.
                                foreach (CustomCollection entry in collection)
                                {
                                    if (entry.Key == result[1].ToString())
                                    {
                                        aggregateTileBaseViewModel = entry.Value;
                                        break;
                                    }
                                }
                                if (aggregateTileBaseViewModel != null)
                                {
                                    Type type = aggregateTileBaseViewModel.GetType();
                                    // GetMethod(name) finds only public methods. With no match it
                                    // returns null and the Invoke call throws; an overloaded name
                                    // throws AmbiguousMatchException. Passing null arguments suits
                                    // only parameterless methods, and the target runs on the
                                    // worker thread.
                                    type.GetMethod(result[0].ToString()).Invoke(aggregateTileBaseViewModel, null);
                                }
                            }
                        }
                    }
                    else
                    {
                        // This branch handles arguments whose string form has no comma. The
                        // original argument object is passed whole as the single argument to the
                        // target method, so that method must take one parameter it can be
                        // converted to.
                        object[] parameters = new object[1];
                        parameters[0] = argumentpassed;
                    if (PanelList.ElementAt(1) != null)
                    {
                        ObservableCollection<CustomCollection> collection = (ObservableCollection<CustomCollection>)PanelList.ElementAt(1);
                    
                        if (argumentpassed.ToString() != null)
                        {
                            // The argument must be an UploadCommandParameters. Its ClassName
                            // carries the "Method,Key" pair that the string itself did not, and
                            // any other type fails the cast and is logged.
                            string className = ((UploadCommandParameters)(argumentpassed)).ClassName;
                            result = className.ToString().Split(new[] { ',' });
                        }
                    
                        AggregateTileBaseViewModel aggregateTileBaseViewModel = null;
                        if (collection != null)
                        {
                            foreach (CustomCollection entry in collection)
                            {
                                // If ClassName has no comma, result still has one element, so
                                // result[1] throws IndexOutOfRangeException, which is caught and
                                // logged.
                                if (entry.Key == result[1].ToString())
                                {
                                    aggregateTileBaseViewModel = entry.Value;
                                    break;
                                }
                            }
                            if (aggregateTileBaseViewModel != null)
                            {
                                Type type = aggregateTileBaseViewModel.GetType();
                                // An exception thrown inside the target method reaches the catch
                                // wrapped in a TargetInvocationException, so the logged message is
                                // the wrapper's, not the inner one.
                                type.GetMethod(result[0].ToString()).Invoke(aggregateTileBaseViewModel, parameters);
                            }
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
        /// All Viewmodels shud override this method to process the logic
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        public virtual void InvokeViewModelMethod(Object parameter)
        {
            try
            {
                // The argument is kept in a field because DoWork receives no argument from
                // RunWorkerAsync and reads this field instead.
                argumentpassed = parameter;

                // A new run starts only when no worker exists, and the completion handler clears
                // the field. A call made while a run is in progress updates argumentpassed but
                // starts no second run.
                if (worker == null)
                {
                    worker = new BackgroundWorker();
                    worker.DoWork += DoWork;
                    worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                    // Both handlers are attached before RunWorkerAsync, so the completion handler
                    // is always in place when the work ends.
                    worker.RunWorkerAsync();
                }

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
        public virtual Boolean PreProcess()
        {
            // The base version does no work and reports success, returning true. Overrides follow
            // the same pattern, where false comes from the catch path.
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
        /// This virtual method is used today for any post processing thats required after actually processing. example setting progress bar hiddedn.
        /// </summary>
        /// <returns>status</returns>
        public virtual Boolean PostProcess()
        {
            // Counterpart of PreProcess with the same behavior in the base: it returns true.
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
        /// A callback after the background work is finished.
        /// </summary>
        /// <param name="sender">Background worker</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void worker_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Clearing worker lets the next InvokeViewModelMethod call create and start a new
                // run. The event arguments, including any error, are not inspected.
                visibility = Visibility.Hidden;
                worker = null;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Field to invoke API Action classes.
        /// </summary>
        private FlickrAPI objAPI = new FlickrAPI();

        /// <summary>
        /// Gets the view model registered under the given name.
        /// </summary>
        /// <param name="viewModelName">Name of the view model</param>
        /// <returns>viewModelObj</returns>
        public AggregateTileBaseViewModel GetViewModelObjects(string viewModelName)
        {
            AggregateTileBaseViewModel viewModelObj = null;
            try
            {
                // The cast and ElementAt(1) throw when the registry is missing; the catch logs
                // that and the method returns null. A key that is not found also yields null.
                ObservableCollection<CustomCollection> collection = (ObservableCollection<CustomCollection>)PanelList.ElementAt(1);
                foreach (CustomCollection entry in collection)
                {
                    if (entry.Key == viewModelName)
                    {
                        viewModelObj = entry.Value;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }


            return viewModelObj;
        }

        /// <summary>
        /// To Set IsEnabled button to true
        /// </summary>
        public void SetIsEnabled()
        {
            try
            {
                // The lookup is only used for MakeHomeEnabled after the loop. The loop below
                // updates every entry keyed "FlickrViewModel", since it has no break.
                FlickrViewModel flickrViewModel = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;

                if (PanelList[1] != null)
                {
                    // PanelList[1] throws ArgumentOutOfRangeException when the list has fewer than
                    // two elements. An entry keyed "FlickrViewModel" whose value is not a
                    // FlickrViewModel fails the cast. Either way the catch logs it, and
                    // MakeHomeEnabled is not called.
                    foreach (CustomCollection entry in (ObservableCollection<CustomCollection>)PanelList[1])
                    {
                        if (entry.Key == "FlickrViewModel")
                        {
                            FlickrViewModel ViewModel = (FlickrViewModel)entry.Value;
                            // Each setting is applied to both the FlickrViewModel and its
                            // m_AggregateTileViewModel, so both sets of bindings show the
                            // signed-in state.
                            ViewModel.IsEnabled = true;
                            ViewModel.m_AggregateTileViewModel.IsEnabled = true;
                            // These two username assignments are replaced by the "Signedinas"
                            // label a few statements later. The final LoginMessage is that label,
                            // and the name appears only in LoginUserName.
                            ViewModel.LoginMessage = FlickrVariables.Username;
                            ViewModel.m_AggregateTileViewModel.LoginMessage = FlickrVariables.Username;
                            ViewModel.Opacity = "1";
                            ViewModel.m_AggregateTileViewModel.Opacity = "1";
                            ViewModel.m_AggregateTileViewModel.LoginMessage = objAPI.RetrieveCultureInfo("Signedinas");
                            ViewModel.LoginMessage = objAPI.RetrieveCultureInfo("Signedinas");
                            // LoginUserName is the name prefixed with " : ", so a username "x"
                            // gives " : x".
                            ViewModel.LoginUserName = " : " + FlickrVariables.Username;
                            ViewModel.m_AggregateTileViewModel.LoginUserName = " : " + FlickrVariables.Username;
                            ViewModel.LoginButton = objAPI.RetrieveCultureInfo("SignOut");
                            ViewModel.m_AggregateTileViewModel.LoginButton = objAPI.RetrieveCultureInfo("SignOut");
                            // From now on, the login action goes through DoWork to
                            // InitialiseRightSideViewForLogOut on the LoginViewModel entry, and
                            // Home goes to InitialiseRightSideView on PhotoViewModel.
                            ViewModel.m_AggregateTileViewModel.LoginCommandParameters = "InitialiseRightSideViewForLogOut,LoginViewModel";
                            ViewModel.LoginCommandParameters = "InitialiseRightSideViewForLogOut,LoginViewModel";
                            ViewModel.HomeCommandParameters = "InitialiseRightSideView,PhotoViewModel";
                            ViewModel.m_AggregateTileViewModel.HomeCommandParameters = "InitialiseRightSideView,PhotoViewModel";
                        }
                    }
                }

                if (flickrViewModel != null)
                {
                    // MakeHomeEnabled runs only after the loop finishes without an exception, and
                    // only if the lookup found an entry.
                    flickrViewModel.MakeHomeEnabled();
                }
            }

            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// To set IsEnabled to false
        /// </summary>
        public void SetIsDisabled()
        {
            try
            {
                // The same two-step pattern as SetIsEnabled: first the registry lookup, then a
                // loop over every "FlickrViewModel" entry. An invalid cast or missing registry
                // skips MakeHomeDisabled.
                FlickrViewModel flickrViewModel = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;

                if (PanelList[1] != null)
                {
                    foreach (CustomCollection entry in (ObservableCollection<CustomCollection>)PanelList[1])
                    {
                        if (entry.Key == "FlickrViewModel")
                        {
                            // Unlike SetIsEnabled, only the FlickrViewModel's own properties are
                            // reset here. Its m_AggregateTileViewModel keeps whatever values it
                            // already had.
                            FlickrViewModel ViewModel = (FlickrViewModel)entry.Value;
                            ViewModel.IsEnabled = false;
                            // The username assignment is replaced by the "NotSignedin" label two
                            // statements later, so the final LoginMessage is that label.
                            ViewModel.LoginMessage = FlickrVariables.Username;
                            ViewModel.Opacity = FlickrVariables.DullOpacity;
                            ViewModel.LoginMessage = objAPI.RetrieveCultureInfo("NotSignedin");
                            ViewModel.LoginUserName = "";
                            ViewModel.LoginButton = objAPI.RetrieveCultureInfo("SignIn");
                            // Restores the same "Method,Key" strings as the field initializers, so
                            // both Login and Home open the login view again.
                            ViewModel.LoginCommandParameters = "InitialiseRightSideView,LoginViewModel";
                            ViewModel.HomeCommandParameters = "InitialiseRightSideView,LoginViewModel";
                        }
                    }
                }


                if (flickrViewModel != null)
                {
                    flickrViewModel.MakeHomeDisabled();
                }
            }

            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// To Set ProgressBar visibility
        /// </summary>
        /// <param name="isvisible">Whether the progress bar is shown</param>
        public void SetProgressBarVisibility(Boolean isvisible)
        {
            try
            {
                // Count > 0 does not ensure an element at index 1. With exactly one element,
                // ElementAt(1) throws, and the catch logs it.
                if ((PanelList != null) && (PanelList.Count > 0))
                {
                    if (PanelList.ElementAt(1) != null)
                    {
                        FlickrViewModel flickrViewModel = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;
                        {
                            // The registry is only scanned when the lookup found an entry, so its
                            // own failure leaves every visibility untouched.
                            if (flickrViewModel != null)
                            {
                                foreach (CustomCollection entry in (ObservableCollection<CustomCollection>)PanelList[1])
                                {
                                    if (entry.Key == "FlickrViewModel")
                                    {
                                        // A false flag maps to Hidden, not Collapsed, so in WPF
                                        // the hidden element keeps its layout space.
                                        if (isvisible)
                                        {
                                            ((FlickrViewModel)entry.Value).visibility = Visibility.Visible;

                                        }
                                        else
                                        {
                                            ((FlickrViewModel)entry.Value).visibility = Visibility.Hidden;

                                        }
                                    }
                                }
                                // After every matching entry's visibility is set, the flag is also
                                // passed to MakeProgressBarVisibile on the looked-up instance,
                                // which is the first matching entry.
                                flickrViewModel.MakeProgressBarVisibile(isvisible);
                            }
                            flickrViewModel = null;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }

        }
    }
}
