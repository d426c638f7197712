// Stand-in for the SourceGrid2 cells, their looks and behaviours: value cells, row and column headers, and custom edit events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using SourceGrid2.BehaviorModels;
using SourceGrid2.VisualModels;

namespace SourceGrid2.Cells
{
	/// <summary>A cell as the grid reads it at a position.</summary>
	public interface ICellVirtual
	{
		object GetValue(Position cPosition);
		string GetDisplayText(Position cPosition);
		VisualModels.Header VisualModel { get; }
		List<IBehaviorModel> Behaviors { get; }
		bool Editable { get; }
		/// <summary>Sets the value from edited text; false when the text is not a value of the cell's type.</summary>
		bool SetText(Position cPosition, string sText);
	}
}

namespace SourceGrid2.Cells.Real
{
	/// <summary>A cell holding a value of a type, shown as text and edited as text.</summary>
	public class Cell : ICellVirtual
	{
		private readonly List<IBehaviorModel> m_cBehaviors = new List<IBehaviorModel>();

		public Cell() : this(null, typeof(string)) { }

		public Cell(object oValue) : this(oValue, oValue == null ? typeof(string) : oValue.GetType()) { }

		public Cell(object oValue, Type cValueType)
		{
			Value = oValue;
			ValueType = cValueType ?? typeof(string);
		}

		public object Value { get; set; }
		public Type ValueType { get; private set; }
		public virtual bool Editable { get; set; } = true;
		public virtual VisualModels.Header VisualModel { get { return null; } }
		public List<IBehaviorModel> Behaviors { get { return m_cBehaviors; } }

		public object GetValue(Position cPosition) { return Value; }

		public string GetDisplayText(Position cPosition)
		{
			return Value == null ? "" : Convert.ToString(Value, CultureInfo.CurrentCulture);
		}

		public bool SetText(Position cPosition, string sText)
		{
			try
			{
				if (ValueType == typeof(string))
					Value = sText;
				else
				{
					TypeConverter cConverter = TypeDescriptor.GetConverter(ValueType);
					Value = cConverter.ConvertFromString(null, CultureInfo.CurrentCulture, sText);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public override string ToString() { return GetDisplayText(Position.Empty); }
	}

	/// <summary>A header cell above a column: not edited, drawn as a header, and resizes its column when its behaviour allows.</summary>
	public class ColumnHeader : Cell
	{
		private readonly VisualModels.Header m_cVisual;

		public ColumnHeader(object oValue) : this(oValue, VisualModels.Header.ColumnHeader, BehaviorModels.ColumnHeader.ResizeHeader) { }

		public ColumnHeader(object oValue, VisualModels.Header cVisual, BehaviorModels.ColumnHeader cBehavior) : base(oValue, typeof(string))
		{
			m_cVisual = cVisual ?? VisualModels.Header.ColumnHeader;
			if (cBehavior != null)
				Behaviors.Add(cBehavior);
		}

		public override bool Editable { get { return false; } set { } }
		public override VisualModels.Header VisualModel { get { return m_cVisual; } }
	}

	/// <summary>A header cell at the left of a row: not edited, drawn as a header.</summary>
	public class RowHeader : Cell
	{
		public RowHeader(object oValue) : base(oValue, oValue == null ? typeof(string) : oValue.GetType()) { }

		public override bool Editable { get { return false; } set { } }
		public override VisualModels.Header VisualModel { get { return VisualModels.Header.RowHeader; } }
	}
}

namespace SourceGrid2.VisualModels
{
	/// <summary>The look of a header cell.</summary>
	public class Header
	{
		public static readonly Header ColumnHeader = new Header(true);
		public static readonly Header RowHeader = new Header(false);

		public Header(bool bColumn) { IsColumnHeader = bColumn; }

		public bool IsColumnHeader { get; private set; }
	}
}

namespace SourceGrid2.BehaviorModels
{
	/// <summary>Something that reacts to what happens to a cell.</summary>
	public interface IBehaviorModel
	{
		void OnEditEnded(PositionCancelEventArgs e);
	}

	/// <summary>The behaviour of a column header; ResizeHeader lets the column be resized by dragging its edge.</summary>
	public class ColumnHeader : IBehaviorModel
	{
		public static readonly ColumnHeader ResizeHeader = new ColumnHeader(true);
		public static readonly ColumnHeader FixedHeader = new ColumnHeader(false);

		public ColumnHeader(bool bResizable) { Resizable = bResizable; }

		public bool Resizable { get; private set; }

		public void OnEditEnded(PositionCancelEventArgs e) { }
	}

	/// <summary>Hands a cell's events on to handlers.</summary>
	public class CustomEvents : IBehaviorModel
	{
		/// <summary>Raised after a cell's value was edited.</summary>
		public event PositionCancelEventHandler EditEnded;

		public void OnEditEnded(PositionCancelEventArgs e)
		{
			EditEnded?.Invoke(this, e);
		}
	}
}

namespace SourceGrid2.CellEditors
{
	/// <summary>The text box a cell is edited in.</summary>
	public class EditorTextBox : System.Windows.Forms.TextBox
	{
		public EditorTextBox()
		{
			BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		}

		/// <summary>The cell position being edited.</summary>
		public Position Position { get; set; }
	}
}
