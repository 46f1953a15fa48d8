/*
 * Bundles a repeat count, a group count and a string-valued evaluator node used as the display
 * format; the constructor only stores them.
 */
namespace SyneRix.Config
{
    public class CollectionInfo
    {
        public int RepeatCount { get; set; }
        public int GroupCount { get; set; }
        public Evaluator.Node<string> DisplayItemFormat { get; set; }

        public CollectionInfo(int repeatCount, int groupCount, Evaluator.Node<string> displayItemFormat)
        {
            RepeatCount = repeatCount;
            GroupCount = groupCount;
            DisplayItemFormat = displayItemFormat;
        }
    }
}
