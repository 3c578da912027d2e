/*
 * Pairs a file name with its path as two settable strings.
 */
namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    public class FileDetail
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
