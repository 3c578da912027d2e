// The one short host of the tile: a window that does the host shell's part. It loads the tile's
// string table, calls Flickr.Initialize, ShowUI with the window's and the tile's rectangles, shows
// the returned control, and calls HideUI when the window closes. Given a photo service's address
// (e.g. http://127.0.0.1:8080/, the stand-in in stubs/FlickrService), it points the tile there.
namespace Example
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using System.Windows;
    using Evritra.SimpleTap.AddOns;
    using Evritra.SimpleTapAddOns.FlickrNS;
    using Evritra.SimpleTapAddOns.FlickrNS.Model;

    /// <summary>The host's side: raises MainWindowShown and MainWindowHidden as the window shows and hides.</summary>
    public class ExampleHost : IAddOnHost
    {
        public event EventHandler MainWindowShown;
        public event EventHandler MainWindowHidden;

        public ExampleHost(Window window)
        {
            window.IsVisibleChanged += (sender, e) => ((bool)e.NewValue ? MainWindowShown : MainWindowHidden)?.Invoke(this, EventArgs.Empty);
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                PointAt(args[0].EndsWith("/") ? args[0] : args[0] + "/");
            }
            Window window = new Window { Title = "Photo tile", Width = 1280, Height = 800 };
            Flickr tile = new Flickr();
            tile.Initialize(new ExampleHost(window), LoadStringTable());
            window.Loaded += (sender, e) =>
            {
                Rect container = new Rect(0, 0, window.ActualWidth, window.ActualHeight);
                window.Content = tile.ShowUI(container, container);
            };
            window.Closed += (sender, e) => tile.HideUI();
            new Application().Run(window);
        }

        /// <summary>Reads the tile's string table, shipped beside it: Key=Value lines.</summary>
        public static StringDictionary LoadStringTable()
        {
            StringDictionary table = new StringDictionary();
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StringTable.txt")))
            {
                int equals = line.IndexOf('=');
                if (equals > 0 && !line.StartsWith("#"))
                {
                    table[line.Substring(0, equals)] = line.Substring(equals + 1);
                }
            }
            return table;
        }

        /// <summary>Points every service address of the tile at the given service.</summary>
        public static void PointAt(string address)
        {
            FlickrVariables.FlickrAPIURL = address + "services/rest/?api_key=";
            FlickrVariables.FrobURL = address + "services/rest?api_key=";
            FlickrVariables.FlickrUploadURL = address + "services/upload/";
            FlickrVariables.FlickrURL = address;
            FlickrVariables.FlickrNewlyAuthURL = address + "?fy=1";
            FlickrVariables.FlickrLogoutURL = address + "logout.gne?y=1";
            FlickrVariables.FlickrConfirmLogoutURL = address + "logout_ok.gne?y=1";
            FlickrVariables.AfterLoginURL = address + "services/auth/";
            FlickrVariables.BuddyIconURl = address + "images/buddyicon.jpg";
            FlickrVariables.FlickrGenralAuthURL = address + "services/auth?api_key=";
            FlickrVariables.FlickrForceAuthURL = address + "services/auth/fresh?api_key=";
        }
    }
}
