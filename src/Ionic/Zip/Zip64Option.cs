namespace Ionic.Zip
{
    /// <summary>
    /// An enum that provides the various options that an application can
    /// specify on the use of Zip64 extensions.
    /// </summary>
    public enum Zip64Option
    {
        /// <summary>
        /// Indicates that zip64 extensions will never be used.  
        /// </summary>
        Default = 0,
        
        /// <summary>
        /// see the documentation on <see cref="ZipOption.Default"/>. Same value. 
        /// </summary>
        Never = 0,

        /// <summary>
        /// Request that zip64 extensions be used only as necessary.  The use
        /// of zip64 extensions is dynamic, decided on a
        /// record-by-record basis when writing a zip archive, or at the end
        /// of writing the archive, in the case of <c>ZipOutputStream</c>.
        /// </summary>
        AsNecessary = 1,

        /// <summary>
        /// Indicates that zip64 extensions should be used for all
        /// entries in the zip archive, even when the entry does not 
        /// require zip64 extensions.
        /// </summary>
        Always,
    }
}
