// Stand-in for the SmartPropertyGrid control: shows the selected objects' properties through the Windows Forms PropertyGrid and reports each change.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.PropertyGridInternal;

namespace VisualHint.SmartPropertyGrid
{
	/// <summary>
	/// A property grid: shows the properties of SelectedObjects, lets them be edited (values
	/// outside a PropertyValidator's range are brought back into it) and raises PropertyChanged with
	/// the edited property, its old and its new value.
	/// </summary>
	public class PropertyGrid : UserControl, ISupportInitialize
	{
		public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);
		public delegate void SelectedObjectChangedEventHandler(object sender, EventArgs e);
		public delegate void InPlaceCtrlVisibleEventHandler(object sender, InPlaceCtrlVisibleEventArgs e);

		/// <summary>Where tool tips show.</summary>
		[Flags]
		public enum ToolTipModes
		{
			None = 0,
			ToolTipsOnLabels = 1,
			ToolTipsOnValues = 2
		}

		private readonly RowsGrid m_cGrid = new RowsGrid();
		private readonly Dictionary<Type, Type> m_cLooks = new Dictionary<Type, Type>();
		private readonly Dictionary<Type, string> m_cFeels = new Dictionary<Type, string>();
		private bool m_bCorrecting;
		private object[] m_aoSelected = new object[0];
		private GridItem m_cRow;
		private object m_oRowValue;

		public event PropertyChangedEventHandler PropertyChanged;
		public event SelectedObjectChangedEventHandler SelectedObjectChanged;
		public event InPlaceCtrlVisibleEventHandler InPlaceCtrlVisible;

		public PropertyGrid()
		{
			m_cGrid.Dock = DockStyle.Fill;
			m_cGrid.PropertyValueChanged += HandleValueChanged;
			m_cGrid.SelectedObjectsChanged += delegate { SelectedObjectChanged?.Invoke(this, EventArgs.Empty); };
			m_cGrid.SelectedGridItemChanged += HandleSelectedItemChanged;
			Controls.Add(m_cGrid);
		}

