// Stand-in for the photo share server: saves each uploaded photo under a folder and replies with
// the link at which it serves that photo back. It makes no QR picture, so the link is to the photo.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class UploadServer
{
    static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

    /// <summary>Arguments: the port (8765) and the folder for the photos (uploads).</summary>
    public static void Main(string[] args)
    {
        Start(int.Parse(args.Length > 0 ? args[0] : "8765"), args.Length > 1 ? args[1] : "uploads");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string folder)
    {
        Directory.CreateDirectory(folder);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("listening on http://127.0.0.1:" + port + "/, saving to " + Path.GetFullPath(folder));
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    Handle(listener.GetContext(), port, folder);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Handle(HttpListenerContext context, int port, string folder)
    {
        byte[] reply = new byte[0];
        if (context.Request.HttpMethod == "POST")
        {
            string body = new StreamReader(context.Request.InputStream, Latin1).ReadToEnd();
            string boundary = "--" + context.Request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1];
            string file = null;
            foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
            {
                int split = part.IndexOf("\r\n\r\n");
                if (split < 0)
                {
                    continue;
                }
                string head = part.Substring(0, split);
                string content = part.Substring(split + 4, part.Length - split - 6);
                if (head.Contains("name=\"file\""))
                {
                    file = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".jpg";
                    File.WriteAllBytes(Path.Combine(folder, file), Latin1.GetBytes(content));
                    Console.WriteLine("saved " + file);
                }
                else if (head.Contains("name=\"state\""))
                {
                    Console.WriteLine("state " + content);
                }
            }
            reply = Encoding.UTF8.GetBytes(file == null ? "{\"code\":1}" : "{\"code\":0,\"url\":\"http://127.0.0.1:" + port + "/" + file + "\"}");
        }
        else if (File.Exists(Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath))))
        {
            reply = File.ReadAllBytes(Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath)));
        }
        else
        {
            context.Response.StatusCode = 404;
        }
        context.Response.OutputStream.Write(reply, 0, reply.Length);
        context.Response.Close();
    }
}
