/*
 * Holds a conversation's top-level settings and its graph of lines and connectors, and converts
 * them to and from a GFF struct. WriteToGFFStruct flattens entries, replies and starting
 * connectors into lists, setting each struct's type to its position in its list. ReadFromGFFStruct
 * rebuilds those lists. It then gives every connector this object's hash code, gathers them all
 * into m_cAllConnectors, resolves each connector's line and fixes parent links, in that order.
 * Reading appends to the collections rather than replacing them, so ClearState is needed first to
 * reuse an instance without mixing in earlier lines.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;

using IxvaBex.NWN2.Data.Templates;


namespace IxvaBex.NWN2.Data.ConversationData
{
	[Serializable]
	public class NWN2GameConversationData
	{
		#region Gff Members
		public string				m_sComments = String.Empty;
		public float				m_fDelayEntry;
		public float				m_fDelayReply;
		public IResourceEntry		m_cAbortConversationScript;
		public IResourceEntry		m_cEndConversationScript;
		public bool					m_bPreventZoom;
		public bool					m_bNWN1StyleDialogue;
		public bool					m_bPartyChat;
		public bool					m_bMultiplayerCutscene;
		public string				m_sOverrideXML = String.Empty;
		
		/// <summary>
		/// Refers to a row of the appearance table by its STRING_REF column; only Row is written
		/// and read, as the SpeakerApp field.
		/// </summary>
		public TwoDAReference		m_cDefaultSpeakerAppearance = new TwoDAReference("appearance", "STRING_REF", true);
		public int					m_iDefaultSpeakerHeadVariation = 1;
		public string				m_sVOCharacterName = String.Empty;
		/// <summary>
		/// Backing field of DefaultTGA; written and read as the DefaultTGA resref, resolved as a
		/// TGA resource on read.
		/// </summary>
		private IResourceEntry		m_cDefaultTGA;
		public bool					m_bUseDefaultSpeakerAppearance;
		public CreatureGender		m_eDefaultSpeakerGender = CreatureGender.Male;

		[ResourceEntry("TGA")]
		public IResourceEntry DefaultTGA
		{
			get { return m_cDefaultTGA; }
			set { m_cDefaultTGA = value; }
		}

		public NWN2ConversationConnectorCollection	m_cStartingList	= new NWN2ConversationConnectorCollection();
		public NWN2ConversationLineCollection		m_cEntries		= new NWN2ConversationLineCollection();
		public NWN2ConversationLineCollection		m_cReplies		= new NWN2ConversationLineCollection();
		/// <summary>
		/// Never written to the GFF; ReadFromGFFStruct fills it with the starting connectors
		/// followed by the children of every entry and then of every reply.
		/// </summary>
		public NWN2ConversationConnectorCollection	m_cAllConnectors = new NWN2ConversationConnectorCollection();
		
		/// <summary>
		/// Holds onto the animation tags in the order they were read from the conversation file.
		/// </summary>
		public StringCollection						m_cAnimTagList = new StringCollection();
		#endregion
		#region Main Question Info
		/// <summary>
		/// Holds onto the main question node information.
		/// </summary>
		public List< NWN2MQNInfoTuple > m_cMainQuestionNodeTuples = new List<NWN2MQNInfoTuple>();
		#endregion

		#region Public Methods
		/// <summary>
		/// Resets the data structure to its default state.
		/// </summary>
		public void ClearState()
		{
			// These match the field initializers, except that the appearance row goes to 0 and the
			// TGA reference is left as it is.
			m_sComments = String.Empty;
			m_fDelayEntry = 0.0f;
			m_fDelayReply = 0.0f;
			m_cAbortConversationScript = null;
			m_cEndConversationScript = null;
			m_bPreventZoom = false;
			m_bNWN1StyleDialogue = false;
			m_bPartyChat = false;
			m_bMultiplayerCutscene = false;
			m_sOverrideXML = String.Empty;

			// The collections are cleared in place, so any other holder of these same collection
			// objects sees them empty too.
			m_cStartingList.Clear();
			m_cEntries.Clear();
			m_cReplies.Clear();
			m_cAllConnectors.Clear();
			m_cMainQuestionNodeTuples.Clear();

			m_cAnimTagList.Clear();

			m_sVOCharacterName = String.Empty;
			m_eDefaultSpeakerGender = CreatureGender.Male;
			m_bUseDefaultSpeakerAppearance = false;
			m_iDefaultSpeakerHeadVariation = 1;
			m_cDefaultSpeakerAppearance.Row = 0;
		}

		/// <summary>
		/// Writes the conversation data structure to a GFF struct.
		/// </summary>
		/// <param name="cWriteStruct">The GFF struct to write to.</param>
		public void WriteToGFFStruct( GFFStruct cWriteStruct )
		{
			// DelayEntry and DelayReply aren't actually uints, write them as such for compatibility with the original conversation files.
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("DelayEntry",		(uint)m_fDelayEntry) );
			// The F field keeps the fraction that the uint cast above drops, e.g. 1.75 is written
			// as 1 and 1.75; ReadFromGFFStruct prefers the F field when present.
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("DelayEntryF",		m_fDelayEntry) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("DelayReply",		(uint)m_fDelayReply) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("DelayReplyF",		m_fDelayReply) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("EndConverAbort",	ResourceEntry.SafeResRef(m_cAbortConversationScript)) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("EndConversation",	ResourceEntry.SafeResRef(m_cEndConversationScript)) );
			// Always written as zero; ReadFromGFFStruct never reads it back.
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("NumWords",		0u) );
			// Written as bytes, matching the GetByteSafe reads; QuickChat, PartyChat and
			// MPCutscene below are ints and are read with GetIntSafe.
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("PreventZoomIn", (byte)(m_bPreventZoom ? 1 : 0)) );

			cWriteStruct.Fields.Add( GFFField.CreateGFFField("UseSpeakerApp",	(byte)(m_bUseDefaultSpeakerAppearance ? 1 : 0)) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("SpeakerApp",		m_cDefaultSpeakerAppearance.Row) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("SpeakerHeadVar",	m_iDefaultSpeakerHeadVariation) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("SpeakerGender",	(int)m_eDefaultSpeakerGender) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("VOCharName",		m_sVOCharacterName) );
			
			GFFList cEntryStructs		= new GFFList();
			GFFList cReplyStructs		= new GFFList();
			GFFList cStartingStructs	= new GFFList();

			int iStructIndex;
			for( iStructIndex = 0; iStructIndex < m_cEntries.Count; ++iStructIndex )
			{
				GFFStruct cEntryStruct = m_cEntries[ iStructIndex ].SaveToStruct( );
				// The struct type is the line's position, e.g. the third reply gets 2.
				cEntryStruct.StructType = (uint)iStructIndex;
				cEntryStructs.StructList.Add( cEntryStruct );
			}
			for( iStructIndex = 0; iStructIndex < m_cReplies.Count; ++iStructIndex )
			{
				GFFStruct cReplyStruct = m_cReplies[ iStructIndex ].SaveToStruct( );
				cReplyStruct.StructType = (uint)iStructIndex;
				cReplyStructs.StructList.Add( cReplyStruct );
			}
			for( iStructIndex = 0; iStructIndex < m_cStartingList.Count; ++iStructIndex )
			{
				GFFStruct cStartStruct = m_cStartingList[ iStructIndex ].SaveToStruct( );
				cStartStruct.StructType = (uint)iStructIndex;
				cStartingStructs.StructList.Add( cStartStruct );
			}

			// Entries and replies are written in collection order; ReadFromGFFStruct relies on
			// that order when it rebuilds the lists and resolves connectors.
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("EntryList",			cEntryStructs) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("ReplyList",			cReplyStructs) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("StartingList",		cStartingStructs) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("Comments",			m_sComments) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("QuickChat",			m_bNWN1StyleDialogue == true ? 1 : 0 ) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("PartyChat",			m_bPartyChat == true ? 1 : 0 ) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("MPCutscene",			m_bMultiplayerCutscene == true ? 1 : 0 ) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("OverrideXML",			m_sOverrideXML ) );
			cWriteStruct.Fields.Add( GFFField.CreateGFFField("DefaultTGA",			ResourceEntry.SafeResRef(m_cDefaultTGA) ) );
			// One struct per tag, each holding only a Tag field, with its index as struct type, so
			// reading restores the original tag order.
			GFFList cAnimTagStructs = new GFFList();
			for (int i = 0; i < m_cAnimTagList.Count; i++)
			{
				GFFStruct	cAnimTagStruct = new GFFStruct();
				cAnimTagStruct.Fields.Add( GFFField.CreateGFFField("Tag", m_cAnimTagList[i]));
				cAnimTagStruct.StructType = (uint)i;
				cAnimTagStructs.StructList.Add(cAnimTagStruct);
			}

			cWriteStruct.Fields.Add( GFFField.CreateGFFField("AnimTagList", cAnimTagStructs) );
		}

		/// <summary>
		/// Reads the conversation data structure from a GFF struct.
		/// </summary>
		/// <param name="cReadStruct">The GFF struct to read from.</param>
		public void ReadFromGFFStruct( GFFStruct cReadStruct )
		{
			// Files that lack the float field still load: the uint DelayEntry is widened to float,
			// giving whole-number delays.
			if (!cReadStruct.Contains("DelayEntryF"))
			{
				m_fDelayEntry = cReadStruct.GetDwordSafe("DelayEntry", 0u);
			}
			else
			{
				m_fDelayEntry = cReadStruct.GetFloatSafe("DelayEntryF", 0.0f);
			}
			if (!cReadStruct.Contains("DelayReplyF"))
			{
				m_fDelayReply = cReadStruct.GetDwordSafe("DelayReply", 0u);
			}
			else
			{
				m_fDelayReply = cReadStruct.GetFloatSafe("DelayReplyF", 0.0f);
			}
			// Both script resrefs are looked up as NSS resources through the shared
			// ResourceManager.
			m_cAbortConversationScript	= ResourceManager.Instance.GetEntry(cReadStruct.GetResRefSafe("EndConverAbort"), ObleLorTypes.GetResourceType("NSS"));
			m_cEndConversationScript	= ResourceManager.Instance.GetEntry(cReadStruct.GetResRefSafe("EndConversation"), ObleLorTypes.GetResourceType("NSS"));
			m_bPreventZoom				= cReadStruct.GetByteSafe("PreventZoomIn",					0) != 0;
			
			m_bUseDefaultSpeakerAppearance			= cReadStruct.GetByteSafe("UseSpeakerApp",	0) != 0;
			// When SpeakerApp is absent, the row becomes int.MaxValue rather than the 0 that
			// ClearState uses.
			m_cDefaultSpeakerAppearance.Row			= cReadStruct.GetIntSafe("SpeakerApp",	int.MaxValue);
			m_iDefaultSpeakerHeadVariation			= cReadStruct.GetIntSafe("SpeakerHeadVar",	1);
			// The stored int is cast straight to the enum with no range check; an absent field
			// yields 0.
			m_eDefaultSpeakerGender					= (CreatureGender)cReadStruct.GetIntSafe("SpeakerGender", 0);
			m_sVOCharacterName						= cReadStruct.GetStringSafe("VOCharName");

			GFFList cEntryStructs	= cReadStruct.GetListSafe("EntryList");
			GFFList cReplyStructs	= cReadStruct.GetListSafe("ReplyList");
			GFFList cStartingStructs	= cReadStruct.GetListSafe("StartingList");

			// Entries are created with true and replies with false, and are appended after
			// anything already in the lists.
			foreach( GFFStruct cEntry in cEntryStructs.StructList )
			{
				this.m_cEntries.Add(NWN2ConversationLine.CreateFromStruct(cEntry, true));
			}
			foreach( GFFStruct cReply in cReplyStructs.StructList )
			{
				this.m_cReplies.Add(NWN2ConversationLine.CreateFromStruct(cReply, false));
			}
			foreach( GFFStruct cStart in cStartingStructs.StructList )
			{
				// Every starting connector is created with the StartingEntry type.
				this.m_cStartingList.Add(NWN2ConversationConnector.CreateFromStruct(cStart, NWN2ConversationConnectorType.StartingEntry));
			}
			m_sComments			= cReadStruct.GetStringSafe("Comments");
			m_bNWN1StyleDialogue = cReadStruct.GetIntSafe("QuickChat", 0) != 0;
			m_bPartyChat		= cReadStruct.GetIntSafe("PartyChat", 0) != 0;
			m_bMultiplayerCutscene = cReadStruct.GetIntSafe("MPCutscene", 0) != 0;
			m_sOverrideXML		= cReadStruct.GetStringSafe("OverrideXML");
			m_cDefaultTGA		= ResourceManager.Instance.GetEntry(cReadStruct.GetResRefSafe("DefaultTGA"), ObleLorTypes.GetResourceType("TGA"));
			foreach( GFFStruct cAnimTagStruct in cReadStruct.GetListSafe("AnimTagList").StructList )
			{
				string newTag = cAnimTagStruct.GetStringSafe("Tag");
				this.m_cAnimTagList.Add(newTag);
			}

			// Setup the ConnectorIDs with the correct ConversationHash.
			foreach( NWN2ConversationConnector cConnector in m_cStartingList )
			{
				// All connectors get the same hash, taken from this instance, before they are
				// gathered; the gathering order is starting connectors, then entry children, then
				// reply children.
				cConnector.ConnectorID.ConversationHash = this.GetHashCode();
				this.m_cAllConnectors.Add(cConnector);
			}
			foreach( NWN2ConversationLine Entry in m_cEntries )
			{
				foreach( NWN2ConversationConnector cConnector in Entry.Children )
				{
					cConnector.ConnectorID.ConversationHash = this.GetHashCode();
					this.m_cAllConnectors.Add(cConnector);
				}
			}
			foreach( NWN2ConversationLine Reply in m_cReplies )
			{
				foreach( NWN2ConversationConnector cConnector in Reply.Children )
				{
					cConnector.ConnectorID.ConversationHash = this.GetHashCode();
					this.m_cAllConnectors.Add(cConnector);
				}
			}

			// Fix up the references to valid entries.
			foreach( NWN2ConversationConnector cConnector in m_cAllConnectors )
			{
				// When FixupIndex fails, a blank line is created and linked back to the connector.
				// It goes into the replies for a Reply connector and into the entries otherwise,
				// so every connector ends up with a line.
				if( !cConnector.FixupIndex(m_cEntries, m_cReplies) )
				{
					cConnector.Line = new NWN2ConversationLine();
					cConnector.Line.OwningConnector = cConnector;

					if( cConnector.Type == NWN2ConversationConnectorType.Reply )
					{
						m_cReplies.Add(cConnector.Line);
					}
					else
					{
						m_cEntries.Add(cConnector.Line);
					}
				}
			}
			// Fix up the parent lists.
			foreach( NWN2ConversationConnector cConnector in m_cStartingList )
			{
				// Starting connectors are fixed with true first; the loop below then visits every
				// connector, starting ones included, with false.
				cConnector.FixupParents(true);
			}
			foreach( NWN2ConversationConnector cConnector in m_cAllConnectors )
			{
				cConnector.FixupParents(false);
			}
		}
		#endregion
	}
}
