/*
 * Integer node that evaluates its single operand and applies the supplied function; ToString
 * always prints it as a negation.
 */
using System;

namespace SyneRix.Evaluator.Number
{
	internal class NodeUnary : Node<int>
	{
		private readonly Node<int> rhs;

		private readonly Func<int, int> op;

		public NodeUnary(Node<int> rhs, Func<int, int> op)
		{
			this.rhs = rhs;
			this.op = op;
		}

		public override int Eval(IContext ctx)
		{
			int arg = rhs.Eval(ctx);
			return op(arg);
		}

		public override string ToString()
		{
			return $"-({rhs})";
		}
	}
}
