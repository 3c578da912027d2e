/*
 * Drives a photo upload form. Bindable properties hold the title, description, image path, tags,
 * privacy choices and labels looked up through objApi.RetrieveCultureInfo. InitialiseRightSideView
 * fills the labels, sizes the grid and places this view model in the right-hand slot of the
 * aggregate view model's panel list. UploadtoFlickr stores the command parameter and starts a
 * BackgroundWorker. DoWork validates the path, reads the file bytes, checks their size and calls
 * Uploader.UploadPhoto, and the completion handler hides the progress bar and frees the worker for
 * the next upload. CheckedCommand keeps the privacy enums in step with the check boxes.
 */
using System;
using System.Net;
using System.Linq;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Evritra.SimpleTapAddOns.FlickrNS.Command;
using System.Collections.ObjectModel;
using System.ComponentModel;
using IsFamily = Evritra.SimpleTapAddOns.FlickrNS.Model.Uploader.IsFamily;
using IsFriend = Evritra.SimpleTapAddOns.FlickrNS.Model.Uploader.IsFriend;
using IsPublic = Evritra.SimpleTapAddOns.FlickrNS.Model.Uploader.IsPublic;
using Evritra.SimpleTapAddOns.FlickrNS.View;
using Evritra.TVT.Core.Logging;
namespace Evritra.SimpleTapAddOns.FlickrNS.ViewModel
{
    /// <summary>
    /// View Model class for the UploadPage.
    /// </summary>
    public class UploadViewModel : AggregateTileBaseViewModel, IDataErrorInfo
    {
        #region Constants

        /// <summary>
        /// Texts of the two TheList entries; FriendString and FamilyString are also the culture
        /// keys for the Friend and Family labels.
        /// </summary>
        public const string FriendString = "Friend";

        public const string FamilyString = "Family";

        /// <summary>
        /// These names are passed to OnPropertyChanged by the matching setters, and each equals its
        /// property's name, so a renamed property needs its string changed here as well.
        /// </summary>
        public const string TheListString = "TheList";

        /// <summary>
        /// Also used as the culture key for the Image label in InitialiseRightSideView.
        /// </summary>
        public const string ImageString = "Image";

        public const string IsPublicString = "Is_Public";

        public const string IsFamilyString = "Is_Family";

        public const string IsFriendString = "Is_Friend";

        public const string ImageErrorString = "ImageError";

        public const string UploadResultString = "UploadResult";

        public const string UploadEnabledString = "UploadEnabled";

        public const string TitleTextString = "TitleText";

        public const string DescriptionTextString = "DescriptionText";

        public const string ImageTextString = "ImageText";

        public const string ViewTextString = "ViewText";

        public const string PublicTextString = "PublicText";

        public const string FamilyTextString = "FamilyText";

        public const string FriendTextString = "FriendText";

        public const string TagsTextString = "TagsText";

        public const string UploadTextString = "UploadText";

        public const string HeadeTextString = "HeaderText";

        public const string SizeErrorTextString = "SizeErrorText";

        public const string EmptyErrorTextString = "EmptyErrorText";

        public const string TypeErrorTextString = "TypeErrorText";

        /// <summary>
        /// Carries the name of the IsCheckEnabled property; both its setter and CheckChangedEvent
        /// raise it.
        /// </summary>
        public const string IsEnabledString = "IsCheckEnabled";

        public const string IscheckedSting = "Ischecked";

        public const string IsFamilycheckedString = "IsFamilychecked";

        public const string IsFriendcheckedString = "IsFriendchecked";

        public const string GridWidthString = "GridWidth";

        public const string UnexpectedString = "Unexpected property being validated on Upload: ";

        /// <summary>
        /// Culture keys for the two messages ValidateImage can produce: one for an empty path and
        /// one for an unsupported file extension.
        /// </summary>
        public const string ImagecannotbeEmptyString = "ImagecannotbeEmpty";

        public const string ImageTypeString = "Imagetype";

