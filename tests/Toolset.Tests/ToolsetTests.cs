using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using Xunit;

// The toolset started as the README starts it: IxvaBex.exe from the LAMB folder under Mono, on the
// X display the tests run in (tests/run runs them under xvfb-run), with a home folder of its own.
public class ToolsetTests : IDisposable
{
	static readonly string Lamb = typeof(ToolsetTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "LambDir").Value;
	readonly string home = Path.Combine(Path.GetTempPath(), "lamb-toolset-" + Guid.NewGuid().ToString("N"));

	public void Dispose() { try { Directory.Delete(home, true); } catch (IOException) { } }

	// Starts the toolset and waits for its main window to show alone; hands it to the steps, then
	// checks that the process has ended by itself with exit code 0.
	void RunToolset(Action steps)
	{
		Directory.CreateDirectory(home);
		ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Lamb, "IxvaBex.exe") + "\"")
		{
			UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
		};
		start.EnvironmentVariables["MONO_IOMAP"] = "all";
		start.EnvironmentVariables["HOME"] = home;
		start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
		using (Process toolset = Process.Start(start))
		{
			StringBuilder printed = new StringBuilder();
			toolset.OutputDataReceived += (s, e) => { lock (printed) printed.AppendLine(e.Data); };
			toolset.ErrorDataReceived += (s, e) => { lock (printed) printed.AppendLine(e.Data); };
			Func<string> output = () => { lock (printed) return printed.ToString(); };
			toolset.BeginOutputReadLine();
			toolset.BeginErrorReadLine();
			try
			{
				// The main window's title starts with LAMB's name; it shows once Initialize is done
				// and the splash screen has closed, with no other window (an error box) beside it.
				Dictionary<IntPtr, string> shown = null;
				for (int i = 0; i < 240 && !toolset.HasExited; i++)
				{
					shown = X11Windows.Shown();
					if (shown.Values.Any(n => n.StartsWith("LAMB"))) break;
					Thread.Sleep(500);
				}
				Assert.False(toolset.HasExited, "the toolset ended at start:\n" + output());
				Thread.Sleep(3000);
				shown = X11Windows.Shown();
				Assert.True(shown.Count == 1 && shown.Values.Single().StartsWith("LAMB"), "windows shown: " + string.Join(" | ", shown.Values) + "\n" + output());

				steps();
				Assert.True(toolset.WaitForExit(60000), "the toolset did not end; windows shown: " + string.Join(" | ", X11Windows.Shown().Values));
				toolset.WaitForExit();
				Assert.True(toolset.ExitCode == 0, "exit code " + toolset.ExitCode + "\n" + output());
			}
			finally
			{
				if (!toolset.HasExited) toolset.Kill();
			}
		}
	}

	[Fact]
	public void StartsWithItsWindowAndExitsThroughItsCloseButton()
	{
		RunToolset(() => X11Windows.Close(X11Windows.Shown().Keys.Single()));

		// Closing saved the preferences: the menu bar and the toolbars were up in their docks, the
		// module lists docked left and the property grid right.
		string settings = Path.Combine(home, ".config", "LAMB");
		XmlDocument general = new XmlDocument();
		general.Load(Path.Combine(settings, "GeneralPreferences.xml"));
		string[] bars = general.DocumentElement["ToolbarLayout"].InnerText.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		// menuBar1 in topSandBarDock (IxvaBexMainForm.Designer.cs), shown.
		Assert.Contains("abe9d88d-497a-4e7c-8447-1a3ca5f72369,a9545676-11f7-4083-876e-a21a37b5a0e1,0,True", bars);
		Assert.True(bars.Count(b => b.EndsWith(",True")) >= 3, "bars: " + string.Join(" | ", bars));

		XmlDocument windows = new XmlDocument();
		// The layout sits in a folder named after the language shown, unless that is en-US.
		windows.Load(Directory.GetFiles(settings, "WindowConfig.xml", SearchOption.AllDirectories).Single());
		string Title(string key) => OEILocalization.RMManager.GetString(typeof(IxvaBex.IxvaBexMainForm), key);
		string[] Shown(string state) => windows.SelectNodes("/DockingConfig/Zone[@State='" + state + "']//Content[@Visible='true']/@Title").Cast<XmlNode>().Select(n => n.Value).ToArray();
		Assert.Contains(Title("ES_IxvaBex_CreateDefaultWindows_cAreaList"), Shown("DockLeft"));
		Assert.Contains(Title("ES_IxvaBex_CreateDefaultWindows_cConversationList"), Shown("DockLeft"));
		Assert.Contains(Title("ES_IxvaBex_CreateDefaultWindows_cScriptList"), Shown("DockLeft"));
		Assert.Contains(Title("ES_IxvaBex_CreateDefaultWindows_m_cPropertiesView"), Shown("DockRight"));
	}

	[Fact]
	public void EndsAfterFileExit()
	{
		// File > Exit from the keyboard, as a user opens the menu bar: Alt+F, then Up from the
		// menu's first entry to its last, Exit. The new module has no changes, so nothing is asked.
		RunToolset(() =>
		{
			IntPtr window = X11Windows.Shown().Keys.Single();
			X11Windows.Keys(window, "Alt_L+f", "Down", "Up", "Return");
		});
	}
}

