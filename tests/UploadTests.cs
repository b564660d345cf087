/*
 * Tests for the upload that follows a shot. They use a local UploadServer, or a bare HttpListener
 * with a fixed reply, or no server at all. They check the saved file, CStaticValue.QRPicPath and
 * the QRImage, or the error logged when nothing answers. Shoot paints the 16×8 simulated screen,
 * sends "b" and runs four seconds so the countdown, shot and upload happen.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UploadTests
{
    /// <summary>A landscape screen, its left half red and its right half blue.</summary>
    static void Shoot()
    {
        Screen.pixels = new Color[Screen.width * Screen.height];
        for (int i = 0; i < Screen.pixels.Length; i++)
        {
            // i % width is the column, so columns 0–7 are red and 8–15 are blue.
            Screen.pixels[i] = i % Screen.width < Screen.width / 2 ? new Color(1, 0, 0) : new Color(0, 0, 1);
        }
        Screens.Command("b");
        Scene.Run(4);
    }

    [Fact]
    public void TheShotIsUploadedTurnedUprightAndItsLinkShownInThePreview()
    {
        int port = Ports.Free();
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        HttpListener server = UploadServer.Start(port, folder);
        try
        {
            Scene.Build("photo", "URL=http://127.0.0.1:" + port + "/upload");
            Shoot();
            string saved = Directory.GetFiles(folder)[0];
            Assert.Equal("http://127.0.0.1:" + port + "/" + Path.GetFileName(saved), CStaticValue.QRPicPath);
            Texture2D upload = new WWW("file://" + saved).texture;
            // The 16×8 shot must arrive as an 8×16 upright picture.
            Assert.Equal(new[] { 8, 16 }, new[] { upload.width, upload.height });
            Assert.True(upload.GetPixel(4, 3).b > 0.8f && upload.GetPixel(4, 3).r < 0.2f);
            // Blue must end up at the low row 3 and red at the high row 12.
            Assert.True(upload.GetPixel(4, 12).r > 0.8f && upload.GetPixel(4, 12).b < 0.2f);
            // The stub server's link leads to the photo itself, so QRImage loads that
            // 16-pixel-high picture.
            Assert.Equal(16, Scene.Get<Image>("QRImage").sprite.texture.height);
        }
        finally
        {
            server.Close();
        }
    }

    [Fact]
    public void AnotherShareTypeTakesTheTextBetweenTheFirstTwoColons()
    {
        int port = Ports.Free();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // The listener answers only the first request with "a:b:c,d", then closes that response.
        listener.BeginGetContext(r =>
        {
            HttpListenerContext context = listener.EndGetContext(r);
            byte[] reply = Encoding.UTF8.GetBytes("a:b:c,d");
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }, null);
        try
        {
            Scene.Build("photo", "URL=http://127.0.0.1:" + port + "/", "ShareType=1");
            Shoot();
            // With ShareType=1, the reply's text between the first two colons, "b", becomes the
            // link.
            Assert.Equal("b", CStaticValue.QRPicPath);
        }
        finally
        {
            listener.Close();
        }
    }

    [Fact]
    public void WithoutAServerTheErrorIsLoggedAndNoPictureLoaded()
    {
        Scene.Build("photo", "URL=http://127.0.0.1:" + Ports.Free() + "/upload");
        // readInTime is reset first, so the final check shows the failed upload set it to 5.
        CStaticValue.readInTime = 0;
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Shoot();
        }
        finally
        {
            Console.SetOut(console);
        }
        string[] lines = log.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        // The logged error is expected on the line right after the one that reads "5".
        string error = lines[Array.IndexOf(lines, "5") + 1];
        Assert.NotEqual("", error);
        // The completion message must not be printed when the request fails.
        Assert.DoesNotContain("upload is finish", lines);
        Assert.Null(Scene.Get<Image>("QRImage").sprite);
        Assert.Equal(5, CStaticValue.readInTime);
    }
}
