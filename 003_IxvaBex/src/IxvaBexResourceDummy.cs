namespace IxvaBex
{
    /// <summary>
    /// Dummy class for getting .resx file.
    /// </summary>
    public class IxvaBexResourceDummy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IxvaBexResourceDummy"/> class.
        /// </summary>
        public IxvaBexResourceDummy()
        {
        }
    }
}
