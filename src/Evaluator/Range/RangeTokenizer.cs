/*
 * Splits range text into start and end pieces: '~' becomes Seperator, and any other run of
 * characters up to the next '~' or end becomes one Number token holding raw text. Leading
 * whitespace is skipped, but inner and trailing spaces are kept: " 1 + 2 ~5" gives "1 + 2 ", then
 * '~', then "5".
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SyneRix.Evaluator.Range
{
    public class RangeTokenizer : Tokenizer<RangeToken>
    {
        public string Number { get; set; }

        public RangeTokenizer(TextReader reader) : base(reader)
        {
            NextToken();
        }

        public override void NextToken()
        {
            while(char.IsWhiteSpace(this.CurrentChar))
            {
                this.NextChar();
            }

            switch(CurrentChar)
            {
                case '\0':
                    {
                        // Does not advance at end of input, so further calls keep returning EOF.
                        this.Token = RangeToken.EOF;
                        break;
                    }
                case '~':
                    {
                        this.NextChar();
                        this.Token = RangeToken.Seperator;
                        break;
                    }
                default:
                    {
                        var sb = new StringBuilder();
                        while(CurrentChar != '\0' && CurrentChar != '~')
                        {
                            sb.Append(CurrentChar);
                            this.NextChar();
                        }

                        this.Number = sb.ToString();
                        this.Token = RangeToken.Number;
                        break;
                    }
            }
        }
    }
}
