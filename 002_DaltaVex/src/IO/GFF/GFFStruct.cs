using DaltaVex.TORMERENMath;
using DaltaVex.Utils;
using System;
using System.Drawing;
using System.Numerics;
using System.Security.Permissions;

namespace DaltaVex.IO.GFF
{
    /**
     * Structure in a GFF. The most important piece of the puzzle!
     * 
     * Contains a struct type identifier, and a list of GFFFields.  Those fields may include Structs and Lists.
     */
    public class GFFStruct
    {
        // Public API
        #region API
        public uint StructType
        {
            get { return m_uiType; }
            set { m_uiType = value; }
        }
        public int FieldCount { get { return m_cFields.Count; } }
        public GFFStructFieldDictionary Fields { get { return m_cFields; } }
        /// <summary>
        /// A label with no field gives null, because Hashtable returns null for a missing key.
        /// Every *Safe getter relies on that null.
        /// </summary>
        public GFFField this[string sIndex] { get { return (GFFField)m_cFields[sIndex]; } }

        /**
         * C'tor
         */
        public GFFStruct()
        {
            // Links the dictionary back to this struct so that GFFStructFieldDictionary.Add can
            // set each field's Owner. The constructor runs before any object initializer, so
            // fields added through `Fields = { ... }` below also get this struct as Owner.
            m_cFields.Tag = this;
        }

        /**
         * Get field named sIndex but detect and handle errors.  NOTE: Error handling means returning a new unnamed field.
         */
        public GFFField GetFieldSafe(string sIndex)
        {
            GFFField cField = this[sIndex];
            if (cField != null)
            {
                return cField;
            }

            // The fallback is a new field that is not in Fields. Values set on it are not stored
            // in this struct.
            return GFFField.CreateGFFField(String.Empty, 0);
        }

        /**
         * Get value of field named sIndex but detect and handle errors.  NOTE: return the supplied 'safe' NULL value on error.
         */
        public object GetValueSafe(string sIndex, object oNull)
        {
            GFFField cField = this[sIndex];
            return cField == null ? oNull : cField.Value;
        }
        /**
         * Get byte of field named sIndex but detect and handle errors.  Return the supplied 'safe' bDefault value on error.
         */
        public byte GetByteSafe(string sIndex, byte bDefault = 0)
        {
            // The default applies only when the label is absent. A field of another type returns
            // whatever its own accessor gives: 0 for a struct or void-data field, and a Convert
            // result for a Word field, which throws when out of range (a Word of 300 read as
            // byte).
            return (this[sIndex])?.ValueByte ?? bDefault;
        }

        /**
         * Get char of field named sIndex but detect and handle errors.  Return the supplied 'safe' bDefault value on error.
         */
        public sbyte GetCharSafe(string sIndex, sbyte bDefault)
        {
            return (this[sIndex])?.ValueChar ?? bDefault;
        }

        /**
         * Get word of field named sIndex but detect and handle errors.  Return the supplied 'safe' wDefault value on error.
         */
        public ushort GetWordSafe(string sIndex, ushort bDefault)
        {
            return (this[sIndex])?.ValueWord ?? bDefault;
        }

        /**
         * Get short of field named sIndex but detect and handle errors.  Return the supplied 'safe' iDefault value on error.
         */
        public short GetShortSafe(string sIndex, short bDefault)
        {
            return (this[sIndex])?.ValueShort ?? bDefault;
        }

        /**
         * Get dword of field named sIndex but detect and handle errors.  Return the supplied 'safe' dwDefault value on error.
         */
        public uint GetDwordSafe(string sIndex, uint bDefault = 0)
        {
            return (this[sIndex])?.ValueDword ?? bDefault;
        }

        /**
         * Get int of field named sIndex but detect and handle errors.  Return the supplied 'safe' iDefault value on error.
         */
        public int GetIntSafe(string sIndex, int bDefault = 0)
        {
            return (this[sIndex])?.ValueInt ?? bDefault;
        }

        /**
         * Get dword64 of field named sIndex but detect and handle errors.  Return the supplied 'safe' ulDefault value on error.
         */
        public ulong GetDword64Safe(string sIndex, ulong bDefault)
        {
            return (this[sIndex])?.ValueDword64 ?? bDefault;
        }

