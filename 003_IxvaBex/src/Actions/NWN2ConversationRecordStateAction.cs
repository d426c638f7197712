/*
 * Snapshots a conversation's data so that one edit can be undone and redone. The constructor
 * deep-copies the current data as the before state. After the edit, RecordModifiedState must be
 * called to copy the after state. Undo and Redo then assign a fresh clone of the matching snapshot
 * back to the conversation, so later edits to the live data cannot alter the stored snapshots.
 */
using System;
using System.ComponentModel;

using IxvaBex.NWN2.Data.ConversationData;

using DaltaVex.Utils;
using DaltaVex.Actions;

namespace IxvaBex.Actions
{
	/// <summary>
	/// Action for recording changes to the game conversation.
	/// </summary>
	public class NWN2ConversationRecordStateAction : IEditAction
	{
		private NWN2.Data.NWN2GameConversation m_cConversation;
		private NWN2GameConversationData m_cConversationDataBefore;
		private NWN2GameConversationData m_cConversationDataAfter;

		#region IEditAction Implementation
		#region Properties
		public bool CanUndo
		{
			get
			{
				try
				{
					// Once Dispose has cleared the reference this throws, and the catch turns that
					// into false.
					return m_cConversation.Loaded;
				}
				catch (Exception)
				{
				}
				return false;
			}
		}
		public bool CanRedo
		{
			get
			{
				try
				{
					return m_cConversation.Loaded;
				}
				catch (Exception)
				{
				}
				return false;
			}
		}
		#endregion
		public event EventHandler OnUndo;

		public event EventHandler OnRedo;

		public event CancelEventHandler OnUndoStarting;

		public event CancelEventHandler OnRedoStarting;
		#endregion

		#region Member Functions
		public NWN2ConversationRecordStateAction(NWN2.Data.NWN2GameConversation cConv)
		{
			m_cConversation = cConv;
			m_cConversationDataBefore = CommonUtils.SerializationClone(cConv.ConversationData) as NWN2GameConversationData;
		}

		public void RecordModifiedState()
		{
			m_cConversationDataAfter = CommonUtils.SerializationClone(m_cConversation.ConversationData) as NWN2GameConversationData;
		}

		#region IEditAction Implementation
		public void Dispose()
		{
			m_cConversation = null;
			m_cConversationDataBefore = null;
			m_cConversationDataAfter = null;
		}

		public bool Undo()
		{
			if(OnUndoStarting != null)
			{
				// Starts uncancelled, and any OnUndoStarting handler may set Cancel to stop the
				// undo before any data changes.
				CancelEventArgs cArgs = new CancelEventArgs(false);
				OnUndoStarting(this, cArgs);
				if(cArgs.Cancel)
					return false;
			}
			try
			{
				m_cConversation.ConversationData = CommonUtils.SerializationClone(m_cConversationDataBefore) as NWN2GameConversationData;
				if( OnUndo != null )
					OnUndo(this, EventArgs.Empty);
			}
			catch (Exception)
			{
			}
			// Returns false only on cancellation. An exception while restoring or inside OnUndo is
			// caught, and true is still returned.
			return true;
		}

		public bool Redo()
		{
			if(OnRedoStarting != null)
			{
				CancelEventArgs cArgs = new CancelEventArgs(false);
				OnRedoStarting(this, cArgs);
				if(cArgs.Cancel)
					return false;
			}
			try
			{
				m_cConversation.ConversationData = CommonUtils.SerializationClone(m_cConversationDataAfter) as NWN2GameConversationData;
				if(OnRedo != null)
					OnRedo(this, EventArgs.Empty);
			}
			catch (Exception)
			{
			}
			return true;
		}
		#endregion
		#endregion
	}
}
