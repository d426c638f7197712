namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// What a terrain brush or modification does.
	/// </summary>
	public enum TerrainModificationType
	{
		Raise,
		Lower,
		Smooth,
		Noise,
		Height,
		Texture,
		FillTexture,
		Color,
		Passable,
		NotPassable,
		Grass,
		NoGrass,
		Water,
		NoWater,
		WaterMask,
		WE,
		WEAmount,
	}
}
