using DyFile;
using UnityEngine;
using Xunit;

[Collection("StandInPlayer")]
public class DynamicDownloadAddressTests
{
    // The dynamic files are fetched only from an https server: a plain http address leaves the game on the files it has.
    [Fact]
    public void APlainHttpServerStartsNoDownload()
    {
        StandInPlayer.Setup(null, null);
        DyResDownloader.cdnUrl = "http://127.0.0.1/";
        try
        {
            DyResDownloader.Create<DownloadFile>();
            Assert.False(DyResDownloader.active);
        }
        finally
        {
            DyResDownloader.cdnUrl = string.Empty;
        }
    }
}
