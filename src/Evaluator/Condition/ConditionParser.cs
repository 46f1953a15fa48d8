/*
 * Turns a condition string into a Node<bool> tree by recursive descent over ConditionTokenizer
 * tokens, and hands each operand's text to NumberParser for the integer sides. ParseExpression
 * enters at ParseNegation, which handles '!' and '('. Anything else goes to ParseLogicalOperator,
 * which joins ParseCondition results with ',' as a logical or. All methods share one tokenizer
 * that sits on the next unconsumed token: each reads Token, calls NextToken to consume it, and
 * leaves the following token for its caller. Ranges and bare values that omit the variable are
 * tested against a variable named by defulatVariableName.
 */
using SyneRix.Evaluator.Number;
using System;
using System.IO;

namespace SyneRix.Evaluator.Condition
{
    class ConditionParser
    {
        private readonly ConditionTokenizer tokenizer;
        public ConditionParser(ConditionTokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
        }

        /// <summary>
        /// Parses the whole input and then requires EOF, so trailing tokens such as an unmatched
        /// ')' raise SyntaxException instead of being ignored.
        /// </summary>
        public Node<bool> ParseExpression(string defulatVariableName)
        {
            var exp = this.ParseNegation(defulatVariableName);
            if (this.tokenizer.Token != ConditionToken.EOF)
            {
                throw new SyntaxException("ConditionParser", $"Unexpect token: {this.tokenizer.Token}");
            }
            return exp;
        }

        private Node<bool> ParseCondition(string defulatVariableName)
        {
            var lhs = this.ParseLeaf();

            // The op is applied as op(lhs, rhs), so "value>3" tests value > 3 with the variable on
            // the left.
            Func<int, int, bool> op;
            switch (this.tokenizer.Token)
            {
                case ConditionToken.Equal:
                    op = (a, b) => a == b;
                    break;
                case ConditionToken.NotEqual:
                    op = (a, b) => a != b;
                    break;
                case ConditionToken.Greater:
                    op = (a, b) => a > b;
                    break;
                case ConditionToken.GreaterThanEqual:
                    op = (a, b) => a >= b;
                    break;
                case ConditionToken.Smaller:
                    op = (a, b) => a < b;
                    break;
                case ConditionToken.SmallerThanEqual:
                    op = (a, b) => a <= b;
                    break;
                default:
                    op = null;
                    break;
            }

            // No comparison operator follows the first operand, so the input is either a range
            // 'a~b' or a bare value, and both are tested against the default variable; "5" alone
            // becomes 5 == value.
            if (op == null)
            {
                
                // 範囲対応
                if (this.tokenizer.Token == ConditionToken.Range)
                {
                    this.tokenizer.NextToken();

                    var rhs = this.ParseLeaf();
                    // Inclusive on both ends: for "1~3" with value 3, 3 >= 1 and not 3 > 3 gives
                    // true, while value 4 gives false.
                    return new NodeBoolRange(lhs, rhs, new NodeVariable(defulatVariableName), (a, b, c) => c >= a && !(c > b));

                }
                
                
                // 変数の省略対応
                return new NodeBoolBinary(lhs, new NodeVariable(defulatVariableName), (a, b) => a == b);
                
            } else
            {
                // Consumes the comparison token; the right side must be another operand, so "a=="
                // or "a==!b" throws from ParseLeaf.
                this.tokenizer.NextToken();
                var rhs = this.ParseLeaf();

                return new NodeBoolBinary(lhs, rhs, op);
            }

        }

        /// <summary>
        /// Builds a left-associative or-chain: "1~3,5" becomes range(1,3) or (5 == value).
        /// </summary>
        private Node<bool> ParseLogicalOperator(string defulatVariableName)
        {
            var lhs = this.ParseCondition(defulatVariableName);
            while (true)
            {

                Func<bool, bool, bool> op = null;
                if (this.tokenizer.Token == ConditionToken.Or)
                {
                    op = (a, b) => a || b;
                }

                if (op == null)
                {
                    break;
                }

                this.tokenizer.NextToken();

                // The right side goes back through ParseNegation, so '!' or '(' may start it;
                // "1,!2" is (1 == value) or not (2 == value).
                var rhs = this.ParseNegation(defulatVariableName);
                lhs = new NodeConjuction(lhs, rhs, op);
            }

            return lhs;
        }

        /// <summary>
        /// '!' negates the condition after it; '(' groups a condition up to its ')'.
        /// </summary>
        private Node<bool> ParseNegation(string defulatVariableName)
        {
            switch (tokenizer.Token)
            {
                case ConditionToken.Negation:
                    {
                        // The negated part is parsed by a recursive ParseNegation that reaches the
                        // or-chain, so "!1,2" negates (1 or 2) as a whole.
                        this.tokenizer.NextToken();
                        return new NodeNegation(
                          this.ParseNegation(defulatVariableName),
                          a => !a);
                    }
                case ConditionToken.OpenParens:
                    {
                        this.tokenizer.NextToken();
                        // The group body may itself hold ',' and nested groups; its matching ')'
                        // must be the very next token after it.
                        var exp = this.ParseNegation(defulatVariableName);
                        if (this.tokenizer.Token != ConditionToken.CloseParens)
                        {
                            throw new SyntaxException("ConditionParser", "Missing close parenthesis");
                        }

                        this.tokenizer.NextToken();
                        return exp;
                    }
            }

            return this.ParseLogicalOperator(defulatVariableName);
        }

        /// <summary>
        /// Reads one operand and parses its raw text as an integer expression. The text may hold
        /// spaces, '&amp;', '|', arithmetic and names, because the tokenizer ends operands only at
        /// its operator characters.
        /// </summary>
        private Node<int> ParseLeaf()
        {
            if(this.tokenizer.Token != ConditionToken.Operand)
            {
                throw new SyntaxException("ConditionParser", $"Unexpect token: {this.tokenizer.Token}");
            }

            // MEMO: 意味的にちょっと不適切
            var exp = NumberParser.Parse(tokenizer.Operand);
            this.tokenizer.NextToken();
            return exp;
        }

        /// <summary>
        /// defulatVariableName defaults to "value", the variable that ranges and bare values
        /// compare against.
        /// </summary>
        public static Node<bool> Parse(string str, string defulatVariableName = "value")
        {
            return ConditionParser.Parse(new ConditionTokenizer(new StringReader(str)), defulatVariableName);
        }

        public static Node<bool> Parse(ConditionTokenizer tokenizer, string defulatVariableName = "value")
        {
            var parser = new ConditionParser(tokenizer);
            return parser.ParseExpression(defulatVariableName);
        }
    }
}
