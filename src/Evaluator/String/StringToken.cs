namespace SyneRix.Evaluator.String
{
    /// <summary>
    /// String tokens cover literals, number expressions, string and array variables, and ternaries.
    /// </summary>
    public enum StringToken
    {
        EOF,
        String,
        NumberExpression,
        StringVariable,
        StringArrayVariable,

        Ternary,
        TernaryColon,

        CloseParens
    }
}