        /**
         * Get int64 of field named sIndex but detect and handle errors.  Return the supplied 'safe' lDefault value on error.
         */
        public long GetInt64Safe(string sIndex, long bDefault)
        {
            return (this[sIndex])?.ValueInt64 ?? bDefault;
        }

        /**
         * Get float of field named sIndex but detect and handle errors.  Return the supplied 'safe' fDefault value on error.
         */
        public float GetFloatSafe(string sIndex, float bDefault = 0)
        {
            return (this[sIndex])?.ValueFloat ?? bDefault;
        }

        /**
         * Get double of field named sIndex but detect and handle errors.  Return the supplied 'safe' dDefault value on error.
         */
        public double GetDoubleSafe(string sIndex, double bDefault)
        {
            return (this[sIndex])?.ValueDouble ?? bDefault;
        }

        /**
         * Get void data of field named sIndex but detect and handle errors.  Return the supplied 'safe' btDefault value on error.
         */
        public byte[] GetVoidDataSafe(string sIndex, byte[] bDefault)
        {
            GFFField cField = this[sIndex];
            // There is no type check, so a field of another type returns its ValueVoidData, which
            // is null for struct and Word fields.
            return cField == null ? bDefault : cField.ValueVoidData;
        }

        /**
         * Get ExoString of field named sIndex but detect and handle errors.  Return the 'safe' default on error.
         */
        public TORMERENExoString GetExoStringSafe(string sIndex)
        {
            GFFField cField = this[sIndex];
            // Unlike the numeric getters, this checks the type. A field of another type gets the
            // default object instead of a conversion.
            if (cField != null && cField.Type == GFFFieldType.CExoString)
            {
                return cField.ValueCExoString;
            }

            return new TORMERENExoString();
        }

        /**
         * Get ExoString's sub-string of field named sIndex but detect and handle errors.  Return the 'safe' default on error.
         */
        public string GetStringSafe(string sIndex)
        {
            return GetExoStringSafe(sIndex).Value;
        }

        /**
         * Get LocString of field named sIndex but detect and handle errors.  Return the 'safe' default on error.
         */
        public OEIExoLocString GetExoLocStringSafe(string sIndex)
        {
            GFFField cField = this[sIndex];
            if (cField != null && cField.Type == GFFFieldType.CExoLocString)
            {
                return cField.ValueCExoLocString;
            }

            return new OEIExoLocString();
        }

        /**
         * Get ResRef of field named sIndex but detect and handle errors.  Return the 'safe' default on error.
         */
        public OEIResRef GetResRefSafe(string sIndex)
        {
            GFFField cField = this[sIndex];
            if (cField != null && cField.Type == GFFFieldType.CResRef)
            {
                return cField.ValueCResRef;
            }

            return new OEIResRef();
        }

        /**
         * Get list of field named sIndex but detect and handle errors.  Return the 'safe' default on error.
         */
        public GFFList GetListSafe(string sIndex)
        {
            GFFField cField = this[sIndex];
            if (cField != null && cField.Type == GFFFieldType.GFFList)
            {
                return cField.ValueList;
            }

            // The fallback list is detached; adding to it leaves this struct unchanged.
            return new GFFList();
        }

        /**
         * Get struct of field named sIndex but detect and handle errors.  Return the 'safe' default on error.
         */
        public GFFStruct GetStructSafe(string sIndex)
        {
            GFFField cField = this[sIndex];
            if (cField != null && cField.Type == GFFFieldType.GFFStruct)
            {
                return cField.ValueStruct;
            }

            // The fallback struct is detached, so fields added to it are not seen through this
            // struct.
            return new GFFStruct();
        }

        /**
         * Convert a vector structure of three fields to an actual Vector3 object
         */
        static public Vector3 GetVector3(GFFStruct cStruct, string sXName, string sYName, string sZName)
        {
            // Missing components read as 0, so an empty struct gives (0,0,0).
            return new Vector3
            {
                X = cStruct.GetFloatSafe(sXName, 0),
                Y = cStruct.GetFloatSafe(sYName, 0),
                Z = cStruct.GetFloatSafe(sZName, 0)
            };
        }

