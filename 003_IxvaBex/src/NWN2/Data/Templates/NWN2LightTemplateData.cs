/*
 * Stores a light's color, range, lerp, flicker and shadow values and converts them to and from GFF
 * fields. Lerp and flicker settings are written only when their flag is on and read back only in
 * that case, so with a flag off the in-memory values are left unchanged. Changes made inside the
 * Color pair are relayed to listeners on ColorChanged.
 */
using System;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	public class NWN2LightTemplateData
	{
		public LightIntensityPair Color = new LightIntensityPair();

		public bool Lerp;

		public bool Flicker;

		public ManagedElectron.NWN2_LightFlickerType FlickerType;

		/// <summary>
		/// NonSerialized, so a copy made by serialization has no listeners, and the owner must
		/// subscribe again after replacing this object.
		/// </summary>
		[NonSerialized]
		public EventHandler ColorChanged;

		/// <summary>
		/// These defaults match the fallbacks used by LoadFromGFFStruct: period, variance, rate and
		/// shadow intensity are 1, range is 10, and the light starts on and casting shadows.
		/// </summary>
		public float LerpPeriod = 1f;

		public LightIntensityPair LerpTargetColor = new LightIntensityPair();

		public float FlickerVariance = 1f;

		public float FlickerRate = 1f;

		public float Range = 10f;

		public bool IsOn = true;

		public bool m_bCastsShadow = true;

		public float m_fShadowIntensity = 1f;

		public NWN2LightTemplateData()
		{
			this.AddColorEventHandlers();
		}

		public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			GFFField newValue = GFFField.CreateGFFField("Light", GFFStruct.SaveLightIntensityPair(this.Color));
			cStruct.Fields.Add(newValue);
			GFFField newValue2 = GFFField.CreateGFFField("Range", this.Range);
			cStruct.Fields.Add(newValue2);
			GFFField newValue3 = GFFField.CreateGFFField("IsOn", (byte)((!this.IsOn) ? 0 : 1));
			cStruct.Fields.Add(newValue3);
			GFFField newValue4 = GFFField.CreateGFFField("Lerp", (byte)((!this.Lerp) ? 0 : 1));
			cStruct.Fields.Add(newValue4);
			// LerpPeriod and LerpLight are omitted when Lerp is off, so those values are not kept
			// in the file.
			if (this.Lerp)
			{
				GFFField newValue5 = GFFField.CreateGFFField("LerpPeriod", this.LerpPeriod);
				cStruct.Fields.Add(newValue5);
				GFFField newValue6 = GFFField.CreateGFFField("LerpLight", GFFStruct.SaveLightIntensityPair(this.LerpTargetColor));
				cStruct.Fields.Add(newValue6);
			}
			GFFField newValue7 = GFFField.CreateGFFField("Flicker", (byte)((!this.Flicker) ? 0 : 1));
			cStruct.Fields.Add(newValue7);
			if (this.Flicker)
			{
				GFFField newValue8 = GFFField.CreateGFFField("FlickerVariance", this.FlickerVariance);
				cStruct.Fields.Add(newValue8);
				GFFField newValue9 = GFFField.CreateGFFField("FlickerRate", this.FlickerRate);
				cStruct.Fields.Add(newValue9);
				GFFField newValue10 = GFFField.CreateGFFField("FlickerType", (int)this.FlickerType);
				cStruct.Fields.Add(newValue10);
			}
			GFFField newValue11 = GFFField.CreateGFFField("CastsShadow", (byte)((!this.m_bCastsShadow) ? 0 : 1));
			cStruct.Fields.Add(newValue11);
			GFFField newValue12 = GFFField.CreateGFFField("ShadowIntensity", this.m_fShadowIntensity);
			cStruct.Fields.Add(newValue12);
		}

		public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// A struct with a DiffuseR field holds separate diffuse and specular byte channels,
			// and each missing channel defaults to 255. For example, DiffuseR 128 alone gives
			// diffuse (128, 255, 255) and specular (255, 255, 255).
			if (cStruct.Contains("DiffuseR"))
			{
				byte redSafe = cStruct.GetByteSafe("DiffuseR", byte.MaxValue);
				byte greenSafe = cStruct.GetByteSafe("DiffuseG", byte.MaxValue);
				byte blueSafe = cStruct.GetByteSafe("DiffuseB", byte.MaxValue);
				byte redSafe2 = cStruct.GetByteSafe("SpecularR", byte.MaxValue);
				byte greenSafe2 = cStruct.GetByteSafe("SpecularG", byte.MaxValue);
				byte blueSafe2 = cStruct.GetByteSafe("SpecularB", byte.MaxValue);
				this.Color = new LightIntensityPair();
				this.Color.DiffuseColor = System.Drawing.Color.FromArgb(redSafe, greenSafe, blueSafe);
				this.Color.SpecularColor = System.Drawing.Color.FromArgb(redSafe2, greenSafe2, blueSafe2);
			}
			else
			{
				this.Color = GFFStruct.GetLightIntensityPair(cStruct.GetStructSafe("Light"));
			}
			// Both branches replaced Color with a new pair, so the relay is subscribed on the new
			// object here.
			this.AddColorEventHandlers();
			this.Range = cStruct.GetFloatSafe("Range", 10f);
			this.IsOn = (cStruct.GetByteSafe("IsOn", 1) != 0);
			this.Lerp = (cStruct.GetByteSafe("Lerp", 0) != 0);
			// With Lerp off, the previous LerpTargetColor and LerpPeriod stay, since Save did not
			// write them.
			if (this.Lerp)
			{
				this.LerpTargetColor = GFFStruct.GetLightIntensityPair(cStruct.GetStructSafe("LerpLight"));
				this.LerpPeriod = cStruct.GetFloatSafe("LerpPeriod", 1f);
			}
			this.Flicker = (cStruct.GetByteSafe("Flicker", 0) != 0);
			if (this.Flicker)
			{
				this.FlickerVariance = cStruct.GetFloatSafe("FlickerVariance", 1f);
				this.FlickerRate = cStruct.GetFloatSafe("FlickerRate", 1f);
				this.FlickerType = (ManagedElectron.NWN2_LightFlickerType)cStruct.GetIntSafe("FlickerType", 0);
			}
			this.m_bCastsShadow = (cStruct.GetByteSafe("CastsShadow", 1) != 0);
			// Stored directly without clamping, unlike the template's ShadowIntensity setter,
			// which keeps the value between 0 and 1.
			this.m_fShadowIntensity = cStruct.GetFloatSafe("ShadowIntensity", 1f);
		}

		/// <summary>
		/// Each call adds one more subscription on the current Color and removes none.
		/// LerpTargetColor is never subscribed, so changes inside it raise nothing here.
		/// </summary>
		public void AddColorEventHandlers()
		{
			this.Color.ValueChanged += this.HandleColorValueChanged;
		}

		private void HandleColorValueChanged(object sender, EventArgs e)
		{
			if (this.ColorChanged != null)
			{
				this.ColorChanged(sender, e);
			}
		}
	}
}
