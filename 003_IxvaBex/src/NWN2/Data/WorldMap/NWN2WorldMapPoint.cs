/*
 * Describes a selectable point on a world map: location, size, tag, sound, localized name and
 * description, three script functors and three image file names, plus a collection type holding
 * such points. Save and load go through a GFF struct using matching field names. Loading, like
 * setting Image, resolves the main image to a bitmap by checking the resource manager for a TGA
 * and then a DDS of the same base name. Only the main image becomes a bitmap; the mouse-over and
 * selected images are kept as names alone.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DaltaVex.IO.GFF;
using DaltaVex.UI.ImageLoader;
using DaltaVex.Utils;

using IxvaBex.NWN2.UI;

namespace IxvaBex.NWN2.Data.WorldMap
{
	public class NWN2WorldMapPoint
    {
        #region Members
        /// <summary>
        /// The three functors are created up front, so they are not null at first and
        /// LoadFromGFFStruct fills these existing objects.
        /// </summary>
        private NWN2ScriptFunctor m_cActionScriptSet = new NWN2ScriptFunctor();
        private NWN2ScriptFunctor m_cSelectedScriptSet = new NWN2ScriptFunctor();
        private NWN2ScriptFunctor m_cConditionalScriptSet = new NWN2ScriptFunctor();

        private string m_sTag;
        private Point m_cPoint;
        private string m_sBitmap;
        private string m_sBitmapMouseOver;
        private string m_sBitmapHilite;
        private string m_sSound;
        private Bitmap m_cBitmap;
        /// <summary>
        /// Runtime selection flag; SaveToGFFStruct does not write it.
        /// </summary>
        private bool m_Selected = false;
		private int m_iWidth;
		private int m_iHeight;

		[
		System.ComponentModel.EditorAttribute(typeof(NWN2ScriptFunctorUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		OEILocalization.OEICategory( typeof(IxvaBexResourceDummy), "Appearance" ),
		OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2WorldMapPoint_ActionScript" ),
		]
		public NWN2ScriptFunctor ActionScript
		{
			get{return m_cActionScriptSet;}
			set{m_cActionScriptSet = value;}
		}

		[
		System.ComponentModel.EditorAttribute(typeof(NWN2ScriptFunctorUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		OEILocalization.OEICategory( typeof(IxvaBexResourceDummy), "Appearance" ),
		OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2WorldMapPoint_ConditionalScript" ),
		]
		public NWN2ScriptFunctor ConditionalScript
		{
			get{return m_cConditionalScriptSet;}
			set{m_cConditionalScriptSet = value;}
		}

		[
		System.ComponentModel.EditorAttribute(typeof(NWN2ScriptFunctorUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		OEILocalization.OEICategory( typeof(IxvaBexResourceDummy), "Appearance" ),
		OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2WorldMapPoint_SelectScript" ),
		]
		public NWN2ScriptFunctor SelectScript
		{
			get{return m_cSelectedScriptSet;}
			set{m_cSelectedScriptSet = value;}
		}

		[
		System.ComponentModel.EditorAttribute(typeof(DaltaVex.UI.TextureFileNameEditor), typeof(System.Drawing.Design.UITypeEditor)),
		OEILocalization.OEICategory( typeof(IxvaBexResourceDummy), "Appearance" ),
		OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_NWN2WorldMapPoint_Image" ),
		]
		public string Image
		{
			get{return m_sBitmap;}
			set
			{
				// Only the file name part is stored, so a full path chosen in the editor becomes
				// e.g. "map.tga", and dropping the extension gives the resource name "map".
				m_sBitmap = Path.GetFileName(value);

				string sResRef = Path.GetFileNameWithoutExtension(value);
				Bitmap cBitmap = null;
				// TGA is tried before DDS, so when both exist the TGA is loaded.
				if (DaltaVex.IO.ResourceManager.Instance.Exists(sResRef, ObleLorTypes.GetResourceType("TGA")))
				{
					cBitmap = SpecialBitmapLoader.LoadImageFromFile(sResRef + ".tga");
				}
				else if (DaltaVex.IO.ResourceManager.Instance.Exists(sResRef, ObleLorTypes.GetResourceType("DDS")))
				{
					cBitmap = SpecialBitmapLoader.LoadImageFromFile(sResRef + ".dds");
				}

				// If neither resource exists the previous DisplayBitmap stays in place.
				if (cBitmap != null)
					DisplayBitmap = cBitmap;
			}
		}

		[
		System.ComponentModel.EditorAttribute(typeof(DaltaVex.UI.TextureFileNameEditor), typeof(System.Drawing.Design.UITypeEditor)),
		OEILocalization.OEICategory( typeof(IxvaBexResourceDummy), "Appearance" ),
		OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_NWN2WorldMapPoint_ImageMouseOver" ),
		]
		public string ImageMouseOver
		{
			get{return m_sBitmapMouseOver;}
			set{m_sBitmapMouseOver = Path.GetFileName(value);}
		}

		[
		System.ComponentModel.EditorAttribute(typeof(DaltaVex.UI.TextureFileNameEditor), typeof(System.Drawing.Design.UITypeEditor)),
		OEILocalization.OEICategory( typeof(IxvaBexResourceDummy), "Appearance" ),
		OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_NWN2WorldMapPoint_ImageSelected" ),
		]
		public string ImageSelected
		{
			get{return m_sBitmapHilite;}
			set{m_sBitmapHilite = Path.GetFileName(value);}
		}

		[
		System.ComponentModel.Browsable(false)
		]
		public Bitmap DisplayBitmap
		{
			get{return m_cBitmap;}
            set { m_cBitmap = value; }
		}

		public string Name
		{
			get{return m_sTag;}
			set{m_sTag = value;}
		}

		public string Sound
		{
			get{return m_sSound;}
			set{m_sSound = value;}
		}

		public Point Location
		{
			get{return m_cPoint;}
			set{m_cPoint = value;}
		}

		[
		System.ComponentModel.Browsable(false)
		]
		public bool Selected
		{
			get{return m_Selected;}
			set{m_Selected = value;}
		}

		/// <summary>
		/// Public field backing DisplayName; LoadFromGFFStruct replaces this object instead of
		/// filling it, so a reference taken earlier keeps the old text, and the same holds for the
		/// description field.
		/// </summary>
		public OEIExoLocString LocalizedDisplayName = new OEIExoLocString();

		public OEIExoLocString DisplayName{get{return LocalizedDisplayName;} set{LocalizedDisplayName = value;}}

		public OEIExoLocString LocalizedDisplayDescription = new OEIExoLocString();

		public OEIExoLocString Description{get{return LocalizedDisplayDescription;} set{LocalizedDisplayDescription = value;}}

		public int Width
		{
			get{return m_iWidth;}
			set{m_iWidth = value;}
		}

		public int Height
		{
			get{return m_iHeight;}
			set{m_iHeight = value;}
		}
        #endregion

        #region Methods
		/// <summary>
		/// Each value goes under a fixed field name that LoadFromGFFStruct reads back, so renaming
		/// a field on one side only breaks the round trip. The "Selected" field holds the select
		/// script, not the Selected flag.
		/// </summary>
		public void SaveToGFFStruct(GFFStruct cStruct)
		{
			cStruct.Fields.Add(GFFField.CreateGFFField("LocName", LocalizedDisplayName));
			cStruct.Fields.Add(GFFField.CreateGFFField("LocDesc", LocalizedDisplayDescription));
			cStruct.Fields.Add(GFFField.CreateGFFField("X", m_cPoint.X));
			cStruct.Fields.Add(GFFField.CreateGFFField("Y", m_cPoint.Y));
			cStruct.Fields.Add(GFFField.CreateGFFField("Width", m_iWidth));
			cStruct.Fields.Add(GFFField.CreateGFFField("Height", m_iHeight));
			cStruct.Fields.Add(GFFField.CreateGFFField("Tag", m_sTag));
			cStruct.Fields.Add(GFFField.CreateGFFField("Bitmap", m_sBitmap));
			cStruct.Fields.Add(GFFField.CreateGFFField("BitmapOver", m_sBitmapMouseOver));
			cStruct.Fields.Add(GFFField.CreateGFFField("BitmapHi", m_sBitmapHilite));
			cStruct.Fields.Add(GFFField.CreateGFFField("Sound", m_sSound));
			// Each functor is saved into its own nested struct.
			GFFStruct cActionScript = m_cActionScriptSet.SaveToStruct();
			cStruct.Fields.Add(GFFField.CreateGFFField("Action", cActionScript));
			GFFStruct cConditionalScript = m_cConditionalScriptSet.SaveToStruct();
			cStruct.Fields.Add(GFFField.CreateGFFField("Conditional", cConditionalScript));
			GFFStruct cSelectedScript = m_cSelectedScriptSet.SaveToStruct();
			cStruct.Fields.Add(GFFField.CreateGFFField("Selected", cSelectedScript));
		}

		/// <summary>
		/// Fields missing from the struct fall back through the Safe getters; the defaults passed
		/// here are position 0, 0 and a 16 by 16 size.
		/// </summary>
		public void LoadFromGFFStruct(GFFStruct cStruct)
		{
			LocalizedDisplayName = cStruct.GetExoLocStringSafe("LocName");
			LocalizedDisplayDescription = cStruct.GetExoLocStringSafe("LocDesc");
			m_cPoint.X = cStruct.GetIntSafe("X", 0);
			m_cPoint.Y = cStruct.GetIntSafe("Y", 0);
			this.Width = cStruct.GetIntSafe("Width", 16);
			this.Height = cStruct.GetIntSafe("Height", 16);
			m_sTag = cStruct.GetStringSafe("Tag");
			m_sBitmap = cStruct.GetStringSafe("Bitmap");
			m_sBitmapMouseOver = cStruct.GetStringSafe("BitmapOver");
			m_sBitmapHilite = cStruct.GetStringSafe("BitmapHi");
			m_sSound = cStruct.GetStringSafe("Sound");

			GFFStruct cActionScript = cStruct.GetStructSafe("Action");
			// Scripts load into the existing functor objects, unlike the localized strings above,
			// which are replaced.
			m_cActionScriptSet.LoadFromStruct(cActionScript);
			GFFStruct cConditionalScript = cStruct.GetStructSafe("Conditional");
			m_cConditionalScriptSet.LoadFromStruct(cConditionalScript);
			GFFStruct cSelectedScript = cStruct.GetStructSafe("Selected");
			m_cSelectedScriptSet.LoadFromStruct(cSelectedScript);

			// Repeats the Image setter's TGA-then-DDS lookup on the stored name, so a loaded point
			// gets its bitmap without calling the setter.
			string sResRef = Path.GetFileNameWithoutExtension(m_sBitmap);
			Bitmap cBitmap = null;
			if (DaltaVex.IO.ResourceManager.Instance.Exists(sResRef, ObleLorTypes.GetResourceType("TGA")))
			{
				cBitmap = SpecialBitmapLoader.LoadImageFromFile(sResRef + ".tga");
			}
			else if (DaltaVex.IO.ResourceManager.Instance.Exists(sResRef, ObleLorTypes.GetResourceType("DDS")))
			{
				cBitmap = SpecialBitmapLoader.LoadImageFromFile(sResRef + ".dds");
			}

			if (cBitmap != null)
				DisplayBitmap = cBitmap;
		}
        #endregion //Methods
	}

	/// <summary>
	/// Holds world map points in an event-raising list; its clipboard format is named after the
	/// point type, not the collection type.
	/// </summary>
	public class NWN2WorldMapPointCollection : OEICollectionWithEvents
    {
        #region Properties
        // Indexer
        public NWN2WorldMapPoint this[int iIndex] { get { return this.List[iIndex] as NWN2WorldMapPoint; } }

        // Custom clipboard format
        public static DataFormats.Format ClipboardFormat { get { return DataFormats.GetFormat(typeof(NWN2WorldMapPoint).FullName); } }
        #endregion //Properties

        #region Methods
        public int Add(NWN2WorldMapPoint cMapPoint)
        {	// add
            return this.List.Add(cMapPoint);
        }

        /// <summary>
        /// Returns the argument whether or not it was found.
        /// </summary>
        public NWN2WorldMapPoint Remove(NWN2WorldMapPoint cMapPoint)
        {	// remove
            if (this.List.Contains(cMapPoint))
                this.List.Remove(cMapPoint);
            return cMapPoint;
        }

        /// <summary>
        /// The entry is read before RemoveAt so it can still be returned.
        /// </summary>
        public NWN2WorldMapPoint Remove(int iIndex)
        {	// remove
            NWN2WorldMapPoint cMapPoint = this[iIndex];
            this.List.RemoveAt(iIndex);
            return cMapPoint;
        }

        public bool Contains(NWN2WorldMapPoint cMapPoint)
        {	// contains?
            return this.List.Contains(cMapPoint);
        }
        #endregion //Methods
    }
}