        /**
         * Convert a Vector3 object into GFFStruct with three fields
         */
        static public GFFStruct SaveVector3(Vector3 cVector, string sXName, string sYName, string sZName)
        {
            // The initializer calls Add(GFFField), which keys by label. Passing the same name
            // twice (sXName == sYName) makes Hashtable.Add throw ArgumentException.
            GFFStruct cVectorStruct = new GFFStruct()
            {
                Fields =
                    {
                        GFFField.CreateGFFField(sXName, cVector.X),
                        GFFField.CreateGFFField(sYName, cVector.Y),
                        GFFField.CreateGFFField(sZName, cVector.Z)
                    }
            };
            return cVectorStruct;
        }

        /**
         * Convert a quaternion structure of four fields to an actual Quaternion object
         */
        static public RHQuaternion GetQuaternion(GFFStruct cStruct)
        {
            // Missing components read as 0, so an empty struct gives (0,0,0,0) rather than an
            // identity rotation.
            return new RHQuaternion
            {
                W = cStruct.GetFloatSafe("w", 0),
                X = cStruct.GetFloatSafe("x", 0),
                Y = cStruct.GetFloatSafe("y", 0),
                Z = cStruct.GetFloatSafe("z", 0)
            };
        }

        /**
         * Convert a Quaternion object into GFFStruct with four fields
         */
        static public GFFStruct SaveQuaternion(RHQuaternion cQuat)
        {
            GFFStruct cQuatStruct = new GFFStruct()
            {
                Fields =
                    {
                        GFFField.CreateGFFField("w", cQuat.W),
                        GFFField.CreateGFFField("x", cQuat.X),
                        GFFField.CreateGFFField("y", cQuat.Y),
                        GFFField.CreateGFFField("z", cQuat.Z)
                    }
            };
            return cQuatStruct;
        }

        /**
         * Convert an RGBA structure of four fields to an actual Color object
         */
        static public Color GetColor(GFFStruct cStruct)
        {
            // Missing channels default to 255, so an absent or empty colour struct reads as opaque
            // white.
            byte r = cStruct.GetByteSafe("r", 255);
            byte g = cStruct.GetByteSafe("g", 255);
            byte b = cStruct.GetByteSafe("b", 255);
            byte a = cStruct.GetByteSafe("a", 255);
            // Color.FromArgb takes alpha first, unlike the r,g,b,a field order.
            return Color.FromArgb(a, r, g, b);
        }

        /**
         * Convert a Color object into GFFStruct with four fields
         */
        static public GFFStruct SaveColor(Color cColor)
        {
            // The field names must match the ones GetColor reads for a round trip to work.
            GFFStruct cColorStruct = new GFFStruct()
            {
                Fields =
                    {
                        GFFField.CreateGFFField("r", cColor.R),
                        GFFField.CreateGFFField("g", cColor.G),
                        GFFField.CreateGFFField("b", cColor.B),
                        GFFField.CreateGFFField("a", cColor.A)
                    }
            };
            return cColorStruct;
        }

        /**
         * Convert a GFFStruct with three colors and an intensity to a LightIntensityPair
         */
        static public LightIntensityPair GetLightIntensityPair(GFFStruct cStruct)
        {
            Color cDiffuse = GetColor(cStruct.GetStructSafe("Diffuse"));
            Color cSpecular = GetColor(cStruct.GetStructSafe("Specular"));
            Color cAmbient = GetColor(cStruct.GetStructSafe("Ambient"));
            // A missing colour sub-struct goes through GetStructSafe and GetColor and becomes
            // opaque white. Intensity defaults to 1.0.
            float fIntensity = cStruct.GetFloatSafe("Intensity", 1.0f);

            return new LightIntensityPair(cDiffuse, cSpecular, cAmbient, fIntensity);
        }

