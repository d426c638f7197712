/*
 * Decides whether a group of properties is shown, using a cell of a 2DA file reached through
 * another property's TwoDAReference. TestObject reads that reference, looks up the named 2DA file
 * and the configured column, and compares the cell at the referenced row with the listed values.
 * Any missing link in that chain makes it answer true, so the properties stay shown.
 */
using System;
using System.ComponentModel;

using DaltaVex.IO.TwoDA;
using DaltaVex.IO;

namespace DaltaVex.Utils
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple=true, Inherited=true)] 
	public class TwoDAIndirectEnablerAttribute : System.Attribute,IGroupEnablerAttribute
    {
		public string   EnablingProperty;
        public object[] ValuesThatShowProperties;

        public string[] PropertiesToEnable
        {
		    get { return m_sPropertyNames; }
            set{ m_sPropertyNames = value; }
        }
        private string[] m_sPropertyNames;
        /// <summary>
        /// Column in the referenced 2DA whose cell is compared; only the constructor sets it.
        /// </summary>
        string m_sColumnToReference;

        public bool     TestEquals = true;
	    
		public TwoDAIndirectEnablerAttribute( 
            string sEnablingProperty, 
            string sColumnToReference, 
            bool bEquals,
            object[] oValuesThatShowProperties,
            params string[] sProperties)
		{
		    EnablingProperty            = sEnablingProperty;
            m_sColumnToReference        = sColumnToReference;
            TestEquals                  = bEquals;
            ValuesThatShowProperties    = oValuesThatShowProperties;
            m_sPropertyNames            = sProperties;
		}

        #region IGroupEnablerAttribute Members
        
        public bool TestObject(object oInstance, System.ComponentModel.PropertyDescriptorCollection cAllProperties)
        {
            if (oInstance == null)
                return true;

            // The property is found by its own name, the name of its descriptor (the grid shows
            // its localized name).
            PropertyDescriptor prop = cAllProperties.Find( EnablingProperty, true );
		    if ( prop != null)
		    {
                TwoDAReference ov = prop.GetValue(oInstance) as TwoDAReference;
                if (ov == null)
                    return true;
                TwoDAFile cIndexFile = TwoDAManager.Instance.Get( ov.TwoDAName );
                if (cIndexFile == null)
                    return true;
                TwoDAColumn cColumn = cIndexFile[m_sColumnToReference]; 
                if (cColumn == null)
                    return true;

                bool bFinalResult = false;
                // Returns true as soon as one value passes. With TestEquals true, the cell must
                // match one value. With false, the cell only needs to differ from at least one
                // value: with values "1" and "2" and a cell of "2", the check passes on "1". An
                // empty value list gives false.
                foreach (object oValueToShow in ValuesThatShowProperties)
                {
                    object oIndex = oValueToShow;
                    //If we are including a null value, we should compare it as a null.
                    if (oIndex is GroupEnablerNull)
                        oIndex = null;
                    // The comparison ignores case. Non-string values and GroupEnablerNull both
                    // become null, and string.Compare ranks two nulls equal, so a null value
                    // matches a null cell.
                    if (string.Compare(cColumn[ov.Row], oIndex as string, true) == 0 == TestEquals)
                    {
                        bFinalResult = true;
                        break;
                    }
                }

                return bFinalResult;
            }
            else
                return true;
        }

        #endregion
    }
}
