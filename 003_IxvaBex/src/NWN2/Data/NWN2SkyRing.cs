/*
 * Holds four sky-ring model references, one per compass direction. Each starts as a reference to
 * the "Model" column of the "skyring" 2DA. Each one can be replaced on its own by assignment.
 */
using DaltaVex.IO.TwoDA;

namespace IxvaBex.NWN2.Data
{
	public class NWN2SkyRing
	{
		public TwoDAReference North
		{
			get { return m_cNorth; }
			set { m_cNorth = value; }
		}

		private TwoDAReference m_cNorth = new TwoDAReference("skyring", "Model", false);


		public TwoDAReference East
		{
			get { return m_cEast; }
			set { m_cEast = value; }
		}

		private TwoDAReference m_cEast = new TwoDAReference("skyring", "Model", false);


		public TwoDAReference West
		{
			get { return m_cWest; }
			set { m_cWest = value; }
		}

		private TwoDAReference m_cWest = new TwoDAReference("skyring", "Model", false);


		public TwoDAReference South
		{
			get { return m_cSouth; }
			set { m_cSouth = value; }
		}

		private TwoDAReference m_cSouth = new TwoDAReference("skyring", "Model", false);
	}
}
