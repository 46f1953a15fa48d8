/*
 * Parses "start" or "start~end" into a NodeRange whose ends are integer expressions parsed by
 * NumberParser. RangeTokenizer supplies each end as raw text, and ParseExpression requires the
 * input to end after one range, so "1~2~3" throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SyneRix.Evaluator.Number;

namespace SyneRix.Evaluator.Range
{
    public class RangeParser
    {
        private readonly RangeTokenizer tokenizer;
        public RangeParser(RangeTokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
        }

        public Node<IEnumerable<int>> ParseExpression()
        {
            var exp = this.ParseRange();
            if (this.tokenizer.Token != RangeToken.EOF)
            {
                throw new SyntaxException("RangeParser", "Unexpected characters at end of expression");
            }
            return exp;
        }

        private Node<IEnumerable<int>> ParseRange()
        {
            var startNode = this.ParseNumber();
            // A lone value yields a one-element sequence. startNode serves as both ends, so it is
            // evaluated twice on each Eval.
            if (this.tokenizer.Token == RangeToken.EOF)
            {
                return new NodeRange(startNode, startNode, (s, e) => Enumerable.Range(s, 1));
            }
            else if (this.tokenizer.Token != RangeToken.Seperator)
            {
                throw new SyntaxException("RangeParser", $"Unexpect token: {this.tokenizer.Token}");
            }

            //~
            this.tokenizer.NextToken();

            // Missing text after '~', as in "3~", fails in ParseNumber on the EOF token.
            var endNode = this.ParseNumber();

            // The count is e - s + 1, inclusive at both ends: "2~5" gives 2, 3, 4, 5 and "5~4"
            // gives nothing. When end is below start minus one the count is negative, and
            // Enumerable.Range throws ArgumentOutOfRangeException during Eval.
            return new NodeRange(startNode, endNode, (s, e) => Enumerable.Range(s, e - s + 1));
        }

        private Node<int> ParseNumber()
        {
            if (this.tokenizer.Token == RangeToken.Number)
            {
                // The token text may be any integer expression, for example "n+1~n*2".
                var node = NumberParser.Parse(tokenizer.Number);
                this.tokenizer.NextToken();
                return node;
            }

            throw new SyntaxException("RangeParser", $"Unexpect token: {this.tokenizer.Token}");
        }

        public static Node<IEnumerable<int>> Parse(string str)
        {
            return RangeParser.Parse(new RangeTokenizer(new StringReader(str)));
        }

        public static Node<IEnumerable<int>> Parse(RangeTokenizer tokenizer)
        {
            var parser = new RangeParser(tokenizer);
            return parser.ParseExpression();
        }
    }
}
