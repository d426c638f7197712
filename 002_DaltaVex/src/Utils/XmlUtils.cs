using System;
using System.Xml;

using System.Numerics;
using DaltaVex.IO;

using System.Globalization;
using DaltaVex.TORMERENMath;
using System.Drawing;
using DaltaVex.Utils;

namespace DaltaVex.Utils
{
    /// <summary>
    /// Providers a large selection of XML writing utilities
    /// </summary>
    public abstract class XmlUtils
    {
        #region Values
        /// <summary>
        /// Writes a value in an Xml format
        /// </summary>
        /// <param name="cDocument">Document we are waiting to
        /// save out</param>
        /// <param name="cParent">Node that we want to attach
        /// the information to</param>
        /// <param name="sName">Name of the value we want to 
        /// output</param>
        /// <param name="oValue">Value that we want to output</param>
        /// <returns>XmlElement that is attached to the document</returns>
        public static XmlElement WriteValue(XmlDocument cDocument, XmlNode cParent, string sName, object oValue)
        {
            // The element is created before the null check. A null value returns it empty and not
            // attached to cParent, so nothing is written unless the caller attaches it.
            XmlElement cElement = cDocument.CreateElement(sName);
            XmlText cNode = null;

            if (oValue == null)
                return cElement;

            if (oValue.GetType().IsEnum)
            {
                // Enums are written as their Int32 value, not their name. Convert.ToInt32 throws
                // OverflowException for an enum value outside the Int32 range.
                cNode = cDocument.CreateTextNode(Convert.ToInt32(oValue, NumberFormatInfo.InvariantInfo).ToString());
            }
            else
            {
                int iTemp = 0;
                uint iUTemp = 0;
                float fTemp = 0f;
                byte yTemp = 0;
                bool bTemp = false;
                string sTemp = String.Empty;

                // Exact type tests mean only int, uint, float, byte, bool and string get invariant
                // formatting. Any other type, such as double or long, falls through to ToString()
                // with the current culture.
                if (oValue.GetType() == iTemp.GetType())
                {
                    cNode = cDocument.CreateTextNode(Convert.ToInt32(oValue, NumberFormatInfo.InvariantInfo).ToString(CultureInfo.InvariantCulture));
                }
                else if (oValue.GetType() == iUTemp.GetType())
                {
                    cNode = cDocument.CreateTextNode(Convert.ToUInt32(oValue, NumberFormatInfo.InvariantInfo).ToString(CultureInfo.InvariantCulture));
                }
                else if (oValue.GetType() == fTemp.GetType())
                {
                    // Invariant formatting keeps the decimal point fixed: 2.5f is always written
                    // as "2.5".
                    cNode = cDocument.CreateTextNode(Convert.ToSingle(oValue, NumberFormatInfo.InvariantInfo).ToString(CultureInfo.InvariantCulture));
                }
                else if (oValue.GetType() == yTemp.GetType())
                {
                    cNode = cDocument.CreateTextNode(Convert.ToByte(oValue, NumberFormatInfo.InvariantInfo).ToString(CultureInfo.InvariantCulture));
                }
                else if (oValue.GetType() == bTemp.GetType())
                {
                    // Booleans are written as "True" or "False".
                    cNode = cDocument.CreateTextNode(Convert.ToBoolean(oValue, NumberFormatInfo.InvariantInfo).ToString(CultureInfo.InvariantCulture));
                }
                else if (oValue.GetType() == sTemp.GetType())
                {
                    sTemp = Convert.ToString(oValue, NumberFormatInfo.InvariantInfo);
                    cNode = cDocument.CreateTextNode(sTemp.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    cNode = cDocument.CreateTextNode(oValue.ToString());
                }
            }

            // The text node is added first and the element is then attached, so callers always
            // receive an element already in the tree.
            cElement.AppendChild(cNode);
            cParent.AppendChild(cElement);

            return (cElement);
        }
        #endregion

        #region Colors
        /// <summary>
        /// Writes out a color sturcture with each component like a 
        /// structure
        /// </summary>
        /// <param name="cDocument">The document to put this information into</param>
        /// <param name="cParent">The parent to attach the information to</param>
        /// <param name="sName">The name of the color to use</param>
        /// <param name="cColor">The color to write out</param>
        public static void WriteColor(XmlDocument cDocument, XmlNode cParent, string sName, Color cColor)
        {
            // Children are written in the order r, g, b, a. Each is a byte (0 to 255) written
            // through WriteValue's byte branch.
            XmlElement cElement = cDocument.CreateElement(sName);

            // WriteValue attaches each child to cElement itself, so only the container needs
            // appending below.
            WriteValue(cDocument, cElement, "r", cColor.R);
            WriteValue(cDocument, cElement, "g", cColor.G);
            WriteValue(cDocument, cElement, "b", cColor.B);
            WriteValue(cDocument, cElement, "a", cColor.A);

            cParent.AppendChild(cElement);
        }
        #endregion

        #region Color-Intensity Pair
        /// <summary>
        /// Writes a color-intensity pair in an Xml format
        /// </summary>
        /// <param name="cDocument">Xml document we are working
        /// with</param>
        /// <param name="cParent">Parent node we want to attach
        /// the intensity pair to</param>
        /// <param name="sName">The name of the pair</param>
        /// <param name="cPair">The color-intensity pair we want
        /// to write out</param>
        public static void WriteLightIntensityPair(XmlDocument cDocument, XmlNode cParent,
                                                   string sName, LightIntensityPair cPair)
        {
            XmlElement cElement = cDocument.CreateElement(sName);

            // Each color is converted to System.Drawing.Color, so every component is stored as a
            // single byte.
            WriteColor(cDocument, cElement, "Diffuse", (Color)cPair.DiffuseColor);
            WriteColor(cDocument, cElement, "Specular", (Color)cPair.SpecularColor);
            WriteColor(cDocument, cElement, "Ambient", (Color)cPair.AmbientColor);
            WriteValue(cDocument, cElement, "Intensity", cPair.Intensity);

            cParent.AppendChild(cElement);
        }
        #endregion

        #region Vectors
        /// <summary>
        /// Writes a 3D vector in Xml format
        /// </summary>
        /// <param name="cDocument">Xml document we are working
        /// with</param>
        /// <param name="cParent">The node we want to attach the
        /// vector information to</param>
        /// <param name="sName">The named of the vector</param>
        /// <param name="cVector">The vector we want to write out</param>
        public static void WriteVector(XmlDocument cDocument, XmlNode cParent, string sName, Vector3 cVector)
        {
            XmlElement cElement = cDocument.CreateElement(sName);

            // Components are floats, so they are written with invariant formatting.
            WriteValue(cDocument, cElement, "x", cVector.X);
            WriteValue(cDocument, cElement, "y", cVector.Y);
            WriteValue(cDocument, cElement, "z", cVector.Z);

            cParent.AppendChild(cElement);
        }

        /// <summary>
        /// Writes a 2D vector in Xml format
        /// </summary>
        /// <param name="cDocument">Xml document we are working
        /// with</param>
        /// <param name="cParent">The node we want to attach the
        /// vector information to</param>
        /// <param name="sName">The named of the vector</param>
        /// <param name="cVector">The vector we want to write out</param>
        public static void WriteVector2(XmlDocument cDocument, XmlNode cParent, string sName, Vector2 cVector)
        {
            XmlElement cElement = cDocument.CreateElement(sName);

            WriteValue(cDocument, cElement, "x", cVector.X);
            WriteValue(cDocument, cElement, "y", cVector.Y);

            cParent.AppendChild(cElement);
        }
        #endregion

        #region Quaternions
        /// <summary>
        /// Writes a quaternion in Xml format
        /// </summary>
        /// <param name="cDocument">Xml document that we are
        /// building</param>
        /// <param name="cParent">Node that holds this quaternion
        /// data</param>
        /// <param name="sName">Name we want to use for this
        /// quaternion</param>
        /// <param name="cOrientation">Quaternion that we must
        /// store</param>
        public static void WriteQuaternion(XmlDocument cDocument, XmlNode cParent,
                                           string sName, RHQuaternion cOrientation)
        {
            XmlElement cElement = cDocument.CreateElement(sName);

            // Children are written in the order w, x, y, z.
            WriteValue(cDocument, cElement, "w", cOrientation.W);
            WriteValue(cDocument, cElement, "x", cOrientation.X);
            WriteValue(cDocument, cElement, "y", cOrientation.Y);
            WriteValue(cDocument, cElement, "z", cOrientation.Z);

            cParent.AppendChild(cElement);
        }       
        #endregion
    }
}
