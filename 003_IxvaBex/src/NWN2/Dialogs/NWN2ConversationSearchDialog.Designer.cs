namespace IxvaBex.NWN2.Dialogs
{
	partial class NWN2ConversationSearchDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ConversationSearchDialog));
      this.label1 = new System.Windows.Forms.Label();
      this.textBoxSearchTerm = new System.Windows.Forms.TextBox();
      this.checkBoxCaseSensitive = new System.Windows.Forms.CheckBox();
      this.checkBoxRegularExpression = new System.Windows.Forms.CheckBox();
      this.buttonDoNext = new System.Windows.Forms.Button();
      this.checkBoxReplace = new System.Windows.Forms.CheckBox();
      this.textBoxReplace = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.buttonDoAll = new System.Windows.Forms.Button();
      this.buttonSkip = new System.Windows.Forms.Button();
      this.checkBoxWholeWords = new System.Windows.Forms.CheckBox();
      this.label3 = new System.Windows.Forms.Label();
      this.comboBoxSearchIn = new System.Windows.Forms.ComboBox();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // textBoxSearchTerm
      // 
      resources.ApplyResources(this.textBoxSearchTerm, "textBoxSearchTerm");
      this.textBoxSearchTerm.Name = "textBoxSearchTerm";
      this.textBoxSearchTerm.TextChanged += new System.EventHandler(this.textBoxSearchTerm_TextChanged);
      // 
      // checkBoxCaseSensitive
      // 
      resources.ApplyResources(this.checkBoxCaseSensitive, "checkBoxCaseSensitive");
      this.checkBoxCaseSensitive.Name = "checkBoxCaseSensitive";
      this.checkBoxCaseSensitive.CheckedChanged += new System.EventHandler(this.checkBoxCaseSensitive_CheckedChanged);
      // 
      // checkBoxRegularExpression
      // 
      resources.ApplyResources(this.checkBoxRegularExpression, "checkBoxRegularExpression");
      this.checkBoxRegularExpression.Name = "checkBoxRegularExpression";
      this.checkBoxRegularExpression.CheckedChanged += new System.EventHandler(this.checkBoxRegularExpression_CheckedChanged);
      // 
      // buttonDoNext
      // 
      resources.ApplyResources(this.buttonDoNext, "buttonDoNext");
      this.buttonDoNext.Name = "buttonDoNext";
      this.buttonDoNext.Click += new System.EventHandler(this.buttonFindNext_Click);
      // 
      // checkBoxReplace
      // 
      resources.ApplyResources(this.checkBoxReplace, "checkBoxReplace");
      this.checkBoxReplace.Name = "checkBoxReplace";
      this.checkBoxReplace.CheckedChanged += new System.EventHandler(this.checkBoxReplace_CheckedChanged);
      // 
      // textBoxReplace
      // 
      resources.ApplyResources(this.textBoxReplace, "textBoxReplace");
      this.textBoxReplace.Name = "textBoxReplace";
      this.textBoxReplace.TextChanged += new System.EventHandler(this.textBoxReplace_TextChanged);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // buttonDoAll
      // 
      resources.ApplyResources(this.buttonDoAll, "buttonDoAll");
      this.buttonDoAll.Name = "buttonDoAll";
      this.buttonDoAll.Click += new System.EventHandler(this.buttonReplaceAll_Click);
      // 
      // buttonSkip
      // 
      resources.ApplyResources(this.buttonSkip, "buttonSkip");
      this.buttonSkip.Name = "buttonSkip";
      this.buttonSkip.Click += new System.EventHandler(this.buttonSkip_Click);
      // 
      // checkBoxWholeWords
      // 
      resources.ApplyResources(this.checkBoxWholeWords, "checkBoxWholeWords");
      this.checkBoxWholeWords.Name = "checkBoxWholeWords";
      this.checkBoxWholeWords.CheckedChanged += new System.EventHandler(this.checkBoxWholeWords_CheckedChanged);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // comboBoxSearchIn
      // 
      this.comboBoxSearchIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxSearchIn.FormattingEnabled = true;
      this.comboBoxSearchIn.Items.AddRange(new object[] {
            resources.GetString("comboBoxSearchIn.Items"),
            resources.GetString("comboBoxSearchIn.Items1"),
            resources.GetString("comboBoxSearchIn.Items2")});
      resources.ApplyResources(this.comboBoxSearchIn, "comboBoxSearchIn");
      this.comboBoxSearchIn.Name = "comboBoxSearchIn";
      this.comboBoxSearchIn.SelectedIndexChanged += new System.EventHandler(this.comboBoxSearchIn_SelectedIndexChanged);
      // 
      // NWN2ConversationSearchDialog
      // 
      this.AcceptButton = this.buttonDoNext;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.label3);
      this.Controls.Add(this.comboBoxSearchIn);
      this.Controls.Add(this.checkBoxWholeWords);
      this.Controls.Add(this.buttonSkip);
      this.Controls.Add(this.buttonDoAll);
      this.Controls.Add(this.textBoxReplace);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.checkBoxReplace);
      this.Controls.Add(this.buttonDoNext);
      this.Controls.Add(this.checkBoxRegularExpression);
      this.Controls.Add(this.checkBoxCaseSensitive);
      this.Controls.Add(this.textBoxSearchTerm);
      this.Controls.Add(this.label1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "NWN2ConversationSearchDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.TopMost = true;
      this.VisibleChanged += new System.EventHandler(this.NWN2ConversationSearchDialog_VisibleChanged);
      this.Load += new System.EventHandler(this.NWN2ConversationSearchDialog_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxSearchTerm;
		private System.Windows.Forms.CheckBox checkBoxCaseSensitive;
		private System.Windows.Forms.CheckBox checkBoxRegularExpression;
		private System.Windows.Forms.Button buttonDoNext;
		private System.Windows.Forms.CheckBox checkBoxReplace;
		private System.Windows.Forms.TextBox textBoxReplace;
		private System.Windows.Forms.Label label2;
		private int m_cIndex;
		private string curConvoName;
		private System.Windows.Forms.Button buttonDoAll;
		private System.Windows.Forms.Button buttonSkip;
		private System.Windows.Forms.CheckBox checkBoxWholeWords;
		private static IxvaBex.NWN2.Dialogs.NWN2ConversationSearchDialog ms_cSearchDialog = null;
		private System.Text.RegularExpressions.Regex ms_cRegex;
		private GlacialComponents.Controls.GlacialTreeList.GTLTreeNode m_cLastFound = null;
		private IxvaBex.NWN2.Views.NWN2ConversationViewer m_cViewer = null;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBoxSearchIn;
	}
}
