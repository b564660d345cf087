/*
 * Plain data holders for a user's settings: the top class groups font settings, window style,
 * window size, window resolution and an image speed, and each part is a separate class with public
 * fields and no logic.
 */
namespace Assets.Scipts.Model
{
    public class UserSettingModel
    {
        /// <summary>
        /// The nested parts are classes, so on a new UserSettingModel each of them is null until
        /// assigned, and ImageSpeed starts at 0.
        /// </summary>
        public FontSet FontSet;
        public WindowsTpye WindowsTpye;
        public WindowsSize WindowsSize;
        public WindowsResolution WindowsResolution;
        public float ImageSpeed;
    }

    public class FontSet
    {
        public int FontScale;
        public int FontFlowSpeed;
        public string FontContent;
        public FontColor FontColor;
    }

    public class FontColor
    {
        public float R;
        public float G;
        public float B;
    }

    public class WindowsTpye
    {
        public bool NoBorder;
        public bool TopMost;
    }

    public class WindowsSize
    {
        public int Width;
        public int Height;
    }

    public class WindowsResolution
    {
        public int X;
        public int Y;
    }
}
