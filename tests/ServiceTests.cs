using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using Xunit;

/// <summary>Sign-in, upload and photo details against the photo service, through the tile's FlickrAPI and Uploader.</summary>
public class ServiceTests : IClassFixture<TileFixture>, IDisposable
{
    private readonly TileFixture m_Tile;
    private readonly FlickrAPI m_Api = new FlickrAPI();
    /// <summary>
    /// A new GUID name per test instance, so no two tests share the same image file.
    /// </summary>
    private readonly string m_Image = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");

    public ServiceTests(TileFixture tile)
    {
        m_Tile = tile;
        // The token is static and outlives the previous test. Without this reset, the
        // unapproved-frob test could see a leftover token.
        FlickrVariables.Token = string.Empty;
        // A PNG header of 640 by 480, then every byte value, line breaks included.
        byte[] header = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 2, 128, 0, 0, 1, 224 };
        // Appending bytes 0 to 255 makes the byte-for-byte download check in the upload test cover
        // every value.
        File.WriteAllBytes(m_Image, header.Concat(Enumerable.Range(0, 256).Select(b => (byte)b)).ToArray());
    }

    public void Dispose()
    {
        File.Delete(m_Image);
    }

    /// <summary>The frob request as the Login view sends it.</summary>
    private string NewFrob()
    {
        // The signature hashes the secret followed by each parameter name and value, with names in
        // alphabetical order (api_key, then method). The helpers below follow the same order.
        string signature = m_Api.GetMD5Hash(FlickrVariables.ApiSecret + "api_key" + FlickrVariables.ApiKey + "methodflickr.auth.getfrob");
        string answer = m_Api.MakeWebRequest(FlickrVariables.FrobURL + FlickrVariables.ApiKey + "&method=flickr.auth.getfrob&api_sig=" + signature);
        // Parsing throws if the answer has no frob element.
        return XElement.Parse(answer).Element("frob").Value;
    }

    /// <summary>What the user does in the Login view's browser: open the auth page, pick an account, approve.</summary>
    private async Task Approve(string frob, string nsid)
    {
        string signature = m_Api.GetMD5Hash(FlickrVariables.ApiSecret + "api_key" + FlickrVariables.ApiKey + "frob" + frob + "permswrite");
        using HttpClient browser = new HttpClient();
        string page = await browser.GetStringAsync(FlickrVariables.FlickrAuthURL + FlickrVariables.ApiKey + "&frob=" + frob + "&perms=write&api_sig=" + signature);
        // The form's action may be relative, so it is resolved against the service address.
        Uri action = new Uri(new Uri(m_Tile.Address), Regex.Match(page, "action=\"([^\"]+)\"").Groups[1].Value);
        // Collects every named input on the page as the form body to post back.
        Dictionary<string, string> form = Regex.Matches(page, "name=\"(\\w+)\" value=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        // The page must offer the account before the test picks it.
        Assert.Contains("value=\"" + nsid + "\"", page);
        form["nsid"] = nsid;
        HttpResponseMessage landed = await browser.PostAsync(action, new FormUrlEncodedContent(form));
        // HttpClient follows redirects, so this is the final address the approval lands on.
        Assert.Equal(FlickrVariables.AfterLoginURL, landed.RequestMessage.RequestUri.ToString());
    }

    private async Task SignIn(string nsid)
    {
        // GetAuthToken takes no frob argument, so the frob must be placed in
        // FlickrVariables.FrobToken first.
        FlickrVariables.FrobToken = NewFrob();
        await Approve(FlickrVariables.FrobToken, nsid);
        m_Api.GetAuthToken(false);
    }

    /// <summary>The id of the newest photo in the signed-in user's photostream.</summary>
    private string NewestPhotoId()
    {
        string signature = m_Api.GetMD5Hash(FlickrVariables.ApiSecret + "api_key" + FlickrVariables.ApiKey + "auth_token" + FlickrVariables.Token +
            "methodflickr.people.getPhotospage1per_page1user_id" + FlickrVariables.Nsid);
        string answer = m_Api.MakeWebRequest(FlickrVariables.FlickrAPIURL + FlickrVariables.ApiKey + "&method=flickr.people.getPhotos&page=1&per_page=1&user_id=" +
            FlickrVariables.Nsid + "&auth_token=" + FlickrVariables.Token + "&api_sig=" + signature);
        // With page 1 and one photo per page, this is the only photo returned. Parsing throws if
        // the stream is empty.
        return XElement.Parse(answer).Element("photos").Element("photo").Attribute("id").Value;
    }

    [Fact]
    public async Task SignInTradesAnApprovedFrobForAToken()
    {
        await SignIn("100@N01");
        string token = FlickrVariables.Token;
        Assert.NotEqual(string.Empty, token);
        Assert.Equal(("100@N01", "alice", "Alice Example", "write"),
            (FlickrVariables.Nsid, FlickrVariables.Username, FlickrVariables.Fullname, FlickrVariables.Permissions));

        // A second call with true must leave the same token and identity in place.
        m_Api.GetAuthToken(true);
        Assert.Equal((token, "100@N01", "alice"), (FlickrVariables.Token, FlickrVariables.Nsid, FlickrVariables.Username));
    }

    [Fact]
    public void AFrobNeverApprovedGivesNoToken()
    {
        FlickrVariables.FrobToken = NewFrob();
        m_Api.GetAuthToken(false);
        // The service never approved this frob, so the token stays at the empty value set in the
        // constructor.
        Assert.Equal(string.Empty, FlickrVariables.Token);
    }

    /// <summary>The service reads the body as multipart/form-data: text as UTF-8, every field it gets signed.</summary>
    [Theory]
    [InlineData("Harbour", "Boats at dusk", "sea sky", "sea,sky", Uploader.IsPublic.Yes)]
    [InlineData("Hafen 港", "Boote am Abend, 東京", "東京 sea", "東京,sea", Uploader.IsPublic.Yes)]
    [InlineData("Harbour", "Boats at dusk", "sea sky", "sea,sky", Uploader.IsPublic.Undefined)]
    public async Task UploadedPhotoComesBackWithItsDescriptionTagsAndBytes(string title, string description, string tags, string expectedTags, Uploader.IsPublic isPublic)
    {
        await SignIn("200@N01");
        Assert.True(new Uploader().UploadPhoto(m_Image, title, description, tags, isPublic));
        Assert.Equal("Photo uploaded", Uploader.UploadResult);

        string id = NewestPhotoId();
        PhotoInfo info = Assert.Single(m_Api.GetPhotoInfo(id));
        // Tags go in space-separated and come back comma-separated, for example "東京 sea" becomes
        // "東京,sea".
        Assert.Equal((description, expectedTags), (info.Description, info.Tags));

        // Single throws unless exactly one size is labelled Medium.
        Sizes medium = m_Api.GetPhotoSizes(id).Single(s => s.Label == "Medium");
        using HttpClient client = new HttpClient();
        Assert.Equal(File.ReadAllBytes(m_Image), await client.GetByteArrayAsync(medium.Source));
    }

    [Fact]
    public async Task PhotoWithoutTagsHasEmptyTags()
    {
        await SignIn("100@N01");
        Assert.True(new Uploader().UploadPhoto(m_Image, "Untagged", "Nothing to say"));
        Assert.Equal(string.Empty, Assert.Single(m_Api.GetPhotoInfo(NewestPhotoId())).Tags);
    }

    [Fact]
    public async Task RefusedUploadReturnsFalse()
    {
        await SignIn("100@N01");
        string secret = FlickrVariables.ApiSecret;
        // A wrong secret makes every signature mismatch, so the service refuses the upload. The
        // finally block restores the secret because other tests share it.
        FlickrVariables.ApiSecret = "not the secret";
        try
        {
            Assert.False(new Uploader().UploadPhoto(m_Image, "Harbour"));
            Assert.Equal("Upload failed", Uploader.UploadResult);
        }
        finally
        {
            FlickrVariables.ApiSecret = secret;
        }
    }

    [Fact]
    public void UnknownPhotoHasNoInfoAndNoSizes()
    {
        // An unknown id gives null for info but an empty list for sizes.
        Assert.Null(m_Api.GetPhotoInfo("123"));
        Assert.Empty(m_Api.GetPhotoSizes("123"));
    }
}
