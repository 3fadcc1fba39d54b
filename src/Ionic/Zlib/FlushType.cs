namespace Ionic.Zlib
{
    /// <summary>
    /// The compression state.
    /// </summary>
    // typically unused (other than as a bookmark of sorts in
    // the code...)
    public enum FlushType
    {
        /// <summary>
        /// No state.
        /// </summary>
        None= 0,
        /// <summary>
        /// Partially finished.
        /// </summary>
        Partial,
        /// <summary>
        /// Finished Sync.
        /// </summary>
        Sync,
        /// <summary>
        /// Finished Full.
        /// </summary>
        Full,
        /// <summary>
        /// Finished.
        /// </summary>
        Finish
    }
}