// The top-level windows of the X display, and the close request a window's close button sends
// (WM_DELETE_WINDOW), through libX11.
static class X11Windows
{
	const string Lib = "libX11.so.6";
	[DllImport(Lib)] static extern IntPtr XOpenDisplay(IntPtr name);
	[DllImport(Lib)] static extern int XCloseDisplay(IntPtr display);
	[DllImport(Lib)] static extern IntPtr XDefaultRootWindow(IntPtr display);
	[DllImport(Lib)] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
	[DllImport(Lib)] static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
	[DllImport(Lib)] static extern int XFree(IntPtr data);
	[DllImport(Lib)] static extern int XGetWindowAttributes(IntPtr display, IntPtr window, IntPtr attributes);
	[DllImport(Lib)] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
	[DllImport(Lib)] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, IntPtr xevent);
	[DllImport(Lib)] static extern int XFlush(IntPtr display);
	[DllImport(Lib)] static extern IntPtr XStringToKeysym(string name);
	[DllImport(Lib)] static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);

	static IntPtr Open()
	{
		IntPtr display = XOpenDisplay(IntPtr.Zero);
		Assert.True(display != IntPtr.Zero, "no X display: run the tests under xvfb-run, as tests/run does");
		return display;
	}

	// The named top-level windows that show now.
	public static Dictionary<IntPtr, string> Shown()
	{
		Dictionary<IntPtr, string> shown = new Dictionary<IntPtr, string>();
		IntPtr display = Open();
		IntPtr attributes = Marshal.AllocHGlobal(256);
		try
		{
			XQueryTree(display, XDefaultRootWindow(display), out _, out _, out IntPtr children, out int count);
			for (int i = 0; i < count; i++)
			{
				IntPtr window = Marshal.ReadIntPtr(children, i * IntPtr.Size);
				// map_state of XWindowAttributes (64-bit layout); 2 is IsViewable.
				if (XGetWindowAttributes(display, window, attributes) == 0 || Marshal.ReadInt32(attributes, 92) != 2) continue;
				if (XFetchName(display, window, out IntPtr name) == 0 || name == IntPtr.Zero) continue;
				shown[window] = Marshal.PtrToStringAnsi(name);
				XFree(name);
			}
			if (children != IntPtr.Zero) XFree(children);
		}
		finally
		{
			Marshal.FreeHGlobal(attributes);
			XCloseDisplay(display);
		}
		return shown;
	}

	// Types the keys into the window, one after another; "Alt_L+f" holds Alt_L while f is typed.
	public static void Keys(IntPtr window, params string[] keys)
	{
		IntPtr display = Open();
		IntPtr xevent = Marshal.AllocHGlobal(192);
		try
		{
			foreach (string key in keys)
			{
				string[] parts = key.Split('+');
				foreach (string part in parts) Key(display, window, xevent, part, 2);          // KeyPress
				foreach (string part in Enumerable.Reverse(parts)) Key(display, window, xevent, part, 3); // KeyRelease
				XFlush(display);
				Thread.Sleep(1000);
			}
		}
		finally
		{
			Marshal.FreeHGlobal(xevent);
			XCloseDisplay(display);
		}
	}

	static void Key(IntPtr display, IntPtr window, IntPtr xevent, string key, int type)
	{
		for (int i = 0; i < 192; i += 8) Marshal.WriteInt64(xevent, i, 0);
		Marshal.WriteInt32(xevent, 0, type);
		Marshal.WriteIntPtr(xevent, 24, display);
		Marshal.WriteIntPtr(xevent, 32, window);                                                 // window
		Marshal.WriteIntPtr(xevent, 40, XDefaultRootWindow(display));                           // root
		Marshal.WriteInt32(xevent, 88, 1);                                                       // same_screen
		Marshal.WriteInt32(xevent, 84, XKeysymToKeycode(display, XStringToKeysym(key)));        // keycode
		XSendEvent(display, window, true, (IntPtr)(type == 2 ? 1 : 2), xevent);                 // KeyPress/ReleaseMask
	}

	// Sends the window the close request of its close button.
	public static void Close(IntPtr window)
	{
		IntPtr display = Open();
		IntPtr xevent = Marshal.AllocHGlobal(192);
		try
		{
			for (int i = 0; i < 192; i += 8) Marshal.WriteInt64(xevent, i, 0);
			Marshal.WriteInt32(xevent, 0, 33);                                               // ClientMessage
			Marshal.WriteIntPtr(xevent, 32, window);
			Marshal.WriteIntPtr(xevent, 40, XInternAtom(display, "WM_PROTOCOLS", false));   // message_type
			Marshal.WriteInt32(xevent, 48, 32);                                               // format
			Marshal.WriteIntPtr(xevent, 56, XInternAtom(display, "WM_DELETE_WINDOW", false)); // data.l[0]
			XSendEvent(display, window, false, IntPtr.Zero, xevent);
			XFlush(display);
		}
		finally
		{
			Marshal.FreeHGlobal(xevent);
			XCloseDisplay(display);
		}
	}
}
