/*
 * Holds the conversation viewer's settings: the display font, whether deletions are confirmed, and
 * per-column visibility and width tables keyed by column name. The Font object is neither binary-
 * nor XML-serialized, so its name, size and style are kept as separate properties, and
 * RunAfterDeserialize must be called after loading to rebuild it. The two Hashtables are hidden
 * from XML and carried instead by byte-array properties that binary-format them. Reading those
 * bytes back goes through a binder that accepts only a fixed list of type names.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows.Forms;

namespace IxvaBex
{
    /// <summary>
    /// Conversation Viewer Preferences for the Toolset
    /// </summary>
    [Serializable]
    public class IxvaBexConversationPreferences
    {

        /// <summary>
        /// Event raised when the Conversation Viewer Preferences are changed
        /// </summary>
        [Browsable(false)]
        public static EventHandler ConversationViewerPreferencesChanged;
        /// <summary>
        /// Not serialized; after loading it keeps this default until RunAfterDeserialize rebuilds
        /// it from the stored name, size and style.
        /// </summary>
        [NonSerialized]
        private Font m_cFont = Control.DefaultFont;
        private bool m_bConfirmDeletion = true;
        private string m_sFontName = Control.DefaultFont.Name;
        private float m_fFontSize = 10;
        /// <summary>
        /// Left at the enum's zero value, FontStyle.Regular, until the Font setter or loaded data
        /// assigns it.
        /// </summary>
        private FontStyle m_eFontStyle;
        /// <summary>
        /// Values are boxed bools, keyed by the same column names as m_pColumnWidth.
        /// </summary>
        private Hashtable m_pColumnVisible = new Hashtable();
        private Hashtable m_pColumnWidth = new Hashtable();

        /// <summary>
        /// Initializes a new instance of the <see cref="IxvaBexConversationPreferences"/> class.
        /// </summary>
        public IxvaBexConversationPreferences()
        {
            // Hashtable.Add throws on a duplicate key, so each name may appear once; only Actions,
            // Conditions and Quest start visible.
            m_pColumnVisible.Add("Animation", false);
            m_pColumnVisible.Add("Sound", false);
            m_pColumnVisible.Add("Actions", true);
            m_pColumnVisible.Add("Conditions", true);
            m_pColumnVisible.Add("CameraInfo", false);
            m_pColumnVisible.Add("Delay", false);
            m_pColumnVisible.Add("Commented", false);
            m_pColumnVisible.Add("Quest", true);
            m_pColumnVisible.Add("ShowOnce", false);
            m_pColumnVisible.Add("Speaker", false);
            m_pColumnVisible.Add("Listener", false);
            m_pColumnVisible.Add("NeedsVO", false);
            m_pColumnVisible.Add("VONeedsToBeRecorded", false);

            // Every column starts 100 wide; the values are boxed ints, a type the binder accepts
            // when the table is read back.
            m_pColumnWidth.Add("Animation", 100);
            m_pColumnWidth.Add("Sound", 100);
            m_pColumnWidth.Add("Actions", 100);
            m_pColumnWidth.Add("Conditions", 100);
            m_pColumnWidth.Add("CameraInfo", 100);
            m_pColumnWidth.Add("Delay", 100);
            m_pColumnWidth.Add("Commented", 100);
            m_pColumnWidth.Add("Quest", 100);
            m_pColumnWidth.Add("ShowOnce", 100);
            m_pColumnWidth.Add("Speaker", 100);
            m_pColumnWidth.Add("Listener", 100);
            m_pColumnWidth.Add("NeedsVO", 100);
            m_pColumnWidth.Add("VONeedsToBeRecorded", 100);
       
        }

        /// <summary>
        /// Get/set the font raised when conversations are viewed.
        /// </summary>
        [XmlIgnore]
        public Font Font
        {
            get { return m_cFont; }
            set
            {
                // Copying name, size and style keeps the serializable fields in step with the
                // font; a null value is stored first and then throws on reading its Name.
                m_cFont = value;
                FontName = m_cFont.Name;
                FontSize = m_cFont.Size;
                FontStyle = m_cFont.Style;
            }
        }

        /// <summary>
        /// Get/Set whether the Conversation Viewer asks before deleting anything.
        /// </summary>
        public bool ConfirmDeletion
        {
            get { return m_bConfirmDeletion; }
            set { m_bConfirmDeletion = value; }
        }

        /// <summary>
        /// Gets/Sets whether each column is visible.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Hashtable ColumnVisible
        {
            get { return m_pColumnVisible; }
            // Replaces the whole table with no merge, so a loaded table lacking a column has no
            // entry for it.
            set { m_pColumnVisible = value; }
        }

        /// <summary>
        /// Gets/Sets what size each column is.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Hashtable ColumnWidth
        {
            get { return m_pColumnWidth; }
            set { m_pColumnWidth = value; }
        }

        /// <summary>
        /// Lets XML serialization carry ColumnVisible: the getter binary-formats the current table
        /// to bytes, and the setter rebuilds a table from those bytes and replaces ColumnVisible.
        /// </summary>
        [Browsable(false)]
        public byte[] ColVisibleSerialized
        {
            get
            {
                using (MemoryStream cStream = new MemoryStream())
                {
                    BinaryFormatter cFormatter = new BinaryFormatter();
                    cFormatter.Serialize(cStream, ColumnVisible);
                    return cStream.ToArray();
                }
            }
            set
            {
                using (MemoryStream cStream = new MemoryStream(value))
                {
                    BinaryFormatter cFormatter = new BinaryFormatter();
                    // Any type name outside the binder's list throws SerializationException, so
                    // ColumnVisible keeps its old table.
                    cFormatter.Binder = new ColumnTableBinder();
                    ColumnVisible = (Hashtable)cFormatter.Deserialize(cStream);
                }
            }
        }

        /// <summary>
        /// Same round trip as ColVisibleSerialized, applied to ColumnWidth.
        /// </summary>
        [Browsable(false)]
        public byte[] ColWidthSerialized
        {
            get
            {
                using (MemoryStream cStream = new MemoryStream())
                {
                    BinaryFormatter cFormatter = new BinaryFormatter();
                    cFormatter.Serialize(cStream, ColumnWidth);
                    return cStream.ToArray();
                }
            }
            set
            {
                using (MemoryStream cStream = new MemoryStream(value))
                {
                    BinaryFormatter cFormatter = new BinaryFormatter();
                    cFormatter.Binder = new ColumnTableBinder();
                    ColumnWidth = (Hashtable)cFormatter.Deserialize(cStream);
                }
            }
        }
        [Browsable(false)]
        public String FontName
        {
            get { return m_sFontName; }
            set { m_sFontName = value; }
        }
        [Browsable(false)]
        public float FontSize
        {
            get { return m_fFontSize; }
            set { m_fFontSize = value; }
        }
        [Browsable(false)]
        public FontStyle FontStyle
        {
            get { return m_eFontStyle; }
            set { m_eFontStyle = value; }
        }

        /// <summary>
        /// Rebuilds the font from its stored name, size and style.
        /// </summary>
        public void RunAfterDeserialize()
        {
            // Must follow loading because m_cFont is not stored; for example, name "Arial", size
            // 10, style Bold yields a 10-point bold Arial font.
            m_cFont = new Font(FontName, FontSize, FontStyle);
        }

        /// <summary>
        /// Limits deserialized column tables to the types they are made of.
        /// </summary>
        private sealed class ColumnTableBinder : SerializationBinder
        {
            /// <summary>
            /// Besides the table and its key and value types, it admits object[] and the comparer
            /// and hash-provider interfaces.
            /// </summary>
            private static readonly Type[] ms_aAllowed = new Type[] { typeof(Hashtable), typeof(string), typeof(bool), typeof(int), typeof(float), typeof(object[]), typeof(IComparer), typeof(IHashCodeProvider), typeof(IEqualityComparer) };

            /// <summary>
            /// assemblyName is ignored; only the full type name decides the result.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type cType in ms_aAllowed)
                {
                    // Matching is on FullName; for example, "System.Int32" binds to typeof(int),
                    // while an unlisted name falls through to the throw.
                    if (cType.FullName == typeName)
                    {
                        return cType;
                    }
                }

                throw new SerializationException(typeName);
            }
        }
    }
}
