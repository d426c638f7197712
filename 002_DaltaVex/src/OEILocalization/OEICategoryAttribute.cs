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
		private readonly string m_sKey;

		public OEICategoryAttribute( Type cResourceType, string sKey ) : base( sKey )
		{
			m_cResourceType = cResourceType;
			m_sKey = sKey;
		}

		/// <summary>
		/// The category's resource key, the same in every language.
		/// </summary>
		public string Key
		{
			get { return m_sKey; }
		}

		protected override string GetLocalizedString( string sKey )
		{
			return RMManager.FindString( m_cResourceType, "Category_" + sKey );
		}
	}
}
