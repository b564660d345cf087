/*
 * Tests for the photo screen's start-up and its capture flow, which the "b" command starts. Config
 * keys go into CStaticValue and decide which controls are hidden, and a missing network hides
 * more. Capture runs a countdown of sprites, saves the shot under ArPicture and shows it in
 * PreViewPicture. The YULAN panel then slides in and back out after a timer, and a click sends it
 * back early. NoServer points the upload at a port nothing listens on, so no reply ever arrives.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhotoTests
{
    /// <summary>
    /// Ports.Free closes its probe socket before returning, so nothing is listening at this
    /// address.
    /// </summary>
    static readonly string NoServer = "URL=http://127.0.0.1:" + Ports.Free() + "/upload";

    [Fact]
    public void StartUpReadsTheConfig()
    {
        Scene.Build("photo", NoServer);
        // Substring(4) drops the "URL=" prefix, so CStaticValue.URL must hold exactly the
        // configured value.
        Assert.Equal(NoServer.Substring(4), CStaticValue.URL);
        Assert.Equal("1", CStaticValue.State);
        Assert.True(Scene.Find("m_About").activeSelf);
        Assert.True(Scene.Find("TakePictureButton").activeSelf);
        Assert.True(Scene.Find("ProgressBar").activeSelf);
    }

    [Theory]
    [InlineData("BanQuan=0", "m_About")]
    [InlineData("LoadQR=2", "TakePictureButton")]
    [InlineData("ShaderScale=0.5", "TakePictureButton")]
    public void StartUpHidesByConfig(string config, string hidden)
    {
        Scene.Build("photo", config);
        Assert.False(Scene.Find(hidden).activeSelf);
    }

    [Fact]
    public void StartUpWithoutNetworkHidesTheFirstTwoChildren()
    {
        Scene.Build("photo");
        // Reachability is changed after the first build. The screen is then rebuilt so that
        // start-up runs again and sees no network.
        Application.internetReachability = NetworkReachability.NotReachable;
        Screens.Build("photo");
        Scene.Run(0.1f);
        Assert.False(Scene.Find("TakePictureButton").activeSelf);
        Assert.False(Scene.Find("ProgressBar").activeSelf);
        Assert.True(Scene.Find("m_go").activeSelf);
    }

    [Fact]
    public void TakeAPictureCountsDownShootsPreviewsAndCloses()
    {
        string dir = Scene.Build("photo", NoServer, "Time=3");
        CameraController camera = Scene.Get<CameraController>("CameraController");
        Image countDown = Scene.Get<Image>("CaptureScreenCountDown");
        Screens.Command("b");
        Scene.Run(0.1f);
        Assert.False(camera.isac);
        Assert.False(Scene.Find("TakePictureButton").activeSelf || Scene.Find("ProgressBar").activeSelf || Scene.Find("m_string").activeSelf || Scene.Find("m_go").activeSelf);
        // The checks fall at 0.1, 1.1, 2.1 and 3.1 s after "b", and must find CountDownPic[0]
        // through [3] in turn. By 4.1 s the shot has been written.
        for (int i = 0; i < 4; i++)
        {
            Assert.Same(camera.CountDownPic[i], countDown.sprite);
            Scene.Run(1);
        }
        string shot = Directory.GetFiles(Path.Combine(dir, "Assets/StreamingAssets/ArPicture"), "*.jpg")[0];
        // The saved file name is the capture time, with its fields joined by underscores.
        Assert.Matches(new Regex(@"\d{4}_\d\d_\d\d_\d\d_\d\d_\d\d\.jpg$"), shot);
        Assert.Equal(16, Scene.Get<Image>("PreViewPicture").sprite.texture.width);
        Scene.Run(0.2f);
        // 0.2 s later the preview panel has slid to the origin, and m_tdtext shows the Time value
        // of 3.
        Assert.Equal("(0, 0, 0)", camera.YULAN.localPosition.ToString());
        Assert.Equal("3", camera.m_tdtext.text);
        Screens.Command("b");
        Scene.Run(0.1f);
        // A second "b" while the preview is shown must leave the countdown image at
        // CountDownPic[3].
        Assert.Same(camera.CountDownPic[3], countDown.sprite);
        Scene.Run(4);
        Assert.Equal("0", camera.m_tdtext.text);
        // After four more seconds, m_tdtext has counted down to "0" and the panel has moved to y
        // -1080. Capture is re-enabled and its controls are back, but ProgressBar stays hidden.
        Assert.Equal("(0, -1080, 0)", camera.YULAN.localPosition.ToString());
        Assert.True(camera.isac && Scene.Find("TakePictureButton").activeSelf && Scene.Find("m_string").activeSelf && Scene.Find("m_go").activeSelf);
        Assert.False(Scene.Find("ProgressBar").activeSelf);

        Texture2D first = Scene.Get<Image>("PreViewPicture").sprite.texture;
        Screens.Command("b");
        Scene.Run(3.5f);
        Assert.NotSame(first, Scene.Get<Image>("PreViewPicture").sprite.texture);
        // A new shot replaces the preview texture, and the old one must be released: reading a
        // pixel from it is expected to throw.
        Assert.Throws<NullReferenceException>(() => first.GetPixel(0, 0));
    }

    [Fact]
    public void WhatTheConfigHidesStaysHiddenAfterThePreview()
    {
        // LoadQR=2 hides TakePictureButton. After a full shot-and-preview cycle, the controls must
        // still be hidden even though capture is enabled again.
        Scene.Build("photo", NoServer, "Time=0", "IsDanMu=0", "LoadQR=2");
        Screens.Command("b");
        Scene.Run(7);
        Assert.True(Scene.Get<CameraController>("CameraController").isac);
        Assert.False(Scene.Find("TakePictureButton").activeSelf || Scene.Find("m_string").activeSelf || Scene.Find("m_go").activeSelf);
    }

    [Fact]
    public void AClickOnThePreviewWhileOutSlidesItBack()
    {
        Scene.Build("photo", NoServer, "Time=3");
        CameraController camera = Scene.Get<CameraController>("CameraController");
        Screens.Command("b");
        Scene.Run(5.5f);
        Assert.Equal("(0, 0, 0)", camera.YULAN.localPosition.ToString());
        Screens.Command("click YULAN");
        // Clicking the panel while it is out moves it back within a second and re-enables capture.
        // Three seconds later it is still at -1080, so the preview timer does not move it a second
        // time.
        Scene.Run(1);
        Assert.Equal("(0, -1080, 0)", camera.YULAN.localPosition.ToString());
        Assert.True(camera.isac && Scene.Find("TakePictureButton").activeSelf);
        Scene.Run(3);
        Assert.Equal("(0, -1080, 0)", camera.YULAN.localPosition.ToString());
    }
}
