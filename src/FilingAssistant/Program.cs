using System;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace FilingAssistant
{
    public class Program
    {
		public static String acceptLanguage;

        [STAThread]
        static void Main()
        {
            string workingDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("velrito core", "FilingAssistant"));
            Directory.CreateDirectory(workingDir);
            Directory.SetCurrentDirectory(workingDir);

            String language = CultureInfo.CurrentCulture.IetfLanguageTag;
            String shortLang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            acceptLanguage = language + "," + shortLang + ";q=0.8";
            if (!"en-US".Equals(language)) {
                acceptLanguage += ",en-US;q=0.6";
            }
            if (!"en".Equals(shortLang)) {
                acceptLanguage += ",en;q=0.4";
            }

            CefSharp.CEF.Initialize(new CefSharp.Settings() { CachePath = Path.Combine(workingDir, "Cache"), Locale = shortLang, UserAgent = "Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/36.0.1985.125 Safari/537.36 velrito FilingAssistant/1.0" });
            //Set styles
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DropTarget());
        }
    }
}
