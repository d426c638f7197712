#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using GlacialComponents.Controls.GlacialTreeList;

using DaltaVex.TORMERENMath;

#endregion

namespace DaltaVex.Utils
{
    /// <summary>
    /// Every member is static, and the class is abstract, so it cannot be instantiated.
    /// </summary>
    public abstract class CommonUtils
    {
        #region Enums

        /// <summary>
        /// Unit choice for SecondsToString; Auto picks the unit from the magnitude of the value.
        /// </summary>
        public enum FormatSeconds
        {
            Auto,
            Seconds,
            Milliseconds,
            Microseconds,
        }

        public enum HashType
        {
            MD5,
            SHA1
        }

        #endregion

        #region Variables
        
        private static string ms_sProcessName = string.Empty;
        /// <summary>
        /// Shared UTF-8 encoder for every "MBCS" helper, so those names mean UTF-8 bytes here: "é"
        /// is 2 bytes. The false argument means GetPreamble offers no byte order mark.
        /// </summary>
        private static UTF8Encoding ms_cEncoding = new UTF8Encoding(false);

        public static Control InvokeControl;

        /// <summary>
        /// Multiply radians by this to get degrees, degrees by the other to get radians.
        /// </summary>
        public const float RadToDegMulitplier = (float)(180.0 / Math.PI);
        public const float DegToRadMultiplier = (float)(Math.PI / 180.0);

        #endregion

        /// <summary>
        /// Declared directly so CreateDirectory can use the C runtime's _mkdir, which returns 0 on
        /// success and -1 on failure. With the default marshalling, the path is passed as an ANSI
        /// string.
        /// </summary>
        [DllImport("msvcrt.dll", SetLastError = true)]
        private static extern int _mkdir(string path);

        #region Helpers

        /// <summary>
        /// Determines if we are in design mode.
        /// </summary>
        public static bool DesignMode
        {
            get
            {
                // The process name is looked up once and cached; later reads only compare the
                // string.
                if (ms_sProcessName == string.Empty)
                {
                    ms_sProcessName = Process.GetCurrentProcess().ProcessName;
                }

                return (LicenseManager.UsageMode == LicenseUsageMode.Designtime || ms_sProcessName == "devenv");
            }
        }

