/*
 * Spawns one particle system for each body-piece slot in m_cModelParts, all built from the same
 * PFX definition, and tracks them so they can be torn down again. Activate first calls Deactivate.
 * It then parses the definition once into a template and constructs a separate system from it for
 * each slot. Each system is registered with the scene, the display manager and this event's
 * NetDisplayObjects, and Deactivate undoes those registrations by walking that same list. The slot
 * list is the state every path shares: the constructor seeds it, binary serialization and the XML
 * MeshBodyParts group carry it, and Activate reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.Serialization;
using System.ComponentModel;

using ManagedElectron;

using DaltaVex.Utils;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using DaltaVex.UI;
using System.Numerics;

namespace DaltaVex.Effects
{
    [Serializable]
    public class SEFParticleMesh : SEFEvent, ISerializable
    {
        public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType
        {
            get { return NWN2_GameModelEnums.NWN2_SpecialEffectType.ParticleMesh; }
        }

        [ResourceEntry("PFX")]
        public override IO.IResourceEntry DefinitionFile
        {
            get { return m_cDefinitionFile; }
            set { m_cDefinitionFile = value; }
        }

        [Browsable(false)]
        public override ushort ResourceType
        {
            get { return ObleLorTypes.GetResourceType("PFX"); }
        }

        /// <summary>
        /// Holds boxed NWN2_BodyPieceSlot values, because Activate's foreach casts each element to
        /// that type and any other element type would throw there.
        /// </summary>
        private ArrayList m_cModelParts = new ArrayList();
        /// <summary>
        /// The parts of the model to emit on 
        /// </summary>
        [Editor(typeof(UI.ModelPartsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ArrayList ModelParts
        {
            get { return m_cModelParts; }
            set { m_cModelParts = value; }
        }

        public SEFParticleMesh()
        {
            // Seeds the list with slot values 0 through 38, so a new event emits on 39 slots until
            // the list is edited or loaded.
            for (int i = 0; i < 39; ++i)
                m_cModelParts.Add((NWN2_GameModelEnums.NWN2_BodyPieceSlot)i);
        }

        public SEFParticleMesh(SerializationInfo cInfo, StreamingContext cContext)
            : base(cInfo, cContext)
        {
            // The key must match the one written in GetObjectData, or the list comes back null.
            m_cModelParts = cInfo.GetValue("m_cModelParts", typeof(ArrayList)) as ArrayList;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("m_cModelParts", m_cModelParts);
        }

        public override void Activate(NetDisplayScene cScene, NetDisplayObject cFirstObject, NetDisplayObject cSecondObject, NWN2_Attach cFirstAttach, NWN2_Attach cSecondAttach)
        {
            // Removes any systems left from an earlier activation, so calling Activate again does
            // not stack emitters.
            Deactivate();

            if (this.DefinitionFile == null || DefinitionFile is IO.MissingResourceEntry)
                return;

            System.IO.Stream cStream = DefinitionFile.GetStream(false);

            // The definition is parsed once into this template, which is never added to a scene;
            // each slot gets its own system constructed from it.
            NetDisplayParticleSystem cParticlesBase = new NetDisplayParticleSystem();
            cParticlesBase.ID = NetDisplayManager.Instance.NextObjectID;
            cParticlesBase.XmlUnserialize(cStream);
            this.DefinitionFile.Release();

            foreach (NWN2_GameModelEnums.NWN2_BodyPieceSlot slot in m_cModelParts)
            {
                NetDisplayParticleSystem cParticles = new NetDisplayParticleSystem(cParticlesBase);
                cParticles.ID = NetDisplayManager.Instance.NextObjectID;
                lock (cScene.Objects.SyncRoot)
                    cScene.Objects.Add(cParticles);
                lock (NetDisplayManager.Instance.Objects.SyncRoot)
                    NetDisplayManager.Instance.Objects.Add(cParticles);

                // Absolute position is a sum of offsets. With Position (1,0,0), ParentPosition
                // (0,2,0) and a first object at (10,0,0), the system sits at (11,2,0); without a
                // first object it would be (1,2,0).
                Vector3 cPosition = this.Position + this.ParentPosition;
                if (cFirstObject != null)
                {
                    cPosition += cFirstObject.Position;
                }

                cParticles.Position = cPosition;
                NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(cParticles), ChangeType.Absolute, false, cPosition);

                cParticles.EmitFromMesh = true;
                cParticles.EmissionSlot = slot;
                // The as cast leaves this null when the first object is absent or is not a
                // NetDisplayModel.
                cParticles.ModelForEmission = cFirstObject as NetDisplayModel;

                cParticles.RefreshStateToRenderer();
                lock (this.NetDisplayObjects.SyncRoot)
                    this.NetDisplayObjects.Add(cParticles);
            }
        }

        public override void Deactivate()
        {
            foreach (NetDisplayParticleSystem cParticles in this.NetDisplayObjects)
            {
                // A system with no scene is not removed from any collection, but the Clear below
                // still drops it from NetDisplayObjects.
                if (cParticles.Scene != null)
                {
                    lock (cParticles.Scene.Objects.SyncRoot)
                        cParticles.Scene.Objects.Remove(cParticles);
                    lock (NetDisplayManager.Instance.Objects.SyncRoot)
                        NetDisplayManager.Instance.Objects.Remove(cParticles);
                }
            }
            NetDisplayObjects.Clear();
        }

        public override void XmlSerialize(XmlDocument cDocument, XmlNode cParent)
        {
            base.XmlSerialize(cDocument, cParent);

            TORMERENXmlWriter cWriter = new TORMERENXmlWriter(cDocument);
            cWriter.CurrentNode = cParent;

            if (cWriter.CreateGroup("MeshBodyParts"))
            {
                for (int i = 0; i < m_cModelParts.Count; ++i)
                    XmlUtils.WriteValue(cDocument, cWriter.CurrentNode, "Part" + i, m_cModelParts[i]);

                cWriter.ExitGroup();
            }
        }

        public override void XmlUnserialize(XmlDocument cDocument, XmlNode cParent)
        {
            base.XmlUnserialize(cDocument, cParent);

            TORMERENXmlReader cReader = new TORMERENXmlReader(cDocument, cParent);
            // Cleared before reading, so a document without a MeshBodyParts group yields an empty
            // list rather than the constructor's default slots.
            m_cModelParts.Clear();
            if (cReader.EnterGroup("MeshBodyParts"))
            {
                // Stops at the first missing index, so with Part0, Part1 and Part3 present only
                // two slots are read.
                for (int i = 0; cReader.Exists("Part" + i); ++i)
                {
                    NWN2_GameModelEnums.NWN2_BodyPieceSlot bodySlot = (NWN2_GameModelEnums.NWN2_BodyPieceSlot)cReader.ReadInt("Part" + i);
                    m_cModelParts.Add(bodySlot);
                }
            }
        }
    }
}