        /// <summary>
        /// Returned by BindingViewModel; the text pairs the InitialiseRightSideView method name
        /// with this class name, separated by a comma.
        /// </summary>
        public const string BindingVM = "InitialiseRightSideView,UploadViewModel";

        public const string CultureImage = "Image";

        /// <summary>
        /// Culture keys: CultureViewTo, CulturePublic, CultureTags, CultureUploadHeader and
        /// CultureUpload are looked up in InitialiseRightSideView, and CultureTags is also the name
        /// the Tags setter raises.
        /// </summary>
        public const string CultureViewTo = "ViewTo";

        public const string CulturePublic = "Public";

        public const string CultureFamily = "Family";

        public const string CultureFriend = "Friend";

        public const string CultureTags = "Tags";

        public const string CultureUploadHeader = "FlickrUpload";

        public const string CultureUpload = "Upload";

        public const string CultureUploadSuccess = "UploadSuccess";

        /// <summary>
        /// Upper limit for GridWidth: InitialiseRightSideView uses the control width when it is
        /// narrower than this, and 550 otherwise.
        /// </summary>
        public const int GridWidthSize = 550;

        /// <summary>
        /// Culture key for the oversize message that IsValidSize writes to both ImageError and
        /// SizeErrorText.
        /// </summary>
        public const string CultureImageSize = "ImageSize";

        /// <summary>
        /// Fixed text returned by IDataErrorInfo.Error, whatever the form holds.
        /// </summary>
        public const string ImageRequired = "Image is Required field";

        public const int SleepSeconds = 30000;

        public const int SleepSecondsIncrement = 100;

        /// <summary>
        /// TheValue of the two TheList entries: 1 for the Friend entry and 2 for the Family entry.
        /// </summary>
        public const int FriendValue = 1;

        public const int FamilyValue = 2;
        #endregion

        #region Fields
        string m_title;

        /// <summary>
        /// Backing store written by the private setter; the getter replaces it with a fresh
        /// two-entry list on every read.
        /// </summary>
        ObservableCollection<BoolStringClass> m_TheList;

        string m_Description;

        string m_Image;

        /// <summary>
        /// Plain flags behind Is_Public, Is_Friend and Is_Family; the upload path reads the
        /// IsPublic, IsFriend and IsFamily enums instead.
        /// </summary>
        bool m_Is_Public;

        bool m_Is_Friend;

        bool m_Is_Family;

        string m_Tags;

        string m_ClassName;

        string m_MethodName;

        /// <summary>
        /// Last validation message; cleared at the start of every GetValidationError call and set
        /// by ValidateImage or IsValidSize.
        /// </summary>
        string m_ImageError;

        /// <summary>
        /// Message shown after an upload; it is emptied by InitialiseRightSideView and
        /// UploadtoFlickr, and set to null by DoWork until the uploader's result is copied in.
        /// </summary>
        private string m_UploadResult = null;

        /// <summary>
        /// True while the upload button may be used; DoWork clears it for the length of an attempt.
        /// </summary>
        private bool m_UploadEnabled = true;

        /// <summary>
        /// The UploadCommandParameters instance handed to UploadtoFlickr; DoWork casts it back on
        /// each read.
        /// </summary>
        private object m_Parameter;

        private string m_TitleText;

        private string m_DescriptionText;

        private string m_ImageText;

        private string m_ViewText;

        private string m_PublicText;

        private string m_FriendText;

        private string m_FamilyText;

        private string m_TagsText;

        private string m_UploadText;

        private string m_HeaderText;

        private string m_SizeErrorText;

        private string m_EmptyErrorText;

        private string m_TypeErrorText;

        private bool m_IsCheckEnabled;

        /// <summary>
        /// Starts true, and m_IsPublic starts at IsPublic.Yes, matching the state CheckChangedEvent
        /// sets for a ticked public box; m_IsCheckEnabled defaults to false, so the friend and
        /// family boxes start disabled.
        /// </summary>
        private bool m_Ischecked = true;

