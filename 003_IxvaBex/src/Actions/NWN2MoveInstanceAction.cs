/*
 * Records where a set of situated instances stood before and after a move or rotation, so the edit
 * can be undone and redone. A constructor snapshots each instance's position and orientation, the
 * caller then moves them, and FinishAction snapshots the new pose and reports whether anything
 * changed. Undo and Redo first raise a cancellable starting event. They then write the old or new
 * snapshot back through PositionNoSnap and Orientation, and raise a completion event.
 */
using System;
using DaltaVex.Actions;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using System.Numerics;
using DaltaVex.Utils;

namespace IxvaBex.Actions
{
    public class NWN2MoveInstanceAction : IEditAction
    {
        /// <summary>
        /// Filled only by CreateFromInstanceCollection, so the four arrays below always have its
        /// Count as their length, and index i in each belongs to the instance at index i.
        /// </summary>
        private NWN2InstanceCollection m_cInstances = new NWN2InstanceCollection();
        private Vector3[] m_cOldPositions;
        private RHQuaternion[] m_cOldOrientations;
        /// <summary>
        /// Filled by FinishAction, which must run before Redo; until then these hold only the
        /// arrays' initial contents.
        /// </summary>
        private Vector3[] m_cNewPositions;
        private RHQuaternion[] m_cNewOrientations;
        public bool CanUndo
        {
            get
            {
                return true;
            }
        }

        public bool CanRedo
        {
            get
            {
                return true;
            }
        }

        public event EventHandler OnUndo;

        public event EventHandler OnRedo;

        public event System.ComponentModel.CancelEventHandler OnUndoStarting;
        public event System.ComponentModel.CancelEventHandler OnRedoStarting;

        public NWN2MoveInstanceAction(NWN2InstanceCollection cCollection)
        {
            this.CreateFromInstanceCollection(cCollection);
        }

        /// <summary>
        /// Keeps display objects whose Tag is a situated instance; a tag that is situated but not
        /// an INWN2Instance becomes null here and is then skipped by the situated check in
        /// CreateFromInstanceCollection.
        /// </summary>
        public NWN2MoveInstanceAction(NetDisplayObjectCollection cNDOCollection)
        {
            NWN2InstanceCollection cInstanceCollection = new NWN2InstanceCollection();
            foreach (NetDisplayObject obj in cNDOCollection)
            {
                if (obj.Tag is INWN2SituatedInstance)
                {
                    cInstanceCollection.Add(obj.Tag as INWN2Instance);
                }

            }
            this.CreateFromInstanceCollection(cInstanceCollection);
        }

        /// <summary>
        /// Drops the references to the instances and snapshots, so the action must not be undone or
        /// redone afterwards.
        /// </summary>
        public void Dispose()
        {
            this.m_cInstances = null;
            this.m_cOldPositions = null;
            this.m_cOldOrientations = null;
            this.m_cNewPositions = null;
            this.m_cNewOrientations = null;
        }

        private void CreateFromInstanceCollection(NWN2InstanceCollection cCollection)
        {
            foreach (INWN2Instance obj in (System.Collections.CollectionBase)cCollection)
            {
                if (obj is INWN2SituatedInstance)
                {
                    this.m_cInstances.Add(obj);
                }
            }

            // Sized after filtering, so an empty or wholly unsituated input gives zero-length
            // arrays: FinishAction then returns false and Undo and Redo only raise their events.
            this.m_cOldPositions = new Vector3[this.m_cInstances.Count];
            this.m_cOldOrientations = new RHQuaternion[this.m_cInstances.Count];
            this.m_cNewPositions = new Vector3[this.m_cInstances.Count];
            this.m_cNewOrientations = new RHQuaternion[this.m_cInstances.Count];

            for (int i = 0; i < this.m_cInstances.Count; ++i)
            {
                INWN2SituatedInstance instance = this.m_cInstances[i] as INWN2SituatedInstance;
                // Builds a separate Vector3 from the components so the snapshot is a value of its
                // own, not whatever Position hands back.
                this.m_cOldPositions[i] = new Vector3(instance.Position.X, instance.Position.Y, instance.Position.Z);
                this.m_cOldOrientations[i] = new RHQuaternion(instance.Orientation.X, instance.Orientation.Y,
                    instance.Orientation.Z, instance.Orientation.W);
            }
        }

        /// <summary>
        /// Call once the move is done: stores each current pose as the redo state and returns true
        /// if any position or orientation differs from the snapshot, e.g. one instance moved from
        /// (0,0,0) to (1,0,0) gives true.
        /// </summary>
        public bool FinishAction()
        {
            bool bMoved = false;

            for (int i = 0; i < this.m_cInstances.Count; ++i)
            {
                INWN2SituatedInstance instance = this.m_cInstances[i] as INWN2SituatedInstance;
                this.m_cNewPositions[i] = new Vector3(instance.Position.X, instance.Position.Y, instance.Position.Z);
                // Vector3 inequality compares each component exactly, so even a tiny float change
                // counts as a move.
                if (this.m_cNewPositions[i] != this.m_cOldPositions[i])
                {
                    bMoved = true;
                }

                this.m_cNewOrientations[i] = new RHQuaternion(instance.Orientation.X, instance.Orientation.Y,
                    instance.Orientation.Z, instance.Orientation.W);

                if (this.m_cNewOrientations[i] != this.m_cOldOrientations[i])
                {
                    bMoved = true;
                }
            }

            return bMoved;
        }

        /// <summary>
        /// Returns false only when an OnUndoStarting handler sets Cancel; the instances are then
        /// left untouched.
        /// </summary>
        public bool Undo()
        {
            if (this.OnUndoStarting != null)
            {
                System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
                this.OnUndoStarting(this, args);
                if (args.Cancel)
                {
                    return false;
                }
            }

            for (int i = 0; i < this.m_cInstances.Count; ++i)
            {
                INWN2SituatedInstance instance = this.m_cInstances[i] as INWN2SituatedInstance;
                instance.PositionNoSnap = (Vector3Ser)this.m_cOldPositions[i];
                instance.Orientation = this.m_cOldOrientations[i];
            }

            if (this.OnUndo != null)
            {
                this.OnUndo(this, System.EventArgs.Empty);
            }

            return true;
        }

        /// <summary>
        /// Same steps as Undo but applies the snapshot taken by FinishAction; a cancel from
        /// OnRedoStarting leaves the instances as they are and returns false.
        /// </summary>
        public bool Redo()
        {
            if (this.OnRedoStarting != null)
            {
                System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
                this.OnRedoStarting(this, args);
                if (args.Cancel)
                {
                    return false;
                }
            }

            for (int i = 0; i < this.m_cInstances.Count; ++i)
            {
                INWN2SituatedInstance instance = this.m_cInstances[i] as INWN2SituatedInstance;
                instance.PositionNoSnap = (Vector3Ser)this.m_cNewPositions[i];
                instance.Orientation = this.m_cNewOrientations[i];
            }

            if (this.OnRedo != null)
            {
                this.OnRedo(this, System.EventArgs.Empty);
            }

            return true;
        }
    }
}
