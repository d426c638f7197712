/*
 * Wraps a terrain edit as an undoable action that drives the display manager's terrain undo for
 * one scene. RecordModifiedState pushes a state and raises a per-scene counter. Undo steps back
 * only while that counter is above zero, and Redo steps forward only if this action's own Undo
 * really stepped back.
 */
using System;
using DaltaVex.Actions;
using DaltaVex.NetDisplay;
using System.Runtime.CompilerServices;
using IxvaBex.NWN2.NetDisplay;

namespace IxvaBex.Actions
{
    public class NWN2TerrainAction : IEditAction
    {
        private NetDisplayScene m_cScene;

        private sealed class SceneSteps
        {
            public int Undoable;
        }
        /// <summary>
        /// Counter shared by every action on the same scene; the weak table does not keep a scene
        /// alive, and its entry goes once the scene is collected.
        /// </summary>
        private static readonly ConditionalWeakTable<NetDisplayScene, SceneSteps> ms_cSteps
            = new ConditionalWeakTable<NetDisplayScene, SceneSteps>();

        private bool m_bUndoSent;
        private static int RendererSteps { get { return RendererPatch.TerrainUndoStates; } }
        public bool CanUndo
        {
            get { return true; }
        }

        public bool CanRedo
        {
            get { return true; }
        }

        public event EventHandler OnUndo;

        public event EventHandler OnRedo;

        public event System.ComponentModel.CancelEventHandler OnUndoStarting;
        public event System.ComponentModel.CancelEventHandler OnRedoStarting;

        public NWN2TerrainAction(NetDisplayScene cScene)
        {
            this.m_cScene = cScene;
        }

        public void RecordModifiedState()
        {
            NWN2NetDisplayManager.Instance.TerrainUndo(m_cScene, true, false);
            SceneSteps steps = ms_cSteps.GetOrCreateValue(m_cScene);
            // Capped at the renderer's stored state count: with RendererSteps at 3, four records
            // leave Undoable at 3, so a fourth undo sends nothing.
            steps.Undoable = Math.Min(steps.Undoable + 1, RendererSteps);
        }

        public void Dispose()
        {
        }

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

            SceneSteps steps = ms_cSteps.GetOrCreateValue(m_cScene);
            // Remembered so Redo only redoes a step this Undo really sent; even when nothing is
            // sent, OnUndo still fires and true is returned.
            m_bUndoSent = steps.Undoable > 0;
            if (m_bUndoSent)
            {
                steps.Undoable -= 1;
                NWN2NetDisplayManager.Instance.TerrainUndo(m_cScene, false, false);
            }

            if (this.OnUndo != null)
            {
                this.OnUndo(this, System.EventArgs.Empty);
            }

            return true;
        }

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

            if (m_bUndoSent)
            {
                ms_cSteps.GetOrCreateValue(m_cScene).Undoable += 1;
                NWN2NetDisplayManager.Instance.TerrainUndo(m_cScene, false, true);
            }

            if (this.OnRedo != null)
            {
                this.OnRedo(this, System.EventArgs.Empty);
            }

            return true;
        }
    }
}
