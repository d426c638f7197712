/*
 * Shows a single particle system loaded from a PFX definition, attached to the first display
 * object and kept in step with this event's position and its parent's position. Activate rebuilds
 * the system inside a display-manager transaction and registers it with the scene, the manager and
 * NetDisplayObjects. Deactivate removes it and nulls m_cParticles. HandlePositionChanged uses
 * m_cParticles as its shared flag and only moves the system while one exists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization;

using ManagedElectron;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using System.Numerics;

namespace DaltaVex.Effects
{
    [Serializable]
    public class SEFParticleSystem : SEFEvent
    {
        /// <summary>
        /// Marked NonSerialized, so a deserialized event has no live system until Activate is
        /// called.
        /// </summary>
        [NonSerialized]
        private NetDisplayParticleSystem m_cParticles;

        public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType
        {
            get { return NWN2_GameModelEnums.NWN2_SpecialEffectType.Particle; }
        }

        [ResourceEntry("PFX")]
        public override IResourceEntry DefinitionFile
        {
            get { return m_cDefinitionFile; }
            set { m_cDefinitionFile = value; }
        }

        [Browsable(false)]
        public override ushort ResourceType
        {
            get { return ObleLorTypes.GetResourceType("PFX"); }
        }

        public SEFParticleSystem()
            : base()
        {
            // Moves the live system when this event's own offset changes; Activate subscribes the
            // same handler to the parent as well.
            PositionChanged += new PositionChangedHandler(HandlePositionChanged);
        }

        /// <summary>
        /// Unlike the default constructor, this one does not subscribe HandlePositionChanged to
        /// PositionChanged.
        /// </summary>
        public SEFParticleSystem(SerializationInfo cInfo, StreamingContext cContext)
            : base(cInfo, cContext)
        {
        }

        void HandlePositionChanged(object oSender, PositionChangedEventArgs eArgs)
        {
            if (m_cParticles != null && Parent != null)
            {
                // For example, an offset of (0,1,0) under a parent at (5,0,5) places the system at
                // (5,1,5).
                Vector3 cPosition = this.Position + Parent.Position;

                m_cParticles.Position = cPosition;
                NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(m_cParticles), ChangeType.Absolute, false, m_cParticles.Position);
            }
        }

        public override void Activate(NetDisplayScene cScene, NetDisplayObject cFirstObject, NetDisplayObject cSecondObject, NWN2_Attach cFirstAttach, NWN2_Attach cSecondAttach)
        {
            Deactivate();

            if (this.DefinitionFile == null || DefinitionFile is MissingResourceEntry)
                return;

            try
            {
                // The matching EndTransaction sits in the finally block, so the transaction is
                // closed even if loading or attaching throws.
                NetDisplayManager.Instance.BeginTransaction();

                System.IO.Stream cStream = DefinitionFile.GetStream(false);
                m_cParticles = new NetDisplayParticleSystem();
                m_cParticles.ID = NetDisplayManager.Instance.NextObjectID;
                m_cParticles.XmlUnserialize(cStream);
                this.DefinitionFile.Release();

                lock (cScene.Objects.SyncRoot)
                    cScene.Objects.Add(m_cParticles);
                lock (NetDisplayManager.Instance.Objects.SyncRoot)
                    NetDisplayManager.Instance.Objects.Add(m_cParticles);

                lock (NetDisplayObjects.SyncRoot)
                    NetDisplayObjects.Add(m_cParticles);

                // Attaches at cFirstAttach on the first object, offset by this event's Position as
                // a translation matrix.
                NetDisplayManager.Instance.AttachObject(m_cParticles, cFirstObject, cFirstAttach, TORMERENMath.RHMatrix.Translation(Position));

                m_cParticles.RefreshStateToRenderer();

                Parent.PositionChanged += new PositionChangedHandler(HandlePositionChanged);
            }
            finally
            {
                NetDisplayManager.Instance.EndTransaction();
            }
        }

        public override void Deactivate()
        {
            if (m_cParticles != null)
            {
                if (m_cParticles.Scene != null)
                {
                    lock (m_cParticles.Scene.Objects.SyncRoot)
                        m_cParticles.Scene.Objects.Remove(m_cParticles);
                    lock (NetDisplayManager.Instance.Objects.SyncRoot)
                        NetDisplayManager.Instance.Objects.Remove(m_cParticles);
                }
                // Nulling the field makes HandlePositionChanged do nothing until the next
                // Activate.
                m_cParticles = null;
            }

            NetDisplayObjects.Clear();
        }

        public override void XmlSerialize(XmlDocument cDocument, XmlNode cParent)
        {
            // Only base data is written; the particle system itself is rebuilt from DefinitionFile
            // on activation.
            base.XmlSerialize(cDocument, cParent);
        }

        public override void XmlUnserialize(XmlDocument cDocument, XmlNode cParent)
        {
            base.XmlUnserialize(cDocument, cParent);
        }
    }
}
