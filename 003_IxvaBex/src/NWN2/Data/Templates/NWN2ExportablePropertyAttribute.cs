/*
 * Marks a property as exportable and records which kind of exportable data it holds. It is allowed
 * once per property and is inherited.
 */
using System;

namespace IxvaBex.NWN2.Data.Templates
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class NWN2ExportablePropertyAttribute : Attribute
	{
		public NWN2ExportablePropertyAttribute(NWN2ExportablePropertyType eType)
		{
			this.m_eType = eType;
		}
		
		public NWN2ExportablePropertyType PropertyType
		{
			get
			{
				return this.m_eType;
			}
			set
			{
				this.m_eType = value;
			}
		}
		
		private NWN2ExportablePropertyType m_eType = NWN2ExportablePropertyType.Script;
	}
}
