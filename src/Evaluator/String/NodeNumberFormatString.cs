/*
 * Formats an integer expression as text. Eval gets a composite format string from its node, such
 * as "{0}" or "{0:D3}", evaluates the number and calls string.Format. An invalid format raises
 * FormatException only at Eval.
 */
using System;
using SyneRix.Evaluator.Number;

namespace SyneRix.Evaluator.String
{
    public class NodeNumberFormatString : Node<string>
    {
        private readonly Node<string> formatNode;
        private readonly Node<int> argNumber;

        public NodeNumberFormatString(Node<string> formatNode, Node<int> argNumber)
        {
            this.formatNode = formatNode;
            this.argNumber = argNumber;
        }

        public override string Eval(IContext ctx)
        {
            string format = formatNode.Eval(ctx);
            int number = argNumber.Eval(ctx);

            return string.Format(format, number);
        }

        public override string ToString()
        {
            return $"{{Format({formatNode}, {argNumber})}}";
        }

    }
}