        /// <summary>
        /// Creates a file properties hash string from the file contents
        /// </summary>
        /// <param name="sFilePath">The file to generate the hash for.</param>
        /// <returns>A hash string of the file contents.</returns>
        public static string GetHashFromFileContent(string sFilePath, HashType hashType)
        {
            // Returns an empty string both for a missing file and for any failure while opening or
            // hashing, so "" means "no hash" rather than a reported error. Each digest byte
            // becomes two uppercase hex digits: 32 characters for MD5, 40 for SHA1.
            string sHashValue = "";
            FileStream cFile = null;
            byte[] cHashBytes = null;

            try
            {
                if (File.Exists(sFilePath) == false)
                {
                    sHashValue = "";
                }
                else
                {
                    cFile = File.OpenRead(sFilePath);

                    if (hashType == HashType.SHA1)
                        cHashBytes = (new SHA1CryptoServiceProvider()).ComputeHash(cFile);
                    else
                        cHashBytes = (new MD5CryptoServiceProvider()).ComputeHash(cFile);

                    StringBuilder sSignature = new StringBuilder();

                    for (int i = 0; i < cHashBytes.Length; i++)
                    {
                        sSignature.Append(cHashBytes[i].ToString("X2"));
                    }

                    sHashValue = sSignature.ToString();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                cHashBytes = null;

                if (cFile != null)
                {
                    cFile.Close();
                }
            }

            return sHashValue;
        }

        /// <summary>
        /// Determines if the given resource type is a resource that needs to be
        /// present to the server.
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static bool IsServerRequiredResource(string sFileName)
        {
            // Lists the types the server does not need; any other extension, including none at
            // all, counts as required. A null name throws at ToLower.
            string sExtension = Path.GetExtension(sFileName).ToLower();

            switch (sExtension)
            {
                case ".trn":
                case ".":
                case ".ini":
                case ".txt":
                case ".wav":
                case ".scc":
                case ".dds":
                case ".res":
                case ".pfb":
                case ".tga":
                case ".gic":
                case ".xml":
                case ".bmp":
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Determines if the given resource type is a resource that needs to be
        /// present to the client.
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static bool IsClientRequiredResource(string sFileName, bool bSkipTRX)
        {
            // Same scheme for the client: the listed types are not needed and everything else is.
            string sExtension = Path.GetExtension(sFileName).ToLower();

            switch (sExtension)
            {
                case ".":
                case ".txt":
                case ".res":
                case ".dlg":
                case ".utc":
                case ".utd":
                case ".are":
                case ".git":
                case ".ifo":
                case ".jrl":
                case ".uti":
                case ".ult":
                case ".utm":
                case ".utp":
                case ".utr":
                case ".uts":
                case ".utt":
                case ".utw":
                case ".ncs":
                case ".fac":
                case ".nss":
                case ".trn":
                case ".ute":
                case ".scc":
                case ".gic":
                case ".ndb":
                case ".pfb":
				case ".upe":
                    return false;

                case ".trx":
                    {
                        // Skip compiled Ixvania Area Config files (X-Box only)
                        return (bSkipTRX != true);
                    }

                default:
                    return true;
            }
        }

        /// <summary>
        /// Creates an extension that is limited in length to three characters from a full extension
        /// </summary>
        /// <param name="sExtension">File extension</param>
        /// <returns></returns>
        public static string MakeResourceTypeExtension(string sExtension)
        {
            // ".jpeg" becomes "JPE" and "tga" becomes "TGA". A null argument throws when its first
            // char is read.
            if (sExtension == string.Empty)
            {
                return string.Empty;
            }

            // make sure there's no period at the front
            string sLimitedExtension = sExtension;
            if (sExtension[0] == '.')
            {
                sLimitedExtension = sLimitedExtension.Remove(0, 1);
            }
            
            // check to see if type extension is longer than 3 characters
            if (sLimitedExtension.Length > 3)
            {
                sLimitedExtension = sLimitedExtension.Substring(0, 3);
            }

            return sLimitedExtension.ToUpper();
        }

        public static bool ImplementsInterface(Type cType, Type cSearchInterfaceType)
        {
            // Also true when cType is the searched type itself. GetInterfaces includes interfaces
            // inherited from base types and from other interfaces.
            Type[] newTypes = cType.GetInterfaces();

            if (cType.Equals(cSearchInterfaceType))
            {
                return true;
            }

            foreach (Type cNewType in newTypes)
            {
                if (cNewType.Equals(cSearchInterfaceType))
                {
                    return true;
                }
            }

            return false;
        }

        public static string StripIllegalPathChars(string sOldString)
        {
            // Removes the separators and ':' as well as the invalid path chars, so the result can
            // serve as a single file or folder name: "a/b:c" becomes "abc".
            string sNewString = sOldString;
            List<char> cIllegalChars = new List<char>();

            // Add our illegal characters here
            cIllegalChars.AddRange(Path.GetInvalidPathChars());
            cIllegalChars.Add('\\');
            cIllegalChars.Add(':');
            cIllegalChars.Add('/');

            foreach (char c in cIllegalChars)
            {
                sNewString = sNewString.Replace(c.ToString(), "");
            }

            return sNewString;
        }

        /// <summary>
        /// Tests to see if a collection only contains certain object types
        /// </summary>
        /// <param name="cCollection">Collection to test</param>
        /// <param name="cSearchType">Type to search for</param>
        /// <returns>true if the Collection is populated with entities of type cSearchType</returns>
        public static bool IsCollectionOfType(ICollection cCollection, Type cSearchType)
        {
            // An empty collection returns false, and so does any null element, since
            // IsInstanceOfType(null) is false.
            bool bIsOfType = false;
            foreach (object cObject in cCollection)
            {
                if (!cSearchType.IsInstanceOfType(cObject))
                {
                    return false;
                }
                else
                {
                    bIsOfType = true;
                }
            }

            return bIsOfType;
        }

        #endregion

        #region Byte/String/Char Helpers

        public static byte[] ConvertStringToMBCS(string sValue)
        {
            return ms_cEncoding.GetBytes(sValue);
        }

        public static string ConvertMBCSToString(byte[] cBytes)
        {
            return ms_cEncoding.GetString(cBytes);
        }

        public static int GetMBCSLength(string sValue)
        {
            return ms_cEncoding.GetByteCount(sValue);
        }

        public static string ConvertZeroTerminatedBytesToString(byte[] cBytes)
        {
            int iZeroIdx = 0;
            for (int iIdx = 0; iIdx < cBytes.Length; iIdx++)
            {
                if (cBytes[iIdx] == 0)
                {
                    iZeroIdx = iIdx;
                    break;
                }
            }

            if (iZeroIdx == 0)
            {
                return string.Empty;
            }

            char[] cBuffer = new char[iZeroIdx];

            for (int iIdx = 0; iIdx < iZeroIdx; iIdx++)
            {
                cBuffer[iIdx] = (char)cBytes[iIdx];
            }

            return new string(cBuffer);
        }

        /// <summary>
        /// Converts an array of bytes into a string.  Runs fast by avoiding a loop and os
        /// uses pointer arithmetic.
        /// </summary>
        /// <param name="cBytes"></param>
        /// <returns></returns>
        public unsafe static string ConvertByteToString(byte[] cBytes)
        {
            fixed (byte* pcBytes = cBytes)
            {
                // The sbyte* string constructor decodes with the system's default ANSI code page,
                // unlike ConvertBytesToChars, which maps byte values directly.
                sbyte* psBytePointer = (sbyte*)pcBytes;
                return new string(psBytePointer, 0, cBytes.Length);
            }
        }

        public static char[] ConvertBytesToChars(byte[] cBytes)
        {
            // Each byte maps to the char with the same code, 0-255, independent of any encoding.
            char[] cChars = new char[cBytes.Length];

            for (int i = 0; i < cBytes.Length; i++)
            {
                cChars[i]= (char)cBytes[i];
            }

            return cChars;
        }

        public static byte[] ConvertStringToBytes(string sValue)
        {
            // Each char is cast to byte, keeping only its low 8 bits, so U+0100 becomes 0.
            byte[] cBytes = new byte[sValue.Length];

            for (int i = 0; i < cBytes.Length; i++)
            {
                cBytes[i] = (byte)sValue[i];
            }

            return cBytes;
        }

        public static byte[] ConvertStringToPascalBytes(string sValue)
        {
            // Writes a one-byte length prefix, then one byte per char. The prefix is the length
            // cast to byte, so lengths above 255 wrap (300 gives 44). Chars above U+00FF keep only
            // their low byte.
            byte[] cBytes = new byte[sValue.Length + 1];
            cBytes[0] = (byte)sValue.Length;
            
            for (int i = 1; i <= sValue.Length; i++)
            {
                cBytes[i] = (byte)sValue[i - 1];
            }

            return cBytes;
        }

        /// <summary>
        /// Convert an array of Chars into an equivelant array of Bytes
        /// </summary>
        /// <param name="pcInput"></param>
        /// <returns></returns>
        public static byte[] ConvertCharsToBytes(char[] pcInput)
        {
            // Same low-byte truncation as ConvertStringToBytes.
            byte[] cOut = new byte[pcInput.Length];

            for (int i = 0; i < cOut.Length; i++)
            {
                cOut[i] = (byte)pcInput[i];
            }

            return cOut;
        }

        public static void WritePascalIntString(BinaryWriter cWriter, string sValue)
        {
            // Writes a four-byte length followed by the UTF-8 bytes. The length counts bytes, not
            // characters, so "héllo" writes 6. An empty string writes only the zero length.
            byte[] pcBytes = ConvertStringToMBCS(sValue);

            cWriter.Write((int)pcBytes.Length);

            if (pcBytes.Length > 0)
            {
                cWriter.Write(pcBytes);
            }
        }

        /// <summary>
        /// Gets the total length in bytes of a count-prefixed MBCS string ("Pascal String")
        /// </summary>
        /// <param name="sValue">String to test</param>
        /// <returns>Total length in bytes</returns>
        public static int GetPascalMBCSStringLength(string sValue)
        {
            // Must match WritePascalIntString: "abc" takes 3 + 4 = 7 bytes.
            return GetMBCSLength(sValue) + sizeof(int);            
        }

        public static string ReadPascalCharString(BinaryReader cReader)
        {
            // The length prefix is one byte, so at most 255 bytes are read. ReadBytes returns
            // fewer if the stream ends first.
            byte ucLength = cReader.ReadByte();
            byte[] pcBytes = cReader.ReadBytes(ucLength);

            return ConvertMBCSToString(pcBytes);
        }

        public static string ReadPascalIntString(BinaryReader cReader)
        {
            int iLength = cReader.ReadInt32();
            // A zero or negative length yields an empty string and consumes only the four length
            // bytes.
            if (iLength > 0)
            {
                byte[] pcBytes = cReader.ReadBytes(iLength);
                return ConvertMBCSToString(pcBytes);
            }

            return string.Empty;
        }

        /// <summary>
        /// Parses a filename into a proper ResRef and resource type.
        /// 
        /// The resource type will be stored as UNSPECIFIED if the type cannot be determined.
        /// </summary>
        /// <param name="sFilename">filename to convert</param>
        /// <param name="cResRef">(out) resulting resource reference</param>
        /// <param name="usResourceType">(out) resulting resource type</param>
        public static void ConvertFilenameToResRefAndType(string sFilename, out OEIResRef cResRef, out ushort usResourceType)
        {
            // "foo.utc" yields ResRef "foo" and a lookup of "UTC". A name with no extension looks
            // up an empty type string.
            string sResourceType = Path.GetExtension(sFilename).TrimStart('.');

            cResRef = new OEIResRef(Path.GetFileNameWithoutExtension(sFilename));
            usResourceType = ObleLorTypes.GetResourceType(sResourceType.ToUpper());
        }

        /// <summary>
        /// Creates a filename from a ResRef and a resource type
        /// </summary>
        /// <param name="cResRef">ResRef of the file</param>
        /// <param name="usResourceType">resource type of the file</param>
        /// <returns></returns>
        public static string ConvertResRefAndTypeToFilename(OEIResRef cResRef, ushort usResourceType)
        {
            // Inverse of ConvertFilenameToResRefAndType. Files are named with the extension in
            // lower case, so a name is the same wherever it is made on a case-sensitive disk. A type
            // with no extension leaves no trailing dot, which Windows drops from a path and Linux keeps.
            return (cResRef.Value + "." + ObleLorTypes.GetFileExtension(usResourceType).ToLowerInvariant()).TrimEnd('.');
        }

        #endregion

        #region Graphics

        /// <summary>
        /// Converts an unsigned integer into a signed integer.
        /// </summary>
        /// <param name="uiValue"></param>
        /// <returns></returns>
        public static int ConvertUintToInt(uint uiValue)
        {
            // With the default unchecked arithmetic, the same 32 bits are reinterpreted, so
            // 0xFF000000 becomes -16777216 and converts back unchanged.
            return (int)uiValue;
        }

        /// <summary>
        /// Converts a signed integer into an unsigned integer.
        /// </summary>
        /// <param name="iValue"></param>
        /// <returns></returns>
        public static uint ConvertIntToUint(int iValue)
        {
            return (uint)iValue;
        }

        /// <summary>
        /// Overwrite the AA field in a .Net color (it's normally zeroed by .Net) and turn the
        /// ARGB value into Ixvania-style ABGR value.
        /// </summary>
        /// <param name="cColor">.Net ARGB color</param>
        /// <returns>.Net ABGR color</returns>
        public static Color FixIxvaniaColor(Color cColor)
        {
            // Swaps the red and blue bytes and forces alpha to 0xFF whatever the input alpha.
            // Example: 0x80112233 (A=80, R=11, G=22, B=33) becomes 0xFF332211.
            uint uiColor = ConvertIntToUint(cColor.ToArgb());

            // Change the ARGB to ABGR.
            uiColor = (0xFFu << 24) | ((uiColor & 0xFF) << 16) | (uiColor & 0x00FF00) | ((uiColor & 0xFF0000) >> 16);

            return Color.FromArgb(ConvertUintToInt(uiColor));
        }

        /// <summary>
        /// Converts a .NET Color (ARGB) into what is expected by the engine (ABGR)
        /// </summary>
        /// <param name="cColor">.NET Color</param>
        /// <returns>Ixvania-style Color</returns>
        public static Color ConvertToIxvaniaColor(Color cColor)
        {
            // Same red/blue swap, but the alpha byte is left 0: 0x80112233 becomes 0x00332211.
            uint uiColor = ConvertIntToUint(cColor.ToArgb());

            // Change the ARGB to ABGR.
            uiColor = ((uiColor & 0xFF) << 16) | (uiColor & 0x00FF00) | ((uiColor & 0xFF0000) >> 16);

            return Color.FromArgb(ConvertUintToInt(uiColor));
        }

        #endregion

        #region Object Serialization
        
        /// <summary>
        /// Serialize an object into a memory stream and return a cloned version
        /// </summary>
        /// <param name="oValue">Object to clone</param>
        /// <returns>Cloned object</returns>
        public static object SerializationClone(object oValue)
        {
            // Makes a deep copy through a BinaryFormatter round trip; every object in the graph
            // must be serializable, or Serialize throws. Deserialization does not run
            // constructors, which is why the clone is offered InitCtorData afterwards. Only the
            // root object gets that call.
            IFormatter cFormatter = new BinaryFormatter();
            object oReturnValue = null;

            using (MemoryStream cMemStream = new MemoryStream())
            {
                cFormatter.Serialize(cMemStream, oValue);

                // Rewinds so the data just written can be read back.
                cMemStream.Seek(0, SeekOrigin.Begin);
                oReturnValue = cFormatter.Deserialize(cMemStream);
                cMemStream.Close();

                if (oReturnValue is IRunOnSerializationClone)
                {
                    (oReturnValue as IRunOnSerializationClone).InitCtorData();
                }
            }

            return oReturnValue;
        }

        #endregion

        #region Reflection Helpers

        /// <summary>
        /// Find the Equals method for a specified type; we ignore Object.Equals so that we can
        /// compare containers recursively if need be.
        /// </summary>
        /// <param name="cType">Object type</param>
        /// <returns>null if no Equals is found</returns>
        private static MethodInfo FindNonDefaultEqualsMethod(Type cType)
        {
            // Walks from cType toward object and returns the first public instance Equals(object)
            // that is not object's own. An Equals inherited unchanged from object is rejected by
            // its DeclaringType, so only an override or a new declaration further down is
            // returned. Only the Equals(object) signature counts; an IEquatable<T>.Equals(T) on
            // its own is not found. Returns null for types that inherit object.Equals unchanged.
            MethodInfo cObjectEquals = typeof(object).GetMethod("Equals", BindingFlags.Instance | BindingFlags.Public);
            MethodInfo cRetMethod = null;
            Type cCurType = cType;

            while (cCurType != null && cCurType != typeof(object))
            {
                cRetMethod = null;
                foreach (MethodInfo cMethod in cCurType.GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    ParameterInfo[] cParams = cMethod.GetParameters();
                    if (cParams.Length == 1 && cParams[0].ParameterType == typeof(object) && cMethod.Name == "Equals")
                    {
                        cRetMethod = cMethod;
                        break;
                    }
                }

                if (cRetMethod != null)
                {
                    if (cRetMethod != cObjectEquals)
                    {
                        if (cRetMethod.DeclaringType != typeof(object))
                        {
                            return cRetMethod;
                        }
                    }
                }

                cCurType = cCurType.BaseType;
            }

            return null;
        }

        /// <summary>
        /// Internal comparison routine.
        /// </summary>
        /// <param name="cMember"></param>
        /// <param name="oLHS"></param>
        /// <param name="oRHS"></param>
        /// <param name="cDiff"></param>
        private static void ReflectionPropertyEqualsCompareInternal(MemberInfo cMember, object oLHS, object oRHS, ArrayList cDiff)
        {
            PropertyInfo cProperty = cMember as PropertyInfo;
            FieldInfo cField = cMember as FieldInfo;
            Type cDataType = null;

            // Two nulls are equal and record nothing. Exactly one null records a difference
            // without looking further.
            if (oLHS == oRHS && oLHS == null)
            {
                return;
            }

            if (oLHS != oRHS)
            {
                if (oLHS == null || oRHS == null)
                {
                    cDiff.Add(new ReflectionDifferenceTuple(cMember, oLHS, oRHS));
                    return;
                }
            }

            // cMember must be a PropertyInfo or a FieldInfo; anything else leaves both casts null.
            // An array property reaches here one element at a time, so its element type is used.
            cDataType = (cProperty != null) ? cProperty.PropertyType : cField.FieldType;
            cDataType = (cProperty != null && cDataType.IsArray) ? cDataType.GetElementType() : cDataType;

            // Boxed value types use their own Equals. Without an override, ValueType.Equals
            // compares their fields.
            if (cDataType.IsValueType)
            {
                // We also expect the derived value type to override Equals() or implement IEquatable<T>.
                if (oLHS.Equals(oRHS) != true)
                {
                    cDiff.Add(new ReflectionDifferenceTuple(cMember, oLHS, oRHS));
                }
            }
            else
            {
                // See if we have a dedicated Equals method; use it.  Otherwise recurse.  Note
                // that in this instance, we do NOT call the root object's Equals method.
                MethodInfo cForeignEquals = FindNonDefaultEqualsMethod(cDataType);
                if (cForeignEquals != null)
                {
                    if ((bool)cForeignEquals.Invoke(oLHS, new object[] { oRHS }) != true)
                    {
                        cDiff.Add(new ReflectionDifferenceTuple(cMember, oLHS, oRHS));
                    }
                }
                else
                {
                    // Without a dedicated Equals, the members of both values are compared in turn
                    // and appended to the same list. A nested mismatch is therefore recorded under
                    // the nested member rather than this one. The bool result is unused;
                    // differences reach the caller only through cDiff.
                    CommonUtils.ReflectionPropertyEquals(oLHS, oRHS, ref cDiff);
                }
            }
        }

        /// <summary>
        /// Handles recursion for array types.
        /// </summary>
        /// <param name="cProperty"></param>
        /// <param name="iDimension"></param>
        /// <param name="iIndices"></param>
        /// <param name="oLHS"></param>
        /// <param name="oRHS"></param>
        /// <param name="cDiff"></param>
        private static void ReflectionPropertyEqualsCompareArrayRecursive(PropertyInfo cProperty, int iDimension, int[] iIndices, object oLHS, object oRHS, ArrayList cDiff)
        {
            int iLimit = cProperty.PropertyType.GetArrayRank();
            Array cLHSArray = oLHS as Array;
            int iLowerBound = cLHSArray.GetLowerBound(iDimension);
            int iUpperBound = cLHSArray.GetUpperBound(iDimension);

            for (int iIter = iLowerBound; iIter <= iUpperBound; iIter++)
            {
                iIndices[iDimension] = iIter;

                if (iDimension < iLimit - 1)
                {
                    CommonUtils.ReflectionPropertyEqualsCompareArrayRecursive(cProperty, iDimension + 1, iIndices, oLHS, oRHS, cDiff);
                }
                else
                {
                    CommonUtils.ReflectionPropertyEqualsCompareInternal(cProperty, cLHSArray.GetValue(iIndices), ((Array)oRHS).GetValue(iIndices), cDiff);
                }
            }
        }

        /// <summary>
        /// Determines if the passed-in objects are exact copies based on the public properties in an object.
        /// </summary>
        /// <param name="oLHS"></param>
        /// <param name="oRHS"></param>
        /// <param name="cDiff">Optional, pass null for not needed</param>
        /// <returns></returns>
        public static bool ReflectionPropertyEquals(object oLHS, object oRHS, Type cLeftType, Type cRightType, ref ArrayList cDiff)
        {
            // The caller may not need the return list; let it pass in null if it wants, and we'll
            // create a list to use to hold our return strings.
            if (cDiff == null)
            {
                // cDiff is passed by ref, so a caller that passes null gets this new list back.
                cDiff = new ArrayList();
            }

            // Value types can be compared super fast.  Derived value types must either override Equals()
            // or implement the IEquatable interface so they can take advantage of this optimization.
            if (cLeftType.IsValueType)
            {
                // Value types, and types with their own Equals, return here without adding
                // anything to cDiff. The list is only filled by the member walk below.
                return oLHS.Equals(oRHS);
            }
            else
            {
                // See if we have a dedicated Equals method; use it.  Otherwise recurse.
                MethodInfo cForeignEquals = FindNonDefaultEqualsMethod(cLeftType);
                if (cForeignEquals != null)
                {
                    return (bool)cForeignEquals.Invoke(oLHS, new[] { oRHS });
                }
            }

            // As a fallback, build the property list and walk it.
            PropertyInfo[] cPropertyList = cLeftType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            // Only public instance properties and fields are compared; private state plays no
            // part, nor does an indexer, which cannot be read without its index.
            FieldInfo[] cFieldList = cLeftType.GetFields(BindingFlags.Instance | BindingFlags.Public);
            MemberInfo[] cMemberList = new MemberInfo[cPropertyList.Length + cFieldList.Length];

            cPropertyList.CopyTo(cMemberList, 0);
            cFieldList.CopyTo(cMemberList, cPropertyList.Length);

            foreach (MemberInfo cCurrent in cMemberList)
            {
                object oLHSData = null, oRHSData = null;
                PropertyInfo cProperty = cCurrent as PropertyInfo;
                FieldInfo cField = cCurrent as FieldInfo;

                if (cProperty != null && cProperty.GetIndexParameters().Length == 0)
                {
                    oLHSData = cProperty.GetValue(oLHS, null);
                    oRHSData = cProperty.GetValue(oRHS, null);

                    // Array object types need to be handled specially.
                    if (cProperty.PropertyType.IsArray == false)
                    {
                        CommonUtils.ReflectionPropertyEqualsCompareInternal(cProperty, oLHSData, oRHSData, cDiff);
                    }
                    else
                    {
                        CommonUtils.ReflectionPropertyEqualsCompareArrayRecursive(cProperty, 0, new int[cProperty.PropertyType.GetArrayRank()], oLHSData, oRHSData, cDiff);
                    }
                }
                else if (cField != null)
                {
                    oLHSData = cField.GetValue(oLHS);
                    oRHSData = cField.GetValue(oRHS);

                    CommonUtils.ReflectionPropertyEqualsCompareInternal(cCurrent, oLHSData, oRHSData, cDiff);
                }
            }

            // The result counts every entry in cDiff, including any the caller passed in, so reuse
            // a list only when it is empty.
            return cDiff.Count == 0;
        }

        /// <summary>
        /// Determines if the passed-in objects are exact copies based on the public properties in an object.
        /// </summary>
        /// <param name="oLHS"></param>
        /// <param name="oRHS"></param>
        /// <param name="cDiff">Optional, pass null for not needed</param>
        /// <returns></returns>
        public static bool ReflectionPropertyEquals(object oLHS, object oRHS, ref ArrayList cDiff)
        {
            Type cLeftType = oLHS.GetType();
            Type cRightType = oRHS.GetType();

            // Runtime types must match exactly, so a base and a derived instance with identical
            // members compare unequal. Neither object may be null.
            if (cLeftType != cRightType)
            {
                return false;
            }

            return ReflectionPropertyEquals(oLHS, oRHS, cLeftType, cRightType, ref cDiff);
        }


        #endregion

        #region Text Handling

        /// <summary>
        /// Counts the number of words in a string.
        /// 
        /// bHideComments determines if we should ignore comment areas that appear in Ixvania
        /// comment tags.
        /// </summary>
        /// <param name="sValue">string to search</param>
        /// <returns>integer representing the number of words</returns>
        public static int GetWordCount(string sValue, bool bHideComments)
        {
            // A word is a maximal run of non-whitespace. With bHideComments, {…} and |…| spans are
            // skipped along with their delimiters, and an unclosed span skips to the end. Skipping
            // does not end the current word: "Hi {smiles} there" counts 2, but "Hi{x}there" counts
            // 1.
            bool bWord = false;
            int iWordCount = 0;

            for (int i = 0; i < sValue.Length; i++)
            {
                if (bHideComments == true)
                {
                    if (sValue[i] == '{' || sValue[i] == '|')
                    {
                        char cSymbol = sValue[i];

                        i++;
                        while (i < sValue.Length && ((cSymbol == '{' && sValue[i] != '}') || (cSymbol == '|' && sValue[i] != '|')))
                        {
                            i++;
                        }

                        i++;
                    }
                }

                if (i >= sValue.Length)
                {
                    break;
                }

                if (bWord == false && Char.IsWhiteSpace(sValue[i]) == false)
                {
                    iWordCount++;
                    bWord = true;
                }
                else if (bWord == true && Char.IsWhiteSpace(sValue[i]) == true)
                {
                    bWord = false;
                }
            }

            return iWordCount;
        }

        #endregion

        #region Control Helpers

        /// <summary>
        /// Walks the control chain of the Parent Control going from "inside" out
        /// and tells you if that control chain contains an instance of a specific
        /// type 'cType'.  If the current chain contains that type, then we return true.
        /// </summary>
        /// <param name="cControl">Parent Control</param>
        /// <param name="cFoundValue">The Found Control</param>
        /// <param name="cType">The Type to look for</param>
        /// <returns></returns>
        public static bool DoesFocusChainContainTypes(Control cControl, ref Control cFoundValue, params Type[] cTypes)
        {
            // cFoundValue is null whenever false is returned. The focused child is searched first,
            // so the deepest match wins over an outer one.
            cFoundValue = null;

            // Descend out to the inner most control to start
            if (cControl.ContainsFocus == false)
            {
                return false;
            }

            // check to see if the chain is based below us so if we step into a child
            // control, we can do the deeper investigation first
            foreach (Control cChild in cControl.Controls)
            {
                // Only a child holding focus is followed. The starting control itself is matched
                // further down, and only if it has focus directly.
                if (cChild.ContainsFocus == true)
                {
                    // Whoa! Found something lower in the chain, let's drop down into that one and see if it finds anything
                    if (CommonUtils.DoesFocusChainContainTypes(cChild, ref cFoundValue, cTypes) == true)
                    {
                        return true;
                    }

                    // See if the current control contains a match, a match would also be return true
                    foreach (Type cType in cTypes)
                    {
                        // A child matches by exact type, or through IsInstanceOfType by any
                        // subclass or implemented interface.
                        if (cType.Equals(cChild.GetType()) ||
                            cType.IsInstanceOfType(cChild) ||
                            (cType.GetInterface(cChild.GetType().Name) != null))
                        {
                            cFoundValue = cChild;
                            return true;
                        }
                    }    
                }
            }

            // If the chain doesn't contain the focus, just return false, we don't have the focus in this control
            if (cControl.Focused == false)
            {
                return false;
            }
            // At this point, we know that it doesn't have a focused child, so if the current control contains
            // the type we are looking for, return true
            else
            {
                // It's safe to compare Type directly, since we want same-class, not match-one-interface
                foreach (Type cType in cTypes)
                {
                    if (cControl.GetType().Equals(cType))
                    {
                        cFoundValue = cControl;
                        return true;
                    } 
                }

                return false;
            }
        }

        #endregion

        #region Treeview Helpers

        /// <summary>
        /// Provides enough subitems to back all the Columns on the given GlacialTreeList
        /// </summary>
        /// <param name="cNode">node to add the subitems to</param>
        public static void CreateSubItemsForTreeItem(GTLTreeNode cNode, GlacialTreeList cList)
        {
            // Adds one subitem per column regardless of how many the node already has, so calling
            // it twice doubles them.
            for (int i = 0; i < cList.Columns.Count; i++)
            {
                cNode.SubItems.Add(new GTLSubItem());
            }
        }

        /// <summary>
        /// Finds the first tag that matches this instance using InstanceEquals (ReferenceEqual)
        /// </summary>
        /// <param name="oTag"></param>
        /// <param name="cCollection"></param>
        /// <param name="bRecursive"></param>
        /// <returns></returns>
        /// <remarks>I'm using a C-Style for loop instead of using 
        /// cColl.Find() because we want to do a ReferenceEquals (Type::InstanceEquals)
        /// to be equal instead of a Object::Equals</remarks>
        public static GTLTreeNode FindTreeNodeForTag(object oTag, GTLTreeNodeCollection cCollection, bool bRecursive)
        {
            foreach (GTLTreeNode cNode in cCollection)
            {
                // oTag is typed object, so == is reference equality. The search is depth-first,
                // parent before children, and a null oTag matches the first node without a tag.
                if (cNode.Tag == oTag)
                {
                    return cNode;
                }

                if (bRecursive == true)
                {
                    GTLTreeNode cFoundNode = CommonUtils.FindTreeNodeForTag(oTag, cNode.Nodes, bRecursive);
                    if (cFoundNode != null)
                    {
                        return cFoundNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Determines if a node is underneath another node in the tree list.
        /// </summary>
        /// <param name="cNodeToTest">Node to perform the test on.</param>
        /// <param name="cRoot">The potential parent of the tested node.</param>
        /// <returns></returns>
        public static bool IsTreeNodeUnderneath(GTLTreeNode cNodeToTest, GTLTreeNode cRoot)
        {
            // A node counts as underneath every ancestor, but not underneath itself. Passing null
            // as cRoot returns true for any node, because every parent chain ends at a top-level
            // node whose Parent is null.
            if (cNodeToTest.Parent == cRoot)
            {
                return true;
            }

            if (cNodeToTest.Parent != null)
            {
                return CommonUtils.IsTreeNodeUnderneath(cNodeToTest.Parent, cRoot);
            }

            return false;
        }

        /// <summary>
        /// Clears the current selection in the Glacial Tree List
        /// </summary>
        /// <param name="cList"></param>
        public static void ClearGlacialTreeListSelection(GlacialTreeList cList)
        {
            // BeginUpdate and EndUpdate hold off repainting until every node has been cleared.
            cList.BeginUpdate();
            CommonUtils.ClearGlacialTreeListNodeSelection(cList.Nodes);
            cList.EndUpdate();
        }

        /// <summary>
        /// Private helper function that recursively goes through the treenodecollection
        /// and desselects any node that is 'Selected'
        /// </summary>
        /// <param name="cNodes"></param>
        private static void ClearGlacialTreeListNodeSelection(GTLTreeNodeCollection cNodes)
        {
            foreach (GTLTreeNode cNode in cNodes)
            {
                if (cNode.Selected == true)
                {
                    cNode.Selected = false;
                }

                CommonUtils.ClearGlacialTreeListNodeSelection(cNode.Nodes);
            }
        }

        /// <summary>
        /// Clears the current selection in the Glacial Tree List
        /// </summary>
        /// <param name="cNode"></param>
        public static void ClearGlacialTreeListSelection(GTLTreeNode cNode)
        {
            // The node must belong to a list, because its GlacialTreeList is used.
            CommonUtils.ClearGlacialTreeListSelection(cNode.GlacialTreeList);
        }

        /// <summary>
        /// Get's the next tree node in sequence, first check to see if it has children
        /// and pick the first child, if not check the siblings or climb the tree to the next parent
        /// 
        /// If we get to the end of the list, we return NulL
        /// </summary>
        /// <param name="cNode">node to start with</param>
        /// <returns>next node in sequence, will climb up the tree</returns>
        public static GTLTreeNode GetNextTreeNodeInSequence(GTLTreeNode cNode)
        {
            // Pre-order walk: first child, else next sibling, else the next sibling of the nearest
            // ancestor that has one, else the next top-level node. Example: with top-level A
            // (children A1, A2) and B, A2 is followed by B, and B by null when B has no children.
            if (cNode.Nodes.Count > 0)
            {
                return cNode.Nodes[0];
            }

            GTLTreeNode cParent = cNode.Parent;
            int iLocalIndex = -1;
            if (cParent != null)
            {
                while (cParent != null)
                {
                    iLocalIndex = cParent.Nodes.IndexOf(cNode);
                    if (iLocalIndex >= 0 && iLocalIndex < cParent.Nodes.Count - 1)
                    {
                        return cParent.Nodes[iLocalIndex + 1];
                    }

                    cNode = cParent;
                    cParent = cParent.Parent;
                }
            }

            // By this point cNode is the top-level ancestor, or the starting node if it had no
            // parent. A node not found in the list's top level gives null.
            iLocalIndex = cNode.GlacialTreeList.Nodes.IndexOf(cNode);
            if (iLocalIndex >= 0 && iLocalIndex < cNode.GlacialTreeList.Nodes.Count - 1)
            {
                return cNode.GlacialTreeList.Nodes[iLocalIndex + 1];
            }

            return null;
        }

        /// <summary>
        /// Goes through the list and check to see if something in the list is underneather another tree node, if so add it to the removal list.
        /// 
        /// Run it in a loop until we have a pass where we didn't have to remove anything.  This file list will come in handy whenever we need to 
        /// perform operations on treenodes in our treelist when we want to avoid document and group node errors.
        /// </summary>
        /// <param name="cList">The IList of Tree Nodes Selected.</param>        
        public static void RemoveUnnecessaryTreeNodesFromRemovalList(IList cList)
        {
            // When a node and one of its descendants are both listed, the descendant is removed and
            // the ancestor kept. cNodesToRemove persists across passes and nodes already in it
            // are not added again, so the second pass finds nothing new and the loop ends. cList
            // must support Remove; a fixed-size list such as an array throws.
            bool bIsDone = false;
            ArrayList cNodesToRemove = new ArrayList();
            while (bIsDone == false)
            {
                bIsDone = true;
                foreach (GTLTreeNode cTestNode in cList)
                {
                    foreach (GTLTreeNode cParentNode in cList)
                    {
                        if ((cTestNode != cParentNode) &&
                            (CommonUtils.IsTreeNodeUnderneath(cTestNode, cParentNode)) &&
                            !cNodesToRemove.Contains(cTestNode))
                        {
                            bIsDone = false;
                            cNodesToRemove.Add(cTestNode);
                        }
                    }
                }

                // Removal waits until both loops finish, because changing cList while enumerating
                // it would break the foreach.
                foreach (GTLTreeNode cNode in cNodesToRemove)
                {
                    cList.Remove(cNode);
                }
            }
        }

        /// <summary>
        /// Gets all of the TreeNodes in a root node's children recursively into an ArrayList.
        /// </summary>
        /// <param name="cRoot">Node to get all children from</param>
        public static ArrayList GetTreeNodesRecursive(GTLTreeNode cRoot)
        {
            // Returns nodes in pre-order, excluding cRoot itself: a root with A (child A1) and B
            // gives [A, A1, B].
            ArrayList cResults = new ArrayList();

            CommonUtils.GetTreeNodesRecursive(cRoot.Nodes, cResults);

            return cResults;
        }

        public static ArrayList GetTreeNodesRecursive(GTLTreeNodeCollection cNodes)
        {
            ArrayList cResults = new ArrayList();

            CommonUtils.GetTreeNodesRecursive(cNodes, cResults);

            return cResults;
        }

        /// <summary>
        /// Private helper function - used by GetTreeNodesRecursive(GTLTreeNode)
        /// </summary>
        /// <param name="cNodes"></param>
        /// <param name="cResults"></param>
        private static void GetTreeNodesRecursive(GTLTreeNodeCollection cNodes, ArrayList cResults)
        {
            // Each parent is added before its children, matching the order of
            // GetNextTreeNodeInSequence.
            foreach (GTLTreeNode cCurrent in cNodes)
            {
                cResults.Add(cCurrent);
                CommonUtils.GetTreeNodesRecursive(cCurrent.Nodes, cResults);
            }
        }
        #endregion


        #region Shell/File/Stream Stuff

        public static MenuItem[] CreateMenuItemsForFiles(string sWildcard, string sPath)
        {
            // Returns null when the folder does not exist and an empty array when nothing matches.
            // Items carry only the file name without extension and have no click handler.
            if (Directory.Exists(sPath))
            {
                // Directory.GetFiles with a three-character extension pattern such as "*.txt" also
                // matches longer extensions such as ".txte".
                string[] sFileArray = Directory.GetFiles(sPath, sWildcard);
                MenuItem[] cFileMenus = new MenuItem[sFileArray.Length];

                for (int i = 0; i < sFileArray.Length; i++)
                {
                    cFileMenus[i] = new MenuItem(Path.GetFileNameWithoutExtension(sFileArray[i]));
                }

                return cFileMenus;
            }

            return null;
        }

        public static void WriteStreamToFile(Stream cStream, string sFileName)
        {
            // Copies from the stream's current position to its end, not from the start, and needs
            // a stream that reports Position and Length. FileMode.Create truncates an existing
            // target, and a read-only target is made writable first.
            using (FileStream cFile = CreateWriteStreamOverwriteReadOnly(sFileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                byte[] pcBuffer = new byte[0x4000];  //16k
                while (cStream.Position < cStream.Length)
                {
                    int uiBytesRead = cStream.Read(pcBuffer, 0, pcBuffer.Length);
                    cFile.Write(pcBuffer, 0, uiBytesRead);
                }
                cFile.Close();
            }
        }

        public static Vector3 ReadVector3(BinaryReader cReader)
        {
            Vector3 cVector = Vector3.Zero;

            // Reads three floats in X, Y, Z order, 12 bytes, matching WriteVector3.
            cVector.X = cReader.ReadSingle();
            cVector.Y = cReader.ReadSingle();
            cVector.Z = cReader.ReadSingle();

            return cVector;
        }

        public static RHQuaternion ReadOrientation(BinaryReader cReader)
        {
            RHQuaternion cQuat = RHQuaternion.Identity;

            // W is stored first, then X, Y, Z; WriteQuaternion uses the same order.
            cQuat.W = cReader.ReadSingle();
            cQuat.X = cReader.ReadSingle();
            cQuat.Y = cReader.ReadSingle();
            cQuat.Z = cReader.ReadSingle();

            return cQuat;
        }

        public static Color ReadColor(BinaryReader cReader)
        {
            // Bytes are stored R, G, B, A, while Color.FromArgb takes alpha first. WriteColor
            // writes the same order.
            byte R = cReader.ReadByte();
            byte G = cReader.ReadByte();
            byte B = cReader.ReadByte();
            byte A = cReader.ReadByte();

            return Color.FromArgb(A, R, G, B);
        }

        public static LightIntensityPair ReadLightIntensityPair(BinaryReader cReader)
        {
            LightIntensityPair cPair = new LightIntensityPair();

            // Three colours then a float, 16 bytes, in the order WriteLightIntensityPair writes
            // them.
            cPair.DiffuseColor = CommonUtils.ReadColor(cReader);
            cPair.SpecularColor = CommonUtils.ReadColor(cReader);
            cPair.AmbientColor = CommonUtils.ReadColor(cReader);
            cPair.Intensity = cReader.ReadSingle();

            return cPair;
        }

        public static void WriteVector3(BinaryWriter cWriter, Vector3 cVector)
        {
            cWriter.Write(cVector.X);
            cWriter.Write(cVector.Y);
            cWriter.Write(cVector.Z);
        }

        public static void WriteMatrix(BinaryWriter cWriter, RHMatrix cMatrix)
        {
            // Written row by row, _00 through _33.
            cWriter.Write(cMatrix._00);
            cWriter.Write(cMatrix._01);
            cWriter.Write(cMatrix._02);
            cWriter.Write(cMatrix._03);
            cWriter.Write(cMatrix._10);
            cWriter.Write(cMatrix._11);
            cWriter.Write(cMatrix._12);
            cWriter.Write(cMatrix._13);
            cWriter.Write(cMatrix._20);
            cWriter.Write(cMatrix._21);
            cWriter.Write(cMatrix._22);
            cWriter.Write(cMatrix._23);
            cWriter.Write(cMatrix._30);
            cWriter.Write(cMatrix._31);
            cWriter.Write(cMatrix._32);
            cWriter.Write(cMatrix._33);
        }

        public static void WriteQuaternion(BinaryWriter cWriter, RHQuaternion cQuat)
        {
            cWriter.Write(cQuat.W);
            cWriter.Write(cQuat.X);
            cWriter.Write(cQuat.Y);
            cWriter.Write(cQuat.Z);
        }

        public static void WriteColor(BinaryWriter cWriter, Color cColor)
        {
            cWriter.Write(cColor.R);
            cWriter.Write(cColor.G);
            cWriter.Write(cColor.B);
            cWriter.Write(cColor.A);
        }

        public static void WriteLightIntensityPair(BinaryWriter cWriter, LightIntensityPair cPair)
        {
            CommonUtils.WriteColor(cWriter, cPair.DiffuseColor);
            CommonUtils.WriteColor(cWriter, cPair.SpecularColor);
            CommonUtils.WriteColor(cWriter, cPair.AmbientColor);
            cWriter.Write(cPair.Intensity);
        }

        #endregion

        #region Matrix/Quaternion operations

        /// <summary>
        /// Converts an RH quaternion into its matrix form.  This function code was extracted from
        /// the D3D docs and reworked to take into account the differences between LH and RH quaternions.
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        public static Matrix4x4 GetMatrixForRHQuaternion(Quaternion q)
        {
            // The result is the transpose of Matrix4x4.CreateFromQuaternion for the same
            // quaternion, so under the row-vector Vector3.TransformNormal it turns the opposite
            // way. It assumes a unit quaternion; otherwise the 1 - 2(...) diagonal terms do not
            // give a pure rotation. Example: a 90-degree turn about Z (w = z ≈ 0.7071) gives M11 =
            // M22 = 0, M12 = -1 and M21 = 1, and TransformNormal maps (1,0,0) to (0,-1,0).
            float w = q.W;
            float x = q.X;
            float y = q.Y;
            float z = q.Z;

            // Each product is doubled here, so the matrix entries below need no further factor of
            // two.
            float xSqr = 2.0f * x * x;
            float xy = 2.0f * x * y;
            float xz = 2.0f * x * z;

            float ySqr = 2.0f * y * y;
            float yz = 2.0f * y * z;
            float zSqr = 2.0f * z * z;

            float wx = 2.0f * w * x;
            float wy = 2.0f * w * y;
            float wz = 2.0f * w * z;

            Matrix4x4 m = Matrix4x4.Identity;

            m.M11 = 1.0f - (ySqr + zSqr);
            m.M12 = xy - wz;
            m.M13 = xz + wy;
            m.M14 = 0.0f;

            m.M21 = xy + wz;
            m.M22 = 1.0f - (xSqr + zSqr);
            m.M23 = yz - wx;
            m.M24 = 0.0f;

            m.M31 = xz - wy;
            m.M32 = yz + wx;
            m.M33 = 1.0f - (xSqr + ySqr);
            m.M34 = 0.0f;

            m.M41 = 0.0f;
            m.M42 = 0.0f;
            m.M43 = 0.0f;
            m.M44 = 1.0f;

            return m;
        }

        public static Matrix4x4 RotationAxis(Vector3 cAxis, float fRotation)
        {
            // This uses the same layout as GetMatrixForRHQuaternion: the Z axis with an angle of
            // pi/2 gives the same M12 = -1 and M21 = 1. cAxis must be unit length and fRotation is
            // in radians; a longer or shorter axis scales and skews the result.
            Matrix4x4 mResult = Matrix4x4.Identity;
            float fSin = (float)Math.Sin(fRotation);
            float fCos = (float)Math.Cos(fRotation);

            mResult.M11 = fCos + (1.0f - fCos) * cAxis.X * cAxis.X;
            mResult.M12 = (1.0f - fCos) * cAxis.X * cAxis.Y - fSin * cAxis.Z;
            mResult.M13 = (1.0f - fCos) * cAxis.X * cAxis.Z + fSin * cAxis.Y;
            mResult.M14 = 0.0f;

            mResult.M21 = (1.0f - fCos) * cAxis.X * cAxis.Y + fSin * cAxis.Z;
            mResult.M22 = fCos + (1.0f - fCos) * cAxis.Y * cAxis.Y;
            mResult.M23 = (1.0f - fCos) * cAxis.Y * cAxis.Z - fSin * cAxis.X;
            mResult.M24 = 0.0f;

            mResult.M31 = (1.0f - fCos) * cAxis.X * cAxis.Z - fSin * cAxis.Y;
            mResult.M32 = (1.0f - fCos) * cAxis.Y * cAxis.Z + fSin * cAxis.X;
            mResult.M33 = fCos + (1.0f - fCos) * cAxis.Z * cAxis.Z;
            mResult.M34 = 0.0f;

            mResult.M41 = 0.0f;
            mResult.M42 = 0.0f;
            mResult.M43 = 0.0f;
            mResult.M44 = 1.0f;

            return mResult;
        }

        /// <summary>
        /// Calculates yaw, pitch and roll from a coordinate system using DirectX RH.
        /// </summary>
        /// <param name="cQuaternion"></param>
        /// <param name="fYaw"></param>
        /// <param name="fPitch"></param>
        /// <param name="fRoll"></param>
        public static void GetYawPitchRoll(Quaternion cQuaternion, out float fYaw, out float fPitch, out float fRoll)
        {
            // Angles are in radians. They are derived from where the basis axes land after
            // rotation, with pitch taken from the Z component of the rotated Y axis. An identity
            // quaternion gives yaw, pitch and roll of 0.
            Matrix4x4 mRot = CommonUtils.GetMatrixForRHQuaternion(cQuaternion);
            Vector3 cXAxis = new Vector3(1,0,0);
            Vector3 cYAxis = new Vector3(0,1,0);
            Vector3 cZAxis = new Vector3(0,0,1);

            cXAxis = Vector3.TransformNormal(cXAxis, mRot);
            cYAxis = Vector3.TransformNormal(cYAxis, mRot);
            cZAxis = Vector3.TransformNormal(cZAxis, mRot);

            // Asin is only defined on [-1, 1]. The strict comparisons send values at either end,
            // or rounded past them, into the fixed-pitch branches instead of producing NaN.
            if (cYAxis.Z < 1.0f)
            {
                if (cYAxis.Z > -1.0f)
                {
                    fYaw = (float)Math.Atan2(-cYAxis.X, cYAxis.Y);
                    fPitch = (float)Math.Asin(cYAxis.Z);
                    fRoll = (float)Math.Atan2(-cXAxis.Z, cZAxis.Z);
                }
                else
                {
                    // At pitch -pi/2, yaw and roll describe the same turn, so roll is pinned to 0
                    // and the whole turn is reported as yaw.
                    fYaw = (float)-(Math.Atan2(cZAxis.X, cXAxis.X));
                    fPitch = (float)(-Math.PI / 2.0);
                    fRoll = (float)0;
                }
            }
            else
            {
                fYaw = (float)Math.Atan2(cZAxis.X, cXAxis.X);
                fPitch = (float)(Math.PI / 2.0);
                fRoll = (float)0;
            }
        }

        #endregion

        #region Control Dependent Centralized Clipboard Handler

        /// <summary>
        /// This will search for either a text box with the focus on the inside
        /// out correctly.  If no text control is found nothing will happen, otherwise
        /// we will do a cut.
        /// </summary>
        /// <param name="cControl">Parent Control to walk on.</param>
        /// <returns>Gets the text control with the focus or NULL</returns>
        private static Control FindDefaultClipboardControl(Control cControl)
        {
            // Follows the focused child down one level per iteration. It returns the first TextBox
            // on that path and stops there, or null when focus ends on any other control.
            // RichTextBox and MaskedTextBox derive from TextBoxBase, not TextBox, so they are
            // never returned.
            Control cDescentControl = cControl;
            bool bFoundOne;
            do
            {
                bFoundOne = false;
                foreach (Control cChild in cDescentControl.Controls)
                {
                    // A child that is focused or has a focused descendant is followed; the first
                    // such child in Controls order wins.
                    if (cChild.Focused || cChild.ContainsFocus)
                    {
                        cDescentControl = cChild;
                        bFoundOne = true;
                        break;
                    }
                }

                // After descending one "chain"; if we have a focused textbox we exit early
                // this is to avoid mistakes like hitting a combobox and excuting the outer
                // control because the combobox has no default handlers for cut/copy/paste
                if (cDescentControl is TextBox)
                {
                    return cDescentControl;
                }
            }
            while (bFoundOne);

            return null;
        }

        /// <summary>
        /// Routes cut to a textbox for instance.  This function should be used by most dialogs that contain
        /// a right click menu to perform cut/copy/pasting operations.
        /// </summary>
        /// <param name="cControl">The root control, can pass "this".</param>
        /// <returns></returns>
        public static bool HandleDefaultCut(Control cControl)
        {
            TextBox cTextBox = CommonUtils.FindDefaultClipboardControl(cControl) as TextBox;
            if (cTextBox != null)
            {
                cTextBox.Cut();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Routes copy to a textbox for instance.  This function should be used by most dialogs that contain
        /// a right click menu to perform cut/copy/pasting operations.
        /// </summary>
        /// <param name="cControl">The root control, can pass "this".</param>
        /// <returns></returns>
        public static bool HandleDefaultCopy(Control cControl)
        {
            TextBox cTextBox = CommonUtils.FindDefaultClipboardControl(cControl) as TextBox;
            if (cTextBox != null)
            {
                cTextBox.Copy();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Routes paste to a textbox for instance.  This function should be used by most dialogs that contain
        /// a right click menu to perform cut/copy/pasting operations.
        /// </summary>
        /// <param name="cControl">The root control, can pass "this".</param>
        /// <returns></returns>
        public static bool HandleDefaultPaste(Control cControl)
        {
            TextBox cTextBox = CommonUtils.FindDefaultClipboardControl(cControl) as TextBox;
            if (cTextBox != null)
            {
                cTextBox.Paste();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if a control has a "cut function" and can be "cut"
        /// </summary>
        /// <param name="cControl"></param>
        /// <param name="bCanCut"></param>
        /// <returns></returns>
        public static bool HandleDefaultCanCut(Control cControl, ref bool bCanCut)
        {
            // The out flag always equals the return value, as in the copy and paste variants. Both
            // are true whenever a focused TextBox is found, whatever its selection, read-only
            // state or the clipboard contents.
            TextBox cTextBox = CommonUtils.FindDefaultClipboardControl(cControl) as TextBox;
            bCanCut = false;
            if (cTextBox != null)
            {
                bCanCut = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if a control has a "copy function" and can be "copied"
        /// </summary>
        /// <param name="cControl"></param>
        /// <param name="bCanCopy"></param>
        /// <returns></returns>
        public static bool HandleDefaultCanCopy(Control cControl, ref bool bCanCopy)
        {
            TextBox cTextBox = CommonUtils.FindDefaultClipboardControl(cControl) as TextBox;
            bCanCopy = false;
            if (cTextBox != null)
            {
                bCanCopy = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if a control has a "paste function" and can be "pasted"
        /// </summary>
        /// <param name="cControl"></param>
        /// <param name="bCanPaste"></param>
        /// <returns></returns>
        public static bool HandleDefaultCanPaste(Control cControl, ref bool bCanPaste)
        {
            TextBox cTextBox = CommonUtils.FindDefaultClipboardControl(cControl) as TextBox;
            bCanPaste = false;
            if (cTextBox != null)
            {
                bCanPaste = true;
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Strips any comments out of a dialogue string returning a cleaned string.
        /// 
        /// sValue: The string to search for comments in.
        /// cDirectionComments: If not null, fills in the StringCollection with any 
        /// dialogue direction comments found.
        /// cDebugComments: If not null, fills in the StringCollection with any 
        /// sound-path/debug comments found.
        /// bStripTags: True/False on whether or not to remove text that
        /// is contained inside an HTML style tag
        /// </summary>
        /// <param name="sValue"></param>
        /// <param name="cDirectionComments"></param>
        /// <param name="cDebugComments"></param>
        /// <param name="bStripTags"></param>
        /// <returns></returns>
        public static string ProcessDialogueComments(string sValue, StringCollection cDirectionComments, StringCollection cDebugComments, bool bStripTags, bool bIgnoreNonMatchingBrackets)
        {
            // Each pass of the outer loop removes one delimited span, the first one found scanning
            // from the start, and then rescans from the beginning. The loop ends only after a pass
            // finds no opening symbol. For example, "Hi {smiles} there |vo_01|" takes two removal
            // passes and returns "Hi  there ". "{smiles}" goes to the direction list and "|vo_01|"
            // to the debug list. The whitespace around removed spans is left as it is.
            StringBuilder cProcessingString = new StringBuilder(sValue);
            bool bDone = false;

            while (bDone == false)
            {
                bDone = true;

                int iOpenIdx = -1;
                int iCloseIdx = -1;
                char cSymbolOpen = ' '; // { < |
                bool bDirectionComment = false;
                bool bDebugComment = false;
                bool bMissingCloseTag = false;

                // Try to high-speed find an open symbol
                for (int iIdx = 0; iIdx < cProcessingString.Length; iIdx++)
                {
                    // Only the first opening symbol of a pass is remembered. A '}' or '|' seen
                    // before any opener is not treated as a closer and stays in the text.
                    if (cProcessingString[iIdx] == '{' && iOpenIdx == -1)
                    {
                        iOpenIdx = iIdx;
                        cSymbolOpen = cProcessingString[iIdx];
                    }

                    // A brace span closes at the first '}' after its '{', so braces do not nest.
                    // "{a {b} c}" removes "{a {b}" and leaves " c}".
                    if (cProcessingString[iIdx] == '}' && iOpenIdx != -1 && cSymbolOpen == '{')
                    {
                        iCloseIdx = iIdx;
                        bDirectionComment = true;
                        break;
                    }

                    // Debug comments and other tags
                    if (cProcessingString[iIdx] == '|')
                    {
                        // A pipe opens a debug span only when nothing else is open, so pipes
                        // inside a brace span are plain text. The second pipe of a pipe span
                        // closes it.
                        if (iOpenIdx == -1)
                        {
                            iOpenIdx = iIdx;
                            cSymbolOpen = cProcessingString[iIdx];
                        }
                        else if (cSymbolOpen == '|')
                        {
                            iCloseIdx = iIdx;
                            bDebugComment = true;
                            break;
                        }
                    }

                    // Angle-bracket spans are removed but never reported to either collection,
                    // because neither comment flag is set for them.
                    if (bStripTags == true)
                    {
                        if (cProcessingString[iIdx] == '<' && bMissingCloseTag == false && bDirectionComment == false && bDebugComment == false)
                        {
                            if (iOpenIdx == -1)
                            {
                                iOpenIdx = iIdx;
                                cSymbolOpen = '<';
                            }
                            else if (cSymbolOpen == '>')
                            {
                                iCloseIdx = iIdx;
                                break;
                            }
                        }

                        if (cProcessingString[iIdx] == '>' && bMissingCloseTag == false && bDirectionComment == false && bDebugComment == false)
                        {
                            if (iOpenIdx == -1)
                            {
                                iOpenIdx = iIdx;
                                cSymbolOpen = '>';
                            }
                            else if (cSymbolOpen == '<')
                            {
                                iCloseIdx = iIdx;
                                bMissingCloseTag = true;
                                break;
                            }
                        }
                    }
                }

                if (iOpenIdx != -1)
                {
                    // Find out where the close tag is
                    if (iCloseIdx != -1)
                    {
                        if (cDirectionComments != null || cDebugComments != null)
                        {
                            // Reported comments include their delimiters. The substring is only
                            // built when at least one collection was supplied.
                            string sComment = cProcessingString.ToString(iOpenIdx, iCloseIdx - iOpenIdx + 1);
                            if (cDirectionComments != null && bDirectionComment == true)
                            {
                                cDirectionComments.Add(sComment);
                            }

                            if (cDebugComments != null && bDebugComment == true)
                            {
                                cDebugComments.Add(sComment);
                            }
                        }

                        cProcessingString.Remove(iOpenIdx, iCloseIdx - iOpenIdx + 1);
                    }
                    else if (bIgnoreNonMatchingBrackets == true)
                    {
                        // An opener with no matching closer is left in the text as it is, and so
                        // is the rest of the text after it: "Hello {oops" comes back unchanged.
                        break;
                    }
                    else
                    {
                        // An opener with no matching closer takes the rest of the text with it;
                        // the text before it stays. "Hello {oops" returns "Hello ". This also
                        // ends the loop, because the next pass finds nothing to open.
                        cProcessingString.Length = iOpenIdx;
                    }

                    bDone = false;
                }
            }

            return cProcessingString.ToString();
        }

        /// <summary>
        /// Converts a string list into a string with a delimiter separated by the Environment
        /// Newline.
        /// </summary>
        /// <param name="cCollection"></param>
        /// <returns></returns>
        public static string GetStringCollectionToString(StringCollection cCollection)
        {
            return CommonUtils.GetStringCollectionToString(cCollection, Environment.NewLine);
        }

        /// <summary>
        /// Returns a string that contains all the entries inside the string collection separated by
        /// the seperator string passed in.
        /// </summary>
        /// <param name="cCollection"></param>
        /// <param name="sSeparator"></param>
        /// <returns></returns>
        public static string GetStringCollectionToString(StringCollection cCollection, string sSeparator)
        {
            StringBuilder cString = new StringBuilder();

            for (int i = 0; i < cCollection.Count; i++)
            {
                string sCurrent = cCollection[i];

                cString.Append(sCurrent);

                // The separator goes only between entries, so an empty collection gives "".
                if (i < cCollection.Count - 1)
                {
                    cString.Append(sSeparator);
                }
            }

            return cString.ToString();
        }

        /// <summary>
        /// Gets the selected line from specified text box
        /// </summary>
        /// <param name="cBox">The text box to get the selected line from</param>
        /// <returns>Selected line from specified text box</returns>
        public static int GetSelectedLineFromTextBox(TextBox cBox)
        {
            int iSelectionStart = cBox.SelectionStart;
            int iCharIndex = 0;
            int iCurrentLine = 1;

            foreach (string sLine in cBox.Lines)
            {
                if (iCharIndex > iSelectionStart)
                {
                    return iCurrentLine - 1;
                }

                // The line break after the line counts too: "\r\n", or a lone "\n" or "\r".
                iCharIndex += sLine.Length;
                iCharIndex += (string.CompareOrdinal(cBox.Text, iCharIndex, "\r\n", 0, 2) == 0) ? 2 : 1;
                iCurrentLine++;
            }

            // The caret is on the last line.
            return iCurrentLine - 1;
        }
        /// <summary>
        /// This function checks the ReadOnly attributes of the target file and handles appropriately when it exists
        /// </summary>
        /// <param name="sFilename">Target filename</param>
        /// <param name="eMode"></param>
        /// <param name="eAccess"></param>
        /// <param name="eShare"></param>
        /// <returns></returns>
        public static FileStream CreateWriteStreamOverwriteReadOnly(string sFilename, FileMode eMode, FileAccess eAccess, FileShare eShare)
        {
            // Only the read-only bit is cleared; other attributes are kept. The change stays even
            // if the FileStream constructor then fails.
            if (File.Exists(sFilename) == true)
            {
                FileAttributes cAttributes = File.GetAttributes(sFilename);

                if ((cAttributes & FileAttributes.ReadOnly) != 0)
                {
                    File.SetAttributes(sFilename, cAttributes & (~FileAttributes.ReadOnly));
                }
            }

            return new FileStream(sFilename, eMode, eAccess, eShare);
        }

        /// <summary>
        /// Wrapper for the C Runtime function _mkdir, this is nessisary to get around .NETs file location
        /// dumping rules (.NET files must go into My Documents and llk2 files must go into device root)
        /// </summary>
        /// <param name="path"></param>
        public static DirectoryInfo CreateDirectory(string path)
        {
            // Creates only the last path component: the parent must already exist, and a directory
            // that already exists counts as a failure. The exception carries _mkdir's return
            // value, -1, not the underlying error code.
            int iResult = _mkdir(path);

            if (iResult != 0)
            {
                throw new ApplicationException("Error calling CreateDirectory(), error code: " + iResult.ToString());
            }

            return new DirectoryInfo(path);
        }

        /// <summary>
        /// This scans the directory for attribute flags like read only and unsets them before attempting
        /// to delete the file or directory tree.
        /// </summary>
        /// <param name="sPath"></param>
        public static void DeleteDirectory(string sPath, bool bRecursive)
        {
            // Directory.Delete refuses read-only files, so the bit is cleared on every file first.
            // Errors while listing the folder, such as a missing path, are not caught.
            foreach (string sFilename in Directory.GetFiles(sPath))
            {
                FileAttributes fa = File.GetAttributes(sFilename);

                if ((fa & FileAttributes.ReadOnly) != 0)
                {
                    File.SetAttributes(sFilename, fa & ~FileAttributes.ReadOnly);
                }
            }

            if (bRecursive == true)
            {
                foreach (string sFolderName in Directory.GetDirectories(sPath))
                {
                    if (sFolderName != "." && sFolderName != "..")
                    {
                        CommonUtils.DeleteDirectory(sFolderName, bRecursive);
                    }
                }
            }

            // IO and access errors are swallowed, so the folder can be left partly deleted with no
            // sign to the caller. Subfolders were already handled by the recursion, so this delete
            // mostly removes emptied folders and this level's files. With bRecursive false a
            // folder that holds subfolders is left whole.
            try
            {
                FileAttributes cAttribs = File.GetAttributes(sPath);
                if ((cAttribs & FileAttributes.ReadOnly) != 0)
                {
                    File.SetAttributes(sPath, cAttribs & ~FileAttributes.ReadOnly);
                }

                Directory.Delete(sPath, bRecursive || Directory.GetDirectories(sPath).Length == 0);
            }
            catch (System.IO.IOException)
            {

            }
            catch (System.UnauthorizedAccessException)
            {

            }
        }


        #region String Helpers

        /// <summary>
        /// Safely join a series of strings (unlike String.Join, this API is not
        /// O(N*N))
        /// </summary>
        /// <param name="sStrings">Strings to join</param>
        /// <param name="cToken">The token to join them with</param>
        /// <returns>joined string</returns>
        public static string JoinStrings(string[] sStrings, char cToken)
        {
            return CommonUtils.JoinStrings(sStrings, new string(cToken, 1));
        }
        
        /// <summary>
        /// Safely join a series of strings (unlike String.Join, this API is not
        /// O(N*N))
        /// </summary>
        /// <param name="sStrings">Strings to join</param>
        /// <param name="sToken">The token to join them with</param>
        /// <returns>joined string</returns>
        public static string JoinStrings(string[] sStrings, string sToken)
        {
            return CommonUtils.JoinStrings(sStrings, sStrings.Length, sToken);
        }

        /// <summary>
        /// Safely join a number of strings together, unlike String.Join, this method
        /// is not O(N*N), instead its a nice sane 2-pass operation.
        /// </summary>
        /// <param name="sStrings">Strings to join</param>
        /// <param name="cToken">The token to join them with</param>
        /// <param name="iCount">Number of strings to join, use sStrings.Length for all strings</param>
        /// <returns>joined string</returns>
        public static string JoinStrings(string[] sStrings, int iCount, char cToken)
        {
            return CommonUtils.JoinStrings(sStrings, iCount, new string(cToken, 1));
        }

        /// <summary>
        /// Safely join a number of strings together, unlike String.Join, this method
        /// is not O(N*N), instead its a nice sane 2-pass operation.
        /// </summary>
        /// <param name="sStrings">Strings to join</param>
        /// <param name="sToken">The token to join them with</param>
        /// <param name="iCount">Number of strings to join, use sStrings.Length for all strings</param>
        /// <returns>joined string</returns>
        public static string JoinStrings(string[] sStrings, int iCount, string sToken)
        {
            int iTotalLength = 0;

            // Every element of sStrings must be non-null, even past iCount, because all their
            // lengths are summed. iCount must not exceed sStrings.Length, and the token goes only
            // between the first iCount strings.
            if (sStrings.Length == 0)
            {
                return string.Empty;
            }

            // precalculate the total length first
            for (int i = 0; i < sStrings.Length; i++)
            {
                iTotalLength += sStrings[i].Length;
            }

            // create a new building string with the new still-unknown length.
            StringBuilder cString = new StringBuilder(iTotalLength + (sStrings.Length - 1));
            for (int i = 0; i < iCount; i++)
            {
                cString.Append(sStrings[i]);
                if (i < iCount - 1)
                {
                    cString.Append(sToken);
                }
            }

            return cString.ToString();
        }

        #endregion

        #region Graphics Helpers

        /// <summary>
        /// Converts a Color object into a Vector3 object whose (0.0f-1.0f) representation of the color
        /// </summary>
        /// <param name="cColor">Color object.</param>
        /// <returns></returns>
        public static Vector3 ColorToVector3(Color cColor)
        {
            // Each channel is divided by 255, so 128 gives about 0.502.
            return new Vector3(((float)cColor.R / 255.0f), ((float)cColor.G / 255.0f), ((float)cColor.B / 255.0f));
        }

        /// <summary>
        /// Converts a Color object into a Vector4 object whose (0.0f-1.0f) representation of the color
        /// </summary>
        /// <param name="cColor">Color object.</param>
        /// <returns></returns>
        public static Vector4 ColorToVector4(Color cColor)
        {
            return new Vector4(((float)cColor.R / 255.0f), ((float)cColor.G / 255.0f), ((float)cColor.B / 255.0f), ((float)cColor.A / 255.0f));
        }

        /// <summary>
        /// Converts a Vector3 (0.0f-1.0f) representation of the color 
        /// into a Color object.
        /// </summary>
        /// <param name="cVector"></param>
        /// <returns></returns>
        public static Color Vector3ToColor(Vector3 cVector)
        {
            // Channels are truncated, not rounded: 0.5 gives 127. Values outside 0-1 make
            // Color.FromArgb throw, and alpha is always 255.
            return Color.FromArgb((int)(cVector.X * 255.0f), (int)(cVector.Y * 255.0f), (int)(cVector.Z * 255.0f));
        }

        /// <summary>
        /// Converts a Vector4 (0.0f-1.0f) representation of the color 
        /// into a Color object.  Literally creates ARGB.
        /// </summary>
        /// <param name="cVector"></param>
        /// <returns></returns>
        public static Color Vector4ToColor(Vector4 cVector)
        {
            // W is alpha; the same truncation and range rule apply.
            return Color.FromArgb((int)(cVector.W * 255.0f), (int)(cVector.X * 255.0f), (int)(cVector.Y * 255.0f), (int)(cVector.Z * 255.0f));
        }

        #endregion

        #region Timing Helpers

        public static string SecondsToString(double timeSeconds, CommonUtils.FormatSeconds eFormat)
        {
            // The casts truncate toward zero. Above about 2147 seconds the microsecond value no
            // longer fits an int.
            int iTimeMicroseconds = (int)CommonUtils.SecondsToMicroseconds(timeSeconds);
            int iTimeMilliseconds = (int)CommonUtils.SecondsToMilliseconds(timeSeconds);
            int iTimeSeconds = (int)timeSeconds;

            switch (eFormat)
            {
                case FormatSeconds.Milliseconds:
                    {
                        return iTimeMilliseconds.ToString() + "ms";
                    }

                case FormatSeconds.Microseconds:
                    {
                        return iTimeMicroseconds.ToString() + "µs";
                    }

                case FormatSeconds.Seconds:
                    {
                        // string.Format uses the current culture, so the decimal separator may be
                        // a comma.
                        return string.Format("{0:0.00000}sec", timeSeconds);
                    }

                default:
                    {
                        // Under 1 ms shows microseconds, under 1 s milliseconds, otherwise seconds
                        // with three decimals. For example, 0.0004 gives "400µs", 0.25 gives
                        // "250ms" and 2.5 gives "2.500sec".
                        if (iTimeMilliseconds == 0)
                        {
                            return iTimeMicroseconds.ToString() + "µs";
                        }
                        else if (iTimeSeconds == 0)
                        {
                            return iTimeMilliseconds.ToString() + "ms";
                        }

                        return string.Format("{0:0.000}sec", timeSeconds);
                    }
            }
        }

        /// <summary>
        /// Converts seconds into milliseconds.
        /// </summary>
        /// <param name="timeSeconds"></param>
        /// <returns></returns>
        public static double SecondsToMilliseconds(double timeSeconds)
        {
            return (timeSeconds * 1000.0);
        }

        /// <summary>
        /// Converts seconds into microseconds.
        /// </summary>
        /// <param name="timeSeconds"></param>
        /// <returns></returns>
        public static double SecondsToMicroseconds(double timeSeconds)
        {
            return (timeSeconds * 1000000.0);
        }

        /// <summary>
        /// Converts milliseconds into seconds.
        /// </summary>
        /// <param name="timeSeconds"></param>
        /// <returns></returns>
        public static double MillisecondsToSeconds(double timeSeconds)
        {
            return (timeSeconds * 0.001);
        }

        /// <summary>
        /// Converts microseconds into seconds
        /// </summary>
        /// <param name="timeSeconds"></param>
        /// <returns></returns>
        public static double MicrosecondsToSeconds(double timeSeconds)
        {
            return (timeSeconds * 0.000001);
        }

        #endregion

        #region Control/Application Helpers

        public static uint ParseValueFromDecOrHex(string sValue)
        {
            try
            {
                // Only a lowercase "0x" prefix selects hex: "0x1F" gives 31, while "0X1F" goes to
                // the decimal parse and fails.
                if (sValue.StartsWith("0x"))
                {
                    sValue = sValue.Replace("0x", "");
                    return UInt32.Parse(sValue, NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo);
                }
                else
                {
                    // Accepts decimal digits with optional surrounding whitespace; a minus sign on
                    // a non-zero value overflows.
                    return UInt32.Parse(sValue, NumberFormatInfo.InvariantInfo);
                }
            }
            catch (Exception cException)
            {
                // Any failure, including a null string, shows the exception in a message box and
                // returns 0, which cannot be told apart from a parsed 0.
                MessageBox.Show(cException.ToString());
            }

            return 0;
        }

        public static bool TryParseValueFromDecOrHex(string sValue, out uint value)
        {
            try
            {
                if (sValue.StartsWith("0x"))
                {
                    sValue = sValue.Replace("0x", "");
                    return UInt32.TryParse(sValue, NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out value);
                }
                else
                {
                    // NumberStyles.Number also accepts thousands separators and a decimal point
                    // with a zero fraction: "1,000" gives 1000 and "1.0" gives 1.
                    return UInt32.TryParse(sValue, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out value);
                }
            }
            catch (Exception cException)
            {
                // Only a null sValue gets here, since TryParse does not throw. The message box
                // appears before false is returned.
                MessageBox.Show(cException.ToString());
            }

            value = 0;
            return false;
        }

        #endregion
    }
}
