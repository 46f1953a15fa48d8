/*
 * Opens a real MainScenarioForm and gives tests short paths to its state: the tab control, the
 * selected tab's TabFileInfo and that tab's tree. Control and Call reach the form's non-public
 * fields and methods by name. After each UI action, Application.DoEvents runs the queued messages
 * so the change is in place before the next assertion. Dispose clears every tab's dirty flag
 * before disposing the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyneRix.Scenario.Controls;

namespace SyneRix.Tests
{
    /// <summary> The main window, shown, with the program's own handlers reached by name. </summary>
    internal sealed class Editor : IDisposable
    {
        public Editor()
        {
            Form = new MainScenarioForm();
            Form.Show();
            Application.DoEvents();
        }

        public MainScenarioForm Form { get; }

        public CustomTabControl Tabs => Control<CustomTabControl>("tabFile");

        /// <summary>
        /// Reads the selected tab's Tag, so this throws while no tab is open.
        /// </summary>
        public TabFileInfo Tab => (TabFileInfo)Tabs.SelectedTab.Tag;

        public ScenarioTreeView Tree => Tab.TreeView;

        public T Control<T>(string name) => Private.Field<T>(Form, name);

        public object Call(string name, params object[] args) => Private.Call(Form, name, args);

        public async Task<TabFileInfo> Open(string path)
        {
            // OpenFiles is awaited through its Task result, so the tab exists once Open returns.
            await (Task<IEnumerable<string>>)Call("OpenFiles", new List<string> { path });
            return Tab;
        }

        public void Click(string menuItem)
        {
            Control<ToolStripItem>(menuItem).PerformClick();
            Application.DoEvents();
        }

        /// <summary> The n-th menu node, in tree order, that matches. </summary>
        public ScenarioTreeNode Find(Func<ScenarioMenuItem, bool> match, int skip = 0)
        {
            // Skip counts matches, not nodes: Find(0x14, 2) is the third menu 0x14 node. First
            // throws when there are too few matches.
            return Nodes().Where(node => ScenarioTreeNode.IsScenarioMenuNode(node, out var item) && match(item)).Skip(skip).First();
        }

        public ScenarioTreeNode Find(int menuNumber, int skip = 0) => Find(item => item.MenuNumber == menuNumber, skip);

        public IEnumerable<ScenarioTreeNode> Nodes()
        {
            // Starts at the first root node and follows GetNextNode until null. Every node is cast
            // to ScenarioTreeNode, and an empty tree throws at Nodes[0].
            for (var node = Tree.Nodes[0]; node != null; node = node.GetNextNode())
            {
                yield return (ScenarioTreeNode)node;
            }
        }

        public void Select(TreeNode node)
        {
            node.TreeView.SelectedNode = node;
            Application.DoEvents();
        }

        public byte[] Bytes()
        {
            // Builds the file bytes from the first root, the same bytes a save would write, and
            // copies them into an array.
            return ((IReadOnlyList<byte>)Call("GetFileBytesFromNodes", Tree.Nodes[0])).ToArray();
        }

        public void Dispose()
        {
            foreach (TabPage page in Tabs.TabPages)
            {
                ((TabFileInfo)page.Tag).IsDirty = false;
            }

            // No tab is marked dirty by the time the form is disposed.
            Form.Dispose();
        }
    }
}
