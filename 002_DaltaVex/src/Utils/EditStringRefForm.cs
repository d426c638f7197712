/*
 * Dialog for picking a string reference into the talk table, either by typing its number or by
 * searching the table's text. The caller sets StringRef and UseStringRef before showing it. On
 * load, a used reference is written into textBox1. From then on, textBox1_TextChanged is the one
 * place that turns that text back into both fields and into the read-only preview in textBox3.
 * Find Next and the custom check box work by changing that text or re-running its handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using OEILocalization;
using DaltaVex.Utils;
using DaltaVex.UI;

namespace DaltaVex.Utils
{
	public class EditStringRefForm : System.Windows.Forms.Form
	{
		#region Properties
		/// <summary>
		/// Holds the table index after any custom-ID conversion, so it can differ from the number
		/// typed in textBox1.
		/// </summary>
		private uint m_uiStringRef;

		[Browsable(false)]
		public uint StringRef
		{
			get { return m_uiStringRef; }
			set { m_uiStringRef = value; }
		}

		private bool m_bUseStringRef;

		[Browsable(false)]
		public bool UseStringRef
		{
			get { return m_bUseStringRef; }
			set { m_bUseStringRef = value; }
		}
		#endregion
		#region Windows Form Designer
		private System.ComponentModel.IContainer components = null;
		private TextBox textBox1;
		private Button buttonClear;
		private Button buttonOK;
		private Button buttonCancel;
		private TextBox textBoxSearchTerm;
		private Label labelSearch;
		private Label labelStringRef;
		private Button buttonFindNext;
		private TextBox textBox3;
		private CheckBox checkBoxCustom;

		public EditStringRefForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void EditStringRefForm_Load(object sender, System.EventArgs e)
		{
			if( CommonUtils.DesignMode )
				return;

			// Setting the text runs textBox1_TextChanged, which recomputes both fields; a
			// StringRef of 0 ends with UseStringRef false.
			if( UseStringRef )
				this.textBox1.Text = this.m_uiStringRef.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditStringRefForm));
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.buttonClear = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.textBoxSearchTerm = new System.Windows.Forms.TextBox();
			this.labelSearch = new System.Windows.Forms.Label();
			this.labelStringRef = new System.Windows.Forms.Label();
			this.buttonFindNext = new System.Windows.Forms.Button();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.checkBoxCustom = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			resources.ApplyResources(this.textBox1, "textBox1");
			this.textBox1.Name = "textBox1";
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// buttonClear
			// 
			resources.ApplyResources(this.buttonClear, "buttonClear");
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.UseVisualStyleBackColor = true;
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// textBoxSearchTerm
			// 
			resources.ApplyResources(this.textBoxSearchTerm, "textBoxSearchTerm");
			this.textBoxSearchTerm.Name = "textBoxSearchTerm";
			// 
			// labelSearch
			// 
			resources.ApplyResources(this.labelSearch, "labelSearch");
			this.labelSearch.Name = "labelSearch";
			// 
			// labelStringRef
			// 
			resources.ApplyResources(this.labelStringRef, "labelStringRef");
			this.labelStringRef.Name = "labelStringRef";
			// 
			// buttonFindNext
			// 
			resources.ApplyResources(this.buttonFindNext, "buttonFindNext");
			this.buttonFindNext.Name = "buttonFindNext";
			this.buttonFindNext.UseVisualStyleBackColor = true;
			this.buttonFindNext.Click += new System.EventHandler(this.buttonFindNext_Click);
			// 
			// textBox3
			// 
			resources.ApplyResources(this.textBox3, "textBox3");
			this.textBox3.Name = "textBox3";
			this.textBox3.ReadOnly = true;
			// 
			// checkBoxCustom
			// 
			resources.ApplyResources(this.checkBoxCustom, "checkBoxCustom");
			this.checkBoxCustom.Name = "checkBoxCustom";
			this.checkBoxCustom.UseVisualStyleBackColor = true;
			this.checkBoxCustom.CheckedChanged += new System.EventHandler(this.checkBoxCustom_CheckedChanged);
			// 
			// EditStringRefForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.checkBoxCustom);
			this.Controls.Add(this.textBox3);
			this.Controls.Add(this.buttonFindNext);
			this.Controls.Add(this.labelStringRef);
			this.Controls.Add(this.labelSearch);
			this.Controls.Add(this.textBoxSearchTerm);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonClear);
			this.Controls.Add(this.textBox1);
			this.Name = "EditStringRefForm";
			this.Load += new System.EventHandler(this.EditStringRefForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			this.m_uiStringRef = 0;
			this.m_bUseStringRef = false;
			this.textBox1.Text = System.String.Empty;
		}

		/// <summary>
		/// Empty because the button's DialogResult already closes the dialog; the caller then reads
		/// StringRef and UseStringRef.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{		
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
		}

		private void buttonFindNext_Click(object sender, System.EventArgs e)
		{
			using( OEIWaitCursor c = new OEIWaitCursor() )
			{
				uint uiStart = 0;

				if( m_bUseStringRef )
					uiStart = m_uiStringRef;

				string sTerm = textBoxSearchTerm.Text.ToLower();

				for( uint i= 1; i < IO.TalkTable.TalkTable.Instance.Count; i++ )
				{
					// The search starts one past the current reference and wraps. With Count 10
					// and a start of 8 it visits 9, 0, 1 … 7, so the start itself is never tested,
					// and with fewer than two entries nothing is.
					uint uiIndex = ( uiStart + i ) % ( uint )IO.TalkTable.TalkTable.Instance.Count;
					// Both sides are lowered, so the match ignores case; an empty term matches the
					// first entry visited.
					if( IO.TalkTable.TalkTable.Instance[uiIndex].String.ToLower().Contains( sTerm ) )
					{
						// Setting the text runs textBox1_TextChanged, which stores the hit as the
						// reference, so the next search continues from here. The hit is a raw table
						// index, so the custom box is cleared first.
						checkBoxCustom.Checked = false;
						textBox1.Text = uiIndex.ToString();
						return;
					}
				}

				MessageBox.Show( RMManager.Instance[typeof(EditStringRefForm)].GetString("ES_MessageBox_FindStringRefFailed"), 
					RMManager.Instance[typeof(EditStringRefForm)].GetString("ES_Generic_Caption"), 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk );
			}
		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
			if( textBox1.Text != System.String.Empty )
			{
				// Text that is not a uint parses to 0, so with the box unchecked both "abc" and
				// "0" drop the reference and empty the preview.
				uint.TryParse( textBox1.Text, out m_uiStringRef );

				if( checkBoxCustom.Checked )
					m_uiStringRef = IO.TalkTable.TalkTable.Instance.ConvertCustomID( m_uiStringRef );

				this.m_bUseStringRef = ( this.m_uiStringRef != 0 );
			}
			else
			{
				this.m_uiStringRef = 0;
				this.m_bUseStringRef = false;
			}

			if( !m_bUseStringRef )
			{
				textBox3.Text = string.Empty;
				return;
			}

			textBox3.Text = IO.TalkTable.TalkTable.Instance[ m_uiStringRef ].String;
		}

		private void checkBoxCustom_CheckedChanged(object sender, System.EventArgs e)
		{
			// Re-running the handler on the unchanged text applies or removes the custom-ID
			// conversion.
			textBox1_TextChanged( sender, e );
		}
	}
}
