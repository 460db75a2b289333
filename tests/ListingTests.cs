/*
 * A static field starts one serving thread for the class. Port 0 lets the system pick a free port,
 * which is then read back from the listener's endpoint. xUnit builds a new instance for each test,
 * so the constructor points HttpClient's default proxy at that port, and Dispose puts back the
 * proxy saved when the instance was made.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.UI;
using Xunit;

/// <summary>The listing readers against the listing server stand-in, run on loopback and reached as a proxy.</summary>
public class ListingTests : Play, IDisposable
{
    static readonly int port = StartServer();
    readonly IWebProxy proxy = HttpClient.DefaultProxy;

    static int StartServer()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Marked as background, so the serving thread cannot keep the test process alive.
        new Thread(() => AppCatalog.Serve(listener)) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public ListingTests() => HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);

    public void Dispose() => HttpClient.DefaultProxy = proxy;

    [Fact]
    public void TheBannerShowsOneOfTheFirstFourEntriesAndOpensOnlyLinks()
    {
        Start();
        Do("wait 0.1");
        var banner = Get<JSONDemo>("Banner");
        var sizes = new[] { "64x32", "48x48", "32x16", "16x24" };
        Assert.True(Get<Image>("Banner").enabled);
        // Entry ids 1 to 4 index the sizes array, so the sprite shown must belong to the chosen
        // entry.
        Assert.Equal(sizes[int.Parse(banner.data.id) - 1], Get<Image>("Banner").sprite.name);

        // Only http, https and market descriptions are opened; other schemes and plain text print
        // no OpenURL.
        foreach (var (description, opens) in new[] { ("https://a.example/x", true), ("http://b.example/", true), ("market://details?id=c", true), ("ftp://d.example/", false), ("Coming soon", false) })
        {
            banner.data.description = description;
            Do("click Banner ButtonClick");
            Assert.Equal(opens, Printed.Contains("OpenURL " + description));
        }
    }

    [Fact]
    public void WithTheServerDownTheBannerStaysHiddenAndTheMenuGoesOn()
    {
        // Nothing listens on port 1, so the listing request fails; the banner must stay hidden and
        // the menu must still respond.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
        Start();
        Do("wait 0.1", "click MainMenu OnClickPlay");
        Assert.Contains("ArgumentOutOfRangeException", Printed);
        Assert.False(Get<Image>("Banner").enabled);
        Assert.True(Shown("Modes"));
    }

    [Fact]
    public void JsonTestLogsTheFirstEntryAndShowsItsImage()
    {
        Start();
        Do("wait 0.1");
        Assert.Contains("\n1\nhttps://www.appcatalog.example/apps/bus-driver\n", Printed);
        Assert.True(Get<Image>("JSONTest").enabled);
        Assert.Equal("64x32", Get<Image>("JSONTest").sprite.name);
    }

    [Fact]
    public void JsonDLogsTheRawListingAndTheIdOfItsFirstEntry()
    {
        Start();
        Do("wait 0.1");
        Assert.Contains(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "978.json")) + "\n1\n", Printed);
    }
}
