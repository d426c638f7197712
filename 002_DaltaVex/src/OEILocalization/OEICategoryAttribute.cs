using System;
using System.ComponentModel;

namespace OEILocalization
{
	/// <summary>
	/// A property grid category read from the resources of the given type's assembly, under
	/// "Category_" and the key; the key itself when no string is stored.
	/// </summary>
	[AttributeUsage( AttributeTargets.All )]
	public class OEICategoryAttribute : CategoryAttribute
	{
		private readonly Type m_cResourceType;

		public OEICategoryAttribute( Type cResourceType, string sKey ) : base( sKey )
		{
			m_cResourceType = cResourceType;
		}

		protected override string GetLocalizedString( string sKey )
		{
			return RMManager.FindString( m_cResourceType, "Category_" + sKey );
		}
	}
}
