/*
 * Read-only, syntax-highlighted view of a script resource, exposed through IResourcePreviewer.
 * Setting PreviewTarget reads the whole resource stream into the editor when the target is a real
 * entry different from the last one, and clears the text for null or missing entries. m_cOldTarget
 * remembers the last target so that repeats skip the read. Load makes the editor source read-only
 * and applies the shared CodeEditor setup when an instance exists.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DaltaVex.IO;
using DaltaVex.Utils;
using DaltaVex.CodeEditor;

namespace IxvaBex.NWN2.UI
{
	public class NWN2ScriptPreviewer : System.Windows.Forms.UserControl, IResourcePreviewer
	{
		#region UI Variables
		private QWhale.Editor.SyntaxEdit syntaxEdit1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

		/// <summary>
		/// Last value given to PreviewTarget, including null or missing entries; it is compared by
		/// reference.
		/// </summary>
		private IResourceEntry m_cOldTarget = null;

		#region Constructors and Destructors
		public NWN2ScriptPreviewer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        #region IResourcePreviewer Members
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public UserControl PreviewControl
        {
            get { return this; }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IResourceEntry PreviewTarget
		{
			set
			{
				// In design mode nothing is read or stored.
				if( DesignMode )
					return;

				if(value != null && !(value is MissingResourceEntry))
				{
					// Giving the same entry again skips the read but still repaints.
					if(m_cOldTarget != value)
					{
						StreamReader file = new StreamReader(value.GetStream(false));
						syntaxEdit1.Source.Text = file.ReadToEnd();
						file.Close();
						// The resource is released only after its reader is closed.
						value.Release();
					}
				}
				else
				{
					// A missing entry is still stored as the last target, so HasTarget returns
					// true even though the text is empty.
					syntaxEdit1.Source.Text = "";
				}

				m_cOldTarget = value;
				syntaxEdit1.Invalidate();
			}
		}

		/// <summary>
		/// True after any non-null assignment to PreviewTarget, including a missing entry.
		/// </summary>
		public bool HasTarget()
		{
			return m_cOldTarget != null;
		}

		public string PreviewText
		{
			get
			{
				return syntaxEdit1.Text;
			}
		}

        #endregion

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
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ScriptPreviewer));

			this.syntaxEdit1 = new ScriptEditor(components);
			this.SuspendLayout();
			// 
			// syntaxEdit1
			// 
			this.syntaxEdit1.BackColor = System.Drawing.SystemColors.Window;
			this.syntaxEdit1.Cursor = System.Windows.Forms.Cursors.IBeam;
			resources.ApplyResources(this.syntaxEdit1, "syntaxEdit1");
			this.syntaxEdit1.Name = "syntaxEdit1";
			this.syntaxEdit1.SyntaxErrorsHints = false;
			// 
			// NWN2ScriptPreviewer
			// 
			this.Controls.Add(this.syntaxEdit1);
			this.Name = "NWN2ScriptPreviewer";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2ScriptPreviewer_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region Events

		private void NWN2ScriptPreviewer_Load( object sender, EventArgs e )
		{
			if(!this.DesignMode && this.syntaxEdit1 != null)
			{
				if(this.syntaxEdit1.Source != null)
				{
					// Made read-only at Load, so text set through PreviewTarget is for display
					// only.
					this.syntaxEdit1.Source.ReadOnly = true;
				}

				if( CodeEditor.Instance != null )
				{
					// Without a CodeEditor instance, the editor keeps its designer settings.
					CodeEditor.Instance.PrepareCsEditor( this.syntaxEdit1 );
				}
			}
		}
		#endregion
	}
}
