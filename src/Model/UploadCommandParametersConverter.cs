using System;
using System.Windows.Data;
using System.Globalization;
using Evritra.TVT.Core.Logging;

namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    /// <summary>
    /// A class that converts array of objects to a Parameters object.
    /// </summary>
    public class UploadCommandParametersConverter : IMultiValueConverter
    {

        /// <summary>
        /// To convert string values into respective object type.
        /// </summary>
        /// <param name="values">String values</param>
        /// <param name="targetType">Type to which the value has to be converted</param>
        /// <param name="parameter">converter parameter</param>
        /// <param name="culture"> CutureInfo</param>
        /// <returns>Returns a converted value</returns>
        public object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Builds the upload parameters from the multi-binding values. The result is null, not
            // a partly filled object, when any value cannot be read.
            UploadCommandParameters objUploadCnd = new UploadCommandParameters();
            try
            {
                // The indexes fix the binding order: title, description, image, the public, friend
                // and family flags, tags, then class name. Eight values are needed.
                objUploadCnd.Title = values[0].ToString();
                objUploadCnd.Description = values[1].ToString();
                objUploadCnd.Image = values[2].ToString();
                // A null or non-bool value at indexes 3 to 5 throws here. So does a null at a
                // string index.
                objUploadCnd.Is_Public = (bool)values[3];
                objUploadCnd.Is_Friend = (bool)values[4];
                objUploadCnd.Is_Family = (bool)values[5];
                objUploadCnd.Tags = values[6].ToString();
                objUploadCnd.ClassName = values[7].ToString();

            }
            catch (Exception ex)
            {
                // Any failure, including fewer than eight values, is logged and turns the result
                // into null.
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                objUploadCnd = null;
            }
            return objUploadCnd;
        }

        /// <summary>
        /// Convers a value back.
        /// </summary>
        /// <param name="value">a value</param>
        /// <param name="targetTypes">converter parameters</param>
        /// <param name="parameter">converter parameters</param>
        /// <param name="culture">CutureInfo</param>
        /// <returns>Returns an array of objects</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Conversion runs one way only, so nothing is sent back to the sources.
            return null;
        }
    }
}