        private bool m_IsFamilychecked;

        private bool m_IsFriendchecked;

        private UploadCommandParameters m_objUploadCommandParameters;

        private IsFamily m_IsFamily;

        private IsFriend m_IsFriend;

        private IsPublic m_IsPublic = IsPublic.Yes;

        /// <summary>
        /// Set by InitialiseRightSideView to the control width, capped at GridWidthSize.
        /// </summary>
        private double m_GridWidth;

        /// <summary>
        /// Owner whose PanelList receives this instance. It is null when the parameterless
        /// constructor was used, which makes InitialiseRightSideView throw at its last step.
        /// </summary>
        private AggregateTileBaseViewModel m_AggregateViewModel;

        /// <summary>
        /// Used here only for culture lookups; DoWork makes a separate FlickrAPI for the token
        /// request.
        /// </summary>
        FlickrAPI objApi = new FlickrAPI();

        /// <summary>
        /// Created on the first read of CheckedCommand and reused after that.
        /// </summary>
        private RelayCommand m_CheckedCommand;

        /// <summary>
        /// Non-null while an upload is running. UploadtoFlickr starts a new worker only when this
        /// is null, and the completion handler sets it back to null.
        /// </summary>
        private BackgroundWorker worker;
        #endregion

        #region Properties
       

        public string Title
        {

            get
            {

                return m_title;
            }

        set
        {
                  m_title=value;
            OnPropertyChanged("Title");
            }

        }

      public ObservableCollection<BoolStringClass> TheList
{

            get
            {

                // A new list is built on every read, so any change made to the returned collection
                // is lost at the next get.
                m_TheList = new ObservableCollection<BoolStringClass>();

                m_TheList.Add(new BoolStringClass { TheText =FriendString, TheValue = FriendValue });

                m_TheList.Add(new BoolStringClass { TheText = FamilyString, TheValue = FamilyValue });

                return m_TheList;
            }

            // Stores the list and raises TheList's change notification, though the getter rebuilds
            // the list rather than returning the stored one.
            private set

            {

                m_TheList = value;

                OnPropertyChanged(TheListString);
            }

        }

      public string Description
{

            get
            {

                return m_Description;
            }

            set
            {

                m_Description = value;

                OnPropertyChanged("Description");
            }

        }

        public string Image
        {

            get
            {

                return m_Image;
            }
            set
            {

                m_Image = value;

                OnPropertyChanged("Image");
            }

        }

      public bool Is_Public
      {

            get
            {

                return m_Is_Public;
            }

            set
            {

                m_Is_Public = value;

                OnPropertyChanged(IsPublicString);
            }

        }

        public bool Is_Friend
        {

            get
            {

                return m_Is_Friend;
            }

            set
            {

                m_Is_Friend = value;

                OnPropertyChanged(IsFriendString);
            }

        }

        public bool Is_Family
        {

            get
            {

                return m_Is_Family;
            }

            set
            {
                m_Is_Family = value;
                OnPropertyChanged(IsFamilyString);
            }

        }

        public string Tags
        {

            get
            {

                return m_Tags;
            }

            set
            {

                m_Tags = value;

                // Raises CultureTags, whose value "Tags" equals this property's name.
                OnPropertyChanged(CultureTags);
            }

        }

        /// <summary>
        /// Stores the value without raising change notification, as MethodName below does.
        /// </summary>
        public string ClassName
        {

            get 
                {

                return m_ClassName;
            }

           set
            {

                m_ClassName=value;
            }
        }

        public string MethodName
        {

            get
            {
                return m_MethodName;
            }

          set
            {

                m_MethodName=value;
            }
        }

        public string ImageError
        {

            get
            {

                return m_ImageError;
            }

            set
            {

                m_ImageError = value;

                OnPropertyChanged(ImageErrorString);
            }

        }

        public string UploadResult
        {

            get
            {

                return m_UploadResult;
            }

            set
            {

                m_UploadResult = value;

                OnPropertyChanged(UploadResultString);
            }

        }