		/// <summary>The objects whose properties are shown (their common properties when several).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[] SelectedObjects
		{
			get { return m_aoSelected; }
			set
			{
				m_aoSelected = value == null ? new object[0] : Array.ConvertAll(value, o => o);
				m_cGrid.Shown = m_aoSelected;
				m_cGrid.Refresh();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedObject
		{
			get { return m_aoSelected.Length == 1 ? m_aoSelected[0] : null; }
			set { SelectedObjects = value == null ? null : new object[] { value }; }
		}

		/// <summary>Shows the comment (description) pane under the grid.</summary>
		public bool CommentsVisibility
		{
			get { return m_cGrid.HelpVisible; }
			set { m_cGrid.HelpVisible = value; }
		}

		public bool ToolbarVisibility
		{
			get { return m_cGrid.ToolbarVisible; }
			set { m_cGrid.ToolbarVisible = value; }
		}

		public ToolTipModes ToolTipMode { get; set; } = ToolTipModes.ToolTipsOnLabels;

		/// <summary>The first row of the grid; walk on with MoveNext until RightBound.</summary>
		[Browsable(false)]
		public PropertyEnumerator FirstProperty
		{
			get { return new PropertyEnumerator(AllItems(), 0); }
		}

		/// <summary>Expands or collapses a row.</summary>
		public void ExpandProperty(PropertyEnumerator cEnum, bool bExpand)
		{
			GridItem cItem = cEnum?.Item;
			if (cItem != null && cItem.Expandable)
				cItem.Expanded = bExpand;
		}

		/// <summary>Shows bool (or other) values of a type with a look.</summary>
		public void RegisterLookAttachment(Type cValueType, Type cLookType)
		{
			m_cLooks[cValueType] = cLookType;
		}

		/// <summary>Edits values of a type with a named feel.</summary>
		public void RegisterFeelAttachment(Type cValueType, string sFeel)
		{
			m_cFeels[cValueType] = sFeel;
		}

		/// <summary>The look registered for a value type, or null.</summary>
		public Type GetLookAttachment(Type cValueType)
		{
			Type cLook;
			return cValueType != null && m_cLooks.TryGetValue(cValueType, out cLook) ? cLook : null;
		}

		/// <summary>The feel a property is edited with: its PropertyFeel attribute, else the one registered for its type.</summary>
		public string GetFeel(PropertyDescriptor cDescriptor)
		{
			PropertyFeelAttribute cFeel = cDescriptor?.Attributes[typeof(PropertyFeelAttribute)] as PropertyFeelAttribute;
			string sFeel;
			if (cFeel != null)
				return cFeel.FeelName;
			return cDescriptor != null && m_cFeels.TryGetValue(cDescriptor.PropertyType, out sFeel) ? sFeel : null;
		}

		public override void Refresh()
		{
			m_cGrid.Refresh();
			base.Refresh();
		}

		public void BeginInit() { SuspendLayout(); }
		public void EndInit() { ResumeLayout(); }

		private List<GridItem> AllItems()
		{
			List<GridItem> cItems = new List<GridItem>();
			GridItem cRoot = m_cGrid.SelectedGridItem;
			while (cRoot != null && cRoot.Parent != null)
				cRoot = cRoot.Parent;
			if (cRoot != null)
				AddItems(cRoot.GridItems, cItems);
			return cItems;
		}

		private static void AddItems(GridItemCollection cChildren, List<GridItem> cItems)
		{
			// The rows shown: a collapsed item's children are not listed (nor read).
			foreach (GridItem cItem in cChildren)
			{
				cItems.Add(cItem);
				if (cItem.Expanded)
					AddItems(cItem.GridItems, cItems);
			}
		}

		private void HandleValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			if (m_bCorrecting || e.ChangedItem == null)
				return;
			PropertyDescriptor cDescriptor = CategoryRow.Unwrap(e.ChangedItem.PropertyDescriptor);
			PropertyValidatorAttribute cValidator = cDescriptor?.Attributes[typeof(PropertyValidatorAttribute)] as PropertyValidatorAttribute;
			if (cValidator != null && (e.ChangedItem.Parent == null || e.ChangedItem.Parent.GridItemType != GridItemType.Property))
			{
				PropertyValidatorBase cCheck = cValidator.CreateValidator();
				if (!cCheck.Check(e.ChangedItem.Value))
				{
					object oCorrected = cCheck.Correct(e.ChangedItem.Value);
					m_bCorrecting = true;
					try
					{
						foreach (object oTarget in m_aoSelected)
							cDescriptor.SetValue(oTarget, oCorrected);
					}
					finally
					{
						m_bCorrecting = false;
					}
					Refresh();
				}
			}
			// Mono's grid reports the new value as the old one: the value the row held when it was
			// selected (or last changed) is the old value.
			object oPrevious = e.ChangedItem == m_cRow ? m_oRowValue : e.OldValue;
			m_oRowValue = e.ChangedItem.Value;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(new PropertyEnumerator(e.ChangedItem, oPrevious)));
			// A property marked RefreshProperties.All has every row read again, as the Windows Forms
			// grid does (Mono's does not).
			RefreshPropertiesAttribute cRefresh = cDescriptor?.Attributes[typeof(RefreshPropertiesAttribute)] as RefreshPropertiesAttribute;
			if (cRefresh != null && cRefresh.RefreshProperties == RefreshProperties.All)
				Refresh();
		}

