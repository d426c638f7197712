/*
 * Lets a property grid edit a TwoDAReferenceCollection through a modal check-box dialog. EditValue
 * looks up the collection's 2DA file through TwoDAManager and builds one TwoDAReference for each
 * row of the collection's column. It checks in advance the rows the old collection already holds.
 * After OK it returns a new collection with the same file, column and string-ref flag, filled from
 * the checked entries. After Cancel, or when there is no collection or editor service, the old
 * value comes back unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using OEILocalization;

namespace DaltaVex.IO.TwoDA
{
	/// <summary>
	/// Edits a TwoDAReferenceCollection in a dialog that lists every row of the collection's 2DA
	/// column with a check box; the checked rows make the new collection.
	/// </summary>
	public class TwoDAReferenceCollectionUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// Modal makes the property grid show an ellipsis button whose click calls EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			TwoDAReferenceCollection cOld = value as TwoDAReferenceCollection;
			IWindowsFormsEditorService cService = provider == null ? null : provider.GetService( typeof(IWindowsFormsEditorService) ) as IWindowsFormsEditorService;
			// The dialog can only be shown through the editor service, so without it (or for a
			// value of another type) nothing is edited.
			if( cOld == null || cService == null )
				return value;

			TwoDAFile cFile = TwoDAManager.Instance.Get( cOld.TwoDAFilename );
			// A file that TwoDAManager cannot supply counts as zero rows, so the list is empty and
			// OK returns an empty collection.
			int iRows = cFile == null ? 0 : cFile.RowCount;

			using( Form cForm = new Form() )
			{
				CheckedListBox cList = new CheckedListBox();
				cList.CheckOnClick = true;
				cList.Dock = DockStyle.Fill;
				for( int iRow = 0; iRow < iRows; iRow++ )
				{
					TwoDAReference cRef = new TwoDAReference( cOld.TwoDAFilename, cOld.ColumnName, cOld.IsColumnStringRef, iRow );
					// A row starts checked when the old collection already has a reference for it:
					// if the old collection holds rows 2 and 5 of a 10-row file, items 2 and 5
					// start checked.
					cList.Items.Add( cRef, cOld.GetReferenceByRowIndex( iRow ) != null );
				}

				Button cOK = new Button();
				cOK.Text = RMManager.GetString( GetType(), "ES_Generic_MessageBox_OK" );
				cOK.DialogResult = DialogResult.OK;
				cOK.Dock = DockStyle.Right;
				Button cCancel = new Button();
				cCancel.Text = RMManager.GetString( GetType(), "ES_Generic_MessageBox_Cancel" );
				cCancel.DialogResult = DialogResult.Cancel;
				cCancel.Dock = DockStyle.Right;
				Panel cButtons = new Panel();
				// The extra 8 pixels match the 4-pixel padding above and below the buttons.
				cButtons.Height = cOK.Height + 8;
				cButtons.Padding = new Padding( 4 );
				cButtons.Dock = DockStyle.Bottom;
				cButtons.Controls.Add( cOK );
				cButtons.Controls.Add( cCancel );

				// The title prefers the grid's display name for the property and falls back to the
				// column name.
				cForm.Text = context != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.DisplayName : cOld.ColumnName;
				cForm.Size = new Size( 320, 420 );
				cForm.StartPosition = FormStartPosition.CenterParent;
				cForm.MinimizeBox = false;
				cForm.MaximizeBox = false;
				cForm.ShowInTaskbar = false;
				cForm.Controls.Add( cList );
				cForm.Controls.Add( cButtons );
				cForm.AcceptButton = cOK;
				cForm.CancelButton = cCancel;

				// The new collection is built only after OK; any other result keeps the old one.
				if( cService.ShowDialog( cForm ) != DialogResult.OK )
					return value;

				TwoDAReferenceCollection cNew = new TwoDAReferenceCollection( cOld.TwoDAFilename, cOld.ColumnName, cOld.IsColumnStringRef );
				// CheckedItems follows list order, so the new collection holds its references in
				// row order.
				foreach( TwoDAReference cRef in cList.CheckedItems )
					cNew.Add( cRef );
				return cNew;
			}
		}
	}
}
