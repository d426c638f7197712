/*
 * Property-grid file picker for texture paths: the open dialog lists only .dds and .tga files, and
 * the chosen path is returned lowercased.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace DaltaVex.UI
{
	public class TextureFileNameEditor : FileNameEditor
	{
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			openFileDialog.Filter = "Image Files (*.dds; *.tga)|*.dds;*.tga|DDS files (*.dds)|*.dds|Targa files (*.tga)|*.tga";
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			string str = base.EditValue( context, provider, value ) as string;
			if ( str != null )
			{
				// A non-string result becomes null through the as cast, skips lowercasing and is
				// returned as null.
				str = str.ToLower();
			}
			return str;
		}

	}
}
