/*
 * Integer node that evaluates the left operand before the right and combines both results with the
 * supplied function; ToString prints the literal word op between them.
 */
using System;

namespace SyneRix.Evaluator.Number
{
	internal class NodeBinary : Node<int>
	{
		private readonly Node<int> lhs;

		private readonly Node<int> rhs;

		private readonly Func<int, int, int> op;

		public NodeBinary(Node<int> lhs, Node<int> rhs, Func<int, int, int> op)
		{
			this.lhs = lhs;
			this.rhs = rhs;
			this.op = op;
		}

		public override int Eval(IContext ctx)
		{
			int lhs = this.lhs.Eval(ctx);
			int rhs = this.rhs.Eval(ctx);
			return op(lhs, rhs);
		}

		public override string ToString()
		{
			return $"{lhs} op {rhs}";
		}
	}
}
