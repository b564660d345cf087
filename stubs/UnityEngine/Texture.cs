// Stand-in for the Unity engine: textures with real pixels, sprites, and WWW for files and HTTP.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Pixels run row by row from the bottom, as in Unity; images are encoded top row first.</summary>
    public class Texture2D : Texture
    {
        internal Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipChain = true)
        {
            // The format and mipChain arguments are ignored; Unity records the format and builds
            // mipmaps when mipChain is true.
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates here throw or read from another row; Unity clamps or wraps
            // them according to the texture's wrap mode.
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        /// <summary>
        /// Empty in this stub, because pixels are read straight from the array; Unity needs Apply
        /// to upload SetPixel changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    // Reads from Screen.pixels, or opaque black when that is null, whereas Unity
                    // reads the active render target.
                    SetPixel(destX + x, destY + y, Screen.pixels == null ? new Color(0, 0, 0) : Screen.pixels[sy * Screen.width + sx]);
                }
            }
        }

        public byte[] EncodeToJPG(int quality)
        {
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            return Encode(ImageFormat.Jpeg, codec, parameters);
        }

        internal byte[] Encode(ImageFormat format, ImageCodecInfo codec = null, EncoderParameters parameters = null)
        {
            int[] argb = new int[width * height];
            for (int i = 0; i < argb.Length; i++)
            {
                Color c = pixels[(height - 1 - i / width) * width + i % width];
                argb[i] = Byte(c.a) << 24 | Byte(c.r) << 16 | Byte(c.g) << 8 | Byte(c.b);
            }
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            using (MemoryStream stream = new MemoryStream())
            {
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(argb, 0, data.Scan0, argb.Length);
                bitmap.UnlockBits(data);
                if (codec == null)
                {
                    bitmap.Save(stream, format);
                }
                else
                {
                    bitmap.Save(stream, codec, parameters);
                }
                return stream.ToArray();
            }
        }

        internal void Decode(byte[] bytes)
        {
            using (Bitmap bitmap = new Bitmap(new MemoryStream(bytes)))
            {
                width = bitmap.Width;
                height = bitmap.Height;
                int[] argb = new int[width * height];
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                bitmap.UnlockBits(data);
                pixels = new Color[argb.Length];
                for (int i = 0; i < argb.Length; i++)
                {
                    int v = argb[i];
                    pixels[(height - 1 - i / width) * width + i % width] = new Color((v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f, (v >> 24 & 255) / 255f);
                }
            }
        }

        static int Byte(float f)
        {
            return (int)Math.Round(Math.Max(0, Math.Min(1, f)) * 255);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is ignored; Unity stores it on the sprite.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class WWWForm
    {
        internal readonly string boundary = "----" + Guid.NewGuid().ToString("N");
        internal readonly MemoryStream body = new MemoryStream();

        public void AddField(string fieldName, string value)
        {
            Part("form-data; name=\"" + fieldName + "\"", null, Encoding.UTF8.GetBytes(value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            Part("form-data; name=\"" + fieldName + "\"; filename=\"" + fileName + "\"", mimeType, contents);
        }

        void Part(string disposition, string type, byte[] contents)
        {
            byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: " + disposition + "\r\n" + (type == null ? "" : "Content-Type: " + type + "\r\n") + "\r\n");
            body.Write(head, 0, head.Length);
            body.Write(contents, 0, contents.Length);
            body.Write(new byte[] { 13, 10 }, 0, 2);
        }
    }

    /// <summary>
    /// Reads a file:// address, GETs an http address, or POSTs a form to it; the request is done
    /// when the constructor returns.
    /// </summary>
    public class WWW
    {
        public string error;
        byte[] bytes = new byte[0];

        public WWW(string url, WWWForm form = null)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    bytes = File.ReadAllBytes(url.Substring(7));
                    return;
                }
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Proxy = null;
                if (form != null)
                {
                    byte[] body = form.body.ToArray().Concat(Encoding.UTF8.GetBytes("--" + form.boundary + "--\r\n")).ToArray();
                    request.Method = "POST";
                    request.ContentType = "multipart/form-data; boundary=" + form.boundary;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }
                using (WebResponse response = request.GetResponse())
                using (MemoryStream stream = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(stream);
                    bytes = stream.ToArray();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string data
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                LoadImageIntoTexture(tex);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.Decode(bytes);
        }
    }
}
