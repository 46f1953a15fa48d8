/*
 * Leaf holding literal text; Eval ignores the context, and ToString returns the same raw text.
 */
using System;

namespace SyneRix.Evaluator.String
{
    public class NodeString : Node<string>
    {
        private readonly string value;
        public NodeString(string value)
        {
            this.value = value;
        }

        public override string Eval(IContext ctx)
            => value;

        public override string ToString()
            => value;
    }
}
