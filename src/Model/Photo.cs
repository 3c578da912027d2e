/*
 * Holds one photo's data as plain properties. These are identifying fields such as Id, Owner,
 * Secret, Server and Farm, a source with width and height for each size from Square to Original,
 * and the description, tags, user name and two boolean flags. Every property simply stores and
 * returns its value except UserName, which adds a prefix when set. Numbers default to 0, strings
 * to null and the flags to false.
 */
using System.Windows;

namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    public class Photo
    {
        /// <summary>
        /// The prefix that the UserName setter adds, trailing space included.
        /// </summary>
        public const string FromString = "From ";

        /// <summary>
        /// Each size keeps its source, width and height in separate fields. SmallSource is declared
        /// apart from SmallWidth and SmallHeight but belongs to the same size.
        /// </summary>
        private int m_ThumbHeight;
        private int m_ThumbWidth;
        private string m_ThumbSource;

        private int m_SquareHeight;
        private string m_SquareSource;

        /// <summary>
        /// Farm, Server and Secret are kept as text, as are the IsPublic, IsFriend and IsFamily
        /// values, so callers compare them as strings rather than as bools.
        /// </summary>
        private string m_Farm;
        private string m_Server;
        private string m_Secret;

        private string m_Id;
        private string m_Owner;

        private string m_SmallSource;

        private bool m_ISYourStream = false;
        private bool m_ISExplore = false;

        private string m_UserName;
        private string m_PhotoTags;
        private string m_PhotoDescription;

        private int m_OriginalHeight;
        private int m_OriginalWidth;
        private string m_OriginalSource;

        private int m_LargeHeight;
        private int m_LargeWidth;
        private string m_LargeSource;

        private int m_Medium640Height;
        private int m_Medium640Width;
        private string m_Medium640Source;

        private int m_Medium500Height;
        private int m_Medium500Width;
        private string m_Medium500Source;

        private int m_SmallHeight;
        private int m_SmallWidth;
        private int m_SquareWidth;

        private string m_IsFriend;
        private string m_IsFamily;
        private string m_IsPublic;
        private string m_Title;

        public string Id
        {
            get { return this.m_Id; }
            set { this.m_Id = value; }
        }

        public string Owner
        {
            get { return this.m_Owner; }
            set { this.m_Owner = value; }
        }

        public string Secret
        {
            get { return this.m_Secret; }
            set { this.m_Secret = value; }
        }

        public string Server
        {
            get { return this.m_Server; }
            set { this.m_Server = value; }
        }

        public string Title
        {
            get { return this.m_Title; }
            set { this.m_Title = value; }
        }

        public string IsPublic
        {
            get { return this.m_IsPublic; }
            set { this.m_IsPublic = value; }

        }

        public string IsFriend
        {
            get { return this.m_IsFriend; }
            set { this.m_IsFriend = value; }
        }

        public string IsFamily
        {
            get { return this.m_IsFamily; }
            set { this.m_IsFamily = value; }
        }

        public string Farm
        {
            get { return this.m_Farm; }
            set { this.m_Farm = value; }
        }

        /// <summary>
        /// Sources and dimensions are stored exactly as given. Nothing here checks that a source is
        /// a usable address or that a width and height match it.
        /// </summary>
        public string SquareSource
        {
            get { return this.m_SquareSource; }
            set { this.m_SquareSource = value; }
        }

        public int SquareWidth
        {
            get { return this.m_SquareWidth; }
            set { this.m_SquareWidth = value; }
        }

        public int SquareHeight
        {
            get { return this.m_SquareHeight; }
            set { this.m_SquareHeight = value; }
        }

        public string ThumbSource
        {
            get { return this.m_ThumbSource; }
            set { this.m_ThumbSource = value; }
        }

        public int ThumbWidth
        {
            get { return this.m_ThumbWidth; }
            set { this.m_ThumbWidth = value; }
        }

        public int ThumbHeight
        {
            get { return this.m_ThumbHeight; }
            set { this.m_ThumbHeight = value; }
        }

        public string SmallSource
        {
            get { return this.m_SmallSource; }
            set { this.m_SmallSource = value; }
        }

        public int SmallWidth
        {
            get { return this.m_SmallWidth; }
            set { this.m_SmallWidth = value; }
        }

        public int SmallHeight
        {
            get { return this.m_SmallHeight; }
            set { this.m_SmallHeight = value; }
        }

        /// <summary>
        /// The Medium500 properties sit between Small and Medium640 in the size order.
        /// </summary>
        public string Medium500Source
        {
            get { return this.m_Medium500Source; }
            set { this.m_Medium500Source = value; }
        }

        public int Medium500Width
        {
            get { return this.m_Medium500Width; }
            set { this.m_Medium500Width = value; }
        }

        public int Medium500Height
        {
            get { return this.m_Medium500Height; }
            set { this.m_Medium500Height = value; }
        }

        public string Medium640Source
        {
            get { return this.m_Medium640Source; }
            set { this.m_Medium640Source = value; }
        }

        public int Medium640Width
        {
            get { return this.m_Medium640Width; }
            set { this.m_Medium640Width = value; }
        }

        public int Medium640Height
        {
            get { return this.m_Medium640Height; }
            set { this.m_Medium640Height = value; }
        }

        public string LargeSource
        {
            get { return this.m_LargeSource; }
            set { this.m_LargeSource = value; }
        }

        public int LargeWidth
        {
            get { return this.m_LargeWidth; }
            set { this.m_LargeWidth = value; }
        }

        public int LargeHeight
        {
            get { return this.m_LargeHeight; }
            set { this.m_LargeHeight = value; }
        }

        public string OriginalSource
        {
            get { return this.m_OriginalSource; }
            set { this.m_OriginalSource = value; }
        }

        public int OriginalWidth
        {
            get { return this.m_OriginalWidth; }
            set { this.m_OriginalWidth = value; }
        }

        public int OriginalHeight
        {
            get { return this.m_OriginalHeight; }
            set { this.m_OriginalHeight = value; }
        }

        public string PhotoDescription
        {
            get { return m_PhotoDescription; }
            set { m_PhotoDescription = value; }
        }

        public string PhotoTags
        {
            get { return m_PhotoTags; }
            set { m_PhotoTags = value; }
        }

        public string UserName
        {
            get { return m_UserName; }
            // The setter stores FromString plus value, so setting alice reads back as From alice.
            // Setting null reads back as From with its trailing space. Copying UserName from one
            // Photo to another adds the prefix again, giving From From alice.
            set
            {
                m_UserName = FromString + value;
            }
        }

        /// <summary>
        /// Both flags start false; nothing in this class sets them.
        /// </summary>
        public bool ISExplore
        {
            get { return m_ISExplore; }
            set { m_ISExplore = value; }
        }
        public bool ISYourStream
        {
            get { return m_ISYourStream; }
            set { m_ISYourStream = value; }
        }
    }
}
