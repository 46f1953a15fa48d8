/*
 * Lists the kinds of token a condition expression is split into, EOF included.
 */
namespace SyneRix.Evaluator.Condition
{
    public enum ConditionToken
    {
        EOF,
        True, False,
        Equal, Greater, GreaterThanEqual, Smaller, SmallerThanEqual, NotEqual, Or,
        Range, Negation,
        Operand,
        OpenParens, CloseParens
    }
}