        public bool UploadEnabled
        {

            get
            {

                return m_UploadEnabled;
            }

            set
            {

                m_UploadEnabled = value;

                OnPropertyChanged(UploadEnabledString);
            }

        }

        /// <summary>
        /// Set by UploadtoFlickr and read back by DoWork; it raises no change notification.
        /// </summary>
        public object Parameter
        {

            get
            {

                return m_Parameter;
            }

            set
            {

                m_Parameter = value;
            }

        }

        public string TitleText
        {

            get
            {

                return m_TitleText;
            }

            set
            {

                m_TitleText = value;

                OnPropertyChanged(TitleTextString);
            }

        }

        public string DescriptionText
        {

            get
            {

                return m_DescriptionText;
            }

            set
            {

                m_DescriptionText = value;

                OnPropertyChanged(DescriptionTextString);
            }

        }

        public string ImageText
        {

            get
            {

                return m_ImageText;
            }

            set
            {

                m_ImageText = value;

                OnPropertyChanged(ImageTextString);
            }

        }

        public string ViewText
        {

            get
            {

                return m_ViewText;
            }

            set
            {

                m_ViewText = value;

                OnPropertyChanged(ViewTextString);
            }

        }

        public string PublicText
        {

            get
            {

                return m_PublicText;
            }

            set
            {

                m_PublicText = value;

                OnPropertyChanged(PublicTextString);
            }

        }

        public string FriendText
        {

            get
            {

                return m_FriendText;
            }

            set
            {

                m_FriendText = value;

                OnPropertyChanged(FriendTextString);
            }

        }

        public string FamilyText
        {

            get
            {

                return m_FamilyText;
            }

            set
            {

                m_FamilyText = value;

                OnPropertyChanged(FamilyTextString);
            }

        }

        public string TagsText
        {

            get
            {

                return m_TagsText;
            }

            set
            {

                m_TagsText = value;

                OnPropertyChanged(TagsTextString);
            }

        }

        public string UploadText
        {

            get
            {

                return m_UploadText;
            }

            set
            {

                m_UploadText = value;

                OnPropertyChanged(UploadTextString);
            }

        }

        public string HeaderText
        {

            get
            {

                return m_HeaderText;
            }

            set
            {

                m_HeaderText = value;

                OnPropertyChanged(HeadeTextString);
            }

        }

        public string SizeErrorText
        {

            get
            {

                return m_SizeErrorText;
            }

            set
            {

                m_SizeErrorText = value;

                OnPropertyChanged(SizeErrorTextString);
            }

        }

        public string EmptyErrorText
        {

            get
            {

                return m_EmptyErrorText;
            }

            set
            {

                m_EmptyErrorText = value;

                OnPropertyChanged(EmptyErrorTextString);
            }

        }

        public string TypeErrorText
        {

            get
            {

                return m_TypeErrorText;
            }

            set
            {

                m_TypeErrorText = value;

                OnPropertyChanged(TypeErrorTextString);
            }

        }

        public bool IsCheckEnabled
        {

            get
            {

                return m_IsCheckEnabled;
            }

            set
            {

                m_IsCheckEnabled = value;

                OnPropertyChanged(IsEnabledString);
            }

        }

        public bool Ischecked
        {

            get
            {

                return m_Ischecked;
            }

            set
            {

                m_Ischecked = value;

                OnPropertyChanged(IscheckedSting);
            }

        }

        public bool IsFamilychecked
        {

            get
            {

                return m_IsFamilychecked;
            }

            set
            {

                m_IsFamilychecked = value;

                OnPropertyChanged(IsFamilycheckedString);
            }

        }

        public bool IsFriendchecked
        {

            get
            {

                return m_IsFriendchecked;
            }

            set
            {

                m_IsFriendchecked = value;

                OnPropertyChanged(IsFriendcheckedString);
            }

        }

