/*
 * Splits integer expression text into tokens for NumberParser: single-character operators, decimal
 * or 0x-prefixed hexadecimal literals, and names. The current token is in Token, with a literal's
 * value in Number and a name in Identifier. Each of these keeps its value until the next token of
 * its kind. The constructor reads the first token.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SyneRix.Evaluator.Number
{
    public class NumberTokenizer : Tokenizer<NumberToken>
    {
        public int Number { get; private set; }
        public string Identifier { get; private set; }
        public NumberTokenizer(TextReader reader) : base(reader)
        {
            NextToken();
        }

        private bool IsCharacter(char ch)
            => char.IsLetterOrDigit(CurrentChar) || CurrentChar == '_' || CurrentChar == '$';
        private bool IsHexPrefix(char ch)
            => ch == 'x' || ch == 'X';
        /// <summary>
        /// In hex mode the letters a-f and A-F and 'x' or 'X' also count as digits.
        /// </summary>
        private bool IsNumber(char ch, bool hex)
            => char.IsDigit(ch) ||
            ((hex && ((ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F'))) || (hex && IsHexPrefix(ch)));

        public override void NextToken()
        {
            while(char.IsWhiteSpace(this.CurrentChar))
            {
                NextChar();
            }

            switch (CurrentChar)
            {
                case '\0':
                    Token = NumberToken.EOF;
                    return;
                case '+':
                    this.NextChar();
                    this.Token = NumberToken.Add;
                    return;

                case '-':
                    this.NextChar();
                    this.Token = NumberToken.Subtract;
                    return;

                case '*':
                    this.NextChar();
                    this.Token = NumberToken.Multiply;
                    return;

                case '/':
                    this.NextChar();
                    this.Token = NumberToken.Divide;
                    return;

                case '%':
                    this.NextChar();
                    this.Token = NumberToken.Modular;
                    return;

                case '(':
                    this.NextChar();
                    this.Token = NumberToken.OpenParens;
                    return;

                case ')':
                    this.NextChar();
                    this.Token = NumberToken.CloseParens;
                    return;

                case '&':
                    this.NextChar();
                    this.Token = NumberToken.And;
                    return;

                case '|':
                    this.NextChar();
                    this.Token = NumberToken.Or;
                    return;

                default:
                    // Digits are tried before names, so a name cannot start with a digit: "12ab"
                    // reads as the number 12 followed by the name "ab".
                    if (char.IsDigit(CurrentChar))
                    {
                        StringBuilder sb = new StringBuilder();
                        bool firstNumberZero = CurrentChar == '0';

                        sb.Append(CurrentChar);
                        this.NextChar();

                        // Hex mode needs a leading '0' immediately followed by 'x' or 'X'. The
                        // prefix stays in the text, which Convert.ToInt32 accepts with base 16, so
                        // "0x1F" gives 31.
                        var isHex = firstNumberZero && IsHexPrefix(CurrentChar);
                        while (IsNumber(CurrentChar, isHex))
                        {
                            sb.Append(CurrentChar);
                            NextChar();

                        }

                        // Convert.ToInt32 throws OverflowException for a decimal literal above
                        // int.MaxValue. In base 16, up to eight hex digits are read as a 32-bit
                        // pattern, so "0xFFFFFFFF" gives -1.
                        Number = Convert.ToInt32(sb.ToString(), isHex ? 16 : 10);
                        this.Token = NumberToken.Number;

                    } else if(IsCharacter(this.CurrentChar))
                    {
                        // Name characters are letters, digits, '_' and '$', so "$hp_2" is one
                        // Identifier.
                        var sb = new StringBuilder();
                        while (IsCharacter(this.CurrentChar))
                        {
                            sb.Append(this.CurrentChar);
                            this.NextChar();
                        }

                        Identifier = sb.ToString();
                        Token = NumberToken.Variable;

                    } else
                    {
                        // Any other character, such as '^' or '=', stops tokenizing with a
                        // SyntaxException.
                        throw new SyntaxException("NumberTokenizer",string.Format("Unexpected character: '{0}'", this.CurrentChar));
                    }

                    break;
            }
        }
    }
}
