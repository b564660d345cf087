/*
 * A background thread queues console lines. The main loop drains that queue, passes each line to
 * Screens.Command, and then calls Engine.Frame with the real seconds elapsed since the previous
 * frame.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds the screen named by the first argument and runs its frames in real time,
/// taking one typed command a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Application.dataPath = Path.GetFullPath(args.Length > 1 ? args[1] : "001_Model/src/Assets");
        Screens.Build(args.Length > 0 ? args[0] : "photo");
        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Enqueue(line);
            }
            // ReadLine returns null once input closes, and this queued "quit" then makes Main
            // return.
            lines.Enqueue("quit");
        }) { IsBackground = true }.Start();
        Stopwatch watch = Stopwatch.StartNew();
        double last = 0;
        while (true)
        {
            string line;
            while (lines.TryDequeue(out line))
            {
                // Lines queued after "quit" are never run.
                if (line.Trim() == "quit")
                {
                    return;
                }
                Screens.Command(line);
            }
            Thread.Sleep(20);
            double now = watch.Elapsed.TotalSeconds;
            // If last is 1.00 and now is 1.02, the frame advances by 0.02 seconds.
            Engine.Frame((float)(now - last));
            last = now;
        }
    }
}