        /// <summary>
        /// Stored without notification; the upload path reads Parameter, not this property.
        /// </summary>
        public UploadCommandParameters ObjUploadCommandParameters
        {

            get
            {

                return m_objUploadCommandParameters;
            }

            set
            {

                m_objUploadCommandParameters = value;
            }

        }

        /// <summary>
        /// The three privacy enums raise no change notification. CheckChangedEvent and a successful
        /// DoWork set them, and DoWork passes them to UploadPhoto.
        /// </summary>
        public IsFamily IsFamily
        {

            get
            {

                return m_IsFamily;
            }

            set
            {

                m_IsFamily = value;
            }

        }

        public IsFriend IsFriend
        {

            get
            {

                return m_IsFriend;
            }

            set
            {

                m_IsFriend = value;
            }

        }
        public IsPublic IsPublic
        {

            get
            {

                return m_IsPublic;
            }

            set
            {

                m_IsPublic = value;
            }

        }

        public double GridWidth
        {

            get
            {

                return m_GridWidth;
            }

            set
            {

                m_GridWidth = value;

                OnPropertyChanged(GridWidthString);
            }

        }

        #endregion
        #region ctor

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public UploadViewModel()
        {

        }

        /// <summary>
        /// Constructor for initiating IUILoaderAccess.
        /// </summary>
        /// <param name="aggregateViewModel">AggregateViewModel ref required for UserControl</param>
        public UploadViewModel(AggregateTileBaseViewModel aggregateViewModel)
        {
            try
            {
                // Keeps the owner whose PanelList InitialiseRightSideView writes to.
                m_AggregateViewModel = aggregateViewModel;
            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Captures the exception and sets the Error message.
        /// </summary>
        /// <param name="propertyName">propertyName</param>
        /// <returns>Set Error Message</returns>
        private string GetValidationError(string propertyName)
        {
           // Cleared first, so a property without a case below returns null; IsValid treats that
           // null as an error because it compares with string.Empty.
           ImageError = null;

            try
            {
                if (Array.IndexOf(ValidatedProperties, propertyName) < 0)
                {

                    ImageError = null;
                }

                // Only "Image" has a check. ValidateImage returns string.Empty for a good path,
                // which IsValid reads as valid.
                switch (propertyName)
                {
                    case "Image":

                        ImageError = ValidateImage();
                        break;
                }
            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }

            // Returns through the ImageError property, so the message is also raised as a property
            // change.
            return ImageError;
        }

       /// <summary>
        /// IsStringMissing method - This method checks for empty string validation
       /// </summary>
        /// <param name="value"></param>
       /// <returns> Returns whether the value is empty or not</returns>
        static bool IsStringMissing(string value)
        {
            // Null, "" and whitespace-only text all count as missing; for example "   " trims to
            // "" and returns true.
            return string.IsNullOrEmpty(value) || value.Trim() == string.Empty;
        }

        /// <summary>
        /// ValidateImage method- This method checks for empty string and invalid
        /// </summary>
        /// <returns> Returns the image is empty or invalid</returns>
        private string ValidateImage()
        {
            // Starts as string.Empty, the value IsValid reads as no error, so an exception thrown
            // before either message is assigned leaves the image counted as valid.
            string errorString = string.Empty;
            try
            {
                if (IsStringMissing(Image))
                {
                    
                    // The empty-path message is both published through EmptyErrorText and
                    // returned.
                    EmptyErrorText = objApi.RetrieveCultureInfo(ImagecannotbeEmptyString);
                    errorString= objApi.RetrieveCultureInfo(ImagecannotbeEmptyString);
                }
                else if (!m_Image.ToString().ToLower().EndsWith(".jpg") && !m_Image.ToString().ToLower().EndsWith(".bmp") && !m_Image.ToString().ToLower().EndsWith(".jpeg") && !m_Image.ToString().ToLower().EndsWith(".png"))
                {
                    // Reached when the lower-cased path ends in none of .jpg, .jpeg, .bmp or .png.
                    // For example "Photo.JPG" passes as ".jpg", while "photo.gif" gets this
                    // message.
                    TypeErrorText = objApi.RetrieveCultureInfo(ImageTypeString);
                    errorString = objApi.RetrieveCultureInfo(ImageTypeString);
                }
            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }

            return errorString;
        }
        #endregion

        public string BindingViewModel
        {

            get
            {

                return BindingVM;
            }

        }


        /// <summary>
        /// Initializes all the required variables for the Upload page
        /// </summary>
        public void InitialiseRightSideView()
        {
            try
            {
                // Clears any message left by an earlier upload before the form is shown.
                UploadResult = string.Empty;
                FlickrVariables.ProcessFlag = CultureUpload;

                // Label texts come from the culture lookup; "Title" and "Description" are passed
                // as literals, and the rest go through the constants above.
                TitleText = objApi.RetrieveCultureInfo("Title");

                DescriptionText = objApi.RetrieveCultureInfo("Description");

                ImageText = objApi.RetrieveCultureInfo(ImageString);

                ViewText = objApi.RetrieveCultureInfo(CultureViewTo);

                PublicText = objApi.RetrieveCultureInfo(CulturePublic);

                FriendText = objApi.RetrieveCultureInfo(FriendString);

                FamilyText = objApi.RetrieveCultureInfo(FamilyString);

                TagsText = objApi.RetrieveCultureInfo(CultureTags);

                HeaderText = objApi.RetrieveCultureInfo(CultureUploadHeader);

                UploadText = objApi.RetrieveCultureInfo(CultureUpload);

                
                // Caps the grid at GridWidthSize: a control width of 800 gives 550, and one of 400
                // gives 400.
                if (UserControlWidth >= GridWidthSize)
                {
                    GridWidth = GridWidthSize;
                }
                else
                {
                    GridWidth = UserControlWidth;
                }

                // Puts this instance in the owner's PanelList at the numeric value of the Right
                // member. With the parameterless constructor this throws into the catch after the
                // labels and width are already set.
                m_AggregateViewModel.PanelList[Convert.ToInt32(AggregateTileBaseViewModel.PanelPosition.Right)] = this;

            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }

        }

        /// <summary>
        /// Validates that all properties in the 
        /// validatedProperties have valid data.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Starts false, so an empty ValidatedProperties reports invalid.
                bool result = false;
                // Each pass overwrites result, so the returned value is that of the last property;
                // with only "Image" listed, it is the image check alone.
                foreach (string property in ValidatedProperties)
                {
                    // Anything other than string.Empty, null included, counts as an error.
                    if (string.Empty != GetValidationError(property))
                    {
                        result=false;
                    }
                    else
                    {
                        result = true;
                    }

                }
                return result;
            }
        }

