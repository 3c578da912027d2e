/*
 * Runs a timed photo slideshow in the right-hand panel. It can show online photos (Photo items,
 * shown by Medium500Source) or local files (FileDetail items, shown by FilePath), and the shared
 * FlickrVariables.ProcessFlag decides which. InitialiseRightSideView takes the list from the
 * source view model, switches the flag to its slideshow form, puts the slideshow view model in the
 * right panel and starts a DispatcherTimer. Each tick starts a BackgroundWorker if none is
 * running; its DoWork publishes the photo at setindex through SourcePath and Selected_index, moves
 * setindex on and pauses the timer at the last photo. PreviousView hands the list back to the
 * source view model and restores the narrower layout.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.ComponentModel;
using Evritra.SimpleTapAddOns.FlickrNS.ViewModel;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.SimpleTapAddOns.FlickrNS.Command;
using System.Windows.Forms;
using Evritra.TVT.Core.Logging;
using Microsoft.WindowsAPICodePack.Shell;

namespace Evritra.SimpleTapAddOns.FlickrNS.ViewModel
{
    /// <summary>
    /// Keeps the slideshow position in setindex, plus the timer and worker that advance it. The
    /// Visibility and tooltip properties drive the Play, Pause and Back buttons and raise
    /// PropertyChanged through OnPropertyChanged.
    /// </summary>
    public class SlideshowViewModel : AggregateTileBaseViewModel
    {
        #region ObjectCreation
            /// <summary>
            /// Used here only to look up localised text for the three tooltips in
            /// InitialiseRightSideView.
            /// </summary>
            FlickrAPI objAPI = new FlickrAPI();
        #endregion ObjectCreation

        #region Declaration
            /// <summary>
            /// Only the constructor that takes an AggregateTileBaseViewModel sets this.
            /// InitialiseRightSideView writes into its PanelList, so with any other constructor
            /// that step throws and the exception is logged.
            /// </summary>
            AggregateTileBaseViewModel m_AggregateTileBaseViewModel;
            string m_SourcePath;
            int m_Selected_index;
            private bool m_NextEnable = true;
            private bool m_PrevEnable = false;
            /// <summary>
            /// Play starts hidden. m_PauseVisibility has no initialiser, so it starts at the enum
            /// default, Visible, which matches a running slideshow.
            /// </summary>
            private Visibility m_PlayVisibility = Visibility.Hidden;
            private Visibility m_PauseVisibility;
            /// <summary>
            /// InitialiseRightSideView sets this to Visible for a local-file slideshow and to
            /// Collapsed for an online one. It starts at the enum default, Visible.
            /// </summary>
            private Visibility m_MyPictureSlideShow;
            private string m_PlayToolTip = "Play";
            private string m_PauseToolTip = "Pause";
            private string m_BackToolTip = "Back";
            /// <summary>
            /// Online photo list. It is the same instance as the source view model's list, assigned
            /// by reference in InitialiseRightSideView and handed back in PreviousView.
            /// </summary>
            ObservableCollection<Photo> m_slideshowCollection = new ObservableCollection<Photo>();
            /// <summary>
            /// Local file list, used only while ProcessFlag is "MyPicturesSlideshow". It is shared
            /// by reference with the My Pictures view model in the same way.
            /// </summary>
            ObservableCollection<FileDetail> m_FileCollection = new ObservableCollection<FileDetail>();
            /// <summary>
            /// Read once from FlickrVariables when the object is built. There is no setter, so
            /// later changes to the shared value do not reach this instance.
            /// </summary>
            private int m_SlideShowImageSize = FlickrVariables.SlideShowImageSize;
            /// <summary>
            /// Null until SetTimer first runs. StartSlideShow clears it so that SetTimer builds a
            /// fresh timer.
            /// </summary>
            private DispatcherTimer TimerClock;
            /// <summary>
            /// Position in the active list that the next DoWork will show. InitialiseRightSideView
            /// sets it to 0, SlideShow moves it to a chosen photo, and it equals the list's Count
            /// once the last photo has been shown.
            /// </summary>
            private int setindex;
            #region Command
                /// <summary>
                /// The four commands are created on first read of their property and cached, so the
                /// view binds to the same instance each time.
                /// </summary>
                RelayCommand m_SlideShowCommand;
                RelayCommand m_BackCommand;
                RelayCommand m_StartSlideShowCommand;
                RelayCommand m_PauseSlideShowCommand;
            #endregion Command
        #endregion Declaration

        #region Property
        public string SourcePath
        {
            get
            {
                return m_SourcePath;
            }
            set
            {
                m_SourcePath = value;
                OnPropertyChanged("SourcePath");
            }
        }
        public int Selected_index
        {
            get
            {
                return m_Selected_index;
            }
            set
            {
                m_Selected_index = value;
                OnPropertyChanged("Selected_index");
            }
        }
        public bool NextEnable
        {
            get
            {
                return m_NextEnable;
            }
            set
            {
                m_NextEnable = value;
                OnPropertyChanged("NextEnable");
            }
        }
        public bool PrevEnable
        {
            get
            {
                return m_PrevEnable;
            }
            set
            {
                m_PrevEnable = value;
                OnPropertyChanged("PrevEnable");
            }
        }

        public Visibility PlayVisibility
        {
            get
            {
                return m_PlayVisibility;
            }
            set
            {
                m_PlayVisibility = value;
                OnPropertyChanged("PlayVisibility");
            }
        }

        public Visibility PauseVisibility
        {
            get
            {
                return m_PauseVisibility;
            }
            set
            {
                m_PauseVisibility = value;
                OnPropertyChanged("PauseVisibility");
            }
        }

        public string PlayToolTip
        {
            get
            {
                return m_PlayToolTip;
            }
            set
            {
                m_PlayToolTip = value;
                OnPropertyChanged("PlayToolTip");
            }
        }
        public string PauseToolTip
        {
            get
            {
                return m_PauseToolTip;
            }
            set
            {
                m_PauseToolTip = value;
                OnPropertyChanged("PauseToolTip");
            }
        }
        public string BackToolTip
        {
            get
            {
                return m_BackToolTip;
            }
            set
            {
                m_BackToolTip = value;
                OnPropertyChanged("BackToolTip");
            }
        }

        /// <summary>
        /// Unlike most properties here, this setter raises no PropertyChanged. Replacing the list
        /// is seen only by code that reads the property again.
        /// </summary>
        public ObservableCollection<Photo> SlideshowCollection
        {
            get
            {
                return m_slideshowCollection;
            }
            set
            {
                m_slideshowCollection = value;
            }
        }

        /// <summary>
        /// As with SlideshowCollection, this setter raises no PropertyChanged.
        /// </summary>
        public ObservableCollection<FileDetail> FileCollection
        {
            get
            {
                return m_FileCollection;
            }
            set
            {
                m_FileCollection = value;
            }
        }
        
        public Visibility MyPictureSlideShow
        {
            get
            {
                return m_MyPictureSlideShow;
            }
            set
            {
                m_MyPictureSlideShow = value;
                OnPropertyChanged("MyPictureSlideShow");
            }
        }
        /// <summary>
        /// Read-only. The value is fixed when the object is built.
        /// </summary>
        public int SlideShowImageSize
        {
            get
            {
                return m_SlideShowImageSize;
            }
        }
        #endregion Property

        #region Constructors
        /// <summary>
        /// Initialises a new instance of the SlideshowViewModel class.
        /// </summary>
        public SlideshowViewModel()
            : base()
        {

        }

        /// <summary>
        /// Writes the field directly, so no PropertyChanged is raised for the initial path.
        /// </summary>
        public SlideshowViewModel(string sourcepath)
            : base()
        {
            try
            {
                m_SourcePath = sourcepath;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
            }
        }

        public SlideshowViewModel(AggregateTileBaseViewModel aggregateTileViewModel)
            : base()
        {
            try
            {
                m_AggregateTileBaseViewModel = aggregateTileViewModel;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
            }
        }
        #endregion Constructors

        #region Command
            public RelayCommand SlideShowCommand
            {
                get
                {
                    // Passes the raw command parameter to SlideShow, which expects a
                    // CommandParameter<object> whose CustomParameter holds the photo's path.
                    return m_SlideShowCommand ?? (m_SlideShowCommand = new RelayCommand(param => this.SlideShow(param)));
                }
            }

            public RelayCommand BackCommand
            {
                get
                {
                    return m_BackCommand ?? (m_BackCommand = new RelayCommand(param => this.PreviousView()));
                }
            }

            public RelayCommand StartSlideShowCommand
            {
                get
                {
                    return m_StartSlideShowCommand ?? (m_StartSlideShowCommand = new RelayCommand(param => this.StartSlideShow()));
                }
            }

            public RelayCommand PauseSlideShowCommand
            {
                get
                {
                    return m_PauseSlideShowCommand ?? (m_PauseSlideShowCommand = new RelayCommand(param => this.PauseSlideShow()));
                }
            }
        #endregion Command

            #region EventHandler
            /// <summary>
            /// Chooses where the slideshow resumes. It first pauses any running timer, then finds
            /// the first item in the active list whose path equals the parameter and sets setindex
            /// to it, so the next StartSlideShow shows that photo first. If nothing matches,
            /// setindex keeps its old value. A parameter of another type fails the cast, and the
            /// exception is logged.
            /// </summary>
            public void SlideShow(object args)
            {
                try
                {
                    PauseSlideShow();
                    SourcePath = ((Evritra.SimpleTapAddOns.FlickrNS.Command.CommandParameter<object>)(args)).CustomParameter.ToString();
                    // The flag picks both the list and the key: FilePath for local files,
                    // Medium500Source for online photos.
                    if (FlickrVariables.ProcessFlag == "MyPicturesSlideshow")
                    {
                        if (FileCollection != null && FileCollection.Count > 0)
                        {
                            for (int i = 0; i < FileCollection.Count; i++)
                            {
                                if (FileCollection[i].FilePath == SourcePath)
                                {
                                    setindex = i;
                                    break;
                                }
                            }

                        }
                    }
                    else
                    {
                        if (SlideshowCollection != null && SlideshowCollection.Count > 0)
                        {
                            for (int i = 0; i < SlideshowCollection.Count; i++)
                            {
                                if (SlideshowCollection[i].Medium500Source == SourcePath)
                                {
                                    setindex = i;
                                    break;
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
                }
            }

            /// <summary>
            /// Resumes the slideshow from setindex, starting again at 0 once the end has been
            /// passed. It then widens the layout to the full primary monitor width.
            /// </summary>
            public void StartSlideShow()
            {
                try
                {
                    // Clearing the reference makes SetTimer build a new timer. That timer reads
                    // SlideshowSeconds again and gets a single Tick handler. SetTimer then shows
                    // the photo at setindex straight away.
                    TimerClock = null;
                    var index = 0;
                    if (FlickrVariables.ProcessFlag == "MyPicturesSlideshow")
                    {
                        // Example: with 3 files, DoWork leaves setindex at 3 after showing index
                        // 2. That equals Count, so the slideshow restarts at index 0.
                        if (setindex == FileCollection.Count)
                        {
                            setindex = 0;
                        }
                        else
                        {
                            index = setindex;
                            setindex = index;
                        }
                    }
                    else
                    {
                        if (setindex == SlideshowCollection.Count)
                        {
                            setindex = 0;
                        }
                        else
                        {
                            index = setindex;
                            setindex = index;
                        }
                    }
                    // Swaps the buttons so Pause is offered while playing. PauseSlideShow swaps
                    // them back.
                    PlayVisibility = Visibility.Hidden;
                    PauseVisibility = Visibility.Visible;
                    SetTimer();

                    // ElementAt(1) needs at least two panels. With fewer it throws, and the
                    // exception is logged after the timer has already started.
                    if (PanelList.ElementAt(1) != null)
                    {
                        FlickrViewModel objFlickrViewModel = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;
                        IsExpanded = false;
                        ExpanderEnabled = true;
                        // Full primary monitor width, passed with false. PreviousView passes a
                        // narrower width with true when leaving the slideshow.
                        var rectangleWidth = SystemInformation.PrimaryMonitorSize.Width;
                        if (objFlickrViewModel != null)
                        {
                            objFlickrViewModel.SetRectangleWidth(rectangleWidth, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
                }
            }

            /// <summary>
            /// Returns to the view the slideshow came from. It picks that view by the slideshow
            /// flag, gives it the current list and asks it to rebuild its right-side view.
            /// </summary>
            public void PreviousView()
            {
                try
                {
                    // The slideshow stops when it is left; the next InitialiseRightSideView starts
                    // it again.
                    PauseSlideShow();
                    if (PanelList.ElementAt(1) != null)
                    {
                        // The list handed back is read from the registered slideshow view model,
                        // which need not be this instance.
                        SlideshowViewModel objSlideshowViewModel = GetViewModelObjects("SlideshowViewModel") as SlideshowViewModel;
                        if (objSlideshowViewModel != null)
                        {
                            // Only the four slideshow flags lead anywhere. Any other flag leaves
                            // the source views untouched, and the layout is still narrowed below.
                            switch (FlickrVariables.ProcessFlag)
                            {
                                case "ExploreSlideshow":
                                    ExploreViewModel objExploreViewModel = GetViewModelObjects("ExploreViewModel") as ExploreViewModel;
                                    if (objExploreViewModel != null)
                                    {
                                        // Hands back the same list instance that
                                        // InitialiseRightSideView took from the explore view
                                        // model.
                                        objExploreViewModel.ExploreCollection = objSlideshowViewModel.SlideshowCollection;
                                        objExploreViewModel.InitialiseRightSideViewBack();
                                    }
                                    break;
                                case "YouSlideshow":
                                    PhotoViewModel objPhotoViewModel = GetViewModelObjects("PhotoViewModel") as PhotoViewModel;
                                    if (objPhotoViewModel != null)
                                    {
                                        objPhotoViewModel.PhotostreamCollection = objSlideshowViewModel.SlideshowCollection;
                                        objPhotoViewModel.InitialiseRightSideViewBack();
                                    }
                                    break;
                                case "ContactsSlideshow":
                                    ContactsViewModel objContactsViewModel = GetViewModelObjects("ContactsViewModel") as ContactsViewModel;
                                    if (objContactsViewModel != null)
                                    {
                                        objContactsViewModel.PhotostreamCollection1 = objSlideshowViewModel.SlideshowCollection;
                                        objContactsViewModel.InitialiseRightSideViewBack();
                                    }
                                    break;
                                case "MyPicturesSlideshow":
                                    MyPicturesViewModel objMyPicturesViewModel1 = GetViewModelObjects("MyPicturesViewModel") as MyPicturesViewModel;
                                    if (objMyPicturesViewModel1 != null)
                                    {
                                        objMyPicturesViewModel1.FilesList = objSlideshowViewModel.FileCollection;
                                        objMyPicturesViewModel1.InitialiseRightSideViewBack();
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        FlickrViewModel objFlickrViewModel = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;
                        if (objFlickrViewModel != null)
                        {
                            // MonitorSize (400 pixels) is held back from the primary monitor
                            // width in the non-slideshow layout.
                            var rectangleWidth = SystemInformation.PrimaryMonitorSize.Width - FlickrVariables.MonitorSize;
                            objFlickrViewModel.SetRectangleWidth(rectangleWidth, true);
                        }
                        objSlideshowViewModel = null;
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
                }
            }

            /// <summary>
            /// Does nothing before SetTimer has created a timer. The buttons swap back to Play only
            /// when there was a timer to stop.
            /// </summary>
            public void PauseSlideShow()
            {
                try
                {
                    if (TimerClock != null)
                    {
                        TimerClock.Stop();
                        PlayVisibility = Visibility.Visible;
                        PauseVisibility = Visibility.Hidden;
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
                }
            }
            #endregion EventHndler

            #region User Define Methods
            /// <summary>
            /// Sets up and starts the slideshow for whichever source view is named by ProcessFlag.
            /// It fills the registered slideshow view model's list from that view, changes the flag
            /// to its slideshow form, puts the view model into the right panel, resets the position
            /// to 0 and starts the timer.
            /// </summary>
            public void InitialiseRightSideView()
            {
                try
                {
                    if (PanelList.ElementAt(1) != null)
                    {
                        // The list is filled on the registered slideshow view model, while
                        // setindex, visibility, tooltips and the timer are set on this instance.
                        SlideshowViewModel objSlideshowViewModel = GetViewModelObjects("SlideshowViewModel") as SlideshowViewModel;
                        // The old local list is let go, not emptied: it is My Pictures' own list,
                        // held by reference.
                        if (objSlideshowViewModel != null && objSlideshowViewModel.FileCollection != null && objSlideshowViewModel.FileCollection.Count > 0)
                        {
                            objSlideshowViewModel.FileCollection = new ObservableCollection<FileDetail>();
                        }

                        // Each case changes the flag only when the source view model is found. An
                        // unknown flag leaves the lists and the flag as they are, and the timer
                        // still starts over whatever list is present.
                        switch (FlickrVariables.ProcessFlag)
                        {
                            case "Explore":
                                ExploreViewModel objExploreViewModel = GetViewModelObjects("ExploreViewModel") as ExploreViewModel;
                                if (objExploreViewModel != null)
                                {
                                    // Takes the explore list by reference; PreviousView later
                                    // assigns it back to the same view model.
                                    objSlideshowViewModel.SlideshowCollection = objExploreViewModel.ExploreCollection;
                                    FlickrVariables.ProcessFlag = "ExploreSlideshow";
                                }
                                break;
                            case "Contact":
                                ContactsViewModel objContactsViewModel = GetViewModelObjects("ContactsViewModel") as ContactsViewModel;
                                if (objContactsViewModel != null)
                                {
                                    objSlideshowViewModel.SlideshowCollection = objContactsViewModel.PhotostreamCollection1;
                                    FlickrVariables.ProcessFlag = "ContactsSlideshow";
                                }
                                break;
                            case "You":
                                PhotoViewModel objPhotoViewModel = GetViewModelObjects("PhotoViewModel") as PhotoViewModel;
                                if (objPhotoViewModel != null)
                                {
                                    objSlideshowViewModel.SlideshowCollection = objPhotoViewModel.PhotostreamCollection;
                                    FlickrVariables.ProcessFlag = "YouSlideshow";
                                }
                                break;
                            case "MyPictures":
                                MyPicturesViewModel objMyPicturesViewModel = GetViewModelObjects("MyPicturesViewModel") as MyPicturesViewModel;
                                if (objMyPicturesViewModel != null)
                                {
                                    // The old online list is let go, not emptied: the online source
                                    // view holds it by reference.
                                    if (objSlideshowViewModel.SlideshowCollection != null && objSlideshowViewModel.SlideshowCollection.Count > 0)
                                    {
                                        objSlideshowViewModel.SlideshowCollection = new ObservableCollection<Photo>();
                                    }

                                    objSlideshowViewModel.FileCollection = objMyPicturesViewModel.FilesList;
                                    FlickrVariables.ProcessFlag = "MyPicturesSlideshow";
                                }
                                break;
                            default:
                                break;
                        }
                        // The right panel's slot index comes from converting PanelPosition.Right
                        // to int.
                        if (m_AggregateTileBaseViewModel.PanelList != null)
                        {
                            if (m_AggregateTileBaseViewModel.PanelList.Count > 0)
                            {
                                m_AggregateTileBaseViewModel.PanelList[Convert.ToInt32(PanelPosition.Right)] = objSlideshowViewModel;
                            }
                        }

                        // Must run after the switch, because it reads the flag the switch may just
                        // have changed.
                        if (FlickrVariables.ProcessFlag == "MyPicturesSlideshow")
                        {
                            MyPictureSlideShow = Visibility.Visible;
                        }
                        else
                        {
                            MyPictureSlideShow = Visibility.Collapsed;
                        }
                        // A fresh start always begins at the first photo, whatever SlideShow last
                        // chose.
                        setindex = 0;
                        PauseVisibility = Visibility.Visible;
                        PlayVisibility = Visibility.Hidden;
                        // Tooltip text is looked up again on every start, using the keys "Play",
                        // "Pause" and "Back".
                        PlayToolTip = objAPI.RetrieveCultureInfo("Play");
                        PauseToolTip = objAPI.RetrieveCultureInfo("Pause");
                        BackToolTip = objAPI.RetrieveCultureInfo("Back");
                        SetTimer();
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
                }
            }
            #endregion User Define Methods

            #region Get Slideshow Images
            /// <summary>
            /// Creates the timer once and re-enables it on later calls, then runs one tick straight
            /// away. A tick is skipped if a worker is still busy.
            /// </summary>
            void SetTimer()
            {
                try
                {
                    if (TimerClock == null)
                    {
                        TimerClock = new DispatcherTimer();
                        // The three-argument TimeSpan is hours, minutes, seconds. For example,
                        // SlideshowSeconds = 5 gives a tick every 5 seconds.
                        TimerClock.Interval = new TimeSpan(0, 0, FlickrVariables.SlideshowSeconds); 
                        TimerClock.IsEnabled = true;
                        // The handler is added only when the timer is created. Re-enabling an
                        // existing timer therefore never adds a second handler.
                        TimerClock.Tick += new EventHandler(TimerClock_Tick);
                    }
                    else
                    {
                        // Restarts a timer that PauseSlideShow stopped, keeping its first interval
                        // and handler.
                        TimerClock.IsEnabled = true;
                    }
                    // Calling the handler directly shows a photo at once rather than after one
                    // full interval.
                    TimerClock_Tick(null, null);
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
                }
            }

            /// <summary>
            /// Non-null while a slideshow step runs. worker_RunWorkerCompleted clears it so the
            /// next tick can start another.
            /// </summary>
            System.ComponentModel.BackgroundWorker worker;
            /// <summary>
            /// Method raised by timer to set next Background image.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void TimerClock_Tick(object sender, EventArgs e)
            {
                try
                {
                    // Ticks that arrive while the worker is still busy are dropped, so at most one
                    // DoWork runs at a time and setindex is not advanced twice at once.
                    if (worker == null)
                    {
                        worker = new BackgroundWorker();
                        worker.DoWork += DoWork;
                        worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                        worker.RunWorkerAsync();
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
                }
            }

            /// <summary>
            /// Runs after DoWork, including when DoWork caught and logged an exception. It hides
            /// the progress bar shown at the start of the step and frees the worker slot.
            /// </summary>
            public void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                try
                {
                    SetProgressBarVisibility(false);
                    worker = null;
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
                }    
            }
            /// <summary>
            /// Method sets the next image of the current collection as the slideshow image.
            /// </summary>
            public void DoWork(object sender, DoWorkEventArgs e)
            {
                try
                {
                   
                    // Shown for the length of one step and hidden again in
                    // worker_RunWorkerCompleted.
                    SetProgressBarVisibility(true);
                    // The flag picks which list's length counts. The same flag is read again below
                    // to pick the item.
                    var count = 0;
                    if(FlickrVariables.ProcessFlag == "MyPicturesSlideshow")
                    {
                         count = FileCollection.Count;
                    }
                    else
                    {
                         count = SlideshowCollection.Count;
                    }
                    // Pauses just before showing the last photo, so it stays on screen. Example
                    // with 3 photos: ticks show indexes 0 and 1; on the third tick setindex is 2,
                    // equal to count - 1, so the timer stops and index 2 is shown. With an empty
                    // list count - 1 is -1, so nothing pauses and nothing is shown.
                    if (setindex == count - 1)
                    {
                          PauseSlideShow();
                    }
                    if (FlickrVariables.ProcessFlag == "MyPicturesSlideshow")
                    {
                        // Once setindex has reached Count, this step changes nothing until
                        // StartSlideShow wraps it to 0.
                        if (setindex < FileCollection.Count)
                        {
                            SourcePath = FileCollection[setindex].FilePath;
                            Selected_index = setindex;
                            // setindex always points at the next photo to show, one ahead of
                            // Selected_index. SlideShow and StartSlideShow rely on this when they
                            // resume.
                            setindex = setindex + 1;

                        }
                    }
                    else
                    {
                        // Same step for online photos, where the path is the photo's
                        // Medium500Source.
                        if (setindex < SlideshowCollection.Count)
                        {
                            SourcePath = SlideshowCollection[setindex].Medium500Source;
                            Selected_index = setindex;
                            setindex = setindex + 1;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0L, null, null);
                }
            }
            #endregion Get Slideshow Images
    }
}
