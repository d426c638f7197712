using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace DaltaVex.Actions
{
    /// <summary>
    /// Manages the gathering of data from which to form an undo/redo
    /// history with regards to a change in properties.  The code here
    /// is for use with a property grid that has a restriction that all
    /// items in the property list (such as "traits") must be basic
    /// value-type objects or implement a class that is a type converter
    /// for the type with which it is to be displayed in the property grid. 
	/// It's recommended that the latter be chosen when implementing by hand.
    /// This action fires off when changes in items in the property grid
    /// occur.
    /// </summary>
    public class PropertyChangeAction : IEditAction
    {
        public event EventHandler OnUndo;
        public event EventHandler OnRedo;
        public event CancelEventHandler OnUndoStarting;
        public event CancelEventHandler OnRedoStarting; 

        object[] Objects;
        PropertyDescriptor Property;
        object OldValue;
        object NewValue;

        public bool CanUndo
        {
            get { return true; }
        }

        public bool CanRedo
        {
            get { return true; }
        }

        /// <summary>
        /// Associate a particular set of objects and their property with a
        /// set of old and new property values, for use for undo and redo.
        /// </summary>
        /// <param name="oObjects"> The objects that were edited. </param>
        /// <param name="pProperty"> The Property that was edited </param>
        /// <param name="oOld"> The value of the property before editing was completed. </param>
        /// <param name="oNew"> The value of the property after the editing. </param>
        public PropertyChangeAction(object[] oObjects, PropertyDescriptor pProperty, object oOld, object oNew)
        {
            Objects = oObjects;
            Property = pProperty;
            OldValue = oOld;
            NewValue = oNew;
        }

        /// <summary>
        /// Thunk to result in the creation of an action associated with a 
        /// value change in a property grid.
        /// </summary>
        /// <param name="oObject"> Property-grid object that is visualizing the
        /// objects that are targets for the value changed stuff; should be a 
        /// PropertyGrid Control. </param>
        /// <param name="eArgs"> Arguments including the data we actually want. </param>
        public static void HandlePropertyGridValueChanged(object oObject, PropertyValueChangedEventArgs eArgs)
        {
            // The sender must be a PropertyGrid, or pg is null and the call throws. The targets
            // are the grid's selected objects when the event fires.
            PropertyGrid pg = oObject as PropertyGrid;

            // Nothing is recorded when ActionManager.Manager has no current context.
            ActionManager.Manager.AddAction(new PropertyChangeAction(pg.SelectedObjects, eArgs.ChangedItem.PropertyDescriptor, eArgs.OldValue, eArgs.ChangedItem.Value));
        }

        /// <summary>
        /// Thunk to result in the creation of an action associated with a 
        /// value change made outside of a property grid.
        /// </summary>
        /// <param name="oSelectedObjects"> The objects whose property changed. </param>
        /// <param name="cProperty"> The property that changed. </param>
        /// <param name="oOldValue"> The value before the change. </param>
        /// <param name="oNewValue"> The value after the change. </param>
        public static void HandlePropertyGridValueChangedDirect(object[] oSelectedObjects, PropertyDescriptor cProperty, object oOldValue, object oNewValue)
        {
            // Same recording path for changes made outside a grid; the caller supplies both
            // values.
            ActionManager.Manager.AddAction(new PropertyChangeAction(oSelectedObjects, cProperty, oOldValue, oNewValue));
        }

        public void Dispose()
        {
            Objects = null;
            Property = null;
            OldValue = null;
            NewValue = null;
        }
         
        public bool Undo()
        {
            if (OnUndoStarting != null)
            {
                CancelEventArgs e = new CancelEventArgs(false);
                OnUndoStarting(this, e);
                if (e.Cancel == true)
                    return false;
            }
            try
            {
                // Each property is found again by reflection, by name and type on each object's
                // runtime type; the descriptor is not used to set values.
                Type cTypeOfProperty = Property.PropertyType;

                // An empty array sets nothing, but OnUndo still fires.
                if (Objects.GetLength(0) > 0)
                {
                    foreach (object c in Objects)
                    {
                        // GetProperty returns null when no public property matches, and the
                        // resulting exception lands in the catch below.
                        c.GetType().GetProperty(Property.Name, cTypeOfProperty).SetValue(c, OldValue, null);
                    }
                }

                if (OnUndo != null)
                {
                    OnUndo(this, EventArgs.Empty);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public bool Redo()
        {
            if (OnRedoStarting != null)
            {
                CancelEventArgs e = new CancelEventArgs(false);
                OnRedoStarting(this, e);
                if (e.Cancel == true)
                    return false;
            }

            Type cTypeOfProperty = Property.PropertyType;

            try
            {
                foreach (object c in Objects)
                {
                    // Same rules as Undo: reflection by name and type, and a failure skips the
                    // remaining objects and OnRedo.
                    c.GetType().GetProperty(Property.Name, cTypeOfProperty).SetValue(c, NewValue, null);
                }

                if (OnRedo != null)
                {
                    OnRedo(this, EventArgs.Empty);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
