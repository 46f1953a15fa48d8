/*
 * Node whose value is a sequence of integers. Eval computes the start and end subtrees in that
 * order and passes both to the supplied function, which RangeParser uses to build consecutive
 * runs. ToString shows the two ends joined by " ~ ".
 */
using System;
using System.Collections.Generic;

namespace SyneRix.Evaluator.Range
{
    public class NodeRange : Node<IEnumerable<int>>
    {
        private readonly Node<int> start;
        private readonly Node<int> end;
        private readonly Func<int, int, IEnumerable<int>> op;

        public NodeRange(Node<int> start, Node<int> end, Func<int, int, IEnumerable<int>> op)
        {
            this.start = start;
            this.end = end;
            this.op = op;
        }

        public override IEnumerable<int> Eval(IContext ctx)
        {
            int s = this.start.Eval(ctx);
            int e = this.end.Eval(ctx);

            return this.op(s, e);

        }

        public override string ToString()
        {
            return $"{start} ~ {end}";
        }
    }
}
