/*
 * Represents each node of a conversation tree as a connector that points at a shared line object.
 * A connector either owns its line or, as a link, borrows the line of another connector.
 * Connectors are read from and written to GFF structs, and their lines are attached afterward by
 * index into separate entry and reply lists (FixupIndex, and UnfixupIndex before saving). For
 * copying, UnfixupLink records each connector's target as an ID, the subtree is cloned by
 * serialization, and FixupLinkRecursive resolves those IDs against a conversation or a flattened
 * peer collection. IDs pair a process-wide counter with a conversation hash, and the collection
 * type flattens subtrees in pre-order for these searches.
 */
using System;
using System.ComponentModel;
using DaltaVex.Utils;
using DaltaVex.IO;
using IxvaBex.NWN2.Data.TypedCollections;
using DaltaVex.IO.GFF;
using GlacialComponents.Controls.GlacialTreeList;
using ManagedElectron;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.IO.TwoDA;
using DaltaVex.UI;
using OEILocalization;
using System.Windows.Forms;
using System.Drawing.Design;

namespace IxvaBex.NWN2.Data.ConversationData
{
    #region NWN2ConversationConnector
    [GroupEnabler("Link", true, false, "Conditions", "Actions", "CameraInfo")]
    [GroupEnabler("Speaker", false, "", "SpeakerAppearance", "SpeakerHeadVariation", "SpeakerGender")]
    [GroupEnabler("Type", false, NWN2ConversationConnectorType.Reply, "Speaker")]
    [DefaultProperty("Text")]
    [TypeConverter(typeof(GroupEnablerTypeConverter))]
    [Serializable]
    public class NWN2ConversationConnector
    {
        /// <summary>
        /// Chooses which list FixupIndex and UnfixupIndex use: Reply uses the reply list, and every
        /// other type uses the entry list.
        /// </summary>
        private NWN2ConversationConnectorType m_eType;
        /// <summary>
        /// Starting condition scripts read by CreateFromStruct; the Conditions getter bypasses this
        /// list for links whose line is owned elsewhere.
        /// </summary>
        private NWN2ConditionalFunctorCollection m_cConditionScripts = new NWN2ConditionalFunctorCollection();
        /// <summary>
        /// Excluded from serialization, so a clone made by Replicate has no tree-view node until
        /// one is assigned.
        /// </summary>
        [NonSerialized]
        GTLTreeNode m_cTreeNode = null;
        /// <summary>
        /// Position of the line in the entry or reply list; read from "Index" on load and
        /// recomputed by UnfixupIndex before saving.
        /// </summary>
        private uint m_uiFixupIndex = 0;
        private bool m_bIsLink = false;
        private string m_sLinkComment = string.Empty;
        /// <summary>
        /// Target ID written by UnfixupLink and consumed by CanFixupLink and FixupLink; non-link
        /// connectors clear it after their children are fixed up.
        /// </summary>
        NWN2ConversationConnectorID m_cLinkFixupID = null;
        NWN2ConversationConnectorID m_cID = new NWN2ConversationConnectorID();
        NWN2ConversationShowOnceType m_eShowOnce = NWN2ConversationShowOnceType.Always;
        bool m_bAutomaticallyCreated = false;

        /// <summary>
        /// Null until FixupIndex or FixupLink assigns it; the line properties below fall back to
        /// fixed defaults while it is null.
        /// </summary>
        NWN2ConversationLine m_cLine = null;

        /// <summary>
        /// Its OnChanged event is wired to CameraInfoChanged, so edits to camera settings surface
        /// through this connector's OnChanged.
        /// </summary>
        NWN2ConversationCameraInfo m_cCameraInfo = null;
        NWN2ConversationConnector m_cParent = null;

        /// <summary>
        /// Not serialized, so handlers are not carried into a clone made by Replicate.
        /// </summary>
        [NonSerialized]
        [Browsable(false)]
        public OnChangeEventHandler OnChanged = null;
        public delegate void OnChangeEventHandler();

