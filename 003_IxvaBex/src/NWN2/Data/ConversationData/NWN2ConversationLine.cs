/*
 * Models one conversation node, an entry or a reply, with its text, speaker, quest, action
 * scripts, sound, voice-over flags and per-tag animation overrides, and converts it to and from a
 * GFF struct. CreateFromStruct builds a line and, through connectors, its children from a struct.
 * SaveToStruct writes the same fields back, leaving out speaker details, the main-question link
 * and the true-only flag bytes when they do not apply. Many setters raise the OnChanged delegate,
 * and Speaker and Text also mark the line as changed since export. GenerateNewGUIDsRecursive must
 * run over a subtree before FixupGUIDsAndMQNRecursive, so that every line and main-question link
 * is remapped from one shared old-to-new list. NWN2ConversationLineCollection gathers lines,
 * including whole subtrees walked through non-link connectors.
 */
using System;
using System.Collections;
using System.ComponentModel;


using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using DaltaVex.IO.TwoDA;

using ManagedElectron;

using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;

namespace IxvaBex.NWN2.Data.ConversationData
{
    /// <summary>
    /// Serializable, so a binary copy carries children, animations and GUIDs but not the OnChanged
    /// handlers, which are marked NonSerialized.
    /// </summary>
    [Serializable]
    public class NWN2ConversationLine
    {
        /// <summary>
        /// Returns a new AnimData holding the values of the first entry whose tag equals sTag
        /// (ordinal, case-sensitive), so edits to the result do not reach the stored list. Returns
        /// null when no entry matches, including when the list is empty.
        /// </summary>
        public AnimData GetAnimDataCopy(string sTag)
        {
            for (int i = 0; i < m_lAnimations.Count; ++i)
            {
                AnimData oAnimData = (AnimData)m_lAnimations[i];
                if (oAnimData.sTag == sTag)
                {
                    AnimData oMyAnimData = new AnimData();
                    oMyAnimData.sTag = oAnimData.sTag;
                    oMyAnimData.nBodyAnim = oAnimData.nBodyAnim;
                    oMyAnimData.nFacialAnim = oAnimData.nFacialAnim;
                    return oMyAnimData;
                }
            }
            return null;
        }

        /// <summary>
        /// Updates the first entry with a matching tag in place, or appends a new one when none
        /// matches, so repeated calls with one tag leave one entry; either way OnChanged fires
        /// once. Example: SetAnimData("a", 3, -1) on an empty list adds one entry, and a later
        /// SetAnimData("a", 5, 2) changes that same entry to 5 and 2.
        /// </summary>
        public void SetAnimData(string sTag, int nBodyAnim, int nFacialAnim)
        {
            for (int i = 0; i < m_lAnimations.Count; ++i)
            {
                AnimData oAnimData = (AnimData)m_lAnimations[i];
                if (oAnimData.sTag == sTag)
                {
                    oAnimData.nBodyAnim = nBodyAnim;
                    oAnimData.nFacialAnim = nFacialAnim;
                    if (OnChanged != null)
                    {
                        OnChanged();
                    }
                    return;
                }
            }
            AnimData newAnimData = new AnimData();
            newAnimData.sTag = sTag;
            newAnimData.nBodyAnim = nBodyAnim;
            newAnimData.nFacialAnim = nFacialAnim;
            m_lAnimations.Add(newAnimData);
            if (OnChanged != null)
            {
                OnChanged();
            }
            return;
        }

