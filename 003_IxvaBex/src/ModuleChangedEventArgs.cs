using IxvaBex.NWN2.Data;

namespace IxvaBex
{
    /// <summary>
    /// Basic class for indicating a module has changed.
    /// </summary>
    public class ModuleChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Set only by the constructor, so every handler of one event sees the same previous
        /// module. It is null when there was none.
        /// </summary>
        private NWN2GameModule m_cOldModule = null;

        /// <summary>
        /// Gets the module being tested sent into the changed event
        /// </summary>
        public NWN2GameModule OldModule
        {
            get
            {
                return m_cOldModule;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ModuleChangedEventArgs class
        /// </summary>
        /// <param name="cOldModule">The previous module selected as active - can and will be null.</param>
        public ModuleChangedEventArgs(NWN2GameModule cOldModule)
        {
            m_cOldModule = cOldModule;
        }
    }
}
