/*
 * Tests for the settings screen and XMLUtil. The panel must show the values stored in
 * UserSetting.xml. Slide, type, toggle and click commands edit and save them, and the message box
 * reports success, an empty size or a failed write. Results are checked by reading the file back
 * with DeserialUserSettingModel. The last tests check a whole load-and-save cycle, null for broken
 * XML, and TextMesh width.
 */
using System.IO;
using Assets.Scipts.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void ThePanelShowsTheStoredValuesAndSavesTheEditedOnes()
    {
        // UserSetting.xml sits at the root of the copy; Scene.Build copies it because it ends in
        // .xml.
        string file = Path.Combine(Scene.Build("settings"), "UserSetting.xml");
        Assert.Equal("30", Scene.Get<Text>("ShowFontSize").text);
        Assert.Equal("5", Scene.Get<Text>("ShowFontSpeed").text);
        Assert.Equal("欢迎光临", Scene.Get<InputField>("FontContent").text);
        // The stored FontColor is shown as the ShowIMG colour (1, 0.5, 0).
        Assert.Equal(new Color(1, 0.5f, 0), Scene.Get<Image>("ShowIMG").color);
        Assert.True(Scene.Get<Toggle>("WithoutBorder").isOn && !Scene.Get<Toggle>("TopMost").isOn);
        Assert.Equal("1920", Scene.Get<InputField>("WinWidthIF").text);
        Assert.False(Scene.Find("MessageBox").activeSelf);

        Screens.Command("slide FontSizeSlider 12.7");
        Screens.Command("slide FontSpeedSlider 3");
        // The label shows "12.7", but the saved FontScale is 12, so the fraction is dropped rather
        // than rounded.
        Assert.Equal("12.7", Scene.Get<Text>("ShowFontSize").text);
        Screens.Command("type FontContent hello");
        Screens.Command("type WinHeightIF 720");
        Screens.Command("toggle TopMost");
        // Typing nothing empties the field, and the saved ImageSpeed for an empty backIF is 0.5.
        Screens.Command("type backIF");
        Screens.Command("click SaveBtn");
        Assert.Equal("设置成功", Scene.Get<Text>("MessageBoxContent").text);
        UserSettingModel saved = XMLUtil.DeserialUserSettingModel(File.ReadAllText(file));
        // The saved resolution follows the typed size, 1920×720, although the stored Y was 1080
        // before.
        Assert.Equal(new object[] { 12, 3, "hello", 1f, 0.5f, 0f, true, true, 1920, 720, 1920, 720, 0.5f }, new object[] {
            saved.FontSet.FontScale, saved.FontSet.FontFlowSpeed, saved.FontSet.FontContent, saved.FontSet.FontColor.R, saved.FontSet.FontColor.G, saved.FontSet.FontColor.B,
            saved.WindowsTpye.NoBorder, saved.WindowsTpye.TopMost, saved.WindowsSize.Width, saved.WindowsSize.Height, saved.WindowsResolution.X, saved.WindowsResolution.Y, saved.ImageSpeed });

        Screens.Command("click MessageBoxBtn");
        Assert.False(Scene.Find("MessageBox").activeSelf);
        // Once backIF holds 2, the next save stores an ImageSpeed of 2.
        Screens.Command("type backIF 2");
        Screens.Command("click SaveBtn");
        Assert.Equal(2f, XMLUtil.DeserialUserSettingModel(File.ReadAllText(file)).ImageSpeed);
    }

    [Theory]
    [InlineData("WinWidthIF", "窗口宽度设置不能为空")]
    [InlineData("WinHeightIF", "窗口高度设置不能为空")]
    public void AnEmptySizeShowsItsMessageAndWritesNothing(string field, string message)
    {
        string file = Path.Combine(Scene.Build("settings"), "UserSetting.xml");
        string before = File.ReadAllText(file);
        Screens.Command("type " + field);
        Screens.Command("click SaveBtn");
        Assert.True(Scene.Find("MessageBox").activeSelf);
        Assert.Equal(message, Scene.Get<Text>("MessageBoxContent").text);
        // The file must stay the same byte for byte, so the check happens before anything is
        // written.
        Assert.Equal(before, File.ReadAllText(file));
    }

    [Fact]
    public void ASaveOfTheSizeAloneKeepsTheOtherStoredValues()
    {
        string file = Path.Combine(Scene.Build("settings"), "UserSetting.xml");
        Screens.Command("type WinWidthIF 1280");
        Screens.Command("click SaveBtn");
        UserSettingModel saved = XMLUtil.DeserialUserSettingModel(File.ReadAllText(file));
        // Saving after changing only the width keeps FontScale 30, FontFlowSpeed 5 and ImageSpeed
        // 3 from the stored file.
        Assert.Equal(new object[] { 30, 5, 3f, 1280 }, new object[] { saved.FontSet.FontScale, saved.FontSet.FontFlowSpeed, saved.ImageSpeed, saved.WindowsSize.Width });
    }

    [Fact]
    public void AFailedWriteIsNotShownAsSuccess()
    {
        string file = Path.Combine(Scene.Build("settings"), "UserSetting.xml");
        File.Delete(file);
        // A folder now stands where the settings file was, so the save cannot write and must
        // report failure.
        Directory.CreateDirectory(file);
        Screens.Command("click SaveBtn");
        Assert.Equal("设置失败", Scene.Get<Text>("MessageBoxContent").text);
    }

    [Fact]
    public void TheSettingsFileIsLoadedAndSavedBackWhole()
    {
        string file = Path.Combine(Scene.Build("settings"), "UserSetting.xml");
        // Because Scene.Build cleared the singleton, Instance loads this test's copy.
        UserSettingModel model = UserSettingManager.Instance.USM;
        Assert.Equal(3f, model.ImageSpeed);
        Assert.Equal(1080, model.WindowsResolution.Y);
        File.Delete(file);
        // No path is passed, yet the check reads the same UserSetting.xml back. This shows that
        // the serialiser writes to that file.
        XMLUtil.SerialUserSettingModel(model);
        UserSettingModel back = XMLUtil.DeserialUserSettingModel(File.ReadAllText(file));
        Assert.Equal(new object[] { "欢迎光临", 30, 5, 0.5f, true, false, 1920, 1080, 3f }, new object[] {
            back.FontSet.FontContent, back.FontSet.FontScale, back.FontSet.FontFlowSpeed, back.FontSet.FontColor.G,
            back.WindowsTpye.NoBorder, back.WindowsTpye.TopMost, back.WindowsSize.Width, back.WindowsResolution.Y, back.ImageSpeed });
        // Truncated XML must give null rather than throw.
        Assert.Null(XMLUtil.DeserialUserSettingModel("<UserSettingModel><FontSet>"));
    }

    [Fact]
    public void TextWidthSumsTheFontsAdvances()
    {
        TextMesh mesh = new GameObject("label").AddComponent<TextMesh>();
        mesh.font = new Font { characterInfo = new[] { new CharacterInfo { index = 'a', advance = 10 }, new CharacterInfo { index = 'b', advance = 20 } } };
        mesh.text = "abz";
        mesh.characterSize = 2;
        // 'a' and 'b' have advances 10 and 20, and 'z' has no entry. The expected 6 is a tenth of
        // 30 times characterSize 2.
        Assert.Equal(6f, XMLUtil.GetWidth(mesh), 4);
    }
}
