/*
 * Gives property grids a drop-down editor for NWN2SkillCollection values. GetEditStyle asks for a
 * drop-down, and EditValue shows a new NWN2SkillCollectionEditControl bound to the incoming
 * collection. The control changes ranks in place on that same object, so EditValue returns the
 * value it was given on every path, including a missing context, provider or editor service.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.UI
{
    /// <summary>
    /// Quick little type editor for editing the NWN2 skill collections.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA2240:ImplementISerializableCorrectly" )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly" )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters" )]
    public class NWN2SkillCollectionUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// Holds the editor service fetched in the latest EditValue call.
        /// </summary>
        private IWindowsFormsEditorService m_cService;

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || provider == null || context.Instance == null)
            {
                return value;
            }

           // GetService returns null when the host offers no editor service, so the null check
           // below returns the value unchanged.
           m_cService = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));
           if (m_cService == null)
           {
               return value;
           }

           if (value is NWN2SkillCollection)
           {
               NWN2SkillCollectionEditControl cControl = new NWN2SkillCollectionEditControl();

               cControl.Size = new Size(300, 500);
               cControl.Skills = value as NWN2SkillCollection;
               // DropDownControl blocks until the drop-down closes. By then the control has edited
               // the collection's ranks directly.
               m_cService.DropDownControl(cControl);

               return value;
           }
           return value;
        }
    }
}