        /**
         * Convert a LightIntensityPair to a GFF struct
         */
        static public GFFStruct SaveLightIntensityPair(LightIntensityPair cPair)
        {
            GFFStruct cPairStruct = new GFFStruct()
            {
                Fields =
                    {
                        GFFField.CreateGFFField("Diffuse", SaveColor(cPair.DiffuseColor)),
                        GFFField.CreateGFFField("Specular", SaveColor(cPair.SpecularColor)),
                        GFFField.CreateGFFField("Ambient", SaveColor(cPair.AmbientColor)),
                        GFFField.CreateGFFField("Intensity", cPair.Intensity)
                    }
            };
            return cPairStruct;
        }

        /**
         * Convert a GFFStruct with a fog color, a far clip distance and fog start and end distances to a FogPair
         */
        static public FogPair GetFogPair(GFFStruct cStruct)
        {
            Color cFogColor = GetColor(cStruct.GetStructSafe("FogColor"));
            // Defaults when absent: far clip 200, fog from 100 to 150, colour white.
            float fFarClip = cStruct.GetFloatSafe("FarClip", 200.0f);
            float fFogStart = cStruct.GetFloatSafe("FogStart", 100.0f);
            float fFogEnd = cStruct.GetFloatSafe("FogEnd", 150.0f);

            return new FogPair(cFogColor, fFarClip, fFogStart, fFogEnd);
        }

        /**
         * Convert a FogPair to a GFF struct
         */
        static public GFFStruct SaveFogPair(FogPair cPair)
        {
            GFFStruct cPairStruct = new GFFStruct()
            {
                Fields =
                    {
                        GFFField.CreateGFFField("FogColor", SaveColor(cPair.FogColor)),
                        GFFField.CreateGFFField("FarClip", cPair.FarClip),
                        GFFField.CreateGFFField("FogStart", cPair.FogStart),
                        GFFField.CreateGFFField("FogEnd", cPair.FogEnd)
                    }
            };
            return cPairStruct;
        }

        /**
         * Given an x and y coordinate, derive a flat orientation (Pitch and Roll are 0).
         */
        static public RHQuaternion GetFlatOrientation(GFFStruct cStruct, string sXName, string sYName)
        {
            // Z is left at 0; only the stored X and Y give the heading.
            Vector3 cUpVector = new Vector3 { X = cStruct.GetFloatSafe(sXName, 0), Y = cStruct.GetFloatSafe(sYName, 0) };
            // Atan2(X, Y) measures the angle from +Y toward +X: (0,1) gives 0, and (1,0) gives
            // π/2. (0,0) gives Atan2(0,0) = 0.
            return RHQuaternion.RotationAxis(new Vector3(0, 0, 1), (float)Math.Atan2(cUpVector.X, cUpVector.Y));
        }

        /**
         * Save an orientation cQuat as a flat orientation in sXName and sYName fields (Pitch and Roll are 0).
         */
        static public void SaveFlatOrientation(RHQuaternion cQuat, GFFStruct cStruct, string sXName, string sYName)
        {
            // Only the rotated +Y axis is stored below. Pitch, roll and the Z component are lost,
            // and GetFlatOrientation rebuilds only a rotation about Z.
            Vector3 cUpVector = new Vector3(0, 1, 0);
            cUpVector = cQuat.TransformCoordinate(cUpVector);

            // Compute the baseline up vector
            Vector3 cRight = new Vector3(1, 0, 0);
            Vector3 cUp = new Vector3(0, 1, 0);
            Vector3 cForward = new Vector3(0, 0, 1);

            // Transform them through the orientation
            cRight = cQuat.TransformCoordinate(cRight);
            cUp = cQuat.TransformCoordinate(cUp);
            cForward = cQuat.TransformCoordinate(cForward);

            // Save X and Y into two fields that can then be reconstructed later to a proper Quaternion
            cStruct.Fields.Add(GFFField.CreateGFFField(sXName, cUpVector.X));
            cStruct.Fields.Add(GFFField.CreateGFFField(sYName, cUpVector.Y));
        }

        /**
         * Does this struct contain a field named sIndex?
         */
        public bool Contains(string sIndex)
        {
            // True for a field of any type; it does not check that the type matches what a getter
            // expects.
            return this[sIndex] != null;
        }

        #endregion

        // Private API
        #region Members

        private uint m_uiType = new uint();

        private GFFStructFieldDictionary m_cFields = new GFFStructFieldDictionary();

        #endregion
    }
}
