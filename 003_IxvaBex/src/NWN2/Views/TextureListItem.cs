using System;
using System.Drawing;

using DaltaVex.IO.TwoDA;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// One texture in a texture list: its picture, the texture name it is painted by, and the name
	/// the 2DA gives it for display.
	/// </summary>
	public class TextureListItem
	{
		private Image m_cImage;
		private string m_sImageName;
		private TwoDAReference m_cDisplayName;

		public TextureListItem(Image cImage, string sImageName, TwoDAReference cDisplayName)
		{
			m_cImage = cImage;
			m_sImageName = sImageName;
			m_cDisplayName = cDisplayName;
		}

		/// <summary>
		/// The picture shown beside the name; may be null.
		/// </summary>
		public Image Image
		{
			get { return m_cImage; }
		}

		/// <summary>
		/// The name shown in the list.
		/// </summary>
		public string Text
		{
			get { return ToString(); }
		}

		/// <summary>
		/// The texture's own name, as the terrain is painted with it.
		/// </summary>
		public string GetImageName()
		{
			return m_sImageName;
		}

		/// <summary>
		/// The 2DA's display name, or the texture's own name when the 2DA gives none.
		/// </summary>
		public override string ToString()
		{
			string sName = (m_cDisplayName == null) ? null : m_cDisplayName.ToString();
			return String.IsNullOrEmpty(sName) ? m_sImageName : sName;
		}
	}
}
