/*
 * Twelve adjustment commands, numbered 0 to 11, in opposite pairs for moving, rotating and
 * twisting.
 */
namespace IxvaBex.NWN2.Views
{
	public enum AdjustmentControl
	{
		MoveLeft		= 0,
		MoveRight		= 1,
		MoveForward		= 2,
		MoveBack		= 3,
		MoveUp			= 4,
		MoveDown		= 5,
		RotateLeft		= 6,
		RotateRight		= 7,
		RotateUp		= 8,
		RotateDown		= 9,
		TwistLeft		= 10,
		TwistRight		= 11
	}
}
