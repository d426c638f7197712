/*
 * Caches parsed 2DA tables by resource name and hands out shared reference locations. Get checks
 * the cache first; on a miss it loads the table through the resource manager and stores it. Later
 * calls for that name then return the same TwoDAFile instance until Flush or Clear removes it.
 * GetInternedLocation lets references to one file and column share a single
 * TwoDAReferenceLocation.
 */
using System;
using System.Collections.Generic;
using DaltaVex.Utils;

namespace DaltaVex.IO.TwoDA
{
	/// <summary>
	/// Summary description for TwoDAManager.
	/// </summary>
	public sealed class TwoDAManager
	{
		public static TwoDAManager	Instance				= new TwoDAManager();
		/// <summary>
		/// Uses the default case-sensitive comparison, so names differing only in case are loaded
		/// and cached separately.
		/// </summary>
		private Dictionary<string, TwoDAFile>	m_cResRefToFile			= new Dictionary<string, TwoDAFile>();
		private Dictionary<string, Dictionary<string, TwoDAReferenceLocation>>	m_cInterned2DALocs		= new Dictionary<string, Dictionary<string, TwoDAReferenceLocation>>(StringComparer.CurrentCultureIgnoreCase);

		internal TwoDAManager ()
		{
		}

		public void Clear()
		{
			m_cResRefToFile.Clear();
		}

		public void Flush( OEIResRef cResRef )
		{
			string sResRef = cResRef.Value;
			
			if ( m_cResRefToFile.ContainsKey(sResRef) )
			{
				m_cResRefToFile.Remove(sResRef);
			}
		}

		public TwoDAFile Get (OEIResRef cResRef)
		{
			string sResRef = cResRef.Value;
			return Get(sResRef);
		}

		public TwoDAFile Get (string sResRef)
		{
			// See if it is in our list, if so return it
			if (m_cResRefToFile.ContainsKey(sResRef) == true)
			{
				return m_cResRefToFile[sResRef];
			}
			// If not find it on the BDB
			IResourceEntry cEntry = ResourceManager.Instance.GetEntry(new OEIResRef(sResRef), ObleLorTypes.GetResourceType("2DA"));
			// An unknown name returns null and leaves the cache unchanged.
			if (cEntry == null)
			{
				return null;
			}
			// Create a new 2da file and load it
			TwoDAFile cFile = new TwoDAFile(cEntry.GetStream(false));
			cFile.Name = sResRef + ".2da";
			// Add it to our collection, and return it out
			m_cResRefToFile.Add(sResRef,cFile);
			cEntry.Release();

			return cFile;
		}

		/// <summary>
		/// A location for a known file but a new column is stored and returned. Later calls for
		/// that column return the stored one, whatever bIsStrRef they pass. A file with no entry
		/// gets a fresh location that is never stored.
		/// </summary>
		internal static TwoDAReferenceLocation GetInternedLocation (string sTwoDAName, string sColumnName, bool bIsStrRef)
		{
			if (Instance.m_cInterned2DALocs.ContainsKey(sTwoDAName) == false)
			{
				return new TwoDAReferenceLocation(sTwoDAName, sColumnName, bIsStrRef);
			}
		
			Dictionary<string, TwoDAReferenceLocation> cInfo = Instance.m_cInterned2DALocs[sTwoDAName];
			if (cInfo.ContainsKey(sColumnName) == false)
			{
				TwoDAReferenceLocation cLocation = new TwoDAReferenceLocation(sTwoDAName, sColumnName, bIsStrRef);
				cInfo.Add(sColumnName, cLocation);
				return cLocation;
			}
			else
			{
				return cInfo[sColumnName];
			}
		}

	}
}
