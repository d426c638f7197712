using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;

namespace OEILocalization
{
	/// <summary>
	/// Reads localized strings by type. Each assembly keeps its strings in one resource named
	/// "N.NResources" (DaltaVex.DaltaVexResources, IxvaBex.IxvaBexResources, ...); a type's
	/// strings are read from the resource of the assembly that defines the type.
	/// </summary>
	public class RMManager
	{
		private static readonly RMManager ms_cInstance = new RMManager();
		private static readonly Regex ms_cResourceName = new Regex( @"^(?<n>[^.]+)\.\k<n>Resources\.resources$" );

		private readonly Dictionary<Assembly, ResourceManager> m_cManagers = new Dictionary<Assembly, ResourceManager>();

		public static RMManager Instance
		{
			get { return ms_cInstance; }
		}

		/// <summary>
		/// The resource manager of the assembly that defines the type, or null when that
		/// assembly holds no string resource.
		/// </summary>
		public ResourceManager this[Type cType]
		{
			get
			{
				Assembly cAssembly = cType.Assembly;
				lock( m_cManagers )
				{
					ResourceManager cManager;
					if( !m_cManagers.TryGetValue( cAssembly, out cManager ) )
					{
						foreach( string sName in cAssembly.GetManifestResourceNames() )
						{
							if( ms_cResourceName.IsMatch( sName ) )
							{
								cManager = new ResourceManager( sName.Substring( 0, sName.Length - ".resources".Length ), cAssembly );
								break;
							}
						}
						m_cManagers[cAssembly] = cManager;
					}
					return cManager;
				}
			}
		}

		/// <summary>
		/// The string stored under the key, or null when the type's assembly has none.
		/// </summary>
		public static string FindString( Type cType, string sKey )
		{
			ResourceManager cManager = Instance[cType];
			return cManager == null ? null : cManager.GetString( sKey );
		}

		/// <summary>
		/// The string stored under the key; the key itself when there is none.
		/// </summary>
		public static string GetString( Type cType, string sKey )
		{
			return FindString( cType, sKey ) ?? sKey;
		}

		/// <summary>
		/// The prefix of the keys that belong to a type: its full name with '_' for '.' and '+'.
		/// </summary>
		public static string GetTypeKey( Type cType )
		{
			return cType.FullName.Replace( '.', '_' ).Replace( '+', '_' );
		}

		/// <summary>
		/// The name shown for a property: the string under "Namespace_Type_Property" for the
		/// type or the nearest base type that has one, else the property's own name.
		/// </summary>
		public static string GetLocalizedPropertyName( Type cType, string sPropertyName )
		{
			for( Type cCurrent = cType; cCurrent != null && cCurrent != typeof(object); cCurrent = cCurrent.BaseType )
			{
				string sName = FindString( cCurrent, GetTypeKey( cCurrent ) + "_" + sPropertyName );
				if( sName != null )
					return sName;
			}
			return sPropertyName;
		}
	}
}
