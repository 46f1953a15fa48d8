/*
 * Base tokenizer that keeps one character of lookahead, loaded by the constructor; once the reader
 * is exhausted CurrentChar stays '\0'. Subclasses implement NextToken and set Token.
 */
using System.IO;

namespace SyneRix.Evaluator
{
	public abstract class Tokenizer<T>
	{
		private readonly TextReader reader;

		protected char CurrentChar;

		public T Token { get; protected set; }

		protected Tokenizer(TextReader reader)
		{
			this.reader = reader;
			NextChar();
		}

		protected void NextChar()
		{
			int character = reader.Read();
			CurrentChar = character >= 0 ? (char)character : '\0';
		}

		public abstract void NextToken();
	}
}