        /// <summary>
        /// Removes only the first entry with the tag and raises OnChanged only when something was
        /// removed. The break ends the loop right after the list is modified, so the index is never
        /// used on the shortened list.
        /// </summary>
        public void ClearAnimData(string sTag)
        {
            for (int i = 0; i < m_lAnimations.Count; ++i)
            {
                AnimData oAnimData = (AnimData)m_lAnimations[i];
                if (oAnimData.sTag == sTag)
                {
                    m_lAnimations.Remove(oAnimData);
                    if (OnChanged != null)
                    {
                        OnChanged();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// True when at least one animation entry exists, whatever its tag.
        /// </summary>
        public bool IsAnimDataPresent()
        {
            if (m_lAnimations.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same first-match test as the methods above; duplicate tags, which
        /// CreateFromStruct can load from a file, do not change the answer.
        /// </summary>
        public bool HasAnimDataForTag(string sTag)
        {
            foreach (AnimData animData in m_lAnimations)
            {
                if (animData.sTag == sTag)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike most setters here, neither this one nor the GUID, owner, children, actions,
        /// padding or export-flag setters raise OnChanged.
        /// </summary>
        public bool Entry
        {
            set
            {
                this.m_bEntry = value;
            }
            get
            {
                return this.m_bEntry;
            }
        }
               
        public NWN2_AnimType Animation
        {
            set
            {
                this.m_eAnimation = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_eAnimation;
            }
        }
        public string Comment
        {
            set
            {
                this.m_sComment = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_sComment;
            }
        }

        public float Delay
        {
            set
            {
                this.m_fDelay = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_fDelay;
            }
        }
        public NWN2QuestTuple Quest
        {
            set
            {
                this.m_cQuest = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_cQuest;
            }
        }

        public NWN2ScriptFunctorCollection Actions
        {
            set
            {
                this.m_cActionScripts = value;
                return;
            }
            get
            {
                return this.m_cActionScripts;
            }
        }
        [ResourceEntry("WAV")]
        public IResourceEntry Sound
        {
            set
            {
                this.m_cSound = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_cSound;
            }
        }
        
       
        /// <summary>
        /// Besides notifying, marks voice-over data as changed since export; within this class the
        /// flag is cleared only through HasVODataChangedSinceExport or by loading.
        /// </summary>
        public string Speaker
        {
            set
            {
                this.m_sSpeaker = value;
                m_bVODataChangedSinceExport = true;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_sSpeaker;
            }
        }

       
        public float VOPadding
        {
            set
            {
                this.m_fVOPadding = value;
            }
            get
            {
                return this.m_fVOPadding;
            }
        }
        public TwoDAReference SpeakerAppearance
        {
            set
            {
                this.m_cSpeakerAppearance = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_cSpeakerAppearance;
            }
        }
        public int SpeakerHeadVariation
        {
            set
            {
                this.m_iSpeakerHeadVariation = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_iSpeakerHeadVariation;
            }
        }
        public CreatureGender SpeakerGender
        {
            set
            {
                this.m_eSpeakerGender = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_eSpeakerGender;
            }
        }


        /// <summary>
        /// Setting true also sets VONeedsToBeRecorded, whose setter raises OnChanged once, and then
        /// this setter raises it again. Setting false leaves VONeedsToBeRecorded as it was.
        /// </summary>
        public bool NeedsVO
        {
            set
            {
                this.m_bNeedsVO = value;
                if (NeedsVO)
                {
                    VONeedsToBeRecorded = true; // automatically, because it makes no sense otherwise
                }
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_bNeedsVO;
            }
        }
        
        public bool VONeedsToBeRecorded
        {
            set
            {
                this.m_bVONeedsToBeRecorded = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_bVONeedsToBeRecorded;
            }
        }

        public string Listener
        {
            set
            {
                this.m_sListener = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_sListener;
            }
        }
        
        /// <summary>
        /// Replacing the string marks the text as changed since export. Edits made inside the
        /// existing OEIExoLocString do not, and callers report those through TextLocStringChanged.
        /// </summary>
        public OEIExoLocString Text
        {
            set
            {
                this.m_cText = value;
                m_bTextHasChangedSinceExport = true;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_cText;
            }
        }
        public NWN2ConversationConnectorCollection Children
        {
            set
            {
                this.m_cChildren = value;
                return;
            }
            get
            {
                return this.m_cChildren;
            }
        }
        public NWN2ConversationConnector OwningConnector
        {
            get { return m_cOwningConnector; }
            set { m_cOwningConnector = value; }
        }
        public Guid LineGuid
        {
            get { return m_cGuid; }
            set { m_cGuid = value; }
        }

        /// <summary>
        /// GUID of another line used as this line's main-question link; Guid.Empty means none, and
        /// SaveToStruct then omits MQNGUID.
        /// </summary>
        public Guid MainQuestionNodeLink
        {
            get { return m_cMainQuestionNodeLink; }
            set { m_cMainQuestionNodeLink = value; }
        }
        
        bool m_bEntry;
        NWN2_AnimType m_eAnimation;
        string m_sComment = string.Empty;
        float m_fDelay;
        NWN2QuestTuple m_cQuest = new NWN2QuestTuple();
        NWN2ScriptFunctorCollection m_cActionScripts = new NWN2ScriptFunctorCollection();
        IResourceEntry m_cSound;
        string m_sSpeaker = string.Empty;
        /// <summary>
        /// Default of 0.5 matches the fallback CreateFromStruct uses when VOPadding is absent.
        /// </summary>
        float m_fVOPadding = 0.5f;
        string m_sListener = string.Empty;
        OEIExoLocString m_cText = new OEIExoLocString();
        /// <summary>
        /// Each new line gets a fresh GUID; CreateFromStruct overwrites it when the struct carries
        /// one.
        /// </summary>
        Guid m_cGuid = Guid.NewGuid();
        Guid m_cMainQuestionNodeLink = Guid.Empty;
        /// <summary>
        /// Reference into the appearance 2DA; the constructor moves its Row to int.MaxValue.
        /// </summary>
        TwoDAReference m_cSpeakerAppearance = new TwoDAReference("appearance", "STRING_REF", true);
        int m_iSpeakerHeadVariation = 1; 
        CreatureGender m_eSpeakerGender = 0;
        bool m_bNeedsVO;
        bool m_bVONeedsToBeRecorded;
        NWN2ConversationConnectorCollection m_cChildren = new NWN2ConversationConnectorCollection();
        NWN2ConversationConnector m_cOwningConnector;
        /// <summary>
        /// NonSerialized so handlers are not copied with the line; a deserialized line has no
        /// handler until one is attached, and every notifying path checks for null first.
        /// </summary>
        [NonSerializedAttribute()]
        [Browsable(false)]
        public OnChangeEventHandler OnChanged;
        /// <summary>
        /// Holds AnimData objects only; every access casts elements to AnimData.
        /// </summary>
        [Browsable(false)]
        ArrayList m_lAnimations = new ArrayList();
        IResourceEntry m_cTGAToDisplay;

        /// <summary>
        /// Row is set to int.MaxValue before any load, so a line whose struct lacks SpeakerApp, or
        /// whose Speaker is empty, keeps that row and saves it back once it has a speaker.
        /// </summary>
        public NWN2ConversationLine()
        {
            m_cSpeakerAppearance.Row = int.MaxValue;
        }

        #region SaveLoad
        /// <summary>
        /// Builds a line from one GFF struct. bIsEntry decides whether speaker and listener are
        /// read, and whether children come from RepliesList as Reply connectors or from EntriesList
        /// as Entry connectors. Fields are mostly written directly, bypassing setters, and
        /// OnChanged is still null here, so loading raises no notifications.
        /// </summary>
        public static NWN2ConversationLine CreateFromStruct(GFFStruct cStruct, bool bIsEntry)
        {
            NWN2ConversationLine cLine = new NWN2ConversationLine();

            cLine.m_bEntry = bIsEntry;
            cLine.m_eAnimation = (NWN2_AnimType)cStruct.GetDwordSafe("Animation");
            cLine.m_sComment = cStruct.GetStringSafe("Comment");
            // Older structs carry only the integer Delay; UInt32.MaxValue there maps to -1, the
            // same marker SaveToStruct writes for any negative delay. Example: Delay 2 with no
            // DelayF loads as 2.0.
            if (!cStruct.Contains("DelayF"))
            {
                uint iDelay = cStruct.GetDwordSafe("Delay");
                if (iDelay == UInt32.MaxValue)
                {
                    cLine.m_fDelay = -1;
                }
                else
                {
                    cLine.m_fDelay = ((float)iDelay);
                }
            }
            else
            {
                // DelayF, when present, takes precedence and keeps fractions such as 2.5.
                cLine.m_fDelay = cStruct.GetFloatSafe("DelayF"); 
            }
            cLine.m_cQuest.Quest = cStruct.GetStringSafe("Quest");
            cLine.m_cQuest.Entry = cStruct.GetDwordSafe("QuestEntry");

            // A single Script resref becomes the first action, ahead of any ScriptList entries.
            // SaveToStruct writes only ScriptList, so after a save and reload that script sits in
            // the list.
            if (cStruct.Contains("Script"))
            {
                NWN2ScriptFunctor functor = new NWN2ScriptFunctor();
                functor.Script = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("Script"), ObleLorTypes.GetResourceType("NSS"));
                cLine.m_cActionScripts.Add(functor);
            }

            GFFList scriptsList = cStruct.GetListSafe("ScriptList");
            foreach (GFFStruct cScriptData in scriptsList.StructList)
            {
                cLine.m_cActionScripts.Add(NWN2ScriptFunctor.CreateFromStruct(cScriptData));
            }
          
            // Sound and, further down, TGAToDisplay are resolved through the shared
            // ResourceManager from their resrefs.
            cLine.m_cSound = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("Sound"), ObleLorTypes.GetResourceType("WAV"));
            cLine.m_cText = cStruct.GetExoLocStringSafe("Text");
            
            GFFList cChildren = null;
            // Speaker and Listener are read only for entries, so a reply line loads with an empty
            // Speaker and therefore skips the speaker appearance fields below.
            if (bIsEntry)
            {
                cLine.m_sSpeaker = cStruct.GetStringSafe("Speaker");
                cLine.m_sListener = cStruct.GetStringSafe("Listener");
                cChildren = cStruct.GetListSafe("RepliesList");
            }
            else
            {
                cChildren = cStruct.GetListSafe("EntriesList");
            }

            foreach (GFFStruct cChild in cChildren.StructList)
            {
                if (bIsEntry)
                {
                    cLine.m_cChildren.Add(NWN2ConversationConnector.CreateFromStruct(cChild, NWN2ConversationConnectorType.Reply));
                }
                else
                {
                    cLine.m_cChildren.Add(NWN2ConversationConnector.CreateFromStruct(cChild, NWN2ConversationConnectorType.Entry));
                }
            }

            // The GUID is taken only when stored as void data; otherwise the fresh GUID from the
            // constructor stays. The Guid constructor requires exactly 16 bytes.
            if (cStruct.Contains("GUID") && cStruct["GUID"].Type == GFFFieldType.VoidData)
            {
                cLine.LineGuid = new Guid((byte[])cStruct["GUID"].Value);
            }

            if (cStruct.Contains("MQNGUID") && cStruct["MQNGUID"].Type == GFFFieldType.VoidData)
            {
                cLine.MainQuestionNodeLink = new Guid((byte[])cStruct["MQNGUID"].Value);
            }

            // Speaker details are read only when Speaker is non-empty, mirroring SaveToStruct,
            // which writes them under the same condition. Head variation defaults to 1 and gender
            // to 0 when absent.
            if (cLine.Speaker != string.Empty)
            {
                if (cStruct.Contains("SpeakerApp"))
                {
                    cLine.SpeakerAppearance.Row = cStruct.GetIntSafe("SpeakerApp");
                }
                cLine.SpeakerHeadVariation = cStruct.GetIntSafe("SpeakerHeadVar", 1);
                cLine.SpeakerGender = (CreatureGender)cStruct.GetIntSafe("SpeakerGender", 0);
            }
            
            // Order matters: setting NeedsVO true forces VONeedsToBeRecorded true, and the next
            // line then overwrites that with the stored byte. A struct with NeedsVO 1 and no
            // VONeedsRecording field therefore loads with VONeedsToBeRecorded false.
            cLine.NeedsVO = (cStruct.GetByteSafe("NeedsVO", (byte)0) !=0);
            cLine.VONeedsToBeRecorded = (cStruct.GetByteSafe("VONeedsRecording", (byte)0) != 0);
            // A missing BodyAnim or FacialAnim reads as -1; entries are appended in list order
            // without checking tags for duplicates.
            GFFList listAnims = cStruct.GetListSafe("AnimList");
            foreach (GFFStruct animStruct in listAnims.StructList)
            {
                AnimData animData = new AnimData();
                animData.sTag = animStruct.GetStringSafe("Tag");
                animData.nBodyAnim = animStruct.GetIntSafe("BodyAnim",-1);
                animData.nFacialAnim = animStruct.GetIntSafe("FacialAnim",-1);
                cLine.m_lAnimations.Add(animData);
            }

            cLine.m_cTGAToDisplay = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("TGAToDisplay"), ObleLorTypes.GetResourceType("TGA"));
            // Export flags are restored last, after Speaker and Text were assigned directly, so
            // loading itself never marks the line as changed.
            cLine.m_bHasBeenExported = cStruct.GetByteSafe("HasBeenExported",(byte)0) != 0;
            cLine.m_bTextHasChangedSinceExport = cStruct.GetByteSafe("HasTextChanged", (byte)0) != 0;
            cLine.m_bVODataChangedSinceExport = cStruct.GetByteSafe("HasVODataChanged", (byte)0) != 0;
            cLine.m_fVOPadding = cStruct.GetFloatSafe("VOPadding", 0.5f);

            return cLine;
        }

        /// <summary>
        /// Writes the line in the field layout CreateFromStruct reads. Speaker details, MQNGUID and
        /// the true-only flag bytes are omitted when they do not apply, and the reader's defaults
        /// restore them.
        /// </summary>
        public GFFStruct SaveToStruct()
        {
            GFFStruct cStruct = new GFFStruct();

            cStruct.Fields.Add(GFFField.CreateGFFField("Animation", (uint)m_eAnimation));
            cStruct.Fields.Add(GFFField.CreateGFFField("Comment", m_sComment));

            // Delay is written twice: a truncated integer for readers of the old field and the
            // exact float as DelayF. Example: 2.7 gives Delay 2 and DelayF 2.7; -1 gives Delay
            // UInt32.MaxValue and DelayF -1.
            if (m_fDelay >= 0)
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("Delay", (uint)m_fDelay));
            }
            else
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("Delay", UInt32.MaxValue));
            }
            cStruct.Fields.Add(GFFField.CreateGFFField("DelayF", m_fDelay));
            cStruct.Fields.Add(GFFField.CreateGFFField("Quest", m_cQuest.Quest));
            cStruct.Fields.Add(GFFField.CreateGFFField("QuestEntry", m_cQuest.Entry));

            GFFList cScriptList = new GFFList();
            foreach (NWN2ScriptFunctor script in m_cActionScripts)
            {
                cScriptList.StructList.Add(script.SaveToStruct());
            }

            cStruct.Fields.Add(GFFField.CreateGFFField("ScriptList", cScriptList));
            
            cStruct.Fields.Add(GFFField.CreateGFFField("Sound", ResourceEntry.SafeResRef(m_cSound)));
            cStruct.Fields.Add(GFFField.CreateGFFField("Text", m_cText));

            GFFList cChildList = new GFFList();
            // Each child struct's StructType is its position, 0, 1, 2 and so on; each connector's
            // SaveToStruct decides what else it holds.
            for (int i = 0; i < m_cChildren.Count; ++i)
            {
                GFFStruct cChildStruct = m_cChildren[i].SaveToStruct();
                cChildStruct.StructType = (UInt32)i;
                cChildList.StructList.Add(cChildStruct);
            }
            // Entries write Speaker, Listener and RepliesList, and replies write only EntriesList,
            // matching the bIsEntry switch in CreateFromStruct. The struct does not record the
            // kind itself, so the reader must be told it.
            if (m_bEntry)
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("Speaker", m_sSpeaker));
                cStruct.Fields.Add(GFFField.CreateGFFField("Listener", m_sListener));
                cStruct.Fields.Add(GFFField.CreateGFFField("RepliesList", cChildList));
            }
            else
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("EntriesList", cChildList));
            }
            // The GUID is always written as a 16-byte array, so a reload keeps the same identity.
            cStruct.Fields.Add(GFFField.CreateGFFField("GUID", LineGuid.ToByteArray()));
            if (MainQuestionNodeLink != Guid.Empty)
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("MQNGUID", MainQuestionNodeLink.ToByteArray()));
            }

            // SpeakerAppearance.Row is written as it stands, including int.MaxValue when no row
            // was ever set.
            if (Speaker != string.Empty)
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("SpeakerApp", SpeakerAppearance.Row));
                cStruct.Fields.Add(GFFField.CreateGFFField("SpeakerHeadVar", SpeakerHeadVariation));
                cStruct.Fields.Add(GFFField.CreateGFFField("SpeakerGender", (int)SpeakerGender));
            }
            if (NeedsVO)
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("NeedsVO", (byte)1));
            }
            if (VONeedsToBeRecorded)
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("VONeedsRecording", (byte)1));
            }
            // Animations keep their list order, with StructType set to each one's index.
            GFFList listAnims = new GFFList();
            for (int i = 0; i < m_lAnimations.Count; ++i)
            {
                AnimData animData = (AnimData)m_lAnimations[i];
                GFFStruct cAnimStruct = new GFFStruct();
                cAnimStruct.Fields.Add(GFFField.CreateGFFField("Tag", animData.sTag));
                cAnimStruct.Fields.Add(GFFField.CreateGFFField("BodyAnim", animData.nBodyAnim));
                cAnimStruct.Fields.Add(GFFField.CreateGFFField("FacialAnim", animData.nFacialAnim));
                cAnimStruct.StructType = (UInt32)i;
                listAnims.StructList.Add(cAnimStruct);
            }
            cStruct.Fields.Add(GFFField.CreateGFFField("AnimList", listAnims));
            cStruct.Fields.Add(GFFField.CreateGFFField("TGAToDisplay", ResourceEntry.SafeResRef(m_cTGAToDisplay)));
            // Flag bytes are written only when true; their absence reads back as false.
            if (HasBeenExported)
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("HasBeenExported", (byte)1));
            }
            if (HasTextChangedSinceExport)
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("HasTextChanged", (byte)1));
            }
            if(HasVODataChangedSinceExport)
            {
                cStruct.Fields.Add(GFFField.CreateGFFField("HasVODataChanged", (byte)1));
            }
            cStruct.Fields.Add(GFFField.CreateGFFField("VOPadding", m_fVOPadding));

            return cStruct;
        }
        #endregion

        /// <summary>
        /// Appends an old-to-new pair for this line and recurses into children reached through
        /// non-link connectors; no GUID is changed yet. Lines reached only through Link connectors
        /// are not visited, so they keep their GUIDs. Run this over the whole subtree before
        /// FixupGUIDsAndMQNRecursive.
        /// </summary>
        public void GenerateNewGUIDsRecursive(ArrayList cFixupTuples)
        {
            cFixupTuples.Add(new NWN2ConversationGuidFixupTuple(LineGuid, Guid.NewGuid()));

            foreach (NWN2ConversationConnector cChildConnector in Children)
            {
                if (!cChildConnector.Link)
                {
                    cChildConnector.Line.GenerateNewGUIDsRecursive(cFixupTuples);
                }
            }
        }
        
        /// <summary>
        /// Applies the pairs: LineGuid and MainQuestionNodeLink are each replaced when they equal
        /// any old GUID. A main-question link that points at a line in the same subtree therefore
        /// follows that line to its new GUID, while links to lines outside it stay. Example: if
        /// line A's link holds B's old GUID and both were visited, A ends up pointing at B's new
        /// GUID.
        /// </summary>
        public void FixupGUIDsAndMQNRecursive(ArrayList cFixupTuples)
        {
            foreach (NWN2ConversationGuidFixupTuple cTuple in cFixupTuples)
            {
                if (LineGuid == cTuple.Old)
                {
                    LineGuid = cTuple.New;
                }
                if (MainQuestionNodeLink == cTuple.Old)
                {
                    MainQuestionNodeLink = cTuple.New;
                }
            }

            foreach (NWN2ConversationConnector cChildConnector in Children)
            {
                if (!cChildConnector.Link)
                {
                    cChildConnector.Line.FixupGUIDsAndMQNRecursive(cFixupTuples);
                }
            }
        }

        /// <summary>
        /// Raises OnChanged for edits made inside the Text string; it does not set
        /// HasTextChangedSinceExport.
        /// </summary>
        public void TextLocStringChanged()
        {
            if (OnChanged != null)
            {
                OnChanged();
            }
        }
        
       

        /// <summary>
        /// Per-tag animation override; -1 is what CreateFromStruct fills in for an absent body or
        /// facial value.
        /// </summary>
        [Serializable]
        public class AnimData
        {
            public string sTag;
            public int nBodyAnim;
            public int nFacialAnim;
        }

        /// <summary>
        /// Parameterless, so handlers learn only that something changed, not which property.
        /// </summary>
        public delegate void OnChangeEventHandler();

        /// <summary>
        /// Raises OnChanged like Sound; saved as a resref and resolved as a TGA resource on load.
        /// </summary>
        [ResourceEntry("TGA")]
        public IResourceEntry TGAToDisplay
        {
            set
            {
                this.m_cTGAToDisplay = value;
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            get
            {
                return this.m_cTGAToDisplay;
            }
        }
        bool m_bHasBeenExported;

        /// <summary>
        /// Hidden from property grids; within this class only CreateFromStruct assigns it.
        /// </summary>
        [Browsable(false)]
        public bool HasBeenExported
        {
            set
            {
                this.m_bHasBeenExported = value;
            }
            get
            {
                return this.m_bHasBeenExported;
            }
        }
        bool m_bTextHasChangedSinceExport;

        /// <summary>
        /// Set by the Text setter and by loading; nothing in this class clears it.
        /// </summary>
        [Browsable(false)]
        public bool HasTextChangedSinceExport
        {
            set
            {
                this.m_bTextHasChangedSinceExport = value;
            }
            get
            {
                return this.m_bTextHasChangedSinceExport;
            }
        }
        bool m_bVODataChangedSinceExport;

        [Browsable(false)]
        public bool HasVODataChangedSinceExport
        {
            set
            {
                this.m_bVODataChangedSinceExport = value;
            }
            get
            {
                return this.m_bVODataChangedSinceExport;
            }
        }
    }

    /// <summary>
    /// Collection of lines built on OEICollectionWithEvents; the typed Add and Remove work through
    /// its inner List.
    /// </summary>
    [Serializable]
    public class NWN2ConversationLineCollection : OEICollectionWithEvents
    {

        /// <summary>
        /// Uses as, so an element of another type reads as null instead of throwing.
        /// </summary>
        public NWN2ConversationLine this[int iIndex]
        {
            get
            {
                return List[iIndex] as NWN2ConversationLine;
            }
        }
        /// <summary>
        /// Linear search by LineGuid that returns the first match, or null when none matches.
        /// </summary>
        public NWN2ConversationLine this[Guid cLineGuid]
        {
            get
            {
                foreach (NWN2ConversationLine cLine in this)
                {
                    if (cLine.LineGuid.Equals(cLineGuid))
                    {
                        return cLine;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// subtree of a line is the line plus it's auto-children plus all the lines pulled in via Link connectors from children
        /// </summary>
        /// <param name="cLine"></param>
        /// <returns></returns>
        public static NWN2ConversationLineCollection FromSubtree(NWN2ConversationLine cLine)
        {
            // Adds cLine itself, then depth-first every line reached through non-link connectors.
            // A line reached by two non-link paths is added twice, since Add does not check for
            // duplicates.
            NWN2ConversationLineCollection cCollection = new NWN2ConversationLineCollection();

            cCollection.Add(cLine);

            foreach (NWN2ConversationConnector cConnector in cLine.Children)
            {
                if (!cConnector.Link)
                {
                    cCollection.AddSubtree(cConnector.Line);
                }
            }

            return cCollection;
        }

        /// <summary>
        /// Concatenates the subtrees of every line in cSubtrees in order, using the same
        /// depth-first walk with no duplicate check, so overlapping subtrees repeat lines.
        /// </summary>
        public static NWN2ConversationLineCollection FromSubtrees(NWN2ConversationLineCollection cSubtrees)
        {
            NWN2ConversationLineCollection cCollection = new NWN2ConversationLineCollection();

            foreach (NWN2ConversationLine cLine in cSubtrees)
            {
                cCollection.AddSubtree(cLine);
            }

            return cCollection;
        }


        /// <summary>
        /// Returns the index of the added line as given by the inner List.
        /// </summary>
        public int Add(NWN2ConversationLine cLine)
        {
            return this.List.Add(cLine);
        }

        /// <summary>
        /// Pre-order recursion: a line is added before its children, so the result lists parents
        /// ahead of their descendants.
        /// </summary>
        private void AddSubtree(NWN2ConversationLine cLine)
        {
            Add(cLine);

            foreach (NWN2ConversationConnector cConnector in cLine.Children)
            {
                if (!cConnector.Link)
                {
                    AddSubtree(cConnector.Line);
                }
            }
        }

        /// <summary>
        /// Does nothing when the line is absent and returns the argument in both cases, so the
        /// return value does not tell whether anything was removed.
        /// </summary>
        public NWN2ConversationLine Remove(NWN2ConversationLine cLine)
        {
            if (List.Contains(cLine))
            {
                List.Remove(cLine);
            }
            return cLine;
        }

        /// <summary>
        /// Reads the line before removing it so it can be returned.
        /// </summary>
        public NWN2ConversationLine Remove(int iIndex)
        {
            NWN2ConversationLine cLine = this[iIndex];
            List.RemoveAt(iIndex);
            return cLine;
        }

        public bool Contains(NWN2ConversationLine cLine)
        {
            return List.Contains(cLine);
        }
    }

}
