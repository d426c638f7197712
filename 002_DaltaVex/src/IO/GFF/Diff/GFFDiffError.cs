using System;
using System.Collections;

namespace DaltaVex.IO.GFF.Diff
{
    /**
       * Represents a single difference between two GFF files (strictly speaking this is not an "error" exactly, since
       * only a small fraction of differences prevent a GFF from being loaded).
       */
    public class GFFDiffError
    {
        public GFFDiffErrorType ErrorType;

        public override string ToString()
        {
            return ElementName + ": " + ErrorDescription;
        }

        public string ElementName = "";
        public string ErrorDescription = "";
    }

    /**
     * Documents the differences in a struct between an original and copied GFF.  Recursively documents error information
     * about any lists or other structs that are contained in this struct.
     */
    public class GFFDiffStruct
    {
        /// <summary>
        /// These four lists hold GFFDiffError entries, and Children holds GFFDiffStruct.
        /// </summary>
        public ArrayList TypeErrors = new ArrayList();
        public ArrayList ValueErrors = new ArrayList();
        public ArrayList MissingFieldErrors = new ArrayList();
        public ArrayList AddedFieldErrors = new ArrayList();
        public ArrayList Children = new ArrayList();

        public bool Empty
        {
            get
            {
                // Empty counts added fields, whereas HasBreakingErrors ignores them. A struct can
                // therefore be non-empty without breaking errors.
                if (TypeErrors.Count != 0
                    || ValueErrors.Count != 0
                    || MissingFieldErrors.Count != 0
                    || AddedFieldErrors.Count != 0)
                { return false; }

                foreach (GFFDiffStruct childStruct in Children)
                {
                    if (!childStruct.Empty)
                    { return false; }
                }

                return true;
            }
        }

        public bool HasBreakingErrors
        {
            get
            {
                if (TypeErrors.Count != 0
                    || ValueErrors.Count != 0
                    || MissingFieldErrors.Count != 0)
                { return true; }

                foreach (GFFDiffStruct childStruct in Children)
                {
                    if (childStruct.HasBreakingErrors)
                    { return true; }
                }

                return false;
            }
        }

        /**
         * Removes any errors whose names include any of the strings in the sKeywords list.
         */
        public void Filter(params String[] sKeywords)
        {
            ArrayList remove = new ArrayList();

            // Matches are collected and removed after the scan, because removing from an ArrayList
            // inside its foreach throws InvalidOperationException.
            foreach (ArrayList list in new ArrayList[] { TypeErrors, ValueErrors, MissingFieldErrors, AddedFieldErrors })
            {
                remove.Clear();
                foreach (GFFDiffError err in list)
                {
                    foreach (String filterString in sKeywords)
                    {
                        // Case-insensitive substring match. An empty keyword matches every name,
                        // and an error matching two keywords is queued twice; the second Remove
                        // does nothing.
                        if (err.ElementName.ToLower().IndexOf(filterString.ToLower()) >= 0)
                        {
                            remove.Add(err);
                        }
                    }
                }

                foreach (GFFDiffError err in remove)
                {
                    list.Remove(err);
                }
            }

            // Child structs are filtered but never removed themselves, even when they become
            // Empty.
            foreach (GFFDiffStruct diff in Children)
            {
                diff.Filter(sKeywords);
            }
        }

        /**
         * Gets a multi-line string describing the breaking errors (type, value and missing fields).  These breaking errors
         * are trustworthy and usually require a complete file replacement to fix.  Entities with such breaking errors
         * won't necessarily crash the game (it does depend on the field) but they will almost certainly be broken in some way.
         */
        public String GetBreakingErrorReport()
        {
            String sResults = "";
            GetBreakingErrorReportInternal(ref sResults, true);
            return sResults;
        }

        /// <summary>
        /// Lines come out in the order type, value, missing, each ending in "\n".
        /// </summary>
        private void GetBreakingErrorReportInternal(ref String sResults, bool bRecursive)
        {
            foreach (GFFDiffError err in TypeErrors)
            {
                sResults = sResults + (err.ToString() + "\n");
            }
            foreach (GFFDiffError err in ValueErrors)
            {
                sResults = sResults + (err.ToString() + "\n");
            }
            foreach (GFFDiffError err in MissingFieldErrors)
            {
                sResults = sResults + (err.ToString() + "\n");
            }

            // GetErrorReportInternal passes false and recurses on its own; passing true there
            // would print every child twice.
            if (bRecursive == true)
            {
                foreach (GFFDiffStruct diff in Children)
                {
                    diff.GetBreakingErrorReportInternal(ref sResults, bRecursive);
                }
            }
        }

        /**
         * Gets the multi-line string describing the errors of this struct and all of its children.
         */
        public String GetErrorReport()
        {
            String sResults = "";
            GetErrorReportInternal(ref sResults);
            return sResults;
        }

        private void GetErrorReportInternal(ref String sResults)
        {
            // Added-field errors never appear in either report.
            GetBreakingErrorReportInternal(ref sResults, false);

            foreach (GFFDiffStruct diff in Children)
            {
                diff.GetErrorReportInternal(ref sResults);
            }
        }
    }
}
