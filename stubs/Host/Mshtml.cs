// Stand-in for the mshtml interop types the tile names: the anchor element of a page.
namespace mshtml
{
    /// <summary>An anchor element of an HTML page.</summary>
    public class HTMLAnchorElement
    {
        /// <summary>Gets or sets the link's address.</summary>
        public string href { get; set; }

        /// <summary>Gets or sets the window the link opens in.</summary>
        public string target { get; set; }
    }
}
