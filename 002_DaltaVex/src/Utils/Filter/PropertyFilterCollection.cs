using System;
using System.Text;
namespace DaltaVex.Utils.Filter
{



    /// <summary>
    /// A list of filters combined in list order. Each child's And flag says whether it joins the
    /// running result by AND or by OR, and this collection's Not inverts the outcome.
    /// </summary>
    public class PropertyFilterCollection : OEICollectionWithEvents, IPropertyFilter
    {
        #region Private Fields
        private bool m_bAnd = true;
        private bool m_bNot;
        #endregion

        #region IPropertyFilter Public Properties
        /// <summary>
        /// Indicates whether this filter must be "and'd" with the previous filter in a collection.  This property
        /// is ignored if this collection is empty.
        /// </summary>
        public bool And
        {
            get { return m_bAnd; }
            set { m_bAnd = value; }
        }

        /// <summary>
        /// Indicates whether this filter must be "not'd".
        /// </summary>
        public bool Not
        {
            get { return m_bNot; }
            set { m_bNot = value; }
        }
        #endregion

        #region Public Properties
        public IPropertyFilter this[int iIndex]
        {
            get { return List[iIndex] as IPropertyFilter; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Example with Not unset: A (And=false) is false and B (And=false) is true, so the result
        /// is true. If B has And=true the result is false. The first child's And flag still decides
        /// whether its failure ends evaluation at once.
        /// </summary>
        public bool Evaluate(object oObject)
        {
            // Start off with a value that's opposite this filter's status to make the logic
            // later simpler
            bool bResult = !m_bNot;
            // An empty collection returns !m_bNot, so it matches everything unless Not is set.
            for (int i = 0; i < Count; i++)
            {
                // Evaluation may stop early, so later children are not always evaluated. A child
                // entry that is not an IPropertyFilter comes back null here and throws.
                IPropertyFilter cFilter = this[i] as IPropertyFilter;

                
                // bLastResult says whether we matched based on cFilter
                bool bLastResult = cFilter.Evaluate(oObject);

                // If last result was false.
                if (!bLastResult)
                {
                    if (cFilter.And)
                    {
                        // .. and the filter we just evalauted must be "anded", the overall result is false.  We're
                        // done evaluating
                        return m_bNot;
                    }
                    else
                    {
                        //otherwise continue processing; an OR'ed failure keeps any earlier match
                        if (i == 0)
                            bResult = m_bNot;
                    }
                }
                else
                {
                    // last result was true, but If not And was true, the overall result must be true because
                    // it just means to use an "or" technique
                    if (!cFilter.And)
                    {
                        // cFilter is OR'ed, -and- it's true (bLastResult == true), so the running
                        // result is true; later AND'ed children (if any) may still make it false
                        bResult = !m_bNot;
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Builds display text from localized connector strings. Only the "(Empty)" text is
        /// literal.
        /// </summary>
        public override string ToString()
        {
            if (Count == 0)
                return "(Empty)";

            StringBuilder sResults = new StringBuilder();

            for (int i = 0; i < List.Count; i++)
            {
                IPropertyFilter cFilter = this[i] as IPropertyFilter;
                
                //if this is a collection then we need to start a new scope
                if (this[i] is PropertyFilterCollection)
                    sResults.Append('(');

                if (i > 0)
                    sResults.Append(cFilter.And ? OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_AND") + " " : OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_OR"));

                sResults.Append(cFilter.Not ? OEILocalization.RMManager.GetString(this.GetType(), "ES_PropertyFilterCollection_ToString_MessageBox") + " " : "");

                sResults.Append(cFilter.ToString());

                //if it is a collection then we must end the scope
                if(this[i] is PropertyFilterCollection)
                    sResults.Append(')');

                if (i < List.Count - 1)
                    sResults.Append(' ');
            }

            return sResults.ToString();
        }
        #endregion

        #region Collection Methods
        public int Add(IPropertyFilter cFilter)
        {
            return List.Add(cFilter);
        }

        /// <summary>
        /// Removing a filter that is not in the list does nothing and still returns the argument.
        /// </summary>
        public IPropertyFilter Remove(IPropertyFilter cFilter)
        {
            if (List.Contains(cFilter))
                List.Remove(cFilter);

            return (cFilter);
        }

        public IPropertyFilter Remove(int iIndex)
        {
            // The entry is read before removal so it can be returned.
            IPropertyFilter rFilter = this[iIndex];

            List.RemoveAt(iIndex);

            return (rFilter);
        }

        public bool Contains(IPropertyFilter cFilter)
        {
            return List.Contains(cFilter);
        }
        #endregion
    }
}
