/*
 * Bundles a member count, a title and a boolean evaluator node for visibility; the constructor
 * stores them as given, with no checks.
 */
namespace SyneRix.Config
{
    public class GroupInfo
    {
        public int MemberCount { get; set; }
        public string Title { get; set; }
        public Evaluator.Node<bool> VisibleCondition { get; set; }

        public GroupInfo(int memberCount, string title, Evaluator.Node<bool> visibleCondition)
        {
            MemberCount = memberCount;
            Title = title;
            VisibleCondition = visibleCondition;
        }
    }
}
