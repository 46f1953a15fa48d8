/*
 * Serializable mirror of ScenarioTreeNode. ToTreeNode rebuilds a live node tree from it
 * recursively, giving each node a new info object and coloring menu nodes by their number.
 */
using System.Collections.Generic;

namespace SyneRix.Scenario.Controls {
    public class SimpleScenarioTreeNode {
        public SimpleScenarioTreeNode() {
        }
        public string Uid { get; set; }
        public ScenarioTreeNodeType Type { get; set; }
        public string Text { get; set; }
        public SimpleScenarioMenuItem MenuItemInfo { get; set; }

        public ScenarioTreeNode ToTreeNode() {
            ScenarioTreeNodeInfo info = null;
            if (MenuItemInfo != null) {
                // The Values list is passed as-is, so the rebuilt item shares it with this object;
                // the stored Uid isn't used, and the new info keeps its own Guid.
                info = new ScenarioTreeNodeInfo(Type, MenuItemInfo.MenuNumber, MenuItemInfo.Values);
            } else {
                info = new ScenarioTreeNodeInfo(Type);
            }

            var node = new ScenarioTreeNode() {
                Text = Text,
                Info = info
            };

            //색상 설정
            if (info.ItemInfo != null) {
                // Colors are looked up per menu number; either may be absent, and the node then
                // keeps its default color.
                var colors = ScenarioMenuUtil.GetMenuNodeColors(info.ItemInfo.MenuNumber);
                var bgColor = colors.BackColor;
                var fgColor = colors.ForeColor;

                if (bgColor.HasValue) {
                    node.BackColor = bgColor.Value;
                }

                if (fgColor.HasValue) {
                    node.ForeColor = fgColor.Value;
                }
            }

            // Nodes starts as an empty list, so a leaf adds no children here.
            foreach (var item in Nodes) {
                node.Nodes.Add(item.ToTreeNode());
            }

            return node;
        }

        public List<SimpleScenarioTreeNode> Nodes { get; set; } = new List<SimpleScenarioTreeNode>();
    }
}
