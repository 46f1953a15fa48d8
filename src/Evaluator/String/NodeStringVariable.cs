/*
 * Leaf that reads a string variable by name through the context's ResolveStringVariable each time
 * Eval runs; ToString prints the name in brackets.
 */
using System;

namespace SyneRix.Evaluator.String
{
    public class NodeStringVariable : Node<string>
    {
        private readonly string variableName;

        public NodeStringVariable(string variableName)
        {
            this.variableName = variableName;
        }

        public override string Eval(IContext ctx)
            => ctx.ResolveStringVariable(variableName);

        public override string ToString()
            => $"[{variableName}]";
    }
}
