/*
 * Kinds of search hit, plus a pair holding the line number and text of one matched line.
 */
#region Using Directives

using System;



#endregion //Using Directives

namespace IxvaBex.NWN2.Search {
	internal enum FoundKind {
		Blueprint,
		Area,
		Placed,
		Script,
		Conversation
	}

	internal struct FoundLine {
		public Int32   Line;
		public String  Text;
	}

}
