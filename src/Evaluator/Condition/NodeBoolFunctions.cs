/*
 * Boolean nodes for the evaluator: each evaluates its child nodes against the same context and
 * passes the results to a delegate supplied at construction, so the node fixes the number of
 * operands and the delegate fixes the operation.
 */
namespace SyneRix.Evaluator.Condition
{
    public class NodeBoolRange : Node<bool>
    {
        public NodeBoolRange(Node<int> a, Node<int> b, Node<int> c, System.Func<int, int, int, bool> op)
        {
            this.a = a;
            this.b = b;
            this.c = c;
            this.op = op;
        }

        /// <summary>
        /// All three operands are evaluated in the order a, b, c before op runs; with an op such as
        /// (v, lo, hi) =&gt; lo &lt;= v &amp;&amp; v &lt;= hi and values 5, 1, 10 the result is
        /// true.
        /// </summary>
        public override bool Eval(IContext ctx)
        {
            int value1 = a.Eval(ctx);
            int value2 = b.Eval(ctx);
            int value3 = c.Eval(ctx);

            return op.Invoke(value1, value2, value3);
        }

        private readonly Node<int> a;
        private readonly Node<int> b;
        private readonly Node<int> c;
        private readonly System.Func<int, int, int, bool> op;
    }

    public class NodeConjuction : Node<bool>
    {
        public NodeConjuction(Node<bool> lhs, Node<bool> rhs, System.Func<bool, bool, bool> op)
        {
            this.lhs = lhs;
            this.rhs = rhs;
            this.op = op;
        }

        /// <summary>
        /// Both sides are evaluated before op is called, so there is no short-circuit: with an
        /// and-op and a false lhs, rhs still runs and any exception from it still escapes.
        /// </summary>
        public override bool Eval(IContext ctx)
        {
            bool lhsValue = lhs.Eval(ctx);
            bool rhsValue = rhs.Eval(ctx);

            return op.Invoke(lhsValue, rhsValue);
        }

        private readonly Node<bool> lhs;
        private readonly Node<bool> rhs;
        private readonly System.Func<bool, bool, bool> op;
    }

    class NodeNegation : Node<bool>
    {
        public NodeNegation(Node<bool> rhs, System.Func<bool, bool> op)
        {
            this.rhs = rhs;
            this.op = op;
        }

        /// <summary>
        /// The delegate alone decides the result, so this node negates only when op does, e.g. b
        /// =&gt; !b.
        /// </summary>
        public override bool Eval(IContext ctx)
        {
            bool rhsValue = rhs.Eval(ctx);

            return op.Invoke(rhsValue);
        }

        private readonly Node<bool> rhs;
        private readonly System.Func<bool, bool> op;
    }
}
