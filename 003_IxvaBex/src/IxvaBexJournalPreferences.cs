/*
 * Stores the journal viewer's font and whether deletions need confirming, for XML persistence. The
 * Font object itself is not saved; its name, size and style are saved instead, and the Font setter
 * keeps those three in step. After loading, RunAfterDeserialize must be called to rebuild Font
 * from them; otherwise Font keeps Control.DefaultFont while the three parts hold the loaded
 * values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace IxvaBex
{
    [Serializable]
    public class IxvaBexJournalPreferences
    {
        private string m_sFontName = Control.DefaultFont.Name;

        [Browsable(false)]
        public string FontName
        {
            get { return m_sFontName; }
            set { m_sFontName = value; }
        }

        private float m_fFontSize = 10f;

        [Browsable(false)]
        public float FontSize
        {
            get { return m_fFontSize; }
            set { m_fFontSize = value; }
        }

        private FontStyle m_eFontStyle;

        [Browsable(false)]
        public FontStyle FontStyle
        {
            get { return m_eFontStyle; }
            set { m_eFontStyle = value; }
        }

        [NonSerialized]
        private Font m_cFont = Control.DefaultFont;

        [XmlIgnore]
        public Font Font
        {
            get { return m_cFont; }
            set
            {
                // Copies the new font's parts into the saved properties so that the next save
                // records this font.
                m_cFont = value;
                FontName = m_cFont.Name;
                FontSize = m_cFont.Size;
                FontStyle = m_cFont.Style;
            }
        }

        private bool m_bConfirmDeletion = true;

        public bool ConfirmDeletion
        {
            get { return m_bConfirmDeletion; }
            set { m_bConfirmDeletion = value; }
        }

        public void RunAfterDeserialize()
        {
            // Rebuilds the font from the loaded name, size and style; if no style was stored,
            // FontStyle keeps its default, Regular, whose value is zero.
            m_cFont = new System.Drawing.Font(FontName, FontSize, FontStyle);
        }


        public static EventHandler JournalViewerPreferencesChanged;
    }
}
