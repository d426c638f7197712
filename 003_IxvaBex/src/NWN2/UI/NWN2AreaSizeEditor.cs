/*
 * Dialog for growing or shrinking an area by whole units on each of its four sides. The caller
 * sets AreaSize and HasTerrain. The user changes the north, east, south and west offsets with step
 * buttons or by typing, and after OK the caller reads NewSize and the four offsets. Every change
 * goes through VerifyAreaSize, which recomputes NewSize from the old size plus the offsets and
 * clamps it. The step buttons only write the text boxes, whose TextChanged handlers then refresh
 * the size labels. With terrain, steps are 4 and sizes round to multiples of 4.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvaBex.NWN2.UI
{
	/// <summary>
	/// Summary description for NWN2AreaSizeEditor.
	/// </summary>
	public class NWN2AreaSizeEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelCurrentSizeText;
		private System.Windows.Forms.Label labelNewSizeText;
		private System.Windows.Forms.Label labelCurrentSize;
		private System.Windows.Forms.Label labelNewSize;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button buttonEastInc;
        private System.Windows.Forms.Button buttonEastDec;
        private System.Windows.Forms.Button buttonWestDec;
        private System.Windows.Forms.Button buttonWestInc;
        private System.Windows.Forms.Button buttonNorthDec;
        private System.Windows.Forms.Button buttonNorthInc;
        private System.Windows.Forms.Button buttonSouthDec;
        private System.Windows.Forms.Button buttonSouthInc;
        private System.Windows.Forms.TextBox textBoxWest;
        private System.Windows.Forms.TextBox textBoxSouth;
        private System.Windows.Forms.TextBox textBoxEast;
        private System.Windows.Forms.TextBox textBoxNorth;

        /// <summary>
        /// When true, the step buttons move by 4 and VerifyAreaSize rounds the new size up to a
        /// multiple of 4.
        /// </summary>
        private bool bTerrain = false;
        private Size cOldSize = new Size(0, 0);
        /// <summary>
        /// Derived value, rewritten by every VerifyAreaSize call; nothing sets it from user input
        /// directly.
        /// </summary>
        private Size cNewSize = new Size(0, 0);
        /// <summary>
        /// Offsets in area units added to the original size on each side; positive grows that side
        /// and negative shrinks it.
        /// </summary>
        private int iNorth = 0;
        private int iEast = 0;
        private int iSouth = 0;
        private int iWest = 0;

        public Size AreaSize
        {
            get { return cOldSize; }
            // VerifyAreaSize runs with whatever bTerrain holds at this moment, so setting
            // HasTerrain after AreaSize does not recompute NewSize until the next offset change.
            set
            {
                cOldSize = value;
                VerifyAreaSize();
                UpdateSizeStrings();
            }
        }
        public Size NewSize
        {
            get { return cNewSize; }
        }
        public int North
        {
            get { return iNorth; }
        }
        public int East
        {
            get { return iEast; }
        }
        public int West
        {
            get { return iWest; }
        }
        public int South
        {
            get { return iSouth; }
        }
        public bool HasTerrain
        {
            set { bTerrain = value; }
        }

		#region Constructor
		public NWN2AreaSizeEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2AreaSizeEditor));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonEastInc = new System.Windows.Forms.Button();
			this.buttonEastDec = new System.Windows.Forms.Button();
			this.buttonWestDec = new System.Windows.Forms.Button();
			this.buttonWestInc = new System.Windows.Forms.Button();
			this.buttonNorthDec = new System.Windows.Forms.Button();
			this.buttonNorthInc = new System.Windows.Forms.Button();
			this.buttonSouthDec = new System.Windows.Forms.Button();
			this.buttonSouthInc = new System.Windows.Forms.Button();
			this.textBoxWest = new System.Windows.Forms.TextBox();
			this.textBoxSouth = new System.Windows.Forms.TextBox();
			this.textBoxEast = new System.Windows.Forms.TextBox();
			this.textBoxNorth = new System.Windows.Forms.TextBox();
			this.labelNewSize = new System.Windows.Forms.Label();
			this.labelCurrentSize = new System.Windows.Forms.Label();
			this.labelNewSizeText = new System.Windows.Forms.Label();
			this.labelCurrentSizeText = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Controls.Add(this.buttonEastInc);
			this.groupBox1.Controls.Add(this.buttonEastDec);
			this.groupBox1.Controls.Add(this.buttonWestDec);
			this.groupBox1.Controls.Add(this.buttonWestInc);
			this.groupBox1.Controls.Add(this.buttonNorthDec);
			this.groupBox1.Controls.Add(this.buttonNorthInc);
			this.groupBox1.Controls.Add(this.buttonSouthDec);
			this.groupBox1.Controls.Add(this.buttonSouthInc);
			this.groupBox1.Controls.Add(this.textBoxWest);
			this.groupBox1.Controls.Add(this.textBoxSouth);
			this.groupBox1.Controls.Add(this.textBoxEast);
			this.groupBox1.Controls.Add(this.textBoxNorth);
			this.groupBox1.Controls.Add(this.labelNewSize);
			this.groupBox1.Controls.Add(this.labelCurrentSize);
			this.groupBox1.Controls.Add(this.labelNewSizeText);
			this.groupBox1.Controls.Add(this.labelCurrentSizeText);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel1.Controls.Add(this.label1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonEastInc
			// 
			resources.ApplyResources(this.buttonEastInc, "buttonEastInc");
			this.buttonEastInc.Name = "buttonEastInc";
			this.buttonEastInc.Click += new System.EventHandler(this.buttonEastInc_Click);
			// 
			// buttonEastDec
			// 
			resources.ApplyResources(this.buttonEastDec, "buttonEastDec");
			this.buttonEastDec.Name = "buttonEastDec";
			this.buttonEastDec.Click += new System.EventHandler(this.buttonEastDec_Click);
			// 
			// buttonWestDec
			// 
			resources.ApplyResources(this.buttonWestDec, "buttonWestDec");
			this.buttonWestDec.Name = "buttonWestDec";
			this.buttonWestDec.Click += new System.EventHandler(this.buttonWestDec_Click);
			// 
			// buttonWestInc
			// 
			resources.ApplyResources(this.buttonWestInc, "buttonWestInc");
			this.buttonWestInc.Name = "buttonWestInc";
			this.buttonWestInc.Click += new System.EventHandler(this.buttonWestInc_Click);
			// 
			// buttonNorthDec
			// 
			resources.ApplyResources(this.buttonNorthDec, "buttonNorthDec");
			this.buttonNorthDec.Name = "buttonNorthDec";
			this.buttonNorthDec.Click += new System.EventHandler(this.buttonNorthDec_Click);
			// 
			// buttonNorthInc
			// 
			resources.ApplyResources(this.buttonNorthInc, "buttonNorthInc");
			this.buttonNorthInc.Name = "buttonNorthInc";
			this.buttonNorthInc.Click += new System.EventHandler(this.buttonNorthInc_Click);
			// 
			// buttonSouthDec
			// 
			resources.ApplyResources(this.buttonSouthDec, "buttonSouthDec");
			this.buttonSouthDec.Name = "buttonSouthDec";
			this.buttonSouthDec.Click += new System.EventHandler(this.buttonSouthDec_Click);
			// 
			// buttonSouthInc
			// 
			resources.ApplyResources(this.buttonSouthInc, "buttonSouthInc");
			this.buttonSouthInc.Name = "buttonSouthInc";
			this.buttonSouthInc.Click += new System.EventHandler(this.buttonSouthInc_Click);
			// 
			// textBoxWest
			// 
			resources.ApplyResources(this.textBoxWest, "textBoxWest");
			this.textBoxWest.Name = "textBoxWest";
			this.textBoxWest.TextChanged += new System.EventHandler(this.textBoxWest_TextChanged);
			// 
			// textBoxSouth
			// 
			resources.ApplyResources(this.textBoxSouth, "textBoxSouth");
			this.textBoxSouth.Name = "textBoxSouth";
			this.textBoxSouth.TextChanged += new System.EventHandler(this.textBoxSouth_TextChanged);
			// 
			// textBoxEast
			// 
			resources.ApplyResources(this.textBoxEast, "textBoxEast");
			this.textBoxEast.Name = "textBoxEast";
			this.textBoxEast.TextChanged += new System.EventHandler(this.textBoxEast_TextChanged);
			// 
			// textBoxNorth
			// 
			resources.ApplyResources(this.textBoxNorth, "textBoxNorth");
			this.textBoxNorth.Name = "textBoxNorth";
			this.textBoxNorth.TextChanged += new System.EventHandler(this.textBoxNorth_TextChanged);
			// 
			// labelNewSize
			// 
			resources.ApplyResources(this.labelNewSize, "labelNewSize");
			this.labelNewSize.Name = "labelNewSize";
			// 
			// labelCurrentSize
			// 
			resources.ApplyResources(this.labelCurrentSize, "labelCurrentSize");
			this.labelCurrentSize.Name = "labelCurrentSize";
			// 
			// labelNewSizeText
			// 
			resources.ApplyResources(this.labelNewSizeText, "labelNewSizeText");
			this.labelNewSizeText.Name = "labelNewSizeText";
			// 
			// labelCurrentSizeText
			// 
			resources.ApplyResources(this.labelCurrentSizeText, "labelCurrentSizeText");
			this.labelCurrentSizeText.Name = "labelCurrentSizeText";
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// NWN2AreaSizeEditor
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NWN2AreaSizeEditor";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

        #region Event Handlers
        /// <summary>
        /// All eight step handlers follow the same pattern: save the offset, step it, and restore
        /// it if the resulting width or height would leave 1..32. For example, old width 28 with
        /// west 0 and east 4 gives 32 and is accepted, but one more step to east 5 gives 33, so
        /// east goes back to 4.
        /// </summary>
        private void buttonEastInc_Click(object sender, EventArgs e)
        {
            int iTempEast = iEast;
            if (bTerrain)
                iEast += 4;
            else
                iEast++;
            if (32 < (iWest + iEast) + cOldSize.Width)
            {
                iEast = iTempEast;
                return;
            }
            VerifyAreaSize();
            // Setting the text raises textBoxEast_TextChanged, which reparses the value and
            // refreshes the size labels; this handler does not call UpdateSizeStrings itself.
            textBoxEast.Text = iEast.ToString();
        }
        private void buttonEastDec_Click(object sender, EventArgs e)
        {
            int iTempEast = iEast;
            if (bTerrain)
                iEast -= 4;
            else
                iEast--;
            // Shrinking is refused once the old width plus both offsets drops below 1. With old
            // width 4 and no offsets, a terrain step of 4 would give 0, so it is undone.
            if (1 > (iWest + iEast) + cOldSize.Width)
            {
                iEast = iTempEast;
                return;
            }
            VerifyAreaSize();
            textBoxEast.Text = iEast.ToString();
        }
        private void buttonSouthInc_Click(object sender, EventArgs e)
        {
            int iTempSouth = iSouth;
            if (bTerrain)
                iSouth += 4;
            else
                iSouth++;
            if (32 < (iNorth + iSouth) + cOldSize.Height)
            {
                iSouth = iTempSouth;
                return;
            }
            VerifyAreaSize();
            textBoxSouth.Text = iSouth.ToString();
        }
        private void buttonSouthDec_Click(object sender, EventArgs e)
        {
            int iTempSouth = iSouth;
            if (bTerrain)
                iSouth -= 4;
            else
                iSouth--;
            // Same lower bound as the east and west handlers, checked on the height with the north
            // and south offsets.
            if (1 > (iSouth + iNorth) + cOldSize.Height)
            {
                iSouth = iTempSouth;
                return;
            }
            VerifyAreaSize();
            textBoxSouth.Text = iSouth.ToString();
        }
        private void buttonWestInc_Click(object sender, EventArgs e)
        {
            int iTempWest = iWest;
            if (bTerrain)
                iWest += 4;
            else
                iWest++;
            if (32 < (iWest + iEast) + cOldSize.Width)
            {
                iWest = iTempWest;
                return;
            }
            VerifyAreaSize();
            textBoxWest.Text = iWest.ToString();
        }
        private void buttonWestDec_Click(object sender, EventArgs e)
        {
            int iTempWest = iWest;
            if (bTerrain)
                iWest -= 4;
            else
                iWest--;
            if (1 > (iWest + iEast) + cOldSize.Width)
            {
                iWest = iTempWest;
                return;
            }
            VerifyAreaSize();
            textBoxWest.Text = iWest.ToString();
        }
        private void buttonNorthInc_Click(object sender, EventArgs e)
        {
            int iTempNorth = iNorth;
            if (bTerrain)
                iNorth += 4;
            else
                iNorth++;
            // Same upper bound of 32 as the south handler, applied after the north step.
            if (32 < (iNorth + iSouth) + cOldSize.Height)
            {
                iNorth = iTempNorth;
                return;
            }
            VerifyAreaSize();
            textBoxNorth.Text = iNorth.ToString();
        }
        private void buttonNorthDec_Click(object sender, EventArgs e)
        {
            int iTempNorth = iNorth;
            if (bTerrain)
                iNorth -= 4;
            else
                iNorth--;
            if (1 > (iNorth + iSouth) + cOldSize.Height)
            {
                iNorth = iTempNorth;
                return;
            }
            VerifyAreaSize();
            textBoxNorth.Text = iNorth.ToString();
        }
        private void textBoxNorth_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Typed values are not checked against the bounds the buttons enforce.
                // VerifyAreaSize clamps only NewSize, so the offset itself is kept exactly as
                // typed.
                iNorth = Int32.Parse(textBoxNorth.Text);
                this.VerifyAreaSize();
                this.UpdateSizeStrings();
            }
            catch (FormatException)
            {
                // Empty or non-numeric text is replaced by 0. That raises TextChanged again, which
                // then parses cleanly and resets this offset to zero.
                this.textBoxNorth.Text = "0";
            }
        }
        private void textBoxWest_TextChanged(object sender, EventArgs e)
        {
            try
            {
                iWest = Int32.Parse(textBoxWest.Text);
                this.VerifyAreaSize();
                this.UpdateSizeStrings();
            }
            catch (FormatException)
            {
                this.textBoxWest.Text = "0";
            }
        }
        private void textBoxEast_TextChanged(object sender, EventArgs e)
        {
            try
            {
                iEast = Int32.Parse(textBoxEast.Text);
                this.VerifyAreaSize();
                this.UpdateSizeStrings();
            }
            catch (FormatException)
            {
                this.textBoxEast.Text = "0";
            }
        }
        private void textBoxSouth_TextChanged(object sender, EventArgs e)
        {
            try
            {
                iSouth = Int32.Parse(textBoxSouth.Text);
                this.VerifyAreaSize();
                this.UpdateSizeStrings();
            }
            catch (FormatException)
            {
                this.textBoxSouth.Text = "0";
            }
        }
        /// <summary>
        /// Shows the old and new size as "W x H". It must run after VerifyAreaSize so that the new
        /// size is current.
        /// </summary>
        private void UpdateSizeStrings()
        {
            labelCurrentSize.Text = cOldSize.Width.ToString() + " x " + cOldSize.Height.ToString();
            labelNewSize.Text = cNewSize.Width.ToString() + " x " + cNewSize.Height.ToString();
        }
        private void VerifyAreaSize()
        {
            // The new width is the old width plus the west and east offsets; the height adds the
            // north and south offsets.
            cNewSize.Width = cOldSize.Width + iWest + iEast;
            cNewSize.Height = cOldSize.Height + iNorth + iSouth;

            if (bTerrain)
            {
                // Rounds up to the next multiple of 4, then clamps to 4..32. For example, old
                // width 8 with west 1 and east 2 gives 11; 11 / 4 is 2.75, the ceiling is 3, so
                // the width becomes 12.
                int iWidth = (int)Math.Ceiling(cNewSize.Width / (float)(4.0f)) * 4;
                int iHeight = (int)Math.Ceiling(cNewSize.Height / (float)(4.0f)) * 4;
               
                iWidth = Math.Max(Math.Min(32, iWidth), 4);
                iHeight = Math.Max(Math.Min(32, iHeight), 4);

                cNewSize.Width = iWidth;
                cNewSize.Height = iHeight;
            }
            else
            {
                // Without terrain the size is only clamped to 1..32, with no rounding.
                cNewSize.Width = Math.Max(1, Math.Min(32, cNewSize.Width));
                cNewSize.Height = Math.Max(1, Math.Min(32, cNewSize.Height));
            }
        }
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets the caller read OK or Cancel after ShowDialog
            // returns.
            DialogResult = DialogResult.OK;
            this.Close();
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion
	}
}
