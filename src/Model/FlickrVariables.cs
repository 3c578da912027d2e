/*
 * Holds the add-on's shared configuration and session state as static members. These include fixed
 * Flickr endpoints, query-parameter names, XML tag names, and many text keys for culture lookups,
 * bindings, view names and flags. Mutable values sit beside them: the API key and secret, the
 * frob, the token and user details, paging values and a network flag. FlickrAPI reads the key,
 * secret, frob and token to sign requests and writes the token, user details and NetStatus back,
 * so every caller sees and changes the same values. The static constructor fills the size list
 * before first use.
 */
using System;
using System.Collections.Generic;

namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    public static class FlickrVariables
    {
        #region Constants

        #region URL
        /// <summary>
        /// Flickr API URL 
        /// </summary>
        public static string FlickrAPIURL = "https://api.flickr.com/services/rest/?api_key=";

        /// <summary>
        /// Flickr Photo Upload URL
        /// </summary>
        public static string FlickrUploadURL = "https://api.flickr.com/services/upload/";

        /// <summary>
        /// Flickr URL
        /// </summary>
        public static string FlickrURL = "http://www.flickr.com";
        /// <summary>
        /// Flick API Request URL
        /// </summary>
        public static string FrobURL = "https://secure.flickr.com/services/rest?api_key=";

        /// <summary>
        /// while an user 're-authenticates AddOn with different user
        /// </summary>
        public static string FlickrNewlyAuthURL = "http://www.flickr.com/?fy=1";

        /// <summary>
        /// For Logout
        /// </summary>
        public static string FlickrLogoutURL = "http://www.flickr.com/logout.gne?y=1";

        /// <summary>
        /// For Logout
        /// </summary>
        public static string FlickrConfirmLogoutURL = "http://www.flickr.com/logout_ok.gne?y=1";

        /// <summary>
        /// These URL fields are static but not readonly, so any code can reassign them. FlickrAPI
        /// builds every request from the current FlickrAPIURL, which ends in the api_key equals
        /// sign so the key is appended directly.
        /// </summary>
        public static string AfterLoginURL = "http://www.flickr.com/services/auth/";

        public static string BuddyIconURl = "http://www.flickr.com/images/buddyicon.jpg";
        #endregion

        #region String Keys

        /// <summary>
        /// Size labels as text, smallest first. Original has a label here but no size string below.
        /// </summary>
        public const string SquareLabel = "Square";
        public const string ThumbLabel = "Thumbnail";
        public const string SmallLabel = "Small";
        public const string MediumLabel = "Medium";
        public const string Medium640Label = "Medium 640";
        public const string LargeLabel = "Large";
        public const string OriginalLabel = "Original";

        /// <summary>
        /// Each size string is two numbers joined by an asterisk. The static constructor puts these
        /// six, in this order, into CmbItems.
        /// </summary>
        public const string SquareSize = "75*75";
        public const string ThumbSize = "75*100";
        public const string SmallSize = "180*240";
        public const string MediumSize = "375*500";
        public const string Medium640Size = "480*640";
        public const string LargeSize = "750*1000";

        /// <summary>
        /// Slide Show Seconds
        /// </summary>
        public const int SlideshowSeconds = 4;

        public const int ComboboxDefaultItem = 3;

        /// <summary>
        /// default imaage size
        /// </summary>
        public const int EnlargeImageSize = 435;

        public const int SlideShowImageSize = 475;

        public const string NetFailureCancel = "navCancelContainer";
        public const string NetFailureConnection = "checkConnection";
        public const string NetFailureError = "Error Body";

        public const int UploadImageSize = 2097152;

        public const string EnlargeBrowserBgColor = "#000000";
        public const string EnlargeBrowserFgColor = "#FFFFFF";
        public const int EnlargeBrowserHeight = 50;

        public const string GUIDFromCOM = "6d5140c1-7436-11ce-8034-00aa006009fa";
        /// <summary>
        /// Silent error strings
        /// </summary>
        public const string GUIDSWebBrowserApp = "0002DF05-0000-0000-C000-000000000046";
        public const string HiddenString = "hidden";
        public const string SelfString = "self";
        /// <summary>
        /// The same hex format text that GetMD5Hash passes literally to ToString.
        /// </summary>
        public const string X2String = "x2";

        ///<summary>
        ///Flickr API Strings
        /// </summary>
        public const string ApiKeyString = "api_key";
        /// <summary>
        /// Query parameter names and separators that FlickrAPI joins into name=value pairs. The
        /// signature text uses the same names without the separators, so a change to a name here
        /// alters both the URL and the signature alike.
        /// </summary>
        public const string AuthTokenString = "auth_token";
        public const string MethodString = "method";
        public const string PhotoIDString = "photo_id";
        public const string AmpersandChar = "&";
        public const string EqualsChar = "=";
        public const string ApiSignatureString = "api_sig";
        /// <summary>
        /// Attribute names that GetPhotoSizes reads from each size element.
        /// </summary>
        public const string WidthString = "width";
        public const string HeightString = "height";
        public const string FrobString = "frob";
        /// <summary>
        /// Attributes that GetAuthToken reads from the user element of an auth reply.
        /// </summary>
        public const string NSIDString = "nsid";
        public const string UsernameString = "username";

        public const string AixWebbrowser = "_axIWebBrowser2";
        public const string SilentString = "Silent";
        public const string NetConnectionString = "NetConnectionMsg";
        /// <summary>
        /// HtmlStartString opens html and body and adds six line breaks before the content.
        /// HtmlEndString closes both elements, so text placed between them forms a complete page.
        /// </summary>
        public const string HtmlStartString = "<html><body><br/><br/><br/><br/><br/><br/>";
        public const string HtmlEndString = "</body></html>";
        public const string EmptyString = "";
        public const string SpaceString = " ";
        /// <summary>
        /// File extensions, each in lowercase with its leading dot.
        /// </summary>
        public const string BmpString = ".bmp";
        public const string GifString = ".gif";
        public const string JpgString = ".jpg";
        public const string JpegString = ".jpeg";
        public const string PngString = ".png";
        public const string TifString = ".tif";

        /// <summary>
        /// API response check strings
        /// </summary>
        public const string XmlrspTag = "/rsp";
        /// <summary>
        /// Used by FlickrAPI.XmlStatus: the stat attribute of the rsp root must equal ok exactly
        /// for a reply to count as successful.
        /// </summary>
        public const string XmlStatTag = "stat";
        public const string XmlStatusString = "ok";
        /// <summary>
        /// Per Page limit values for api request
        /// </summary>
        public const string ZeroString = "0";
        public const string OneString = "1";
        public const int Zero = 0;
        public const int One = 1;
        /// <summary>
        /// Culture Variables
        /// </summary>
        public const string ViewSlideshowString = "ViewSlideshowBtn";
        public const string ViewNoPicturesString = "ViewNoPictures";
        public const string SlideshowToolTipString = "SlideshowToolTip";
        public const string NoImagesToolTipString = "NoImagesToolTip";
        public const string NextToolTipString = "NextToolTip";
        public const string PrevToolTipString = "PrevToolTip";
        public const string FirstToolTipString = "FirstToolTip";
        public const string LastToolTipString = "LastToolTip";
        public const string OfToolTipString = "OfToolTip";
        public const string ToToolTipString = "ToToolTip";
        public const string BackToolTipString = "BackToolTip";
        public const string DownloadToolTipString = "DownloadToolTip";

        /// <summary>
        /// Name Strings for binding
        /// </summary>
        public const string StartString = "Start";
        /// <summary>
        /// Binding names held as plain text. Nothing links them at compile time, so a rename must
        /// be matched wherever the same text is used.
        /// </summary>
        public const string StartItemString = "StartItem";
        public const string EndString = "End";
        public const string TotalItemsString = "TotalItems";
        public const string SourcePathString = "SourcePath";
        public const string DownloadPathString = "DownloadPath";
        public const string DownloadImageString = "DownloadImage";
        public const string SelectedIndexString = "Selected_index";
        public const string PlayVisibilityString = "PlayVisibility";
        public const string PauseVisibilityString = "PauseVisibility";
        public const string PlayToolTipString = "PlayToolTip";
        public const string PauseToolTipString = "PauseToolTip";
        public const string UploadToolTipString = "UploadToolTip";
        public const string UploadVisibleString = "UploadVisible";

        /// <summary>
        /// Culture keys, kept apart from the binding names above. CultureNoImagesString holds the
        /// same text as NoImagesToolTipString.
        /// </summary>
        public const string CultureViewNoPicturesString = "NoImages";
        public const string CultureSlideshowString = "Slideshow";
        public const string CultureNoImagesString = "NoImagesToolTip";
        public const string CultureNextString = "Next";
        public const string CulturePrevString = "Previous";
        public const string CultureBackString = "Back";
        public const string CultureFirstString = "First";
        public const string CultureLastString = "Last";
        public const string CultureOfString = "OF";
        public const string CultureToString = "TO";
        public const string CultureDownloadString = "Download";
        public const string CulturePlayString = "Play";
        public const string CulturePauseString = "Pause";
        public const string CultureUploadString = "Upload";

        public const string FirstPrevButtonEnabledString = "FirstPrevButtonEnabled";
        public const string NextLastButtonEnabledString = "NextLastButtonEnabled";
        public const string NextEnabledString = "NextEnable";
        public const string PrevEnabledString = "PrevEnable";
        public const string PaginationProgressString = "PaginationProgress";

        public const string ExploreCollectionString = "ExploreCollection";
        public const string PhotoStreamCollectionString = "PhotostreamCollection";
        public const string InitialiseRightString = "InitialiseRightSideView";
        public const string ViewPaginationString = "ViewPagination";

        /// <summary>
        /// Flag texts. The Enlarge and Slideshow variants combine a section word with Enlarge or
        /// Slideshow, as in YouEnlarge and YouSlideshow.
        /// </summary>
        public const string BrowseFlagString = "Browse";
        public const string LoginFlagString = "Login";
        public const string UploadFlagString = "Upload";
        public const string ExploreFlagString = "Explore";

        public const string EnlargeFlagSting = "ExploreEnlarge";
        public const string ExploreSlideshowFlagString = "ExploreSlideshow";
        public const string PhotoSlideshowFlagString = "YouSlideshow";
        public const string MyPicturesSlideshowFlagString = "MyPicturesSlideshow";
        public const string ContactsSlideshowFlagString = "ContactsSlideshow";
        public const string PhotoEnlargeFlagString = "YouEnlarge";
        public const string MyPicturesEnlargeFlagString = "MyPicturesEnlarge";
        public const string ContactsEnlargeFlagString = "ContactsEnlarge";
        public const string PhotoFlagString = "You";
        public const string MyPicturesFlagString = "MyPictures";
        public const string ContactFlagString = "Contact";
        /// <summary>
        /// View model names held as text. Each value must match its target exactly, spelling
        /// included, since nothing checks it when compiling.
        /// </summary>
        public const string FlickrVMString = "FlickrViewModel";
        public const string EnlargeVMString = "EnlargeViewModel";
        public const string ExploreVMString = "ExploreViewModel";
        public const string ExploreSlideshowVMString = "ExploreSlideshowViewModel";
        public const string ContactsVMString = "ContactsViewModel";
        public const string ContactsEnlargeVMString = "ContactsEnlargeViewModel";
        public const string ContactsSlideshowVMString = "ContactsSlideshowViewModel";
        public const string AggregateVMString = "AggregateTileBaseViewModel";
        public const string BrowseVMString = "BrowseViewModel";
        public const string LoginVMString = "LoginViewModel";
        public const string MyPicturesEnlargeVMString = "MyPicturesEnlargeViewModel";
        public const string MyPicturesSlideshowVMString = "MyPicturesSlideshowViewModel";
        public const string MyPicturesVMString = "MyPicturesViewModel";
        public const string PhotoStreamSlideshowVMString = "PhotoStreamSlideshoViewModel";
        public const string PhotoVMString = "PhotoViewModel";
        public const string PhotoEnlargeVMString = "YourPhotoEnlargeModel";
        public const string UploadVMString = "UploadViewModel";
        public const string SlideshowVMString = "SlideshowViewModel";
        public const string DescriptionString = "Description";
        public const string TagsString = "Tags";
        public const string TagsTextString = "TagsText";
        public const string TitleString = "Title";

        public const string CultureTitle = "Title";
        public const string CultureDescription = "Description";
        #region XMl Tags
        /// <summary>
        /// Element and attribute names for photo listings. RSPPhotosXmlTag followed by PhotoXmlTag
        /// gives the path /rsp/photos/photo.
        /// </summary>
        public const string PageXmlTag = "page";
        public const string PagesXmlTag = "pages";
        public const string PerPageXmlTag = "perpage";
        public const string TotalXmlTag = "total";
        public const string RSPPhotosXmlTag = "/rsp/photos";
        public const string PhotoXmlTag = "/photo";
        public const string IdXmlTag = "id";
        public const string OwnerXmlTag = "owner";
        public const string SecretXmlTag = "secret";
        public const string ServerXmlTag = "server";
        public const string FarmXmlTag = "farm";
        public const string TitleXmlTag = "title";
        public const string PublicXmlTag = "ispublic";
        public const string FamilyXmlTag = "isfamily";
        public const string FriendXmlTag = "isfriend";
        #endregion

        /// <summary>
        /// Request names for paging, which differ from the XML names above: per_page in the request
        /// versus perpage in the reply.
        /// </summary>
        public const string ApiPageString = "page";
        public const string ApiPerPageString = "per_page";
        #region Constant
        public const int MonitorSize = 400;
        /// <summary>
        /// Uses the standard file-dialog filter syntax. Description and pattern alternate,
        /// separated by bars, and the patterns within one entry are separated by semicolons. There
        /// are two entries: the image types and all files.
        /// </summary>
        public const string DefaultFileFilter = "Image files (*.bmp, *.jpg, *.png, *.jpeg)|*.bmp;*.jpg;*.png;*.jpeg|All files (*.*)|*.*";
        public const int ScreenHeight = 70;
        public const string DullOpacity = "0.3";
        /// <summary>
        /// Each command parameter is two names joined by a comma. LoginCmdParams and
        /// LoginHomeCmdParams hold the same text.
        /// </summary>
        public const string LogoutCmdParams = "InitialiseRightSideViewForLogOut,LoginViewModel";
        public const string CultureSignedAs = "Signedinas";
        public const string CultureSignOut = "SignOut";
        public const string LogoutHomeCmdParams = "InitialiseRightSideView,PhotoViewModel";
        public const string CultureNotSigned = "NotSignedin";
        public const string CultureSignin = "SignIn";
        public const string LoginCmdParams = "InitialiseRightSideView,LoginViewModel";
        public const string LoginHomeCmdParams = "InitialiseRightSideView,LoginViewModel";
        /// <summary>
        /// The value is " : ", a colon with spaces around it.
        /// </summary>
        public const string ColonString = " : ";
        public const string CulturePerPage = "PerPage";
        public const string CultureExplore = "Explore";
        public const string CultureLibrary = "Library";
        public const string CultureHome = "Home";
        public const string CultureYou = "You";
        public const string CultureContacts = "Contacts";
        public const string CultureUploadHome = "UploadHome";
        public const string CultureBrowser = "Browser";
        #endregion
        #endregion

        #endregion

        /// <summary>
        /// ApiKeyValue and ApiSecretValue only seed m_ApiKey and m_ApiSecret; the ApiKey and
        /// ApiSecret setters replace them at run time.
        /// </summary>
        private const string ApiKeyValue = "YOUR_API_KEY";

        private const string ApiSecretValue = "YOUR_API_SECRET";
        /// <summary>
        /// Static field initializers run in text order, so FlickrAPIURL already holds its value
        /// when this line copies it. Moving this line above FlickrAPIURL would leave it null. Later
        /// changes to FlickrAPIURL do not reach FlickrAuthURL.
        /// </summary>
        private static string m_FlickrAuthURL = FlickrAPIURL;

        /// <summary>
        /// Both URLs end with the api_key equals sign, so the key is appended straight after them.
        /// </summary>
        public static string FlickrGenralAuthURL = "http://www.flickr.com/services/auth?api_key=";
        public static string FlickrForceAuthURL = "http://www.flickr.com/services/auth/fresh?api_key=";

        /// <summary>
        /// Created empty here and filled in the static constructor. The CmbItems getter hands out
        /// this same list, so changes made through it are seen by every caller.
        /// </summary>
        private static List<string> m_CmbItems = new List<string>();

        /// <summary>
        /// Starts true; FlickrAPI.MakeWebRequest writes it on every request.
        /// </summary>
        private static bool m_NetStatus = true;

        private static int m_PageLimit = 0;

        private static bool m_Logout = false;
        /// <summary>
        /// Unlike the other string fields this one has no initializer, so ProcessFlag reads null
        /// until it is set.
        /// </summary>
        private static string m_ProcessFlag;

        /// <summary>
        /// Paging values kept as text, empty until set.
        /// </summary>
        private static string m_Total = string.Empty;
        private static string m_Perpage = string.Empty;
        private static string m_Pages = string.Empty;
        private static string m_Page = string.Empty;

        /// <summary>
        /// GetAuthToken(false) reads this and exchanges it for a token, so it must be set before
        /// that call.
        /// </summary>
        private static string m_FrobToken = string.Empty;

        /// <summary>
        /// GetAuthToken writes these from the auth reply. Token is also signed into every photo
        /// request, and it stays empty until set.
        /// </summary>
        private static string m_Fullname = "";
        private static string m_Nsid = "";
        private static string m_Username = "";
        private static string m_Permissions = "";
        private static string m_Token = "";

        private static string m_ApiKey = ApiKeyValue;
        private static string m_ApiSecret = ApiSecretValue;

        public static bool RoundBar = false;

        /// <summary>
        /// Runs once before the first use of any FlickrVariables member. It adds the six size
        /// strings so that CmbItems index 0 is SquareSize and index 5 is LargeSize.
        /// </summary>
        static FlickrVariables()
        {
            m_CmbItems.Add(SquareSize);
            m_CmbItems.Add(ThumbSize);
            m_CmbItems.Add(SmallSize);
            m_CmbItems.Add(MediumSize);
            m_CmbItems.Add(Medium640Size);
            m_CmbItems.Add(LargeSize);
        }

        /// <summary>
        /// ApiKey and ApiSecret both feed every signature in FlickrAPI. The secret only goes into
        /// the hashed text and never into a URL.
        /// </summary>
        public static string ApiKey
        {
            get { return FlickrVariables.m_ApiKey; }
            set { FlickrVariables.m_ApiKey = value; }
        }

        public static string ApiSecret
        {
            get { return FlickrVariables.m_ApiSecret; }
            set { FlickrVariables.m_ApiSecret = value; }
        }

        public static string Token
        {
            get { return FlickrVariables.m_Token; }
            set { FlickrVariables.m_Token = value; }
        }

        public static string Permissions
        {
            get { return FlickrVariables.m_Permissions; }
            set { FlickrVariables.m_Permissions = value; }
        }

        public static string Username
        {
            get { return FlickrVariables.m_Username; }
            set { FlickrVariables.m_Username = value; }
        }

        public static string Nsid
        {
            get { return FlickrVariables.m_Nsid; }
            set { FlickrVariables.m_Nsid = value; }
        }

        public static string Fullname
        {
            get { return FlickrVariables.m_Fullname; }
            set { FlickrVariables.m_Fullname = value; }
        }

        public static string FrobToken
        {
            get { return FlickrVariables.m_FrobToken; }
            set { FlickrVariables.m_FrobToken = value; }
        }

        public static string Page
        {
            get { return FlickrVariables.m_Page; }
            set { FlickrVariables.m_Page = value; }
        }

        public static string Pages
        {
            get { return FlickrVariables.m_Pages; }
            set { FlickrVariables.m_Pages = value; }
        }

        public static string Perpage
        {
            get { return FlickrVariables.m_Perpage; }
            set { FlickrVariables.m_Perpage = value; }
        }

        public static string Total
        {
            get { return FlickrVariables.m_Total; }
            set { FlickrVariables.m_Total = value; }
        }

        public static string ProcessFlag
        {
            get { return m_ProcessFlag; }
            set { m_ProcessFlag = value; }
        }

        public static bool Logout
        {
            get { return FlickrVariables.m_Logout; }
            set { FlickrVariables.m_Logout = value; }
        }

        public static int PageLimit
        {
            get { return FlickrVariables.m_PageLimit; }
            set { FlickrVariables.m_PageLimit = value; }
        }

        public static bool NetStatus
        {
            get { return FlickrVariables.m_NetStatus; }
            set { FlickrVariables.m_NetStatus = value; }
        }

        /// <summary>
        /// The property has no setter, but the list itself can still be changed through it.
        /// </summary>
        public static List<string> CmbItems
        {
            get { return FlickrVariables.m_CmbItems; }
        }

        /// <summary>
        /// Starts as a copy of FlickrAPIURL and can be pointed elsewhere independently of it.
        /// </summary>
        public static string FlickrAuthURL
        {
            get { return FlickrVariables.m_FlickrAuthURL; }
            set { FlickrVariables.m_FlickrAuthURL = value; }
        }
    }
}
