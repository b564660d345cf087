/*
 * Tests for the photo screen's background. They check the "Balls" children: how many there are,
 * which picture or colour each one gets, and which config keys hide them. They also check the
 * "Quad" slideshow's scale and its texture cycle. Each test builds a fresh data copy through
 * Scene.Build and advances simulated time with Scene.Run. Rebuild then changes files in that copy
 * and builds the screen again, so the start-up loading runs over the new files.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BackgroundTests
{
    static Transform Balls()
    {
        return Scene.Find("Balls").transform;
    }

    /// <summary>
    /// Deletes one file from the test's own copy, or copies bg2.png to a new name, or both. It then
    /// rebuilds the photo screen and runs 0.3 s so the new set of pictures is loaded.
    /// </summary>
    static void Rebuild(string dir, string remove, string copy = null)
    {
        if (remove != null)
        {
            File.Delete(Path.Combine(dir, remove));
        }
        if (copy != null)
        {
            File.Copy(Path.Combine(dir, "Assets/SWIMIMG/bg2.png"), Path.Combine(dir, copy));
        }
        Screens.Build("photo");
        Scene.Run(0.3f);
    }

    [Fact]
    public void BallsAreClonedToBallNumAndGetThePicture()
    {
        Scene.Build("photo");
        Scene.Run(0.1f);
        // With the copied Config.txt unchanged, the screen ends up with six balls.
        Assert.Equal(6, Balls().childCount);
        for (int i = 0; i < 6; i++)
        {
            Transform ball = Balls().GetChild(i);
            // Each ball must be active while its first child stays inactive.
            Assert.True(ball.gameObject.activeSelf && !ball.GetChild(0).gameObject.activeSelf);
            Assert.Equal(16, ball.GetComponent<Image>().sprite.texture.width);
        }
        for (int i = 3; i < 6; i++)
        {
            // Balls three apart are compared. Ball i's x minus ball i-3's x must be a whole number
            // from -3 to 2.
            float dx = Balls().GetChild(i).localPosition.x - Balls().GetChild(i - 3).localPosition.x;
            Assert.True(dx == (int)dx && dx >= -3 && dx <= 2);
        }
    }

    [Fact]
    public void ExtraBallsAreGoneAfterTheFrame()
    {
        // Only the 0.1 s frame inside Scene.Build runs here. With BallNum=2, that single frame
        // must already leave just Ball0 and Ball1.
        Scene.Build("photo", "BallNum=2");
        Assert.Equal(new[] { "Ball0", "Ball1" }, Enumerable.Range(0, Balls().childCount).Select(i => Balls().GetChild(i).gameObject.name));
    }

    [Fact]
    public void PicturesAreReusedInOrderOrElseColoursUsed()
    {
        string dir = Scene.Build("photo");
        // wide.png is a copy of bg2.png, which is 32 pixels wide. The other ball picture is 16
        // wide.
        Rebuild(dir, null, "Assets/StreamingAssets/res/ball/wide.png");
        // Maps the folder's files, in listing order, to their widths. For files listed as ball.png
        // then wide.png, the balls must show 16, 32, 16, 32, 16, 32.
        int[] widths = Directory.GetFiles(Path.Combine(dir, "Assets/StreamingAssets/res/ball")).Select(f => f.EndsWith("wide.png") ? 32 : 16).ToArray();
        Assert.Equal(Enumerable.Range(0, 6).Select(i => widths[i % 2]), Enumerable.Range(0, 6).Select(i => Balls().GetChild(i).GetComponent<Image>().sprite.texture.width));

        Rebuild(dir, "Assets/StreamingAssets/res/ball/wide.png");
        // Once both ball pictures are gone, every ball must have no sprite and take the colour at
        // its own index in the script's colors.
        Rebuild(dir, "Assets/StreamingAssets/res/ball/ball.png");
        GlobuleColorScript script = Scene.Get<GlobuleColorScript>("Balls");
        for (int i = 0; i < 6; i++)
        {
            Assert.Null(Balls().GetChild(i).GetComponent<Image>().sprite);
            Assert.Equal(script.colors[i], Balls().GetChild(i).GetComponent<Image>().color);
        }
    }

    [Theory]
    [InlineData("hasBall=0")]
    [InlineData("ShaderScale=0.5")]
    [InlineData("Head=3")]
    public void BallsAreHiddenUnlessTheConfigAllows(string config)
    {
        // Each of these three settings on its own must leave all six balls and their first
        // children inactive.
        Scene.Build("photo", config);
        for (int i = 0; i < 6; i++)
        {
            Assert.False(Balls().GetChild(i).gameObject.activeSelf || Balls().GetChild(i).GetChild(0).gameObject.activeSelf);
        }
    }

    [Fact]
    public void TheSlideshowFillsTheViewAndCyclesEveryImageSpeedSeconds()
    {
        Scene.Build("photo");
        Transform quad = Scene.Find("Quad").transform;
        // Width 9.2376 is twice height 4.6188, the same 2:1 shape as the 16×8 screen that
        // Scene.Build sets.
        Assert.Equal(4.6188f, quad.localScale.y, 3);
        Assert.Equal(9.2376f, quad.localScale.x, 3);
        Material material = quad.GetComponent<Renderer>().material;
        // No texture is set by 2.6 s in. A first one appears within the next second, another one
        // three seconds later, and the first returns three seconds after that. So two images
        // alternate at three-second steps.
        Scene.Run(2.5f);
        Assert.Null(material.mainTexture);
        Scene.Run(1);
        Texture first = material.mainTexture;
        Scene.Run(3);
        Texture second = material.mainTexture;
        Scene.Run(3);
        Assert.NotNull(first);
        Assert.NotSame(first, second);
        Assert.Same(first, material.mainTexture);
    }

    [Fact]
    public void OneImageIsShownAsItIs()
    {
        string dir = Scene.Build("photo");
        // With bg1.jpg deleted, the quad must show the 32-pixel-wide bg2.png picture at its own
        // size.
        Rebuild(dir, "Assets/SWIMIMG/bg1.jpg");
        Assert.Equal(32, Scene.Find("Quad").GetComponent<Renderer>().material.mainTexture.width);
    }
}
