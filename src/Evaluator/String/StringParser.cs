/*
 * Builds a Node<string> tree from template text that mixes literal text, "{expr:format}" numbers,
 * "[name]" and "[name,index]" variables, and "(condition?then:else)" choices. ParseString
 * concatenates leaves until a given end token. ParseTernary parses the condition with
 * ConditionParser and the branches with ParseString bounded by ':' and ')', so choices can nest.
 * Number expressions and array indices go to NumberParser. The shared StringTokenizer holds the
 * next unconsumed token and overwrites its text properties on every NextToken.
 */
using SyneRix.Evaluator.Condition;
using SyneRix.Evaluator.Number;
using System;
using System.IO;

namespace SyneRix.Evaluator.String
{
    public class StringParser
    {
        private readonly StringTokenizer tokenizer;

        public StringParser(StringTokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
        }

        private Node<string> ParseExpression()
        {
            // Outside a choice, an unescaped ':' or ')' arrives as its own token, reaches
            // ParseLeaf's default branch and throws from ParseTernary; write "\:" or "\)" for
            // literal ones.
            var exp = this.ParseString(StringToken.EOF);
            if (this.tokenizer.Token != StringToken.EOF)
            {
                throw new SyntaxException("StringParser", "Unexpected characters at end of expression");
            }
            return exp;
        }

        /// <summary>
        /// Collects leaves left to right into nested NodeConcatString nodes. With end TernaryColon,
        /// the then-branch of "(c?a{x}b:z)" becomes ("a" + x) + "b" and stops at ':'.
        /// </summary>
        private Node<string> ParseString(StringToken end = StringToken.EOF)
        {
            Node<string> lhs = this.ParseLeaf(end);

            while (true)
            {
                // Stopping at EOF as well lets the caller report a missing ':' or ')'; ParseLeaf
                // would otherwise keep returning an empty string without consuming anything.
                if (tokenizer.Token == end || tokenizer.Token == StringToken.EOF)
                    break;

                // The inner ParseLeaf uses the default end EOF; the loop test has already ruled
                // out the end token, and a nested choice consumes its own ':' and ')'.
                lhs = new NodeConcatString(lhs, ParseLeaf(), (a, b) => a + b);
            }

            return lhs;
        }

        private Node<string> ParseTernary()
        {
            if (this.tokenizer.Token != StringToken.Ternary)
            {
                throw new SyntaxException("StringParser", $"Unexpect token: {this.tokenizer.Token}, Expected {StringToken.Ternary}");
            }
            // The Ternary token carries the condition text between '(' and '?'. It is parsed with
            // the default variable "value", so "(1~3?low:high)" gives "low" when value is 2.
            Node<bool> condition = ConditionParser.Parse(tokenizer.Identifier);

            //?
            tokenizer.NextToken();

            Node<string> leftExp = this.ParseString(StringToken.TernaryColon);

            if (this.tokenizer.Token != StringToken.TernaryColon)
            {
                throw new SyntaxException("StringParser", $"Unexpect token: {this.tokenizer.Token}, Expected {StringToken.TernaryColon}" );
            }

            //:
            this.tokenizer.NextToken();
            // The else-branch runs to the first CloseParens token at this level; a ')' belonging
            // to a nested choice has already been consumed by that choice's ParseTernary.
            var rightExp = this.ParseString(StringToken.CloseParens);

            if (this.tokenizer.Token != StringToken.CloseParens)
            {
                throw new SyntaxException("StringParser", $"Unexpect token: {this.tokenizer.Token}, Expected { StringToken.CloseParens}");
            }

            this.tokenizer.NextToken();

            return new NodeTernary(condition, leftExp, rightExp, (c, a, b) => c ? a : b);
        }

        private Node<string> ParseLeaf(StringToken end = StringToken.EOF)
        {
            // An empty position, as in "(c?:b)" or an empty template, becomes the empty string
            // without consuming a token.
            if (tokenizer.Token == end || tokenizer.Token == StringToken.EOF)
            {
                return new NodeString(string.Empty);
            }

            switch (tokenizer.Token)
            {
                case StringToken.String:
                    {
                        var str = this.tokenizer.String;
                        this.tokenizer.NextToken();

                        return new NodeString(str);
                    }
                case StringToken.NumberExpression:
                    {
                        // Identifier and Format are read before NextToken replaces them;
                        // "{level:D2}" with level 5 evaluates to "05".
                        Node<int> exp = NumberParser.Parse(tokenizer.Identifier);
                        var formatExp = new NodeString(tokenizer.Format);
                        this.tokenizer.NextToken();

                        return new NodeNumberFormatString(formatExp, exp);
                    }
                case StringToken.StringVariable:
                    {
                        var name = tokenizer.Identifier;
                        this.tokenizer.NextToken();
                        return new NodeStringVariable(name);
                    }
                case StringToken.StringArrayVariable:
                    {
                        var name = tokenizer.Identifier;
                        // The index text is parsed before NextToken, so "[names, i+1]" looks up
                        // element i+1 of names.
                        Node<int> index = NumberParser.Parse(this.tokenizer.ArrayIndex);
                        this.tokenizer.NextToken();
                        return new NodeStringArray(name, index);
                    }
                default:
                    return ParseTernary();
            }
        }

        public static Node<string> Parse(string str)
        {
            return StringParser.Parse(new StringTokenizer(new StringReader(str)));
        }

        public static Node<string> Parse(StringTokenizer tokenizer)
        {
            var parser = new StringParser(tokenizer);
            return parser.ParseExpression();
        }
    }


}
