/*
 * Event data naming which kind of appearance change an armor or accessory object reports through
 * its Changed handlers.
 */
using System;

namespace IxvaBex.NWN2.Data.Templates
{
	public class AppearanceChangeEventArgs : EventArgs
	{
		public AppearanceChangeType ChangeType;

		public AppearanceChangeEventArgs(AppearanceChangeType eType)
		{
			ChangeType = eType;
		}
	}
}
