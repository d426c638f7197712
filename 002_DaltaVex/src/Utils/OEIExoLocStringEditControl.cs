using System;
using System.Drawing;
using System.Windows.Forms;
using OEILocalization;
using DaltaVex.IO.TalkTable;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Edits a localized string in place: the text box holds its text in the current language and
	/// in GenderType. A string that points at a talk table entry shows that entry, read only,
	/// until the reference is cleared. Each edit raises LocalizedTextChanged.
	/// </summary>
	public class OEIExoLocStringEditControl : UserControl
	{
		private readonly TextBox m_cTextBox = new TextBox();
		private readonly Button m_cButtonStringRef = new Button();
		private readonly Button m_cButtonClearStringRef = new Button();
		private OEIExoLocString m_cString;
		private BWLanguages.Gender m_eGender = BWLanguages.Gender.Male;
		private bool m_bPassThroughEnterAndEscape;
		private bool m_bRefreshing;

		public event EventHandler LocalizedTextChanged;
		public event EventHandler EnterPressed;
		public event EventHandler EscapePressed;

		public OEIExoLocStringEditControl()
		{
			m_cTextBox.Name = "textBox";
			m_cTextBox.Dock = DockStyle.Fill;
			m_cTextBox.TabIndex = 0;
			m_cTextBox.TextChanged += HandleTextChanged;
			m_cTextBox.KeyDown += HandleKeyDown;

			m_cButtonStringRef.Name = "buttonStringRef";
			m_cButtonStringRef.Text = RMManager.GetString( GetType(), "ES_TORMERENExoLocStringEditControl_buttonStringRef_Text" );
			m_cButtonStringRef.Dock = DockStyle.Right;
			m_cButtonStringRef.Width = 64;
			m_cButtonStringRef.TabIndex = 1;
			m_cButtonStringRef.Click += HandleStringRefClick;

			m_cButtonClearStringRef.Name = "buttonClearStringRef";
			m_cButtonClearStringRef.Text = RMManager.GetString( GetType(), "ES_TORMERENExoLocStringEditControl_buttonClearStringRef_Text" );
			m_cButtonClearStringRef.Dock = DockStyle.Right;
			m_cButtonClearStringRef.Width = 48;
			m_cButtonClearStringRef.TabIndex = 2;
			m_cButtonClearStringRef.Click += HandleClearStringRefClick;

			Controls.Add( m_cTextBox );
			Controls.Add( m_cButtonStringRef );
			Controls.Add( m_cButtonClearStringRef );
			Size = new Size( 300, 20 );
			RefreshText();
		}

		/// <summary>
		/// The string edited; null leaves the control empty and disabled for typing.
		/// </summary>
		public OEIExoLocString LocalizedText
		{
			get { return m_cString; }
			set
			{
				m_cString = value;
				RefreshText();
			}
		}

		/// <summary>
		/// The gender whose text is shown and edited.
		/// </summary>
		public BWLanguages.Gender GenderType
		{
			get { return m_eGender; }
			set
			{
				m_eGender = value;
				RefreshText();
			}
		}

		public bool Multiline
		{
			get { return m_cTextBox.Multiline; }
			set
			{
				m_cTextBox.Multiline = value;
				m_cTextBox.ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None;
			}
		}

		/// <summary>
		/// When set, Enter and Escape in the text box raise EnterPressed and EscapePressed
		/// instead of being typed.
		/// </summary>
		public bool PassThroughEnterAndEscape
		{
			get { return m_bPassThroughEnterAndEscape; }
			set { m_bPassThroughEnterAndEscape = value; }
		}

		private void RefreshText()
		{
			m_bRefreshing = true;
			try
			{
				bool bHasRef = m_cString != null && m_cString.StringRef != OEIExoLocString.NoStringRef;
				if( m_cString == null )
					m_cTextBox.Text = string.Empty;
				else if( bHasRef && m_cString.Strings.Count == 0 )
					m_cTextBox.Text = TalkTableText( m_cString.StringRef );
				else
				{
					OEIExoLocSubString cSub = m_cString.Strings.Find( c => c.Language == BWLanguages.CurrentLanguage && c.Gender == m_eGender );
					m_cTextBox.Text = cSub == null ? string.Empty : cSub.Value;
				}
				m_cTextBox.ReadOnly = m_cString == null || ( bHasRef && m_cString.Strings.Count == 0 );
				m_cButtonStringRef.Enabled = m_cString != null;
				m_cButtonClearStringRef.Enabled = bHasRef;
			}
			finally
			{
				m_bRefreshing = false;
			}
		}

		/// <summary>
		/// The talk table's text for a reference; "" when the loaded tables do not hold it.
		/// </summary>
		private static string TalkTableText( uint uiStringRef )
		{
			try
			{
				return TalkTable.Instance[uiStringRef].String;
			}
			catch( ArgumentOutOfRangeException )
			{
				return string.Empty;
			}
		}

		private void OnLocalizedTextChanged()
		{
			if( LocalizedTextChanged != null )
				LocalizedTextChanged( this, EventArgs.Empty );
		}

		private void HandleTextChanged( object sender, EventArgs e )
		{
			if( m_bRefreshing || m_cString == null || m_cTextBox.ReadOnly )
				return;
			m_cString.Add( BWLanguages.CurrentLanguage, m_eGender ).Value = m_cTextBox.Text;
			OnLocalizedTextChanged();
		}

		private void HandleKeyDown( object sender, KeyEventArgs e )
		{
			if( !m_bPassThroughEnterAndEscape )
				return;
			if( e.KeyCode == Keys.Return && !e.Shift )
			{
				e.SuppressKeyPress = true;
				if( EnterPressed != null )
					EnterPressed( this, EventArgs.Empty );
			}
			else if( e.KeyCode == Keys.Escape )
			{
				e.SuppressKeyPress = true;
				if( EscapePressed != null )
					EscapePressed( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Points the string at a talk table entry chosen in EditStringRefForm. Text typed here is
		/// dropped for it, after the user agrees.
		/// </summary>
		private void HandleStringRefClick( object sender, EventArgs e )
		{
			if( m_cString == null )
				return;
			using( EditStringRefForm cForm = new EditStringRefForm() )
			{
				cForm.StringRef = m_cString.StringRef == OEIExoLocString.NoStringRef ? 0 : m_cString.StringRef;
				cForm.UseStringRef = m_cString.StringRef != OEIExoLocString.NoStringRef;
				if( cForm.ShowDialog( this ) != DialogResult.OK || !cForm.UseStringRef )
					return;
				if( !m_cString.Empty && m_cString.Strings.Exists( s => s.Value.Length > 0 ) &&
					MessageBox.Show( this, RMManager.GetString( GetType(), "ES_TORMERENExoLocStringEditControl_AboutToClearEmbeddedStrings" ),
						RMManager.GetString( GetType(), "ES_Generic_Caption" ), MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
					return;
				m_cString.Strings.Clear();
				m_cString.StringRef = cForm.StringRef;
			}
			RefreshText();
			OnLocalizedTextChanged();
		}

		private void HandleClearStringRefClick( object sender, EventArgs e )
		{
			if( m_cString == null || m_cString.StringRef == OEIExoLocString.NoStringRef )
				return;
			if( MessageBox.Show( this, RMManager.GetString( GetType(), "ES_TORMERENExoLocStringEditControl_buttonClearStringRef_Click_MessageBox" ),
					RMManager.GetString( GetType(), "ES_Generic_Caption" ), MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
				return;
			m_cString.StringRef = OEIExoLocString.NoStringRef;
			RefreshText();
			OnLocalizedTextChanged();
		}
	}
}