        #region Properties
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(false)]
        public NWN2ConversationConnectorType Type
        {
            get
            {
                return m_eType;
            }
            set
            {
                m_eType = value;
            }
        }
        /// <summary>
        /// Makes links share conditions with the owner of their line. A link whose line is owned by
        /// another connector returns that owner's collection, so edits through the link change the
        /// owner. Otherwise, or when the line has no owner, it returns this connector's own list.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_LinkComment")]
        [Browsable(false)]
        public NWN2ConditionalFunctorCollection Conditions
        {
            get
            {
                if (Link && Line!=null)
                {
                    if (Line.OwningConnector != null)
                    {
                        if (Line.OwningConnector != this)
                            return Line.OwningConnector.Conditions;
                    }
                }
                return m_cConditionScripts;
            }
            set
            {
                m_cConditionScripts = value;
            }
        }
        [Browsable(false)]
        public bool Link
        {
            get
            {
                return m_bIsLink;
            }
            set
            {
                m_bIsLink = value;
            }
        }

        #region Dialog Editor Properties
        [OEICategory(typeof(IxvaBexResourceDummy), "Line"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_ShowOnce")]
        public string LinkComment
        {
            get
            {

                return m_sLinkComment;
            }
            set
            {
                m_sLinkComment = value;
                // Only this property, ShowOnce and camera info changes raise OnChanged; the other
                // setters here are silent.
                if (OnChanged!=null)
                    OnChanged();
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_CameraInfo")]
        public NWN2ConversationShowOnceType ShowOnce
        {
            get
            {
                return m_eShowOnce;
            }
            set
            {
                m_eShowOnce = value;
                if (OnChanged != null)
                    OnChanged();
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_CameraInfo")]
        public NWN2ConversationCameraInfo CameraInfo
        {
            get
            {
                return m_cCameraInfo;
            }
            set
            {
                m_cCameraInfo = value;
            }
        }
        [Browsable(false)]
        public NWN2ConversationConnector Parent
        {
            get
            {
                return m_cParent;
            }
            set
            {
                m_cParent = value;
            }
        }
        [Browsable(false)]
        public NWN2ConversationLine Line
        {
            get
            {
                return m_cLine;
            }
            set
            {
                m_cLine = value;
            }
        }
        [Browsable(false)]
        public NWN2ConversationConnectorID ConnectorID
        {
            get
            {
                return m_cID;
            }
        }

        #region Line properties
        /// <summary>
        /// The line properties forward to the shared line, so a change through a link edits the
        /// owner's line too. With no line, getters return fixed defaults and setters drop the
        /// value.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Animation")]
        public NWN2_ConversationAnimType Animation
        {
            get
            {
                if (m_cLine != null)
                    return (NWN2_ConversationAnimType)m_cLine.Animation;

                return NWN2_ConversationAnimType.ConversationFidget;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.Animation = (NWN2_AnimType)value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Line"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Comment")]
        public string Comment
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.Comment;

                return null;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.Comment = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Delay")]
        public float Delay
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.Delay;

                return 0f;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.Delay = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Quest")]
        public NWN2QuestTuple Quest
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.Quest;

                return null;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.Quest = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
        [Browsable(false)]
        public NWN2ScriptFunctorCollection Actions
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.Actions;

                return null;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.Actions = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Sound")]
        [ResourceEntryAttribute("WAV")]
        public IResourceEntry Sound
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.Sound;

                return null;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.Sound = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_TGAToDisplay")]
        [ResourceEntryAttribute("TGA")]
        public IResourceEntry TGAToDisplay
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.TGAToDisplay;

                return null;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.TGAToDisplay = value;
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [Editor(typeof(OEITagUITypeEditor), typeof(UITypeEditor))]
        [OEICategory(typeof(IxvaBexResourceDummy), "Line")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Speaker")]
        public string Speaker
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.Speaker;

                return string.Empty;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.Speaker = value;
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Line")]
        public float VOPadding
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.VOPadding;

                // Default for a connector with no line yet, matching neither zero nor the other
                // defaults.
                return 0.5f;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.VOPadding = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Line")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerAppearance")]
        public TwoDAReference SpeakerAppearance
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.SpeakerAppearance;

                return null;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.SpeakerAppearance = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Line")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerHeadVariation")]
        public int SpeakerHeadVariation
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.SpeakerHeadVariation;

                // Head variation defaults to 1, not 0, when no line is attached.
                return 1;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.SpeakerHeadVariation = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Line"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerGender")]
        public CreatureGender SpeakerGender
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.SpeakerGender;
                else
                    return CreatureGender.Male;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.SpeakerGender = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Line"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_NeedsVO")]
        public bool NeedsVO
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.NeedsVO;
                else
                    return false;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.NeedsVO = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Line"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_VONeedsToBeRecorded")]
        public bool VONeedsToBeRecorded
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.VONeedsToBeRecorded;
                else
                    return false;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.VONeedsToBeRecorded = value;
            }
        }
        [Editor(typeof(OEITagUITypeEditor), typeof(UITypeEditor))]
        [OEICategory(typeof(IxvaBexResourceDummy), "Line"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Listener")]
        public string Listener
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.Listener;

                return string.Empty;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.Listener = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Line"), OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Text")]
        public OEIExoLocString Text
        {
            get
            {
                if (m_cLine != null)
                    return m_cLine.Text;

                return null;
            }
            set
            {
                if (m_cLine != null)
                    m_cLine.Text = value;
            }
        }
        #endregion
        #endregion
        #endregion
        [Browsable(false)]
        public GTLTreeNode TreeNode
        {
            get
            {
                return m_cTreeNode;
            }
            set
            {
                m_cTreeNode = value;
            }
        }
        [Browsable(false)]
        public bool AutomaticallyCreated
        {
            get
            {
                return m_bAutomaticallyCreated;
            }
            set
            {
                m_bAutomaticallyCreated = value;
            }
        }
        /// <summary>
        /// Gives every connector a camera info object from the start and subscribes to it so its
        /// changes reach OnChanged.
        /// </summary>
        public NWN2ConversationConnector()
        {
            m_cCameraInfo = new NWN2ConversationCameraInfo();
            m_cCameraInfo.OnChanged += new NWN2ConversationCameraInfo.OnChangeEventHandler(CameraInfoChanged);
        }
        /// <summary>
        /// Builds a connector from a GFF struct. Its line is not resolved here and stays null until
        /// FixupIndex runs with the loaded lists. Conditions can come from a single "Active"
        /// resref, added first, followed by every struct in the "ActiveConditiona" list.
        /// </summary>
        static public NWN2ConversationConnector CreateFromStruct(GFFStruct cStruct, NWN2ConversationConnectorType eType)
        {
            NWN2ConversationConnector cNewConnector = new NWN2ConversationConnector();
            cNewConnector.m_eType = eType;
            if (cStruct.Contains("Active"))
            {
                NWN2ConditionalFunctor cScript = new NWN2ConditionalFunctor();
                // The "Active" field holds one script reference, wrapped in a functor with no
                // parameters so it can sit in the same collection as the list entries.
                cScript.Script = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("Active"), ObleLorTypes.GetResourceType("NSS"));
                cNewConnector.m_cConditionScripts.Add(cScript);
            }

            foreach (GFFStruct cScriptStruct in cStruct.GetListSafe("ActiveConditiona").StructList)
            {
                cNewConnector.m_cConditionScripts.Add(NWN2ConditionalFunctor.CreateFromStruct(cScriptStruct));
            }

            cNewConnector.m_uiFixupIndex = cStruct.GetDwordSafe("Index");
            // A nonzero "IsChild" byte marks the connector as a link to another node's line.
            cNewConnector.m_bIsLink = (cStruct.GetByteSafe("IsChild") != 0);

            if (cNewConnector.Link)
            {
                // The link comment is only read for links, which mirrors SaveToStruct writing it
                // only for links.
                cNewConnector.m_sLinkComment = cStruct.GetStringSafe("LinkComment");
            }
            // Goes through the property setter, but OnChanged is still null on a fresh connector,
            // so no event fires.
            cNewConnector.ShowOnce = (NWN2ConversationShowOnceType)cStruct.GetIntSafe("ShowOnce");

            // Replaces the camera info made by the constructor, so the new object must be
            // subscribed again on the next line.
            cNewConnector.CameraInfo = NWN2ConversationCameraInfo.CreateFromStruct(cStruct.GetStructSafe("CameraInfo"));
            cNewConnector.CameraInfo.OnChanged += new NWN2ConversationCameraInfo.OnChangeEventHandler(cNewConnector.CameraInfoChanged);

            cNewConnector.AutomaticallyCreated = (cStruct.GetByteSafe("MQNCreated") != 0);
            return cNewConnector;
        }

        /// <summary>
        /// Writes the connector back to a GFF struct, using m_uiFixupIndex as stored, so
        /// UnfixupIndex has to run first for the index to match the current line lists. Conditions
        /// are always written to the "ActiveConditiona" list, and a single "Active" field is never
        /// written. A loaded "Active" script therefore round-trips as a list entry.
        /// </summary>
        public GFFStruct SaveToStruct()
        {
            GFFStruct cNewConnectorStruct = new GFFStruct();

            GFFList cScriptList = new GFFList();
            // Uses the Conditions property, so a link whose line has another owner saves that
            // owner's conditions.
            foreach (NWN2ConditionalFunctor cFunctor in Conditions)
            {
                cScriptList.StructList.Add(cFunctor.SaveToStruct());
            }
            cNewConnectorStruct.Fields.Add(GFFField.CreateGFFField("ActiveConditiona", cScriptList));

            cNewConnectorStruct.Fields.Add(GFFField.CreateGFFField("Index", m_uiFixupIndex));
            cNewConnectorStruct.Fields.Add(GFFField.CreateGFFField("IsChild", (byte)(m_bIsLink ? 1 : 0)));

            if (Link)
            {
                cNewConnectorStruct.Fields.Add(GFFField.CreateGFFField("LinkComment", m_sLinkComment));
            }

            cNewConnectorStruct.Fields.Add(GFFField.CreateGFFField("ShowOnce", (int)m_eShowOnce));

            cNewConnectorStruct.Fields.Add(GFFField.CreateGFFField("CameraInfo", m_cCameraInfo.SaveToStruct()));

            // "MQNCreated" is only written when true; on load an absent or zero byte reads back as
            // false.
            if (AutomaticallyCreated)
                cNewConnectorStruct.Fields.Add(GFFField.CreateGFFField("MQNCreated", (byte)1));

            return cNewConnectorStruct;
        }

        /// <summary>
        /// Clones a connector subtree. First each connector in it records its link target as an ID,
        /// and links drop their lines when bFixupLinks is true, so the clone carries no line shared
        /// with the original. After cloning, the original's links are resolved again, using the
        /// clone's subtree as peers. The returned clone keeps its recorded IDs, and its own links
        /// still need FixupLinkRecursive against its destination.
        /// </summary>
        static public NWN2ConversationConnector Replicate(NWN2ConversationConnector cConnector, NWN2GameConversation cConversation, bool bFixupLinks)
        {
            // Must run before cloning so that m_cLinkFixupID is set in the copy.
            cConnector.UnfixupLinkRecursive(bFixupLinks);
            NWN2ConversationConnector cNewConnector = CommonUtils.SerializationClone(cConnector) as NWN2ConversationConnector;
            // Restores the original subtree; the IDs it recorded are the targets the clone will
            // need to resolve.
            cConnector.FixupLinkRecursive(cConversation, NWN2ConversationConnectorCollection.FromSubtree(cNewConnector));
            return cNewConnector;
        }

        /// <summary>
        /// Resolves m_uiFixupIndex to a line in the list matching this connector's type. It returns
        /// false when the index is past the end, leaving m_cLine unchanged. Example: with 3
        /// replies, index 2 resolves to replies[2], and index 3 fails.
        /// </summary>
        public bool FixupIndex(NWN2ConversationLineCollection cEntries, NWN2ConversationLineCollection cReplies)
        {
            bool bSuccess = true;
            if (m_eType == NWN2ConversationConnectorType.Reply)
            {
                // Comparing a signed count with an unsigned index promotes both to long, so the
                // check is valid before the cast to int below.
                if (cReplies.Count > m_uiFixupIndex)
                {
                    m_cLine = cReplies[(int)m_uiFixupIndex];
                }
                else
                {
                    bSuccess = false;
                }
            }
            else
            {
                if (cEntries.Count > m_uiFixupIndex)
                {
                    m_cLine = cEntries[(int)m_uiFixupIndex];
                }
                else
                {
                    bSuccess = false;
                }
            }

            // Only a non-link claims ownership of its line; links point at a line whose owner
            // stays the original connector.
            if (!Link && m_cLine != null)
            {
                m_cLine.OwningConnector = this;
            }

            return (bSuccess);
        }

        /// <summary>
        /// Recomputes the index from the line's current position before saving. If the line is
        /// absent, IndexOf returns -1, which the cast stores as 4294967295, and a later FixupIndex
        /// then fails its Count check.
        /// </summary>
        public void UnfixupIndex(NWN2ConversationLineCollection cEntries, NWN2ConversationLineCollection cReplies)
        {
            if (m_eType == NWN2ConversationConnectorType.Reply)
            {
                m_uiFixupIndex = (uint)cReplies.IndexOf(m_cLine);
            }
            else
            {
                m_uiFixupIndex = (uint)cEntries.IndexOf(m_cLine);
            }
        }

        /// <summary>
        /// Points each child's Parent at this connector. Recursion stops at link children, because
        /// a link's line and children belong to another connector and are reached through that
        /// connector's own subtree.
        /// </summary>
        internal void FixupParents(bool bRecursive)
        {
            if (m_cLine == null)
                return;

            foreach (NWN2ConversationConnector cChild in m_cLine.Children)
            {
                cChild.Parent = this;

                if (bRecursive)
                {
                    if(!cChild.Link)
                        cChild.FixupParents(bRecursive);
                }
            }
        }

        #region unfixup
        /// <summary>
        /// Records link targets for this connector and its subtree, depth first. Links are not
        /// descended, and their lines may already be null after UnfixupLink.
        /// </summary>
        public void UnfixupLinkRecursive(bool bRemoveLines)
        {

            UnfixupLink(bRemoveLines);
            // Checked after UnfixupLink, so a link whose line was just dropped is never
            // dereferenced here.
            if (!Link)
            {
                foreach (NWN2ConversationConnector cChild in Line.Children)
                {
                    cChild.UnfixupLinkRecursive(bRemoveLines);
                }
            }
        }

        /// <summary>
        /// Stores the ID of the line's owner, or this connector's own ID when the line has no
        /// owner, as the target to resolve later. Line must not be null when this is called.
        /// </summary>
        public void UnfixupLink(bool bRemoveLines)
        {
            if (Line.OwningConnector == null)
            {
                m_cLinkFixupID = m_cID;
            }
            else
            {
                m_cLinkFixupID = Line.OwningConnector.ConnectorID;
            }
            // Dropping the line leaves only the recorded ID, so FixupLink must run before the
            // link's line properties mean anything.
            if (Link && bRemoveLines)
            {
                m_cLine = null;
            }
        }
        #endregion

        #region fixup
        /// <summary>
        /// Resolves links in this subtree. A link returns false when its target can be found
        /// neither in the conversation nor among the peers. A non-link always returns true after
        /// pruning those failed link children from its line.
        /// </summary>
        public bool FixupLinkRecursive(NWN2GameConversation cConversation, NWN2ConversationConnectorCollection cPeers)
        {
            if (Link)
            {
                if (CanFixupLink(cConversation, cPeers))
                {
                    FixupLink(cConversation, cPeers);
                    return (true);
                }
                else
                {
                    return (false);
                }
            }
            else
            {
                // Failed children are gathered first and removed afterward, since removing them
                // inside the foreach would change the collection being enumerated.
                NWN2ConversationConnectorCollection cStale = new NWN2ConversationConnectorCollection();                
                foreach (NWN2ConversationConnector cChild in Line.Children)
                {
                    if (!cChild.FixupLinkRecursive(cConversation, cPeers))
                    {
                        cStale.Add(cChild);
                    }
                }

                foreach (NWN2ConversationConnector cStaleConnector in cStale)
                {
                    Line.Children.Remove(cStaleConnector);
                }                              
                
                m_cLinkFixupID = null;                
                return true;
            }
        }

        /// <summary>
        /// Returns true when the target ID carries the hash of this conversation, or when any peer
        /// other than this one has the ID in its non-link subtree.
        /// </summary>
        private bool CanFixupLink(NWN2GameConversation cConversation, NWN2ConversationConnectorCollection cPeers)
        {
            bool bFoundLink = false;
            if (m_cLinkFixupID.ConversationHash == cConversation.GetDataHashCode())
            {
                bFoundLink = true;
            }

            foreach (NWN2ConversationConnector cConnector in cPeers)
            {
                if (cConnector != this)
                {
                    if (cConnector.FindLinkFixup(m_cLinkFixupID) != null)
                    {
                        bFoundLink = true;
                        break;
                    }
                }
            }
            return bFoundLink;
        }

        /// <summary>
        /// Looks the target up in the conversation by ID and hash first. Only if that finds nothing
        /// are the peers searched, and the first match's line is taken. If neither finds it,
        /// m_cLine is left as it was.
        /// </summary>
        public void FixupLink(NWN2GameConversation cConversation, NWN2ConversationConnectorCollection cPeers)
        {
            if (!Link)
                return;

            NWN2ConversationConnector cLink = cConversation.GetConnectorByHash(m_cLinkFixupID.ID, m_cLinkFixupID.ConversationHash);

            if (cLink != null)
            {
                m_cLine = cLink.Line;
            }
            else
            {
                foreach (NWN2ConversationConnector cConnector in cPeers)
                {
                    if (cConnector != this)
                    {
                        NWN2ConversationConnector cFoundConnector = cConnector.FindLinkFixup(m_cLinkFixupID);
                        if (cFoundConnector != null)
                        {
                            m_cLine = cFoundConnector.Line;
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Gives this connector a new ID tagged with the conversation's hash and repeats for the
        /// subtree. A link gets a new ID itself but does not descend into a line owned elsewhere.
        /// </summary>
        public void RenumberIDsRecursive(NWN2GameConversation cConversation)
        {
            m_cID = new NWN2ConversationConnectorID(cConversation);
            if (Link)
                return;

            foreach (NWN2ConversationConnector cChild in Line.Children)
            {
                cChild.RenumberIDsRecursive(cConversation);
            }
        }

        /// <summary>
        /// Returns true when this connector is cConnector or lies in its subtree, searching depth
        /// first without following links. Connectors with different conversation hashes are
        /// rejected before any search.
        /// </summary>
        public bool IsChildOf(NWN2ConversationConnector cConnector)
        {
            if (ConnectorID.ConversationHash != cConnector.ConnectorID.ConversationHash)
                return false;

            if (this == cConnector)
                return true;

            if (!cConnector.Link)
            {
                foreach (NWN2ConversationConnector cConnectorChild in cConnector.Line.Children)
                {
                    if (IsChildOf(cConnectorChild))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Enforces alternation: a Reply accepts Entry or StartingEntry children, and any other
        /// type accepts only Reply children.
        /// </summary>
        public bool IsCompatibleChild(NWN2ConversationConnector cTest)
        {
            if (Type == NWN2ConversationConnectorType.Reply)
            {
                if (cTest.Type == NWN2ConversationConnectorType.Entry || cTest.Type == NWN2ConversationConnectorType.StartingEntry)
                    return true;
                else
                    return false;

            }
            else
            {
                if (cTest.Type == NWN2ConversationConnectorType.Reply)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Checks that this connector is on the same side (entry or reply) as the connector that
        /// owns cMQN. The line must have an owning connector, and a type outside the three listed
        /// throws.
        /// </summary>
        public bool IsCompatibleWithMQN(NWN2ConversationLine cMQN)
        {
            switch (Type)
            {
                case NWN2ConversationConnectorType.Entry:
                case NWN2ConversationConnectorType.StartingEntry:
                    if (cMQN.OwningConnector.Type == NWN2ConversationConnectorType.Entry || cMQN.OwningConnector.Type == NWN2ConversationConnectorType.StartingEntry)
                        return true;
                    break;
                case NWN2ConversationConnectorType.Reply:
                    if (cMQN.OwningConnector.Type == NWN2ConversationConnectorType.Reply)
                        return true;
                    break;
                default:
                    throw new Exception("Unknown connector type");
            }
            return false;
        }

        /// <summary>
        /// Depth-first search of this subtree for a connector whose ID equals cLinkID, comparing
        /// both ID number and conversation hash. Links and connectors without a line stop the
        /// descent.
        /// </summary>
        private NWN2ConversationConnector FindLinkFixup(NWN2ConversationConnectorID cLinkID)
        {
            if (m_cID.Equals(cLinkID))
            {
                return this;
            }

            if(Link)
                return null;

            if(Line == null)
                return null;

            foreach (NWN2ConversationConnector cConnector in Line.Children)
            {
                NWN2ConversationConnector cTestConnector = cConnector.FindLinkFixup(cLinkID);
                if (cTestConnector != null)
                {
                    return cTestConnector;
                }
            }

            return null;
        }

        /// <summary>
        /// Relays camera info changes to this connector's OnChanged listeners.
        /// </summary>
        private void CameraInfoChanged()
        {
            if (OnChanged != null)
                OnChanged();
        }
    }
    #endregion

    #region NWN2ConversationConnectorCollection
    [Serializable]
    public class NWN2ConversationConnectorCollection : OEICollectionWithEvents
    {
        #region Properties
        public NWN2ConversationConnector this[int iIndex]
        {
            get { return List[iIndex] as NWN2ConversationConnector; }
        }

        /// <summary>
        /// DataFormats.GetFormat registers the name if it is new, so every call returns the same
        /// format for this type's full name.
        /// </summary>
        public static DataFormats.Format ClipboardFormat
        {
            get { return DataFormats.GetFormat(typeof(NWN2ConversationConnectorCollection).FullName); }
        }
        #endregion
        #region static methods
        /// <summary>
        /// Flattens a connector and its subtree into one collection in pre-order, not descending
        /// into links. Every non-link visited must have a line.
        /// </summary>
        public static NWN2ConversationConnectorCollection FromSubtree(NWN2ConversationConnector cConnector)
        {
            NWN2ConversationConnectorCollection cSubtree = new NWN2ConversationConnectorCollection();
            cSubtree.Add(cConnector);
            if (!cConnector.Link)
            {
                cSubtree.AddSubtree(cConnector.Line.Children);
            }
            return cSubtree;
        }

        /// <summary>
        /// Same flattening as FromSubtree, applied to each root in order and appended to one
        /// collection.
        /// </summary>
        public static NWN2ConversationConnectorCollection FromSubtrees(NWN2ConversationConnectorCollection cSubtrees)
        {
            NWN2ConversationConnectorCollection cNewCollection = new NWN2ConversationConnectorCollection();
            foreach (NWN2ConversationConnector cConnector in cSubtrees)
            {
                cNewCollection.Add(cConnector);
                if (!cConnector.Link)
                {
                    cNewCollection.AddSubtree(cConnector.Line.Children);
                }
            }
            return cNewCollection;
        }

        private void AddSubtree(NWN2ConversationConnectorCollection cNodes)
        {
            foreach (NWN2ConversationConnector cNode in cNodes)
            {
                Add(cNode);
                if (!cNode.Link)
                {
                    AddSubtree(cNode.Line.Children);
                }
            }
        }
        #endregion

        #region Methods
        public int Add(NWN2ConversationConnector cConnector)
        {
            return List.Add(cConnector);
        }

        public void AddRange(NWN2ConversationConnectorCollection cCollection)
        {
            foreach (NWN2ConversationConnector cConnector in cCollection)
            {
                List.Add(cConnector);
            }
        }

        /// <summary>
        /// Removing a connector that is not present does nothing, and the argument is returned
        /// either way.
        /// </summary>
        public NWN2ConversationConnector Remove(NWN2ConversationConnector cConnector)
        {
            if (List.Contains(cConnector))
                List.Remove(cConnector);

            return cConnector;
        }

        public void Insert(int iIndex, NWN2ConversationConnector cConnector)
        {
            List.Insert(iIndex, cConnector);
        }

        /// <summary>
        /// Returns the connector removed from iIndex; an index out of range throws from the indexer
        /// or RemoveAt.
        /// </summary>
        public NWN2ConversationConnector Remove(int iIndex)
        {
            NWN2ConversationConnector cConnector = this[iIndex];
            List.RemoveAt(iIndex);
            return cConnector;
        }

        public bool Contains(NWN2ConversationConnector cConnector)
        {
            return List.Contains(cConnector);
        }

        /// <summary>
        /// Matches by the line's GUID rather than by connector, so two connectors sharing a line
        /// both match. Every connector must have a line.
        /// </summary>
        public bool ContainsLine(Guid cGuid)
        {
            foreach (NWN2ConversationConnector cInserted in this)
            {
                if (cInserted.Line.LineGuid.Equals(cGuid))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
    #endregion

    #region NWN2ConversationConnectorID
    [Serializable]
    public class NWN2ConversationConnectorID
    {
        /// <summary>
        /// Shared by all instances, so IDs are unique within the process but not across separate
        /// runs.
        /// </summary>
        private static int ms_iCurrentID = 0;
        private int m_iConversationHash = 0;
        /// <summary>
        /// The field initializer and every constructor both draw from the counter. Example: with
        /// the counter at 5, the initializer takes 5, the constructor takes 6, the stored ID is 6
        /// and the counter ends at 7.
        /// </summary>
        private int m_iID = ms_iCurrentID++;

        public int ConversationHash
        {
            get
            {
                return m_iConversationHash;
            }

            set
            {
                m_iConversationHash = value;
            }
        }
        public int ID
        {
            get
            {
                return m_iID;
            }

            set
            {
                m_iID = value;
            }
        }

        /// <summary>
        /// Leaves ConversationHash at 0 until it is set or the ID is replaced by
        /// RenumberIDsRecursive.
        /// </summary>
        public NWN2ConversationConnectorID()
        {
            m_iID = ms_iCurrentID++;
        }

        public NWN2ConversationConnectorID(NWN2GameConversation cConversation)
        {
            m_iID = ms_iCurrentID++;
            // Tags the ID with the conversation's data hash so CanFixupLink and IsChildOf can tell
            // which conversation it came from.
            m_iConversationHash = cConversation.GetDataHashCode();
        }

        /// <summary>
        /// Two IDs are equal only when both the conversation hash and the ID number match.
        /// </summary>
        public override bool Equals(object obj)
        {
            NWN2ConversationConnectorID cOther = obj as NWN2ConversationConnectorID;
            if (cOther == null)
                return false;

            return (m_iConversationHash == cOther.ConversationHash && m_iID == cOther.ID);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    #endregion

    #region NWN2ConversationGuidFixupTuple
    /// <summary>
    /// Pairs an old GUID with a new one.
    /// </summary>
    public struct NWN2ConversationGuidFixupTuple
    {
        public Guid Old;
        public Guid New;

        public NWN2ConversationGuidFixupTuple(Guid cOld, Guid cNew)
        {
            Old = cOld;
            New = cNew;
        }
    }
    #endregion
}
