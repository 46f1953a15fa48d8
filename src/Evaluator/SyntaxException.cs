/*
 * Exception whose message reads "[type] message".
 */
using System;

namespace SyneRix.Evaluator
{
	public class SyntaxException : Exception
	{
		public SyntaxException(string type, string message)
			: base("[" + type + "] " + message)
		{
		}
	}
}