        /// <summary>
        /// Validates the image size
        /// </summary>
        /// <param name="imagesize">imagesize</param>
        /// <returns>bool</returns>
        public bool IsValidSize(byte[] imagesize)
        {

            // Defaults to valid and only the length check below sets it false; a null array throws
            // into the catch with result still true.
            bool result = true;
            try
            {
                // UploadImageSize is 2 MB (2 x 1024 x 1024); a file of exactly that length still
                // passes, one byte more fails.
                if (imagesize.Length > FlickrVariables.UploadImageSize)
                {
                    // The oversize message goes to ImageError and SizeErrorText alike.
                    ImageError = objApi.RetrieveCultureInfo(CultureImageSize);
                
                    SizeErrorText = objApi.RetrieveCultureInfo(CultureImageSize);

                    result = false;
                }
            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }
            
                return result;
            
        }

        /// <summary>
        /// Assigns the values which were given by the user and starts the backgroundworker
        /// </summary>
        /// <param name="parameter">parameter</param>
        public void UploadtoFlickr(object parameter)
        {

            try
            {

                // Stored even when no new upload starts below.
                Parameter = parameter;
                UploadResult = string.Empty;

                // A non-null worker means an upload is still running, so the call starts nothing;
                // worker_RunWorkerCompleted sets it back to null.
                if (worker == null)
                {

                    worker = new BackgroundWorker();
                    // Handlers are attached before RunWorkerAsync starts DoWork on a background
                    // thread.
                    worker.DoWork += new DoWorkEventHandler(DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                    worker.RunWorkerAsync();

                }
            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }
        }

        #region IDataErrorInfo Members

        string IDataErrorInfo.Error
        {
            get
            {
                // Always the fixed ImageRequired text, whatever the form holds.
                return ImageRequired;
            }

        }


        /// <param name="columnName">Name of the Column</param>
        /// <returns>null</returns>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                // Returns null for every column, so bindings using data-error validation see no
                // per-property error; validation runs through IsValid instead.
                return null;
            }

        }

