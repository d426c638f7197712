/*
 * A Windows Forms control that lists verification results, each with an icon for its type, and
 * lets the user copy, save or clear them. Other threads can call AddResult, because it hands the
 * work to the list's UI thread through Invoke, and ReallyAddResult then stores the type in the
 * item's Tag. GetErrorText reads the type back from the Tag to prefix each line with Warning,
 * Error or Information. Copying and Ctrl+C use only the selected rows, while Save writes every row
 * to a text file. Double-clicking a row takes the text after its first colon and asks open script
 * viewers to show it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using IxvaBex.Plugins;
using IxvaBex.NWN2.Views;

namespace IxvaBex.NWN2.UI
{
	public class NWN2VerifyOutputControl : System.Windows.Forms.UserControl, IxvaBex.Plugins.INWN2VerifyOutput, DaltaVex.UI.IClipboardSupport
	{
        #region DaltaVex.UI.IClipboardSupport
        /// <summary>
        /// Returns whether or not this object currently supports copying.
        /// </summary>
        public bool CanCopy
        {
            get
            {
                // Copying needs at least one selected row, because Copy and Ctrl+C take only the
                // selection.
                return ( this.listView1.SelectedItems.Count > 0 );
            }
        }
        /// <summary>
        /// Returns whether or not this object currently supports pasting.
        /// </summary>
        public bool CanPaste
        {
            get
            {
                return false; //We cannot paste to this list!
            }
        }
        /// <summary>
        /// Returns whether or not this object currently supports cutting.
        /// </summary>
        public bool CanCut
        {
            get
            {
                return false; //We cannot cut from this list!
            }
        }
        #endregion
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnValue;
		private System.Windows.Forms.ImageList imageListIcons;
        private TD.SandBar.ToolBar toolBar1;

        /// <summary>
        /// Toolbar buttons wired to ClearVerifyOutput and to the save-to-file handler.
        /// </summary>
        private TD.SandBar.ButtonItem buttonClear;
        private TD.SandBar.ButtonItem buttonSave;
		private System.ComponentModel.IContainer components;

		public NWN2VerifyOutputControl()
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2VerifyOutputControl));
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnValue = new System.Windows.Forms.ColumnHeader();
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.buttonSave = new TD.SandBar.ButtonItem();
            this.buttonClear = new TD.SandBar.ButtonItem();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnValue});
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.Name = "listView1";
            this.listView1.SmallImageList = this.imageListIcons;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.DoubleClick += new System.EventHandler(this.ListView_DoubleClick);
            this.listView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyUp);
            // 
            // columnValue
            // 
            this.columnValue.Text = IxvaBexResources.Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_ReceivesInterfaceProjectedTextures;
            resources.ApplyResources(this.columnValue, "columnValue");
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.White;
            this.imageListIcons.Images.SetKeyName(0, "");
            this.imageListIcons.Images.SetKeyName(1, "");
            this.imageListIcons.Images.SetKeyName(2, "");
            // 
            // toolBar1
            // 
            this.toolBar1.Guid = new System.Guid("17adc3b8-bd65-4863-82fa-e57e7b0a4a6a");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonSave,
            this.buttonClear});
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Name = "toolBar1";
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Activate += new System.EventHandler(this.buttonSave_Activate);
            // 
            // buttonClear
            // 
            this.buttonClear.BeginGroup = true;
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Activate += new System.EventHandler(this.buttonClear_Activate);
            // 
            // NWN2VerifyOutputControl
            // 
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.toolBar1);
            this.Name = "NWN2VerifyOutputControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

		}
		#endregion

		#region INWN2VerifyOutput Members
		delegate void AddResultDelegate( NWN2VerifyOutputType cType, string sResult );

		/// <summary>
		/// Control.Invoke runs ReallyAddResult on the thread that owns the list and waits for it to
		/// finish, so callers on worker threads don't touch the ListView directly.
		/// </summary>
		public void AddResult( NWN2VerifyOutputType cType, string sResult ) 
		{
			this.listView1.Invoke( new AddResultDelegate( ReallyAddResult ), new object[]{cType, sResult} );
		}

		private void ReallyAddResult( NWN2VerifyOutputType cType, string sResult ) 
		{
			ListViewItem item = new ListViewItem();
			item.Text = sResult;
			// The enum's numeric value picks the icon, so each result type needs a matching image
			// in imageListIcons, which holds three.
			item.ImageIndex = (int)cType;
			// GetErrorText casts this Tag back to NWN2VerifyOutputType to choose the line prefix.
			item.Tag = cType;
			this.listView1.Items.Add(item);

            //Make sure the column header is wide enough to accomodate text..
            if( this.listView1.Columns[0].Width < this.listView1.ClientSize.Width )
            {
                // Widens the single column to the visible width whenever it is narrower, and never
                // shrinks it. For example, a 120 pixel column in a 300 pixel wide list becomes
                // 300.
                this.listView1.Columns[0].Width = this.listView1.ClientSize.Width;
            }
		}

		#endregion

        #region INWN2VerifyOutput Members

        public void ClearVerifyOutput()
        {
            this.listView1.Items.Clear();
        }

        #endregion

        #region IClipboardSupport Members

        public void Copy()
        {
            // The second argument keeps the text on the clipboard after the application exits.
            Clipboard.SetDataObject( GetErrorText().ToString(), true );
        }

        /// <summary>
        /// Left empty, and CanCut and CanPaste return false, so these stay unused.
        /// </summary>
        public void Cut()
        {
        }

        public void Paste()
        {
        }

        #endregion

        private void buttonClear_Activate( object sender, EventArgs e )
        {
            this.ClearVerifyOutput();
        }

        private void listView1_KeyUp( object sender, KeyEventArgs e )
        {
            // Ctrl+C does the same as Copy. The bitwise test also accepts Ctrl with Shift or Alt
            // held.
            if( e.KeyCode == Keys.C && ( ( e.Modifiers & Keys.Control ) != 0 ) )
            {
                Clipboard.SetDataObject( GetErrorText().ToString(), true );
            }
        }

        private StringBuilder GetErrorText()
        {
            return GetErrorText( this.listView1.SelectedItems );
        }

        /// <summary>
        /// Builds one line per item, in collection order, as the type prefix followed by the result
        /// text and a newline. For example, an Error item with text "x" gives "Error: x". An item
        /// whose Tag is not one of the three known types throws.
        /// </summary>
        private StringBuilder GetErrorText( ICollection cListViewItems )
        {
            StringBuilder errorText = new StringBuilder();

            foreach( ListViewItem item in cListViewItems )
            {
                
                switch( ( NWN2VerifyOutputType )item.Tag )
                {
                    case NWN2VerifyOutputType.Warning:
                        errorText.Append( "Warning: " );
                        break;
                    case NWN2VerifyOutputType.Error:
                        errorText.Append( "Error: " );
                        break;
                    case NWN2VerifyOutputType.Information:
                        errorText.Append( "Information: " );
                        break;
                    default:
                        throw new System.Exception( "Unknown verify result type" );
                }
                
                errorText.Append( item.Text );
                errorText.Append( Environment.NewLine );
            }

            return errorText;
        }

        private void buttonSave_Activate( object sender, EventArgs e )
        {
            SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            // The localized filter label is followed by " (*.txt)|*.txt", so the dialog offers
            // only .txt files.
            dialog.Filter = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_TextFileFilter" ) + " (*.txt)|*.txt";

            if( dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
            {
                // Writes all rows, not just the selected ones.
                StringBuilder errorText = this.GetErrorText( this.listView1.Items );

                using( System.IO.StreamWriter file = new System.IO.StreamWriter( dialog.FileName ) )
                {
                    file.Write( errorText.ToString() );
                    file.Close();
                }
            }
        }

        private void ListView_DoubleClick(object sender, EventArgs e)
        {
            if (listView1.FocusedItem == null)
                return;
            else
            {
                // Takes the text after the first colon. With no colon, IndexOf returns -1 and the
                // whole text is kept. For example, "a: b" gives " b", which is trimmed to "b"
                // below.
                String resref = listView1.FocusedItem.Text.Substring(listView1.FocusedItem.Text.IndexOf(':') + 1);

                // The first open script viewer that accepts the string through FocusOnErrorString
                // is brought forward and the search stops. If none accepts it, the static
                // ShowScriptFromErrorString gets the string.
                foreach (INWN2Viewer viewer in IxvaBexMainForm.App.GetAllViewers())
                {
                    if (viewer is NWN2ScriptViewer)
                    {
                        NWN2ScriptViewer sv = (NWN2ScriptViewer)viewer;
                        if (sv.FocusOnErrorString(resref.Trim(), true))
                        {
                            IxvaBexMainForm.App.ShowResource(sv.Script);
                            return;
                        }
                    }
                }
                NWN2ScriptViewer.ShowScriptFromErrorString(resref.Trim());
            }
        }
    }
}
