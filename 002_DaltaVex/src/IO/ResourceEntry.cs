/*
 * The base for all resource entries. It holds the name object, the type and the owning repository,
 * and counts outstanding references so subclasses know when cached data may be dropped. Subclass
 * constructors call Initialize to attach rename handlers, GetStream implementations call GetRef,
 * and Release implementations call ReleaseRef and then test ShouldPurge, which combines the count
 * with the subclass's Loaded. Serialization stores the repository by name and looks it up again
 * through ResourceManager. The file also defines an entry collection with events, and a type
 * converter that turns a typed name into an entry for property editors.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

using DaltaVex.Utils;
using DaltaVex.UI;

namespace DaltaVex.IO
{
    [Serializable]
    public abstract class ResourceEntry : IResourceEntry, ISerializable
    {
        /// <summary>
        /// Handlers are attached to this object in Initialize, and the ResRef setter only copies
        /// values into it, so it stays the same object after construction.
        /// </summary>
        protected OEIResRef m_cResRef = new OEIResRef();
        public OEIResRef ResRef
        {
            get { return m_cResRef; }
            set
            {
                // Copying only the value keeps the handlers that are attached to this object.
                m_cResRef.Value = value.Value;
            }
        }

        public ushort ResourceType
        {
            get { return m_usResourceType; }
            // A type change raises no event, so the repository is not told about it the way it is
            // told about a name change.
            set { m_usResourceType = value; }
        }

        protected abstract bool Loaded { get; } // is the data currently loaded?

        public string FullName
        {
            // Built from the name and type on every call, so it always reflects the latest rename.
            get { return CommonUtils.ConvertResRefAndTypeToFilename(m_cResRef, m_usResourceType); }
        }

        private int m_iReferenceCount; // number of outstanding references;
        // cannot be purged while this is > 0
        protected bool ShouldPurge
        {
            // Both conditions must hold: the data is in memory and no caller still holds a stream.
            get { return Loaded && m_iReferenceCount == 0; }
        }

        protected ushort m_usResourceType; // resource type

        protected IResourceRepository m_cRepository; // repository currently containing this entry
        public IResourceRepository Repository
        {
            get { return m_cRepository; }
        }

        // Construction //////////////////////////////////////////////////////////
        public ResourceEntry()
        {
        }

        protected ResourceEntry(SerializationInfo cInfo, StreamingContext cContext)
        {
            // The reference count is restored as it was saved, so a deserialized entry keeps any
            // count that was outstanding.
            m_iReferenceCount = cInfo.GetInt32("m_iReferenceCount");
            m_cResRef = (OEIResRef)cInfo.GetValue("m_cResRef", typeof(OEIResRef));
            m_usResourceType = cInfo.GetUInt16("m_usResourceType");
            string sRepositoryName = cInfo.GetString("m_cRepositoryName");
            // An entry saved with no repository stores an empty name, and the lookup for that name
            // decides what the entry gets.
            m_cRepository = ResourceManager.Instance.GetRepositoryByName(sRepositoryName);
        }

        protected virtual void Initialize()
        {
            // Sends every rename to the static notifier below, and subclasses add their repository
            // handler in their own Initialize.
            m_cResRef.ValueChanged += new ResRefChangedHandler(HandleResourceRenamedInternal);
        }

        private static ResourceNameChangedHandler ms_cResourceNameChangedHandler;

        public static ResourceNameChangedHandler StaticResourceNameChanged
        {
            get { return ms_cResourceNameChangedHandler; }
            set { ms_cResourceNameChangedHandler = value; }
        }

        private void HandleResourceRenamedInternal(OEIResRef cResRef, string sOldName)
        {
            // An empty old name means the name was blank before, so that first assignment is not
            // reported as a rename.
            if (ms_cResourceNameChangedHandler != null && sOldName != string.Empty)
            {
                ms_cResourceNameChangedHandler(this, sOldName);
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("m_iReferenceCount", m_iReferenceCount);
            // The name object is stored as an object, so OEIResRef must be serializable itself.
            info.AddValue("m_cResRef", m_cResRef);
            info.AddValue("m_usResourceType", m_usResourceType);
            if (m_cRepository != null)
            {
                // Only the repository's Name is stored, and the constructor above uses it to find
                // the repository again.
                info.AddValue("m_cRepositoryName", m_cRepository.Name);
            }
            else
            {
                info.AddValue("m_cRepositoryName", "");
            }
        }

        public abstract Stream GetStream(bool bWrite);
        public abstract void Release();

        public override string ToString()
        {
            return ResRef.Value;
        }

        /// <summary>
        /// Two entries are equal when name, type and repository match, or when both have no
        /// repository. The reference count and the subclass are not compared, so a folder entry and
        /// an archive entry in the same repository with the same name and type are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ResourceEntry cOther = obj as ResourceEntry;
            if (cOther == null)
                return false;

            if (!ResRef.Equals(cOther.ResRef))
                return false;

            if (!ResourceType.Equals(cOther.ResourceType))
                return false;

            if (Repository != null && cOther.Repository == null)
                return false;

            if (Repository == null && cOther.Repository != null)
                return false;

            if (Repository != null && !Repository.Equals(cOther.Repository))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static OEIResRef SafeResRef(IResourceEntry cEntry)
        {
            // A null entry gives a blank name object instead of null, so callers can read .Value
            // without a check.
            if (cEntry != null)
            {
                return cEntry.ResRef;
            }
            return new OEIResRef();
        }

        protected void GetRef()
        {
            // ReleaseRef never lowers the count below zero, so a negative count can only come from
            // serialized data.
            if (m_iReferenceCount < 0)
                throw new OEIIOException(OEIIOExceptionCause.BadResourceState);
            m_iReferenceCount++;
        }

        protected void ReleaseRef()
        {
            // Extra Release calls are ignored and do not drive the count negative.
            if (m_iReferenceCount > 0)
                m_iReferenceCount--;
        }
    }

    [Serializable]
    public class ResourceEntryCollection : OEICollectionWithEvents
    {
        public IResourceEntry this[int iIndex]
        {
            // Returns null for an item that is not an entry, and throws for an index out of range.
            get { return List[iIndex] as IResourceEntry; }
        }

        public ResourceEntryCollection()
        {
        }

        public ResourceEntryCollection(params IResourceEntry[] cEntries)
        {
            foreach (IResourceEntry cEntry in cEntries)
            {
                Add(cEntry);
            }
        }

        public int Add(IResourceEntry cResource)
        {
            return List.Add(cResource);
        }

        public void Merge(ResourceEntryCollection cOtherCollection)
        {
            // Entries already present, as judged by Contains, are skipped, so merging a collection
            // into itself adds nothing.
            foreach (IResourceEntry cEntry in cOtherCollection)
            {
                if (Contains(cEntry))
                    continue;
                Add(cEntry);
            }
        }

        public IResourceEntry Remove(IResourceEntry cResource)
        {
            if (List.Contains(cResource))
                List.Remove(cResource);
            // The argument is returned even when it was not in the list.
            return cResource;
        }

        public IResourceEntry Remove(int iIndex)
        {
            IResourceEntry cResource = this[iIndex];
            List.RemoveAt(iIndex);
            return cResource;
        }

        public bool Contains(IResourceEntry cResource)
        {
            return List.Contains(cResource);
        }

        public bool Contains(OEIResRef cResRef, ushort usResourceType)
        {
            // Matches name and type only, whatever the repository, unlike
            // Contains(IResourceEntry), which compares whole entries.
            foreach (IResourceEntry cEntry in this)
                if (cEntry.ResRef.Equals(cResRef) && cEntry.ResourceType == usResourceType)
                    return true;
            return false;
        }
    }

    // Resource Entry Type Converter for editor components
    public class ResourceEntryTypeConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            else
                return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            else
                return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value == null)
                return base.ConvertFrom(context, culture, value);

            if (value is string)
            {
                string sRes = value as string;
                if (context != null)
                {
                    ushort us = GetResourceType(context);
                    // The type comes from the property's ResourceEntryAttribute, and it is 0 when
                    // the property has none.
                    return ResourceManager.Instance.GetEntry(new OEIResRef(sRes), us);
                }
                else
                {
                    // Without a context no type can be known, so a placeholder with only the name
                    // is returned.
                    return new MissingResourceEntry(new OEIResRef(sRes));
                }
            }
            else
                return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value == null)
                    return string.Empty;
                // For an entry, ToString returns the name value without the type.
                return value.ToString();
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        private ushort GetResourceType(System.ComponentModel.ITypeDescriptorContext context)
        {
            ushort us = 0;
            // context.PropertyDescriptor is used without a null check.
            System.ComponentModel.AttributeCollection aAttributes = context.PropertyDescriptor.Attributes;
            // Check for surrogated property grids and get the original attributes
            PropertyGridSurrogate cSurrogate = context.Instance as PropertyGridSurrogate;
            if (cSurrogate == null)
            {
                Array cInstance = context.Instance as Array;
                if (cInstance != null && cInstance.Length > 0)
                {
                    // For a multi-object selection, the first selected object decides which
                    // surrogate is used.
                    cSurrogate = cInstance.GetValue(0) as PropertyGridSurrogate;
                }
            }
            if (cSurrogate != null)
            {
                System.ComponentModel.PropertyDescriptor cDescriptor = cSurrogate.GetOriginalPropertyDescriptor(context.PropertyDescriptor);
                if (cDescriptor != null)
                {
                    // A surrogate hides the original attributes, so they are read from the
                    // original descriptor when one is found.
                    aAttributes = cDescriptor.Attributes;
                }
            }

            foreach (Attribute cAttribute in aAttributes)
            {
                ResourceEntryAttribute cResouceEntryAttrib = cAttribute as ResourceEntryAttribute;
                if (cResouceEntryAttrib != null)
                {
                    us = ObleLorTypes.GetResourceType(cResouceEntryAttrib.Extension);
                    // The first ResourceEntryAttribute found decides the type; e.g. an attribute
                    // whose Extension maps to type 5 makes this method return 5.
                    break;
                }
            }
            return us;
        }
    }
}
