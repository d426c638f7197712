namespace DaltaVex.IO
{
    /// <summary>
    /// InvalidCall means the object does not support that member at all, while BadParameter means
    /// the arguments were wrong.
    /// </summary>
    public enum OEIIOExceptionCause
    {
        /// <summary>
        /// One of the parameters given was bad.
        /// </summary>
        BadParameter,

        /// <summary>
        /// File is already open in another stream.
        /// </summary>
        FileAlreadyOpen,

        /// <summary>
        /// Given directory does not exist.
        /// </summary>
        DirectoryDoesNotExist,

        /// <summary>
        /// This resource is not in the state required for that operation
        /// </summary>
        BadResourceState,

        /// <summary>
        /// This repository is not in the state required for that operation
        /// </summary>
        BadRepositoryState,

        /// <summary>
        /// Called a function that is not supported by this object.
        /// </summary>
        InvalidCall
    };
}
