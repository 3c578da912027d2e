/*
 * Pairs a string key with an aggregate tile view model. Flickr.ShowUI adds one of these keyed
 * "FlickrViewModel" to ProvidersList, the same key it later passes to GetViewModelObjects.
 */
namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    using System;
    using Evritra.SimpleTapAddOns.FlickrNS.ViewModel;

    public class CustomCollection
    {
        #region  Custom Constructor

        public CustomCollection(string key, AggregateTileBaseViewModel value)
        {
            // A failure here is only logged, leaving the instance with whatever was assigned
            // before the exception.
            try
            {
                this.Key = key;
                this.Value = value;
            }
            catch (Exception ex)
            {
                Evritra.TVT.Core.Logging.CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        #endregion

        #region Properties

        public string Key { get; set; }
        public AggregateTileBaseViewModel Value { get; set; }
        #endregion
    }
}
