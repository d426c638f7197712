using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DaltaVex.UI
{
	/// <summary>
	/// A control that lets the user pick a tag: the toolset's own, plugged into OEITagUITypeEditor.
	/// </summary>
	public interface IOEITagEditControl
	{
		string OEITag { get; set; }
		bool FilterByType { get; set; }
		object FilterType { get; set; }
		event EventHandler TagChosen;
	}

	/// <summary>
	/// On a tag property: only objects of this type are offered.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property )]
	public class OEITagEditFilterAttribute : Attribute
	{
		private readonly object m_oFilterType;

		public OEITagEditFilterAttribute( object oFilterType )
		{
			m_oFilterType = oFilterType;
		}

		public object FilterType
		{
			get { return m_oFilterType; }
		}
	}

	/// <summary>
	/// Edits a tag in a drop-down holding a new control of ControlType (an IOEITagEditControl the
	/// toolset sets at start). The chosen tag is the value once the control reports TagChosen or
	/// the drop-down closes.
	/// </summary>
	public class OEITagUITypeEditor : UITypeEditor
	{
		public static Type ControlType;

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return ControlType == null ? UITypeEditorEditStyle.None : UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			IWindowsFormsEditorService cService = provider == null ? null : provider.GetService( typeof(IWindowsFormsEditorService) ) as IWindowsFormsEditorService;
			if( cService == null || ControlType == null )
				return value;

			Control cControl = Activator.CreateInstance( ControlType ) as Control;
			IOEITagEditControl cTagControl = cControl as IOEITagEditControl;
			if( cTagControl == null )
				return value;

			cTagControl.OEITag = value as string ?? string.Empty;
			OEITagEditFilterAttribute cFilter = context != null && context.PropertyDescriptor != null
				? context.PropertyDescriptor.Attributes[typeof(OEITagEditFilterAttribute)] as OEITagEditFilterAttribute
				: null;
			if( cFilter != null )
			{
				cTagControl.FilterByType = true;
				cTagControl.FilterType = cFilter.FilterType;
			}
			cTagControl.TagChosen += delegate { cService.CloseDropDown(); };

			try
			{
				cService.DropDownControl( cControl );
				return cTagControl.OEITag;
			}
			finally
			{
				cControl.Dispose();
			}
		}
	}
}
