using System;
using System.Collections.Specialized;
using Evritra.SimpleTap.AddOns;
using Evritra.SimpleTapAddOns.FlickrNS;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Xunit;

public class StartTests
{
    private class Host : IAddOnHost
    {
        public event EventHandler MainWindowShown;
        public event EventHandler MainWindowHidden;
    }

    [Fact]
    public void InitializeHandsTheStringTableToTheTile()
    {
        StringDictionary table = new StringDictionary();
        table.Add("SignIn", "Sign in");
        Assert.True(new Flickr().Initialize(new Host(), table));
        FlickrAPI api = new FlickrAPI();
        Assert.Equal("Sign in", api.RetrieveCultureInfo("SignIn"));
        Assert.Equal("", api.RetrieveCultureInfo("NoSuchKey"));
    }
}
