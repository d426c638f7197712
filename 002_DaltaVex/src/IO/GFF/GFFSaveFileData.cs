/*
 * Allocates the arrays for the flattened structs, fields, labels and raw data, each sized from a
 * GFFSaveFileMetrics, while the six index and pointer fields start at 0.
 */
using System.Runtime.CompilerServices;

namespace DaltaVex.IO.GFF
{
	internal class GFFSaveFileData
	{
		public int StructIndex;
		public int FieldIndex;
		public int LabelIndex;
		public int FieldDataPointer;
		public int FieldIndicesPointer;
		public int ListIndicesPointer;
		public DaltaVex.IO.GFF.File.GFFIOStruct[] StructList;
		public DaltaVex.IO.GFF.File.GFFIOField[] FieldList;
		public DaltaVex.IO.GFF.File.GFFIOLabel[] LabelList;
		public byte[] FieldData;
		public uint[] FieldIndicesData;
		public byte[] ListIndicesData;

		internal GFFSaveFileData(GFFSaveFileMetrics cMetrics)
		{
			this.StructList = new DaltaVex.IO.GFF.File.GFFIOStruct[cMetrics.StructCount];
			this.FieldList = new DaltaVex.IO.GFF.File.GFFIOField[cMetrics.FieldCount];
			this.LabelList = new DaltaVex.IO.GFF.File.GFFIOLabel[cMetrics.LabelCount];
			this.FieldData = new byte[cMetrics.FieldDataSize];
			// The size is divided by four because each uint entry takes four bytes, so 12 gives 3
			// entries and 14 also gives 3.
			this.FieldIndicesData = new uint[cMetrics.FieldIndicesSize / 4];
			this.ListIndicesData = new byte[cMetrics.ListIndicesSize];
		}
	}
}
