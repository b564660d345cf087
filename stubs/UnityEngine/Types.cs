// Stand-in for the Unity engine: values, input, screen, application, camera, audio and text.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public static Vector2 zero
        {
            get { return new Vector2(); }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180f;

        public static float Tan(float f)
        {
            return (float)Math.Tan(f);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        B = 98
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, settable values in this stub; Unity reports the real window size through
        /// read-only properties.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        /// <summary>What the screen shows, row by row from the bottom; null is a blank screen.</summary>
        public static Color[] pixels;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string dataPath;
        /// <summary>
        /// Worked out once when the class loads; Unity reports the current state on every read.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static void CaptureScreenshot(string filename)
        {
            // The file is written immediately from Screen.pixels; Unity writes it only after the
            // current frame has rendered.
            Texture2D shot = new Texture2D(Screen.width, Screen.height);
            shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            File.WriteAllBytes(filename, shot.Encode(System.Drawing.Imaging.ImageFormat.Png));
        }
    }

    public class Camera : Component
    {
        public static Camera main;
        public float fieldOfView = 60f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioClip : Object
    {
    }

    /// <summary>There is no sound device: a played clip is logged.</summary>
    public class AudioSource : Component
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("play " + clip.name + " at " + position);
        }
    }

    public enum FontStyle
    {
        Normal
    }

    public struct CharacterInfo
    {
        public int index;
        public int advance;
    }

    public class Font : Object
    {
        public CharacterInfo[] characterInfo = new CharacterInfo[0];

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            // Size and style are ignored and only the index is matched; Unity looks the glyph up
            // for the given size and style.
            foreach (CharacterInfo c in characterInfo)
            {
                if (c.index == ch)
                {
                    info = c;
                    return true;
                }
            }
            info = new CharacterInfo();
            return false;
        }
    }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public float characterSize = 1f;
    }
}
