// Stand-in for the Sano ColorPanelUITypeEditor: edits a Color property in the property grid through a ColorEditForm.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Sano.PersonalProjects.ColorPicker.Controls
{
	/// <summary>Opens a ColorEditForm on the property's colour and paints a swatch of it beside the value.</summary>
	public class ColorPanelUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Color cOld = value is Color ? (Color)value : Color.White;
			using (ColorEditForm cForm = new ColorEditForm())
			{
				cForm.colorPanel.SelectedColor = cOld;
				IWindowsFormsEditorService cService = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
				DialogResult eResult = cService != null ? cService.ShowDialog(cForm) : cForm.ShowDialog();
				return eResult == DialogResult.OK ? cForm.colorPanel.SelectedColor : value;
			}
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is Color)
				using (SolidBrush cBrush = new SolidBrush(Color.FromArgb(255, (Color)e.Value)))
					e.Graphics.FillRectangle(cBrush, e.Bounds);
		}
	}
}
