using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;


namespace IxvaBex
{
	/// <summary>
	/// This class holds preferences settings for the Script editor.  
	/// The script editor uses it to get user specified preferences such as the font, whether debug information
	/// is generated, whether script assist and code completion are shown, and how tabs are handled.
	/// </summary>
	/// <remarks>
	/// If you add more primitive elements or make changes, make sure you save them during the serializing function. 
	/// Your preferences in the editor can be saved from one run to the next, but there is no guarantee that the field
	/// you add will be serialized. If it is not, it will just be reinitialized to the default constructor values on
	/// each run.
	/// </remarks>
	[Serializable()]
    public class IxvaBexScriptPreferences
    {
        /// <summary>
        /// Skipped by binary serialization, and the Font property is skipped by XML, so after
        /// loading this is null until RunAfterDeserialize rebuilds it from the stored name, size
        /// and style.
        /// </summary>
        [NonSerialized()] private System.Drawing.Font m_cFont;
        private string        m_sFontName = "Courier New";
        private float         m_fFontSize = 10.0f;
        /// <summary>
        /// Left at its default of zero, which is FontStyle.Regular, so it agrees with the font
        /// built in the constructor.
        /// </summary>
        private System.Drawing.FontStyle m_eFontStyle;
        private bool          m_bGenerateDebugInfo;
        private bool m_bShowScriptAssist = true;
        private bool m_bTabsAsSpaces;
        private bool m_bEnableCodeCompletion = true;
        
        /// <summary>
        /// A static field rather than an event, so one handler list is shared by every instance.
        /// </summary>
        [Browsable(false)]
        public static EventHandler ScriptViewerPreferencesChanged;

        public bool TabsAsSpaces
        {
            get { return m_bTabsAsSpaces; }
            set { m_bTabsAsSpaces = value; }
        }


        /// <summary>
        /// The font used by the script editor.  Setting it also stores its name, size and style for serialization.
        /// </summary>
        [XmlIgnoreAttribute]
        public System.Drawing.Font Font
        {
            get{ return m_cFont;    }
            set
            {
                m_cFont = value;
                // The value is dereferenced here, so it must not be null. Setting these keeps the
                // stored fields in step with the live font.
                FontName = m_cFont.Name;
                FontSize = m_cFont.Size;
                FontStyle = m_cFont.Style;
            }
        }

        /// <summary>
        /// Should the script compiler generate debug information when it is compiled.
        /// </summary>
        public bool GenerateDebugInformation
        {
            get { return m_bGenerateDebugInfo; }
            set { m_bGenerateDebugInfo = value; }
        }

        /// <summary>
        /// Show or hide the script assist text window.
        /// </summary>
        public bool ShowScriptAssist
        {
            get { return m_bShowScriptAssist; }
            set { m_bShowScriptAssist = value; }
        }

        /// <summary>
        /// Enable or disable code completion.
        /// </summary>
        public bool EnableCodeCompletion
        {
            get { return m_bEnableCodeCompletion; }
            set { m_bEnableCodeCompletion = value; }
        }


        /// <summary>
        /// Fix all the UI constructs after the deserialize is completed.
        /// </summary>
        public void RunAfterDeserialize()
        {
            // This must run after every deserialize, before Font is read. A font name not
            // installed on the machine falls back to a substitute font instead of throwing.
            m_cFont = new Font(FontName, FontSize, FontStyle);
        }

        /// <summary>
        /// The constructor for the preferences object.   This is where we initialize all settings.
        /// </summary>
        public IxvaBexScriptPreferences() : base()
        {
			// Assigned straight to the field, not through the setter. The field initializers
			// already hold the same name, size and style.
			m_cFont = new System.Drawing.Font("Courier New", 10.0f, System.Drawing.FontStyle.Regular);
        }


        #region Font preferences accessors
        /// <summary>Accessor to hold the font name when we serialize this object.  Necessary because you cannot serialize a font object directly</summary>
        [Browsable(false)]
        public string FontName
        {
            get { return m_sFontName;  }
            set { m_sFontName = value; }
        }

        /// <summary>Accessor to hold the font size when we serialize this object.  Necessary because you cannot serialize a font object directly</summary>
        [Browsable(false)]
        public float FontSize
        {
            get { return m_fFontSize;  }
            set { m_fFontSize = value; }
        }

        /// <summary>Accessor to hold the font style when we serialize this object.  Necessary because you cannot serialize a font object directly</summary>
        [Browsable(false)]
        public System.Drawing.FontStyle FontStyle
        {
            get { return m_eFontStyle;  }
            set { m_eFontStyle = value; }
        }
        #endregion
    }
}
