/*
 * Maps numeric resource types to file extensions and back, and records for each type whether it is
 * a GFF resource. The static constructor fills three hashtables through SetupMapping before any
 * static member can be used, so the lookups never see a partly built table. Type keys are boxed
 * ushort values and the extension table ignores case, so "utc", "UTC" and "Utc" all find type
 * 2027. Unknown types give an empty extension, unknown extensions give type 0, and the GFF tests
 * answer false for either.
 */
using System;
using System.Linq;

namespace DaltaVex.Utils
{
	public class ObleLorTypes
	{
		#region Static Variables

		/// <summary>
		/// Each table has a different key: type to extension, extension to type, and type to the
		/// GFF flag. SetupMapping keeps all three in step.
		/// </summary>
		static private System.Collections.Hashtable ms_cTypeToExtensionMapping;
		static private System.Collections.Hashtable ms_cExtensionToTypeMapping;
		static private System.Collections.Hashtable ms_cTypeToGFFMapping;

		#endregion

		#region Constructor

		static ObleLorTypes()
		{
			ms_cTypeToExtensionMapping = new System.Collections.Hashtable();
			// The invariant-culture, case-insensitive comparer makes extension lookups match
			// regardless of case. The stored keys keep the case they were added with, such as
			// "ini".
			ms_cExtensionToTypeMapping = new System.Collections.Hashtable(StringComparer.InvariantCultureIgnoreCase);
			ms_cTypeToGFFMapping = new System.Collections.Hashtable();

			// Hashtable.Add throws on a duplicate key, so every type and every extension (ignoring
			// case) must appear only once. A duplicate here would make the static constructor fail
			// and leave the whole type unusable.
			SetupMapping( 0, "RES",	false );
			SetupMapping( 1, "BMP",	false );
			SetupMapping( 2, "MVE",	false );
			SetupMapping( 3, "TGA",	false );
			SetupMapping( 4, "WAV",	false );
			SetupMapping( 5, "WFX",	false );
			SetupMapping( 6, "PLT",	false );
			SetupMapping( 7, "ini",	false );
			SetupMapping( 8, "MP3",	false );
			SetupMapping( 9, "MPG",	false );
			SetupMapping( 10, "TXT",	false );
			SetupMapping( 2000, "PLH",	false );
			SetupMapping( 2001, "TEX",	false );
			SetupMapping( 2002, "MDL",	false );
			SetupMapping( 2003, "THG",	false );
			SetupMapping( 2005, "FNT",	false );
			SetupMapping( 2007, "LUA",	false );
			SetupMapping( 2008, "SLT",	false );
			SetupMapping( 2009, "NSS",	false );
			SetupMapping( 2010, "NCS",	false );
			SetupMapping( 2011, "MOD",	false );
			SetupMapping( 2012, "ARE", true );
			SetupMapping( 2013, "SET",	false );
			SetupMapping( 2014, "IFO", true );
			SetupMapping( 2015, "BIC", true );
			SetupMapping( 2016, "WOK",	false );
			SetupMapping( 2017, "2DA",	false );
			SetupMapping( 2018, "TLK",	false );
			SetupMapping( 2022, "TXI",	false );
			SetupMapping( 2023, "GIT", true );
			SetupMapping( 2024, "BTI", true );
			SetupMapping( 2025, "UTI", true );
			SetupMapping( 2026, "BTC", true );
			SetupMapping( 2027, "UTC", true );
			SetupMapping( 2029, "DLG", true );
			SetupMapping( 2030, "ITP", true );
			SetupMapping( 2031, "BTT", true );
			SetupMapping( 2032, "UTT", true );
			SetupMapping( 2033, "DDS",	false );
			SetupMapping( 2034, "BTS", true );
			SetupMapping( 2035, "UTS", true );
			SetupMapping( 2036, "LTR",	false );
			SetupMapping( 2037, "GFF", true );
			SetupMapping( 2038, "FAC", true );
			SetupMapping( 2039, "BTE", true );
			SetupMapping( 2040, "UTE", true );
			SetupMapping( 2041, "BTD", true );
			SetupMapping( 2042, "UTD", true );
			SetupMapping( 2043, "BTP", true );
			SetupMapping( 2044, "UTP", true );
			SetupMapping( 2045, "DFT",	false );
			SetupMapping( 2046, "GIC", true );
			SetupMapping( 2047, "GUI",	false );
			SetupMapping( 2048, "CSS",	false );
			SetupMapping( 2049, "CCS",	false );
			SetupMapping( 2050, "BTM", true );
			SetupMapping( 2051, "UTM", true );
			SetupMapping( 2052, "DWK",	false );
			SetupMapping( 2053, "PWK",	false );
			SetupMapping( 2054, "BTG", true );
			SetupMapping( 2055, "UTG", true );
			SetupMapping( 2056, "JRL", true );
			SetupMapping( 2057, "SAV",	false );
			SetupMapping( 2058, "UTW", true );
			SetupMapping( 2059, "4PC",	false );
			SetupMapping( 2060, "SSF",	false );
			SetupMapping( 2061, "HAK",	false );
			SetupMapping( 2062, "NWM",	false );
			SetupMapping( 2063, "BIK",	false );
			SetupMapping( 2064, "NDB",	false );
			SetupMapping( 2065, "PTM", true );
			SetupMapping( 2066, "PTT", true );
			SetupMapping( 2067, "BAK",	false );
			SetupMapping( 3000, "OSC", true );
			SetupMapping( 3001, "USC", true );
			SetupMapping( 3002, "TRN",	false );
			SetupMapping( 3003, "UTR", true );
			SetupMapping( 3004, "UEN", true );
			SetupMapping( 3005, "ULT", true );
			SetupMapping( 3006, "SEF",	false );
			SetupMapping( 3007, "PFX",	false );
			SetupMapping( 3008, "CAM",	false );
			SetupMapping( 3009, "LFX",	false );
			SetupMapping( 3010, "BFX",	false );
			SetupMapping( 3011, "UPE", true );
			SetupMapping( 3012, "ROS", true );
			SetupMapping( 3013, "RST", true );
			SetupMapping( 3014, "IFX",	false );
			SetupMapping( 3015, "PFB", true );
			SetupMapping( 3016, "ZIP",	false );
			SetupMapping( 3017, "WMP", true );
			SetupMapping( 3018, "BBX",	false );
			SetupMapping( 3019, "TFX",	false );
			SetupMapping( 3020, "WLK",	false );
			SetupMapping( 3021, "XML",	false );
			SetupMapping( 3022, "SCC",	false );
			SetupMapping( 3033, "PTX",	false );
			SetupMapping( 3034, "LTX",	false );
			SetupMapping( 3035, "TRX",	false );
			SetupMapping( 4007, "JPG",	false );
			SetupMapping( 4008, "PWC",	false );
			SetupMapping( 4000, "MDB",	false );
			SetupMapping( 4001, "MDA",	false );
			SetupMapping( 4002, "SPT",	false );
			SetupMapping( 4003, "GR2",	false );
			SetupMapping( 4004, "FXA",	false );
			SetupMapping( 4005, "FXE",	false );
			SetupMapping( 9999, "KEY", true );
			SetupMapping( 9998, "BIF", true );
			SetupMapping( 9997, "ERF", true );
			SetupMapping( 9996, "IDS", true );
			SetupMapping( 65535, string.Empty,	false );
		}

