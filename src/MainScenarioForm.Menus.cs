/*
 * Menu, toolbar and context-menu handlers for the scenario editor form, plus the logic that
 * decides which commands are enabled. Undo and redo take a serialized snapshot from the selected
 * tab's history, deserialize it as JSON into a SimpleScenarioTreeNode, apply it to the tree by
 * diff, and then call ValidateMenus. ValidateMenus reads the selected tab, its tree selection and
 * the copied-node list. It then switches groups of commands on or off through the SetEnable
 * helpers, which keep the matching main-menu, context-menu and toolbar items in step.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SyneRix.Config;
using SyneRix.InternelControl;
using SyneRix.Scenario;
using SyneRix.Scenario.Controls;

namespace SyneRix
{
    public partial class MainScenarioForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns without effect when no tab is selected or Redo returns null because there is
        /// nothing to redo. The snapshot is merged into FirstTopNode by diff rather than rebuilding
        /// the tree, and ValidateMenus then updates the undo and redo enabled states for the new
        /// history position.
        /// </summary>
        private void menuRedo_Click(object sender, EventArgs e)
        {
            if (SelectedFileInfo == null) return;
            var redo = SelectedFileInfo.History.Redo();
            if (redo == null) return;
            SetCurrentScenarioTreeViewByDiff(SelectedFileInfo.TreeView.FirstTopNode, JsonConvert.DeserializeObject<SimpleScenarioTreeNode>(redo));
            ValidateMenus();
        }

        private void menuRefresh_Click(object sender, EventArgs e)
        {
            RefreshSelectedTab();
        }

        private void menuSave_Click(object sender, EventArgs e)
        {
            SaveSelectedTab();
        }

        private void menuSaveAllFiles_Click(object sender, EventArgs e)
        {
            // Every page whose Tag is a TabFileInfo is saved, whether or not it is the selected
            // tab. Pages with any other Tag are skipped.
            foreach (TabPage tabPage in tabFile.TabPages)
            {
                if (tabPage.Tag is TabFileInfo info)
                {
                    SaveFile(info);
                }
            }
        }

        private void menuInformation_Click(object sender, EventArgs e)
        {
            // Shows the form title on one line, then the product name with the version of the
            // assembly that defines this form.
            MessageBox.Show($"{Text}\n{Application.ProductName} {GetType().Assembly.GetName().Version}", "정보",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void menuSetFolderPath_Click(object sender, EventArgs e)
        {
            SetGameFolderPath();
        }

        private void menuShowDebugView_CheckedChanged(object sender, EventArgs e)
        {
            // The debug view is the second panel of scMain, so unchecking the item collapses that
            // panel.
            scMain.Panel2Collapsed = !menuShowDebugView.Checked;
        }

        private void menuShowStatusbar_CheckedChanged(object sender, EventArgs e)
        {
            statusStrip1.Visible = menuShowStatusbar.Checked;
        }

        private void menuShowToolbar_CheckedChanged(object sender, EventArgs e)
        {
            toolStrip.Visible = menuShowToolbar.Checked;
        }

        /// <summary>
        /// Mirrors menuRedo: it exits when there is no tab or nothing to undo, then applies the
        /// earlier snapshot by diff and revalidates the menus.
        /// </summary>
        private void menuUndo_Click(object sender, EventArgs e)
        {
            if (SelectedFileInfo == null) return;
            var undo = SelectedFileInfo.History.Undo();
            if (undo == null) return;
            SetCurrentScenarioTreeViewByDiff(SelectedFileInfo.TreeView.FirstTopNode, JsonConvert.DeserializeObject<SimpleScenarioTreeNode>(undo));
            ValidateMenus();
        }

        /// <summary>
        /// The insert-child command has a main-menu item, a toolbar button and a context-menu item,
        /// and this method keeps all three in step.
        /// </summary>
        private void SetEnableInsertChildMenu(bool enabled)
        {
            menuFastInsertChildMenu.Enabled = enabled;
            btnInsertChildMenu.Enabled = enabled;
            cmiFastInsertChildMenu.Enabled = enabled;
        }

        private void SetEnableInsertMenus(bool enabled)
        {
            menuInsertItem.Enabled = enabled;
            menuFastInsertMenu.Enabled = enabled;
            cmiInsertMenu.Enabled = enabled;
            cmiFastInsertMenu.Enabled = enabled;
            btnInsertMenu.Enabled = enabled;

            // Insert-child takes the same value here, so ValidateMenus calls
            // SetEnableInsertChildMenu afterwards whenever the two must differ.
            SetEnableInsertChildMenu(enabled);
        }

        private void SetEnableNodeMenus(bool enabled)
        {
            menuCut.Enabled = enabled;
            menuDel.Enabled = enabled;
            menuMoveToUp.Enabled = enabled;
            menuMoveToDown.Enabled = enabled;
            cmiCut.Enabled = enabled;
            cmiRemoveMenu.Enabled = enabled;
            cmiMoveToUp.Enabled = enabled;
            cmiMoveToDown.Enabled = enabled;
            tsbCutMenu.Enabled = enabled;
            tsbDelMenu.Enabled = enabled;
        }

        private void SetEnablePasteMenus(bool enabled)
        {
            menuPaste.Enabled = enabled;
            cmiPaste.Enabled = enabled;
            tsbPasteMenu.Enabled = enabled;
        }

        private void SetEnableScenarioMenus(bool enabled)
        {
            menuModifyMenu.Enabled = enabled;
            menuCopy.Enabled = enabled;
            cmiModifyMenu.Enabled = enabled;
            cmiCopy.Enabled = enabled;
            tsbCopyMenu.Enabled = enabled;
        }

        private void SetEnableTabMenus(bool enabled, TabFileInfo fileInfo)
        {
            // Undo and redo also need a tab and a non-empty stack. For example, a freshly opened
            // file with an empty undo stack leaves menuUndo disabled even though enabled is true.
            menuUndo.Enabled = enabled && fileInfo != null && !fileInfo.History.UndoEmpty;
            menuRedo.Enabled = enabled && fileInfo != null && !fileInfo.History.RedoEmpty;

            menuSave.Enabled = enabled;
            menuSaveAllFiles.Enabled = enabled;
            menuAnotherSave.Enabled = enabled;
            cmiSaveFile.Enabled = enabled;
            tsbSave.Enabled = enabled;
            menuClose.Enabled = enabled;
            menuCloseAll.Enabled = enabled;
            cmiCloseSelectedTab.Enabled = enabled;
            cmiCloseAllTab.Enabled = enabled;
            menuRefresh.Enabled = enabled;
            tsbRefresh.Enabled = enabled;
            menuExpandAll.Enabled = enabled;
            menuCollapseAll.Enabled = enabled;
            menuFindMenu.Enabled = enabled;
            menuReplaceMenu.Enabled = enabled;
            menuListVar.Enabled = enabled;
        }

        private void tscConfigFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the chosen config type name in user settings and saves it right away, then
            // reloads the game configuration.
            Properties.Settings.Default.CurrentConfigType = tscConfigFiles.SelectedItem.ToString();
            Properties.Settings.Default.Save();

            GameConfigure.LoadConfigure();
        }

        private void ValidateMenus()
        {
            // Both are switched off first, so each return path below only has to enable what
            // applies.
            cbMenus.Enabled = false;
            SetEnableInsertChildMenu(false);

            var selectedTabPage = tabFile.SelectedTab;
            // With no tab open, every command group is disabled.
            if (selectedTabPage == null)
            {
                SetEnableTabMenus(false, null);
                SetEnableScenarioMenus(false);
                SetEnablePasteMenus(false);
                SetEnableNodeMenus(false);
                SetEnableInsertMenus(false);
                return;
            }

            var selectedFileInfo = (TabFileInfo)selectedTabPage.Tag;
            // The selected nodes are copied into a list so the root-node check below can use
            // Contains.
            var selectedNodes = new List<TreeNode>(selectedFileInfo.TreeView.SelectedNodes);
            var selectedNode = selectedFileInfo.TreeView.SelectedNode;

            SetEnableTabMenus(true, selectedFileInfo);
            // Command menus apply only when something is selected and the selection does not
            // include the first root node; selecting that node disables all command menus. After
            // the selected nodes are deleted the tree may have no selected node left.
            if (selectedNode != null && selectedNodes.Count > 0 && !selectedNodes.Contains(selectedFileInfo.TreeView.Nodes[0]))
            {
                cbMenus.Enabled = true;
                SetEnableScenarioMenus(true);
                SetEnableInsertMenus(true);
                SetEnablePasteMenus(copiedNodes.Count > 0);
                // Cut, delete and move stay off when the node is its parent's only child. For
                // example, a parent with 3 children gives 3 != 1, which enables them. A top-level
                // node has a null Parent, so the comparison is null != 1, which is true and
                // enables them.
                SetEnableNodeMenus(selectedNode.Parent?.Nodes.Count != 1);

                // When the node's first child is a scenario menu other than SEQ_Start and the node
                // directly follows a CON_Start menu, all insertion is blocked, including
                // insert-child, and no further checks run.
                if (selectedNode.Nodes.Count > 0
                    && ScenarioTreeNode.IsScenarioMenuNode(selectedNode.FirstNode, out var firstItem) && firstItem.MenuNumber != (int)MenuType.SEQ_Start
                    && ScenarioTreeNode.IsScenarioMenuNode(selectedNode.PrevNode, out var beforeItem) && beforeItem.MenuNumber == (int)MenuType.CON_Start)
                {
                    SetEnableInsertMenus(false);
                    SetEnableInsertChildMenu(false);
                    return;
                }

                // Under a scenario menu parent, insert-child is enabled only when the command
                // chosen in cbMenus is in AvailableParentMenus. A null choice keeps it disabled.
                if (ScenarioTreeNode.IsScenarioMenuNode(selectedNode.Parent, out _))
                {
                    var selectedMenu = (ScenarioMenu)cbMenus.SelectedItem;
                    SetEnableInsertChildMenu(selectedMenu != null && ScenarioMenuUtil.AvailableParentMenus.Contains(selectedMenu.MenuNumber));
                    return;
                }

                SetEnableInsertChildMenu(false);
                return;
            }

            // This point is reached when nothing is selected or the selection includes the first
            // root node. Tab commands stay on, but every node-level command is turned off.
            SetEnablePasteMenus(false);
            SetEnableNodeMenus(false);
            SetEnableScenarioMenus(false);
            SetEnableInsertMenus(false);
            SetEnableInsertChildMenu(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's components are released only on an explicit Dispose. The finalizer
            // path passes disposing as false and skips them, then the base form releases its own
            // resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
