using System;
using System.Drawing;
using System.IO;
using System.Numerics;
using System.Xml;
using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.NetDisplay;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Holds area-wide settings: weather, terrain flags, overland camera, event scripts, 2DA-backed
	/// choices such as load screen and skybox, name and tag, size, lighting, and one lighting stage
	/// per day/night stage type. The constructor fills the stage table from a default set file
	/// under the resource manager's base directory. Loading first gives every stage built-in
	/// defaults and then overlays values from the XML. If loading or parsing throws, every stage is
	/// rebuilt with defaults, so a failed load still ends with a filled table.
	/// </summary>
	internal class NWN2GameAreaData
	{
		public WeatherChance ChanceLightning;

		public WeatherChance ChanceRain;

		public WeatherChance ChanceSnow;

		public WeatherVariation VariationLightning;

		public WeatherVariation VariationRain;

		public WeatherVariation VariationSnow;

		public AreaTerrainTypes TerrainFlags;

		public bool OverlandMap;

		public float OverlandCameraDistance;

		public float OverlandCameraPitch;

		public float OverlandCameraYaw;

		public bool IsAlwaysNight;

		public int ModListenCheck;

		public int ModSpotCheck;

		public bool NoRest;

		public IResourceEntry OnEnterScript;

		public IResourceEntry OnClientEnterScript;

		public IResourceEntry OnExitScript;

		public IResourceEntry HeartbeatScript;

		public IResourceEntry UserDefinedScript;

		public uint Version;

		public WindType WindPower;

		public bool HasTerrain;

		public bool UseDayNightFogColor;

		public WeatherPower PowerLightning = WeatherPower.Medium;

		public WeatherPower PowerRain = WeatherPower.Medium;

		public WeatherPower PowerSnow = WeatherPower.Medium;

		public string Comments = string.Empty;

		public bool DayNightCycle = true;

		public TwoDAReference LoadScreen = new TwoDAReference("loadscreens", "STRREF", true);

		public OEIExoLocString Name = new OEIExoLocString();

		public TwoDAReference PVPSetting = new TwoDAReference("pvpsettings", "STRREF", true);

		public TwoDAReference Skybox = new TwoDAReference("skyboxes", "STRREF", true);

		/// <summary>
		/// Default area size is 4 by 4.
		/// </summary>
		public Size Size = new Size(4, 4);

		public string Tag = string.Empty;

		public bool HasDirectionalLight = true;

		public bool DirectionalLightCastsShadows = true;

		/// <summary>
		/// The array has one slot per DayNightStageType value; slot i is initialised as
		/// (DayNightStageType)i.
		/// </summary>
		public DayNightStage[] DayNightStages = new DayNightStage[Enum.GetValues(typeof(DayNightStageType)).Length];

		public NWN2SkyRing SkyRing = new NWN2SkyRing();

		public Vector2 NorthDirection = new Vector2(0f, 1f);

		public bool Interior
		{
			get
			{
				return (TerrainFlags & AreaTerrainTypes.Interior) != 0;
			}
			set
			{
				// Clears bit 1 (mask -2 is ~1) and sets it again only when value is true, so the
				// other flags are kept. With flags 6, setting true gives 7 and setting false
				// leaves 6.
				TerrainFlags = (AreaTerrainTypes)((int)(TerrainFlags & (AreaTerrainTypes)(-2)) | (value ? 1 : 0));
			}
		}

		public bool Underground
		{
			get
			{
				return (TerrainFlags & AreaTerrainTypes.Underground) != 0;
			}
			set
			{
				// Same pattern on bit 2: the mask -3 clears it and value ORs it back in.
				TerrainFlags = (AreaTerrainTypes)(((int)TerrainFlags & -3) | (value ? 2 : 0));
			}
		}

		public bool Natural
		{
			get
			{
				return (TerrainFlags & AreaTerrainTypes.Natural) != 0;
			}
			set
			{
				// Same pattern on bit 4, with mask -5.
				TerrainFlags = (AreaTerrainTypes)(((int)TerrainFlags & -5) | (value ? 4 : 0));
			}
		}

		internal NWN2GameAreaData()
		{
			InitDayNightStageArray();
		}

		public void InitDayNightStageArray()
		{
			// The path is fixed relative to the resource manager's base directory.
			LoadDayNightStageArrayFromFile(Path.Combine(ResourceManager.Instance.BaseDirectory, "IxvaBex\\default.DayNightSet"));
		}

		public void LoadDayNightStageArrayFromFile(string fullPath)
		{
			XmlDocument xmlDocument = new XmlDocument();
			for (int i = 0; i < DayNightStages.Length; i++)
			{
				DayNightStages[i] = new DayNightStage();
				// Interior is read when this runs, so stages follow whatever TerrainFlags holds at
				// that moment; call again after changing the flag to rebuild them.
				if (Interior)
				{
					DayNightStages[i].SetToDefaultInteriorValues();
				}
				else
				{
					DayNightStages[i].Init((DayNightStageType)i);
				}
			}
			try
			{
				xmlDocument.Load(fullPath);
				DayNightStage[] dayNightStages = DayNightStages;
				foreach (DayNightStage dayNightStage in dayNightStages)
				{
					if (Interior)
					{
						// Interior areas keep interior defaults and ignore the XML completely.
						dayNightStage.SetToDefaultInteriorValues();
						continue;
					}
					string name = dayNightStage.Stage.ToString();
					// Each stage reads the child of the root element named after its stage enum
					// value; a stage with no such element keeps its defaults.
					XmlElement node = xmlDocument.DocumentElement[name];
					if (node != null)
					{
						dayNightStage.LoadFromXML(xmlDocument, node);
					}
				}
			}
			catch (Exception)
			{
				// Any failure, such as a missing file or bad XML, discards partial XML values and
				// restores defaults for every stage.
				for (int j = 0; j < DayNightStages.Length; j++)
				{
					DayNightStages[j] = new DayNightStage();
					if (Interior)
					{
						DayNightStages[j].SetToDefaultInteriorValues();
					}
					else
					{
						DayNightStages[j].Init((DayNightStageType)j);
					}
				}
			}
		}
	}
}
