/*
 * Carries the details of a property change: the change type, the objects that changed, the
 * property name, and the old and new values. Every field is exposed through a plain getter and
 * setter. The object can be filled either by the full constructor or by the setters after the
 * parameterless one.
 */
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Views
{
    public class NWN2PropertyValueChangedEventArgs
    {
        /// <summary>
        /// Starts as an empty string, so an instance built with the parameterless constructor
        /// reports a non-null name; the full constructor overwrites it with whatever is passed.
        /// </summary>
        private string m_sPropertyName = string.Empty;
        ChangeProcessorChangeType m_eChangeType;
        /// <summary>
        /// Holds the caller's array reference as given, so later edits to that array show through
        /// ChangedObjects.
        /// </summary>
        object[] m_oChangedObjects;
        object m_oOldValue;
        object m_oNewValue;
        public ChangeProcessorChangeType ChangeType
        {
            get
            {
                return m_eChangeType;
            }

            set
            {
                m_eChangeType = value;
            }
        }

        public object[] ChangedObjects
        {
            get
            {
                return m_oChangedObjects;
            }

            set
            {
                m_oChangedObjects = value;
            }
        }

        public object OldValue
        {
            get
            {
                return m_oOldValue;
            }

            set
            {
                m_oOldValue = value;
            }
        }

        public object NewValue
        {
            get
            {
                return m_oNewValue;
            }

            set
            {
                m_oNewValue = value;
            }
        }

        public string PropertyName
        {
            get
            {
                return m_sPropertyName;
            }

            set
            {
                m_sPropertyName = value;
            }
        }

        /// <summary>
        /// Leaves ChangeType at the enum's zero value and the array and value fields null until the
        /// setters fill them.
        /// </summary>
        public NWN2PropertyValueChangedEventArgs()
        {
        }

        public NWN2PropertyValueChangedEventArgs( object[] oChangedObjects, ChangeProcessorChangeType eType, string sPropertyName, object oOldValue, object oNewValue )
        {
            // Assignment order does not matter; each argument goes straight to its own field with
            // no checks or conversion.
            m_oChangedObjects = oChangedObjects;
            m_eChangeType = eType;
            m_oOldValue = oOldValue;
            m_oNewValue = oNewValue;
            m_sPropertyName = sPropertyName;            
        }
    }
}
