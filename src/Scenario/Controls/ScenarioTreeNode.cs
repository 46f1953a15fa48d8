/*
 * Extends the WinForms TreeNode to carry a ScenarioTreeNodeInfo. It adds type tests that pull that
 * info out of any TreeNode, and it converts a node subtree into SimpleScenarioTreeNode objects
 * that Json.NET serializes. TreeNodeExtensions adds pre-order navigation: GetNextNode and
 * GetPrevNode step through the tree as if it were flattened in display order, crossing parent
 * boundaries.
 */
using SyneRix.Config;
using SyneRix.Extensions;
using SyneRix.ResourcesFile;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix.Scenario.Controls {
    public class ScenarioTreeNode : TreeNode {
        public ScenarioTreeNode() {

        }

        public ScenarioTreeNodeInfo Info {
            get; set;
        }

        /// <summary>
        /// TreeNode.Clone copies only the TreeNode members, so the clone shares this node's Info:
        /// moving a node by cloning it keeps its Uid, values and Index.
        /// </summary>
        public override object Clone() {
            var node = (ScenarioTreeNode)base.Clone();
            node.Info = Info;
            return node;
        }

        public static bool IsScenarioMenuNode(TreeNode node, out ScenarioMenuItem item) {
            // Info is read without a null check, so a ScenarioTreeNode with unset Info throws
            // here. Item can still be null when Menu-type info was built without an item.
            if (node is ScenarioTreeNode treeNode && treeNode.Info.Type == ScenarioTreeNodeType.Menu) {
                item = treeNode.Info.ItemInfo;
                return true;
            }

            item = null;
            return false;
        }

        public static bool IsScenarioNode(TreeNode node, out ScenarioTreeNodeInfo info) {
            if (node is ScenarioTreeNode treeNode) {
                info = treeNode.Info;
                return true;
            }

            info = null;
            return false;
        }

        public static bool IsScenarioOtherNode(TreeNode node) {
            // True only for scenario nodes whose type isn't Menu; plain TreeNodes give false.
            if (node is ScenarioTreeNode treeNode && treeNode.Info.Type != ScenarioTreeNodeType.Menu) {
                return true;
            }

            return false;
        }

        public SimpleScenarioTreeNode ConvertToSimpleScenarioTreeNode() {
            SimpleScenarioTreeNode node = new SimpleScenarioTreeNode() {
                Uid = Info.Uid,
                Type = Info.Type,
                Text = Text,
                MenuItemInfo = null
            };

            if (Info.ItemInfo != null) {
                // Values.ToList makes a new outer list, but the inner byte sequences are shared
                // with ItemInfo, not copied.
                node.MenuItemInfo = new SimpleScenarioMenuItem() { MenuNumber = Info.ItemInfo.MenuNumber, Values = Info.ItemInfo.Values.ToList() };
            }

            // Recurses depth-first; children that aren't ScenarioTreeNode are left out of the
            // output.
            foreach (var item in Nodes) {
                if (item is ScenarioTreeNode i) {
                    node.Nodes.Add(i.ConvertToSimpleScenarioTreeNode());
                }
            }

            return node;
        }

        public string Serialize() {
            // SimpleScenarioTreeNode.ToTreeNode rebuilds nodes from this shape, but their infos
            // get new Uids, because the serialized Uid isn't applied there.
            return Newtonsoft.Json.JsonConvert.SerializeObject(ConvertToSimpleScenarioTreeNode());
        }
    }

    public static class TreeNodeExtensions {
        /// <summary>
        /// Pre-order successor: first child, else next sibling, else the next sibling of the
        /// nearest ancestor that has one, else null. For A{B,C}, D: B→C, C→D via A.NextNode, and
        /// D→null.
        /// </summary>
        public static TreeNode GetNextNode(this TreeNode node) {
            if (node.FirstNode != null) {
                return node.FirstNode;
            }

            if (node.NextNode != null) {
                return node.NextNode;
            }

            var current = node.Parent;

            while (current != null) {
                if (current.NextNode != null) {
                    current = current.NextNode;
                    break;
                }

                current = current.Parent;
            }

            return current;
        }

        /// <summary>
        /// Pre-order predecessor: the parent for a first child, otherwise the deepest last
        /// descendant of the previous sibling. For A{B,C{E}}, D: D→E, C→B, B→A, and A, the first
        /// root, gives null.
        /// </summary>
        public static TreeNode GetPrevNode(this TreeNode node) {
            if (node.PrevNode == null) {
                return node.Parent;
            }

            var current = node.PrevNode;

            //이전 노드가 맨 마지막 형제 노드를 갖고 있는 노드일때
            while (current != null) {
                if (current.Nodes.Count == 0) {
                    break;
                }

                current = current.LastNode;
            }

            return current;
        }
    }
}
