namespace DaltaVex.Utils
{
    /// <summary>
    /// Property Change Event tuple.
    /// </summary>
    public class PropertyChangeTuple
    {
        /// <summary>
        /// The object that is being changed.
        /// </summary>
        public object Target;

        /// <summary>
        /// The object that is being used as a source for the change.
        /// </summary>
        public object Template;

        /// <summary>
        /// The name of the property that is being changed.
        /// </summary>
        public string PropertyName;

        /// <summary>
        /// The change type.
        /// </summary>
        public ChangeProcessorChangeType ChangeType;

        /// <summary>
        /// The property's value before the change.
        /// </summary>
        public object OldValue;

        /// <summary>
        /// The property's value after the change.
        /// </summary>
        public object NewValue;

        /// <summary>
        /// Constructor.
        /// 
        /// Populates all public members.
        /// </summary>
        public PropertyChangeTuple(
            object oTarget,
            object oTemplate,
            string sPropertyName,
            ChangeProcessorChangeType eChangeType,
            object oOldValue,
            object oNewValue)
        {
            // Every argument is stored exactly as passed, with no checks. Null is accepted for any
            // reference member, including Target, Template and PropertyName, so consumers of this
            // record must handle null themselves.
            Target = oTarget;
            Template = oTemplate;
            PropertyName = sPropertyName;
            ChangeType = eChangeType;
            OldValue = oOldValue;
            NewValue = oNewValue;
        }
    }
}
