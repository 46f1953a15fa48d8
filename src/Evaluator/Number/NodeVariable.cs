/*
 * Integer leaf whose value is looked up by name in the context at every evaluation; ToString wraps
 * the name in braces.
 */
namespace SyneRix.Evaluator.Number
{
	public class NodeVariable : Node<int>
	{
		private readonly string variableName;

		public NodeVariable(string variableName)
		{
			this.variableName = variableName;
		}

		public override int Eval(IContext ctx)
		{
			return ctx.ResolveNumberVariable(variableName);
		}

		public override string ToString()
		{
			return "{" + variableName + "}";
		}
	}
}