        /// <summary>
        /// Gets the command that handles changes of the public check box.
        /// </summary>
        public RelayCommand CheckedCommand
        {
            get
            {
                if (m_CheckedCommand == null)
                {
                    // The command parameter is ignored. CheckChangedEvent reads Ischecked, so the
                    // check box binding must have updated it before the command runs.
                    m_CheckedCommand = new RelayCommand(param => CheckChangedEvent());
                }

                return m_CheckedCommand;
            }
        }


        /// <summary>
        /// Updates the privacy settings when the public check box changes.
        /// </summary>
        private void CheckChangedEvent()
        {
            try
            {
                // A ticked public box forces the private options off: the friend and family boxes
                // are disabled and unticked, and the enums become No, No and Yes.
                if (Ischecked)
                {
                    IsCheckEnabled = false;

                    IsFamilychecked = false;

                    IsFriendchecked = false;

                    IsFamily = IsFamily.No;

                    IsFriend = IsFriend.No;
                    
                    IsPublic = IsPublic.Yes;

                    OnPropertyChanged(IsEnabledString);

                   
                }
                else
                {
                    // An unticked public box enables the friend and family boxes and turns their
                    // ticks into the enums. For example, friend ticked and family not gives
                    // IsFriend.Yes, IsFamily.No and IsPublic.No.
                    IsCheckEnabled = true;
                    // The enums follow the boxes only when this command runs; the IsFamilychecked
                    // and IsFriendchecked setters do not change them.
                    if (IsFamilychecked)
                    {
                        IsFamily = IsFamily.Yes;
                    }
                    else
                    {
                        IsFamily = IsFamily.No;
                    }

                    if (IsFriendchecked)
                    {
                        IsFriend = IsFriend.Yes;
                    }
                    else
                    {
                        IsFriend = IsFriend.No;
                    }

                    IsPublic = IsPublic.No;

                    OnPropertyChanged(IsEnabledString);
                }
            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }
        }


        /// <summary>
        /// Is called when the backgroundworker thread has ruun to completion
        /// </summary>
        /// <param name="sender">Sender of the method</param>
        /// <param name="e">Event Arguments</param>
        public void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

