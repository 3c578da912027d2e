/*
 * Backs the enlarged single-image view. It borrows a photo list or a local file list from the list
 * view named by FlickrVariables.ProcessFlag and tracks the current image by matching SourcePath
 * against each item. The previous and next commands step through that list.
 * InitialiseRightSideView has to run first: it takes the source collection reference, rewrites
 * ProcessFlag to its Enlarge form, and sets the arrows, tooltips and upload or download controls.
 * PreviousView later reads that Enlarge flag to hand the collection back to the same list view and
 * restore its width, while StartDownload saves a chosen size of the current Photo through a save
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using System.Windows.Media;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.SimpleTapAddOns.FlickrNS.Command;
using Evritra.TVT.Core.Logging;
using System.Net;
using Microsoft.Win32;
using System.IO;
using System.Windows.Controls;
using System.Drawing;
using System.Reflection;

namespace Evritra.SimpleTapAddOns.FlickrNS.ViewModel
{
    /// <summary>
    /// Derives from AggregateTileBaseViewModel for PanelList, GetViewModelObjects, IsExpanded,
    /// ExpanderEnabled and UserControlWidth, all of which are used below without being declared
    /// here.
    /// </summary>
    public class EnlargeViewModel : AggregateTileBaseViewModel
    {
        #region EnlargeImage ViewModel
        /// <summary>
        /// Supplies the localized strings that InitialiseRightSideView puts into the tooltips and
        /// the tags label, each looked up by a fixed key.
        /// </summary>
        FlickrAPI objAPI = new FlickrAPI();
        /// <summary>
        /// Host whose PanelList receives this view. Only the constructor taking an
        /// AggregateTileBaseViewModel sets it, and InitialiseRightSideView reads it.
        /// </summary>
        AggregateTileBaseViewModel m_AggregateTileBaseViewModel = null;

        /// <summary>
        /// Position of the image first shown. GetFirstEnlargeImagePosition writes it and
        /// InitialiseRightSideView reads it straight after to choose which arrows to show. It keeps
        /// its earlier value when no item matches SourcePath.
        /// </summary>
        private int getfirstenlargeindex;
        /// <summary>
        /// Holds the imagepath of enlarge image 
        /// </summary>
        private string m_SourcePath;
        /// <summary>
        /// Serves as the key for the current image: the navigation methods find their position by
        /// comparing this value with each Photo's Medium500Source, or with each FileDetail's
        /// FilePath in MyPictures mode.
        /// </summary>
        public string SourcePath
        {
            get { return m_SourcePath; }
            set
            {
                m_SourcePath = value;
                OnPropertyChanged("SourcePath");
            }
        }

        /// <summary>
        /// Holds the details of the each photo 
        /// </summary>
        private Photo m_DownloadPath;
        /// <summary>
        /// The Photo whose size variants StartDownload picks from. The navigation methods replace
        /// it only when browsing photo lists, not local files.
        /// </summary>
        public Photo DownloadPath
        {
            get { return m_DownloadPath; }
            set
            {
                m_DownloadPath = value;
                OnPropertyChanged("DownloadPath");
            }
        }

        

        /// <summary>
        /// Holds the downloaded image path
        /// </summary>
        private string m_DownloadImage;
        /// <summary>
        /// Set by StartDownload to the URL of the chosen size just before fetching it, then split
        /// on '/' to propose a file name.
        /// </summary>
        public string DownloadImage
        {
            get { return m_DownloadImage; }
            set
            {
                m_DownloadImage = value;
                OnPropertyChanged("DownloadImage");
            }
        }


        /// <summary>
        /// Holds the Title for the enlarge image 
        /// </summary>
        private string m_Title;
        public string Title
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
                OnPropertyChanged("Title");
            }
        }


        /// <summary>
        /// Holds the description for the enlarge image 
        /// </summary>
        private string m_Description;
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Holds the tags for the enlarge image 
        /// </summary>
        private string m_Tags;
        public string Tags
        {
            get { return m_Tags; }
            set
            {
                m_Tags = value;
                OnPropertyChanged("Tags");
            }
        }

        private int m_UserControlWidth;
        /// <summary>
        /// Unlike most properties here, this setter raises no change notification, so a binding is
        /// not told when the value changes.
        /// </summary>
        public int UserControlWidth1
        {

            get { return m_UserControlWidth; }
            set
            {
                m_UserControlWidth = value;
            }
        }


        /// <summary>
        /// Starts at Visibility.Visible, the enum's zero value, until InitialiseRightSideView or
        /// the navigation methods set it; PrevEnable instead starts Hidden.
        /// </summary>
        private Visibility m_NextEnable;
        public Visibility NextEnable
        {
            get { return m_NextEnable; }
            set
            {
                m_NextEnable = value;
                OnPropertyChanged("NextEnable");
            }
        }

        private Visibility m_PrevEnable = Visibility.Hidden;
        public Visibility PrevEnable
        {
            get { return m_PrevEnable; }
            set
            {
                m_PrevEnable = value;
                OnPropertyChanged("PrevEnable");
            }
        }

        private string m_NextToolTip;
        public string NextToolTip
        {
            get { return m_NextToolTip; }
            set
            {
                m_NextToolTip = value;
                OnPropertyChanged("NextToolTip");
            }
        }

        private string m_PrevToolTip;
        public string PrevToolTip
        {
            get { return m_PrevToolTip; }
            set
            {
                m_PrevToolTip = value;
                OnPropertyChanged("PrevToolTip");
            }
        }


        private string m_BackToolTip;
        public string BackToolTip
        {
            get { return m_BackToolTip; }
            set
            {
                m_BackToolTip = value;
                OnPropertyChanged("BackToolTip");
            }
        }


        private string m_DownloadToolTip;
        public string DownloadToolTip
        {
            get { return m_DownloadToolTip; }
            set
            {
                m_DownloadToolTip = value;
                OnPropertyChanged("DownloadToolTip");
            }
        }

        private string m_TagsText;
        public string TagsText
        {
            get { return m_TagsText; }
            set
            {
                m_TagsText = value;
                OnPropertyChanged("TagsText");
            }
        }


        /// <summary>
        /// The photo list being browsed. InitialiseRightSideView points it at the source view
        /// model's own collection, so the items are shared rather than copied, and PreviousView
        /// hands the same reference back.
        /// </summary>
        private ObservableCollection<Photo> exploreCollection = new ObservableCollection<Photo>();
        public ObservableCollection<Photo> ExploreCollection
        {
            get { return exploreCollection; }
            // Although private, this setter is used by InitialiseRightSideView on the instance
            // returned by GetViewModelObjects, which C# allows because private access applies per
            // type, not per object.
            private set { exploreCollection = value; }
        }

        List<string> m_CmbItems = new List<string>();


        /// <summary>
        /// Replaced by InitialiseRightSideView with FlickrVariables.CmbItems, so this view and that
        /// static list share one List instance.
        /// </summary>
        public List<string> CmbItems
        {
            get { return m_CmbItems; }
            private set { m_CmbItems = value; }
        }
        /// <summary>
        /// Like UserControlWidth1, the setter raises no change notification.
        /// </summary>
        private int m_CmbSelectedItem = FlickrVariables.ComboboxDefaultItem;
        public int CmbSelectedItem
        {
            get { return m_CmbSelectedItem; }
            set { m_CmbSelectedItem = value; }
        }

        /// <summary>
        /// Read-only. It is fixed at EnlargeImageSize because no setter exists.
        /// </summary>
        private int m_EnlargeImageSize = FlickrVariables.EnlargeImageSize;
        /// <summary>
        /// Represents EnlargeImageSize, bound to Width property of Image control used to
        /// display image on EnlargeSize.
        /// </summary>
        public int EnlargeImageSize
        {
            get { return m_EnlargeImageSize; }
        }

        /// <summary>
        /// Read-only. It is fixed at EnlargeBrowserHeight because no setter exists.
        /// </summary>
        private int m_EnlargeBrowserHeight = FlickrVariables.EnlargeBrowserHeight;
        /// <summary>
        /// Represents EnlargeBrowserHeight, bound to Height property of Border control used to
        /// position the ListBox control, used to display image collection.
        /// </summary>
        public int EnlargeBrowserHeight
        {
            get { return m_EnlargeBrowserHeight; }
        }


        /// <summary>
        /// Holds the visibility of upload button
        /// </summary>
        private Visibility m_UploadVisible = Visibility.Hidden;
        public Visibility UploadVisible
        {
            get { return m_UploadVisible; }
            set
            {
                m_UploadVisible = value;
                OnPropertyChanged("UploadVisible");
            }
        }

        /// <summary>
        /// Holds the tooltip of upload button
        /// </summary>
        private string m_UploadToolTip;
        public string UploadToolTip
        {
            get { return m_UploadToolTip; }
            set
            {
                m_UploadToolTip = value;
                OnPropertyChanged("UploadToolTip");
            }
        }

        /// <summary>
        /// Holds the visibility of Download Wrap visibility
        /// </summary>
        private Visibility m_DownloadWrapVisible = Visibility.Hidden;
        public Visibility DownloadWrapVisible
        {
            get { return m_DownloadWrapVisible; }
            set
            {
                m_DownloadWrapVisible = value;
                OnPropertyChanged("DownloadWrapVisible");
            }
        }

        /// <summary>
        /// Leaves m_AggregateTileBaseViewModel null, so an instance built this way cannot place
        /// itself in a host's PanelList.
        /// </summary>
        public EnlargeViewModel()
        {
        }

        /// <summary>
        /// Writes the backing field directly, so no SourcePath notification is raised here.
        /// UserControlWidth1 captures whatever width the base class reports at construction time.
        /// </summary>
        public EnlargeViewModel(string sourcepath)
        {
            try
            {
                m_SourcePath = sourcepath;
                UserControlWidth1 = UserControlWidth;
            }
            catch (Exception e)
            {
                // As in most methods here, any exception is logged through CLog.writeException and
                // swallowed, so the properties stay as far as they had been set.
                CLog.writeException(e.Message, e.TargetSite.ToString(), e, 0, null, null);
            }
        }

        /// <summary>
        /// The constructor InitialiseRightSideView depends on, since it stores the host whose
        /// PanelList the view is placed into.
        /// </summary>
        public EnlargeViewModel(AggregateTileBaseViewModel aggregateTileViewModel)
        {
            try
            {
                m_AggregateTileBaseViewModel = aggregateTileViewModel;
            }
            catch (Exception e)
            {
                CLog.writeException(e.Message, e.TargetSite.ToString(), e, 0, null, null);
            }
        }

        private RelayCommand m_BackCommand;
        /// <summary>
        /// Each command is created on its first read and cached, so every binding that reads the
        /// property gets the same RelayCommand instance.
        /// </summary>
        public RelayCommand BackCommand
        {
            get
            {
                if (m_BackCommand == null)
                {
                    this.m_BackCommand = new RelayCommand(param => this.PreviousView());


                }

                return m_BackCommand;
            }
        }


        private RelayCommand m_UploadCommand;
        public RelayCommand UploadCommand
        {
            get
            {
                if (m_UploadCommand == null)
                {
                    // UploadCommand, BackCommand and the arrow commands ignore the command
                    // parameter; only DownloadCommand forwards it.
                    this.m_UploadCommand = new RelayCommand(param => this.UploadView());


                }

                return m_UploadCommand;
            }
        }


        private RelayCommand m_DownloadCommand;
        public RelayCommand DownloadCommand
        {
            get
            {
                if (m_DownloadCommand == null)
                {
                    // The command parameter is passed through unchanged and read by StartDownload
                    // as the size label.
                    this.m_DownloadCommand = new RelayCommand(param => this.StartDownload(param));


                }

                return m_DownloadCommand;
            }
        }

        private RelayCommand m_PreviousCommand;
        public RelayCommand PreviousCommand
        {
            get
            {
                if (m_PreviousCommand == null)
                {
                    this.m_PreviousCommand = new RelayCommand(param => this.GetPreviousImage());


                }

                return m_PreviousCommand;
            }
        }

        private RelayCommand m_NextCommand;

        public RelayCommand NextCommand
        {
            get
            {
                if (m_NextCommand == null)
                {
                    this.m_NextCommand = new RelayCommand(param => this.GetNextImage());


                }

                return m_NextCommand;
            }
        }



        /// <summary>
        /// For UploadView 
        /// </summary>
        public void UploadView()
        {
            try
            {
                // The as-cast yields null when the lookup returns something other than an
                // UploadViewModel, and the whole step is then skipped.
                UploadViewModel uploadviewmodel = GetViewModelObjects("UploadViewModel") as UploadViewModel;
                if (uploadviewmodel != null)
                {
                    Type mytype = uploadviewmodel.GetType();
                    // Image is set before the initialiser runs so that the upload view opens on
                    // the picture shown here.
                    uploadviewmodel.Image = SourcePath;
                    // GetMethod with only a name finds the public method of that name, and Invoke
                    // with a null argument array calls it with no arguments.
                    mytype.GetMethod("InitialiseRightSideView").Invoke(uploadviewmodel, null);

                    FlickrViewModel flickrViewModel = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;
                    if (flickrViewModel != null)
                    {
                        // Collapsing and disabling the expander frees the screen for the upload
                        // view, and the full primary monitor width goes to SetRectangleWidth with
                        // false.
                        IsExpanded = false;
                        ExpanderEnabled = false;
                        int screenwidth = SystemInformation.PrimaryMonitorSize.Width;
                        flickrViewModel.SetRectangleWidth(screenwidth, false);
                        flickrViewModel = null;
                    }
                    uploadviewmodel = null;
                    mytype = null;
                }
            }
            catch (Exception e)
            {
                CLog.writeException(e.Message, e.TargetSite.ToString(), e, 0, null, null);
            }
        }


        /// <summary>
        /// For previous VIEW
        /// </summary>
        public void PreviousView()
        {
            try
            {
                // Proceeds only when the second slot of this instance's PanelList holds a panel;
                // ElementAt throws if the list has fewer than two entries, and the catch below
                // logs that.
                if (this.PanelList.ElementAt(1) != null)//Left

                {
                    // The collections are read from the instance the lookup returns, which is the
                    // one InitialiseRightSideView filled.
                    EnlargeViewModel enlargeviewmodel = GetViewModelObjects("EnlargeViewModel") as EnlargeViewModel;
                    if (enlargeviewmodel != null)
                    {
                        // The Enlarge flag picks which list view gets its collection back. For
                        // example, after opening from Explore the flag is ExploreEnlarge, so
                        // ExploreViewModel receives ExploreCollection and redraws through
                        // InitialiseRightSideViewBack. With an unrecognised flag no list view is
                        // restored, but the width below is still reset.
                        if (FlickrVariables.ProcessFlag == "ExploreEnlarge")
                        {
                            ExploreViewModel objExplore = GetViewModelObjects("ExploreViewModel") as ExploreViewModel;
                            if (objExplore != null)
                            {
                                objExplore.ExploreCollection = enlargeviewmodel.ExploreCollection;
                                objExplore.InitialiseRightSideViewBack();
                            }
                        }
                        else if (FlickrVariables.ProcessFlag == "ContactsEnlarge")
                        {
                            ContactsViewModel objContact = GetViewModelObjects("ContactsViewModel") as ContactsViewModel;
                            if (objContact != null)
                            {
                                objContact.PhotostreamCollection1 = enlargeviewmodel.ExploreCollection;
                                objContact.InitialiseRightSideViewBack();
                            }
                        }
                        else if (FlickrVariables.ProcessFlag == "MyPicturesEnlarge")
                        {
                            MyPicturesViewModel objMyPicture = GetViewModelObjects("MyPicturesViewModel") as MyPicturesViewModel;
                            if (objMyPicture != null)
                            {
                                // Local files travel in FileCollection, while all three photo
                                // lists travel in ExploreCollection.
                                objMyPicture.FilesList = enlargeviewmodel.FileCollection;
                                objMyPicture.InitialiseRightSideViewBack();
                            }
                        }
                        else if (FlickrVariables.ProcessFlag == "YouEnlarge")
                        {
                            PhotoViewModel objYou = GetViewModelObjects("PhotoViewModel") as PhotoViewModel;
                            if (objYou != null)
                            {
                                objYou.PhotostreamCollection = enlargeviewmodel.ExploreCollection;
                                objYou.InitialiseRightSideViewBack();
                            }
                        }

                        // Runs whatever the flag, as long as the Enlarge instance was found,
                        // returning the layout to the list width.
                        FlickrViewModel objFlickr = GetViewModelObjects("FlickrViewModel") as FlickrViewModel;
                        if (objFlickr != null)
                        {
                            // The list views use the primary screen width less MonitorSize,
                            // passed with true. This pairs with the full-width call made when
                            // opening upload.
                            int width = (SystemInformation.PrimaryMonitorSize.Width - FlickrVariables.MonitorSize);
                            objFlickr.SetRectangleWidth(width, true);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CLog.writeException(e.Message, e.TargetSite.ToString(), e, 0, null, null);
            }
        }


        /// <summary>
        /// Download the images explore or user gallery with  various size option
        /// </summary>
        /// <param name="param">width and height parameter</param>

        public void StartDownload(object param)
        {
            try
            {
                // Set before the download because DownloadData blocks the calling thread until all
                // bytes arrive.
                System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Wait);

                WebClient client = new WebClient();

                // The label is compared with the FlickrVariables size constants below, and an
                // unrecognised label falls back to Medium500Source.
                string sizeLabel = param.ToString();

                switch (sizeLabel)
                {
                    case FlickrVariables.SquareSize:
                        DownloadImage = DownloadPath.SquareSource;
                        break;
                    case FlickrVariables.ThumbSize:
                        DownloadImage = DownloadPath.ThumbSource;
                        break;
                    case FlickrVariables.SmallSize:
                        DownloadImage = DownloadPath.SmallSource;
                        break;
                    case FlickrVariables.MediumSize:
                        DownloadImage = DownloadPath.Medium500Source;
                        break;
                    case FlickrVariables.Medium640Size:
                        DownloadImage = DownloadPath.Medium640Source;
                        break;
                    case FlickrVariables.LargeSize:
                        DownloadImage = DownloadPath.LargeSource;
                        break;
                    default:
                        DownloadImage = DownloadPath.Medium500Source;
                        break;
                }

                // An empty URL for the chosen size also falls back to Medium500Source.
                if (DownloadImage == string.Empty || DownloadImage == "")
                {
                    DownloadImage = DownloadPath.Medium500Source;
                }

                // The data is fetched synchronously into memory and decoded with GDI+, so a
                // response that is not an image throws here, before any dialog appears.
                byte[] dat = client.DownloadData(DownloadImage);

                System.Drawing.Bitmap image = new System.Drawing.Bitmap(new MemoryStream(dat));

                // The last path segment becomes the suggested file name; for example, a URL ending
                // in /a/b/photo.jpg proposes photo.jpg.
                string[] strarry = DownloadImage.Split('/');


                var dlg = new Microsoft.Win32.SaveFileDialog();

                dlg.InitialDirectory = (Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
                dlg.FileName = strarry.LastOrDefault().ToString(); // Default file name
                dlg.DefaultExt = ".jpg"; // Default file extension
                // The filter only limits which files the dialog lists; it does not change how the
                // file is written.
                dlg.Filter = "Image files (*.bmp, *.jpg, *.png, *.jpeg)|*.bmp;*.jpg;*.png;*.jpeg|All files (*.*)|*.*";

                // Show save file dialog box
                Nullable<bool> result = dlg.ShowDialog();

                // Process save file dialog box results
                if (result == true)
                {
                    // Save document
                    string filename = dlg.FileName;
                    // Image.Save with only a path picks the encoder from the bitmap's own decoded
                    // format, so the extension typed in the dialog does not convert the image.
                    image.Save(filename);

                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
                }
                // The bitmap's GDI handle is released whether the picture was saved or not.
                image.Dispose();
            }
            catch (Exception e)
            {
                CLog.writeException(e.Message, e.TargetSite.ToString(), e, 0, null, null);
            }
        }

        //Get previous image

        public void GetPreviousImage()
        {
            try
            {
                // The current position is found by a linear scan for SourcePath, and the item
                // before it is then shown; index stays 0 when nothing matches.
                int index = 0;
                if (FlickrVariables.ProcessFlag == "MyPicturesEnlarge")
                {
                    for (int i = 0; i < FileCollection.Count; i++)
                    {
                        if (FileCollection[i].FilePath == SourcePath)
                        {
                            index = i;
                            break;
                        }
                    }

                    if ((index - 1) <= FileCollection.Count)
                    {
                        // Only the path and file name change for local files, so Description, Tags
                        // and DownloadPath keep their previous values.
                        SourcePath = FileCollection[index - 1].FilePath;
                        Title = FileCollection[index - 1].FileName;
                    }
                }
                else
                {
                    for (int i = 0; i < ExploreCollection.Count; i++)
                    {
                        if (ExploreCollection[i].Medium500Source == SourcePath)
                        {
                            index = i;
                            break;
                        }
                    }

                    if ((index - 1) <= ExploreCollection.Count)
                    {
                        // All display properties move together so that the title, description,
                        // tags and download source describe the same Photo.
                        SourcePath = ExploreCollection[index - 1].Medium500Source ;
                        DownloadPath = ExploreCollection[index - 1];
                        Title = ExploreCollection[index - 1].Title;
                        Description = ExploreCollection[index - 1].PhotoDescription;
                        Tags = ExploreCollection[index - 1].PhotoTags;
                    }
                }

                // For example, moving from index 1 to 0 gives index - 1 == 0 and hides the
                // previous arrow. The next arrow is shown unconditionally, since a step back
                // leaves an item after the new one.
                if ((index - 1) == 0)
                {
                    PrevEnable = Visibility.Hidden;
                }
                NextEnable = Visibility.Visible;

            }
            catch (Exception e)
            {
                CLog.writeException(e.Message, e.TargetSite.ToString(), e, 0, null, null);
            }
        }


        //Get next image
        public void GetNextImage()
        {
            try
            {
                // images holds the list length so that the arrow test after the branch works for
                // either list.
                int images = 0;
                int index = 0;
                if (FlickrVariables.ProcessFlag == "MyPicturesEnlarge")
                {
                    images = FileCollection.Count;
                    for (int i = 0; i < images; i++)
                    {
                        if (FileCollection[i].FilePath == SourcePath)
                        {
                            index = i;
                            break;
                        }
                    }

                    if ((index + 1) <= FileCollection.Count)
                    {
                        SourcePath = FileCollection[index + 1].FilePath;
                        Title = FileCollection[index + 1].FileName;
                    }
                }
                else
                {
                    images = ExploreCollection.Count;

                    for (int i = 0; i < images; i++)
                    {
                        if (ExploreCollection[i].Medium500Source == SourcePath)
                        {
                            index = i;
                            break;
                        }
                    }

                    if ((index + 1) <= ExploreCollection.Count)
                    {
                        SourcePath = ExploreCollection[index + 1].Medium500Source;
                        DownloadPath = ExploreCollection[index + 1];
                        Title = ExploreCollection[index + 1].Title;
                        Description = ExploreCollection[index + 1].PhotoDescription;
                        Tags = ExploreCollection[index + 1].PhotoTags;
                    }
                }

                // Next stays visible only if another item follows the new one. With 5 images,
                // moving from index 2 to 3 gives 2 < 3, so it stays; moving from 3 to 4 gives 3 <
                // 3, which is false, so it is hidden.
                if (index < images - 2)
                {
                    NextEnable = Visibility.Visible;
                }
                else
                {
                    NextEnable = Visibility.Hidden;
                }

                // After a step forward there is an earlier item, so the previous arrow is shown
                // unconditionally.
                PrevEnable = Visibility.Visible;

                if (index == images - 1)
                {
                    index--;
                }
            }
            catch (Exception e)
            {
                CLog.writeException(e.Message, e.TargetSite.ToString(), e, 0, null, null);
            }
        }

        /// <summary>
        /// Records where the opening image sits in the active list, matching SourcePath the same
        /// way the navigation methods do. A null or empty list leaves getfirstenlargeindex
        /// untouched.
        /// </summary>
        public void GetFirstEnlargeImagePosition()
        {
            try
            {
                // Any flag other than MyPicturesEnlarge means a Photo list, matching the split the
                // navigation methods use.
                if (FlickrVariables.ProcessFlag != "MyPicturesEnlarge")
                {
                    if (ExploreCollection != null && ExploreCollection.Count > 0)
                    {
                        for (int i = 0; i < ExploreCollection.Count; i++)
                        {
                            if (ExploreCollection[i].Medium500Source == SourcePath)
                            {
                                getfirstenlargeindex = i;
                                break;
                            }
                        }
                    }
                }
                else if (FileCollection != null && FileCollection.Count > 0)
                {
                    for (int i = 0; i < FileCollection.Count; i++)
                    {
                        if (FileCollection[i].FilePath == SourcePath)
                        {
                            getfirstenlargeindex = i;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CLog.writeException(e.Message, e.TargetSite.ToString(), e, 0, null, null);
            }
        }


        private void Collection(ExploreViewModel test)
        {
            exploreCollection.Clear();

            foreach (Photo photo in test.ExploreCollection)
            {
                exploreCollection.Add(photo);
            }

        }


        /// <summary>
        /// Local files for MyPictures mode. Like ExploreCollection, it is pointed at the source
        /// view model's FilesList rather than filled item by item.
        /// </summary>
        private ObservableCollection<FileDetail> fileCollection = new ObservableCollection<FileDetail>();
        public ObservableCollection<FileDetail> FileCollection
        {
            get { return fileCollection; }
            private set { fileCollection = value; }
        }

        /// <summary>
        /// Method is to load the EnlargeViewModel into the PanelList of the 
        /// AggregateTileViewModel so that it gets loaded in the view.
        /// </summary>
        public void InitialiseRightSideView()
        {
            try
            {
                // The size labels offered for download are the static FlickrVariables.CmbItems
                // list itself.
                CmbItems = FlickrVariables.CmbItems;
                EnlargeViewModel enlargeviewmodel = GetViewModelObjects("EnlargeViewModel") as EnlargeViewModel;
                if (enlargeviewmodel != null)
                {
                    // The flag names the list the user came from. Each branch copies that list's
                    // collection reference onto the looked-up instance and rewrites the flag to
                    // its Enlarge form, which the navigation methods and PreviousView test later.
                    // A second call matches none of these branches and keeps the collection
                    // already set.
                    if (FlickrVariables.ProcessFlag == "Explore")
                    {
                        ExploreViewModel objexplore = GetViewModelObjects("ExploreViewModel") as ExploreViewModel;
                        if (objexplore != null)
                        {
                            enlargeviewmodel.ExploreCollection = objexplore.ExploreCollection;
                            FlickrVariables.ProcessFlag = "ExploreEnlarge";
                        }
                    }
                    else if (FlickrVariables.ProcessFlag == "Contact")
                    {
                        ContactsViewModel objContact = GetViewModelObjects("ContactsViewModel") as ContactsViewModel;
                        if (objContact != null)
                        {
                            enlargeviewmodel.ExploreCollection = objContact.PhotostreamCollection1;
                            FlickrVariables.ProcessFlag = "ContactsEnlarge";
                        }
                    }
                    else if (FlickrVariables.ProcessFlag == "MyPictures")
                    {
                        MyPicturesViewModel objMyPicture = GetViewModelObjects("MyPicturesViewModel") as MyPicturesViewModel;
                        if (objMyPicture != null)
                        {
                            enlargeviewmodel.FileCollection = objMyPicture.FilesList;
                            FlickrVariables.ProcessFlag = "MyPicturesEnlarge";
                        }
                    }
                    else if (FlickrVariables.ProcessFlag == "You")
                    {
                        PhotoViewModel objYou = GetViewModelObjects("PhotoViewModel") as PhotoViewModel;
                        if (objYou != null)
                        {
                            enlargeviewmodel.ExploreCollection = objYou.PhotostreamCollection;
                            FlickrVariables.ProcessFlag = "YouEnlarge";
                        }
                    }

                    // Putting the instance into the Right slot of the host's PanelList is what
                    // makes the view display it; a null or empty PanelList leaves the display
                    // unchanged.
                    if (m_AggregateTileBaseViewModel.PanelList != null)
                    {
                        if (m_AggregateTileBaseViewModel.PanelList.Count > 0)
                        {
                            m_AggregateTileBaseViewModel.PanelList[(int)(AggregateTileBaseViewModel.PanelPosition.Right)] = enlargeviewmodel;
                        }
                    }
                    // Runs after the collection and flag are set, since it reads both to locate
                    // SourcePath.
                    GetFirstEnlargeImagePosition();
                    // For example, with 5 photos, index 0 shows only the next arrow, index 4 only
                    // the previous arrow, and index 2 both.
                    if (getfirstenlargeindex == 0)
                    {
                        PrevEnable = Visibility.Hidden;
                        NextEnable = Visibility.Visible;
                    }
                    else if (getfirstenlargeindex == ExploreCollection.Count - 1 && FlickrVariables.ProcessFlag != "MyPicturesEnlarge")
                    {
                        PrevEnable = Visibility.Visible;
                        NextEnable = Visibility.Hidden;
                    }
                    else if (getfirstenlargeindex == FileCollection.Count - 1 && FlickrVariables.ProcessFlag == "MyPicturesEnlarge")
                    {
                        PrevEnable = Visibility.Visible;
                        NextEnable = Visibility.Hidden;
                    }
                    else
                    {
                        PrevEnable = Visibility.Visible;
                        NextEnable = Visibility.Visible;
                    }

                    // A one-item list overrides the choice above, which for index 0 would
                    // otherwise leave the next arrow visible with nothing after it.
                    if (ExploreCollection.Count == 1 && FlickrVariables.ProcessFlag != "MyPicturesEnlarge")
                    {
                        PrevEnable = Visibility.Hidden;
                        NextEnable = Visibility.Hidden;
                    }
                    else if (FileCollection.Count == 1 && FlickrVariables.ProcessFlag == "MyPicturesEnlarge")
                    {
                        PrevEnable = Visibility.Hidden;
                        NextEnable = Visibility.Hidden;
                    }

                    // The tooltips and tags label are refreshed from objAPI on each call, each by
                    // its fixed key.
                    NextToolTip = objAPI.RetrieveCultureInfo("Next");
                    PrevToolTip = objAPI.RetrieveCultureInfo("Previous");
                    BackToolTip = objAPI.RetrieveCultureInfo("Back");
                    DownloadToolTip = objAPI.RetrieveCultureInfo("Download");
                    TagsText = objAPI.RetrieveCultureInfo("Tags");

                    // In MyPictures mode the upload button is shown and the download size wrap
                    // collapsed; the photo list modes do the reverse.
                    if (FlickrVariables.ProcessFlag == "MyPicturesEnlarge")
                    {
                        if (FlickrVariables.Token != string.Empty || FlickrVariables.Token != "")
                        {
                            UploadVisible = Visibility.Visible;
                            UploadToolTip = objAPI.RetrieveCultureInfo("Upload");
                        }
                        DownloadWrapVisible = Visibility.Collapsed;
                    }
                    else
                    {
                        UploadVisible = Visibility.Collapsed;
                        DownloadWrapVisible = Visibility.Visible;
                    }

                    enlargeviewmodel = null;

                }
            }
            catch (Exception e)
            {
                CLog.writeException(e.Message, e.TargetSite.ToString(), e, 0, null, null);
            }
        }

        #endregion
    }
}
