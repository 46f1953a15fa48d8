namespace SyneRix.Evaluator.Range
{
    /// <summary>
    /// Range tokens are only numbers and separators, plus EOF.
    /// </summary>
    public enum RangeToken
    {
        EOF,
        Number,
        Seperator
    }
}
