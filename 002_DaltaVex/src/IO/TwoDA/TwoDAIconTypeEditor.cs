using DaltaVex.UI;
using DaltaVex.Utils;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DaltaVex.IO.TwoDA
{
	/// <summary>
	/// A type editor for editing 2da file references.
	/// </summary>
	public class TwoDAIconTypeEditor : UITypeEditor
	{
		#region variables 
		/// <summary>
		/// Collection of all the bindings created when the type editor was invoked.
		/// </summary>
		private TwoDATypeConverterBinding[]			m_cBindings;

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
		private TwoDAIconEditControl			m_cControl;
		
		/// <summary>
		/// Keys are the lower-cased "2DA name~column name". The lookup lower-cases its key and the
		/// Hashtable compares case-sensitively, so entries registered with capitals are never
		/// found. Values are previewer types with a public parameterless constructor.
		/// </summary>
		public static Hashtable					TwoDATypeToEditorMapping = new Hashtable();
		#endregion

		#region overidden methods
		/// <summary>
		/// Overridden editor function.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context, an editor service or an instance, the value is returned unchanged
			// and no drop-down opens.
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

			// A null value with an array instance comes from a multi-selection. The first selected
			// object's property serves as the template.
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
						// Both paths edit a serialized copy, so the original reference is not
						// touched until SetValue.
						cRef = CommonUtils.SerializationClone(cRef) as TwoDAReference;
					}
				}
			}
			else
			{
				cRef = CommonUtils.SerializationClone(value) as TwoDAReference;
			}

			// LoadBindings has to run first, because the loop below reads m_cBindings.
			LoadBindings(cRef);
			m_cControl = new TwoDAIconEditControl();
			m_cControl.ResourceSelected += new EventHandler(PopupList_Click);
			m_cControl.TwoDAName = cRef.TwoDAName;
			m_cControl.ColumnName = cRef.ColumnName;
			m_cControl.isStringRef = cRef.IsStringRef;
			// Items keep row order here, with no sort. Item i is tagged with i, and that tag maps
			// back to binding i after the drop-down closes.
			for (int i = 0 ; i < m_cBindings.Length ; i++)
			{
				m_cControl.AddItem(m_cBindings[i].String, i);
				m_cControl.TwoDAListBoxIndexStringToRowIndex.Add(i, m_cBindings[i].Value);
				if (m_cBindings[i].Value == cRef.Row)
				{
					m_cControl.TreeList.Nodes[i].Selected = true;
				}
			}

			// A registered previewer replaces the full-screen list. The previewer receives the
			// caller's value, not the clone.
			string sKeyForIconTextureLookUp = cRef.TwoDAName + "~" + cRef.ColumnName;
			sKeyForIconTextureLookUp = sKeyForIconTextureLookUp.ToLower();
			if (TwoDATypeToEditorMapping.Contains(sKeyForIconTextureLookUp))
			{
				Type cType = TwoDATypeToEditorMapping[sKeyForIconTextureLookUp] as Type;
				if (cType != null)
				{
					ConstructorInfo cConstructor = cType.GetConstructor(Type.EmptyTypes);
					if (cConstructor != null)
					{
						object cInstance = cConstructor.Invoke(new object[0]);
						m_cControl.Previewer = cInstance as I2DAPreviewer;
						try
						{
							(cInstance as I2DAPreviewer).PreviewTarget = value as TwoDAReference;
						}
						catch (Exception )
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
		    // Height is 10/22 of the primary screen, divided first: a 1080-pixel screen gives 49 *
		    // 10 = 490.
		    m_cControl.Size = new Size(600, (Screen.PrimaryScreen.Bounds.Height / 22) * 10);
		    // DropDownControl blocks until CloseDropDown, which PopupList_Click calls when a
		    // resource is selected.
		    m_cService.DropDownControl(m_cControl);
			if (m_cControl.TreeList.SelectedNodes.Count > 0)
				cRef.Row = m_cBindings[(int)(((GlacialComponents.Controls.GlacialTreeList.GTLTreeNode)m_cControl.TreeList.SelectedNodes[0]).Tag)].Value;
			// The clone is written back through the descriptor and is also the return value.
			context.PropertyDescriptor.SetValue(context.Instance, cRef);
			m_cControl.Dispose();
			
			return cRef;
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
		
		#region private utility methods
		/// <summary>
		/// Loads the bindings for this type editor instance.
		/// </summary>
		private void LoadBindings (TwoDAReference cRef)
		{
			// An unknown file or column returns before the array is built, leaving m_cBindings
			// empty.
			m_cBindings = new TwoDATypeConverterBinding[0];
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
			int iValidCount = 0;
			int i;
			// The counting pass and the filling pass below must apply the same filters. Otherwise
			// the array size and the number of filled slots disagree.
			for (i = 0 ; i < cColumn.Count ; i++)
			{
				if (cColumn.IsPopulatedValue(i))
				{
					if (cRef.IsStringRef == false)
					{
						iValidCount++;
					}
					else
					{
						string sString = String.Empty;
						// A string reference whose lookup throws is treated as empty and left out
						// of the list.
						try
						{
							sString = cColumn[i];
						}
						catch (Exception)
						{
						}
						if (sString != String.Empty)
						{
							iValidCount++;
						}
					}
				}
			}

			//Allocate all the memory for the bindings.
			m_cBindings = new TwoDATypeConverterBinding[iValidCount]; 

			//Walk through all the valid items again, creating bindings for them.
			int iValidIndex = 0;
			for (i = 0 ; i < cColumn.Count ; i++)
			{
				if (cColumn.IsPopulatedValue(i))
				{
					if (cRef.IsStringRef == false)
					{
						m_cBindings[iValidIndex++] = new TwoDATypeConverterBinding(i, cColumn[i]);
					}						
					else
					{
						string sString = String.Empty;
						try
						{
							sString = cColumn[i];
						}
						catch (Exception)
						{
						}
						if (sString != String.Empty)
						{
							m_cBindings[iValidIndex++] = new TwoDATypeConverterBinding(i, sString);
						}
					}
				}
			}
		}
		#endregion
		
		#region popup list view handlers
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
