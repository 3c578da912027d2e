/*
 * Turns a bound URI string into a BitmapImage for WPF bindings, giving null for null, empty or
 * unloadable values. The conversion runs one way only.
 */
using Evritra.TVT.Core.Logging;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    public class UriToCachedImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapImage _bitmapImage = null;

            try
            {
                if (value == null)
                {
                    _bitmapImage = null;
                }
                else if (!string.IsNullOrEmpty(value.ToString()))
                {
                    _bitmapImage = new BitmapImage();
                    _bitmapImage.BeginInit();
                    _bitmapImage.UriSource = new Uri(value.ToString());
                    // OnLoad reads the whole image into memory while EndInit runs, so the bitmap
                    // does not keep the source open after loading.
                    _bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    _bitmapImage.EndInit();
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                // An image left half-initialized is not handed to the binding.
                _bitmapImage = null;
            }

            return _bitmapImage;
        }

        /// <summary>
        /// Returns null for any value, so a binding back to the source receives nothing.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
