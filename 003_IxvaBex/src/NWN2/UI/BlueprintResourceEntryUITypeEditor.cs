/*
 * A drop-down property-grid editor for picking a blueprint resource from a
 * BlueprintResourceEntryEditControl. The object type comes from a BlueprintResourceAttribute on
 * the property. When the grid shows a PropertyGridSurrogate, the attribute is read from the
 * original descriptor; with no attribute, the type is Creature. A double-click closes the
 * drop-down, and whatever Resource holds then is written to the property and returned.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.UI;
using System;
using DaltaVex.IO;
using System.Drawing.Design;

namespace IxvaBex.NWN2.UI
{
	public class BlueprintResourceEntryUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		
		/// <summary>
		/// Kept in a field so PopupList_Click can close the drop-down. It is replaced on every
		/// EditValue call.
		/// </summary>
		IWindowsFormsEditorService m_cService = null;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object oValue)
		{
			if (context == null || provider == null || context.Instance == null)
				return oValue;

			m_cService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (m_cService == null)
				return oValue;

			NWN2ObjectType cObjectType = NWN2ObjectType.Creature;
			AttributeCollection cAttributes = context.PropertyDescriptor.Attributes;
			PropertyGridSurrogate cSurrogate = context.Instance as PropertyGridSurrogate;
			if (cSurrogate == null)
			{
				// When several objects are edited at once, Instance is an array, and the first
				// element's surrogate supplies the attributes.
				System.Array cArray = context.Instance as System.Array;
				if (cArray != null && cArray.Length > 0)
					cSurrogate = cArray.GetValue(0) as PropertyGridSurrogate;
			}

			if (cSurrogate != null)
			{
				PropertyDescriptor cDescriptor = cSurrogate.GetOriginalPropertyDescriptor(context.PropertyDescriptor);
				if (cDescriptor != null)
				{
					cAttributes = cDescriptor.Attributes;
				}
			}

			foreach (object oThing in cAttributes)
			{
				BlueprintResourceAttribute cAttribute = oThing as BlueprintResourceAttribute;
				if (cAttribute != null)
				{
					// The first matching attribute wins.
					cObjectType = cAttribute.ObjectType;
					break;
				}
			}
			
			BlueprintResourceEntryEditControl cEditor = new BlueprintResourceEntryEditControl();
			cEditor.ResourceSelected += PopupList_Click;
			cEditor.ObjectType = cObjectType;
			// Set before the drop-down opens, so the control's Load highlights the current value.
			cEditor.Resource = oValue as IResourceEntry;

			// Blocks until the drop-down closes.
			m_cService.DropDownControl(cEditor);

			// Single clicks also update Resource, so closing without a double-click still keeps
			// the last selected row. Choosing the placeholder row gives null.
			IResourceEntry cAnswer = cEditor.Resource;
			// The value is set through the descriptor here and is also returned.
			context.PropertyDescriptor.SetValue(context.Instance, cAnswer);

			cEditor.Dispose();
			return cAnswer;
		}

		void PopupList_Click(object oSender, EventArgs eArgs)
		{
			m_cService.CloseDropDown();
		}
	}
}