		#endregion

		#region File Extension Accessor

		public static System.Collections.Specialized.StringCollection Extensions
		{
			get
			{
				System.Collections.Specialized.StringCollection cExtensions = new System.Collections.Specialized.StringCollection();

				// Builds a new StringCollection on each call, so changing it does not affect the
				// tables. The order follows the hashtable, not the order of the calls in the
				// constructor.
				foreach( string sExtension in ms_cExtensionToTypeMapping.Keys )
				{
					cExtensions.Add( sExtension );
				}

				return cExtensions;
			}
		}

		#endregion

		#region Member Methods

		public static string GetFileExtension( ushort usFileType )
		{
			// The lookup works because the argument is boxed as a ushort, the same type as the
			// stored keys; a boxed int with the same number would not match.
			if( ms_cTypeToExtensionMapping.Contains( usFileType ) )
			{
				return (string)ms_cTypeToExtensionMapping[usFileType];
			}

			return string.Empty;
		}

		public static ushort GetResourceType( string sFileExtension )
		{
			if( ms_cExtensionToTypeMapping.Contains( sFileExtension ) )
			{
				return (ushort)( ms_cExtensionToTypeMapping[sFileExtension] );
			}

			// Zero is also the type registered for "RES", so a return of 0 does not by itself
			// distinguish an unknown extension from that one.
			return 0;
		}

		public static bool IsResourceGFF( ushort usFileType )
		{
			// Contains is checked first so that an unmapped type returns false instead of failing
			// when a null entry is unboxed to bool.
			return ( ms_cTypeToGFFMapping.Contains( usFileType ) && (bool)ms_cTypeToGFFMapping[usFileType] );
		}

		public static bool IsResourceGFF( string sFileExtension )
		{
			// An unknown extension becomes type 0, whose flag is false, so it reports false. "ARE"
			// maps to 2012, which is flagged true, so it reports true.
			ushort usFileType = GetResourceType(sFileExtension);

			return (ms_cTypeToGFFMapping.Contains(usFileType) && (bool)ms_cTypeToGFFMapping[usFileType]);
		}

		/// <summary>
		/// Registers one type in all three tables at once, and is called only from the static
		/// constructor.
		/// </summary>
		private static void SetupMapping( ushort usFileType, string sFileExtension, bool bIsGFF )
		{
			ms_cTypeToExtensionMapping.Add( usFileType, sFileExtension );
			ms_cExtensionToTypeMapping.Add( sFileExtension, usFileType );
			ms_cTypeToGFFMapping.Add( usFileType, bIsGFF );
		}

		#endregion
	}
}
