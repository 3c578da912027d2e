using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Evritra.SimpleTap.AddOns;
using Evritra.SimpleTapAddOns.FlickrNS;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using FlickrService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tile started as a host starts it, with its shipped string table, and pointed at the
/// photo-service stand-in on a free local port.
/// </summary>
public sealed class TileFixture : IDisposable
{
    public const string Accounts = "account 100@N01 alice Alice Example\naccount 200@N01 bob Bob Example\ncontact 100@N01 200@N01 friend\n";

    public Service Service { get; } = new Service(Accounts);

    public string Address { get; }

    public TileFixture()
    {
        Address = Service.Start(0);
        FlickrVariables.FlickrAPIURL = Address + "services/rest/?api_key=";
        FlickrVariables.FrobURL = Address + "services/rest?api_key=";
        FlickrVariables.FlickrUploadURL = Address + "services/upload/";
        FlickrVariables.AfterLoginURL = Address + "services/auth/";
        FlickrVariables.FlickrForceAuthURL = Address + "services/auth/fresh?api_key=";
        FlickrVariables.FlickrGenralAuthURL = Address + "services/auth?api_key=";
        StringDictionary table = new StringDictionary();
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "StringTable.txt")).Where(l => l.Contains('=') && !l.StartsWith("#")))
        {
            table[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
        }
        new Flickr().Initialize(new Host(), table);
    }

    public void Dispose()
    {
        Service.Stop();
    }

    private sealed class Host : IAddOnHost
    {
        public event EventHandler MainWindowShown { add { } remove { } }
        public event EventHandler MainWindowHidden { add { } remove { } }
    }
}
