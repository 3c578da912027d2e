/*
 * A plain data holder with six public properties, each reading and writing its own private field,
 * with no checks, conversion or change notice.
 */
namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    /// <summary>
    /// Until a caller sets them, the strings are null and Width and Height are 0; no setter rejects
    /// negative, empty or null values.
    /// </summary>
    public class Sizes
    {
        private string m_Media;
        private string m_Url;
        private int m_Height;
        private int m_Width;
        private string m_Label;
        private string m_Source;

        public string Source
        {
            get { return m_Source; }
            set { m_Source = value; }
        }

        public string Label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }

        public int Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public int Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public string URL
        {
            get { return m_Url; }
            set { m_Url = value; }
        }

        public string Media
        {
            get { return m_Media; }
            set { m_Media = value; }
        }
    }
}
