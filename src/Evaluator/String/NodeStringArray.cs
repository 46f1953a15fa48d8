/*
 * Leaf that looks up one element of a named string array. Eval evaluates the index subtree on each
 * call and passes the name and index to the context's ResolveStringArray. ToString prints
 * "[name,index]".
 */
using System;
using SyneRix.Evaluator.Number;

namespace SyneRix.Evaluator.String
{
    class NodeStringArray : Node<string>
    {
        private readonly string variableName;
        private readonly Node<int> arrayIndex;

        public NodeStringArray(string variableName, Node<int> arrayIndex)
        {
            this.variableName = variableName;
            this.arrayIndex = arrayIndex;
        }

        public override string Eval(IContext ctx)
            => ctx.ResolveStringArray(variableName, arrayIndex.Eval(ctx));

        public override string ToString()
            => $"[{variableName},{arrayIndex}]";
    }
}
