/*
 * Produces Value and Seperator tokens for StringsParser, one item of text per Value token; the
 * constructor reads the first token.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SyneRix.Evaluator.Strings
{
    /// <summary>
    /// Splits text on a single separator character, with backslash escaping. Leading whitespace
    /// other than the separator is skipped before each token.
    /// </summary>
    public class StringsTokenizer : Tokenizer<StringsToken>
    {
        public string String { get; private set; }
        private readonly char seperator;
        private readonly bool includeEscapeChar;
        private readonly bool innerPass;

        public StringsTokenizer(TextReader reader, char seperator, bool includeEscapeChar = false) : base(reader)
        {
            this.seperator = seperator;
            this.includeEscapeChar = includeEscapeChar;
            this.NextToken();
        }

        private bool IsEscapeChar(char ch, bool prevEscape)
            => ch == '\\' && prevEscape == false;

        public override void NextToken()
        {
            // The separator test keeps a whitespace separator such as '\t' from being skipped.
            // Spaces before an item are dropped but trailing ones stay, so "a , b" with ',' gives
            // "a " and "b".
            while (char.IsWhiteSpace(this.CurrentChar) && this.CurrentChar != seperator)
            {
                this.NextChar();
            }

            if (this.CurrentChar == '\0')
            {
                this.Token = StringsToken.EOF;
                return;
            }
            else if (this.CurrentChar == seperator)
            {
                this.Token = StringsToken.Seperator;
                this.NextChar();
            }
            else
            {
                var sb = new StringBuilder();
                bool isEscape = false;

                // An escaped separator stays in the item: "a\,b" gives "a,b", or "a\,b" unchanged
                // when includeEscapeChar is set.
                while (this.CurrentChar != '\0' && ((CurrentChar != seperator) || isEscape || innerPass))
                {
                    if (includeEscapeChar || !this.IsEscapeChar(this.CurrentChar, isEscape))
                    {
                        sb.Append(this.CurrentChar);
                    }

                    // isEscape is updated after the append test, so an escape applies only to the
                    // character that follows it.
                    isEscape = this.IsEscapeChar(this.CurrentChar, isEscape);
                    this.NextChar();
                }

                this.String = sb.ToString();
                this.Token = StringsToken.Value;
            }
        }
    }
}
