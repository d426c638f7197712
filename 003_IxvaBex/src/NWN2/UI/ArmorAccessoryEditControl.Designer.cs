namespace IxvaBex.NWN2.UI.PropertyTabs
{
	partial class ArmorAccessoryEditControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArmorAccessoryEditControl));
            this.label1 = new System.Windows.Forms.Label();
            this.tintButtonSet1 = new DaltaVex.UI.TintButtonSet();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tintButtonSet1
            // 
            resources.ApplyResources(this.tintButtonSet1, "tintButtonSet1");
            this.tintButtonSet1.Name = "tintButtonSet1";
            this.tintButtonSet1.Size = new System.Drawing.Size(132, 20);
            this.tintButtonSet1.TabIndex = 1;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // ArmorAccessoryEditControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tintButtonSet1);
            this.Controls.Add(this.label1);
            this.Name = "ArmorAccessoryEditControl";
            this.Load += new System.EventHandler(this.ArmorAccessoryEditControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.Label label1;
        private DaltaVex.UI.TintButtonSet tintButtonSet1;
        private System.Windows.Forms.Panel panel1;
	}
}
