/*
 * Runs Update.exe as a separate process against a throwaway folder, then checks its exit code, its
 * printed output and the files it leaves. Each test instance builds its own temporary root holding
 * a LAMB folder with the updater, a dll under the toolset's name, a launcher and text files, and
 * Dispose deletes that root. Zip builds update archives from this test assembly and name/text
 * pairs, Run feeds the updater an answer and gathers its output, and Snapshot records file
 * contents to prove that a refusal changed nothing. One test serves a hash list and the zip
 * through a local HttpListener.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Xunit;

// Update.exe run as a user runs it: copied into a LAMB folder the test makes, under Mono,
// the answer typed on its standard input.
public class UpdateTests : IDisposable
{
    /// <summary>
    /// The folder this test assembly was loaded from; Update.exe and xunit.abstractions.dll are
    /// copied from it.
    /// </summary>
    static readonly string Here = Path.GetDirectoryName(typeof(UpdateTests).Assembly.Location);
    // The toolset dll of the zip: this test assembly, whose product version is "LAMB 9.9".
    static readonly string NewToolset = typeof(UpdateTests).Assembly.Location;
    /// <summary>
    /// A new GUID per instance; xUnit makes a new instance for every test, so tests never share a
    /// folder.
    /// </summary>
    readonly string root = Path.Combine(Path.GetTempPath(), "lamb-test-" + Guid.NewGuid().ToString("N"));
    readonly string lamb;

    public UpdateTests()
    {
        lamb = Path.Combine(root, "LAMB");
        Directory.CreateDirectory(lamb);
        File.Copy(Path.Combine(Here, "Update.exe"), Path.Combine(lamb, "Update.exe"));
        // These bytes differ from NewToolset's, so afterwards the updated dll can be told apart
        // from the old one.
        File.Copy(Path.Combine(Here, "xunit.abstractions.dll"), Path.Combine(lamb, "IxvaBex64.dll"));
        Write("IxvaBexLauncher64_LAMB.exe", "launcher");
        Write("a.txt", "same");
        Write("b.txt", "old");
        // The zip carries other contents for this file and the shortcut, and the first test
        // expects the folder's own to be kept.
        Write("LAMB-game-folder.txt", "C:\\Games\\NWN2");
        Write("Toolset.lnk", "shortcut");
    }

    /// <summary>
    /// An IOException on delete is swallowed, so a file still held open cannot fail the test.
    /// </summary>
    public void Dispose() { try { Directory.Delete(root, true); } catch (IOException) { } }

    void Write(string path, string text) { File.WriteAllText(Path.Combine(lamb, path), text); }
    string Read(string path) { return File.ReadAllText(Path.Combine(lamb, path)); }

    // A zip holding a LAMB folder: the new toolset dll and the given files.
    string Zip(params string[] namesAndTexts)
    {
        string zip = Path.Combine(root, "Lamb.zip");
        // ZipArchiveMode.Create will not open an existing file, so an earlier zip from the same
        // test is removed first; File.Delete does nothing if none exists.
        File.Delete(zip);
        using (ZipArchive z = ZipFile.Open(zip, ZipArchiveMode.Create))
        {
            z.CreateEntryFromFile(NewToolset, "LAMB/IxvaBex64.dll");
            // Arguments come in name, text pairs; an odd count would index past the end.
            for (int i = 0; i < namesAndTexts.Length; i += 2)
                using (StreamWriter w = new StreamWriter(z.CreateEntry(namesAndTexts[i]).Open()))
                    w.Write(namesAndTexts[i + 1]);
        }
        return zip;
    }

    string StandardZip()
    {
        return Zip("LAMB/a.txt", "same", "LAMB/b.txt", "new", "LAMB/sub/c.txt", "added",
                   "LAMB/LAMB-game-folder.txt", "D:\\Other", "LAMB/Toolset.lnk", "other shortcut");
    }

    // Runs Update.exe in the LAMB folder; returns its exit code, its output in *output.
    int Run(string argument, string answer, out string output)
    {
        // The script path and the argument are quoted; a null argument is left off entirely.
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(lamb, "Update.exe") + "\"" + (argument == null ? "" : " \"" + argument + "\""))
        {
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
        };
        // MONO_IOMAP=all lets Mono match file paths without regard to case and with backslashes.
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process p = Process.Start(start))
        {
            // The answer is written and input closed before reading, so the updater's prompt reads
            // it and then sees the end of input.
            p.StandardInput.Write(answer);
            p.StandardInput.Close();
            string error = null;
            // Standard error is read on its own thread while standard output is read here, so
            // neither pipe can fill and stall the process; errors are appended after the output.
            Thread readError = new Thread(() => error = p.StandardError.ReadToEnd());
            readError.Start();
            output = p.StandardOutput.ReadToEnd();
            readError.Join();
            Assert.True(p.WaitForExit(60000), "Update.exe did not end");
            output += error;
            return p.ExitCode;
        }
    }

    // The folder's files and their contents, to see that nothing changed.
    Dictionary<string, string> Snapshot()
    {
        // Keys are paths relative to the folder and values are Base64 of the bytes, so comparing
        // two snapshots compares every file's contents.
        return Directory.GetFiles(lamb, "*", SearchOption.AllDirectories)
            .ToDictionary(f => f.Substring(lamb.Length), f => Convert.ToBase64String(File.ReadAllBytes(f)));
    }

    [Fact]
    public void UpdatesFromAZipOnlyWhatDiffers()
    {
        // The same write time afterwards shows that a.txt, whose content matches the zip's, was
        // not rewritten.
        DateTime sameWritten = File.GetLastWriteTimeUtc(Path.Combine(lamb, "a.txt"));
        string output;
        Assert.Equal(0, Run(StandardZip(), "y\n", out output));
        Assert.Contains("LAMB is updated to LAMB 9.9", output);
        Assert.Equal("new", Read("b.txt"));
        Assert.Equal("added", Read(Path.Combine("sub", "c.txt")));
        Assert.Equal(File.ReadAllBytes(NewToolset), File.ReadAllBytes(Path.Combine(lamb, "IxvaBex64.dll")));
        Assert.Equal(sameWritten, File.GetLastWriteTimeUtc(Path.Combine(lamb, "a.txt")));
        Assert.Equal("C:\\Games\\NWN2", Read("LAMB-game-folder.txt"));
        Assert.Equal("shortcut", Read("Toolset.lnk"));
        Assert.DoesNotContain(Directory.GetFiles(lamb, "*", SearchOption.AllDirectories), f => f.EndsWith(".new") || f.EndsWith(".old"));
    }

    [Fact]
    public void AnsweringNoChangesNothing()
    {
        string zip = StandardZip(), output;
        Dictionary<string, string> before = Snapshot();
        // Answering n gives exit code 1 and leaves every file as it was.
        Assert.Equal(1, Run(zip, "n\n", out output));
        Assert.Contains("LAMB was not changed", output);
        Assert.Equal(before, Snapshot());
    }

    // The release address: a listener on this machine serves the list and the zip.
    [Fact]
    public void UpdatesFromAnAddressOnlyWhenTheListDiffers()
    {
        string zip = StandardZip();
        int port = FreePort();
        string prefix = "http://127.0.0.1:" + port + "/";
        // Filled by the server thread and read by the test, hence the lock.
        List<string> asked = new List<string>();
        string list = null;
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            Thread serve = new Thread(() =>
            {
                try
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext c = listener.GetContext();
                        lock (asked) asked.Add(c.Request.Url.AbsolutePath);
                        // Paths ending in .zip get the zip and every other path gets the current
                        // list, read per request, so changing list between runs changes what is
                        // served.
                        byte[] body = c.Request.Url.AbsolutePath.EndsWith(".zip") ? File.ReadAllBytes(zip) : Encoding.UTF8.GetBytes(list);
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
                catch (InvalidOperationException) { }
            }) { IsBackground = true };
            serve.Start();

            // The list names the folder's own files: up to date, no download.
            list = "LAMB 9.9\n" + Line("IxvaBex64.dll") + Line("a.txt") + Line("b.txt");
            // The list's first line is the version; each following line comes from Line, which
            // hashes the folder's present files, so every listed file matches.
            string output;
            Assert.Equal(0, Run(prefix + "Lamb.zip", "y\n", out output));
            Assert.Contains("LAMB is up to date", output);
            Assert.DoesNotContain("/Lamb.zip", asked);
            Assert.Equal("old", Read("b.txt"));

            // A file differs: the zip is downloaded and applied.
            list = "LAMB 9.9\n" + Line("IxvaBex64.dll") + HashLine("new", "b.txt");
            // This time b.txt is listed with the hash of "new" while the folder holds "old", so
            // one file differs and the zip is fetched.
            Assert.Equal(0, Run(prefix + "Lamb.zip", "y\n", out output));
            Assert.Contains("/Lamb.zip", asked);
            Assert.Contains("LAMB is updated to LAMB 9.9", output);
            Assert.Equal("new", Read("b.txt"));
            listener.Stop();
        }
    }

    /// <summary>
    /// Lower-case hex SHA-256, two spaces, then the path, taken from a file in the folder; HashLine
    /// builds the same from given text.
    /// </summary>
    string Line(string path) { return Hash(File.ReadAllBytes(Path.Combine(lamb, path))) + "  " + path + "\n"; }
    static string HashLine(string text, string path) { return Hash(Encoding.UTF8.GetBytes(text)) + "  " + path + "\n"; }
    /// <summary>
    /// BitConverter gives pairs separated by dashes, such as "AB-CD"; the dashes are removed and
    /// the result lower-cased.
    /// </summary>
    static string Hash(byte[] bytes) { using (SHA256 s = SHA256.Create()) return BitConverter.ToString(s.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant(); }

    static int FreePort()
    {
        // Port 0 makes the system pick a free port, which is read and released for the
        // HttpListener.
        System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    [Fact]
    public void RefusalsLeaveTheFolderUnchanged()
    {
        string output;
        Dictionary<string, string> before = Snapshot();
        // A zip path that does not exist is refused with exit code 1.
        Assert.Equal(1, Run(Path.Combine(root, "none.zip"), "y\n", out output));
        Assert.Contains("There is no", output);

        string page = Path.Combine(root, "page.zip");
        // An HTML page saved under a .zip name is not a valid archive and is refused.
        File.WriteAllText(page, "<html>not found</html>");
        Assert.Equal(1, Run(page, "y\n", out output));
        Assert.Contains("That is not a zip", output);

        string noToolset = Path.Combine(root, "other.zip");
        // A zip whose only entry is a readme, with no toolset dll, is refused.
        using (ZipArchive z = ZipFile.Open(noToolset, ZipArchiveMode.Create)) z.CreateEntry("LAMB/readme.txt");
        Assert.Equal(1, Run(noToolset, "y\n", out output));
        Assert.Contains("no LAMB in it", output);

        // An entry that climbs out through ".." is refused, and nothing is written beside the
        // folder.
        Assert.Equal(1, Run(Zip("LAMB/b.txt", "new", "LAMB/../evil.txt", "evil"), "y\n", out output));
        Assert.Contains("outside the LAMB folder", output);
        Assert.False(File.Exists(Path.Combine(root, "evil.txt")));
        Assert.Equal(before, Snapshot());

        // Without the launcher the folder counts as not set up; without the toolset dll it is not
        // a LAMB folder at all, and b.txt keeps its old text.
        File.Delete(Path.Combine(lamb, "IxvaBexLauncher64_LAMB.exe"));
        Assert.Equal(1, Run(StandardZip(), "y\n", out output));
        Assert.Contains("not set up", output);

        File.Delete(Path.Combine(lamb, "IxvaBex64.dll"));
        Assert.Equal(1, Run(StandardZip(), "y\n", out output));
        Assert.Contains("not a LAMB folder", output);
        Assert.Equal("old", Read("b.txt"));
    }

    // The rules the jobs rest on that no run above reaches.
    [Fact]
    public void ListAndZipRules()
    {
        // With the dll under both x/LAMB/ and LAMB/, Root gives LAMB/; with no dll anywhere it
        // gives null.
        Assert.Equal("LAMB/", LambUpdate.Root(new[] { "x/LAMB/IxvaBex64.dll", "LAMB/IxvaBex64.dll", "LAMB/a.txt" }));
        Assert.Null(LambUpdate.Root(new[] { "LAMB/a.txt" }));
        // The folder entry itself, "LAMB/sub/", yields no relative file path.
        Assert.Null(LambUpdate.Relative("LAMB/sub/", "LAMB/"));
        // Rooted paths and paths that climb above their start are both unsafe.
        Assert.False(LambUpdate.IsSafe("C:\\x"));
        Assert.False(LambUpdate.IsSafe("a\\..\\..\\x"));
        // An address not ending in .zip, such as a .7z one, has no list address.
        Assert.Null(LambUpdate.ListUrl("http://h/Lamb.7z"));
        // The t parameter is appended with "&" because the address already has a query.
        Assert.Equal("http://h/a?x=1&t=5", LambUpdate.FreshUrl("http://h/a?x=1", 5));
        // A page, or a list without the toolset dll, is no list.
        Assert.Equal(-1, LambUpdate.Differing(lamb, "<html>\n<body>"));
        // A list whose hash lines omit the toolset dll counts as no list, just like the HTML page
        // above.
        Assert.Equal(-1, LambUpdate.Differing(lamb, "LAMB 1\n" + HashLine("x", "a.txt")));
    }
}
