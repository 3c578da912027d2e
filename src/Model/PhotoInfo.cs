namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    /// <summary>
    /// Description and tags of a photo, as FlickrAPI.GetPhotoInfo reads them.
    /// </summary>
    public class PhotoInfo
    {
        /// <summary>
        /// The tags joined by commas, e.g. "sea,sky".
        /// </summary>
        public string Tags { get; set; }

        public string Description { get; set; }
    }
}
