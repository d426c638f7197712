// Stand-in for the Sano ColorPanel control: holds a colour, shows it with red, green, blue and alpha sliders, and fires ColorValueChanged.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Sano.PersonalProjects.ColorPicker.Controls
{
	/// <summary>A colour shown in a swatch and edited by one slider and number box a channel.</summary>
	public class ColorPanel : UserControl
	{
		private static readonly string[] s_asChannels = { "Red", "Green", "Blue", "Alpha" };

		private readonly Panel m_cSwatch = new Panel();
		private readonly TrackBar[] m_acBars = new TrackBar[4];
		private readonly NumericUpDown[] m_acNumbers = new NumericUpDown[4];
		private readonly TextBox m_cHex = new TextBox();
		private Color m_cColor = Color.White;
		private bool m_bUpdating;

		/// <summary>Raised whenever the selected colour changes, by the user or in code.</summary>
		public event EventHandler ColorValueChanged;

		public ColorPanel()
		{
			Size = new Size(330, 190);
			m_cSwatch.SetBounds(8, 8, 64, 64);
			m_cSwatch.BorderStyle = BorderStyle.FixedSingle;
			Controls.Add(m_cSwatch);
			m_cHex.SetBounds(8, 80, 64, 20);
			m_cHex.Leave += delegate { ApplyHex(); };
			m_cHex.KeyDown += delegate (object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) ApplyHex(); };
			Controls.Add(m_cHex);
			for (int i = 0; i < 4; i++)
			{
				int y = 8 + i * 44;
				Label cLabel = new Label();
				cLabel.Text = s_asChannels[i];
				cLabel.SetBounds(80, y + 4, 44, 16);
				Controls.Add(cLabel);
				TrackBar cBar = new TrackBar();
				cBar.Minimum = 0;
				cBar.Maximum = 255;
				cBar.TickFrequency = 32;
				cBar.SetBounds(124, y, 140, 40);
				cBar.ValueChanged += ChannelChanged;
				m_acBars[i] = cBar;
				Controls.Add(cBar);
				NumericUpDown cNumber = new NumericUpDown();
				cNumber.Minimum = 0;
				cNumber.Maximum = 255;
				cNumber.SetBounds(270, y + 2, 52, 20);
				cNumber.ValueChanged += ChannelChanged;
				m_acNumbers[i] = cNumber;
				Controls.Add(cNumber);
			}
			ShowColor();
		}

		/// <summary>The colour held; setting it shows it and raises ColorValueChanged.</summary>
		[Browsable(true)]
		public Color SelectedColor
		{
			get { return m_cColor; }
			set
			{
				if (m_cColor.ToArgb() == value.ToArgb())
					return;
				m_cColor = value;
				ShowColor();
				ColorValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private void ShowColor()
		{
			m_bUpdating = true;
			int[] anValues = { m_cColor.R, m_cColor.G, m_cColor.B, m_cColor.A };
			for (int i = 0; i < 4; i++)
			{
				m_acBars[i].Value = anValues[i];
				m_acNumbers[i].Value = anValues[i];
			}
			m_cSwatch.BackColor = Color.FromArgb(255, m_cColor);
			m_cHex.Text = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", m_cColor.A, m_cColor.R, m_cColor.G, m_cColor.B);
			m_bUpdating = false;
		}

		private void ChannelChanged(object sender, EventArgs e)
		{
			if (m_bUpdating)
				return;
			int[] anValues = new int[4];
			for (int i = 0; i < 4; i++)
				anValues[i] = sender == m_acNumbers[i] ? (int)m_acNumbers[i].Value : sender == m_acBars[i] ? m_acBars[i].Value : (int)m_acNumbers[i].Value;
			SelectedColor = Color.FromArgb(anValues[3], anValues[0], anValues[1], anValues[2]);
		}

		private void ApplyHex()
		{
			int nArgb;
			string sHex = m_cHex.Text.Trim().TrimStart('#');
			if (sHex.Length == 6)
				sHex = "FF" + sHex;
			if (sHex.Length == 8 && int.TryParse(sHex, System.Globalization.NumberStyles.HexNumber, null, out nArgb))
				SelectedColor = Color.FromArgb(nArgb);
			else
				ShowColor();
		}
	}
}
