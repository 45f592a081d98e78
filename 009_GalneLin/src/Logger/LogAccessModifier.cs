namespace GalneLin.Logger
{
    /// <summary>
    /// Stored as one byte at entry offset 1 (Public = 0, Private = 1, Internal = 2). Renumbering
    /// changes how existing files read.
    /// </summary>
    public enum LogAccessModifier : byte
    {
        /// <summary>
        /// Log entry can be read by any user
        /// </summary>
        Public,
        /// <summary>
        /// Log entry can be read by the user who created the log entry
        /// </summary>
        Private,
        /// <summary>
        /// Log entry available for only same OS user/ machine
        /// </summary>
        Internal
    }
}
