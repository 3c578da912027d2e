using System;
using Evritra.SimpleTap.AddOns;
using Evritra.SimpleTapAddOns.FlickrNS;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using FlickrService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tile started as the example host starts it: pointed at the photo-service stand-in (on a
/// free local port) and initialized with its shipped string table.
/// </summary>
public sealed class TileFixture : IDisposable
{
    public const string Accounts = "account 100@N01 alice Alice Example\naccount 200@N01 bob Bob Example\ncontact 100@N01 200@N01 friend\n";

    public Service Service { get; } = new Service(Accounts);

    public string Address { get; }

    public TileFixture()
    {
        Address = Service.Start(0);
        Example.Program.PointAt(Address);
        new Flickr().Initialize(new Host(), Example.Program.LoadStringTable());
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
