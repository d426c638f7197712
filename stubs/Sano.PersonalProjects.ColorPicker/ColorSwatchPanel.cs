// Stand-in for the Sano ColorSwatchPanel control: a row of custom colour swatches, kept in the file CustomSwatchesFile names.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Sano.PersonalProjects.ColorPicker.Controls
{
	/// <summary>The custom swatches: clicking one picks its colour; a colour added is saved to CustomSwatchesFile.</summary>
	public class ColorSwatchPanel : FlowLayoutPanel
	{
		/// <summary>The XML file the custom swatches are read from and saved to; none are kept while it is not set.</summary>
		public static string CustomSwatchesFile { get; set; }

		/// <summary>Raised with the colour of the swatch clicked.</summary>
		internal event Action<Color> SwatchPicked;

		public ColorSwatchPanel()
		{
			foreach (Color cColor in Load())
				AddButton(cColor);
		}

		/// <summary>Adds a swatch of the colour and saves the swatches.</summary>
		internal void AddSwatch(Color cColor)
		{
			AddButton(cColor);
			List<Color> cColors = new List<Color>();
			foreach (Control cButton in Controls)
				cColors.Add(cButton.BackColor);
			Save(cColors);
		}

		private void AddButton(Color cColor)
		{
			Button cButton = new Button();
			cButton.Size = new Size(16, 16);
			cButton.Margin = new Padding(1);
			cButton.FlatStyle = FlatStyle.Flat;
			cButton.BackColor = cColor;
			cButton.Click += delegate { SwatchPicked?.Invoke(cButton.BackColor); };
			Controls.Add(cButton);
		}

		private static List<Color> Load()
		{
			List<Color> cColors = new List<Color>();
			string sFile = CustomSwatchesFile;
			if (string.IsNullOrEmpty(sFile) || !File.Exists(sFile))
				return cColors;
			XmlDocument cDocument = new XmlDocument();
			cDocument.Load(sFile);
			foreach (XmlElement cSwatch in cDocument.GetElementsByTagName("Swatch"))
				cColors.Add(Color.FromArgb(int.Parse(cSwatch.GetAttribute("Argb"), NumberStyles.HexNumber, CultureInfo.InvariantCulture)));
			return cColors;
		}

		private static void Save(List<Color> cColors)
		{
			string sFile = CustomSwatchesFile;
			if (string.IsNullOrEmpty(sFile))
				return;
			using (XmlWriter cWriter = XmlWriter.Create(sFile, new XmlWriterSettings { Indent = true }))
			{
				cWriter.WriteStartElement("Swatches");
				foreach (Color cColor in cColors)
				{
					cWriter.WriteStartElement("Swatch");
					cWriter.WriteAttributeString("Argb", cColor.ToArgb().ToString("X8", CultureInfo.InvariantCulture));
					cWriter.WriteEndElement();
				}
				cWriter.WriteEndElement();
			}
		}
	}
}
