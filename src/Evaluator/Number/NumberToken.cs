namespace SyneRix.Evaluator.Number
{
    /// <summary>
    /// Token kinds for numeric expressions: operators, parentheses, variables and number literals.
    /// </summary>
    public enum NumberToken
    {
        EOF,
        Add, Subtract, Multiply, Divide, Modular, And, Or,
        OpenParens, CloseParens,
        Variable,
        Number
    }
}
