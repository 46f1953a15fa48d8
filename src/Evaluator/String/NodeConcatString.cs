/*
 * Joins two string subtrees. Eval computes the left result, then the right, and passes both to the
 * supplied function, which StringParser uses for plain concatenation. ToString concatenates the
 * children's own ToString output with no separator, so a chain of literals prints as one run of
 * text.
 */
using System;

namespace SyneRix.Evaluator.String
{
    public class NodeConcatString : Node<string>
    {
        private readonly Node<string> lhs;
        private readonly Node<string> rhs;
        private readonly Func<string, string, string> op;

        public NodeConcatString(
            Node<string> lhs,
            Node<string> rhs,
            Func<string, string, string> op)
        {
            this.lhs = lhs;
            this.rhs = rhs;
            this.op = op;
        }

        public override string Eval(IContext ctx)
        {
            string l = this.lhs.Eval(ctx);
            string r = this.rhs.Eval(ctx);

            return this.op(l, r);
        }

        public override string ToString()
        {
            return $"{lhs}{rhs}";
        }
    }
}
