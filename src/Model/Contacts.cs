/*
 * Plain data holder for one contact. Each property reads and writes its own private string field
 * with no validation, parsing or change notification, so values such as Friend, Family and Ignored
 * are kept exactly as the strings they were given.
 */
namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    public class Contacts
    {
        /// <summary>
        /// Every field starts as null, so a property that was never set reads back as null rather
        /// than as an empty string.
        /// </summary>
        private string m_Username;
        private string m_Iconserver;
        private string m_Iconfarm;
        private string m_Ignored;
        private string m_Realname;
        private string m_Friend;
        private string m_Family;
        private string m_Path_alias;
        private string m_Loacation;
        private string m_ProfileImage;
        private string m_Nsid;

        public string Nsid
        {
            get { return m_Nsid; }
            set { m_Nsid = value; }
        }

        public string Username
        {
            get { return m_Username; }
            set { m_Username = value; }
        }

        public string Iconserver
        {
            get { return m_Iconserver; }
            set { m_Iconserver = value; }
        }

        public string Iconfarm
        {
            get { return m_Iconfarm; }
            set { m_Iconfarm = value; }
        }

        public string Ignored
        {
            get { return m_Ignored; }
            set { m_Ignored = value; }
        }

        public string Realname
        {
            get { return m_Realname; }
            set { m_Realname = value; }
        }

        public string Friend
        {
            get { return m_Friend; }
            set { m_Friend = value; }
        }

        public string Family
        {
            get { return m_Family; }
            set { m_Family = value; }
        }

        public string Path_alias
        {
            get { return m_Path_alias; }
            set { m_Path_alias = value; }
        }

        /// <summary>
        /// The property name keeps the spelling Loacation, so bindings and code that use it must
        /// spell it the same way.
        /// </summary>
        public string Loacation
        {
            get { return m_Loacation; }
            set { m_Loacation = value; }
        }

        public string ProfileImage
        {
            get { return m_ProfileImage; }
            set { m_ProfileImage = value; }
        }
    }
}
