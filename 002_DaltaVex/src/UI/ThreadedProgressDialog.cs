/*
 * Shows a small marquee progress window while a caller-supplied delegate runs on a background STA
 * thread started at the form's first paint. The worker updates text through the Message and
 * SubMessage setters, which store the string, signal a request event and block on an
 * acknowledgement event. On the UI thread, an Application.Idle handler polls those requests
 * without waiting, copies the stored strings into the labels and sets the acknowledgements. Before
 * Load the setters write the labels directly. When the delegate returns, the worker Invokes back
 * to the UI thread to unhook the idle handler, close the form, release the static running instance
 * and dispose the wait cursor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using DaltaVex.IO;
using DaltaVex.Utils;

namespace DaltaVex.UI
{
	public class ThreadedProgressDialog : Form
	{
		private Label					labelMessage;
		private System.Windows.Forms.Label	labelSubMessage;
		private System.Windows.Forms.ProgressBar	progressBar1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container		components;
		/// <summary>
		/// Makes sure the worker thread is started only on the first OnPaint; later repaints return
		/// early.
		/// </summary>
		private bool					m_bFirstPaint = true;

		public string Message
		{
			get
			{
				return labelMessage.Text;
			}
			set
			{
				// Kept for the idle handler to copy, because once the form is loaded the label is
				// only changed on the UI thread.
				m_sMessage = value;

				// If we haven't loaded yet, just do it ourselves 
				if ( !m_bLoaded )
				{
					labelMessage.Text = value;
				}
				else
				{
					m_cUpdateMessageTextEvent.Reset();

					// Signal the UI thread to update the text
					m_cUpdateMessageTextEvent.Set();

					// Wait for acknowledge
					m_cUpdateMessageTextAckEvent.WaitOne();
				}
			}
		}

		public string SubMessage
		{
			get
			{
				return labelSubMessage.Text;
			}
			set
			{
				// Same request and acknowledgement handshake as Message, using the sub-message
				// event pair.
				m_sSubMessage = value;

				// If we haven't loaded yet, just do it ourselves 
				if ( !m_bLoaded )
				{
					labelSubMessage.Text = value;
				}
				else
				{
					m_cUpdateSubMessageTextEvent.Reset();

					// Signal the UI thread to update the text
					m_cUpdateSubMessageTextEvent.Set();

					// Wait for acknowledge
					m_cUpdateSubMessageTextAckEvent.WaitOne();
				}
			}
		}

		public delegate void WorkerThreadDelegate();
		private WorkerThreadDelegate	m_cWorkerThreadDelegate;
		private Thread					m_cWorkerThread;

		public WorkerThreadDelegate WorkerThread
		{
			get
			{
				return m_cWorkerThreadDelegate;
			}
			set
			{
				m_cWorkerThreadDelegate = value;
			}
		}

		/// <summary>
		/// Each label has a request event that the worker sets and an acknowledgement event that
		/// the idle handler sets after applying the text.
		/// </summary>
		private ManualResetEvent	m_cUpdateMessageTextEvent = new ManualResetEvent( false );
		private ManualResetEvent	m_cUpdateMessageTextAckEvent = new ManualResetEvent( false );
		private ManualResetEvent	m_cUpdateSubMessageTextEvent = new ManualResetEvent( false );
		private ManualResetEvent	m_cUpdateSubMessageTextAckEvent = new ManualResetEvent( false );
		private ManualResetEvent	m_cEndEvent = new ManualResetEvent( false );

		private bool				m_bLoaded;

		/// <summary>
		/// Holds the first dialog to reach its first paint; that dialog clears it when its work
		/// finishes.
		/// </summary>
		private static ThreadedProgressDialog ms_cRunningInstance;
		public static ThreadedProgressDialog RunningInstance
		{
			get
			{
				return ms_cRunningInstance;
			}
		}

		private OEIWaitCursor		m_cWaitCursor;

		private string				m_sMessage = "";
		private string				m_sSubMessage = "";

		public ThreadedProgressDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelMessage = new System.Windows.Forms.Label();
            this.labelSubMessage = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new System.Drawing.Point(17, 11);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(80, 13);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "Please wait...";
            // 
            // labelSubMessage
            // 
            this.labelSubMessage.AutoSize = true;
            this.labelSubMessage.Location = new System.Drawing.Point(17, 37);
            this.labelSubMessage.Name = "labelSubMessage";
            this.labelSubMessage.Size = new System.Drawing.Size(0, 13);
            this.labelSubMessage.TabIndex = 2;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 63);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(333, 22);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 3;
            // 
            // ThreadedProgressDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(360, 92);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelSubMessage);
            this.Controls.Add(this.labelMessage);
            this.Name = "ThreadedProgressDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "ThreadedProgressDialog";
            this.Load += new System.EventHandler(this.ThreadedProgressDialog_Load);
            this.ResumeLayout(false);

		}
		#endregion

		private void ThreadedProgressDialog_Load(object sender, EventArgs e)
		{
			m_bLoaded = true;
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint (e);

			if ( !m_bFirstPaint )
			{
				return;
			}
			m_bFirstPaint = false;

			// Fire thread if we haven't yet
			if ( !CommonUtils.DesignMode )
			{
				// Counts as the running instance if one doesn't already exist
				if ( ms_cRunningInstance == null )
				{
					ms_cRunningInstance = this;
				}

				// Wait cursor
				m_cWaitCursor = new OEIWaitCursor();

				// Worker thread
				m_cWorkerThread = new Thread( new ParameterizedThreadStart( FireWorkerDelegate ) );
				// The delegate runs on an STA thread, and IsBackground lets the process exit
				// without waiting for it.
				m_cWorkerThread.SetApartmentState( ApartmentState.STA );

				m_cWorkerThread.IsBackground = true;
				m_cWorkerThread.Name = "Worker Thread";

				if ( m_cWorkerThread != null )
				{
					// The WorkerThread delegate is passed as the thread argument and cast back in
					// FireWorkerDelegate.
					m_cWorkerThread.Start( WorkerThread );
				}

				// Handle idle processing
				AddIdleHandler();
			}
		}

		private bool m_bDoneWithWork;

		private void FireWorkerDelegate( object oDelegate )
		{
			// Run delegate
			( oDelegate as WorkerThreadDelegate )();
			m_bDoneWithWork = true;

			// Closing and cleanup must run on the UI thread, so Invoke blocks the worker until
			// they finish.
			this.Invoke(
				(MethodInvoker) ( () =>
				{
					RemoveIdleHandler();
					Close();
					// Only clears the static slot if this dialog claimed it in OnPaint.
					if ( ms_cRunningInstance == this )
					{
						ms_cRunningInstance = null;
					}
					
					// Done with cursor
					m_cWaitCursor.Dispose();
					m_cWaitCursor = null;
				})
			);
		}

		private void HandleApplicationIdle( object sender, EventArgs e )
		{
			// Handle requests to update the text
			if ( m_cUpdateMessageTextEvent.WaitOne( 0, false ) )
			{
				// The zero-timeout WaitOne only tests the request, so the UI thread never blocks
				// here; the stored string is applied and the waiting worker released.
				labelMessage.Text = m_sMessage;
				m_cUpdateMessageTextAckEvent.Reset();
				m_cUpdateMessageTextAckEvent.Set();
			}
			if ( m_cUpdateSubMessageTextEvent.WaitOne( 0, false ) )
			{
				labelSubMessage.Text = m_sSubMessage;
				m_cUpdateSubMessageTextAckEvent.Reset();
				m_cUpdateSubMessageTextAckEvent.Set();
			}

			// Don't need to handle finish requests, as they directly call Invoke on the form
			m_cEndEvent.WaitOne( 0, false );
		}

		private void AddIdleHandler()
		{
			// Idle fires when the UI message queue empties, so text requests are picked up between
			// UI messages.
			Application.Idle += new EventHandler( HandleApplicationIdle );
		}

		private void RemoveIdleHandler()
		{
			Application.Idle -= new EventHandler( HandleApplicationIdle );
		}

	}
}
