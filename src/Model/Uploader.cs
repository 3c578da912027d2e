using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;
using Evritra.TVT.Core.Logging;

namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    /// <summary>
    /// Uploads photo to the given user account on flickr.
    /// </summary>
    public class Uploader
    {
        FlickrAPI objApi = new FlickrAPI();// Initialize the Flickr API Interface

        /// <summary>
        /// The same "1" is used in both the signature string and the form body, so the two stay in
        /// step.
        /// </summary>
        public const string OneString = "1";
        public const string ContentTypeString = "content_type";
        public const string DescriptionString = "description";
        public const string IsFamilyString = "is_family";
        public const string IsFriendString = "is_friend";
        public const string IsPublicString = "is_public";
        public const string TagsString = "tags";
        public const string TitleString = "title";
        public const string DoubleHiphenString = "--";
        /// <summary>
        /// The Content-Type header gets the bare boundary token. Only the body lines carry the
        /// leading "--".
        /// </summary>
        public const string MultipartBoundary = "multipart/form-data; boundary=";// boundary constant
        public const string DispositionApiKey = "Content-Disposition: form-data;name=\"api_key\";"; // Header of 'api_key'
        public const string DispositionAuthToken = "Content-Disposition: form-data;name=\"auth_token\";"; // Header of 'auth_token'
        public const string DispositionApiSignature = "Content-Disposition: form-data;name=\"api_sig\";"; // Header of 'api_sig'
        public const string DispositionTitle = "Content-Disposition: form-data;name=\"title\";";  // Header of 'title'
        public const string DispositionDescription = "Content-Disposition: form-data;name=\"description\";";  // Header of 'description'
        public const string DispositionContentType = "Content-Disposition: form-data;name=\"content_type\";"; // Header of 'content_type'
        public const string DispositionTags = "Content-Disposition: form-data; name=\"tags\";"; // Header of 'tags'
        public const string DispositionIsPublic = "Content-Disposition: form-data; name=\"is_public\";"; // Header of 'is_public'
        public const string DispositionIsFamily = "Content-Disposition: form-data; name=\"is_family\";"; // Header of 'is_family'
        public const string DispositionIsFriend = "Content-Disposition: form-data; name=\"is_friend\";"; // Header of 'is_friend'
        public const string DispositionFile = "Content-Disposition: form-data; name=\"photo\"; filename=\"";
        public const string ImageType = "Content-Type: image/jpeg";
        /// <summary>
        /// ISO-8859-1 maps each byte 0–255 to one character and back. This lets the raw image bytes
        /// go through a string and come out unchanged.
        /// </summary>
        public const string EncodingType = "iso-8859-1";
        public const string FormMethod = "POST";
        public const string UploadFailureString = "UploadFailure";
        public const string UploadSuccessString = "UploadSuccess";
        /// <summary>
        /// This value is static, so every Uploader instance shares the last result.
        /// </summary>
        static string m_UploadResult = string.Empty;
        /// <summary>
        /// These start at "1" but every UploadPhoto call sets all three again before they are used.
        /// </summary>
        string is_Public = OneString, is_Family = OneString, is_Friend = OneString;

        private byte[] contents;

        /// <summary>
        /// This holds the raw response text for a moment, then the localized success or failure
        /// message that replaces it.
        /// </summary>
        public static string UploadResult
        {
            get { return Uploader.m_UploadResult; }
            set { Uploader.m_UploadResult = value; }
        }

        /// <summary>
        /// Enum of IsPublic
        /// </summary>
        public enum IsPublic
        {
            /// <summary>
            /// defines No
            /// </summary>
            No,
            /// <summary>
            /// defines Yes
            /// </summary>
            Yes,
            /// <summary>
            /// defines Undefined
            /// </summary>
            Undefined
        }

        /// <summary>
        /// Enum of IsFriend
        /// </summary>
        public enum IsFriend
        {
            /// <summary>
            /// defines No
            /// </summary>
            No,
            /// <summary>
            /// defines Yes
            /// </summary>
            Yes,
            /// <summary>
            /// defines Undefined
            /// </summary>
            Undefined
        }

        /// <summary>
        /// Enum of IsFamily
        /// </summary>
        public enum IsFamily
        {
            /// <summary>
            /// defines No
            /// </summary>
            No,
            /// <summary>
            /// Defines Yes
            /// </summary>
            Yes,
            /// <summary>
            /// Defines Undefined
            /// </summary>
            Undefined
        }

        /// <summary>
        /// To call the flickr API Upload method & interface with user.
        /// </summary>
        /// <param name="imagePath">Path of the image to be uploaded</param>
        /// <param name="title">Title of the image to be uploaded</param>
        /// <param name="description">Description of the image to be uploaded</param>
        /// <param name="tags">Tags of the image to be uploaded</param>
        /// <param name="isPublic"> "isPublic" to the image to be uploaded</param>
        /// <param name="isFriend">"isFriend" to the image to be uploaded </param>
        /// <param name="isFamily"> "isFamily" to the image to be uploaded </param>
        /// <returns>
        /// boolean
        /// </returns>
        public bool UploadPhoto(string imagePath, string title = "", string description = "", string tags = "",
            Uploader.IsPublic isPublic = Uploader.IsPublic.Yes,
            Uploader.IsFriend isFriend = Uploader.IsFriend.No,
            Uploader.IsFamily isFamily = Uploader.IsFamily.No)
        {
            // The call returns true only when the service answers "ok"; a refusal or a caught
            // exception gives false. Flags set to Yes send "1" and
            // flags set to No send "0". A flag set to Undefined leaves its field out of the form
            // body.
            bool Result = false;

            try
            {
                // Forward slashes are used both for reading the file through WebClient and as the
                // filename in the file part header.
                string filePath = imagePath.ToString().Replace('\\', '/');

                // Anything other than Yes becomes "0". A flag set to Undefined is left out of the
                // signature string, as it is left out of the form body.
                if (isPublic == Uploader.IsPublic.Yes)
                {
                    is_Public = OneString;
                }
                else
                {
                    is_Public = "0";
                }
                if (isFriend == Uploader.IsFriend.Yes)
                {
                    is_Friend = OneString;
                }
                else
                {
                    is_Friend = "0";
                }
                if (isFamily == Uploader.IsFamily.Yes)
                {
                    is_Family = OneString;
                }
                else
                {
                    is_Family = "0";
                }

                // This is the secret followed by each parameter name and its value, with the names
                // in alphabetical order: api_key, auth_token, content_type, description,
                // is_family, is_friend, is_public (each flag unless it is Undefined), tags, title.
                // The service rebuilds it from the fields it receives, in that same order, so a
                // field signed but not sent, or sent but not signed, breaks the signature.
                string apiSignatureString = FlickrVariables.ApiSecret + "api_key" + FlickrVariables.ApiKey + "auth_token" + FlickrVariables.Token + ContentTypeString + OneString + DescriptionString + description
                    + (isFamily != Uploader.IsFamily.Undefined ? IsFamilyString + is_Family : string.Empty)
                    + (isFriend != Uploader.IsFriend.Undefined ? IsFriendString + is_Friend : string.Empty)
                    + (isPublic != Uploader.IsPublic.Undefined ? IsPublicString + is_Public : string.Empty)
                    + TagsString + tags + TitleString + title;

                // The hash is sent as api_sig. Title, description and tags must be the same
                // strings that go into the body: the hash is taken over their UTF-8 bytes, so
                // those bytes go into the body, each held below as one ISO-8859-1 character.
                string apiSignatureHashValue = objApi.GetMD5Hash(apiSignatureString);
                Encoding bodyEncoding = Encoding.GetEncoding(EncodingType);

                // A fresh GUID is used so the boundary does not show up inside the image bytes.
                string boundaryToken = Guid.NewGuid().ToString();
                // For a token X, each part starts with "--X" and the body ends with "--X--".
                string Boundary = DoubleHiphenString + boundaryToken;
                string EndBoundary = DoubleHiphenString + boundaryToken + DoubleHiphenString;

                HttpWebRequest objRequest = (HttpWebRequest)HttpWebRequest.Create(FlickrVariables.FlickrUploadURL);
                objRequest.ContentType = MultipartBoundary + boundaryToken;
                StringBuilder objBuilder = new StringBuilder();

                 // Append Api Key Parameter
                objBuilder.AppendLine(Boundary);
                // The empty line after each header separates the part headers from the part value.
                objBuilder.AppendLine(DispositionApiKey);
                objBuilder.AppendLine();
                objBuilder.AppendLine(FlickrVariables.ApiKey);

                // Append Authirization Token parameter
                objBuilder.AppendLine(Boundary);
                objBuilder.AppendLine(DispositionAuthToken);
                objBuilder.AppendLine();
                objBuilder.AppendLine(FlickrVariables.Token);

                // Append API Signature Key Parameter
                objBuilder.AppendLine(Boundary);
                objBuilder.AppendLine(DispositionApiSignature);
                objBuilder.AppendLine();
                objBuilder.AppendLine(apiSignatureHashValue);

                //Append Title of the Image
                objBuilder.AppendLine(Boundary);
                objBuilder.AppendLine(DispositionTitle);
                objBuilder.AppendLine();
                objBuilder.AppendLine(bodyEncoding.GetString(Encoding.UTF8.GetBytes(title)));

                //Append Description of the Image
                objBuilder.AppendLine(Boundary);
                objBuilder.AppendLine(DispositionDescription);
                objBuilder.AppendLine();
                objBuilder.AppendLine(bodyEncoding.GetString(Encoding.UTF8.GetBytes(description)));

                //Append Content Type of the Image
                objBuilder.AppendLine(Boundary);
                objBuilder.AppendLine(DispositionContentType);
                objBuilder.AppendLine();
                // content_type is always sent as "1", which matches the value signed above.
                objBuilder.AppendLine(OneString);

                //Append Tags of the Image
                objBuilder.AppendLine(Boundary);
                objBuilder.AppendLine(DispositionTags);
                objBuilder.AppendLine();
                objBuilder.AppendLine(bodyEncoding.GetString(Encoding.UTF8.GetBytes(tags)));

                //Append Is_Public Value
                objBuilder.AppendLine(Boundary);
                // When the flag is Undefined, the part is skipped along with its closing boundary
                // line.
                if (isPublic != Uploader.IsPublic.Undefined)
                {
                    objBuilder.AppendLine(DispositionIsPublic);
                    objBuilder.AppendLine();

                    if (isPublic == Uploader.IsPublic.Yes)
                    {
                        objBuilder.AppendLine(OneString);
                    }
                    else
                    {
                        objBuilder.AppendLine("0");
                    }
                    // Each flag part ends with its own boundary, so the next part or the file part
                    // can follow straight after.
                    objBuilder.AppendLine(Boundary);
                }

                //Append Is_Family Value
                if (isFamily != Uploader.IsFamily.Undefined)
                {
                    objBuilder.AppendLine(DispositionIsFamily);
                    objBuilder.AppendLine();

                    if (isFamily == Uploader.IsFamily.Yes)
                    {
                        objBuilder.AppendLine(OneString);
                    }
                    else
                    {
                        objBuilder.AppendLine("0");
                    }
                    objBuilder.AppendLine(Boundary);
                }

                //Append Is_Friend Value
                if (isFriend != Uploader.IsFriend.Undefined)
                {
                    objBuilder.AppendLine(DispositionIsFriend);
                    objBuilder.AppendLine();

                    if (isFriend == Uploader.IsFriend.Yes)
                    {
                        objBuilder.AppendLine(OneString);
                    }
                    else
                    {
                        objBuilder.AppendLine("0");
                    }
                    objBuilder.AppendLine(Boundary);
                }

                WebClient webClient = new WebClient();
                // WebClient accepts a local path as well as a URL and returns the whole file at
                // once.
                byte[] data = webClient.DownloadData(filePath);

                if (data != null)
                {
                    objBuilder.AppendLine(DispositionFile + filePath + "\"");
                    objBuilder.AppendLine(ImageType);
                    objBuilder.AppendLine();
                    // The bytes are decoded with ISO-8859-1 so that the GetBytes call below gives
                    // back the same bytes.
                    objBuilder.AppendLine(bodyEncoding.GetString(data, 0, data.Length));
                    // The photo part is the last one, so the closing boundary follows it directly.
                    objBuilder.AppendLine(EndBoundary);

                    // The body is stored in a field because GetReqCallback writes the same buffer.
                    contents = bodyEncoding.GetBytes(objBuilder.ToString());

                    // The method and the length must be set before GetRequestStream is called.
                    objRequest.Method = FormMethod;
                    objRequest.ContentLength = contents.Length;
                    using (Stream stream = objRequest.GetRequestStream())
                    {
                        stream.Write(contents, 0, contents.Length);
                        // The response is read while the request stream is still open: with the
                        // length given, the whole body has been sent once it is written.
                        using (HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse())
                        {
                            using (StreamReader reader = new StreamReader(objResponse.GetResponseStream()))
                            {
                                UploadResult = reader.ReadToEnd();

                                XmlDocument xDoc = new XmlDocument();
                                xDoc.LoadXml(UploadResult);

                                if (xDoc != null)
                                {
                                    // Only the status in the response XML decides success. Any
                                    // HTTP reply that arrives counts as a response.
                                    bool blnStatus = objApi.XmlStatus(xDoc);

                                    if (blnStatus)
                                    {
                                        UploadResult = objApi.RetrieveCultureInfo(UploadSuccessString);
                                        Result = true;
                                    }
                                    else
                                    {
                                        UploadResult = objApi.RetrieveCultureInfo(UploadFailureString);
                                        Result = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    Result = false;
                }
            }
            catch (WebException webEx)
            {
                // Network errors and all other errors are both logged and both give false.
                CLog.writeException(webEx.Message, webEx.TargetSite.ToString(), webEx);
                Result = false;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// To create a asynchronous callback method to write data upon the stream. 
        /// </summary>
        /// <param name="asyncResult">Async Status Method</param>
        private void GetReqCallback(IAsyncResult asyncResult)
        {
            try
            {
                // The request is expected as the async state. The body written here comes from the
                // contents field, so it must already be filled.
                HttpWebRequest req = (HttpWebRequest)asyncResult.AsyncState;
                if (req != null)
                {
                    Stream requestStream = req.EndGetRequestStream(asyncResult);
                    if (requestStream != null)
                    {
                        requestStream.Write(contents, 0, contents.Length);
                        requestStream.Close();

                        // The response is read in GetRespCallback, which uses the same request as
                        // its state.
                        req.BeginGetResponse(new AsyncCallback(GetRespCallback), req);
                    }
                }
            }
            catch (WebException webEx)
            {
                CLog.writeException(webEx.Message, webEx.TargetSite.ToString(), webEx);
                // Network failures set a connection message. Any other error sets the generic
                // failure message.
                UploadResult = objApi.RetrieveCultureInfo("NetConnectionMsg");
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                UploadResult = objApi.RetrieveCultureInfo(UploadFailureString);
            }
        }

        /// <summary>
        /// To create a asynchronous callback method to read response from the stream.
        /// </summary>
        /// <param name="asyncResult">Async Status Method</param>
        private void GetRespCallback(IAsyncResult asyncResult)
        {
            try
            {
                // The response handling matches UploadPhoto, except that the outcome goes only
                // into UploadResult.
                HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
                if (request != null)
                {
                    HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(asyncResult);
                    if (response != null)
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                        {
                            // The raw text is kept only until the parsed status replaces it with a
                            // localized message.
                            UploadResult = sr.ReadToEnd();
                        }

                        XmlDocument xDoc = new XmlDocument();
                        xDoc.LoadXml(UploadResult);
                        if (xDoc != null)
                        {
                            bool blnStatus = objApi.XmlStatus(xDoc);

                            if (blnStatus)
                            {
                                UploadResult = objApi.RetrieveCultureInfo(UploadSuccessString);
                            }
                            else
                            {
                                UploadResult = objApi.RetrieveCultureInfo(UploadFailureString);
                            }
                        }
                    }
                }
            }
            catch (WebException webEx)
            {
                CLog.writeException(webEx.Message, webEx.TargetSite.ToString(), webEx);
                UploadResult = objApi.RetrieveCultureInfo("NetConnectionMsg");
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                UploadResult = objApi.RetrieveCultureInfo(UploadFailureString);
            }
        }
    }
}
