/*
 * Reads typed values by child name, relative to the helper's cursor, and parses text with the
 * invariant culture. Scalar reads take the named child's text. When the child is missing or its
 * text fails to parse, they return a default (zero, or empty for strings) and swallow the
 * exception. Compound reads (color, vectors, quaternion and light pair) enter the named group,
 * read its component children and exit, so the cursor ends where it started. If the group is
 * missing, they return a fixed default without moving the cursor.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Numerics;
using System.Xml;

using DaltaVex;
using DaltaVex.TORMERENMath;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Summary description for TORMERENXmlReader.
	/// </summary>
	public class TORMERENXmlReader : TORMERENXmlHelper
	{
		#region Instance Variables
		/// <summary>
		/// Invariant formatting makes "1.5" parse the same way whatever the thread culture is.
		/// </summary>
		NumberFormatInfo	formatInfo	= NumberFormatInfo.InvariantInfo;
		#endregion Instance Variables

		#region Constructors
		public TORMERENXmlReader(string sFile)
		{
			m_cDocument = new XmlDocument();
			// XmlDocument.Load throws for a missing or malformed file, and nothing here catches
			// it. The cursor then starts at the root element.
			m_cDocument.Load(sFile);	
			
			m_cCurrent = m_cDocument.DocumentElement;
		}

		public TORMERENXmlReader(XmlDocument cDocument)
		{
			m_cDocument = cDocument;
		
			m_cCurrent = m_cDocument.DocumentElement;
		}

		public TORMERENXmlReader(XmlDocument	cDocument, XmlNode cRoot)
		{
			m_cDocument = cDocument;
            // Reading can start at any node, for example a subtree handed over by another reader.
            m_cCurrent = cRoot;
		}
		#endregion Constructors

		#region Helper Functions
		public int ReadInt(string sName)
		{
			return ReadInt(sName, 0);
		}
		

		public int ReadInt(string sName, int iDefault)
		{
			int iValue = iDefault;
			
			try
			{
				XmlNode	cNode = FindChildText(sName);
				
				if(cNode != null)
				{
					// "42" yields 42. "4.2" throws FormatException, which the catch absorbs, so
					// iDefault is returned.
					iValue = int.Parse(cNode.Value, formatInfo);
				}
			}
			catch(Exception)
			{
			}

			return iValue;
		}		

		public uint ReadUInt(string sName)
		{
			return ReadUInt(sName, 0);
		}
		

		public uint ReadUInt(string sName, uint uDefault)
		{
			uint uValue = uDefault;
			
			try
			{
				XmlNode	cNode = FindChildText(sName);
				
				if(cNode != null)
				{
					// "-1" throws OverflowException for uint, so uDefault is returned.
					uValue = uint.Parse(cNode.Value, formatInfo);
				}
			}
			catch(Exception)
			{
			}

			return uValue;
		}		

		public float ReadFloat(string sName)
		{
			return ReadFloat(sName, 0.0f);
		}

		public float ReadFloat(string sName, float fDefault)
		{
			float fValue = fDefault;

			try
			{
				XmlNode cNode = FindChildText(sName);
				
				if(cNode != null)
				{
					fValue = float.Parse(cNode.Value, formatInfo);
				}
			}
			catch(Exception)
			{
            }

            return fValue;
		}

		public double ReadDouble(string sName)
		{
			return ReadDouble(sName, 0.0);
		}

		public double ReadDouble(string sName, double fDefault)
		{
			double fValue = fDefault;
			
			try
			{
				XmlNode	cNode = FindChildText(sName);
				
				if(cNode != null)
				{
					fValue = double.Parse(cNode.Value, formatInfo);
				}
			}
			catch(Exception)
			{
			}

			return fValue;
		}
		
		public string ReadString(string sName)
		{
			// There is no default overload, so a missing child or a failed read yields
			// string.Empty.
			string sValue = string.Empty;
			
			try
			{
				XmlNode	cNode = FindChildText(sName);
				
				if(cNode != null)
				{
					sValue = cNode.Value;
				}
			}
			catch (Exception)
			{
			}      
			
			return sValue;
		}

		public Color ReadColor(string sName)
		{
			if(!EnterGroup(sName))
			{
				return Color.Black;
			}

			int iR = 0;
			int iG = 0;
			int iB = 0;			

			iR = ReadInt("r");
			iG = ReadInt("g");
			iB = ReadInt("b");

			// A missing "a" reads as 0, giving a fully transparent color. Components outside 0–255
			// make Color.FromArgb throw.
			Color cValue = Color.FromArgb(ReadInt("a"), iR, iG, iB);	
			
			ExitGroup();	
			
			return cValue;
		}

        

		public Vector3 ReadVector(string sName)
		{
			if(!EnterGroup(sName))
			{
				return Vector3.Zero;
			}

			Vector3 cVector = Vector3.Zero;
			// Missing components read as 0.0f.
			cVector.X = ReadFloat("x");
			cVector.Y = ReadFloat("y");
			cVector.Z = ReadFloat("z");
			
			ExitGroup();	
			
			return cVector;
		}

		public Vector2 ReadVector2(string sName)
		{
			if(!EnterGroup(sName))
			{
				return Vector2.Zero;
			}
			
			Vector2	v2Vector = Vector2.Zero;
			v2Vector.X = ReadFloat("x");
			v2Vector.Y = ReadFloat("y");
			
			ExitGroup();	
			
			return v2Vector;
		}


		public RHQuaternion ReadQuaternion(string sName)
		{
			if(!EnterGroup(sName))
			{
				return RHQuaternion.Identity;
			}
			
			RHQuaternion	cQuat = RHQuaternion.Identity;
			// Components are found by name, so their order in the XML does not matter. Missing
			// ones become 0.0f, not the Identity values, so a group holding only w gives (0, 0, 0,
			// w).
			cQuat.W = ReadFloat("w");
			cQuat.X = ReadFloat("x");
			cQuat.Y = ReadFloat("y");
			cQuat.Z = ReadFloat("z");
			
			ExitGroup();	
			
			return cQuat;
		}

		public LightIntensityPair ReadLightIntensityPair(string sName)
		{
			// The pair is built before EnterGroup, so a missing group returns a
			// default-constructed pair.
			LightIntensityPair		cPair = new LightIntensityPair();

			if(!EnterGroup(sName))
			{
				return cPair;
			}

			cPair.DiffuseColor	= ReadColor("Diffuse");
			cPair.SpecularColor	= ReadColor("Specular");
			cPair.AmbientColor	= ReadColor("Ambient");
			cPair.Intensity		= ReadFloat("Intensity");
			
			ExitGroup();	
			
			return cPair;
		}

		#endregion Helper Functions
	}
}
