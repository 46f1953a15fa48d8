/*
 * Splits condition text into tokens for ConditionParser, keeping the current token in Token and an
 * operand's raw text in Operand. Each NextToken call skips whitespace and matches a one- or
 * two-character operator; otherwise it gathers everything up to the next operator character as one
 * operand. The constructor reads the first token, so a parser can inspect Token right away.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SyneRix.Evaluator.Condition
{
    class ConditionTokenizer : Tokenizer<ConditionToken>
    {
        /// <summary>
        /// Meaningful only while Token is Operand; it keeps its last value while other tokens are
        /// read.
        /// </summary>
        public string Operand { get; private set; }
        public ConditionTokenizer(TextReader reader) : base(reader)
        {
            this.NextToken();
        }

        /// <summary>
        /// Characters that end an operand, with '\0' marking end of input. Spaces and arithmetic
        /// signs do not end it, so "x + 1" stays one operand.
        /// </summary>
        private bool IsConditionOperator(char ch)
            => (ch == '=' ||
                ch == '<' ||
                ch == '>' ||
                ch == '!' ||
                ch == '(' ||
                ch == ')' ||
                ch == '\0' ||
                ch == ',' ||
                ch == '~');

        public override void NextToken()
        {
            while(char.IsWhiteSpace(this.CurrentChar))
            {
                this.NextChar();
            }

            switch(this.CurrentChar)
            {
                case '\0':
                    {
                        Token = ConditionToken.EOF;
                        return;
                    }
                // "==" becomes Equal. A lone '=' is consumed and falls through to operand reading,
                // so "=5" yields the operand "5".
                case '=':
                    {
                        this.NextChar();
                        if(this.CurrentChar == '=')
                        {
                            this.NextChar();
                            this.Token = ConditionToken.Equal;
                            return;
                        }

                        //fail safe
                        break;
                    }
                // '!' alone is Negation and "!=" is NotEqual; the first character is consumed
                // before the second is examined.
                case '!':
                    {
                        this.NextChar();
                        this.Token = ConditionToken.Negation;

                        if(this.CurrentChar == '=')
                        {
                            this.NextChar();
                            this.Token = ConditionToken.NotEqual;
                        }
                        return;
                    }

                // Uses the same one-character lookahead as '!' to tell '>' from ">=".
                case '>':
                    {
                        this.NextChar();

                        this.Token = ConditionToken.Greater;

                        if (this.CurrentChar == '=')
                        {
                            this.NextChar();
                            this.Token = ConditionToken.GreaterThanEqual;
                        }
                        return;
                    }

                case '<':
                    {
                        this.NextChar();
                        this.Token = ConditionToken.Smaller;

                        if (this.CurrentChar == '=')
                        {
                            this.NextChar();
                            this.Token = ConditionToken.SmallerThanEqual;
                        }
                        return;
                    }

                case '(':
                    {
                        this.NextChar();
                        this.Token = ConditionToken.OpenParens;
                        return;
                    }

                case ')':
                    {
                        this.NextChar();
                        this.Token = ConditionToken.CloseParens;
                        return;
                    }

                // ',' separates alternatives and becomes the Or token.
                case ',':
                    {
                        this.NextChar();
                        this.Token = ConditionToken.Or;
                        return;
                    }

                // '~' separates the two ends of an inclusive range.
                case '~':
                    {
                        this.NextChar();
                        this.Token = ConditionToken.Range;
                        return;
                    }
                default:
                    break;
            }

            // Any other character starts an operand. Spaces before the next operator stay in
            // Operand, so "3 ,4" gives "3 ", and NumberParser skips that whitespace.
            var sb = new StringBuilder();

            while(!IsConditionOperator(this.CurrentChar))
            {
                sb.Append(this.CurrentChar);
                this.NextChar();
            }

            this.Operand = sb.ToString();
            this.Token = ConditionToken.Operand;
        }
    }
}
