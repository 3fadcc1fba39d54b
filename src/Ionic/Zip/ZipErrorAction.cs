namespace Ionic.Zip
{
    /// <summary>
    /// Implicit values are Throw 0, Skip 1, Retry 2 and InvokeErrorEvent 3, so Throw is the
    /// default.
    /// </summary>
    public enum ZipErrorAction
    {
        /// <summary>
        /// Throw an exception when an error occurs while zipping.
        /// </summary>
        Throw,

        /// <summary>
        /// Skip the file or directory that encountered the error, and 
        /// continue saving.
        /// </summary>
        /// 
        /// <remarks>
        /// This option is useful when zipping file systems that have
        /// inaccessible files or directories.  This option tells 
        /// System.IO.Compression
        /// to just skip those files and continue.  The caller should check the
        /// FailedEntries collection after calling <see
        /// cref="ZipFile.Save()">ZipFile.Save()</see> to list the
        /// files and directories that were not zipped, and the reasons for 
        /// each.
        /// </remarks>
        Skip,

        /// <summary>
        /// When an error occurs, retry the operation. This is useful when
        /// the error occurs because a file is in use by another application
        /// when System.IO.Compression tries to zip it.
        /// </summary>
        Retry,

        /// <summary>
        /// Invoke the error event. This option may be useful when an
        /// application provides a user interface for handling
        /// errors that occur while zipping. Using this option means that the
        /// caller will handle all errors through the ZipError event.  When
        /// using this option, callers must set <see
        /// cref="ZipFile.SaveProgress" />, and must provide a try/catch within
        /// the SaveProgress callback for the
        /// <c>ZipErrorHandling.ZipError</c> enum. 
        /// </summary>
        InvokeErrorEvent
    }



    /// <summary>
    /// Mirrors Zip64Option value for value: Default and Never are both 0, AsNecessary is 1, and
    /// Always is 2. Casting between the two keeps the meaning, so both must stay in step when
    /// members are added. Because Default and Never share 0, ToString may print either name.
    /// </summary>
    public enum ZipOption
    {
        /// <summary>
        /// see the documentation on <see cref="Ionic.Zip.Zip64Option.Default"/>. Same value. 
        /// </summary>
        Default = 0,
        
        /// <summary>
        /// see the documentation on <see cref="Ionic.Zip.Zip64Option.Never"/>. Same value. 
        /// </summary>
        Never = 0,

        /// <summary>
        /// see the documentation on <see cref="Ionic.Zip.Zip64Option.AsNecessary"/>.  Same value. 
        /// </summary>
        AsNecessary = 1,

        /// <summary>
        /// see the documentation on <see cref="Ionic.Zip.Zip64Option.Always"/>. Same value. 
        /// </summary>
        Always,
    }
}
