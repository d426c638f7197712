using ManagedElectron;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace DaltaVex.Effects
{
    /// <summary>
    /// Special Effect that represents a spell trailing effect.
    /// </summary>
    [System.Serializable]
    public class SEFTrail : SEFEvent, ISerializable
    {
        #region Public Properties
        /// <summary>
        /// Gets/Sets the TFX file for this SEFTrail.
        /// </summary>
        [DaltaVex.Utils.ResourceEntry("TFX")]
        public override IResourceEntry DefinitionFile
        {
            get { return m_cDefinitionFile; }
            set { m_cDefinitionFile = value; }
        }

        /// <summary>
        /// Gets the effect type represented by this class.
        /// </summary>
        public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType
        {
            get { return NWN2_GameModelEnums.NWN2_SpecialEffectType.Trail; }
        }

        /// <summary>
        /// Gets the resource type id associated with this effect.
        /// </summary>
        [Browsable(false)]
        public override ushort ResourceType
        {
            get { return DaltaVex.Utils.ObleLorTypes.GetResourceType("TFX"); }
        }

        /// <summary>
        /// Gets/Sets the trail width.
        /// </summary>
        public float TrailWidth
        {
            get { return m_fTrailWidth; }
            set { m_fTrailWidth = value; }
        }
        #endregion

        #region Private Declarations
        /// <summary>
        /// This default applies only until deserialization or XML loading sets the width.
        /// </summary>
        float m_fTrailWidth = 0.3f;
        #endregion

        #region Construction
        /// <summary>
        /// Creates a new instance of SEFTrail.
        /// </summary>
        public SEFTrail()
        { }

        /// <summary>
        /// Creates a new instance of SEFTrail.
        /// </summary>
        public SEFTrail(SerializationInfo cInfo, StreamingContext cContext)
            : base(cInfo, cContext)
        {
            // The key must match the one written in GetObjectData, or deserialization fails to
            // find the width.
            m_fTrailWidth = cInfo.GetSingle("m_fTrailWidth");
        }
        #endregion

        #region Public Methods
        /// <summary> 
        /// Populates a System.Runtime.Serialization.SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //add the base class values the one by one
            base.GetObjectData(info, context);

            //add the child class values here.
            info.AddValue("m_fTrailWidth", m_fTrailWidth);
        }

        /// <summary>
        /// Activates this effect.
        /// </summary>
        /// <param name="cScene">The scene to which to add this effect.</param>
        /// <param name="cFirstObject">The object on which to play this effect.</param>
        public override void Activate(NetDisplayScene cScene, NetDisplayObject cFirstObject, NetDisplayObject cSecondObject, NWN2_Attach cFirstAttach, NWN2_Attach cSecondAttach)
        {
            // With no definition, or a missing resource, nothing is registered, so Deactivate has
            // nothing to remove.
            if (DefinitionFile != null
                && !(DefinitionFile is MissingResourceEntry))
            {
                // A null first object, or one that is itself an SEF, gets no trail.
                if (cFirstObject != null
                    && !(cFirstObject is NetDisplaySEF))
                {
                    Stream cStream = DefinitionFile.GetStream(false);

                    NetDisplayTrail cTrailData = new NetDisplayTrail();
                    cTrailData.XmlUnserialize(cStream);

                    // The definition is released only after the stream has been fully parsed.
                    DefinitionFile.Release();

                    NetDisplayTrail cTrail = new NetDisplayTrail(cTrailData);
                    cTrail.ID = NetDisplayManager.Instance.NextObjectID;
                    // Each shared collection is changed only under its own SyncRoot lock, the same
                    // locks that Deactivate takes.
                    lock (cScene.Objects.SyncRoot)
                    {
                        cScene.Objects.Add(cTrail);
                    }
                    lock (NetDisplayManager.Instance.Objects.SyncRoot)
                    {
                        NetDisplayManager.Instance.Objects.Add(cTrail);
                    }
                    // NetDisplayObjects records what Deactivate must later remove from the scene
                    // and the manager.
                    lock (NetDisplayObjects.SyncRoot)
                    {
                        NetDisplayObjects.Add(cTrail);
                    }

                    // This is null when the first object is not a NetDisplayModel.
                    cTrail.InstanceToFollow = cFirstObject as NetDisplayModel;
                    cTrail.AttachmentPointToFollow = cFirstAttach;
                    cTrail.PointTrail = true;

                    cTrail.TrailWidth = this.TrailWidth;

                    // Called last so the renderer receives the follow target, point mode and width
                    // together.
                    cTrail.RefreshStateToRenderer();
                }
            }
        }

        /// <summary>
        /// Deactivates this effect..
        /// </summary>
        public override void Deactivate()
        {
            // Every entry must be a NetDisplayTrail, because the foreach cast throws on any other
            // type.
            foreach (NetDisplayTrail cTrail in this.NetDisplayObjects)
            {
                // A trail with no scene is removed from neither collection, but it is still
                // dropped from NetDisplayObjects below.
                if (cTrail.Scene != null)
                {
                    lock (cTrail.Scene.Objects.SyncRoot)
                    {
                        cTrail.Scene.Objects.Remove(cTrail);
                    }
                    lock (NetDisplayManager.Instance.Objects.SyncRoot)
                    {
                        NetDisplayManager.Instance.Objects.Remove(cTrail);
                    }
                }
            }
            // Cleared after the loop rather than inside it, since changing the collection while
            // enumerating it throws.
            this.NetDisplayObjects.Clear();
        }
        #endregion

        #region XML Data
        /// <summary>
        /// Serialize this object and all contained data to XML.
        /// </summary>
        /// <param name="cDocument">The XmlDocument into which to save the data.</param>
        /// <param name="cParent">The parent node to which to add this node.</param>
        public override void XmlSerialize(XmlDocument cDocument, XmlNode cParent)
        {
            base.XmlSerialize(cDocument, cParent);
            new DaltaVex.Utils.TORMERENXmlWriter(cDocument).CurrentNode = cParent;

            // The element name must match the one read in XmlUnserialize.
            DaltaVex.Utils.XmlUtils.WriteValue(cDocument, cParent, "TrailWidth", TrailWidth);
        }

        /// <summary>
        /// Initialize this object's properties based on the supplied XML document node.
        /// </summary>
        /// <param name="cDocument">The document from which to load this object.</param>
        /// <param name="cParent">The parent node from which to start parsing.</param>
        public override void XmlUnserialize(XmlDocument cDocument, XmlNode cParent)
        {
            base.XmlUnserialize(cDocument, cParent);

            DaltaVex.Utils.TORMERENXmlReader cXmlFile = new DaltaVex.Utils.TORMERENXmlReader(cDocument, cParent);
            this.TrailWidth = cXmlFile.ReadFloat("TrailWidth");
        }
        #endregion
    }
}
