/*
 * Records changes to a fog pair's FarClip through PropertyChangeAction, then drives the shared
 * ActionManager.Manager to undo and redo them, checking the property after each step. Each test
 * switches the manager to its own context first. It removes that context in a finally block, so a
 * failed assertion leaves nothing behind in the manager the other tests use.
 */
using System.ComponentModel;
using DaltaVex.Actions;
using DaltaVex.Utils;
using Xunit;

namespace DaltaVex.Tests
{
	public class ActionTests
	{
		[Fact]
		public void PropertyChangeUndoneAndRedone()
		{
			FogPair cFog = new FogPair();
			ActionManager.Manager.SwitchContext( cFog );
			try
			{
				PropertyDescriptor cProperty = TypeDescriptor.GetProperties( cFog )["FarClip"];
				float fOld = cFog.FarClip;
				cFog.FarClip = 500.0f;
				// The property is set before the change is recorded, and the handler gets the old
				// and new values as a property grid reports them.
				PropertyChangeAction.HandlePropertyGridValueChangedDirect( new object[] { cFog }, cProperty, fOld, 500.0f );

				Assert.True( ActionManager.Manager.HasUndoAction );
				ActionManager.Manager.UndoAction();
				Assert.Equal( fOld, cFog.FarClip );
				Assert.True( ActionManager.Manager.HasRedoAction );
				ActionManager.Manager.RedoAction();
				Assert.Equal( 500.0f, cFog.FarClip );
			}
			finally
			{
				ActionManager.Manager.RemoveContext( cFog );
			}
		}

		[Fact]
		public void HistoryKeepsRegisteredCountAndNewChangeDropsRedo()
		{
			FogPair cFog = new FogPair();
			ActionManager.Manager.RegisterUndoCountForType( typeof(FogPair), 2 );
			ActionManager.Manager.SwitchContext( cFog );
			try
			{
				PropertyDescriptor cProperty = TypeDescriptor.GetProperties( cFog )["FarClip"];
				foreach( float fNew in new float[] { 1, 2, 3 } )
				{
					float fOld = cFog.FarClip;
					cFog.FarClip = fNew;
					PropertyChangeAction.HandlePropertyGridValueChangedDirect( new object[] { cFog }, cProperty, fOld, fNew );
				}
				// With a limit of two, only the last two of the changes 1, 2, 3 are kept. Two
				// undos go from 3 to 2 to 1, and then no undo is left.
				ActionManager.Manager.UndoAction();
				ActionManager.Manager.UndoAction();
				Assert.Equal( 1.0f, cFog.FarClip );
				Assert.False( ActionManager.Manager.HasUndoAction );

				ActionManager.Manager.RedoAction();
				cFog.FarClip = 9.0f;
				// After the redo FarClip is 2, hence the old value 2. A new change then drops the
				// redo that was still waiting.
				PropertyChangeAction.HandlePropertyGridValueChangedDirect( new object[] { cFog }, cProperty, 2.0f, 9.0f );
				Assert.False( ActionManager.Manager.HasRedoAction );
			}
			finally
			{
				ActionManager.Manager.RemoveContext( cFog );
			}
		}
	}
}
