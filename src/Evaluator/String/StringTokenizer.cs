/*
 * Splits template text into tokens for StringParser. NextToken first checks for end of input, ':'
 * and ')', then tries, in order, literal text, a "{...}" number expression, a "[...]" variable and
 * a '(' choice opening, and throws if none matches. Results go to String, Identifier, ArrayIndex
 * and Format, which stay set until overwritten, so the parser must read them before advancing. A
 * backslash makes the next character literal in text, number expressions and conditions.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SyneRix.Evaluator.String
{
    public class StringTokenizer : Tokenizer<StringToken>
    {
        public string String { get; set; }
        public string Identifier { get; set; }
        public string ArrayIndex { get; set; }
        /// <summary>
        /// Composite format for the last number expression; reset to "{0}" at each '{'.
        /// </summary>
        public string Format { get; set; } = "{0}";

        public StringTokenizer(TextReader reader) : base(reader)
        {
            this.NextToken();
        }

        /// <summary>
        /// Characters that end literal text. '?' only closes a choice's condition, so a '?' in
        /// plain text must be escaped or NextToken throws.
        /// </summary>
        private bool IsSpecialChar(char ch)
            => (ch == '{' ||
                ch == '(' ||
                ch == '?' ||
                ch == ':' ||
                ch == ')' ||
                ch == '[');

        /// <summary>
        /// A backslash counts as an escape only when it is not itself escaped, so two backslashes
        /// in a row yield one literal backslash.
        /// </summary>
        private bool IsEscapeChar(char ch, bool prevEscape)
            => ch == '\\' && prevEscape == false;

        /// <summary>
        /// A character continues the run unless it is end of input or an unescaped special
        /// character.
        /// </summary>
        private bool CheckChar(char ch, bool isEscape)
            => (ch != '\0') && (!this.IsSpecialChar(ch) || isEscape);

        /// <summary>
        /// Same test against a single terminator, so inside "{...}" a '(' or ':' does not end the
        /// run.
        /// </summary>
        private bool CheckChar(char ch, char specialChar, bool isEscape)
            => (ch != '\0') && (ch != specialChar || isEscape);

        private bool NextString()
        {
            if (!this.IsSpecialChar(this.CurrentChar))
            {
                var sb = new StringBuilder();
                bool isEscape = false;

                // The escaping backslash is dropped and the character after it is kept whatever it
                // is: "a\{b" becomes "a{b".
                while (this.CheckChar(this.CurrentChar, isEscape))
                {
                    if (!this.IsEscapeChar(this.CurrentChar, isEscape))
                    {
                        sb.Append(this.CurrentChar);
                    }

                    isEscape = this.IsEscapeChar(this.CurrentChar, isEscape);
                    this.NextChar();
                }

                this.String = sb.ToString();
                this.Token = StringToken.String;
                return true;
            }

            return false;
        }

        private bool NextNumberExpression()
        {
            if (this.CurrentChar == '{')
            {
                var sb = new StringBuilder();
                this.NextChar();
                bool isEscape = false;

                // Reads to the first unescaped '}' or end of input; a missing '}' ends the
                // expression at end of input.
                while (this.CheckChar(this.CurrentChar, '}', isEscape))
                {
                    if (!this.IsEscapeChar(this.CurrentChar, isEscape))
                    {
                        sb.Append(this.CurrentChar);
                    }

                    isEscape = this.IsEscapeChar(this.CurrentChar, isEscape);
                    this.NextChar();
                }

                if (this.CurrentChar == '}')
                {
                    this.NextChar();
                }

                this.Identifier = sb.ToString().Trim();

                this.Format = "{0}";
                // Text after ':' becomes the .NET format specifier: "{x*2:D3}" gives Identifier
                // "x*2" and Format "{0:D3}".
                if(this.Identifier.IndexOf(':') != -1)
                {
                    var parts = this.Identifier.Split(':');
                    this.Identifier = parts[0];
                    this.Format = "{0:" + parts[1] + "}";
                }


                this.Token = StringToken.NumberExpression;
                return true;
            }

            return false;
        }

        private bool NextStringVariable()
        {
            // [....]
            if (this.CurrentChar == '[')
            {
                var sb = new StringBuilder();
                // The name ends at ']' or ','; a ',' switches to the array form.
                this.NextChar();
                // MEMO:エスケープ対応してない
                while (this.CurrentChar != ']' && this.CurrentChar != ',' && this.CurrentChar != '\0')
                {
                    sb.Append(this.CurrentChar);
                    this.NextChar();
                }

                // 配列アクセス
                if (CurrentChar == ',')
                {
                    this.NextChar();
                    this.Identifier = sb.ToString().Trim();
                    sb = new StringBuilder();
                    while (this.CurrentChar != ']' && this.CurrentChar != '\0')
                    {
                        sb.Append(this.CurrentChar);
                        this.NextChar();
                    }

                    // Steps over the closing ']'; "[names, i+1]" gives Identifier "names" and
                    // ArrayIndex "i+1".
                    this.NextChar();
                    this.ArrayIndex = sb.ToString().Trim();

                    this.Token = StringToken.StringArrayVariable;
                    return true;
                }

                if (this.CurrentChar == ']')
                {
                    this.NextChar();
                }

                // Plain form: "[ title ]" gives Identifier "title" after trimming.
                this.Identifier = sb.ToString().Trim();
                this.Token = StringToken.StringVariable;
                return true;
            }

            return false;
        }

        private bool NextTernary()
        {
            // (... ? ... : ... )
            if (this.CurrentChar == '(')
            {
                var sb = new StringBuilder();
                this.NextChar();
                bool isEscape = false;

                // The condition runs to the first unescaped '?', so it may hold '~', ',' and
                // parentheses, as in "(1~3,5?a:b)".
                while (this.CheckChar(this.CurrentChar, '?', isEscape))
                {
                    if (!this.IsEscapeChar(this.CurrentChar, isEscape))
                    {
                        sb.Append(this.CurrentChar);
                    }

                    isEscape = this.IsEscapeChar(this.CurrentChar, isEscape);
                    this.NextChar();
                }

                // Without a '?' the text has already been consumed, and NextToken ends in its
                // SyntaxException.
                if (this.CurrentChar != '?')
                {
                    return false;
                }

                this.NextChar();

                // Left untrimmed; ConditionTokenizer skips leading spaces, and NumberParser skips
                // those left in an operand.
                this.Identifier = sb.ToString();

                this.Token = StringToken.Ternary;
                return true;
            }

            return false;
        }

        public override void NextToken()
        {
            if (this.CurrentChar == '\0')
            {
                this.Token = StringToken.EOF;
                return;
            }
            else if (this.CurrentChar == ':') {
                this.Token = StringToken.TernaryColon;
                this.NextChar();
                return;
            }
            else if (this.CurrentChar == ')')
            {
                this.Token = StringToken.CloseParens;
                this.NextChar();
                return;
            }

            if (NextString())
            {
                return;
            }

            if(NextNumberExpression())
            {
                return;
            }

            if(NextStringVariable())
            {
                return;
            }

            if (NextTernary())
            {
                return;
            }

            // Reached for a '?' at the start of a token or for a '(' with no later '?'.
            throw new SyntaxException("StringTokenizer", $"Unexpected character: '{CurrentChar}'");
        }
    }
}
