using DaltaVex.UI;
using DaltaVex.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DaltaVex.IO.TwoDA
{
	/// <summary>
	/// A type editor for editing 2da file references.
	/// </summary>
	public class TwoDAUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// The windows forms editor service created and handed off to this type editor by the system.
		/// </summary>
		private IWindowsFormsEditorService			m_cService;

		/// <summary>
		/// Boolean indicating wether or not this is an active type editor.
		/// </summary>
		private Boolean							m_bActive			= false;

		/// <summary>
		/// Boolean indicating whether or not a 2DAReference edit session has been cancelled.
		/// </summary>
		private Boolean							m_bCancelled;

		/// <summary>
		/// The list box that appears when the editor is used.
		/// </summary>
		private TwoDAEntryEditControl			m_cControl;

		/// <summary>
		/// A mapping from a 2da file and column to an editor.  This is used to attach individual editors
		/// to different 2da files/cTwoDA column pairs.
		/// </summary>
		public static Hashtable					TwoDATypeToEditorMapping = new Hashtable();

		/// <summary>
		/// Business object used to hold the STRREF to row index conversion.
		/// </summary>
		private	List<TwoDATypeConverterBinding>			m_cBindings = new List<TwoDATypeConverterBinding>();

		#region Overridden functions
		/// <summary>
		/// Overridden editor function.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context, an editor service or an instance, the value is returned
			// unchanged.
			if (context == null || provider == null || context.Instance == null)
			{
				return value;
			}
			// Get an IWindowsFormsEditorService object from the provider parameter. 
			m_cService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if(m_cService == null)
			{
				return value;
			}
			TwoDAReference cRef = null;

			// A null value with an array instance comes from a multi-selection. The first object
			// supplies the template reference.
			if (value == null)
			{
				if (context.Instance.GetType().IsArray == false)
				{
					return value;
				}
				else
				{
					Array instanceArray = context.Instance as Array;

					if (instanceArray.GetType().GetElementType() == typeof(PropertyGridSurrogate))
					{
						object cOriginalObject = (instanceArray as PropertyGridSurrogate[])[0].OriginalObject;
						cRef = cOriginalObject.GetType().GetProperty(context.PropertyDescriptor.Name,context.PropertyDescriptor.PropertyType).GetValue(cOriginalObject,null) as TwoDAReference;
					}
					else if (instanceArray.GetType().GetElementType() == typeof(TwoDAReference))
					{
						cRef = (instanceArray as TwoDAReference[])[0];
					}

					if (cRef == null)
					{
						return value;
					}
					else
					{
						// Edits go to a serialized copy, and the source object changes only
						// through SetValue below.
						cRef = CommonUtils.SerializationClone(cRef) as TwoDAReference;
					}
				}
			}
			else
			{
				cRef = CommonUtils.SerializationClone(value) as TwoDAReference;
			}

			LoadBindings(cRef);
			this.m_cControl = new TwoDAEntryEditControl();
			m_cControl.ResourceSelected += new EventHandler(PopupList_Click);
			m_cControl.TwoDAName = cRef.TwoDAName;
			m_cControl.ColumnName = cRef.ColumnName;
			m_cControl.isStringRef = cRef.IsStringRef;
			// Sorting must come before FillList, because list positions are assigned from the
			// sorted order.
			m_cBindings.Sort(new TwoDATypeConverterBindingComparer());
			this.FillList(cRef.Row);
			// Keys are the lower-cased "name~column". Registered keys need to be lower-case to be
			// found.
			string sKeyForIconTextureLookUp = cRef.TwoDAName + "~" + cRef.ColumnName;
			sKeyForIconTextureLookUp = sKeyForIconTextureLookUp.ToLower();
			if (TwoDATypeToEditorMapping.Contains(sKeyForIconTextureLookUp))
			{
				Type cType = TwoDATypeToEditorMapping[sKeyForIconTextureLookUp] as Type;
				if (cType != null)
				{
					System.Reflection.ConstructorInfo cConstructor = cType.GetConstructor(Type.EmptyTypes);
					if (cConstructor != null)
					{
						object cInstance = cConstructor.Invoke(new object[0]);
						this.m_cControl.Previewer = cInstance as I2DAPreviewer;
						try
						{
							(cInstance as I2DAPreviewer).PreviewTarget = value as TwoDAReference;
						}
						catch (Exception)
						{
							(cInstance as I2DAPreviewer).PreviewTarget = null;
						}
					}
				}
			}
			else
			{
				m_cControl.ShowListFullScreen();
			}
			// A 1080-pixel screen gives (1080 / 22) * 10 = 490 pixels of height.
			this.m_cControl.Size = new Size(600, (Screen.PrimaryScreen.Bounds.Height / 22)*10);
		    this.m_cService.DropDownControl(this.m_cControl);
		    // No selection stores row -1, the same row the NONE entry maps to.
		    if ( m_cControl.listBox.SelectedIndex > -1 )
		    {
		        cRef.Row = Convert.ToInt32(m_cControl.TwoDAListBoxIndexStringToRowIndex[(int)m_cControl.listBox.SelectedIndex]);
		    }
		    else
		    {
                cRef.Row = -1;
            }
            context.PropertyDescriptor.SetValue(context.Instance, cRef);
			m_cControl.Dispose();
			
			return cRef;
		}

		private void FillList (int iRow)
		{
			// List position 0 is NONE, mapped to row -1, and position i + 1 is sorted binding i.
			// Example: bindings sorted as (Axe, 3), (Bow, 1) give 0→-1, 1→3, 2→1.
			Object[] cBindings = new object[m_cBindings.Count + 1];
			int iSelectedIndex = -1;
			cBindings[0] = "NONE";
			m_cControl.TwoDAListBoxIndexStringToRowIndex.Add(0,-1);
			for (int i = 0; i < m_cBindings.Count; i++)
			{
				cBindings[i+1] = m_cBindings[i].String;
				m_cControl.TwoDAListBoxIndexStringToRowIndex.Add(i + 1, m_cBindings[i].Value);
				if (m_cBindings[i].Value == iRow)
				{
					iSelectedIndex = i + 1;
				}
			}
			m_cControl.listBox.FormattingEnabled = false;
			// Reading Handle creates the list box window before the items are added.
			IntPtr WindowHandle = m_cControl.listBox.Handle;
			// Items are added in one call, in the same order as the index map above.
			m_cControl.listBox.Items.AddRange(cBindings);
			// If the current row has no binding, nothing is preselected.
			if (iSelectedIndex != -1)
			{
				m_cControl.listBox.SelectedIndex = iSelectedIndex;
			}
		}

		/// <summary>
		/// Gets the editor style for this type editor.  Returns
		/// <c>UITypeEditorEditStyle.DropDown</c> indicating that in the
		/// property window, the cell can be selecte and an ellipsis will appear
		/// allowing the user to popup a control that this type editor launches.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		#endregion
		#region private utility functions
		/// <summary>
		/// Loads the bindings for this type editor instance.
		/// </summary>
		private void LoadBindings (TwoDAReference cRef)
		{
			// An unknown file or column returns after the list is cleared, leaving it empty.
			m_cBindings.Clear();
			TwoDAFile cFile = TwoDAManager.Instance.Get(cRef.TwoDAName);
			if (cFile == null)
			{
				return;
			}
			TwoDAColumn cColumn = cFile[cRef.ColumnName];
			if (cColumn == null)
			{
				return;
			}

			//walk through all the values of this file trying to determine
			//which values to use and which to not.
			for (int i = 0 ; i < cColumn.Count ; i++)
			{
				// Unpopulated cells are skipped. For string references, empty cell text is skipped
				// as well.
				if (cColumn.IsPopulatedValue(i))
				{
					if (cRef.IsStringRef == false)
					{
						m_cBindings.Add(new TwoDATypeConverterBinding(i, cColumn[i]));
					}						
					else
					{
						string sString = String.Empty;
						sString = cColumn[i];
						if (sString != String.Empty)
						{
                            m_cBindings.Add(new TwoDATypeConverterBinding(i, sString));
						}
					}
				}
			}
		}
		#endregion
		#region Private utility classes

		/// <summary>
		/// Used to sort columns.
		/// </summary>
		internal class TwoDATypeConverterBindingComparer : IComparer<TwoDATypeConverterBinding>
		{
			/// <summary>
			/// Do the compare.
			/// </summary>
			public int Compare(TwoDATypeConverterBinding x, TwoDATypeConverterBinding y)
			{
				// The order follows a culture-sensitive comparison of the display text.
				return x.ToString().CompareTo(y.ToString());
			}
		}
		#endregion
		#region popup list handling functions

		/// <summary>
		/// Close the list view when the user double clicks on an item (values copied into the variable).
		/// </summary>
		private void PopupList_ItemActivate(object sender, EventArgs e)
		{
			// Close the drop-down if the user double-clicks one of the items.
			if(m_bActive && m_cService != null)
			{
				m_cService.CloseDropDown();
			}
		}

		/// <summary>
		/// Focus the item when you enter the control.
		/// </summary>
		private void PopupList_Enter(object sender, EventArgs e)
		{
			// This event occurs when the multiColumnListBox get focus.
			if(m_bActive) 
			{
				// If there is a selected item, focus it.
				ListView lv = sender as ListView;
				if(lv != null && lv.SelectedItems.Count > 0) 
				{
					// Focus the first selected item.
					lv.EnsureVisible(lv.SelectedIndices[0]);
				}
			}
		}

		/// <summary>
		/// Handle the escape key cancelling the control.
		/// </summary>
		private void PopupList_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape) 
			{
				m_cControl.listBox.SelectedIndex = int.MaxValue;
				m_bCancelled = true;
			}
		}

		/// <summary>
		/// Close the list view when the user clicks on an item (values copied into the variable).
		/// </summary>
		private void PopupList_Click(object sender, EventArgs e)
		{
			// Close the drop-down if the user clicks one of the items.
			m_cService.CloseDropDown();
		}

		#endregion
	}
}
