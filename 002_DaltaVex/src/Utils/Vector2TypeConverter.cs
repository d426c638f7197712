/*
 * Converts System.Numerics.Vector2 values to and from text joined by the current thread culture's
 * list separator. Vector3 values are kept in a collection derived from OEICollectionWithEvents,
 * whose serialization goes through an array of the plain Vector3Ser struct. The collection writes
 * that array under the key VectorData, and its serialization constructor reads the same key back.
 * Vector3Ser converts implicitly to and from Vector3, component by component.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Numerics;

namespace DaltaVex.Utils
{
    /*! @brief	Converts a string separated by the list separator to a vector
    */
    public class Vector2TypeConverter : TypeConverter
    {
        override public Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // If we are go from a string convert ok
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }
        override public Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // If we are going to a string then convert ok
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }
        override public Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture,
            Object value)
        {
            if ((value is string))
            {
                string   s = (string)value;
                Vector2 v2 = new Vector2();

                try
                {
                    // The separator comes from the thread culture, not the culture argument, and
                    // float.Parse also uses the thread culture. At most two parts are split off,
                    // and empty parts are dropped.
                    string listSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
                    string[] coordinates = s.Split(new string[] { listSeparator }, 2, StringSplitOptions.RemoveEmptyEntries);
                    // Input without a second part throws on coordinates[1], and the catch returns
                    // what was parsed so far. "3" gives (3, 0), and an empty string or unparsable
                    // first part gives (0, 0).
                    if (coordinates[0] != null)
                        v2.X = float.Parse(coordinates[0]);

                    if (coordinates[1] != null)
                        v2.Y = float.Parse(coordinates[1]);
                }
                catch ( Exception){}

                return v2;
            }
            return base.ConvertFrom(context, culture, value);
        }
        override public Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            Object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                string listSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
                // Any value that is not a Vector2 makes this cast throw.
                Vector2 v = (Vector2)value;
                // Adds a space after the separator, which float.Parse accepts as leading white
                // space. With "," as separator, (1.5, 2) becomes "1.5, 2", which ConvertFrom reads
                // back.
                return (v.X.ToString() + listSeparator + " " + v.Y.ToString());     
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }



    [Serializable]
    [OEICollectionType(typeof(Vector3), null)]
    public class Vector3Collection : OEICollectionWithEvents, System.Runtime.Serialization.ISerializable
    {
        public Vector3 this[int iIndex]
        {
            get { return (Vector3)List[iIndex]; }
        }

        public Vector3Collection()
        {

        }
        public int Add(Vector3 cPoint)
        {                        
            return base.List.Add(cPoint);            
        }
        /// <summary>
        /// Returns the argument whether or not it was in the list. Matching uses Vector3 component
        /// equality, and only the first equal element is removed.
        /// </summary>
        public Vector3 Remove(Vector3 cPoint)
        {
            if (List.Contains(cPoint))
                List.Remove(cPoint);
            return cPoint;
        }
        public Vector3 Remove(int iIndex)
        {
            // Reads the element first so it can be returned after removal. An index out of range
            // fails before anything is removed.
            Vector3 point = this[iIndex];
            List.RemoveAt(iIndex);
            return point;
        }
        public bool Contains(Vector3 cPoint)
        {
            return List.Contains(cPoint);
        }
        /// <summary>
        /// Rebuilds the list from the VectorData array written by GetObjectData; a null array
        /// leaves the collection empty.
        /// </summary>
        protected Vector3Collection(System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context)
        {
            // Get the serialized vectors
            Vector3Ser[] serArr = (Vector3Ser[])info.GetValue("VectorData", typeof(Vector3Ser[]));

            // Loop through all of the vectors in the list, and add them to our collection
            if (serArr != null)
            {
                for (int i = 0; i < serArr.Length; i++)
                {
                    List.Add((Vector3)serArr[i]);
                }
            }
        }
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context)
        {
            // Serialize the vectors manually
            Vector3Ser[] serArr = new Vector3Ser[List.Count];
            // Each element is copied into a Vector3Ser in list order, so the serialization
            // constructor restores the same order.
            for (int i = 0; i < List.Count; i++)
                serArr[i] = (Vector3Ser)((Vector3)List[i]);

            // Add an entry to the SerializationInfo object from which we will deserialize
            info.AddValue("VectorData", serArr);
        }
    }

    /// <summary>
    /// Serializable copy of a Vector3's three components, used by Vector3Collection's
    /// serialization.
    /// </summary>
    [Serializable]
    public struct Vector3Ser
    {
        public float X;
        public float Y;
        public float Z;
        public Vector3Ser(Vector3 v3)
        {
            X = v3.X;
            Y = v3.Y;
            Z = v3.Z;
        }
        public Vector3Ser(Vector3Ser v3)
        {
            X = v3.X;
            Y = v3.Y;
            Z = v3.Z;
        }
        public Vector3Ser(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static implicit operator Vector3Ser(Vector3 v3)
        {
            return new Vector3Ser(v3);
        }
        public static implicit operator Vector3(Vector3Ser v3)
        {
            return new Vector3(v3.X, v3.Y, v3.Z);
        }
    }
}
