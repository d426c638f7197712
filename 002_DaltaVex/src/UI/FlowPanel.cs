/*
 * Stacks the child controls in a single row or column with Spacing pixels between them, then
 * resizes the panel to fit. Adding or removing a child, or a change of size, runs Relayout, which
 * picks the row or column routine by FlowDirection. Setting FlowDirection or Spacing alone moves
 * nothing until the next such event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DaltaVex.Utils;

namespace DaltaVex.UI
{
	/// <summary>
	/// Summary description for FlowPanel.
	/// </summary>
	public class FlowPanel : System.Windows.Forms.UserControl
	{
		#region Property
		public FlowPanelDirection FlowDirection
		{
			get { return m_eDirection; }
			set { m_eDirection = value; }
		}

		public int Spacing
		{
			get { return m_iSpacing; }
			set { m_iSpacing = value; }
		}

		private int m_iSpacing = 2;
		#endregion
		#region Member Variables
		private FlowPanelDirection m_eDirection;
		/// <summary>
		/// Set while Relayout runs, because the layout routines assign Bounds, which raises
		/// SizeChanged and would otherwise re-enter Relayout.
		/// </summary>
		private bool m_bInsideRelayout = false;
		#endregion

		#region ctor/dtor
		public FlowPanel()
		{
			InitializeComponent();
			this.ControlAdded	+= new ControlEventHandler(HandleControlAdded);
			this.ControlRemoved	+= new ControlEventHandler(HandleControlRemoved);
			this.SizeChanged	+= new EventHandler(HandleSizeChanged);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FlowPanel
			// 
			this.Name = "FlowPanel";
			this.ResumeLayout(false);
		}
		#endregion

		#region Events
		private void HandleControlAdded(object sender, ControlEventArgs e)
		{
			if ((!CommonUtils.DesignMode) && (!m_bInsideRelayout))
				this.Relayout();
		}
		private void HandleControlRemoved(object sender, ControlEventArgs e)
		{
			if ((!CommonUtils.DesignMode) && (!m_bInsideRelayout))
				this.Relayout();
		}

		private void HandleSizeChanged(object sender, System.EventArgs e)
		{
			if ((!CommonUtils.DesignMode) && (!m_bInsideRelayout))
				this.Relayout();
		}
		#endregion

		#region Private methods
		private void Relayout()
		{
			try
			{
				m_bInsideRelayout = true;
				this.SuspendLayout();

				switch (FlowDirection)
				{
					case FlowPanelDirection.LeftToRight: RelayoutLeftToRight(); break;
					case FlowPanelDirection.TopToBottom: RelayoutTopToBottom(); break;
					// Any other direction value throws, and the finally block still resumes layout
					// and clears the guard flag.
					default: throw new Exception("Unknown flow direction");
				}
			}
			finally
			{
				this.ResumeLayout(true);
				m_bInsideRelayout = false;
			}
		}

		private void RelayoutLeftToRight()
		{
			int iX = 0;
			foreach (Control cControl in this.Controls)
			{
				// Children are centred vertically by integer division. With Height 30 and a child
				// 11 high, y is 9; a child taller than the panel gets a negative y.
				cControl.Location = new Point(iX, (Height - cControl.Height) / 2);
				iX += cControl.Width + Spacing;
			}
			// Width becomes the sum of child widths plus one Spacing per child, the trailing one
			// included. Widths 10 and 20 with Spacing 2 give x 0 and 12 and a width of 34; with no
			// children the width is 0.
			this.Bounds = new Rectangle(Bounds.Left, Bounds.Top, iX, Bounds.Height);
		}

		private void RelayoutTopToBottom()
		{
			int iY = 0;
			foreach (Control cControl in this.Controls)
			{
				cControl.Location = new Point(0, iY);
				iY += cControl.Height + Spacing;
			}
			this.Bounds = new Rectangle(Bounds.Left, Bounds.Top, Bounds.Width, iY);
		}
		#endregion
	}
}
