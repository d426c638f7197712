/*
 * Compares two GFF struct trees field by field and collects the differences into a GFFDiffStruct
 * tree. Both Diff overloads hand off to DiffRecursive. DiffRecursive walks the fields of the
 * original struct, checks each one for presence, type and value in the compared struct, and
 * descends into nested structs and list elements, adding one child diff for each nested struct it
 * visits. Leaf values go through CompareValueInternal, which allows small float differences and
 * compares arrays element by element. The only shared state is the static Epsilon tolerance.
 */
using System;

namespace DaltaVex.IO.GFF.Diff
{
    /*
	 * GFFDiff is a class for performing diff operations between two versions of a GFF (strictly speaking, it works with
	 * GFFStructs, but a GFFStruct can represent an entire GFF file).  
	 */
    public class GFFDiff
    {
        /// <summary>
        /// Tolerance for comparing float fields: two floats match when their absolute difference is
        /// strictly below it, so 1.0 and 1.00005 match while 1.0 and 1.0002 do not. It is a mutable
        /// static, so changing it affects every later Diff call.
        /// </summary>
        public static float Epsilon = 0.0001f;

        /**
         * Assembles a list of all differences between two GFF files.  The first file is the one considered to be "correct",
         * so any fields in that file but not the other will yield an error.
         */
        public static GFFDiffStruct Diff(GFFFile cOriginalFile, GFFFile cComparedFile)
        {
            return Diff(cOriginalFile.TopLevelStruct, cComparedFile.TopLevelStruct);
        }

        /**
         * Assembles a list of all difference between two GFF structures.  The first file is the one considered to be "correct",
         * so any fields in that file but not the other will yield an error.
         */
        public static GFFDiffStruct Diff(GFFStruct cOriginalStruct, GFFStruct cComparedStruct)
        {
            return DiffRecursive(cOriginalStruct, cComparedStruct);
        }

