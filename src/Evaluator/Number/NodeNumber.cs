/*
 * Integer literal leaf: evaluation ignores the context and returns the stored number.
 */
namespace SyneRix.Evaluator.Number
{
	internal class NodeNumber : Node<int>
	{
		private readonly int number;

		public NodeNumber(int number)
		{
			this.number = number;
		}

		public override int Eval(IContext ctx)
		{
			return number;
		}

		public override string ToString()
		{
			return number.ToString();
		}
	}
}
