/*
 * Loads the image files of one folder into FilesList on a background thread and switches the view
 * between the picture list and the no-pictures message. InitialiseRightSideView starts a
 * BackgroundWorker whose DoWork reads the folder set in DirDetails, or else the first folder of
 * the user's Pictures library. Each accepted file is posted to the UI dispatcher at Input
 * priority, so FilesList is only changed on that thread, and a last post at the same priority
 * records the count after every add. A newer load replaces the list, and pending adds from an
 * older load compare their captured list with FilesList and drop out. The two commands hand the
 * chosen file, or the first file, to the enlarge or slideshow view model and call its
 * InitialiseRightSideView through reflection.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using Microsoft.WindowsAPICodePack.Shell;
using Evritra.SimpleTapAddOns.FlickrNS.Command;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.TVT.Core.Logging;

namespace Evritra.SimpleTapAddOns.FlickrNS.ViewModel
{
    /// <summary>
    /// MyPicturesViewModel
    /// </summary>
    public class MyPicturesViewModel : AggregateTileBaseViewModel
    {
        #region Constructor
        /// <summary>
        /// Assigns no fields, so _dispatcher and m_AggregateViewModel stay null; the loading and
        /// enlarge paths need the other constructor.
        /// </summary>
        public MyPicturesViewModel()
        {
        }

        /// <summary>
        /// MyPicturesViewModel
        /// </summary>
        /// <param name="aggregateViewModel"></param>
        public MyPicturesViewModel(AggregateTileBaseViewModel aggregateViewModel)
        {
            try
            {
                m_AggregateViewModel = aggregateViewModel;
                // Without a running WPF Application the dispatcher of the constructing thread is
                // used, so in that case the object must be built on the thread that owns the bound
                // view, because every file add is queued there.
                if (Application.Current != null)
                { _dispatcher = Application.Current.Dispatcher; }
                else
                {
                    _dispatcher = Dispatcher.CurrentDispatcher;
                }
            }
            catch (Exception ex) { CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex); }
        }
        #endregion
        #region Private Variables

        /// <summary>
        /// Matches every file name; images are picked out later by IsValidImageExtension.
        /// </summary>
        const string DirectoryTypeString = "*.*";
        const string ViewMyPicturesString = "ViewMyPictures";
        const string FilesListString = "FilesList";
        private readonly Dispatcher _dispatcher;     
        ShellLibrary shellLibraries;
        /// <summary>
        /// Used here only to fetch the localized tooltip texts by key.
        /// </summary>
        private FlickrAPI objApi = new FlickrAPI();
        AggregateTileBaseViewModel m_AggregateViewModel;
        private BackgroundWorker worker;
        #endregion
        #region Properties

        /// <summary>
        /// Starts Hidden, so the slideshow button stays invisible until the first file is added.
        /// </summary>
        Visibility m_ViewSlideshowBtn = Visibility.Hidden;
        /// <summary>
        /// ViewSlideshowBtn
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
                OnPropertyChanged("ViewSlideshowBtn");
            }
        }
        Visibility m_ViewMyPictures;
        /// <summary>
        /// ViewMyPictures
        /// </summary>
        public Visibility ViewMyPictures
        {
            get
            {
                return m_ViewMyPictures;
            }
            set
            {
                m_ViewMyPictures = value;
                // The constant must stay equal to the property name, or bindings on ViewMyPictures
                // will not refresh.
                OnPropertyChanged(ViewMyPicturesString);
            }
        }
        Visibility m_ViewNoPictures;
        /// <summary>
        /// ViewNoPictures Property indicates NO image preset message.
        /// </summary>
        public Visibility ViewNoPictures
        {
            get
            {
                return m_ViewNoPictures;
            }
            set
            {
                m_ViewNoPictures = value;
                OnPropertyChanged("ViewNoPictures");
            }
        }
        string m_SlideshowToolTip;
        /// <summary>
        /// SlideshowToolTip 
        /// </summary>
        public string SlideshowToolTip
        {
            get
            {
                return m_SlideshowToolTip;
            }
            set
            {
                m_SlideshowToolTip = value;
                OnPropertyChanged("SlideshowToolTip");
            }
        }

        string m_NoImagesToolTip;
        /// <summary>
        /// NoImagesToolTip
        /// </summary>
        public string NoImagesToolTip
        {
            get
            {
                return m_NoImagesToolTip;
            }
            set
            {
                m_NoImagesToolTip = value;
                OnPropertyChanged("NoImagesToolTip");
            }
        }
        int m_TotalItems;
        /// <summary>
        /// TotalItems
        /// </summary>
        public int TotalItems
        {
            get
            {
                return m_TotalItems;
            }
            // Raises no change notification, and DoWork writes the backing field directly.
            set
            {
                m_TotalItems = value;
            }
        }
        /// <summary>
        /// An empty value makes DoWork fall back to the Pictures library.
        /// </summary>
        string m_DirDetails = string.Empty;
        /// <summary>
        /// DirDetails
        /// </summary>
        public string DirDetails
        {
            get
            {
                return m_DirDetails;
            }
            // DirDetails must be set before InitialiseRightSideView, because DoWork reads it once
            // at the start of loading, then clears it.
            set
            {
                m_DirDetails = value;
            }
        }
        ObservableCollection<FileDetail> obsCollectionPhotostream;

        ObservableCollection<FileDetail> obsCollectionSubPhotostream = new ObservableCollection<FileDetail>();

        /// <summary>
        /// FilesList
        /// </summary>
        public ObservableCollection<FileDetail> FilesList
        {
            get
            {
                return obsCollectionPhotostream;
            }
            // Raises a notification, but DoWork replaces the list through the field, so the view
            // first hears of a new list when the first file of that load is added.
            set
            {
                obsCollectionPhotostream = value;
                OnPropertyChanged(FilesListString);
            }
        }      
        #endregion

        #region EnlargeCommands

        RelayCommand m_EnlargeCommand;
        /// <summary>
        /// EnlargeCommand
        /// </summary>
        public RelayCommand EnlargeCommand
        {
            get
            {
                // Created on first read and then cached, so every binding shares one command
                // instance.
                if (m_EnlargeCommand == null)
                {
                    m_EnlargeCommand = new RelayCommand(param => EnlargeViewMethod(param));
                }
                return m_EnlargeCommand;
            }
        }
        RelayCommand m_EnlargeSlideCommand;
        /// <summary>
        /// EnlargeSlideCommand
        /// </summary>
        public RelayCommand EnlargeSlideCommand
        {
            get
            {
                if (m_EnlargeSlideCommand == null)
                {
                    m_EnlargeSlideCommand = new RelayCommand(param => EnlargeSlideViewMethod());
                }
                return m_EnlargeSlideCommand;
            }
        }
        private void EnlargeViewMethod(object param)
        {
            try
            {
                // The command parameter wraps the click event; its CustomParameter carries the
                // FileDetail of the clicked tile, and any other parameter type throws here and is
                // logged.
                EventCommandParameter<object, RoutedEventArgs> buttonClick = (EventCommandParameter<object, RoutedEventArgs>)param;
                FileDetail fileDetail = (FileDetail)buttonClick.CustomParameter;
                EnlargeViewModel enlargeViewModel;
                // ElementAt(1) throws when PanelList holds fewer than two entries; that case ends
                // in the catch below.
                if (fileDetail != null && PanelList.ElementAt(1) != null)
                {
                       enlargeViewModel = GetViewModelObjects("EnlargeViewModel") as EnlargeViewModel;
                        if (enlargeViewModel != null)
                        {
                            Type type = enlargeViewModel.GetType();
                            // The source path and title must be set before the reflected call,
                            // because that call starts the target view's own load from them.
                            enlargeViewModel.SourcePath = fileDetail.FilePath;
                            enlargeViewModel.Title = fileDetail.FileName;
                            // GetMethod finds the public instance method by name, and Invoke
                            // passes no arguments, matching InitialiseRightSideView's empty
                            // parameter list.
                            type.GetMethod("InitialiseRightSideView").Invoke(enlargeViewModel, null);

                            enlargeViewModel = null;
                        }                     
                }

            }
            catch (Exception ex) { CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex); }
        }
        /// <summary>
        /// EnlargeSlideViewMethod
        /// </summary>
        private void EnlargeSlideViewMethod()
        {
            try
            {
                if (PanelList.ElementAt(1) != null)
                {
                    SlideshowViewModel slideshowViewModel = GetViewModelObjects("SlideshowViewModel") as SlideshowViewModel;
                    if (slideshowViewModel != null)
                    {
                        Type type = slideshowViewModel.GetType();
                        // The slideshow always starts from the first file in the list; an empty
                        // list throws here and the error is logged, and the slideshow button is
                        // hidden while the list is empty.
                        slideshowViewModel.SourcePath = FilesList[0].FilePath;
                        type.GetMethod("InitialiseRightSideView").Invoke(slideshowViewModel, null);
                        FlickrViewModel flickrobj = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;
                        if (flickrobj != null)
                        {
                            // Collapses the expander and widens the Flickr view's rectangle to the
                            // primary monitor's width, for example 1920 on a 1920x1080 screen.
                            IsExpanded = false;
                            ExpanderEnabled = true;
                            Int32 width = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
                            flickrobj.SetRectangleWidth(width, false);
                            flickrobj = null;
                        }
                        slideshowViewModel = null;
                    }
                }
            }
            catch (Exception ex) { CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex); }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Function to get list of Valid files in PicturesLibrary of current User
        /// </summary>
        /// <param name="Location">Picture Folder path</param>
        public void GetListOfFiles(string Location)
        {
            try
            {
                // A missing or unreadable folder throws from GetFiles into the catch below; files
                // queued before that point still get added.
                DirectoryInfo di = new DirectoryInfo(Location);
                // Shared by every closure made in this call, so it counts UI updates across the
                // whole load and not per file.
                int shownCount = 0;
                // The list this load made. A newer load replaces it, and then this load's queued
                // adds do nothing, so the two loads' files never mix.
                ObservableCollection<FileDetail> files = FilesList;
                foreach (FileInfo fi in di.GetFiles(DirectoryTypeString))
                {
                    if (IsValidImage(fi.FullName))
                    {
                        // The display name is the text before the first dot: "beach.trip.jpg"
                        // becomes "beach".
                        FileDetail file = new FileDetail { FileName = fi.Name.Split('.')[0], FilePath = fi.FullName };
                        workerdelegate addFile = new workerdelegate(() =>
                        {
                            if (files != FilesList)
                            {
                                return;
                            }
                            FilesList.Add(file);
                            OnPropertyChanged(FilesListString);
                            // The panel is claimed only while ProcessFlag still holds the value
                            // InitialiseRightSideView set, so a load that finishes after the flag
                            // has been changed elsewhere does not take PanelList[0] back.
                            if (FilesList != null && FlickrVariables.ProcessFlag == "MyPictures" && FilesList.Count > 0)
                            {
                                m_AggregateViewModel.PanelList[0] = this;
                                SetProgressBarVisibility(false);
                            }
                            // Only the first three adds, with shownCount at 0, 1 and 2, reset the
                            // visibility properties and progress; later adds just append.
                            if (shownCount <= 2)
                            {
                                shownCount++;
                                if (FilesList.Count == 0)
                                {
                                    ViewMyPictures = Visibility.Collapsed;
                                    ViewNoPictures = Visibility.Visible;
                                    ViewSlideshowBtn = Visibility.Hidden;
                                    return;
                                }
                                ViewMyPictures = Visibility.Visible;
                                ViewSlideshowBtn = Visibility.Visible;
                                ViewNoPictures = Visibility.Hidden;
                                SetProgressBarVisibility(false);
                            }
                        });
                        // Input priority keeps these adds in queue order with DoWork's final count
                        // post, which has the same priority.
                        _dispatcher.BeginInvoke(DispatcherPriority.Input, addFile);
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Function to check file type is proper.
        /// </summary>
        /// <param name="filePath">File path to be opened</param>
        /// <returns>File extension validity</returns>
        private static bool IsValidImage(string filePath)
        {
            bool isValidImage = false;
            try
            {
                // File.Exists drops a file that was listed but removed before this check.
                isValidImage = File.Exists(filePath) && IsValidImageExtension(filePath);
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                isValidImage = false;
            }
            return isValidImage;
        }

        /// <summary>
        /// Function to check file extension is proper.
        /// </summary>
        /// <param name="filepath">File path to be opened</param>
        /// <returns>File extension validity</returns>
        private static bool IsValidImageExtension(string filepath)
        {
            bool bResult = false;
            try
            {
                // Lower-casing makes the match case-insensitive, so "IMG.JPG" passes; only ".tif"
                // is listed, so ".tiff" files are rejected.
                string extension = System.IO.Path.GetExtension(filepath).ToLower();
                switch (extension)
                {
                    case ".bmp":
                        bResult = true;
                        break;
                    case ".gif":
                        bResult = true;
                        break;
                    case ".jpg":
                        bResult = true;
                        break;
                    case ".jpeg":
                        bResult = true;
                        break;
                    case ".png":
                        bResult = true;
                        break;
                    case ".tif":
                        bResult = true;
                        break;

                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
            return bResult;
        }
        /// <summary>
        /// DoWork event for Background worker
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event parameters</param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Called with true here and with false when the first files arrive and in
                // worker_RunWorkerCompleted.
                SetProgressBarVisibility(true);
                // Written through the field on the worker thread; GetListOfFiles captures this new
                // list, so adds still queued from an earlier load no longer match FilesList and
                // are discarded.
                obsCollectionPhotostream = new ObservableCollection<FileDetail>();
                if (DirDetails != string.Empty || DirDetails != string.Empty)
                {
                    // Get list of files in Dir
                    GetListOfFiles(DirDetails);
                    // The folder serves this one load: the library header's next load reads the
                    // library again.
                    DirDetails = string.Empty;
                }
                else
                {
                    // Get list of files from local system
                    shellLibraries = ShellLibrary.Load(KnownFolders.PicturesLibrary, true);
                    GetListOfFiles(shellLibraries[0].Path);
                    // Safe to release here because GetListOfFiles has already finished listing the
                    // folder and queued all its adds.
                    shellLibraries.Dispose();
                }
                // The adds are queued with BeginInvoke, so the count is taken on the dispatcher
                // after them: queued work of one priority runs in order.
                _dispatcher.BeginInvoke(DispatcherPriority.Input, new workerdelegate(() =>
                {
                    // Runs after every add of this load, so the count is final; an empty result
                    // shows the no-pictures message and still claims the panel so that message is
                    // displayed.
                    m_TotalItems = FilesList.Count;
                    if (FilesList.Count == 0)
                    {
                        ViewMyPictures = Visibility.Collapsed;
                        ViewNoPictures = Visibility.Visible;
                        ViewSlideshowBtn = Visibility.Hidden;
                        if (FlickrVariables.ProcessFlag == "MyPictures")
                        {
                            m_AggregateViewModel.PanelList[0] = this;
                        }
                    }
                }));
            }
            catch (Exception ex) { CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex); }
        }

        /// <summary>
        /// A parameterless delegate type lets the lambdas be passed to Dispatcher.BeginInvoke,
        /// which takes a Delegate.
        /// </summary>
        delegate void workerdelegate();
        /// <summary>
        /// Event Handler for Background worker completion
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event parameters</param>
        public void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The worker can finish before its queued adds have run, so the list may still be
                // filling when progress is hidden here.
                SetProgressBarVisibility(false);
                // Dropping the reference lets the next InitialiseRightSideView build a fresh
                // worker.
                worker = null;
            }
            catch (Exception ex) { CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex); }
        }
        /// <summary>
        /// Function to Initialise the right side view for this class
        /// </summary>
        public void InitialiseRightSideView()
        {
            try
            {
                if (worker != null)
                {
                    worker = null;
                }
                if (worker == null)
                {
                    // Set before the worker starts, because each queued add checks this flag
                    // before taking PanelList[0].
                    FlickrVariables.ProcessFlag = "MyPictures";
                    SlideshowToolTip = objApi.RetrieveCultureInfo("Slideshow");
                    NoImagesToolTip = objApi.RetrieveCultureInfo("NoImages");
                    // The no-pictures message is hidden while loading; DoWork's final post shows
                    // it again only if the list ends up empty.
                    ViewNoPictures = Visibility.Hidden;
                    OnPropertyChanged("ViewNoPictures");
                    worker = null;
                    // Calls background worker to read files from  Librariesin new thread
                    worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(this.DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex) { CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex); }
        }
        /// <summary>
        /// InitialiseRightSideViewBack
        /// </summary>
        public void InitialiseRightSideViewBack()
        {
            try
            {
                // Any list, even an empty one, counts as already loaded, so returning to this view
                // reuses it without reading the folder again; the list stays null until the first
                // DoWork has run.
                if (FilesList != null)
                {
                    FlickrVariables.ProcessFlag = "MyPictures";
                    SlideshowToolTip = objApi.RetrieveCultureInfo("Slideshow");
                    NoImagesToolTip = objApi.RetrieveCultureInfo("NoImages");
                    // Reclaims the panel at once, since no load will run to do it.
                    m_AggregateViewModel.PanelList[0] = this;
                }
                else
                {
                    // Nothing has loaded yet, so a full load runs, reading DirDetails or the
                    // Pictures library as usual.
                    InitialiseRightSideView();
                }
            }
            catch (Exception ex) { CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex); }
        }
        #endregion
    }
}