                // Runs after DoWork ends, whatever its outcome, since DoWork catches its own
                // exceptions.
                SetProgressBarVisibility(false);
                // The image path is cleared after every attempt, failed ones included; DoWork
                // clears the other fields only on success.
                Image = string.Empty;
                // Frees the slot so the next UploadtoFlickr call creates and starts a new worker.
                worker = null;

            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }

        }

        #region IDataWork Members

        /// <summary>
        /// DoWork method for the background worker
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">events</param>
        public void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                
                // Runs on the worker thread; the completion handler turns the progress bar back
                // off.
                SetProgressBarVisibility(true);

                UploadResult = null;

                // The uploader's static message is emptied first, so the value copied into
                // UploadResult after UploadPhoto comes only from this attempt.
                Uploader.UploadResult = string.Empty;
                

                Uploader objUpload = new Uploader();

                // Used only to read the image bytes through DownloadData.
                WebClient client = new WebClient();

                // Copies the chosen path into Image so that IsValid, through ValidateImage, checks
                // this request's file; a null or wrongly typed Parameter throws here and ends in
                // the catch.
                Image = ((UploadCommandParameters)Parameter).Image;

                // Disables the upload button for the whole attempt; each exit path below, and the
                // catch, turns it back on.
                UploadEnabled = false;

                    // An invalid path skips the upload; its message is already in ImageError, and
                    // in EmptyErrorText or TypeErrorText.
                    if (IsValid)
                    {
                        FlickrAPI f = new FlickrAPI();

                        // A token is requested only when none is stored yet in the shared
                        // FlickrVariables.Token.
                        if (FlickrVariables.Token == string.Empty)
                        {

                            f.GetAuthToken(false);
                        }

                        // Reads the whole file into memory; a missing file or unreachable address
                        // throws into the catch.
                        byte[] imagearray = client.DownloadData(Image);

                        if (imagearray != null)
                        {

                            // An oversize file stops here, with its message already set by
                            // IsValidSize.
                            if (IsValidSize(imagearray) == true)
                            {

                                // Calling ToString on a null Tags throws into the catch, which
                                // shows the upload failure message.
                                string strTag = ((UploadCommandParameters)Parameter).Tags.ToString();

                                // Uses the raw values from the parameter, not the Title,
                                // Description and Tags properties, together with the privacy enums
                                // CheckChangedEvent last set.
                                bool uploaded = objUpload.UploadPhoto(((UploadCommandParameters)Parameter).Image, ((UploadCommandParameters)Parameter).Title, ((UploadCommandParameters)Parameter).Description, strTag, IsPublic, IsFriend, IsFamily);


                                // Copies the message the uploader left in its static UploadResult.
                                UploadResult = Uploader.UploadResult;             

                                // Only an upload the service accepted resets the form; a failed
                                // one keeps the title, description, tags and privacy choice, and
                                // shows the failure message.
                                if (uploaded)
                                {
                                  
                                    // A successful upload returns the form to its starting public
                                    // state, matching what CheckChangedEvent sets for a ticked
                                    // public box.
                                    Title = string.Empty;

                                    Description = string.Empty;

                                    Image = string.Empty;

                                    Tags = string.Empty;

                                    Ischecked = true;

                                    IsFriendchecked = false;

                                    IsFamilychecked = false;

                                    IsCheckEnabled = false;
                                    
                                    IsFamily = IsFamily.No;

                                    IsFriend = IsFriend.No;

                                    IsPublic = IsPublic.Yes;


                                    UploadEnabled = true;
                                }
                                else
                                {

                                    // With the connection up, the uploader's failure message
                                    // stays; with it down, the network message replaces it.
                                    if (FlickrAPI.CheckConnection())
                                    {
                                    }
                                    else
                                    {
                                        UploadResult = objApi.RetrieveCultureInfo(FlickrVariables.NetConnectionString);
                                    }
                                    UploadEnabled = true;

                                }
                            }

                            else
                            {
                                // For a file that is too large only the button comes back; the
                                // size message stays visible.
                                UploadEnabled = true;
                            }

                        }
                        else
                        {
                            UploadEnabled = true;
                        }



                    }
                    else
                    {
                        UploadEnabled = true;
                    }
            }
            catch (Exception exp)
            {

                // Any failure, from the cast through the upload, is logged, shown as the generic
                // failure message, and re-enables the button.
                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
                UploadResult = objApi.RetrieveCultureInfo(Uploader.UploadFailureString);
                UploadEnabled = true;
            }

        }

        #endregion

        #endregion

        #region Private Fields



        #region Private Constants

        /// <summary>
        /// The properties on which  validation is performed.
        /// </summary>
        static readonly string[] ValidatedProperties =
        {

            "Image"

            };
        #endregion

        #endregion
    }

    /// <summary>
    /// Text and value pair for the two entries TheList builds: Friend with 1 and Family with 2.
    /// </summary>
    public class BoolStringClass
    {

        public string TheText { get; set; }

        public int TheValue { get; set; }

    }
}
