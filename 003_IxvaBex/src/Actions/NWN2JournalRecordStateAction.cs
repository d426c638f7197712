/*
 * Snapshots a journal's data for one undoable edit, like the conversation action but with two
 * extra steps. The constructor and RecordModifiedState take their snapshots with the journal's
 * event handlers removed, then re-added. After every clone, each entry's Parent is pointed back at
 * the category that holds it in that copy. The constructor records the before state,
 * RecordModifiedState records the after state, and Undo and Redo install a fresh clone of the
 * matching snapshot.
 */
using System;
using System.ComponentModel;

using DaltaVex.Utils;
using DaltaVex.Actions;
using IxvaBex.NWN2.Data.Journal;

namespace IxvaBex.Actions
{
	/// <summary>
	/// Action for recording / undoing changes to the the game journal.
	/// </summary>
	public class NWN2JournalRecordStateAction : IEditAction
	{
		private NWN2.Data.Journal.NWN2Journal m_cJournal;
		private NWN2JournalData m_cJournalDataBefore;
		private NWN2JournalData m_cJournalDataAfter;

		#region IEditAction Implementation
		#region Properties
		public bool CanUndo
		{
			get
			{
				// Unlike the conversation action, availability does not depend on any load state
				// or on Dispose having run.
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
		#endregion

		public event EventHandler OnUndo;

		public event EventHandler OnRedo;

		public event CancelEventHandler OnUndoStarting;

		public event CancelEventHandler OnRedoStarting;
		#endregion

		#region Member Functions
		public NWN2JournalRecordStateAction(NWN2Journal cConv)
		{			
			m_cJournal = cConv;
			// Handlers are detached only while the clone is taken and are reattached at the end of
			// the constructor.
			m_cJournal.RemoveEventHandlers();
			m_cJournalDataBefore = CommonUtils.SerializationClone(cConv.JournalData) as NWN2JournalData;
			foreach (NWN2JournalCategory cCategory in m_cJournalDataBefore.m_cCategories)
			{
				foreach (NWN2JournalEntry cEntry in cCategory.Entries)
				{
					// Re-links each entry to the category object inside this snapshot, so every
					// entry refers to the category that holds it in the same copy.
					cEntry.Parent = cCategory;
				}
			}
			m_cJournal.AddEventHandlers();
		}

		public void RecordModifiedState()
		{
			m_cJournal.RemoveEventHandlers();
			m_cJournalDataAfter = CommonUtils.SerializationClone(m_cJournal.JournalData) as NWN2JournalData;
			foreach (NWN2JournalCategory cCategory in m_cJournalDataAfter.m_cCategories)
			{
				foreach (NWN2JournalEntry cEntry in cCategory.Entries)
				{
					cEntry.Parent = cCategory;
				}
			}
			m_cJournal.AddEventHandlers();
		}

		#region IEditAction Implementation
		public void Dispose()
		{
			m_cJournal = null;
			m_cJournalDataBefore = null;
			m_cJournalDataAfter = null;
		}

		public bool Undo()
		{
			if(OnUndoStarting != null)
			{
				CancelEventArgs cArgs = new CancelEventArgs(false);
				OnUndoStarting(this, cArgs);
				if(cArgs.Cancel)
					return false;
			}
			try
			{
				// Installs a new clone, so the stored before snapshot stays untouched and can be
				// restored again on a later undo.
				m_cJournal.JournalData = CommonUtils.SerializationClone(m_cJournalDataBefore) as NWN2JournalData;
				// The relinking runs on the data the journal now holds, with its event handlers
				// still attached.
				foreach (NWN2JournalCategory cCategory in m_cJournal.JournalData.m_cCategories)
				{
					foreach (NWN2JournalEntry cEntry in cCategory.Entries)
					{
						cEntry.Parent = cCategory;
					}
				}
				if( OnUndo != null )
					OnUndo(this, EventArgs.Empty);
			}
			catch (Exception)
			{
			}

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
				m_cJournal.JournalData = CommonUtils.SerializationClone(m_cJournalDataAfter) as NWN2JournalData;
				foreach (NWN2JournalCategory cCategory in m_cJournal.JournalData.m_cCategories)
				{
					foreach (NWN2JournalEntry cEntry in cCategory.Entries)
					{
						cEntry.Parent = cCategory;
					}
				}
				if( OnRedo != null )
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
