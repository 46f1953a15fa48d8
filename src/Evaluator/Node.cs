/*
 * Base of typed expression trees; each node computes its value from a context.
 */
namespace SyneRix.Evaluator
{
	public abstract class Node<T>
	{
		public abstract T Eval(IContext ctx);
	}
}
