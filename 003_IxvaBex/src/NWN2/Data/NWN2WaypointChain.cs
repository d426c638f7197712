/*
 * Keeps a named, ordered chain of waypoints, sorted by the integer after the last underscore in
 * each Tag. Two parallel lists, the waypoints and their sequence numbers, stay the same length and
 * in the same order. Each member's WaypointChain points back to this chain while it belongs.
 */
using IxvaBex.NWN2.Data.Instances;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IxvaBex.NWN2.Data
{
	public class NWN2WaypointChain
	{
		public NWN2WaypointChain(string sName)
		{
			m_sName = sName;
		}
		
		public int Count
		{
			get { return m_cWaypoints.Count; }
		}
		
		public NWN2WaypointInstance this[int iIndex]
		{
			get { return m_cWaypoints[iIndex]; }
		}

		public string Name
		{
			get { return m_sName; }
		}

		public void AddWaypoint(NWN2WaypointInstance cInstance)
		{
			// A waypoint already in any chain is ignored, as is a tag with no suffix after an
			// underscore; in those cases WaypointChain stays as it was.
			if (cInstance.WaypointChain != null)
				return;
			int iIndexOf = cInstance.Tag.LastIndexOf('_');
			//No underscore?
			if (iIndexOf < 0)
				return;
			//Underscore as last char?
			if (iIndexOf == cInstance.Tag.Length - 1)
				return;
			string sNumericPortion = cInstance.Tag.Substring(iIndexOf + 1);
			int iSeqNum = 0;
			if (Int32.TryParse(sNumericPortion, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out iSeqNum))
			{
				int iInsert = -1;
				for (int i = 0; i < m_cWaypointSequences.Count; ++i)
				{
					// Inserts before the first strictly larger number, so equal numbers keep their
					// arrival order; with [1, 3] stored, "WP_2" goes to index 1.
					if (m_cWaypointSequences[i] > iSeqNum)
					{
						iInsert = i;
						break;
					}
				}
				//Insert in the middle
				if (iInsert != -1)
				{
					m_cWaypoints.Insert(iInsert, cInstance);
					m_cWaypointSequences.Insert(iInsert, iSeqNum);
				}
				//Insert at the end
				else 
				{
					m_cWaypoints.Add(cInstance);
					m_cWaypointSequences.Add(iSeqNum);
				}
			}
			else
			{
				m_cWaypoints.Add(cInstance);
				// A non-numeric suffix such as "WP_a" is appended with Int32.MaxValue, so numeric
				// tags added later sort before it.
				m_cWaypointSequences.Add(Int32.MaxValue);
			}
			
			cInstance.WaypointChain = this;
		}
		
		public void RemoveWaypoint(NWN2WaypointInstance cInstance)
		{
			int iIndex = m_cWaypoints.IndexOf(cInstance);
			// Acts only when the waypoint is in the list and still points to this chain.
			if (iIndex >= 0 && cInstance.WaypointChain == this)
			{
				m_cWaypoints.Remove(cInstance);
				m_cWaypointSequences.RemoveAt(iIndex);
				cInstance.WaypointChain = null;
			}
		}

		public static bool IsWaypointPartOfSequence(NWN2WaypointInstance cInstance)
		{
			int iIndexOf = cInstance.Tag.LastIndexOf('_');
			//No underscore?
			if (iIndexOf < 0)
				return false;
			//Underscore as last char?
			if (iIndexOf == cInstance.Tag.Length - 1)
				return false;
			string sNumericPortion = cInstance.Tag.Substring(iIndexOf + 1);
			int iSeqNum = 0;
			// Uses the same suffix rule as AddWaypoint, but a non-numeric suffix returns false
			// here even though AddWaypoint would still append it.
			if (!Int32.TryParse(sNumericPortion, out iSeqNum))
				return false;
			return true;
		}

		public int IndexOf(NWN2WaypointInstance cInstance)
		{
			return m_cWaypoints.IndexOf(cInstance);
		}
		
		
		private List<NWN2WaypointInstance> m_cWaypoints = new List<NWN2WaypointInstance>();
		private List<Int32> m_cWaypointSequences = new List<Int32>();
		private string m_sName = String.Empty;
		
		}
}
