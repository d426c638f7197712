/*
 * Editor mouse modes numbered 0 to 12, starting with SelectObjects at 0.
 */
namespace IxvaBex.NWN2.Views
{
	public enum MouseMode
	{
		SelectObjects = 0,
		PaintObjects,
		MoveObjects,
		SetStartLocation,
		SelectTerrain,
		PaintTerrain,
		MoveTerrain,
		PaintPolygon,
		PaintSpawnPoint,
		SelectCameras,
		SelectTiles,
		CreateTransition,
		EyeDropTerrain
	}
}
