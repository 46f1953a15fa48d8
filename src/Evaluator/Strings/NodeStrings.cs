/*
 * Leaf holding a fixed list of strings. Eval ignores the context and returns the stored sequence
 * itself, and ToString joins the items with ';' whatever separator produced them.
 */
using SyneRix.Evaluator;
using System.Collections.Generic;
using System.Linq;

namespace SyneRix.Evaluator.Strings
{
    public class NodeStrings : Node<IEnumerable<string>>
    {
        private readonly IEnumerable<string> strings;
        public NodeStrings(IEnumerable<string> strings)
        {
            this.strings = strings;
        }

        public override IEnumerable<string> Eval(IContext ctx)
        {
            return this.strings;
        }

        public override string ToString()
        {
            return string.Join(";", strings);
        }
    }
}
