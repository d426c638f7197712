/*
 * Plain counts and sizes that GFFSaveFileData uses to size its arrays.
 */
namespace DaltaVex.IO.GFF
{
	internal class GFFSaveFileMetrics
	{
		public int StructCount;
		public int FieldCount;
		public int LabelCount;
		public int FieldDataSize;
		public int FieldIndicesSize;
		public int ListIndicesSize;
	}
}
