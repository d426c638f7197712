using System;
using System.ComponentModel;

namespace OEILocalization
{
	/// <summary>
	/// A property grid description read from the resources of the given type's assembly: under
	/// "Description_Namespace_Type_Key", else "Description_Type_Key", else under the key as given,
	/// else the key itself.
	/// </summary>
	[AttributeUsage( AttributeTargets.All )]
	public class OEIDescriptionAttribute : DescriptionAttribute
	{
		private readonly Type m_cResourceType;
		private readonly string m_sKey;

		public OEIDescriptionAttribute( Type cResourceType, string sKey ) : base( sKey )
		{
			m_cResourceType = cResourceType;
			m_sKey = sKey;
		}

		public override string Description
		{
			get
			{
				return RMManager.FindString( m_cResourceType, "Description_" + RMManager.GetTypeKey( m_cResourceType ) + "_" + m_sKey )
					?? RMManager.FindString( m_cResourceType, "Description_" + m_cResourceType.Name + "_" + m_sKey )
					?? RMManager.GetString( m_cResourceType, m_sKey );
			}
		}
	}
}
