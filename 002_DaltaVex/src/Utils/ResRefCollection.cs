/*
 * Keeps a list of OEIResRef values with typed indexing, add, remove and contains over the base
 * collection. A TypeConverter next to it turns any value into text through its own ToString, so a
 * collection like this one can show as a single comma-separated line.
 */
using System;
using System.ComponentModel;

namespace DaltaVex.Utils
{ 
	/// <summary>
	/// Summary description for ResRefCollection.
	/// </summary>
	[Serializable]
	public class ResRefCollection : OEICollectionWithEvents
	{

		public OEIResRef this[int iIndex]
		{
			get
			{
				return this.List[iIndex] as OEIResRef;
			}
			set
			{
				this.InnerList[iIndex] = value;
			}
		}

		/// <summary>
		/// Joins each Value with ", " and then cuts off the last two characters: "a" and "b" give
		/// "a, b, " and then "a, b". An empty list gives an empty string.
		/// </summary>
		public override string ToString()
		{
			string sResult = "";

			foreach (OEIResRef cRef in this.InnerList)
			{
				sResult += cRef.Value + ", ";
			}

			if (sResult != "")
				sResult = sResult.Remove(sResult.Length-2, 2);

			return sResult;
		}
	
		public int Add(OEIResRef cResRef)
		{
			return this.List.Add(cResRef);
		}

		/// <summary>
		/// Returns the argument whether or not it was in the list.
		/// </summary>
		public OEIResRef Remove(OEIResRef cResRef)
		{
			if (this.List.Contains(cResRef))
				this.List.Remove(cResRef);	

			return cResRef;
		}
		
		public OEIResRef Remove(int iIndex)
		{
			OEIResRef cResRef = this[iIndex];
			this.List.RemoveAt(iIndex);

			return cResRef;
		}
		
		public bool Contains(OEIResRef cResRef)
		{
			return this.List.Contains(cResRef);		
		}
	}

	public class ToStringTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}

			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
			object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value != null)
				{
					return value.ToString();
				}

				return string.Empty;
			}

			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
