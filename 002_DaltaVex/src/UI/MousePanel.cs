/*
 * Panel that records mouse position with Y measured up from the bottom edge, per-move deltas,
 * button and wheel state, for other code to poll. While no button is held, ordinary mouse-move
 * events update that state. Once a button goes down, the panel installs itself as an application
 * message filter; while it holds capture it reads WM_MOUSEMOVE directly and raises DragHandler,
 * until every button is up or focus is lost. A one-shot 40 ms timer that restarts itself sets
 * m_bUpdateOK, which ThrottleMouse uses to allow one processed move per tick, and raises
 * MouseButtonHeld on the UI thread while a button is held.
 */
using System;
using System.Windows.Forms;
using System.Timers;

namespace DaltaVex.UI
{
	/// <summary>
	/// Raised from PreFilterMessage after position, deltas and modifier keys have been updated for
	/// a captured move, with bUpdate passed in as false.
	/// </summary>
	public delegate void MouseDragHandler( MousePanel sender, ref bool bUpdate );

	public class MousePanel : System.Windows.Forms.UserControl, System.Windows.Forms.IMessageFilter
	{
		#region Constants
		private const int WM_MOUSEMOVE = 0x0200;

		private const int MK_SHIFT= 0x0004;
		private const int MK_CONTROL = 0x0008;
		#endregion
	
		#region Public Properties
		public bool ButtonHeld
		{
			get{return m_bMouseActivated;}
		}
		public bool LeftButton
		{
			get{return m_bButtons[0];}
		}
		public bool MiddleButton
		{
			get{return m_bButtons[1];}
		}
		public bool RightButton
		{
			get{return m_bButtons[2];}
		}
		public int XDelta
		{
			get{return m_iXDelta;}
		}
		public int YDelta
		{
			get{return m_iYDelta;}
		}
		public int WheelDelta
		{
			get{return m_iWheelDelta;}
		}
		public bool ShiftKey
		{
			get{return m_bShift;}
		}
		public bool ControlKey
		{
			get{return m_bControl;}
		}
		public int MouseX
		{
			get{return m_iMouseX;}
		}
		public int MouseY
		{
			get{return m_iMouseY;}
		}
		public bool ThrottleMouse
		{
			get{return m_bThrottleMouse;}
			set{m_bThrottleMouse = value;}
		}
		#endregion

		#region Private Members

		/// <summary>
		/// No SynchronizingObject is set, so Elapsed runs on a thread-pool thread and TimerUpdate
		/// has to marshal to the UI thread before raising events.
		/// </summary>
		private System.Timers.Timer m_cTimer = new System.Timers.Timer();
		
		private int m_iMouseX;
		private int m_iMouseY;
		private int m_iXDelta;
		private int m_iYDelta;
		private int m_iWheelDelta;
		private bool m_bShift;
		private bool m_bControl;
		/// <summary>
		/// Held state of the left, middle and right buttons, in that order.
		/// </summary>
		private bool[] m_bButtons = new bool[3];
		/// <summary>
		/// Set by each timer tick and cleared by each processed move; with ThrottleMouse on, moves
		/// that arrive while it is false are dropped.
		/// </summary>
		private bool m_bUpdateOK;
		private bool m_bThrottleMouse;
		private bool m_bMouseActivated;

		private bool m_bInitialized;

		#endregion

		public event MouseDragHandler DragHandler;

		public event System.EventHandler MouseButtonHeld;

		private delegate void MouseButtonHeldDelegate();

		public MousePanel()
		{
			if( !m_bInitialized ) {
				m_bInitialized = true;
				if( !DaltaVex.Utils.CommonUtils.DesignMode ) {
					m_cTimer.Interval = 40;
					m_cTimer.Elapsed += new ElapsedEventHandler( this.TimerUpdate );
					m_cTimer.AutoReset = false;
					m_cTimer.Start();
				}
			}
		}

		#region Overrides
		protected override void OnMouseMove( MouseEventArgs e ) {
			// Flips Y so it grows upward: with a display height of 300, a client Y of 50 becomes
			// 250. Mouse-down and mouse-up flip the same way, so their positions compare with
			// these.
			e = new MouseEventArgs( e.Button, e.Clicks, e.X, DisplayRectangle.Height - e.Y, e.Delta );
		
			if( DaltaVex.Utils.CommonUtils.DesignMode ) {
				base.OnMouseMove( e );
				return;
			}

			// While the panel has capture, moves are left to PreFilterMessage, so a move it passes
			// on because of throttling is not processed here either.
			if( !Capture ) {
				if( m_bUpdateOK || !m_bThrottleMouse ) {
					m_iXDelta = e.X - m_iMouseX;
					m_iYDelta = e.Y - m_iMouseY;
					m_iMouseX = e.X;
					m_iMouseY = e.Y;

					m_bUpdateOK = false;
					base.OnMouseMove( e );
				}
			}
		}

		protected override void OnMouseDown( MouseEventArgs e ) {
			e = new MouseEventArgs( e.Button, e.Clicks, e.X, DisplayRectangle.Height - e.Y, e.Delta );
	
			if( DaltaVex.Utils.CommonUtils.DesignMode ) {
				base.OnMouseDown( e );
				return;
			}

			// Resets the reference point so the first drag delta is measured from the press
			// position.
			m_iMouseX = e.X;
			m_iMouseY = e.Y;

			Application.AddMessageFilter( this );
			m_bMouseActivated = true;

			if( e.Button == System.Windows.Forms.MouseButtons.Left ) {
				m_bButtons[0] = true;
			}
			if( e.Button == System.Windows.Forms.MouseButtons.Middle ) {
				m_bButtons[1] = true;
			}
			if( e.Button == System.Windows.Forms.MouseButtons.Right ) {
				m_bButtons[2] = true;
			}

			base.OnMouseDown( e );
		}

