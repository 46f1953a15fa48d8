/*
 * Builds a Node<int> tree from integer expression text by recursive descent over NumberTokenizer
 * tokens. Precedence runs from ParseLogicalOperator ('&' and '|'), through ParseAddSubtract ('+',
 * '-', '%') and ParseMultiplyDivide ('*', '/'), down to ParseUnary and ParseLeaf. Each level loops
 * left to right and calls the next tighter level for its operands. All levels share the tokenizer,
 * which always holds the next unconsumed token.
 */
using System;
using System.IO;

namespace SyneRix.Evaluator.Number
{
    public class NumberParser
    {
        private readonly NumberTokenizer tokenizer;

        public NumberParser(NumberTokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
        }

        /// <summary>
        /// Entry for a full expression; parenthesised groups in ParseLeaf restart at
        /// ParseLogicalOperator, the loosest level.
        /// </summary>
        private Node<int> ParseExpression()
        {
            return this.ParseLogicalOperator();
        }

        /// <summary>
        /// '&amp;' and '|' share the lowest level and group left to right: "8|1&amp;3" is
        /// (8|1)&amp;3 = 9&amp;3 = 1.
        /// </summary>
        private Node<int> ParseLogicalOperator()
        {
            var lhs = this.ParseAddSubtract();
            while (true)
            {
                Func<int, int, int> op;
                switch (this.tokenizer.Token)
                {
                    case NumberToken.And:
                        op = (a, b) => a & b;
                        break;
                    case NumberToken.Or:
                        op = (a, b) => a | b;
                        break;
                    default:
                        op = null;
                        break;
                }

                if (op == null)
                {
                    break;
                }

                this.tokenizer.NextToken();

                var rhs = this.ParseAddSubtract();
                lhs = new NodeBinary(lhs, rhs, op);
            }

            return lhs;
        }

        /// <summary>
        /// '%' sits at this level rather than with '*' and '/', so "7%3*2" is 7%(3*2) = 1 and
        /// "7-5%3" is (7-5)%3 = 2.
        /// </summary>
        private Node<int> ParseAddSubtract()
        {
            var lhs = this.ParseMultiplyDivide();
            while (true)
            {
                Func<int, int, int> op;
                switch (this.tokenizer.Token)
                {
                    case NumberToken.Add:
                        op = (a, b) => a + b;
                        break;
                    case NumberToken.Subtract:
                        op = (a, b) => a - b;
                        break;
                    case NumberToken.Modular:
                        op = (a, b) => a % b;
                        break;
                    default:
                        op = null;
                        break;
                }

                if (op == null)
                {
                    break;
                }

                this.tokenizer.NextToken();
                var rhs = this.ParseMultiplyDivide();
                lhs = new NodeBinary(lhs, rhs, op);
            }

            return lhs;
        }

        /// <summary>
        /// These are int operators: '/' truncates toward zero, so "7/2" is 3 and "-7/2" is -3. A
        /// zero divisor throws DivideByZeroException only when Eval runs.
        /// </summary>
        private Node<int> ParseMultiplyDivide()
        {
            var lhs = this.ParseUnary();

            while (true)
            {
                Func<int, int, int> op;
                switch (this.tokenizer.Token)
                {
                    case NumberToken.Multiply:
                        op = (a, b) => a * b;
                        break;
                    case NumberToken.Divide:
                        op = (a, b) => a / b;
                        break;
                    default:
                        op = null;
                        break;
                }

                if (op == null)
                {
                    break;
                }

                this.tokenizer.NextToken();
                var rhs = this.ParseUnary();
                lhs = new NodeBinary(lhs, rhs, op);
            }

            return lhs;
        }

        /// <summary>
        /// Prefix signs nest by recursion: '+' is dropped and '-' wraps a NodeUnary. So "--5"
        /// evaluates to 5, and "-2*3" is (-2)*3.
        /// </summary>
        private Node<int> ParseUnary()
        {
            switch (tokenizer.Token)
            {
                case NumberToken.Add:
                    {
                        this.tokenizer.NextToken();
                        return this.ParseUnary();
                    }

                case NumberToken.Subtract:
                    {
                        this.tokenizer.NextToken();
                        return new NodeUnary(
                          this.ParseUnary(),
                          a => -a);
                    }
            }

            return this.ParseLeaf();
        }

        private Node<int> ParseLeaf()
        {
            if (tokenizer.Token == NumberToken.Number)
            {
                var node = new NodeNumber(tokenizer.Number);
                this.tokenizer.NextToken();
                return node;
            }
            else if (tokenizer.Token == NumberToken.OpenParens)
            {
                // A group restarts at the loosest level and must end with ')'.
                this.tokenizer.NextToken();
                var exp = this.ParseLogicalOperator();

                if (this.tokenizer.Token != NumberToken.CloseParens)
                {
                    throw new SyntaxException("NumberParser", "Missing close parenthesis");
                }

                this.tokenizer.NextToken();
                return exp;
            }
            else if (tokenizer.Token == NumberToken.Variable)
            {
                // The name is read before NextToken overwrites Identifier. A name directly
                // followed by '(' falls through to the throw below.
                string name = tokenizer.Identifier;
                this.tokenizer.NextToken();
                if (this.tokenizer.Token != NumberToken.OpenParens)
                {
                    return new NodeVariable(name);
                }
            }

            // Reached for any other token, including EOF, so an empty expression throws here.
            throw new SyntaxException("NumberParser", string.Format("Unexpect token: {0}", this.tokenizer.Token));
        }

        /// <summary>
        /// The new tokenizer reads its first token on construction, so parsing can start at once.
        /// </summary>
        public static Node<int> Parse(string str)
        {
            return NumberParser.Parse(new NumberTokenizer(new StringReader(str)));
        }

        public static Node<int> Parse(NumberTokenizer tokenizer)
        {
            var parser = new NumberParser(tokenizer);
            return parser.ParseExpression();
        }
    }
}
