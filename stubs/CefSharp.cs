// Stand-in for the CefSharp browser engine, which is not to be had here: Initialize makes the
// cache folder and reports success; nothing more.
using System;
using System.IO;

namespace CefSharp
{
    public class Settings
    {
        public String CachePath { get; set; }
        public String Locale { get; set; }
        public String UserAgent { get; set; }
    }

    public static class CEF
    {
        public static bool Initialize(Settings settings)
        {
            Directory.CreateDirectory(settings.CachePath);
            return true;
        }
    }
}
