// Stand-in for Microsoft.WindowsAPICodePack.Shell, with only the members the tile calls: the
// Pictures library is the user's My Pictures folder, and its folders are that folder itself,
// listed first, then its subfolders.
namespace Microsoft.WindowsAPICodePack.Shell
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>A known folder, by its path.</summary>
    public class KnownFolder
    {
        internal KnownFolder(string path)
        {
            Path = path;
        }

        internal string Path { get; private set; }
    }

    /// <summary>The known folders the tile uses.</summary>
    public static class KnownFolders
    {
        /// <summary>Gets the user's Pictures library.</summary>
        public static KnownFolder PicturesLibrary
        {
            get { return new KnownFolder(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)); }
        }
    }

    /// <summary>A folder of the file system.</summary>
    public class ShellFileSystemFolder
    {
        internal ShellFileSystemFolder(string path)
        {
            Path = path;
        }

        /// <summary>Gets the folder's full path.</summary>
        public string Path { get; private set; }

        /// <summary>Gets the name to show.</summary>
        public string Name
        {
            get { return System.IO.Path.GetFileName(Path.TrimEnd(System.IO.Path.DirectorySeparatorChar)); }
        }

        /// <summary>Returns the name to show.</summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A library: the folders it holds.</summary>
    public class ShellLibrary : IEnumerable<ShellFileSystemFolder>, IDisposable
    {
        private readonly List<ShellFileSystemFolder> m_Folders;

        private ShellLibrary(List<ShellFileSystemFolder> folders)
        {
            m_Folders = folders;
        }

        /// <summary>Loads a known library.</summary>
        public static ShellLibrary Load(KnownFolder library, bool isReadOnly)
        {
            List<ShellFileSystemFolder> folders = new List<ShellFileSystemFolder>();
            if (Directory.Exists(library.Path))
            {
                folders.AddRange(Directory.GetDirectories(library.Path).OrderBy(d => d).Select(d => new ShellFileSystemFolder(d)));
            }
            folders.Insert(0, new ShellFileSystemFolder(library.Path));
            return new ShellLibrary(folders);
        }

        /// <summary>Gets a folder by position.</summary>
        public ShellFileSystemFolder this[int index]
        {
            get { return m_Folders[index]; }
        }

        public IEnumerator<ShellFileSystemFolder> GetEnumerator()
        {
            return m_Folders.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Releases the library; this stand-in holds nothing to release.</summary>
        public void Dispose()
        {
        }
    }
}
