namespace SyneRix.Evaluator.Strings
{
    /// <summary>
    /// Tokens that split a string list into values and separators.
    /// </summary>
    public enum StringsToken
    {
        EOF,
        Value,
        Seperator
    }
}
