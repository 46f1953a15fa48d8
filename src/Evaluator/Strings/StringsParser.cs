/*
 * Turns separator-delimited text into a NodeStrings list; StringsTokenizer does the splitting and
 * escaping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SyneRix.Evaluator.Strings
{
    public class StringsParser
    {
        private readonly StringsTokenizer tokenizer;

        public StringsParser(StringsTokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
        }

        public Node<IEnumerable<string>> ParseExpression()
        {
            var exp = this.ParseValues();
            if (this.tokenizer.Token != StringsToken.EOF)
            {
                throw new SyntaxException("StringsParser", "Unexpected characters at end of expression");
            }
            return exp;
        }

        /// <summary>
        /// A separator closes the current item and the end closes the last, so n separators give n
        /// + 1 items. "a,,b" gives "a", "", "b"; "a," gives "a", ""; empty input gives one empty
        /// item.
        /// </summary>
        public Node<IEnumerable<string>> ParseValues()
        {
            var strings = new List<string>();
            string tempString = "";

            while(true)
            {
                if (this.tokenizer.Token == StringsToken.Seperator)
                {
                    strings.Add(tempString);
                    tempString = "";
                } else if (this.tokenizer.Token == StringsToken.Value)
                {
                    // A value replaces rather than appends, because the tokenizer delivers a whole
                    // item as one Value token.
                    tempString = this.tokenizer.String;
                } else
                {
                    strings.Add(tempString);

                    break;
                }

                this.tokenizer.NextToken();
            }

            return new NodeStrings(strings.ToArray());
        }

        /// <summary>
        /// With includeEscape the backslashes stay in the items, but in either mode an escaped
        /// separator does not split.
        /// </summary>
        public static Node<IEnumerable<string>> Parse(string str, char seperator, bool includeEscape = false)
        {
            return StringsParser.Parse(new StringsTokenizer(new StringReader(str), seperator, includeEscape));
        }

        public static Node<IEnumerable<string>> Parse(StringsTokenizer tokenizer)
        {
            var parser = new StringsParser(tokenizer);
            return parser.ParseExpression();
        }
    }
}
