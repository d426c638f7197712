/*
 * Hashtable of fields keyed by label that stamps each added field with the owning struct held in
 * Tag.
 */
using DaltaVex.Utils;
using System;
using System.Collections;

namespace DaltaVex.IO.GFF
{
    /**
     * Key-value data structure for containing GFFFields and GFFStructFields
     */
    public class GFFStructFieldDictionary : Hashtable
    {
        public Object Tag = null;

        public void Add(GFFField cField)
        {
            cField.Owner = Tag as GFFStruct;
            // Hashtable.Add throws on a duplicate label.
            Add(cField.StringLabel, cField);
        }

        public void Remove(GFFField cField)
        {
            cField.Owner = null;
            Remove(cField.StringLabel);
        }
    }
}