		private void HandleSelectedItemChanged(object s, SelectedGridItemChangedEventArgs e)
		{
			if (e.NewSelection == null || e.NewSelection.GridItemType != GridItemType.Property)
				return;
			m_cRow = e.NewSelection;
			m_oRowValue = m_cRow.Value;
			InPlaceCtrlVisible?.Invoke(this, new InPlaceCtrlVisibleEventArgs(new PropertyEnumerator(e.NewSelection, null), m_cGrid.ActiveControl));
		}
	}

	/// <summary>
	/// The Windows Forms grid, showing its rows through RowsTab. Mono's grid puts the objects behind
	/// a custom type descriptor in place of the descriptors in the array it shows, as it reads their
	/// values, and its Refresh shows that array again: this grid shows a copy of Shown each time.
	/// </summary>
	internal class RowsGrid : System.Windows.Forms.PropertyGrid
	{
		internal object[] Shown = new object[0];

		protected override Type DefaultTabType
		{
			get { return typeof(RowsTab); }
		}

		public override void Refresh()
		{
			Invalidate(true);
			SelectedObjects = Array.ConvertAll(Shown, o => o);
		}

		internal void ReportStored(GridItem cItem, object oOldValue)
		{
			OnPropertyValueChanged(new PropertyValueChangedEventArgs(cItem, oOldValue));
		}
	}

	/// <summary>
	/// The rows of a shown object, as the Windows Forms grid lists them, but each row's category is
	/// told apart from a row of the same label by a trailing space (Mono's grid files a category
	/// under a row of its label).
	/// </summary>
	public class RowsTab : PropertiesTab
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object component, Attribute[] attributes)
		{
			PropertyDescriptorCollection cRows = base.GetProperties(context, component, attributes);
			PropertyDescriptor[] acRows = new PropertyDescriptor[cRows.Count];
			for (int i = 0; i < acRows.Length; i++)
				acRows[i] = new CategoryRow(cRows[i]);
			return new PropertyDescriptorCollection(acRows);
		}
	}

	/// <summary>A row's property, under its category with a trailing space; all else is the property's own.</summary>
	internal class CategoryRow : PropertyDescriptor
	{
		internal readonly PropertyDescriptor Inner;

		public CategoryRow(PropertyDescriptor cInner) : base(cInner)
		{
			Inner = cInner;
		}

		/// <summary>The property itself, where a row's property may be a CategoryRow.</summary>
		internal static PropertyDescriptor Unwrap(PropertyDescriptor cDescriptor)
		{
			CategoryRow cRow = cDescriptor as CategoryRow;
			return cRow == null ? cDescriptor : cRow.Inner;
		}

		public override string Category { get { return Inner.Category + " "; } }
		public override string DisplayName { get { return Inner.DisplayName; } }
		public override string Description { get { return Inner.Description; } }
		public override TypeConverter Converter { get { return Inner.Converter; } }
		public override Type ComponentType { get { return Inner.ComponentType; } }
		public override bool IsReadOnly { get { return Inner.IsReadOnly; } }
		public override Type PropertyType { get { return Inner.PropertyType; } }
		public override object GetEditor(Type editorBaseType)
		{
			object oEditor = Inner.GetEditor(editorBaseType);
			return oEditor is UITypeEditor ? new ReportingEditor((UITypeEditor)oEditor) : oEditor;
		}
		public override bool CanResetValue(object component) { return Inner.CanResetValue(component); }
		public override object GetValue(object component) { return Inner.GetValue(component); }
		public override void ResetValue(object component) { Inner.ResetValue(component); }
		public override void SetValue(object component, object value) { Inner.SetValue(component, value); }
		public override bool ShouldSerializeValue(object component) { return Inner.ShouldSerializeValue(component); }
	}

	/// <summary>
	/// A row's editor. One that stores the new value itself leaves Mono's grid no change to make,
	/// and it reports none: that change is reported once the edit is over.
	/// </summary>
	internal class ReportingEditor : UITypeEditor
	{
		private readonly UITypeEditor m_cInner;

		public ReportingEditor(UITypeEditor cInner)
		{
			m_cInner = cInner;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object oResult = m_cInner.EditValue(context, provider, value);
			GridItem cItem = context as GridItem;
			Control cGrid = provider?.GetService(typeof(IWindowsFormsEditorService)) as Control;
			while (cGrid != null && !(cGrid is RowsGrid))
				cGrid = cGrid.Parent;
			if (cItem != null && cGrid != null && !ReferenceEquals(oResult, value) && Equals(cItem.Value, oResult))
				cGrid.BeginInvoke((MethodInvoker)delegate { ((RowsGrid)cGrid).ReportStored(cItem, value); });
			return oResult;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return m_cInner.GetEditStyle(context); }
		public override bool GetPaintValueSupported(ITypeDescriptorContext context) { return m_cInner.GetPaintValueSupported(context); }
		public override void PaintValue(PaintValueEventArgs e) { m_cInner.PaintValue(e); }
		public override bool IsDropDownResizable { get { return m_cInner.IsDropDownResizable; } }
	}

	/// <summary>A row (property) of the grid, and the way to the next row, its parent and the end.</summary>
	public class PropertyEnumerator
	{
		private readonly List<GridItem> m_cItems;
		private readonly int m_nIndex;
		private readonly GridItem m_cItem;
		private readonly object m_oPrevious;

		internal PropertyEnumerator(List<GridItem> cItems, int nIndex)
		{
			m_cItems = cItems;
			m_nIndex = nIndex;
			m_cItem = nIndex < cItems.Count ? cItems[nIndex] : null;
		}

		internal PropertyEnumerator(GridItem cItem, object oPrevious)
		{
			m_cItems = new List<GridItem> { cItem };
			m_nIndex = 0;
			m_cItem = cItem;
			m_oPrevious = oPrevious;
		}

		internal GridItem Item { get { return m_cItem; } }

		/// <summary>The row's property, or null past the end.</summary>
		public Property Property
		{
			get { return m_cItem == null ? null : new Property(m_cItem, m_oPrevious); }
		}

		/// <summary>The position after the last row.</summary>
		public PropertyEnumerator RightBound
		{
			get { return new PropertyEnumerator(m_cItems, m_cItems.Count); }
		}

		public PropertyEnumerator MoveNext()
		{
			return new PropertyEnumerator(m_cItems, Math.Min(m_nIndex + 1, m_cItems.Count));
		}

		public bool HasParent
		{
			get { return m_cItem?.Parent != null && m_cItem.Parent.GridItemType == GridItemType.Property; }
		}

		/// <summary>The row this row is under, or null.</summary>
		public PropertyEnumerator Parent
		{
			get { return HasParent ? new PropertyEnumerator(m_cItem.Parent, null) : null; }
		}

		public override bool Equals(object obj)
		{
			PropertyEnumerator cOther = obj as PropertyEnumerator;
			if (cOther == null)
				return false;
			if (m_cItems == cOther.m_cItems)
				return m_nIndex == cOther.m_nIndex;
			return m_cItem != null && m_cItem == cOther.m_cItem;
		}

		public override int GetHashCode()
		{
			return m_cItem == null ? m_nIndex : m_cItem.GetHashCode();
		}

		public static bool operator ==(PropertyEnumerator a, PropertyEnumerator b)
		{
			return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
		}

		public static bool operator !=(PropertyEnumerator a, PropertyEnumerator b)
		{
			return !(a == b);
		}
	}

	/// <summary>A property row: its name and value.</summary>
	public class Property
	{
		private readonly GridItem m_cItem;
		private readonly object m_oPrevious;

		internal Property(GridItem cItem, object oPrevious)
		{
			m_cItem = cItem;
			m_oPrevious = oPrevious;
		}

		public string Name { get { return m_cItem.Label; } }

		/// <summary>The row's value, or null for a row (a category) that holds none.</summary>
		public PropertyValue Value
		{
			get { return m_cItem.PropertyDescriptor == null ? null : new PropertyValue(m_cItem, m_oPrevious); }
		}
	}

	/// <summary>A property's value: its descriptor, the value before the last change and the value now.</summary>
	public class PropertyValue
	{
		private readonly GridItem m_cItem;

		internal PropertyValue(GridItem cItem, object oPrevious)
		{
			m_cItem = cItem;
			PreviousValue = oPrevious;
		}

		public PropertyDescriptor PropertyDescriptor { get { return CategoryRow.Unwrap(m_cItem.PropertyDescriptor); } }

		/// <summary>The value before the change being reported (null outside a change).</summary>
		public object PreviousValue { get; private set; }

		public object GetValue() { return m_cItem.Value; }

		/// <summary>The property's attribute of that type, or null.</summary>
		public Attribute GetAttribute(Type cAttributeType)
		{
			return PropertyDescriptor?.Attributes[cAttributeType];
		}
	}

	/// <summary>The property that changed.</summary>
	public class PropertyChangedEventArgs : EventArgs
	{
		public PropertyChangedEventArgs(PropertyEnumerator cEnum)
		{
			PropertyEnum = cEnum;
		}

		public PropertyEnumerator PropertyEnum { get; private set; }
	}

	/// <summary>The property whose in-place editor is shown, and that editor.</summary>
	public class InPlaceCtrlVisibleEventArgs : EventArgs
	{
		public InPlaceCtrlVisibleEventArgs(PropertyEnumerator cEnum, Control cControl)
		{
			PropertyEnum = cEnum;
			InPlaceCtrl = cControl;
		}

		public PropertyEnumerator PropertyEnum { get; private set; }
		public Control InPlaceCtrl { get; private set; }
	}
}
