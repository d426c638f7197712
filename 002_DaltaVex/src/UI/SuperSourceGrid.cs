using System.Windows.Forms;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Real;

namespace DaltaVex.UI
{
	/// <summary>
	/// An extension of the SourceGrid grid that adds helpers for numbering rows
	/// and appending blank rows.
	/// </summary>
	public class SuperSourceGrid : Grid
	{
		/// <summary>
		/// Populates the row header of this grid with an index number for each row.
		/// </summary>
		public void SetupRowHeaderNumbers()
		{
			// Row 0 is the column header row, so numbering starts one lower: with RowsCount 4,
			// rows 1 to 3 show 0 to 2.
			for ( int iRowIndex = 1; iRowIndex < RowsCount; iRowIndex++ )
			{
				base[ iRowIndex, 0 ] = new RowHeader( iRowIndex - 1 );
			}
		}

		/// <summary>
		/// Adds a row to the end of the grid, with all cells populated with empty strings.
		/// </summary>
		public void AddRow()
		{
			// Add the row
			this.Rows.Insert( RowsCount );

			// Determine the new index
			int	iNewRow = RowsCount - 1;

			// Set up the number
			this[ iNewRow, 0 ] = new RowHeader( iNewRow - 1 );

			// Set up the blank text entries
			for ( int iColumnIndex = 1; iColumnIndex < ColumnsCount; iColumnIndex++ )
			{
				this[ iNewRow, iColumnIndex ] = new Cell( "", typeof( string ) );
			}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SuperSourceGrid
			// 
			this.ResumeLayout(false);

		}
	}
}
