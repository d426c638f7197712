/*
 * Keeps conditional functors in an event-raising, serializable collection and renders them as one
 * comma-separated string. Add appends, Insert places a functor at a given index and echoes that
 * index back, and the two Remove overloads take either the functor or its position.
 */
using System;
using System.Windows.Forms;
using System.Text;

using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.TypedCollections
{
	[Serializable]
    [OEICollectionType(typeof(NWN2ConditionalFunctor), null)]
	public class NWN2ConditionalFunctorCollection : OEICollectionWithEvents
    {
        #region Properties
        public NWN2ConditionalFunctor this[int iIndex] { get { return (this.List[iIndex] as NWN2ConditionalFunctor); } }

        // Custom clipboard format
        public static DataFormats.Format ClipboardFormat { get { return DataFormats.GetFormat(typeof(NWN2ConditionalFunctorCollection).FullName); } }	
        #endregion //Properties

        #region Methods
		/// <summary>
		/// Each functor renders itself through ToString(bool), given false for the first entry and
		/// true for every later one; separators go only between entries, so three functors give "a,
		/// b, c" and an empty collection gives an empty string.
		/// </summary>
		public override string ToString()
		{
			StringBuilder Builder = new StringBuilder();
			
			for ( int iFunctor = 0; iFunctor < this.InnerList.Count; ++iFunctor )
			{
				NWN2ConditionalFunctor cFunctor = this.InnerList[iFunctor] as NWN2ConditionalFunctor;
				
				Builder.Append(cFunctor.ToString(iFunctor > 0));
				
				if ( iFunctor < this.InnerList.Count-1 )
				{
					Builder.Append(", ");
				}
			}
			
			return Builder.ToString();
		}
		
        public int Add(NWN2ConditionalFunctor cFunctor)
        {	// add
            return this.List.Add(cFunctor);
        }

		/// <summary>
		/// Wrapper function for consistency
		/// </summary>
		public int Insert(int iIndex, NWN2ConditionalFunctor cFunctor)
		{	// insert
		    this.List.Insert(iIndex, cFunctor);
		    // Returns the requested index, not a looked-up one, so the result has the same shape
		    // as Add's.
		    return iIndex;
		}

		public NWN2ConditionalFunctor Remove(NWN2ConditionalFunctor cFunctor)
        {	// remove
            if (this.List.Contains(cFunctor))
                this.List.Remove(cFunctor);
            return cFunctor;
        }

		public NWN2ConditionalFunctor Remove(int iIndex)
        {	// remove
            NWN2ConditionalFunctor cFunctor = this[iIndex];
            this.List.RemoveAt(iIndex);
            return cFunctor;
        }

		public bool Contains(NWN2ConditionalFunctor cFunctor)
        {	// contains?
            return this.List.Contains(cFunctor);
        }
        #endregion //Methods
	}
}
