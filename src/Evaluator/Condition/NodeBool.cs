/*
 * Boolean tree nodes: NodeBool returns a fixed value, and NodeBoolBinary compares two integer
 * subtrees with a supplied predicate.
 */
using System;

namespace SyneRix.Evaluator.Condition
{
    public class NodeBool : Node<bool>
    {
        private readonly bool value;

        public NodeBool(bool value)
        {
            this.value = value;
        }

        public override bool Eval(IContext ctx)
            => this.value;
    }

    public class NodeBoolBinary : Node<bool>
    {
        private readonly Node<int> lhs;
        private readonly Node<int> rhs;
        private readonly Func<int, int, bool> op;

        public NodeBoolBinary(Node<int> lhs, Node<int> rhs, Func<int, int, bool> op)
        {
            this.lhs = lhs;
            this.rhs = rhs;
            this.op = op;
        }

        /// <summary>
        /// Evaluates the left side before the right, then hands both to op. An exception from
        /// either subtree, such as a division by zero, is not caught here.
        /// </summary>
        public override bool Eval(IContext ctx)
        {
            int l = this.lhs.Eval(ctx);
            int r = this.rhs.Eval(ctx);

            return this.op(l, r);
        }
    }
}
