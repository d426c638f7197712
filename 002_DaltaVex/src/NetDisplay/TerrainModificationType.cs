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
		Grass,
		NoGrass,
		Water,
		NoWater,
		WaterMask,
		Passable,
		NotPassable,
		WE,
		WEAmount,
	}
}
