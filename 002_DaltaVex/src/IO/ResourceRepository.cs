/*
 * Base class for a repository that holds a set of resource entries and keeps three lookup
 * structures in step with that set. The constructor subscribes to the entry collection's insert,
 * remove and clear events, so subclasses only add entries to or remove them from Resources, and
 * the indexes follow. Lookup by name first checks a 65536-bit filter indexed by the low 16 bits of
 * the name's string hash, then a table from that hash to the entries sharing it. Lookup by type
 * uses a table from type to a table keyed by resref. Renames move an entry between index keys
 * without touching the collection itself.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using DaltaVex.Utils;

namespace DaltaVex.IO
{
    public abstract class ResourceRepository : IResourceRepository, IDisposable
    {
        /// <summary>
        /// Type codes in this set are treated as interchangeable by FindResource: when no entry has
        /// the exact type asked for, a request for one of them accepts an entry of any other.
        /// </summary>
        private static readonly ushort[] TEXTURE_RESOURCE_TYPES = new ushort[]
        {
            0x0003,
            0x07F1,
            0x0FA7,
        };

        /// <summary>
        /// Filter size in bits; it must stay a power of two because slots are taken with the mask
        /// NameFilterBits - 1.
        /// </summary>
        private const int NameFilterBits = 65536;

        protected string m_sName = string.Empty;

        // Collection of resources within this repository
        private TORMERENGenericCollectionWithEvents<IResourceEntry> m_cResources = new TORMERENGenericCollectionWithEvents<IResourceEntry>();
        // Optimization section
        //  Use a hash table for resources that we expect to be pretty unique.
        private Hashtable m_cResourcesByResRef = new Hashtable(4093);
        /// <summary>
        /// One bit per filter slot and 32 slots per int, so 2048 ints. Bits are set when a name is
        /// indexed and cleared only when the whole collection is cleared, so a set bit means a name
        /// may be present and a clear bit proves it is absent.
        /// </summary>
        private readonly int[] m_aNameFilter = new int[NameFilterBits >> 5];
        // Use a hash table that maps resource types for resources that we expect not to be unique
        private Hashtable m_cResourcesByType = new Hashtable();

        public ResourceRepository()
        {
            // Wiring these handlers before any entry is added is what keeps the indexes consistent
            // with Resources, so entries added to Resources from anywhere are indexed.
            m_cResources.Cleared += new TORMERENGenericCollectionWithEvents<IResourceEntry>.ClearHandler(HandleResourcesCleared);
            m_cResources.Inserted += new TORMERENGenericCollectionWithEvents<IResourceEntry>.ChangeHandler(HandleResourceAdded);
            m_cResources.Removed += new TORMERENGenericCollectionWithEvents<IResourceEntry>.ChangeHandler(HandleResourceRemoved);
        }

        public TORMERENGenericCollectionWithEvents<IResourceEntry> Resources
        {
            get { return m_cResources; }
        }

        public string Name
        {
            get
            {
                return m_sName;
            }
        }

        /// <summary>
        /// Find and return the specified resource from within this repository.
        /// </summary>
        public IResourceEntry FindResource( OEIResRef cResRef, ushort usResourceType )
        {
            // Keys are the hash code of the name string, not the name itself; the filter test lets
            // most misses return before the hashtable is consulted.
            int iHash = cResRef.Value.GetHashCode();
            if ( !MayHaveName( iHash ) ) return null;
            if ( !m_cResourcesByResRef.Contains( iHash ) ) return null;
            
            ArrayList cList = m_cResourcesByResRef[ iHash ] as ArrayList;
            // An exact type match is preferred; the texture fallback below runs only when none
            // exists under this hash.
            foreach ( IResourceEntry cDetails in cList )
                if ( cDetails.ResourceType == usResourceType ) return cDetails;

            // Example: asking for one texture type when only another texture type is stored under
            // that name returns the stored entry.
            if ( Array.IndexOf( TEXTURE_RESOURCE_TYPES, usResourceType ) != -1 )
            {
                foreach ( IResourceEntry cDetails in cList )
                    if ( Array.IndexOf( TEXTURE_RESOURCE_TYPES, cDetails.ResourceType ) != -1 ) return cDetails;
            }

            // Returns null rather than a placeholder, which is what lets the manager move on to
            // the next repository.
            return null;
        }

        public TORMERENGenericCollectionWithEvents<IResourceEntry> FindResourcesByType(ushort usResourceType)
        {
            // The resources in this repository, and their resrefs
            TORMERENGenericCollectionWithEvents<IResourceEntry> cEntries = new TORMERENGenericCollectionWithEvents<IResourceEntry>();
            
            // Each call returns a new collection; a type that was never indexed gives an empty
            // one, not null. Its order follows hashtable enumeration, not the order entries were
            // added.
            if (!m_cResourcesByType.Contains(usResourceType))
            {
                return cEntries;
            }

            Hashtable hResRefTable = m_cResourcesByType[usResourceType] as Hashtable;
            foreach (IResourceEntry cResDetails in hResRefTable.Values)
            {
                cEntries.Add(cResDetails);
            }

            return cEntries;
        }

        public TORMERENGenericCollectionWithEvents<IResourceEntry> FindResourcesByRegex(Regex cRegex, ushort usResourceType)
        {
            // The resources in this repository, and their resrefs
            TORMERENGenericCollectionWithEvents<IResourceEntry> cEntries = new TORMERENGenericCollectionWithEvents<IResourceEntry>();

            if (!m_cResourcesByType.Contains(usResourceType))
            {
                return cEntries;
            }

            Hashtable hResRefTable = m_cResourcesByType[usResourceType] as Hashtable;
            foreach (IResourceEntry cResDetails in hResRefTable.Values)
            {
                // Only the resref text is tested; IsMatch succeeds on a match anywhere in the name
                // unless the pattern is anchored.
                if (cRegex.IsMatch(cResDetails.ResRef.Value))
                {
                    cEntries.Add(cResDetails);
                }
            }

            return cEntries;
        }

        public OEIResRef GetTempResRef(OEIResRef cBaseName, ushort usResourceType)
        {
            // One object is reused for every candidate, and the returned value is that same object
            // holding the name that was free.
            OEIResRef cNewName = new OEIResRef(cBaseName.Value);
            
            // try to make the name with numbers
            for (int i = 0; i < 10000; i++)
            {
                // create a name like notoolname999
                int iCountOfDigits = 1;
                // Counts the digits of i by starting at 1 and dividing i / 10 by ten until it
                // reaches zero. Example: i = 123 gives steps 12, 1, 0 and a count of 3.
                int iStep = i / 10;

                // count how long the number will be  
                while (iStep > 0)
                {
                    iStep /= 10;
                    iCountOfDigits += 1;
                }

                // because we need to add the number to a resref of 32 characters max, remove some letters
                if (cBaseName.Value.Length + iCountOfDigits < 32)
                {
                    cNewName.Value = cBaseName.Value + i.ToString();
                }
                else
                {
                    // Trims the base so that base plus digits is exactly 32 characters. Example: a
                    // 40-character base with i = 12 keeps 40 - (40 + 2 - 32) = 30 characters, then
                    // appends "12". Names that need no trimming stay below 32 characters.
                    int iStartOfNumber = cBaseName.Value.Length - (cBaseName.Value.Length + iCountOfDigits - 32);
                    String sBaseNameLessLetters = cBaseName.Value.Substring(0, iStartOfNumber);
                    cNewName.Value = sBaseNameLessLetters + i.ToString();
                }
                if (!IsTempNameTaken(cNewName, usResourceType))
                {
                    return cNewName;
                }
            }

            //  if nothing is found, return null
            return null;
        }

        protected virtual bool IsTempNameTaken(OEIResRef cName, ushort usResourceType)
        {
            // Only the presence of a name with the same string hash is checked, whatever its
            // resource type.
            return m_cResourcesByResRef.Contains(cName.Value.GetHashCode());
        }

        public abstract IResourceEntry CreateResource(OEIResRef cName, ushort usResourceType);

        public IResourceEntry CreateResource(string sName, ushort usResourceType)
        {
            return CreateResource(new OEIResRef(sName), usResourceType);
        }

        public abstract void PopulateRepository();

        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Does nothing here; subclasses that hold open files override it and call this base
        /// method.
        /// </summary>
        public virtual void Dispose(bool bDisposing)
        {
        }

        public virtual void RenameResource(IResourceEntry cEntry, OEIResRef cOldName, ushort usOldResourceType)
        {
            RenameResource(cEntry, cOldName, usOldResourceType, true);
        }

        /// <summary>
        /// Removal uses the old name and type because the entry itself already reports the new
        /// ones; only after both old keys are gone is the entry indexed again under its current
        /// ResRef and type. The old name's filter bit stays set.
        /// </summary>
        public virtual void RenameResource(IResourceEntry cEntry, OEIResRef cOldName, ushort usOldResourceType,
                                           bool bMoveResource)
        {
            // Remove the resource from the caches using the previous name.
            RemoveResRefFromResourcesByResRefTable(cOldName, usOldResourceType);
            RemoveResRefFromResourcesByResourceTypeTable(cOldName, usOldResourceType);

            // Add the resource to the caches using the new name.
            AddResRefToResourcesByResRefTable(cEntry.ResRef, cEntry);
            AddResRefToResourcesByResourceTypeTable(cEntry);
        }

        public abstract IResourceEntry CopyResource(IResourceEntry cEntry);
        public abstract IResourceEntry CopyResource(IResourceEntry cEntry, OEIResRef cNewName);

        #region Cache Management
        private bool MayHaveName( int iHash )
        {
            // The low 16 bits of the hash are the slot, slot >> 5 picks the int and slot & 31
            // picks the bit. Example: hash 0x12345 gives slot 9029, int 282, bit 5.
            int i = iHash & ( NameFilterBits - 1 );
            return ( m_aNameFilter[i >> 5] & ( 1 << ( i & 31 ) ) ) != 0;
        }

        protected void AddResRefToResourcesByResRefTable( OEIResRef cResource, object oValue )
        {
            int i = cResource.Value.GetHashCode();
            int j = i & ( NameFilterBits - 1 );
            // The filter bit is set before the table entry so the early rejection in FindResource
            // never hides an indexed name.
            m_aNameFilter[j >> 5] |= 1 << ( j & 31 );

            if ( !m_cResourcesByResRef.Contains( i ) )
            {
                m_cResourcesByResRef.Add( i, new ArrayList() );
            }

            ArrayList cList = m_cResourcesByResRef[ i ] as ArrayList;
            // An entry already in the list, by Equals, is not added twice, so indexing the same
            // entry again is harmless.
            foreach ( object oItem in cList )
            {
                if ( oItem.Equals( oValue ) )
                {
                    return;
                }
            }

            cList.Add( oValue );
        }

        private void AddResRefToResourcesByResourceTypeTable(IResourceEntry cResource)
        {
            if (!m_cResourcesByType.Contains(cResource.ResourceType))
            {
                m_cResourcesByType.Add(cResource.ResourceType, new Hashtable());
            }
            Hashtable hResRefTable = m_cResourcesByType[cResource.ResourceType] as Hashtable;
            // Only the first entry with a given resref is kept per type; a later entry with the
            // same name and type is not indexed here.
            if (!hResRefTable.Contains(cResource.ResRef))
            {
                hResRefTable.Add(cResource.ResRef.Clone(), cResource);
            }
        }

        protected void RemoveResRefFromResourcesByResRefTable( OEIResRef cResource, ushort usResourceType )
        {
            int iHash = cResource.Value.GetHashCode();
            if ( !m_cResourcesByResRef.Contains( iHash ) ) return;

            ArrayList cList = m_cResourcesByResRef[ iHash ] as ArrayList;
            // Removes the first entry of the given type under that hash; returning right after
            // Remove stops the enumeration over a list that has just changed, which ArrayList
            // would reject with an exception.
            foreach ( IResourceEntry cDetails in cList )
            {
                if ( cDetails.ResourceType == usResourceType )
                {
                    cList.Remove( cDetails );
                    return;
                }
            }
        }

        private void RemoveResRefFromResourcesByResourceTypeTable(OEIResRef cName, ushort usResourceType)
        {
            if (m_cResourcesByType.Contains(usResourceType))
            {
                Hashtable hResRefTable = m_cResourcesByType[usResourceType] as Hashtable;
                if (hResRefTable.Contains(cName))
                {
                    hResRefTable.Remove(cName);
                }
            }
        }

        private void HandleResourceAdded(TORMERENGenericCollectionWithEvents<IResourceEntry> cList, int iIndex,
                                         IResourceEntry oValue)
        {
            AddResRefToResourcesByResRefTable(oValue.ResRef, oValue);
            AddResRefToResourcesByResourceTypeTable(oValue);
        }

        private void HandleResourceRemoved(TORMERENGenericCollectionWithEvents<IResourceEntry> cList, int iIndex,
                                           IResourceEntry oValue)
        {
            RemoveResRefFromResourcesByResRefTable(oValue.ResRef, oValue.ResourceType);
            RemoveResRefFromResourcesByResourceTypeTable(oValue.ResRef, oValue.ResourceType);
        }

        private void HandleResourcesCleared(TORMERENGenericCollectionWithEvents<IResourceEntry> cList)
        {
            // Clearing the collection is the only place the name filter bits are reset.
            m_cResourcesByResRef.Clear();
            Array.Clear( m_aNameFilter, 0, m_aNameFilter.Length );
            m_cResourcesByType.Clear();
        }
        #endregion
    }
}