        /// <summary>
        /// Builds the diff for one struct level. Only the original's fields are walked, so a field
        /// that exists only in the compared struct produces no entry. Errors for this level go into
        /// the lists of the returned object, and each nested struct or list element gets its own
        /// child diff appended to Children.
        /// </summary>
        private static GFFDiffStruct DiffRecursive(GFFStruct cOriginalStruct, GFFStruct cComparedStruct)
        {
            GFFDiffStruct results = new GFFDiffStruct();

            // Fields is a Hashtable, so errors and children are recorded in hash enumeration
            // order, not in the order the fields were added.
            foreach (GFFField field in cOriginalStruct.Fields.Values)
            {
                // Ensure the field exists
                if (!cComparedStruct.Contains(field.StringLabel))
                {
                    // A missing field ends all further checks for that label, and the reported
                    // type and value come from the original.
                    GFFDiffError err = new GFFDiffError();
                    err.ElementName = field.StringLabel;
                    err.ErrorType = GFFDiffErrorType.WrongType;
                    err.ErrorDescription = "Missing field " + field.StringLabel + " (type: " + field.Type.ToString() + ", value: " + field.Value.ToString() + ")";
                    results.MissingFieldErrors.Add(err);
                    continue;
                }

                GFFField comparedField = cComparedStruct[field.StringLabel];
                // The type check comes first so that the branches below can assume both sides hold
                // the same kind of value. The struct and list casts on the compared side depend on
                // it.
                if (field.Type != comparedField.Type)
                {
                    GFFDiffError err = new GFFDiffError();
                    err.ElementName = field.StringLabel;
                    err.ErrorType = GFFDiffErrorType.WrongType;
                    err.ErrorDescription = "Field " + field.StringLabel + " is the wrong type in the copy (" + comparedField.Type.ToString() + ", should be " + field.Type.ToString() + ")";
                    results.TypeErrors.Add(err);
                    continue;
                }

                // Compare the data
                if (field.Type != GFFFieldType.GFFStruct && field.Type != GFFFieldType.GFFList)
                {
                    // Handle fields where we simply compare two values
                    if (CompareValueInternal(field.Value, comparedField.Value) == false)
                    {
                        GFFDiffError err = new GFFDiffError();
                        err.ElementName = field.StringLabel;
                        err.ErrorType = GFFDiffErrorType.WrongType;
                        err.ErrorDescription = "Field " + field.StringLabel + " has the wrong value in the copy (" + comparedField.Value.ToString() + ", should be " + field.Value.ToString() + ")";
                        results.ValueErrors.Add(err);
                    }
                }
                else if (field.Type == GFFFieldType.GFFStruct)
                {
                    // Handle structs recursively
                    GFFStruct nestedStruct = field.Value as GFFStruct;
                    GFFStruct comparedNestedStruct = comparedField.Value as GFFStruct;

                    // A struct ID mismatch is recorded in ValueErrors, but the nested fields are
                    // still diffed, so a struct with the wrong ID can also produce child errors.
                    if (nestedStruct.StructType != comparedNestedStruct.StructType)
                    {
                        GFFDiffError err = new GFFDiffError();
                        err.ElementName = field.StringLabel;
                        err.ErrorType = GFFDiffErrorType.WrongStructID;
                        err.ErrorDescription = "Field " + field.StringLabel + " has the wrong struct ID in the copy (" + comparedNestedStruct.StructType.ToString() + ", should be " + nestedStruct.StructType.ToString() + ")";
                        results.ValueErrors.Add(err);
                    }

                    GFFDiffStruct diff = DiffRecursive(nestedStruct, comparedNestedStruct);
                    results.Children.Add(diff);
                }
                else if (field.Type == GFFFieldType.GFFList)
                {
                    // Handle lists recursively
                    GFFList list = field.Value as GFFList;
                    GFFList comparedList = comparedField.Value as GFFList;

                    // A length mismatch is reported only once here, and the loop below still
                    // compares the elements both lists have.
                    if (list.StructList.Count != comparedList.StructList.Count)
                    {
                        GFFDiffError err = new GFFDiffError();
                        err.ElementName = field.StringLabel;
                        err.ErrorType = GFFDiffErrorType.WrongValue;
                        err.ErrorDescription = "List " + field.StringLabel + " doesn't have the same number of structs in the copy (" + comparedList.StructList.Count.ToString() + ", should be " + list.StructList.Count.ToString() + ")";
                        results.ValueErrors.Add(err);
                    }

                    for (int i = 0; i < list.StructList.Count; ++i)
                    {
                        GFFStruct nestedStruct = list.StructList[i];

                        // Elements are paired by index. With 3 original elements and 2 in the
                        // copy, one count error is recorded, elements 0 and 1 are diffed, and the
                        // loop stops at index 2. Extra elements in the copy are never visited.
                        if (i >= comparedList.StructList.Count)
                        { break; }

                        GFFStruct comparedNestedStruct = comparedList.StructList[i];

                        if (nestedStruct.StructType != comparedNestedStruct.StructType)
                        {
                            GFFDiffError err = new GFFDiffError();
                            err.ElementName = field.StringLabel;
                            err.ErrorType = GFFDiffErrorType.WrongStructID;
                            err.ErrorDescription = "Field " + field.StringLabel + "[" + i.ToString() + "] has the wrong struct ID in the copy (" + comparedNestedStruct.StructType.ToString() + ", should be " + nestedStruct.StructType.ToString() + ")";
                            results.ValueErrors.Add(err);
                        }

                        GFFDiffStruct diff = DiffRecursive(nestedStruct, comparedNestedStruct);
                        results.Children.Add(diff);
                    }
                }
            }

            return results;
        }

        #region Helpers

        /// <summary>
        /// Returns whether two leaf values match. Floats match within Epsilon, arrays of the same
        /// element type match by length and element-wise Equals, and anything else matches by
        /// Equals called on the first value.
        /// </summary>
        private static bool CompareValueInternal(object oValue1, object oValue2)
        {
            // Compare floats with a deviance of epsilon
            if (oValue1 is float && oValue2 is float)
            {
                float f1 = (float)oValue1;
                float f2 = (float)oValue2;
                if (Math.Abs(f1 - f2) < Epsilon)
                { return true; }
                else
                { return false; }
            }

            // Special handling for byte arrays
            Type cValue1Type = oValue1.GetType();
            Type cValue2Type = oValue2.GetType();

            // Arrays whose element types differ fall through to Equals on the first value, which
            // compares array references, so they match only if they are the same object.
            if (cValue1Type.IsArray && cValue2Type.IsArray && cValue1Type.GetElementType().Equals(cValue2Type.GetElementType()))
            {
                Array aryValue1 = oValue1 as Array;
                Array aryValue2 = oValue2 as Array;

                if (aryValue1.Length != aryValue2.Length)
                { return false; }

                for (int i = 0; i < aryValue1.Length; ++i)
                {
                    // Elements are compared as boxed values with Equals, so bytes compare by
                    // value, but float elements inside arrays get no Epsilon tolerance.
                    if (aryValue1.GetValue(i).Equals(aryValue2.GetValue(i)) == false)
                    { return false; }
                }

                // Equal!
                return true;
            }

            // Simply compare values
            return oValue1.Equals(oValue2);
        }

        #endregion
    }
}
