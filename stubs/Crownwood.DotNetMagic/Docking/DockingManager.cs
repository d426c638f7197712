// Stand-in for the Crownwood.DotNetMagic component library: a docking manager that shows contents docked along the sides of its host or floating.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Docking
{
	/// <summary>Shows contents in windows docked in zones along the sides of its host, or floating;
	/// docked zones sit inside the outer control and around the inner control.</summary>
	public class DockingManager
	{
		public delegate void ContextMenuHandler(ContextMenuStrip cms, CancelEventArgs cea);

		private readonly ContainerControl m_cContainer;
		private readonly ContentCollection m_cContents;
		private readonly Dictionary<State, Zone> m_cZones = new Dictionary<State, Zone>();
		private readonly List<FloatingForm> m_cFloating = new List<FloatingForm>();
		private Control m_cInnerControl;
		private Control m_cOuterControl;
		private VisualStyle m_eStyle;
		private bool m_bStubsShowAll;

		/// <summary>Fired before the list of contents shows as a context menu; it stays closed when cancelled.</summary>
		public event ContextMenuHandler ContextMenu;

		public DockingManager(ContainerControl cContainer, VisualStyle eStyle)
		{
			m_cContainer = cContainer ?? throw new ArgumentNullException(nameof(cContainer));
			m_eStyle = eStyle;
			m_cContents = new ContentCollection(this);
		}

		public ContainerControl Container
		{
			get { return m_cContainer; }
		}

		public ContentCollection Contents
		{
			get { return m_cContents; }
		}

		/// <summary>The control that fills the room the docked zones leave; the zones dock around it.</summary>
		public Control InnerControl
		{
			get { return m_cInnerControl; }
			set { m_cInnerControl = value; PlaceZones(); }
		}

		/// <summary>A docked control of the host that stays outside the zones.</summary>
		public Control OuterControl
		{
			get { return m_cOuterControl; }
			set { m_cOuterControl = value; PlaceZones(); }
		}

		public VisualStyle Style
		{
			get { return m_eStyle; }
			set { m_eStyle = value; }
		}

		public bool StubsShowAll
		{
			get { return m_bStubsShowAll; }
			set { m_bStubsShowAll = value; }
		}

		/// <summary>Shows the content in a new window, floating or docked in the zone of that side.</summary>
		public WindowContent AddContentWithState(Content cContent, State eState)
		{
			Detach(cContent);
			WindowContent cWindow = new WindowContent(this);
			if (eState == State.Floating)
			{
				Float(cWindow, cContent.FloatingSize);
			}
			else
			{
				Zone cZone = ZoneFor(eState);
				cZone.Insert(cZone.Windows.Length, cWindow);
			}
			cContent.Shown = true;
			cWindow.Add(cContent);
			return cWindow;
		}

		/// <summary>Shows the content as another tab of the window.</summary>
		public WindowContent AddContentToWindowContent(Content cContent, WindowContent cWindow)
		{
			Detach(cContent);
			cContent.Shown = true;
			cWindow.Add(cContent);
			return cWindow;
		}

		/// <summary>Shows the content in a new window at the index of the zone's windows.</summary>
		public WindowContent AddContentToZone(Content cContent, Zone cZone, int iIndex)
		{
			Detach(cContent);
			WindowContent cWindow = new WindowContent(this);
			cZone.Insert(iIndex, cWindow);
			cContent.Shown = true;
			cWindow.Add(cContent);
			return cWindow;
		}

		public void ShowContent(Content cContent)
		{
			if (cContent.Window == null)
			{
				AddContentWithState(cContent, State.Floating);
				return;
			}
			cContent.Shown = true;
			cContent.Window.Rebuild();
			cContent.Window.Select(cContent);
		}

		/// <summary>Hides the content; one that closes on hide leaves the manager.</summary>
		public void HideContent(Content cContent)
		{
			cContent.Shown = false;
			cContent.Window?.Rebuild();
			if (cContent.CloseOnHide)
				m_cContents.Remove(cContent);
		}

		public void ShowAllContents()
		{
			foreach (Content cContent in m_cContents.ToList())
				ShowContent(cContent);
		}

		public void HideAllContents()
		{
			foreach (Content cContent in m_cContents.ToList())
				HideContent(cContent);
		}

		/// <summary>Takes the content out of its window, dropping a window left empty.</summary>
		internal void Detach(Content cContent)
		{
			WindowContent cWindow = cContent.Window;
			if (cWindow == null)
				return;
			cWindow.Remove(cContent);
			if (cWindow.Held.Any())
				return;
			if (cWindow.Zone != null)
			{
				cWindow.Zone.Remove(cWindow);
			}
			else if (cWindow.Parent is FloatingForm cForm)
			{
				cForm.Controls.Remove(cWindow);
				m_cFloating.Remove(cForm);
				cForm.Dispose();
			}
			cWindow.Dispose();
		}

		private void Float(WindowContent cWindow, Size cSize)
		{
			FloatingForm cForm = new FloatingForm(this, cWindow, m_cContainer as Form ?? m_cContainer.ParentForm, cSize);
			m_cFloating.Add(cForm);
		}

		private Zone ZoneFor(State eState)
		{
			if (m_cZones.TryGetValue(eState, out Zone cZone))
				return cZone;
			cZone = new Zone(eState);
			cZone.Splitter = new Splitter();
			cZone.Splitter.Dock = cZone.Dock;
			m_cZones[eState] = cZone;
			m_cContainer.Controls.Add(cZone);
			m_cContainer.Controls.Add(cZone.Splitter);
			PlaceZones();
			return cZone;
		}

		/// <summary>Orders the host's children so that the zones dock after the outer control and before the inner one.</summary>
		private void PlaceZones()
		{
			Control.ControlCollection cControls = m_cContainer.Controls;
			foreach (Zone cZone in m_cZones.Values)
			{
				// Docking lays out the child with the highest index first.
				if (m_cInnerControl != null && cControls.Contains(m_cInnerControl))
					cControls.SetChildIndex(cZone, cControls.GetChildIndex(m_cInnerControl) + 1);
				else if (m_cOuterControl != null && cControls.Contains(m_cOuterControl))
					cControls.SetChildIndex(cZone, Math.Max(0, cControls.GetChildIndex(m_cOuterControl) - 1));
				// The splitter docks right after its zone, on the inner side.
				cControls.SetChildIndex(cZone.Splitter, cControls.GetChildIndex(cZone));
			}
		}

		/// <summary>Lists the contents with a check for each shown one; choosing one shows or hides it.</summary>
		internal void ShowContextMenu(Control cAt, Point cLocation)
		{
			ContextMenuStrip cMenu = new ContextMenuStrip();
			foreach (Content cContent in m_cContents)
			{
				Content cItemContent = cContent;
				ToolStripMenuItem cItem = new ToolStripMenuItem(cContent.Title);
				cItem.Checked = cContent.Visible;
				cItem.Enabled = cContent.CloseButton || !cContent.Visible;
				cItem.Click += (sender, e) =>
				{
					if (cItemContent.Visible)
						HideContent(cItemContent);
					else
						ShowContent(cItemContent);
				};
				cMenu.Items.Add(cItem);
			}
			CancelEventArgs cArgs = new CancelEventArgs();
			ContextMenu?.Invoke(cMenu, cArgs);
			if (cArgs.Cancel)
			{
				cMenu.Dispose();
				return;
			}
			cMenu.Closed += (sender, e) => cAt.BeginInvoke((Action)cMenu.Dispose);
			cMenu.Show(cAt, cLocation);
		}

		/// <summary>The layout of the contents as UTF-8 XML: each zone with its size and windows, each floating
		/// window with its bounds, and in each window its contents by title with whether they show.</summary>
		public byte[] SaveConfigToArray()
		{
			using (MemoryStream cStream = new MemoryStream())
			{
				SaveConfig(cStream);
				return cStream.ToArray();
			}
		}

		public void SaveConfigToFile(string sFilename)
		{
			using (FileStream cStream = new FileStream(sFilename, FileMode.Create, FileAccess.Write))
				SaveConfig(cStream);
		}

		public void LoadConfigFromArray(byte[] aData)
		{
			using (MemoryStream cStream = new MemoryStream(aData))
				LoadConfig(cStream);
		}

		public void LoadConfigFromFile(string sFilename)
		{
			using (FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read))
				LoadConfig(cStream);
		}

		private void SaveConfig(Stream cStream)
		{
			XmlWriterSettings cSettings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
			using (XmlWriter cWriter = XmlWriter.Create(cStream, cSettings))
			{
				cWriter.WriteStartElement("DockingConfig");
				foreach (Zone cZone in m_cZones.Values)
				{
					cWriter.WriteStartElement("Zone");
					cWriter.WriteAttributeString("State", cZone.State.ToString());
					int iSize = cZone.Dock == DockStyle.Left || cZone.Dock == DockStyle.Right ? cZone.Width : cZone.Height;
					cWriter.WriteAttributeString("Size", iSize.ToString(CultureInfo.InvariantCulture));
					foreach (WindowContent cWindow in cZone.Windows)
						WriteWindow(cWriter, cWindow);
					cWriter.WriteEndElement();
				}
				foreach (FloatingForm cForm in m_cFloating)
				{
					cWriter.WriteStartElement("Floating");
					Rectangle cBounds = cForm.Bounds;
					cWriter.WriteAttributeString("Bounds", string.Join(",", new[] { cBounds.X, cBounds.Y, cBounds.Width, cBounds.Height }.Select(i => i.ToString(CultureInfo.InvariantCulture))));
					WriteWindow(cWriter, cForm.Window);
					cWriter.WriteEndElement();
				}
				cWriter.WriteEndElement();
			}
		}

		private static void WriteWindow(XmlWriter cWriter, WindowContent cWindow)
		{
			cWriter.WriteStartElement("Window");
			Content cSelected = cWindow.SelectedContent;
			foreach (Content cContent in cWindow.Held)
			{
				cWriter.WriteStartElement("Content");
				cWriter.WriteAttributeString("Title", cContent.Title);
				cWriter.WriteAttributeString("Visible", cContent.Shown ? "true" : "false");
				if (cContent == cSelected)
					cWriter.WriteAttributeString("Selected", "true");
				cWriter.WriteEndElement();
			}
			cWriter.WriteEndElement();
		}

		/// <summary>Places the contents as a layout from SaveConfig says; contents it does not name are left out of sight.</summary>
		private void LoadConfig(Stream cStream)
		{
			XmlDocument cDocument = new XmlDocument();
			cDocument.Load(cStream);
			XmlElement cRoot = cDocument.DocumentElement;
			if (cRoot == null || cRoot.Name != "DockingConfig")
				throw new FormatException("Not a docking layout.");

			foreach (Content cContent in m_cContents)
			{
				Detach(cContent);
				cContent.Shown = false;
			}
			List<Content> cUnplaced = m_cContents.ToList();

			foreach (XmlElement cElement in cRoot.ChildNodes.OfType<XmlElement>())
			{
				if (cElement.Name == "Zone")
				{
					State eState = (State)Enum.Parse(typeof(State), cElement.GetAttribute("State"));
					if (eState == State.Floating)
						throw new FormatException("A zone cannot float.");
					Zone cZone = ZoneFor(eState);
					int iSize = int.Parse(cElement.GetAttribute("Size"), CultureInfo.InvariantCulture);
					if (cZone.Dock == DockStyle.Left || cZone.Dock == DockStyle.Right)
						cZone.Width = iSize;
					else
						cZone.Height = iSize;
					foreach (XmlElement cWindowElement in cElement.ChildNodes.OfType<XmlElement>())
					{
						WindowContent cWindow = new WindowContent(this);
						if (FillWindow(cWindow, cWindowElement, cUnplaced))
							cZone.Insert(cZone.Windows.Length, cWindow);
						else
							cWindow.Dispose();
					}
				}
				else if (cElement.Name == "Floating")
				{
					int[] aBounds = cElement.GetAttribute("Bounds").Split(',').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
					if (aBounds.Length != 4)
						throw new FormatException("Bad floating window bounds.");
					XmlElement cWindowElement = cElement.ChildNodes.OfType<XmlElement>().FirstOrDefault();
					WindowContent cWindow = new WindowContent(this);
					if (cWindowElement == null || !FillWindow(cWindow, cWindowElement, cUnplaced))
					{
						cWindow.Dispose();
						continue;
					}
					Float(cWindow, new Size(aBounds[2], aBounds[3]));
					FloatingForm cForm = m_cFloating[m_cFloating.Count - 1];
					cForm.Bounds = new Rectangle(aBounds[0], aBounds[1], aBounds[2], aBounds[3]);
					cForm.Placed = true;
				}
				else
				{
					throw new FormatException("Unknown element in a docking layout: " + cElement.Name);
				}
			}
			foreach (Zone cZone in m_cZones.Values)
				cZone.Rebuild();
			foreach (FloatingForm cForm in m_cFloating.ToList())
				cForm.Window.Rebuild();
		}

		/// <summary>Puts the named contents, each title taken by the first content not yet placed, in the window.</summary>
		private static bool FillWindow(WindowContent cWindow, XmlElement cElement, List<Content> cUnplaced)
		{
			Content cSelected = null;
			foreach (XmlElement cContentElement in cElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Content"))
			{
				Content cContent = cUnplaced.FirstOrDefault(c => c.Title == cContentElement.GetAttribute("Title"));
				if (cContent == null)
					continue;
				cUnplaced.Remove(cContent);
				cContent.Shown = cContentElement.GetAttribute("Visible") == "true";
				cWindow.Add(cContent);
				if (cContentElement.GetAttribute("Selected") == "true")
					cSelected = cContent;
			}
			if (cSelected != null)
				cWindow.Select(cSelected);
			return cWindow.Held.Any();
		}
	}
}
