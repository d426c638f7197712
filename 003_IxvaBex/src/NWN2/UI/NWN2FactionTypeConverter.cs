using System;
using System.ComponentModel;
using System.Globalization;

using IxvaBex.NWN2.Data.Factions;

namespace IxvaBex.NWN2.UI
{
	/// <summary>
	/// Shows a faction ID property (uint or ushort) as the name of the faction of the open
	/// module, and reads back either a faction name or a plain number.
	/// </summary>
	public class NWN2FactionTypeConverter : TypeConverter
	{
		/// <summary>The factions of the open module, or null when no module is open.</summary>
		internal static NWN2FactionData CurrentFactions
		{
			get
			{
				IxvaBexMainForm cApp = IxvaBexMainForm.App;
				if (cApp == null || cApp.Module == null)
					return null;
				return cApp.Module.FactionData;
			}
		}

		/// <summary>The ID as the property's own type (uint unless the property is ushort).</summary>
		internal static object ToPropertyType(ITypeDescriptorContext context, uint uID)
		{
			Type cType = (context != null && context.PropertyDescriptor != null) ? context.PropertyDescriptor.PropertyType : typeof(uint);
			if (cType == typeof(ushort))
				return (ushort)uID;
			if (cType == typeof(int))
				return (int)uID;
			return uID;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string sValue = value as string;
			if (sValue == null)
				return base.ConvertFrom(context, culture, value);

			sValue = sValue.Trim();
			NWN2FactionData cFactions = CurrentFactions;
			if (cFactions != null)
			{
				foreach (NWN2Faction cFaction in cFactions.Factions)
				{
					if (string.Compare(cFaction.Name, sValue, true, CultureInfo.CurrentCulture) == 0)
						return ToPropertyType(context, cFaction.ID);
				}
			}

			uint uID;
			if (uint.TryParse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out uID))
				return ToPropertyType(context, uID);

			throw new FormatException(sValue);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType != typeof(string))
				return base.ConvertTo(context, culture, value, destinationType);
			if (value == null)
				return string.Empty;

			uint uID;
			try
			{
				uID = Convert.ToUInt32(value, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return value.ToString();
			}

			NWN2FactionData cFactions = CurrentFactions;
			NWN2Faction cFaction = (cFactions != null) ? cFactions.GetFactionByID(uID) : null;
			if (cFaction != null)
				return cFaction.Name;
			return uID.ToString(CultureInfo.InvariantCulture);
		}
	}
}
