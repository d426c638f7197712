/*
 * Holds a world map's settings and points and saves or loads them as a GFF file with file type
 * "WMP ". Top-level fields hold the map name, bitmap, size, and 2DA and XML file names. The points
 * sit in a "Points" list of structs, each written and read by its NWN2WorldMapPoint. The two
 * static change handlers are shared by every instance and are raised only from the WorldMapImage
 * and WorldMapName setters, never by loading.
 */
using System.IO;
using DaltaVex.IO.GFF;
using DaltaVex.UI;
using System.Drawing.Design;
using System.ComponentModel;
using OEILocalization;


namespace IxvaBex.NWN2.Data.WorldMap
{
	public class NWN2WorldMap
	{
		/// <summary>
		/// Static, so one subscriber list serves every world map; it receives the bare file name.
		/// </summary>
		public static WorldMapChangedHandler WorldMapBitmapChanged;

		[Editor(typeof(TextureFileNameEditor), typeof(UITypeEditor))]
		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_NWN2WorldMap_WorldMapImage")]
		public string WorldMapImage
		{
			get { return m_sWorldMapBitmap; }
			set
			{
				// The full path goes to WorldMapImageFileName while this property keeps only the
				// file name; for example, "maps/north.tga" is stored as "north.tga".
				WorldMapImageFileName = value;
				m_sWorldMapBitmap = Path.GetFileName(value);
				if (WorldMapBitmapChanged != null)
					WorldMapBitmapChanged(m_sWorldMapBitmap);
			}
		}

		private string m_sWorldMapBitmap;


		public static WorldMapChangedHandler WorldMapNameChanged;

		public string WorldMapName
		{
			get { return m_sWorldMapName; }
			set 
			{ 
				m_sWorldMapName = value;
				if (WorldMapNameChanged != null)
					WorldMapNameChanged(m_sWorldMapName);
			}
		}

		private string m_sWorldMapName;


		public string MapInfo2DA
		{
			get { return m_sMapTwoDAName; }
			set { m_sMapTwoDAName = value; }
		}


		public string MapXMLFile
		{
			get { return m_sMapXMLFile; }
			set { m_sMapXMLFile = value; }
		}


		[Browsable(false)]
		public string WorldMapFileName
		{
			get { return m_sWorldMapFilename; }
			set { m_sWorldMapFilename = value; }
		}


		[Browsable(false)]
		public string WorldMapImageFileName
		{
			get { return m_sWorldMapImageFilename; }
			set { m_sWorldMapImageFilename = value; }
		}
		
		
		[Browsable(false)]
		public NWN2WorldMapPointCollection MapPoints
		{
			get { return m_cMapPoints; }
		}
		

		public int Width
		{
			get { return m_iWidth; }
			set { m_iWidth = value; }
		}
		private int m_iWidth;


		public int Height
		{
			get { return m_iHeight; }
			set { m_iHeight = value; }
		}
		private int m_iHeight;


		private NWN2WorldMapPointCollection m_cMapPoints = new NWN2WorldMapPointCollection();
		private string m_sWorldMapFilename = string.Empty;
		private string m_sWorldMapImageFilename = string.Empty;
		private string m_sMapTwoDAName = string.Empty;
		private string m_sMapXMLFile = string.Empty;




		public void SaveToFile( string sFileName )
		{
			// The file name is recorded before saving, so it is set even if writing throws.
			WorldMapFileName = sFileName;
			GFFFile cFile = new GFFFile();

			cFile.FileHeader.FileType = "WMP ";

			GFFStruct cStruct = cFile.TopLevelStruct;
			
			cStruct.Fields.Add( GFFField.CreateGFFField( "MapName", WorldMapName ) );
			// Writes the bare file name from WorldMapImage, not WorldMapImageFileName.
			cStruct.Fields.Add( GFFField.CreateGFFField( "Bitmap", WorldMapImage ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Width", Width ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Height", Height ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Map2DA", MapInfo2DA ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "MapFile", MapXMLFile ) );

			GFFList cList = new GFFList();
			foreach(NWN2WorldMapPoint cPoint in MapPoints)
			{
				GFFStruct cPointStruct = new GFFStruct();
				cPoint.SaveToGFFStruct(cPointStruct);
				cList.StructList.Add( cPointStruct );
			}

			cStruct.Fields.Add( GFFField.CreateGFFField( "Points", cList ) );

			cFile.Save( sFileName );
		}
		
		public void LoadFromFile( string sFileName )
		{
			// Points are cleared and the file name recorded before the file is opened, so if
			// opening throws, the map is left with no points and the new file name.
			MapPoints.Clear();
			WorldMapFileName = sFileName;

			GFFFile cFile = new GFFFile( sFileName );

			// Fields are set directly rather than through the setters, so no change handlers run
			// and WorldMapImageFileName keeps its previous value.
			m_sWorldMapName = cFile.TopLevelStruct.GetStringSafe( "MapName" );
			m_sWorldMapBitmap = cFile.TopLevelStruct.GetStringSafe( "Bitmap" );
			// A missing Width or Height becomes 512.
			Width = cFile.TopLevelStruct.GetIntSafe("Width", 512);
			Height = cFile.TopLevelStruct.GetIntSafe("Height", 512);
			GFFList cPoints = cFile.TopLevelStruct.GetListSafe( "Points" );
			m_sMapTwoDAName = cFile.TopLevelStruct.GetStringSafe( "Map2DA" );
			m_sMapXMLFile = cFile.TopLevelStruct.GetStringSafe( "MapFile" );

			foreach(GFFStruct cPointStruct in cPoints.StructList)
			{
				NWN2WorldMapPoint cPoint = new NWN2WorldMapPoint();
				cPoint.LoadFromGFFStruct(cPointStruct); 
				MapPoints.Add( cPoint );
			}
		}

		/// <summary>
		/// Signature shared by both static change notifications; the argument is the new map name
		/// or bitmap file name.
		/// </summary>
		public delegate void WorldMapChangedHandler(string sMapName);
	} // End class NWN2WorldMap
} // End IxvaBex.NWN2.Data.WorldMap namespace
