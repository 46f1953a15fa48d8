/*
 * Holds the state of one open scenario tab: its file path, dirty and new flags, its TabPage and
 * ScenarioTreeView, tree nodes keyed by an integer index, and a node history manager.
 */
using SyneRix.Scenario;
using SyneRix.Scenario.Controls;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SyneRix
{
    public class TabFileInfo
    {
        public string FilePath { get; set; }
        public bool IsDirty { get; set; }
        public bool IsNew { get; set; }
        public TabPage Self { get; set; }
        public ScenarioTreeView TreeView { get; set; }
        public int LastNodeIndex { get; set; }
        public Dictionary<int, TreeNode> TreeNodesByNodeIndex { get; set; }

        public NodeHistoryManager History
        {
            get;
            set;
        }
    }
}
