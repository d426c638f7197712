// Stand-in for the GlacialTreeList event types: the arguments and handlers its events pass.
using System;
using System.Windows.Forms;

namespace GlacialComponents.Controls.GlacialTreeList
{
	public delegate void GTSelectionChangedEventHandler(object source, GTSelectionChangedEventArgs args);
	public delegate void GTLEventHandler(object source, GTLEventArgs args);
	public delegate void GTLEmbeddedControlEventHandler(object source, GTLEmbeddedControlEventArgs args);

	/// <summary>A node whose selection changed, with its state before and after.</summary>
	public class GTSelectionChangedEventArgs : EventArgs
	{
		public GTSelectionChangedEventArgs(GTLTreeNode cNode, bool bOldState, bool bNewState)
		{
			TreeNode = cNode;
			OldState = bOldState;
			NewState = bNewState;
		}

		public GTLTreeNode TreeNode { get; private set; }
		public bool OldState { get; private set; }
		public bool NewState { get; private set; }
	}

	/// <summary>A node (and the column, where one is meant) that an event is about; Cancel stops an expand or collapse.</summary>
	public class GTLEventArgs : EventArgs
	{
		public GTLEventArgs(GTLTreeNode cNode) : this(cNode, -1) { }

		public GTLEventArgs(GTLTreeNode cNode, int iColumn)
		{
			TreeNode = cNode;
			Column = iColumn;
		}

		public GTLTreeNode TreeNode { get; private set; }
		public int Column { get; private set; }
		public bool Cancel { get; set; }
	}

	/// <summary>An embedded control shown over, or taken from, the cell of a node in a column.</summary>
	public class GTLEmbeddedControlEventArgs : EventArgs
	{
		public GTLEmbeddedControlEventArgs(Control cControl, GTLTreeNode cNode, int iColumn, string sText)
		{
			Control = cControl;
			TreeNode = cNode;
			Column = iColumn;
			Text = sText;
		}

		public Control Control { get; private set; }
		public GTLTreeNode TreeNode { get; private set; }
		public int Column { get; private set; }

		/// <summary>The cell's text: given to the control when shown, taken back when hidden.</summary>
		public string Text { get; set; }

		/// <summary>Set by a handler that has moved the value between cell and control itself, so the list moves no text either way.</summary>
		public bool TransferHandled { get; set; }
	}

	/// <summary>What lies under a point of the list: the node, the column and whether it is the header.</summary>
	public class GTLCoords
	{
		public GTLCoords(GTLTreeNode cNode, int iColumn, bool bHeader)
		{
			Node = cNode;
			Column = iColumn;
			Header = bHeader;
		}

		public GTLTreeNode Node { get; private set; }
		public int Column { get; private set; }
		public bool Header { get; private set; }
	}
}
