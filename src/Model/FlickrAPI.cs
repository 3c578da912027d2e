/*
 * Wraps a few Flickr REST calls. Each public call builds a query string and a matching MD5
 * signature from the shared values in FlickrVariables, fetches the reply through MakeWebRequest,
 * and reads the XML into Sizes or PhotoInfo lists or back into FlickrVariables. GetAuthToken has
 * to succeed before the photo calls, because it stores the token they sign with. Most failures are
 * logged through CLog and end in a null, false or empty result instead of an exception, so callers
 * check for these. MakeWebRequest also keeps FlickrVariables.NetStatus current, falling back on
 * CheckConnection after a failed request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

using Evritra.TVT.Core.Logging;
using System.Security.Cryptography;

namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    public class FlickrAPI
    {
        #region Constants Flickr
        /// <summary>
        /// Flickr method names, plus the XPath paths and element and attribute names read from
        /// their XML replies.
        /// </summary>
        public const string FlickrGetSizesAPIMethodName = "flickr.photos.getSizes";
        public const string FlickrSizesXmlrspTag = "/rsp/sizes/size";
        public const string MediaString = "media";
        public const string LabelString = "label";
        public const string SourceString = "source";
        public const string UrlString = "url";
        public const string FlickrAuthTokenMethodName = "flickr.auth.getToken";
        public const string AuthXmlTag = "/rsp/auth";
        public const string TokenString = "token";
        public const string PermsString = "perms";
        public const string UserString = "user";
        public const string FullNameString = "fullname";
        public const string FlickrCheckAuthMethodName = "flickr.auth.checkToken";
        public const string FlickrPhotoInfoMethodName = "flickr.photos.getInfo";
        public const string TagsXmlTag = "/rsp/photo/tags";
        public const string CommaChar = ",";
        public const string DescriptionString = "description";
        public const string PhotoString = "photo";
        /// <summary>
        /// Host that CheckConnection looks up. Only its name resolution is tried; no page is
        /// fetched from it.
        /// </summary>
        public const string GoogleSiteString = "www.google.com";
        #endregion

        #region public Methods
        /// <summary>
        /// Generate the MD5 digital signatures for the given string.
        /// </summary>
        /// <param name="input">string to be digitally signed</param>
        /// <returns>digitally signed string</returns>
        public string GetMD5Hash(string input)
        {
            // Stays null when hashing fails, and that includes a null input, whose GetBytes call
            // throws. Callers then append null, which adds nothing, so api_sig is sent with an
            // empty value.
            string strReturn = null;

            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] bytValue = System.Text.Encoding.UTF8.GetBytes(input);
                byte[] bytHash = md5.ComputeHash(bytValue);
                StringBuilder sbValue = new StringBuilder();

                if (bytHash != null && bytHash.Length > 0)
                {
                    foreach (byte b in bytHash)
                    {
                        // Each of the 16 MD5 bytes becomes two lowercase hex digits, giving 32
                        // characters. For example, byte 0x0A becomes 0a and 0xFF becomes ff.
                        sbValue.Append(b.ToString("x2").ToLower());
                    }
                    strReturn = sbValue.ToString();
                }

                md5.Dispose();
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }

            return strReturn;
        }

        /// <summary>
        /// Sends a GET to url and returns the whole reply body as text. It returns null if the
        /// request or response cannot be had as HTTP types. On a failure inside the try it returns
        /// the exception message instead of XML, which makes the callers' LoadXml or Parse throw
        /// and sends them into their own catch. An error from WebRequest.Create, such as a
        /// malformed url, happens before the try and reaches the caller.
        /// </summary>
        public string MakeWebRequest(string url)
        {
            HttpWebRequest _httpWebRequest = System.Net.WebRequest.Create(url) as HttpWebRequest;

            string request = string.Empty;
            try
            {
                // NetStatus is set true at the start of every request, which clears any earlier
                // offline flag. It goes false again only when a WebException is followed by a
                // failed CheckConnection.
                FlickrVariables.NetStatus = true;

                if (_httpWebRequest != null)
                {
                    // The response is closed however the reading ends, so its connection goes
                    // back to the pool.
                    using (HttpWebResponse _httpWebResponse = _httpWebRequest.GetResponse() as HttpWebResponse)
                    {
                        if (_httpWebResponse != null)
                        {
                            StreamReader _streamReader = new StreamReader(_httpWebResponse.GetResponseStream());

                            if (_streamReader != null)
                            {
                                request = _streamReader.ReadToEnd();
                                _streamReader.Dispose();
                            }
                            else
                            {
                                request = null;
                            }
                        }
                        else
                        {
                            request = null;
                        }
                    }
                }
                else
                {
                    request = null;
                }
            }
            catch (WebException ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                // An error status comes with a response of its own, closed here.
                if (ex.Response != null)
                {
                    ex.Response.Close();
                }
                // A failed name lookup is taken to mean no network. A request that failed while
                // the lookup still works leaves NetStatus true.
                if (!CheckConnection())
                {
                    FlickrVariables.NetStatus = false;
                }
                request = ex.Message;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                request = ex.Message;
            }

            return request;
        }

        /// <summary>
        /// Fetch the photo size for the given photo id
        /// </summary>
        /// <param name="photoID"> photo for which size is to be fetched</param>
        /// <returns>selected photo size</returns>
        public List<Sizes> GetPhotoSizes(string photoID)
        {
            // The result is empty when the reply has no size elements, as with an error reply, and
            // null when anything throws, so callers must handle both.
            List<Sizes> sizesList = new List<Sizes>();

            try
            {
                string RestUrl = FlickrVariables.FlickrAPIURL;

                // The signature text is the API secret followed by each parameter name and value
                // with no separators, names in alphabetical order: api_key, auth_token, method,
                // photo_id. Its MD5 goes out as api_sig. Any parameter added to the URL below
                // needs the same name and value added here in its sorted place, or the hash will
                // not match.
                string strcat = FlickrVariables.ApiSecret + FlickrVariables.ApiKeyString +
                    FlickrVariables.ApiKey + FlickrVariables.AuthTokenString +
                    FlickrVariables.Token + FlickrVariables.MethodString + FlickrGetSizesAPIMethodName +
                    FlickrVariables.PhotoIDString + photoID;

                // FlickrAPIURL ends with the api_key equals sign, so the key is appended first
                // with no name of its own. The rest are name=value pairs joined by ampersands,
                // with api_sig last.
                RestUrl = RestUrl + FlickrVariables.ApiKey + FlickrVariables.AmpersandChar + FlickrVariables.MethodString +
                    FlickrVariables.EqualsChar + FlickrGetSizesAPIMethodName + FlickrVariables.AmpersandChar +
                    FlickrVariables.PhotoIDString + FlickrVariables.EqualsChar + photoID + FlickrVariables.AmpersandChar +
                    FlickrVariables.AuthTokenString + FlickrVariables.EqualsChar + FlickrVariables.Token +
                    FlickrVariables.AmpersandChar + FlickrVariables.ApiSignatureString + FlickrVariables.EqualsChar +
                    GetMD5Hash(strcat);

                string strXMLResponse = MakeWebRequest(RestUrl);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(strXMLResponse);

                // Gives one match per size element under rsp/sizes, in reply order.
                XmlNodeList nodeList = xmlDoc.SelectNodes(FlickrSizesXmlrspTag);

                if (nodeList != null && nodeList.Count > 0)
                {
                    foreach (XmlNode xmlNode in nodeList)
                    {
                        Sizes _sizes = new Sizes();
                        // A size element missing any of these six attributes, or with a
                        // non-numeric width or height, throws here. The whole list then becomes
                        // null, not just that entry.
                        _sizes.Label = xmlNode.Attributes[LabelString].Value.ToString();
                        _sizes.Width = Convert.ToInt32(xmlNode.Attributes[FlickrVariables.WidthString].Value);
                        _sizes.Height = Convert.ToInt32(xmlNode.Attributes[FlickrVariables.HeightString].Value);
                        _sizes.Source = xmlNode.Attributes[SourceString].Value.ToString();
                        _sizes.URL = xmlNode.Attributes[UrlString].Value.ToString();
                        _sizes.Media = xmlNode.Attributes[MediaString].Value.ToString();
                        sizesList.Add(_sizes);
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                sizesList = null;
            }

            return sizesList;
        }

        /// <summary>
        /// Fills the shared login state in FlickrVariables from an auth reply. With checkToken
        /// false it exchanges FlickrVariables.FrobToken for a new token, so the frob must be set
        /// first; with true it verifies the stored Token. Nothing is returned: success shows only
        /// as changed FlickrVariables values, and a reply without an auth element leaves them as
        /// they were.
        /// </summary>
        public void GetAuthToken(bool checkToken)
        {
            try
            {
                string RestUrl = FlickrVariables.FlickrAPIURL;

                string strcat = string.Empty;
                string strURL = string.Empty;

                // The two branches differ only in the second parameter and the method name: frob
                // for getToken, auth_token for checkToken. In both, strcat lists api_key, then
                // that parameter, then method, which is alphabetical order.
                if (!checkToken)
                {
                    //If not authenticated previously
                    //get the authenticated token for the current frob
                    strcat = FlickrVariables.ApiSecret + FlickrVariables.ApiKeyString +
                        FlickrVariables.ApiKey + FlickrVariables.FrobString + FlickrVariables.FrobToken +
                        FlickrVariables.MethodString + FlickrAuthTokenMethodName;

                    strURL = RestUrl + FlickrVariables.ApiKey + FlickrVariables.AmpersandChar +
                        FlickrVariables.FrobString + FlickrVariables.EqualsChar + FlickrVariables.FrobToken +
                        FlickrVariables.AmpersandChar + FlickrVariables.MethodString + FlickrVariables.EqualsChar +
                        FlickrAuthTokenMethodName + FlickrVariables.AmpersandChar +
                        FlickrVariables.ApiSignatureString + FlickrVariables.EqualsChar + GetMD5Hash(strcat);
                }
                else
                {
                    //If authenticated previously
                    //verify authToken

                    strcat = FlickrVariables.ApiSecret + FlickrVariables.ApiKeyString +
                        FlickrVariables.ApiKey + FlickrVariables.AuthTokenString +
                        FlickrVariables.Token + FlickrVariables.MethodString + FlickrCheckAuthMethodName;

                    strURL = RestUrl + FlickrVariables.ApiKey + FlickrVariables.AmpersandChar +
                        FlickrVariables.AuthTokenString + FlickrVariables.EqualsChar + FlickrVariables.Token +
                        FlickrVariables.AmpersandChar + FlickrVariables.MethodString + FlickrVariables.EqualsChar +
                        FlickrCheckAuthMethodName + FlickrVariables.AmpersandChar +
                        FlickrVariables.ApiSignatureString + FlickrVariables.EqualsChar + GetMD5Hash(strcat);
                }

                string strXMLResponse = MakeWebRequest(strURL);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(strXMLResponse);
                XmlNodeList nodeList = xmlDoc.SelectNodes(AuthXmlTag);

                if (nodeList != null && nodeList.Count > 0)
                {
                    foreach (XmlNode xmlNode in nodeList)
                    {
                        // The assignments run one by one. If a child or attribute is missing, the
                        // values set before it keep their new contents and the rest keep their old
                        // ones. With several auth elements, the last one wins.
                        FlickrVariables.Token = xmlNode.SelectNodes(TokenString)[0].InnerText;
                        FlickrVariables.Permissions = xmlNode.SelectNodes(PermsString)[0].InnerText;
                        FlickrVariables.Nsid = xmlNode.SelectNodes(UserString)[0].Attributes[FlickrVariables.NSIDString].Value.ToString();
                        FlickrVariables.Username = xmlNode.SelectNodes(UserString)[0].Attributes[FlickrVariables.UsernameString].Value.ToString();
                        FlickrVariables.Fullname = xmlNode.SelectNodes(UserString)[0].Attributes[FullNameString].Value.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Returns a one-item list holding the photo's description and its tags joined by commas,
        /// or null if the request or parsing fails. The reply text is parsed twice: XElement for
        /// the description and XmlDocument for the XPath tag lookup.
        /// </summary>
        public List<PhotoInfo> GetPhotoInfo(string photoID)
        {
            List<PhotoInfo> photoInfoList = new List<PhotoInfo>();

            try
            {
                string RestUrl = FlickrVariables.FlickrAPIURL;

                // Signed with the same four parameters as GetPhotoSizes, in the same sorted order;
                // only the method name differs.
                string strcat = FlickrVariables.ApiSecret + FlickrVariables.ApiKeyString +
                    FlickrVariables.ApiKey + FlickrVariables.AuthTokenString +
                    FlickrVariables.Token + FlickrVariables.MethodString + FlickrPhotoInfoMethodName +
                    FlickrVariables.PhotoIDString + photoID;

                RestUrl = RestUrl + FlickrVariables.ApiKey + FlickrVariables.AmpersandChar +
                    FlickrVariables.MethodString + FlickrVariables.EqualsChar + FlickrPhotoInfoMethodName +
                    FlickrVariables.AmpersandChar + FlickrVariables.PhotoIDString + FlickrVariables.EqualsChar +
                    photoID + FlickrVariables.AmpersandChar + FlickrVariables.AuthTokenString + FlickrVariables.EqualsChar +
                    FlickrVariables.Token + FlickrVariables.AmpersandChar + FlickrVariables.ApiSignatureString +
                    FlickrVariables.EqualsChar + GetMD5Hash(strcat);

                string strXMLResponse = MakeWebRequest(RestUrl);

                // The root element here is rsp, so Element(PhotoString) reaches the photo element.
                // A reply without photo or description throws, and the list becomes null.
                XElement _photoInfoElement = XElement.Parse(strXMLResponse);

                #region Get Tags
                XmlDocument _xmlTagDoc = new XmlDocument();
                _xmlTagDoc.LoadXml(strXMLResponse);

                XmlNodeList _nodeList = _xmlTagDoc.SelectNodes(TagsXmlTag);

                string _tags = string.Empty;
                int _counter = 0;

                if (_nodeList != null && _nodeList[0].ChildNodes.Count > 0)
                {
                    foreach (XmlNode xmlNode in _nodeList)
                    {
                        // Each child of the tags element adds its text plus a comma; for the tags
                        // sea and sunset this builds sea,sunset, with a trailing comma.
                        for (_counter = 0; _counter < _nodeList[0].ChildNodes.Count; _counter++)
                        {
                            _tags = _tags + xmlNode.ChildNodes[_counter].InnerText + CommaChar;
                        }
                    }
                }
                #endregion

                string _description = _photoInfoElement.Element(PhotoString).Element(DescriptionString).Value;

                PhotoInfo _photoInfo = new PhotoInfo();

                // Drops the trailing comma, so sea,sunset, becomes sea,sunset. With no tags the
                // empty string is kept as it is, since Substring would fail on a length of -1.
                if (_tags != string.Empty)
                {
                    _photoInfo.Tags = _tags.ToString().Substring(0, _tags.Length - 1);
                }
                else
                {
                    _photoInfo.Tags = _tags;
                }

                _photoInfo.Description = _description;

                photoInfoList.Add(_photoInfo);
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                photoInfoList = null;
            }

            return photoInfoList;
        }

        /// <summary>
        /// Returns true when a DNS lookup of GoogleSiteString succeeds, and false on any exception.
        /// It tests only name resolution, so a network that resolves names but cannot reach the
        /// Flickr servers still counts as connected. The call is synchronous and can block while
        /// the resolver waits.
        /// </summary>
        public static bool CheckConnection()
        {
            bool result = false;
            try
            {
                System.Net.Dns.GetHostEntry(GoogleSiteString);
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        #region XmlStatus
        /// <summary>
        /// API Response check
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns>"ok" tag means true. "fail" - false</returns>
        public bool XmlStatus(XmlDocument xmlDoc)
        {
            bool result = false;
            try
            {
                // The path /rsp is absolute, so at most the root element matches; the loop keeps
                // the stat value of the last match.
                XmlNodeList xmlNodelist = xmlDoc.SelectNodes(FlickrVariables.XmlrspTag);
                string status = string.Empty;

                if (xmlNodelist != null && xmlNodelist.Count > 0)
                {
                    foreach (XmlNode xmlNode in xmlNodelist)
                    {
                        status = xmlNode.Attributes[FlickrVariables.XmlStatTag].Value.ToString();
                    }
                }

                // Only the exact, case-sensitive text ok gives true. A missing rsp root leaves
                // status empty and gives false. A missing stat attribute or a null xmlDoc throws,
                // which also ends in false.
                if (status == FlickrVariables.XmlStatusString)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                result = false;
            }
            return result;
        }
        #endregion

        #region RetrieveCultureInfo
        /// <summary>
        /// To retrieve culture info
        /// </summary>
        /// <param name="nodeName">node name</param>
        /// <returns>culture info</returns>
        public string RetrieveCultureInfo(string nodeName)
        {
            string result = string.Empty;

            try
            {
                // Returns the ToString of the stored value for a known nodeName. It returns an
                // empty string when the collection is empty, when the key is absent, or when the
                // lookup throws.
                if (Flickr.TileInfoCollection.Count > 0)
                {
                    if (Flickr.TileInfoCollection.ContainsKey(nodeName))
                    {
                        result = Flickr.TileInfoCollection[nodeName].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
            return result;

        }
        #endregion

        #endregion

    }
}
