/*
 * Chooses between two string subtrees by a boolean condition. Eval evaluates the condition and
 * both branches every time, in that order, before op picks one, so a failing lookup in the
 * unchosen branch still throws. ToString prints "condition ? lhs : rhs".
 */
using System;

namespace SyneRix.Evaluator.String
{
    public class NodeTernary : Node<string>
    {
        private readonly Func<bool, string, string, string> op;
        private readonly Node<bool> condition;
        private readonly Node<string> lhs;
        private readonly Node<string> rhs;

        public NodeTernary(
            Node<bool> cond,
            Node<string> lhs,
            Node<string> rhs,
            Func<bool, string, string, string> op)
        {
            this.condition = cond;
            this.lhs = lhs;
            this.rhs = rhs;
            this.op = op;
        }

        public override string Eval(IContext ctx)
        {
            bool c = this.condition.Eval(ctx);
            string l = this.lhs.Eval(ctx);
            string r = this.rhs.Eval(ctx);

            return this.op(c, l, r);
        }

        public override string ToString()
        {
            return $"{condition} ? {lhs} : {rhs}";
        }
    }
}
