namespace SyneRix
{
    /// <summary> 명령 열거형 </summary>
    public enum Command
    {
        /// <summary>
        /// Kinds of edit command.
        /// </summary>
        Add,
        Modify,
        Delete
    }
}
