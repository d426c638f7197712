/*
 * Keeps a true/false flag for each Windows Forms key, starting at false.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace DaltaVex.Utils
{
	public class KeyMap : Hashtable
	{
		public bool this[ Keys cKey ]
		{
			get
			{
				return (bool)base[cKey];
			}
			set
			{
				base[cKey] = value;
			}
		}

		public KeyMap() : base()
		{
			System.Type cType = typeof( System.Windows.Forms.Keys );
			System.Reflection.FieldInfo[] cFields  = cType.GetFields();

			// Some Keys names share a value, and the Contains check stops Hashtable.Add from
			// throwing on the repeat.
			foreach( Keys cKey in Enum.GetValues( cType ) as int[] )
				if( !Contains( cKey ) )
					Add( cKey, false );
		}
	}
} 
