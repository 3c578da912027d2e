using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Evritra.SimpleTapAddOns.FlickrNS.ViewModel;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using System.IO;
using Microsoft.Win32;

using Evritra.TVT.Core.Logging;

namespace Evritra.SimpleTapAddOns.FlickrNS.View
{
	/// <summary>
	/// Interaction logic for upload.xaml
	/// </summary>
	public partial class Upload : UserControl
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public Upload()
		{
			// Instantiate
			try
			{
				InitializeComponent();
			}
			catch (Exception ex)
			{
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
			}
		}

        /// <summary>
        /// This is the extension for image we can select 
        /// </summary>
        public const string DefaultFileType = ".PNG,.JPG,.GIF,.BMP,.JPEG";

        /// <summary>
        /// The dialog lists only the types that UploadViewModel.ValidateImage accepts.
        /// </summary>
        public const string FileFilter = "Images (*.png, *.jpg, *.jpeg, *.bmp)|*.png;*.jpg;*.jpeg;*.bmp";

		private void btnFileDialog_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Old messages are cleared before the dialog opens, so stale text is never shown
				// with a newly chosen file.
				UploadResult.Text = string.Empty;
				ImageError.Text = string.Empty;
				OpenFileDialog dialog = new OpenFileDialog();
				// File should be in png/jpg/jpeg/bmp: the filter lists only those types.
                dialog.DefaultExt = DefaultFileType;
                dialog.Filter = FileFilter;

				bool? result = dialog.ShowDialog();
				// Process open file dialog box results
				if (result == true)
				{
					string filename = dialog.FileName;
					Image.Text = filename;
					// The picture is loaded from the path in the text box. If the file cannot be
					// read as an image, the catch below logs the error, clears the path and the
					// preview and shows the image type message.
					Uploaded_Image.Source = new BitmapImage(new Uri(Image.Text, UriKind.RelativeOrAbsolute));
				}
			}
			catch (Exception ex)
			{
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                Image.Text = string.Empty;
                Uploaded_Image.Source = null;
                ImageError.Text = new FlickrAPI().RetrieveCultureInfo(UploadViewModel.ImageTypeString);
			}
		}
	}
}
