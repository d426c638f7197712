using System;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Math constants in the engine's single precision.
	/// </summary>
	public static class AuroraMath
	{
		public const float PI = (float)Math.PI;
	}
}
