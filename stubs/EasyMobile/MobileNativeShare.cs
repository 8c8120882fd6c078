// Stand-in for the native sharing plug-in (EasyMobile.MobileNativeShare). There is no renderer, so a
// screenshot is a blank placeholder PNG in the temporary folder; sharing prints the message and file.
using System;
using System.IO;

namespace EasyMobile
{
    public static class MobileNativeShare
    {
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=");

        public static string SaveScreenshot(string filename)
        {
            string path = Path.Combine(Path.GetTempPath(), filename + ".png");
            File.WriteAllBytes(path, BlankPng);
            return path;
        }

        public static void ShareScreenshot(string filename, string message, string subject) => ShareImage(SaveScreenshot(filename), message, subject);

        public static void ShareImage(string imagePath, string message, string subject) => Console.WriteLine($"shares \"{message}\" with {imagePath}");
    }
}
