/*
 * Checks that the string table TileFixture loads and hands to Flickr.Initialize is where a new
 * FlickrAPI reads its texts.
 */
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Xunit;

/// <summary>The start: the host's string table reaches the tile.</summary>
public class StartTests : IClassFixture<TileFixture>
{
    [Fact]
    public void InitializeHandsTheStringTableToTheTile()
    {
        FlickrAPI api = new FlickrAPI();
        Assert.Equal("Sign in", api.RetrieveCultureInfo("SignIn"));
        Assert.Equal("20", api.RetrieveCultureInfo("PerPage"));
        // An absent key is expected to read as empty text.
        Assert.Equal("", api.RetrieveCultureInfo("NoSuchKey"));
    }
}
