/*
 * Integration tests that start a local Python server script as a separate process and point the
 * app settings at it. They open a real DropTarget and check uploads on disk and the rows and
 * status text in the window. WaitFor pumps Windows messages so the window's BeginInvoke updates
 * run while the test thread waits. Tests run one at a time because they rewrite the shared
 * AppSettings and replace Uploader.current. Some tests check ItemObject progress, the PropertyMap
 * readers and ObjectInfoBean serialization without any server call.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using FilingAssistant;
using FilingAssistant.VelritoApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared by all tests through IClassFixture, so one server process and one store directory serve
/// the whole class.
/// </summary>
public class ServerStandIn : IDisposable
{
    public readonly String Url;
    public readonly String Store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly Process process;

    public ServerStandIn()
    {
        // Binding to port 0 lets the system pick a free port, which is released again so the
        // script can bind it.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = "http://127.0.0.1:" + port;
        process = Process.Start(new ProcessStartInfo("python3", String.Format("velrito_server.py {0} {1} anna:geheim", port, Store)) { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
        // Polls up to 100 times at 100 ms, about ten seconds, until the port accepts connections;
        // if it never does, the constructor returns anyway and later calls fail.
        for (int i = 0; i < 100; i++)
        {
            try { new TcpClient("127.0.0.1", port).Close(); return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
    }

    public String Inbox(params String[] names)
    {
        // Builds the path under the store where the tests look for filed content: the user's
        // folder, then Eingang, then the given names.
        return Path.Combine(Store, "anna", "Eingang", Path.Combine(names));
    }

    public long Create(String name, bool folder)
    {
        // Logs in as the user the script was started with and creates the object directly under
        // the configured target.
        String sessionId = Api.SessionClient(Url).login("anna", "geheim");
        PropertyMap config = Api.FilingAssistantClient(Url).config(new config() { arg0 = new ConfigRequest() { sessionId = sessionId } }).@return.config;
        return Api.ObjectClient(Url).create(sessionId, Api.Map(Api.Entry("parent", config.GetLong("target", 0)), Api.Entry("name", name), Api.Entry("folder", folder)));
    }

    public void Dispose()
    {
        // Kills only the process; the temporary store directory is left on disk.
        process.Kill();
    }
}

public class FilingAssistantTests : IClassFixture<ServerStandIn>
{
    private readonly ServerStandIn server;

    public FilingAssistantTests(ServerStandIn server)
    {
        this.server = server;
    }

    private DropTarget Open(String password)
    {
        NameValueCollection settings = ConfigurationManager.AppSettings;
        // AppSettings is read-only once loaded, so the reflected flag is cleared to let the test
        // overwrite the settings that OnLoad reads.
        typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, false);
        settings["server"] = server.Url;
        settings["user"] = "anna";
        settings["password"] = password;
        DropTarget window = new DropTarget();
        // Show raises Load, so login, config and the listener start all happen before Open
        // returns.
        window.Show();
        return window;
    }

    private static void WaitFor(Func<bool> condition)
    {
        // Tries up to 300 times at 50 ms, about 15 seconds, and returns quietly on timeout,
        // leaving the asserts to fail.
        for (int i = 0; i < 300 && !condition(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(50);
        }
    }

    private static List<String> States(DropTarget window)
    {
        // Reads the second column, which holds the state text ShowRow writes.
        return window.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(row => row.SubItems[1].Text).ToList();
    }

    private static String Status(DropTarget window)
    {
        return window.Controls.OfType<Label>().Single().Text;
    }

    [Fact]
    public void LoginAndConfigGiveTheTargetFolder()
    {
        server.Create("Akten", true);
        Assert.True(Directory.Exists(server.Inbox("Akten")));
    }

    [Fact]
    public void WrongPasswordIsShownAndDropsAreRefused()
    {
        // The same wrong password is then given to the window, which must show the server's fault
        // message verbatim.
        SoapException fault = Assert.Throws<SoapException>(() => Api.SessionClient(server.Url).login("anna", "falsch"));
        using (DropTarget window = Open("falsch"))
        {
            Assert.Equal(fault.Message, Status(window));
            Assert.False(window.AllowDrop);
        }
    }

    [Fact]
    public void ReadersFollowTheirRules()
    {
        // Holds one value of each kind, read back below through the typed getters.
        PropertyMap map = Api.Map(Api.Entry("long", 7L), Api.Entry("double", 2.9), Api.Entry("text", "12"), Api.Entry("flag", true));
        Assert.Equal(7, map.GetLong("long", 0));
        // The asserts fix the conversions. A double is cut to 2, and text "12" reads as a long but
        // not as a double. A long reads as text "7" but not as a bool, and missing keys or indexes
        // give the default.
        Assert.Equal(2, map.GetLong("double", 0));
        Assert.Equal(12, map.GetLong("text", 0));
        Assert.Equal(-1, map.GetDouble("text", -1));
        Assert.Equal("7", map.GetString("long", null));
        Assert.False(map.GetBool("long", false));
        Assert.Equal(5, map.GetLong("missing", 5));
        Assert.Null(map.GetArray("missing"));
        PropertyArray array = Api.Array(Api.Property(3L), Api.Property("3"));
        Assert.True(array.Contains(3));
        Assert.False(array.Contains(4));
        Assert.Equal("x", array.GetString(2, "x"));
        // The readers also accept a null array, returning the default or false.
        Assert.Equal(4, ((PropertyArray)null).GetLong(0, 4));
        Assert.False(((PropertyArray)null).Contains(3));
    }

    [Fact]
    public void DroppedFolderIsFiledAndOffersAreShown()
    {
        String folder = Path.Combine(server.Store, "drop", "Belege");
        Directory.CreateDirectory(folder);
        // 100000 bytes need two chunks, 65536 and 34464, so the chunk offsets are exercised.
        byte[] content = new byte[100000];
        new Random(1).NextBytes(content);
        File.WriteAllBytes(Path.Combine(folder, "scan.pdf"), content);
        File.WriteAllText(Path.Combine(folder, "notiz.txt"), "Hallo");
        using (DropTarget window = Open("geheim"))
        {
            Uploader.current.Upload(new String[] { folder });
            WaitFor(() => Status(window).StartsWith("Formulare"));
            Assert.Equal(content, File.ReadAllBytes(server.Inbox("Belege", "scan.pdf")));
            Assert.Equal("Hallo", File.ReadAllText(server.Inbox("Belege", "notiz.txt")));
            // One row for the folder and one for each file, all finished; the status then names
            // the offers the server returned.
            Assert.Equal(new[] { "fertig", "fertig", "fertig" }, States(window));
            Assert.Contains("Rechnung", Status(window));
            Assert.Contains("Ablegen", Status(window));
        }
    }

    [Fact]
    public void FileGoneByItsTurnIsRemoved()
    {
        String file = Path.Combine(server.Store, "weg.txt");
        File.WriteAllText(file, "weg");
        using (DropTarget window = Open("geheim"))
        {
            // Build and Send are called separately so the file can vanish after its object exists
            // but before its upload.
            List<ItemObject> items = Uploader.current.Build(new String[] { file });
            File.Delete(file);
            Uploader.current.Send(items);
            WaitFor(() => States(window).SequenceEqual(new[] { "entfernt" }));
            Assert.Equal(new[] { "entfernt" }, States(window));
        }
    }

    [Fact]
    public void FolderProgressSumsItsChildrenAndFileWaitsAt99()
    {
        // This uploader's batch stays empty, so Update never reaches ShowRow or Evaluate and the
        // null window is never used.
        Uploader uploader = new Uploader(null, null, null, 0);
        ItemObject folder = new ItemObject(1, "Ordner", "Ordner", null, new List<ItemObject>(), false);
        // Two files of 100 and 300 bytes share one folder. Writing all 100 bytes of the first
        // gives the folder 100 of 400, hence 25, while the file holds at 99 until Finished.
        ItemObject first = new ItemObject(2, "a", "a", folder, null, true, 0, 100);
        new ItemObject(3, "b", "b", folder, null, true, 0, 300);
        first.Written = 100;
        first.recalculateProgress(uploader);
        Assert.Equal(99, first.Progress);
        Assert.Equal(25, folder.Progress);
        first.Finished(uploader);
        Assert.Equal(100, first.Progress);
    }

    [Fact]
    public void ObjectInfoBeanKeepsUmlauts()
    {
        // The umlauts in the path check that the XML round trip keeps non-ASCII text.
        ObjectInfoBean bean = new ObjectInfoBean() { objectId = "4", objectPath = "/tmp/Ämter/Übersicht.txt" };
        Assert.Equal(bean.objectPath, ObjectInfoBean.DeSerializeFromXml(bean.SerializeToXml()).objectPath);
    }

    [Fact]
    public void RemoteCallerSendsTheFileAsTheObjectsContent()
    {
        // The object is created first, as a pipe caller would do; its server name, not the local
        // file name, decides where the content lands.
        long objectId = server.Create("Bericht.txt", false);
        String file = Path.Combine(server.Store, "Übersicht.txt");
        File.WriteAllText(file, "Inhalt ä");
        using (DropTarget window = Open("geheim"))
        {
            new RemoteCaller().Upload(new ObjectInfoBean() { objectId = objectId.ToString(), objectPath = file }.SerializeToXml());
            WaitFor(() => States(window).SequenceEqual(new[] { "fertig" }));
            Assert.Equal("Inhalt ä", File.ReadAllText(server.Inbox("Bericht.txt")));
        }
    }
}
