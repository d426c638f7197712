/*
 * Lets the user pick processor plugins and the resources they will process. Load lists every
 * loaded plugin that implements INWN2ProcessorPlugin, wrapped in a ProcessorItem and checked in
 * advance. OK copies the checked plugins into ProcessorsToRun and closes the dialog.
 * ResourcesToProcess is read straight from the resource set builder control, so it reflects that
 * control's current state.
 */
using System;
using System.Windows.Forms;

using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.UI;
using IxvaBex.Plugins;
using OEILocalization;

namespace IxvaBex.NWN2.Dialogs
{
	/// <summary>
	/// Chooses which processor plugins to run and which resources they process. The caller reads
	/// ProcessorsToRun and ResourcesToProcess after OK.
	/// </summary>
	public class NWN2ProcessorDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelProcessors;
		private System.Windows.Forms.CheckedListBox checkedListProcessors;
		private ResourceSetBuilderControl resourceSetBuilderControl1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// The collection is created once and stays empty until OK fills it.
		/// </summary>
		private NWN2PluginCollection m_cProcessorsToRun = new NWN2PluginCollection();

		/// <summary>
		/// The checked processor plugins, in list order.
		/// </summary>
		public NWN2PluginCollection ProcessorsToRun
		{
			get { return m_cProcessorsToRun; }
		}

		/// <summary>
		/// The resources chosen in the builder; each is an INWN2Exportable.
		/// </summary>
		public NWN2ExportableCollection ResourcesToProcess
		{
			get { return resourceSetBuilderControl1.Exportables; }
		}

		public NWN2ProcessorDialog()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelProcessors = new System.Windows.Forms.Label();
			this.checkedListProcessors = new System.Windows.Forms.CheckedListBox();
			this.resourceSetBuilderControl1 = new IxvaBex.NWN2.UI.ResourceSetBuilderControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelProcessors
			// 
			this.labelProcessors.Location = new System.Drawing.Point(12, 9);
			this.labelProcessors.Name = "labelProcessors";
			this.labelProcessors.Size = new System.Drawing.Size(300, 18);
			// 
			// checkedListProcessors
			// 
			this.checkedListProcessors.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.checkedListProcessors.CheckOnClick = true;
			this.checkedListProcessors.Location = new System.Drawing.Point(12, 30);
			this.checkedListProcessors.Name = "checkedListProcessors";
			this.checkedListProcessors.Size = new System.Drawing.Size(560, 94);
			// 
			// resourceSetBuilderControl1
			// 
			this.resourceSetBuilderControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.resourceSetBuilderControl1.Location = new System.Drawing.Point(12, 132);
			this.resourceSetBuilderControl1.Name = "resourceSetBuilderControl1";
			this.resourceSetBuilderControl1.Size = new System.Drawing.Size(560, 300);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOK.Location = new System.Drawing.Point(416, 442);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(497, 442);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			// 
			// NWN2ProcessorDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(584, 477);
			this.Controls.Add(this.labelProcessors);
			this.Controls.Add(this.checkedListProcessors);
			this.Controls.Add(this.resourceSetBuilderControl1);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.MinimizeBox = false;
			this.Name = "NWN2ProcessorDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.NWN2ProcessorDialog_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Lists every loaded processor plugin, all checked.
		/// </summary>
		private void NWN2ProcessorDialog_Load(object sender, EventArgs e)
		{
			this.Text = RMManager.GetString(GetType(), "ES_NWN2ProcessorDialog_Title");
			this.labelProcessors.Text = RMManager.GetString(GetType(), "ES_NWN2ProcessorDialog_Processors");
			this.buttonOK.Text = RMManager.GetString(GetType(), "ES_Generic_OK");
			this.buttonCancel.Text = RMManager.GetString(GetType(), "ES_Generic_Cancel");

			checkedListProcessors.Items.Clear();
			// IxvaBexMainForm.PluginHost must be set before this dialog loads, since it is used
			// without a null check.
			foreach (INWN2Plugin cPlugin in IxvaBexMainForm.PluginHost.Plugins)
			{
				if (cPlugin is INWN2ProcessorPlugin)
				{
					checkedListProcessors.Items.Add(new ProcessorItem(cPlugin), true);
				}
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// The collection is cleared first so that it holds only the plugins checked at this
			// click.
			m_cProcessorsToRun.Clear();
			foreach (ProcessorItem cItem in checkedListProcessors.CheckedItems)
			{
				m_cProcessorsToRun.Add(cItem.Plugin);
			}
			// The OK button has no DialogResult of its own, so the dialog closes here, after the
			// collection is filled.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// A list entry that shows the plugin's display name.
		/// </summary>
		private class ProcessorItem
		{
			public readonly INWN2Plugin Plugin;

			public ProcessorItem(INWN2Plugin cPlugin)
			{
				Plugin = cPlugin;
			}

			public override string ToString()
			{
				// The CheckedListBox shows the entry by this text.
				return Plugin.DisplayName;
			}
		}
	}
}
