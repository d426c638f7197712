/*
 * Updates an installed folder from a release zip, fetched over HTTP(S) or given as a local path,
 * by comparing each zip file with the folder's copy and replacing only those that differ. Main
 * first checks that the folder holds the toolset dll and the launcher. For an address, UpToDate
 * reads the hash list beside the zip and skips the download when every listed file matches. Update
 * finds the zip's root by the toolset dll and builds the Change list; Apply asks for consent and
 * checks Blocked, then Replace extracts ".new" siblings and moves them in with an undo stack.
 * Every exit goes through Finish, with exit code 0 for updated or up to date and 1 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Reflection;
using System.Security.Cryptography;

// Updates LAMB in place, from the release address or from a zip given on the command
// line: only the files whose contents differ from the folder's are replaced.
public static class LambUpdate
{
    // Where the files are: the release address.
    public const string Source = "https://downloads.example/lamb/Lamb.zip";

    // What the folder has to carry for this to be a LAMB folder to fill: the management toolset.
    const string Toolset = "IxvaBex64.dll";
    // What Setup.exe writes into a folder it has set up.
    const string Setup = "Setup.exe", Launcher = "IxvaBexLauncher64_LAMB.exe", GameFolderFile = "LAMB-game-folder.txt";
    // Shortcuts are never replaced by the zip.
    const string Shortcut = ".lnk";

    // What an update puts beside the file under the name it arrives in, and what the
    // replaced file is moved aside to.
    const string NewSuffix = ".new", OldSuffix = ".old";

    // The word the version marker starts with ("LAMB <version>") in ProductVersion.
    const string VersionWord = "LAMB";

    // The agent sent with each request, the timeout, and the "?t=" that keeps caches
    // from answering for the address.
    const string Agent = "LAMB-Update", Fresh = "t";
    /// <summary>
    /// In milliseconds, so one minute; Request applies it both to getting the response and to each
    /// read of the body.
    /// </summary>
    const int Timeout = 60000;

    // The per-file list next to the zip: same name with "-version.txt" for ".zip".
    const string ZipEnd = ".zip", ListEnd = "-version.txt";

    // A line is just "<the sha256 hex>  <path inside the zip's LAMB folder>".
    const int HashChars = 64;
    /// <summary>
    /// Listed requires exactly these two characters right after the 64 hash characters, so a usable
    /// line is at least 67 characters long.
    /// </summary>
    const string HashGap = "  ";

    /// <summary>
    /// 1024 * 1024, used only to print the downloaded size.
    /// </summary>
    const double Megabyte = 1048576.0;

    // The files Setup.exe writes into a folder it has set up: left where they stand,
    // they are not the zip's to touch.
    static readonly string[] SetupWritten = { GameFolderFile, "LAMB-files.txt", "IxvaBexLauncher64_LAMB.exe.config" };

    // This program: the update replaces it like any file the zip carries, but cannot
    // delete the copy that is running - it is renamed aside, and removed on the next run.
    static readonly string Self = Assembly.GetExecutingAssembly().Location;

    /// <summary>
    /// The exit code is whatever Finish returns, and Finish returns only after the user presses
    /// Enter.
    /// </summary>
    static int Main(string[] args)
    {
        // BaseDirectory ends with a backslash, which is trimmed so that messages show the bare
        // folder.
        string lamb = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
        // On a self-update, MoveIn renamed the then-running copy to this name. This is a new
        // process, so that file is no longer held and can go; TryDelete ignores it if it is
        // absent.
        TryDelete(Self + OldSuffix);
        // Both folder checks run before any network or file work, so a wrong folder is refused
        // untouched.
        if (!File.Exists(Path.Combine(lamb, Toolset)))
            return Finish(1, "This is not a LAMB folder (it has no " + Toolset + "): " + lamb + Environment.NewLine +
                             "Put " + Path.GetFileName(Self) + " in your LAMB folder and run it there.");
        if (!File.Exists(Path.Combine(lamb, Launcher)))
            return Finish(1, "LAMB is not set up in this folder yet: run " + Setup + " in it first. LAMB was not changed.");

        // A zip dropped on the program arrives as args[0]; without an argument the release address
        // is used.
        string given = args.Length > 0 ? args[0] : Source;
        bool url = IsUrl(given);
        if (!url && !File.Exists(given))
            return Finish(1, "There is no " + given + ". LAMB was not changed.");
        // A download goes to a unique temp name so that two runs cannot collide; a local zip is
        // used where it is and is never deleted.
        string zip = url ? Path.Combine(Path.GetTempPath(), "LAMB-update-" + Guid.NewGuid().ToString("N") + ZipEnd) : given;
        try
        {
            // Only an address gets the list shortcut; a local zip goes straight to Update, which
            // compares every entry anyway.
            if (url && UpToDate(lamb, given))
                return Finish(0, "LAMB is up to date.");
            if (url && !Download(given, zip))
                return Finish(1, "LAMB was not changed. If this goes on, download Lamb.zip yourself and drop it on " + Path.GetFileName(Self) + ".");
            return Update(lamb, zip);
        }
        catch (Exception e)
        {
            // Fetch and Download rethrow anything that is not a network-type failure, and it lands
            // here.
            return Finish(1, "The update stopped: " + e.Message);
        }
        finally
        {
            // This runs after Finish has returned, on every path, so the temp zip is removed
            // whether or not the update went through.
            if (url) TryDelete(zip);
        }
    }

    // No zip when there is nothing to do: the per-file list that ships next to the zip
    // says which files the zip carries; if one of them differs from the folder's, the
    // zip is worth downloading; if none, the folder is as new as the zip is.
    static bool UpToDate(string lamb, string zipUrl)
    {
        // ListUrl gives null for an address that does not end in ".zip", for example one with a
        // query string; with no list, the zip is downloaded.
        string url = ListUrl(zipUrl), list = url == null ? null : Fetch(url);
        if (list == null) return false;                          // no list: download the zip
        int differing = Differing(lamb, list);
        if (differing < 0)                                       // an HTML page, or a list without the toolset dll
        {
            Console.WriteLine("That is not a list of LAMB's files: downloading LAMB.");
            return false;
        }
        string host = new Uri(url).Host;                         // where the list came from: the zip is fetched there too
        // The list's first line is its version text; Trim drops a "\r". For example, "build LAMB
        // 1.2\r" shows as "LAMB 1.2".
        string theirs = VersionOf(list.Split('\n')[0].Trim());
        if (differing > 0)
        {
            Console.WriteLine("LAMB at {0}: {1}, files that differ from yours: {2}. Downloading it.", host, theirs, differing);
            return false;
        }
        // Read only for display: whether anything changes was already decided by the hashes.
        string here = VersionOf(FileVersionInfo.GetVersionInfo(Path.Combine(lamb, Toolset)).ProductVersion);
        Console.WriteLine("LAMB here: {0} ({1})", here, lamb);
        Console.WriteLine("LAMB at {0}: {1}, the same files (the zip was not downloaded).", host, theirs);
        return true;
    }

    // The per-file list beside a zip: same folder, same name with "-version.txt" for ".zip".
    public static string ListUrl(string zipUrl)
    {
        // For example, "a/b/Lamb.zip" gives "a/b/Lamb-version.txt"; the ".zip" test ignores case.
        if (!zipUrl.EndsWith(ZipEnd, StringComparison.OrdinalIgnoreCase)) return null;
        return zipUrl.Substring(0, zipUrl.Length - ZipEnd.Length) + ListEnd;
    }

    // How many of the listed files this folder does not carry exactly, or -1 for a list
    // that has a line of another shape or does not name the toolset dll.
    public static int Differing(string lamb, string list)
    {
        // The first line, the version, is skipped; CRLF endings are trimmed and blank lines
        // dropped before each line is parsed by Listed.
        List<string[]> listed = list.Split('\n').Skip(1).Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).Select(Listed).ToList();
        // One malformed line rejects the whole list, which is how an HTML error page is caught. So
        // is a list without the toolset dll, which Root requires in every zip.
        if (listed.Any(f => f == null) || !listed.Any(f => Toolset.Equals(f[1], StringComparison.OrdinalIgnoreCase))) return -1;
        // LeftAlone files never count, matching what Changes skips. A missing file hashes to ""
        // and so always counts, and hex case is ignored because HashOf gives upper case.
        return listed.Count(f => !LeftAlone(f[1]) && !f[0].Equals(HashOf(Path.Combine(lamb, f[1])), StringComparison.OrdinalIgnoreCase));
    }

    // A line that is not "<sha256 hex>  <path>" gives null.
    static string[] Listed(string line)
    {
        // The two characters at index 64 must be exactly the gap, and at least one path character
        // must follow it.
        if (line.Length <= HashChars + HashGap.Length || line.Substring(HashChars, HashGap.Length) != HashGap) return null;
        string hash = line.Substring(0, HashChars);
        // For example, "bin/a.dll" becomes "bin\a.dll", so that IsSafe and Path.Combine see
        // Windows separators.
        string path = line.Substring(HashChars + HashGap.Length).Replace('/', '\\');
        // IsSafe rejects drive, rooted and ".." paths, so hashing only ever reads files under the
        // folder.
        return hash.All(Uri.IsHexDigit) && IsSafe(path) ? new[] { hash, path } : null;
    }

    // A folder's file as sha256 hex: empty for one that is not there, which is a mismatch.
    static string HashOf(string file)
    {
        // "" can never equal a 64-character hash, so a missing file is always a mismatch.
        if (!File.Exists(file)) return "";
        using (SHA256 sha256 = SHA256.Create())
        using (Stream f = File.OpenRead(file))
            return BitConverter.ToString(sha256.ComputeHash(f)).Replace("-", "");
    }

    // The page, or null when it cannot be read (host gone, offline).
    static string Fetch(string url)
    {
        Console.WriteLine("Reading {0} ...", url);
        try
        {
            using (WebResponse r = Request(url).GetResponse())
            using (StreamReader s = new StreamReader(r.GetResponseStream()))
                return s.ReadToEnd();
        }
        catch (Exception e)
        {
            // Only network-type failures become "no list"; anything else goes up to Main's catch.
            if (!Expected(e)) throw;
            Console.WriteLine("Could not read it ({0}): downloading LAMB.", e.Message);
            return null;
        }
    }

    /// <summary>
    /// True once the whole body is on disk. On a network failure it returns false and leaves a
    /// partial file, which Main's finally deletes.
    /// </summary>
    static bool Download(string url, string file)
    {
        Console.WriteLine("Downloading {0} ...", url);
        try
        {
            using (WebResponse r = Request(url).GetResponse())
            using (Stream body = r.GetResponseStream())
            using (FileStream af = File.Create(file))
                body.CopyTo(af);
            // For example, 5242880 bytes prints "Got 5.0 MB."
            Console.WriteLine("Got {0:0.0} MB.", new FileInfo(file).Length / Megabyte);
            return true;
        }
        catch (Exception e)
        {
            if (!Expected(e)) throw;
            Console.WriteLine("Could not download it: {0}", e.Message);
            return false;
        }
    }

    // What the connection layer raises for a failed request.
    static bool Expected(Exception e)
    {
        // These count as a failed request to report, not as an error that stops the program.
        return e is WebException || e is IOException || e is NotSupportedException || e is UriFormatException;
    }

    // Every request, page and zip alike: TLS 1.2 allowed, a fresh query string, no cache,
    // and a timeout on the connection and on each read.
    static HttpWebRequest Request(string url)
    {
        // The "|=" adds TLS 1.2 to the protocols already enabled instead of replacing them; the
        // setting is process-wide.
        System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        // For example, FreshUrl("a/x.txt", 5) gives "a/x.txt?t=5", and "a/x.txt?k=1" gives
        // "a/x.txt?k=1&t=5".
        HttpWebRequest r = (HttpWebRequest)WebRequest.Create(FreshUrl(url, DateTime.UtcNow.Ticks));
        r.UserAgent = Agent; r.Timeout = r.ReadWriteTimeout = Timeout;
        r.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
        // A proxy gets the current user's Windows credentials, for proxies that ask to
        // authenticate.
        if (r.Proxy != null) r.Proxy.Credentials = CredentialCache.DefaultCredentials;
        return r;
    }

    public static string FreshUrl(string url, long ticks) { return url + (url.Contains("?") ? "&" : "?") + Fresh + "=" + ticks; }
    /// <summary>
    /// Only these two prefixes count as an address; anything else, such as a path, is taken as a
    /// local zip.
    /// </summary>
    public static bool IsUrl(string given) { return given.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                                          given.StartsWith("https://", StringComparison.OrdinalIgnoreCase); }

    static int Update(string lamb, string zip)
    {
        ZipArchive zipArchive;
        // InvalidDataException is what ZipFile.OpenRead raises for a file that is not a zip; other
        // failures, such as an unreadable file, reach Main's catch.
        try { zipArchive = ZipFile.OpenRead(zip); }
        catch (InvalidDataException) { return Finish(1, "That is not a zip (the server may have sent a page instead). LAMB was not changed."); }
        using (zipArchive)
        {
            // The root keeps its trailing slash, or is "" when the toolset dll sits at the top of
            // the zip.
            string root = Root(zipArchive.Entries.Select(e => e.FullName));
            if (root == null)
                return Finish(1, "That zip has no LAMB in it (no " + Toolset + "). LAMB was not changed.");
            // Changes reads and compares only, so a refused zip leaves the folder untouched.
            List<Change> changes = Changes(lamb, zipArchive, root);
            if (changes == null)
                return Finish(1, "That zip has a file that would go outside the LAMB folder. LAMB was not changed.");
            return Apply(lamb, zipArchive, root, changes);
        }
    }

    // No version comparison decides whether to change anything: the files' contents do.
    static int Apply(string lamb, ZipArchive archive, string root, List<Change> changes)
    {
        string here = VersionOf(FileVersionInfo.GetVersionInfo(Path.Combine(lamb, Toolset)).ProductVersion);
        // This entry always exists, because Root was built from it. It is extracted to a temp file
        // because FileVersionInfo reads from a path.
        string theirs = VersionOf(ProductVersion(archive.Entries.First(e => Toolset.Equals(Relative(e.FullName, root), StringComparison.OrdinalIgnoreCase))));
        Console.WriteLine("LAMB here: {0} ({1})", here, lamb);
        Console.WriteLine("LAMB in the zip: {0}", theirs);
        if (changes.Count == 0) return Finish(0, "LAMB is up to date.");
        Console.WriteLine("{0} files to update:", changes.Count);
        foreach (Change c in changes) Console.WriteLine("  {0}{1}", c.Path, c.Added ? " (new)" : "");
        // Blocked runs after the prompt, so that a program closed while the question waits is not
        // reported as in use.
        if (!Ask("Update LAMB now? [Y/n] ")) return Finish(1, "Stopped. LAMB was not changed.");
        string blocked = Blocked(lamb, changes);
        if (blocked != null) return Finish(1, blocked + " LAMB was not changed.");
        // Replace returns only after rolling back whatever it had moved in.
        string failed = Replace(lamb, changes);
        if (failed != null) return Finish(1, "The update failed, and LAMB's files were put back: " + failed);
        Console.WriteLine("Updated {0} files.", changes.Count);
        return Finish(0, "LAMB is updated to " + theirs + ".");
    }

    // The folder inside the zip that holds the toolset dll, the shallowest one if there
    // are several. Null when the zip has no toolset dll at all: not a LAMB folder's zip.
    public static string Root(IEnumerable<string> entries)
    {
        // For example, "L/IxvaBex64.dll" and "L/old/IxvaBex64.dll" give "L/" (one slash) over
        // "L/old/". Backslashes are made forward slashes first.
        return entries.Select(e => e.Replace('\\', '/'))
            .Where(e => e.Equals(Toolset, StringComparison.OrdinalIgnoreCase) ||
                        e.EndsWith("/" + Toolset, StringComparison.OrdinalIgnoreCase))
            .Select(e => e.Substring(0, e.Length - Toolset.Length))
            .OrderBy(e => e.Count(ch => ch == '/'))
            .FirstOrDefault();
    }

    // An entry's path inside the zip's LAMB folder, or null for an entry outside it or
    // a directory entry (ending with a slash).
    public static string Relative(string entry, string root)
    {
        string full = entry.Replace('\\', '/');
        // For example, with root "L/", "L/bin/a.dll" gives "bin\a.dll", while "L/bin/" and "M/x"
        // give null. A root of "" matches every entry.
        if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase) || full.EndsWith("/")) return null;
        return full.Substring(root.Length).Replace('/', '\\');
    }

    // The product version from the "LAMB " marker on, or the whole string without one.
    public static string VersionOf(string product)
    {
        if (string.IsNullOrEmpty(product)) return "unknown";
        // For example, "1.2 LAMB 3.4" gives "LAMB 3.4" and "3.4" stays "3.4"; the search is
        // case-sensitive.
        int at = product.IndexOf(VersionWord + " ", StringComparison.Ordinal);
        return at < 0 ? product : product.Substring(at);
    }

    // The product version of a dll in the zip, read from a temporary copy.
    static string ProductVersion(ZipArchiveEntry entry)
    {
        // The name is unique and the finally removes the copy whether reading succeeds or fails.
        string file = Path.Combine(Path.GetTempPath(), "LAMB-update-" + Guid.NewGuid().ToString("N") + ".dll");
        try
        {
            entry.ExtractToFile(file);
            return FileVersionInfo.GetVersionInfo(file).ProductVersion;
        }
        finally { TryDelete(file); }
    }

    // Null when one of the zip's files would end up outside the LAMB folder: refuse it whole.
    static List<Change> Changes(string lamb, ZipArchive archive, string root)
    {
        List<Change> changes = new List<Change>();
        foreach (ZipArchiveEntry entry in archive.Entries)
        {
            string path = Relative(entry.FullName, root);
            // Skipped entries never reach IsSafe, so only the names that could be written are
            // checked.
            if (path == null || LeftAlone(path)) continue;
            if (!IsSafe(path)) return null;
            string file = Path.Combine(lamb, path);
            // Added marks "(new)" in the listing and keeps the file out of Blocked's check.
            if (!Same(file, entry)) changes.Add(new Change { Path = path, Entry = entry, Added = !File.Exists(file) });
        }
        // Sorting ignores case, so the listing and the order of replacement do not depend on the
        // zip's entry order.
        return changes.OrderBy(c => c.Path, StringComparer.OrdinalIgnoreCase).ToList();
    }

    public static bool IsSafe(string path)
    {
        // A ":" catches drive paths such as "C:\x"; a leading backslash catches rooted paths.
        if (path.Length == 0 || path.Contains(":") || path.StartsWith("\\")) return false;
        string[] parts = path.Split('\\');
        // For example, "a\..\b", "a\\b" and "a\" are all refused because one of their parts is
        // "..", empty, or empty.
        return parts.All(part => part.Length > 0 && part != "." && part != "..");
    }

    // The files Setup.exe writes and shortcuts are left alone.
    public static bool LeftAlone(string path)
    {
        // The Setup names are matched against the whole relative path, so only those at the
        // folder's top are left; shortcuts are left at any depth.
        return SetupWritten.Contains(path, StringComparer.OrdinalIgnoreCase) ||
            path.EndsWith(Shortcut, StringComparison.OrdinalIgnoreCase);
    }

    // False for a missing file, a different length, or different bytes.
    static bool Same(string file, ZipArchiveEntry entry)
    {
        // The length test is cheap and settles most differences; entry.Length is the uncompressed
        // size.
        if (!File.Exists(file) || new FileInfo(file).Length != entry.Length) return false;
        using (Stream a = File.OpenRead(file), b = entry.Open()) return SameBytes(a, b);
    }

    static bool SameBytes(Stream a, Stream b)
    {
        byte[] x = new byte[81920], y = new byte[81920];
        // Fill always reads whole buffers, so both streams' chunks line up even when Read returns
        // short counts.
        for (int got = Fill(a, x); got > 0; got = Fill(a, x))
            if (Fill(b, y) != got || !x.Take(got).SequenceEqual(y.Take(got))) return false;
        return Fill(b, y) == 0;                                  // the zip's file is not longer than this one's
    }

    static int Fill(Stream s, byte[] buffer)
    {
        int got = 0;
        // The loop runs until the buffer is full or Read returns 0; read starts at 1 only so that
        // the loop is entered. A short result means end of stream.
        for (int read = 1; got < buffer.Length && read > 0; got += read) read = s.Read(buffer, got, buffer.Length - got);
        return got;
    }

    // A file that is held or may not be written stops the update before anything changes.
    // This program's own file is left out of the check: it is renamed aside, not overwritten.
    static string Blocked(string lamb, List<Change> changes)
    {
        foreach (Change c in changes.Where(c => !c.Added))       // a file not there yet cannot be held
        {
            string file = Path.Combine(lamb, c.Path);
            // The running program holds its own file, so it would always look in use; MoveIn
            // renames it aside instead.
            if (string.Equals(file, Self, StringComparison.OrdinalIgnoreCase)) continue;
            // FileShare.None fails while any other handle is open, and the stream is closed at
            // once. A file opened after this check makes Replace fail and roll back.
            try { using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { } }
            catch (UnauthorizedAccessException)
            { return "Windows does not let Update.exe change " + c.Path + ". Run it as administrator (right-click it)."; }
            catch (IOException)
            { return c.Path + " is in use: close LAMB (and anything else using it) and run Update.exe again."; }
        }
        return null;
    }

    // Extract to ".new" siblings, then move each into place. A failure part-way moves
    // each file changed so far back, newest first, and returns the error. The leftover
    // ".new" and ".old" files are removed either way, except this program's own ".old".
    static string Replace(string lamb, List<Change> changes)
    {
        // files[i] is the full path of changes[i], and the two lists are used in step.
        List<string> files = changes.Select(c => Path.Combine(lamb, c.Path)).ToList();
        Stack<Action> undo = new Stack<Action>();
        try
        {
            // Everything is extracted first, so a bad entry or a full disk fails while the undo
            // stack is still empty and no file has moved.
            for (int i = 0; i < changes.Count; i++) Extract(changes[i].Entry, files[i] + NewSuffix);
            foreach (string file in files) MoveIn(file, undo);
            // On success the undo actions are dropped, so they can never run.
            undo.Clear();
            return null;
        }
        catch (Exception e)
        {
            if (!(e is IOException || e is UnauthorizedAccessException)) throw;
            while (undo.Count > 0) undo.Pop()();
            return e.Message;
        }
        finally
        {
            foreach (string file in files)
            {
                // Leftover ".new" files from moves that never happened are removed, as are ".old"
                // copies, which by now are either restored or superseded.
                TryDelete(file + NewSuffix);
                // The running program's ".old" is still held by this process, so it stays until
                // Main removes it on the next run.
                if (!string.Equals(file, Self, StringComparison.OrdinalIgnoreCase)) TryDelete(file + OldSuffix);
            }
        }
    }

    static void Extract(ZipArchiveEntry entry, string file)
    {
        // Creates subfolders that a new file needs; overwrite replaces a stale ".new" from an
        // earlier run.
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        entry.ExtractToFile(file, true);
    }

    static void MoveIn(string file, Stack<Action> undo)
    {
        if (File.Exists(file))
        {
            // File.Move fails when the target exists, so a stale ".old" has to go first.
            TryDelete(file + OldSuffix);                         // left by a previous update
            File.Move(file, file + OldSuffix);
            undo.Push(() => File.Move(file + OldSuffix, file));
        }
        File.Move(file + NewSuffix, file);
        undo.Push(() => File.Delete(file));
    }

    static void TryDelete(string file)
    {
        try { File.Delete(file); }
        catch (Exception e) { if (!(e is IOException || e is UnauthorizedAccessException)) throw; }
    }

    // Yes for an empty answer or one starting with "y".
    static bool Ask(string question)
    {
        Console.Write(question);
        string answer = Console.ReadLine();
        // ReadLine gives null at the end of input, for example from an empty redirected input.
        if (answer == null) return false;                        // no console: nothing to prove consent
        // For example, "", " Y" and "yes" answer yes, while "n" and "ok" answer no.
        return answer.Trim().Length == 0 || answer.Trim().StartsWith("y", StringComparison.OrdinalIgnoreCase);
    }

    // A double-clicked console closes the moment it has printed: wait for Enter first.
    static int Finish(int code, string text)
    {
        Console.WriteLine(text);
        Console.Write("Press Enter to close.");
        Console.ReadLine();
        return code;
    }

    /// <summary>
    /// Path is relative with backslashes; Added is true when the folder had no file at that path
    /// when Changes ran.
    /// </summary>
    public sealed class Change { public string Path; public ZipArchiveEntry Entry; public bool Added; }
}