		protected override void OnMouseUp( MouseEventArgs e ) {
			e = new MouseEventArgs( e.Button, e.Clicks, e.X, DisplayRectangle.Height - e.Y, e.Delta );
	
			if( DaltaVex.Utils.CommonUtils.DesignMode ) {
				base.OnMouseUp( e );
				return;
			}

			if( e.Button == System.Windows.Forms.MouseButtons.Left ) {
				m_bButtons[0] = false;
			}
			if( e.Button == System.Windows.Forms.MouseButtons.Middle ) {
				m_bButtons[1] = false;
			}
			if( e.Button == System.Windows.Forms.MouseButtons.Right ) {
				m_bButtons[2] = false;
			}

			// Capture and the message filter are released only when none of the three buttons is
			// still held, so letting go of one of two held buttons keeps the drag going.
			bool bDoAllButtonsUp = true;

			for (int i = 0; i < 3; i++)
			{
				if (m_bButtons[i]) {
					bDoAllButtonsUp = false;
					break;
				}
			}
			
			if( bDoAllButtonsUp ) {
				Capture = false;
				Application.RemoveMessageFilter( this );
				m_bMouseActivated = false;
			}
			
			base.OnMouseUp( e );
		}

		protected override void OnLostFocus( System.EventArgs e )
		{
			// Losing focus can come without a mouse-up, so all button state, capture and the
			// filter are cleared here.
			m_bButtons[0] = false;
			m_bButtons[1] = false;
			m_bButtons[2] = false;
			Capture = false;
			Application.RemoveMessageFilter( this );
			m_bMouseActivated = false;
			
			base.OnLostFocus( e );
		}


		protected override void OnMouseWheel( MouseEventArgs e ) {
			if( DaltaVex.Utils.CommonUtils.DesignMode ) {
				base.OnMouseWheel( e );
				return;
			}

			// Kept until ClearWheelDelta is called; a later wheel event overwrites the value
			// rather than adding to it.
			m_iWheelDelta = e.Delta;
			base.OnMouseWheel( e );
		}

		protected override void Dispose( bool disposing )
		{
			// The timer is only started outside design mode, and teardown follows the same
			// condition.
			if( disposing && !DaltaVex.Utils.CommonUtils.DesignMode ) {
				m_cTimer.Stop();
				m_cTimer.Dispose();

				try {
					Application.RemoveMessageFilter( this );
				}
				catch( System.Exception ) {
					// well, at least we tried
				}
			}
		
			base.Dispose( disposing );
		}
		#endregion

		#region Interface Implementations
		
		public bool PreFilterMessage( ref Message m )
		{
			// Passes on every message except WM_MOUSEMOVE, and passes on moves too while the panel
			// lacks capture or throttling has not yet allowed the next update.
			if( DaltaVex.Utils.CommonUtils.DesignMode || (m.Msg != WM_MOUSEMOVE) || (!Capture || (!m_bUpdateOK && m_bThrottleMouse)) ) {
				return false;
			}

			short i;
			short iHigh;

			// The low and high words of LParam are X and Y as signed 16-bit values, so a pointer
			// dragged left of the panel that reads 0xFFFB in the low word gives X = -5 rather than
			// 65531.
			unsafe {
				uint uIntTemp = (uint)(((uint)((int)m.LParam) & (uint)(0xffff)));
				i = *((short*)(&uIntTemp));
				uIntTemp = (((uint)((int)m.LParam) & (uint)(0xffff0000)) >> 16);
				iHigh = *((short*)(&uIntTemp));
			}


			int x = (int)i;
			int y = DisplayRectangle.Height - iHigh;
		
			m_iXDelta = x - m_iMouseX;
			m_iYDelta = y - m_iMouseY;
			m_iMouseX = x;
			m_iMouseY = y;

			// Modifier state comes from the key flags carried in the message, so it matches the
			// moment of the move.
			m_bShift = ((int)m.WParam & MK_SHIFT) != 0;
			m_bControl = ((int)m.WParam & MK_CONTROL) != 0;

			m_bUpdateOK = false;

			bool bUpdate = false;
		
			if( DragHandler != null ) {
				DragHandler( this, ref bUpdate );
			}

			// Returning true consumes the message, so OnMouseMove never sees a move handled here.
			return true;
		}

		#endregion

		#region Custom Methods

		/// <summary>
		/// The wheel value is kept until this is called.
		/// </summary>
		public void ClearWheelDelta() {
			m_iWheelDelta = 0;
		}

		#endregion

		#region Other Code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// MousePanel
			// 
			this.Name = "MousePanel";
			this.ResumeLayout(false);

		}
        #endregion

        private void InvokeMouseButtonHeld()
        {
            if (this.MouseButtonHeld != null)
            {
                MouseButtonHeld(this, EventArgs.Empty);
            }
        }

        private void TimerUpdate(object sender, ElapsedEventArgs eArgs)
        {
            // A tick that finds the control disposed does not restart the timer, which ends the
            // tick cycle.
            if(sender == m_cTimer && !IsDisposed)
            {
                m_bUpdateOK = true;

                if (m_bMouseActivated)
                {
                    if (this.LeftButton || this.MiddleButton || this.RightButton)
                    {
                        // Invoke blocks this timer thread until the handler has run on the UI
                        // thread, and the timer restarts only afterwards, so ticks never overlap.
                        this.Invoke(new MouseButtonHeldDelegate(this.InvokeMouseButtonHeld));
                    }
                }

                m_cTimer.Start();
            }
        }
	}
}
