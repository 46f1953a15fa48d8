/*
 * Manages the scenario editor's file tabs, each holding a ScenarioTreeView whose TabFileInfo sits
 * in the tab's Tag and is reached through tabFile.SelectedTab. Tree edits (delete, move, paste)
 * take a history snapshot before they change nodes, then mark the tab dirty and call
 * ValidateMenus. Closing, refreshing and drag-and-drop opening keep openFilePaths, the edit panel
 * and the recent-file list in step with the tabs. When a file is loaded, the menu bytes are parsed
 * into nodes keyed by byte offset, and goto values are rewritten from relative lengths to node
 * indices.
 */
using SyneRix.Config;
using SyneRix.Enums;
using SyneRix.Errors;
using SyneRix.Properties;
using SyneRix.Scenario;
using SyneRix.Scenario.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix {
	/// <summary>
	/// 시나리오 수정기의 메인 폼입니다.
	/// </summary>
	public partial class MainScenarioForm : Form {
		/// <summary>
		/// Builds the tree view for one tab. The fast-add menu numbers come from a JSON setting,
		/// and any parse failure falls back to an empty array. The EditPanelDisplayType setting
		/// chooses how the edit panel opens: Select opens it on selection, while DoubleClick opens
		/// it on double-click or Space. Any other value wires neither handler.
		/// </summary>
		private ScenarioTreeView CreateScenarioTreeView() {
			int[] fastMenus;

			try {
				fastMenus = JsonConvert.DeserializeObject<int[]>(Settings.Default.FastAddMenuNumbers);
			} catch (Exception) {
				fastMenus = new int[] { };
			}

			var scenarioTreeView = new ScenarioTreeView() {
				Dock = DockStyle.Fill,
				Location = new System.Drawing.Point(3, 3),
				Font = new System.Drawing.Font("맑은고딕", 10f),
				ContextMenuStrip = cmsTreeView,
				InputKeys = new Keys[] { menuDel.ShortcutKeys },
				FastAddNumbers = fastMenus,
			};
			scenarioTreeView.AfterSelect += OnTreeViewNodeSelect;
			scenarioTreeView.AfterSelect += ShowNodeDebugInfomation;
			scenarioTreeView.KeyDown += OnTreeViewKeyDown;
			scenarioTreeView.ClickAddButton += OnTreeViewClickAddButton;

			var editPanelDisplayType = (EditPanelDisplayType) Settings.Default.EditPanelDisplayType;
			if (editPanelDisplayType == EditPanelDisplayType.Select) {
				scenarioTreeView.AfterSelect += OnTreeViewAfterSelect;
			} else if (editPanelDisplayType == EditPanelDisplayType.DoubleClick) {
				scenarioTreeView.NodeMouseDoubleClick += OnTreeViewNodeDoubleClick;
				scenarioTreeView.KeyDown += OnTreeViewNodeSelect;
			}

			return scenarioTreeView;
		}

		/// <summary>
		/// If the root node is among the selected nodes, the whole delete is cancelled. Menu nodes
		/// with MenuNumber 0 are skipped. A history snapshot is captured only when at least one
		/// node will really be removed.
		/// </summary>
		private void DeleteSelectedNodes() {
			var fileInfo = (TabFileInfo) tabFile.SelectedTab.Tag;
			List<TreeNode> selectedNodes = new List<TreeNode>(fileInfo.TreeView.SelectedNodes);
			if (selectedNodes.Count <= 0 || selectedNodes.Contains(fileInfo.TreeView.Nodes[0])) {
				return;
			}

			List<TreeNode> removableNodes = new List<TreeNode>();
			foreach (TreeNode node in selectedNodes) {
				if (ScenarioTreeNode.IsScenarioMenuNode(node, out var itemInfo) && itemInfo.MenuNumber == 0) {
					continue;
				}

				removableNodes.Add(node);
			}
			if (removableNodes.Count <= 0) {
				return;
			}

			fileInfo.History.Capture(fileInfo.History.GetCurrentSnapshot());
			foreach (TreeNode node in removableNodes) {
				node.Remove();
			}
			DenoteSelectedFile();
			ValidateMenus();
		}

		private void ExpandAll() {
			// Copies the selection so that expanding nodes cannot change the collection while it
			// is being walked.
			List<TreeNode> selectedNodes = new List<TreeNode>(((TabFileInfo) tabFile.SelectedTab.Tag).TreeView.SelectedNodes);
			foreach (TreeNode node in selectedNodes) {
				node.ExpandAll();
			}
		}

		/// <summary>
		/// Moving needs a selection without the root and a focused node whose parent has another
		/// child. MoveToDown and MoveToUp insert into SelectedNode.Parent, so the moved nodes are
		/// taken to be siblings of the focused node.
		/// </summary>
		private bool IsMoveNode(ScenarioTreeView treeView) =>
			treeView.SelectedNodes.Count > 0
			&& !treeView.SelectedNodes.Contains(treeView.Nodes[0])
			&& treeView.SelectedNode is TreeNode selectedNode
			&& selectedNode.Parent.Nodes.Count > 1;

		private void MoveToDown() {
			var fileInfo = (TabFileInfo) tabFile.SelectedTab.Tag;
			ScenarioTreeView treeView = fileInfo.TreeView;
			if (!IsMoveNode(treeView)) {
				return;
			}

			var selectedNodes = new List<TreeNode>(treeView.SelectedNodes);
			// Sorting by Index first keeps the neighbours in tree order for the reverse inserts,
			// and lets the loop below walk back over a run of adjacent selected nodes.
			selectedNodes.Sort((a, b) => a.Index - b.Index);
			// Collects the unselected sibling directly below each selected node; these neighbours
			// jump above the selection. A neighbour that is a menu with MenuNumber 0 is left in
			// place.
			var nextNodes = selectedNodes
				.Select(node => node.NextNode)
				.Where(node => !(node is null) && !selectedNodes.Contains(node))
				.Where(node => !(ScenarioTreeNode.IsScenarioMenuNode(node, out var itemInfo) && itemInfo.MenuNumber == 0)) // 시나리오 메뉴는 건드리지 않도록 합니다.
				.ToList();

			if (nextNodes.Count == 0) {
				return;
			}

			List<int> insertIndices = new List<int>();
			// For each neighbour, walks back over the run of selected nodes above it to the first
			// one in that run. Example: siblings A B C D with B and C selected gives neighbour D,
			// the walk goes C then B, and D is inserted at index 1.
			foreach (TreeNode node in nextNodes) {
				TreeNode prevNode = node.PrevNode;
				while (prevNode.PrevNode != null && selectedNodes.Contains(prevNode.PrevNode)) {
					prevNode = prevNode.PrevNode;
				}

				insertIndices.Add(prevNode.Index);
			}

			try {
				if (insertIndices.Count != nextNodes.Count) {
					throw new ProgramException(
						"이동할 메뉴 개수와 삽입될 위치의 개수가 다릅니다.",
						new Exception(),
						new ProgramExceptionArg("insertedIndexList", insertIndices.Count),
						new ProgramExceptionArg("nextNodes", nextNodes.Count)
					);
				}

				fileInfo.History.Capture(fileInfo.History.GetCurrentSnapshot());
				// Inserts run from the last one to the first so that earlier target indices stay
				// valid. Clones are inserted first and the originals are removed afterwards by
				// reference. In the example the order goes A D' B C D, then A D' B C.
				for (int i = insertIndices.Count - 1; i >= 0; i--) {
					int index = insertIndices[i];
					TreeNode node = nextNodes[i];
					treeView.SelectedNode.Parent.Nodes.Insert(index, (TreeNode) node.Clone());
				}
				foreach (TreeNode node in nextNodes) {
					treeView.SelectedNode.Parent.Nodes.Remove(node);
				}
			} catch(Exception e) {
				Util.ShowError("아래로 이동", e);
			}

			DenoteSelectedFile();
			ValidateMenus();
		}

		private void MoveToUp() {
			var fileInfo = (TabFileInfo) tabFile.SelectedTab.Tag;
			ScenarioTreeView treeView = fileInfo.TreeView;
			if (!IsMoveNode(treeView)) {
				return;
			}

			var selectedNodes = new List<TreeNode>(treeView.SelectedNodes);
			selectedNodes.Sort((a, b) => a.Index - b.Index);
			// Skips selected menus with MenuNumber 0, then collects the unselected sibling
			// directly above each remaining selected node; these neighbours jump below the
			// selection.
			var prevNodes = selectedNodes
				.Where(node => !(ScenarioTreeNode.IsScenarioMenuNode(node, out var itemInfo) && itemInfo.MenuNumber == 0)) // 시나리오 메뉴는 건드리지 않도록 합니다.
				.Select(node => node.PrevNode)
				.Where(node => !(node is null) && !selectedNodes.Contains(node))
				.ToList();

			if (prevNodes.Count == 0) {
				return;
			}

			List<int> insertIndices = new List<int>();
			// Walks forward over the selected run below each neighbour. If the run reaches the
			// end, the insert index is the parent's child count. Example: siblings A B C D with C
			// and D selected gives neighbour B, the walk passes C and D and finds null, and B is
			// inserted at index 4, giving A C D B.
			foreach (TreeNode node in prevNodes) {
				TreeNode nextNode = node.NextNode;
				while (selectedNodes.Contains(nextNode)) {
					nextNode = nextNode.NextNode;
				}

				insertIndices.Add(nextNode is null ? treeView.SelectedNode.Parent.Nodes.Count : nextNode.Index);
			}

			try {
				if (insertIndices.Count != prevNodes.Count) {
					throw new ProgramException(
						"이동할 메뉴 개수와 삽입될 위치의 개수가 다릅니다.",
						new Exception(),
						new ProgramExceptionArg("insertedIndexList", insertIndices.Count),
						new ProgramExceptionArg("prevNodes", prevNodes.Count)
					);
				}

				fileInfo.History.Capture(fileInfo.History.GetCurrentSnapshot());
				for (int i = insertIndices.Count - 1; i >= 0; i--) {
					int index = insertIndices[i];
					TreeNode node = prevNodes[i];
					treeView.SelectedNode.Parent.Nodes.Insert(index, (TreeNode) node.Clone());
				}
				foreach (TreeNode node in prevNodes) {
					treeView.SelectedNode.Parent.Nodes.Remove(node);
				}
			} catch (Exception e) {
				Util.ShowError("위로 이동", e);
			}

			DenoteSelectedFile();
			ValidateMenus();
		}

		private void OnTreeViewAfterSelect(object sender, TreeViewEventArgs e) {
			SelectedFileInfo = tabFile.SelectedTab?.Tag as TabFileInfo;
			this.selectedEditingNode = e.Node;
			ShowEditControls(e.Node);
		}

		/// <summary>
		/// Acts only when the selected node is a Menu-type scenario node. The new menu goes before
		/// the selected node, because each insert uses the selected node's current index.
		/// </summary>
		private void OnTreeViewClickAddButton(object sender, ClickMenuEventArgs e) {
			SelectedFileInfo = tabFile.SelectedTab?.Tag as TabFileInfo;
			TreeNode selectedNode = SelectedFileInfo?.TreeView.SelectedNode;
			if (selectedNode is null || !ScenarioTreeNode.IsScenarioNode(selectedNode, out var info)) {
				return;
			}

			switch (info.Type) {
				case ScenarioTreeNodeType.Menu: {
					int addMenu = e.MenuNumber;
					var (newNode, newItemInfo) = CreateMenuNodeWithChild(addMenu, SelectedFileInfo);
					if (!(newItemInfo is null)) {
						selectedNode.Parent.Nodes.Insert(selectedNode.Index, newNode);
					} else {
						newItemInfo = CreateDefaultScenarioMenu(addMenu, SelectedFileInfo);
					}
					selectedNode.Parent.Nodes.Insert(selectedNode.Index, newItemInfo);
					DenoteSelectedFile();
					break;
				}
			}
		}

		private void OnTreeViewKeyDown(object sender, KeyEventArgs e) {
			if (menuDel.Enabled && CheckKeyDown(e, menuDel.ShortcutKeys)) {
				DeleteSelectedNodes();
			}
		}

		private void OnTreeViewNodeDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
			SelectedFileInfo = tabFile.SelectedTab?.Tag as TabFileInfo;
			this.selectedEditingNode = e.Node;
			ShowEditControls(e.Node);
		}

		/// <summary>
		/// This overload takes EventArgs and runs on AfterSelect so that menu item states follow
		/// the selection.
		/// </summary>
		private void OnTreeViewNodeSelect(object sender, EventArgs e) {
			ValidateMenus();
		}

		/// <summary>
		/// This overload takes KeyEventArgs and is wired only in DoubleClick mode. There, Space
		/// opens the edit panel for the selected node.
		/// </summary>
		private void OnTreeViewNodeSelect(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Space) {
				ShowEditControls((sender as TreeView)?.SelectedNode);
			}
		}

		/// <summary>
		/// Nothing is pasted onto the root node or when no node is selected. The snapshot is taken
		/// before the loop but captured only if something was pasted, so an unchanged tree adds no
		/// undo step.
		/// </summary>
		private void PasteNodes() {
			var fileInfo = (TabFileInfo) tabFile.SelectedTab.Tag;
			TreeNode seletedNode = fileInfo.TreeView.SelectedNode;
			if (seletedNode is null || seletedNode == fileInfo.TreeView.Nodes[0]) {
				return;
			}

			bool isPasted = false;
			string snapshot = fileInfo.History.GetCurrentSnapshot();
			foreach (TreeNode node in copiedNodes) {
				// A copied node is pasted when either node is not a scenario node, or when both
				// have the same type and one of three cases holds. The copy is not a menu, or the
				// target's parent is not an "other" node, or the copied menu has no children and
				// its number is not in AvailableParentMenus. Nodes of different scenario types are
				// not pasted.
				if (
					!ScenarioTreeNode.IsScenarioNode(seletedNode, out var selectedInfo)
					|| !ScenarioTreeNode.IsScenarioNode(node, out var copiedInfo)
					|| (
						selectedInfo.Type == copiedInfo.Type
						&& (
							copiedInfo.Type != ScenarioTreeNodeType.Menu
							|| !ScenarioTreeNode.IsScenarioOtherNode(seletedNode.Parent)
							|| (node.Nodes.Count <= 0 && !ScenarioMenuUtil.AvailableParentMenus.Contains(copiedInfo.ItemInfo.MenuNumber))
						)
					)
				) {
					// Each clone goes in at the selected node's current index, which pushes the
					// selected node down, so the clones keep their copied order above it.
					seletedNode.Parent?.Nodes.Insert(seletedNode.Index, CreateCloneNode(node, fileInfo));
					isPasted = true;
				}
			}
			if (isPasted) {
				fileInfo.History.Capture(snapshot);
				ValidateMenus();
				DenoteSelectedFile();
			}
		}

		/// <summary>
		/// Non-menu nodes clear both the debug list and the status text. For menu nodes, each value
		/// type is listed as two hex digits with its bytes beside it. For example, type 5 with
		/// bytes 1 and 255 shows "05" and "01 FF".
		/// </summary>
		private void ShowNodeDebugInfomation(object sender, TreeViewEventArgs e) {
			lvDebug.Items.Clear();

			if (!ScenarioTreeNode.IsScenarioMenuNode(e.Node, out ScenarioMenuItem itemInfo)) {
				lbStatus.Text = "";
				return;
			}

			lbStatus.Text = string.Format(
				"ID : {0}",
				itemInfo.Index
			);

			IReadOnlyList<int> valueTypes = ScenarioMenuUtil.GetMenuValueTypes(itemInfo.MenuNumber);
			for (int index = 0; index < valueTypes.Count; index++) {
				IReadOnlyList<byte> values = itemInfo.Values[index];
				var listItem = new ListViewItem() {
					Text = valueTypes[index].ToString("X2"),
				};
				listItem.SubItems.Add(
					new ListViewItem.ListViewSubItem(
						listItem,
						string.Join(" ", values.Select(v => v.ToString("X2")))
					)
				);
				lvDebug.Items.Add(listItem);
			}
		}

		private DialogResult AskSaveBeforeClose(string filePath) =>
			MessageBox.Show(
				Path.GetFileName(filePath) + "를 저장하고 닫으시겠습니까?",
				"저장 여부",
				MessageBoxButtons.YesNoCancel,
				MessageBoxIcon.Question
			);

		/// <summary>
		/// Works on a ToList copy so that tab pages can be removed while the loop runs. GC.Collect
		/// and ValidateMenus run once after all tabs are handled.
		/// </summary>
		private void CloseAllTab() {
			// A tab the user keeps by answering Cancel stays open with its path; every other tab is
			// removed.
			foreach (TabPage tabPage in tabFile.TabPages.Cast<TabPage>().ToList()) {
				var fileInfo = (TabFileInfo) tabPage.Tag;
				if (!SaveBeforeClosed(fileInfo)) {
					openFilePaths.Remove(fileInfo.FilePath);
					if (SelectedFileInfo == fileInfo) {
						CloseEditPanel();
					}
					fileInfo.TreeView.Dispose();
					tabFile.TabPages.Remove(tabPage);
					tabPage.ContextMenuStrip = null;
					tabPage.Dispose();
				}
			}
			GC.Collect();
			ValidateMenus();
		}

		private void CloseEditPanel() {
			// The custom control kept in flpMenus.Tag is removed from the panel. The edit panel
			// stays visible only when the FixEditPanel setting is on.
			if (flpMenus.Tag is Control customControl) {
				flpMenus.Controls.Remove(customControl);
			}
			flpOptions.Controls.Clear();
			scControls.Panel2.Controls.Clear();

			bool isFixEditPanel = Settings.Default.FixEditPanel;
			scScenario.Panel2Collapsed = !isFixEditPanel;
		}

		private void CloseSelectedTab() {
			TabPage tabPage = tabFile.SelectedTab;
			var fileInfo = (TabFileInfo) tabPage.Tag;
			// A true result from SaveBeforeClosed means the user cancelled, so the tab and its
			// state are kept unchanged.
			if (SaveBeforeClosed(fileInfo)) {
				return;
			} else {
				openFilePaths.Remove(fileInfo.FilePath);
				if (SelectedFileInfo == fileInfo) {
					CloseEditPanel();
				}
				fileInfo.TreeView.Dispose();
				tabFile.TabPages.Remove(tabFile.SelectedTab);
				tabPage.ContextMenuStrip = null;
				tabPage.Dispose();
				GC.Collect();
				ValidateMenus();
			}
		}

		/// <summary>
		/// A new tab gets an IsNew TabFileInfo, an empty node-index map and a history manager bound
		/// to its tree view. It starts with one expanded empty scenario root node and is selected
		/// at once.
		/// </summary>
		private void CreateNewFileTab() {
			var treeView = CreateScenarioTreeView();
			var tabPage = new TabPage() {
				Text = "Scenario",
				ContextMenuStrip = cmsTab,
				ImageIndex = 0,
			};
			var fileInfo = new TabFileInfo() {
				TreeView = treeView,
				IsNew = true,
				Self = tabPage,
				TreeNodesByNodeIndex = new Dictionary<int, TreeNode>(),
				History = new NodeHistoryManager(treeView),
			};
			var emptyNode = CreateEmptyScenarioNode(fileInfo);
			emptyNode.ExpandAll();
			treeView.Nodes.Add(emptyNode);

			tabPage.Controls.Add(treeView);
			treeView.Focus();
			tabPage.Tag = fileInfo;
			tabFile.TabPages.Add(tabPage);
			tabFile.SelectedTab = tabPage;
			ValidateMenus();
		}

		/// <summary>
		/// Marks the file dirty and adds " *" to the tab title. New files use "Scenario" as the
		/// base name, and saved files use their file name. A null input does nothing.
		/// </summary>
		private void DenoteFile(TabFileInfo fileInfo) {
			if (fileInfo is null) {
				return;
			}
			fileInfo.IsDirty = true;
			if (fileInfo.IsNew) {
				fileInfo.Self.Text = "Scenario *";
			} else {
				fileInfo.Self.Text = Path.GetFileName(fileInfo.FilePath) + " *";
			}
		}

		private void DenoteSelectedFile() {
			DenoteFile(tabFile.SelectedTab?.Tag as TabFileInfo);
		}

		/// <summary>
		/// New files have no path to reload, so they are left alone. Dirty files ask before their
		/// changes are thrown away. The file is reloaded into the existing root node between
		/// BeginUpdate and EndUpdate, and the catch also calls EndUpdate so the tree does not stay
		/// frozen. Goto values are converted before RenewAllNodeText so the displayed text uses
		/// node indices.
		/// </summary>
		private async void RefreshSelectedTab() {
			TabPage tabPage = tabFile.SelectedTab;
			var info = (TabFileInfo) tabPage.Tag;
			try {
				if (!info.IsNew) {
					if (info.IsDirty && MessageBox.Show(
						"저장하지 않고 새로고침하시겠습니까?",
						"새로고침 여부",
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Exclamation
					) == DialogResult.No) {
						return;
					}
					info.TreeView.BeginUpdate();

					IDictionary<int, ScenarioMenuItem> itemInfosByOffset = await OpenScenarioFile(info.FilePath, info.TreeView.Nodes[0]);
					info.TreeNodesByNodeIndex = info.TreeView.SortNodeIndex();
					info.LastNodeIndex = info.TreeNodesByNodeIndex.Count;

					RenewGotoMenus(itemInfosByOffset);
					info.TreeView.RenewAllNodeText(
						ScenarioMenuUtil.GetMenuValueTypes,
						ScenarioMenuUtil.GetDisplayValueText
					);

					info.TreeView.EndUpdate();
				}
			} catch (Exception e) {
				info.TreeView.EndUpdate();
				Util.ShowError("새로고침 실패", e);
			}
		}

		private void RenewGotoMenus(IDictionary<int, ScenarioMenuItem> nodesByOffset) {
			var gotoMenus = nodesByOffset
				.Where(kv => TargetScenarioTreeNode.IsGotoMenu(kv.Value.MenuNumber))
				.Select(kv => (kv.Key, kv.Value));
			// Each goto value is replaced by the target node's Index. When no command sits at the
			// computed offset, the goto points to its own Index.
			foreach (var (itemOffset, itemInfo) in gotoMenus) {
				// Value 0 of a goto command holds a relative length on load, and the target is
				// itemOffset + length + 8. For example, a command at offset 100 with length 20
				// points to the command keyed at 128.
				int length = Util.ToInt32(itemInfo.Values[0], 0, true);
				int offset = itemOffset + length + 8;
				if (nodesByOffset.ContainsKey(offset)) {
					itemInfo.SetValue(0, Util.GetBytes(nodesByOffset[offset].Index, true));
				} else {
					itemInfo.SetValue(0, Util.GetBytes(itemInfo.Index, true));
				}
			}
		}

		/// <summary>
		/// Returns true only when the user answers Cancel. Yes saves before closing, No closes
		/// without saving, and a clean file closes without asking.
		/// </summary>
		private bool SaveBeforeClosed(TabFileInfo fileInfo) {
			if (fileInfo.IsDirty) {
				DialogResult result = AskSaveBeforeClose(fileInfo.IsNew ? "New File" : fileInfo.FilePath);
				if (result == DialogResult.Cancel) {
					return true;
				}
				if (result == DialogResult.Yes) {
					SaveFile(fileInfo);
				}
			}
			return false;
		}

		private async void tabFile_DragDrop(object sender, DragEventArgs e) {
			// Only file drops are handled. Each path returned by OpenFiles is then added to the
			// recent-file list.
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
				string[] filePaths = e.Data.GetData(DataFormats.FileDrop) as string[];
				if (!(filePaths is null) && filePaths.Any()) {
					foreach (string filePath in await OpenFiles(filePaths)) {
						AddRecentFile(filePath);
					}
				}
			}
		}

		private void tabFile_DragOver(object sender, DragEventArgs e) {
			e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		/// <summary>
		/// Cancel stops the close. Otherwise the open path, the edit panel and the tree view are
		/// cleaned up. Unlike CloseSelectedTab, this method does not remove or dispose the tab page
		/// itself.
		/// </summary>
		private void tabFile_TabClosing(object sender, TabControlCancelEventArgs e) {
			var fileInfo = (TabFileInfo) e.TabPage.Tag;

			if (fileInfo.IsDirty) {
				DialogResult result = AskSaveBeforeClose(fileInfo.FilePath);
				if (result == DialogResult.Cancel) {
					e.Cancel = true;
				}
				if (result == DialogResult.Yes) {
					SaveCurrentFile(fileInfo, fileInfo.FilePath);
				}
			}
			if (!e.Cancel) {
				openFilePaths.Remove(fileInfo.FilePath);
				if (SelectedFileInfo == fileInfo) {
					CloseEditPanel();
				}
				fileInfo.TreeView.Dispose();
				GC.Collect();
				ValidateMenus();
			}
		}

		/// <summary>
		/// Keeps a most-recent-first list capped at the RecentFiles setting. For example, [a,b,c]
		/// with a cap of 3 becomes [b,a,c] after adding b and [d,b,a] after adding d. A missing
		/// setting starts an empty list, and a deserialization error is reported along with the raw
		/// stored value.
		/// </summary>
		private void AddRecentFile(string filePath) {
			string oldRecentFiles = AppConfigure.GetValue("RecentFiles");
			try {
				List<string> recentFiles = oldRecentFiles is null
					? new List<string>()
					: JsonConvert.DeserializeObject<string[]>(oldRecentFiles).ToList();
				int maxCount = Settings.Default.RecentFiles;
				if (recentFiles.Contains(filePath)) {
					recentFiles.Remove(filePath);
				}
				recentFiles.Insert(0, filePath);
				recentFiles = recentFiles.Take(maxCount).ToList();
				AppConfigure.AddUpdateAppSettings("RecentFiles", JsonConvert.SerializeObject(recentFiles.ToArray()));

				SetRecentFileMenu(recentFiles);
			} catch (Exception e) {
				Util.ShowError(
					"최근 파일 등록 오류",
					new ProgramException(
						"최근 파일에 등록하는 데에 오류가 발생했습니다!",
						e,
						new ProgramExceptionArg("recentFiles", oldRecentFiles)
					)
				);
			}
		}

		/// <summary>
		/// 메뉴 node들을 생성하는 method.
		/// </summary>
		/// <param name="parentNode">parameter에 의해 삽입될 node를 지정한다.</param>
		/// <param name="menuValueBytes">method에 전달되는 원본 array</param>
		/// <param name="offset">현제 node에 대한 메뉴를 parsing할 부분을 기록하는 변수이다.</param>
		private int AppendMenuNode(
			TreeNode parentNode,
			int menuNumber,
			byte[] menuValueBytes,
			int offset,
			ref bool isHasChild,
			ref IDictionary<int, ScenarioMenuItem> itemInfosByOffset
		) {
			// Reads this menu's values starting at offset and gets back the offset that follows
			// them.
			int nextOffset = ScenarioMenuUtil.ReadValues(menuNumber, menuValueBytes, offset, out List<IReadOnlyList<byte>> list);

			(TreeNode newNode, ScenarioMenuItem itemInfo) = CreateMenuNode(menuNumber, list);
			parentNode.Nodes.Add(newNode);
			// The item is keyed two bytes before its value offset. RenewGotoMenus looks up goto
			// targets by these same keys.
			itemInfosByOffset[offset - 2] = itemInfo;

			// The flag arrives from the preceding call. When that menu was CON_Start, this menu
			// owns the child menus that ReadMenuNodes reads starting two bytes past its values,
			// and the returned offset then comes after those children.
			if (isHasChild) {
				nextOffset = ReadMenuNodes(newNode, menuValueBytes, nextOffset + 2, ref itemInfosByOffset);
			}
			isHasChild = menuNumber == (int)MenuType.CON_Start;

			return nextOffset;
		}

		/// <summary>
		/// 메뉴 node들을 생성하는 method.
		/// </summary>
		/// <param name="sectionNode">parameter에 의해 삽입될 node를 지정한다.</param>
		/// <param name="menuValueBytes">method에 전달되는 원본 array</param>
		/// <param name="offset">현제 node에 대한 메뉴를 parsing할 부분을 기록하는 변수이다.</param>
		private int AppendSectionMenuNode(
			TreeNode sectionNode,
			int menuNumber,
			byte[] menuValueBytes,
			int offset,
			out TreeNode newNode,
			out ScenarioMenuItem itemInfo
		) {
			// The offset advances past the values before the check, so a rejected menu still
			// throws. Only menu 0 and menus in AvailableParentMenus may sit directly under a
			// section.
			offset = ScenarioMenuUtil.ReadValues(menuNumber, menuValueBytes, offset, out List<IReadOnlyList<byte>> list);
			if (menuNumber == 0 || ScenarioMenuUtil.AvailableParentMenus.Contains(menuNumber)) {
				(newNode, itemInfo) = CreateMenuNode(menuNumber, list);
				sectionNode.Nodes.Add(newNode);
				return offset;
			} else {
				throw new InvalidDataException("자식 노드를 가질 수 없는 메뉴가 Section에 추가되었습니다.");
			}
		}

		/// <summary>
		/// 메뉴 node를 생성하는 method.
		/// </summary>
		/// <param name="menuNumber">새로운 메뉴 node의 menu를 지정한다.</param>
		private (TreeNode, ScenarioMenuItem) CreateMenuNode(int menuNumber, List<IReadOnlyList<byte>> bytes) {
			// The node's Info carries the item built from the bytes. Colours are set only when
			// GetMenuNodeColors returns them, so otherwise the tree's default colours remain.
			var nodeInfo = new ScenarioTreeNodeInfo(ScenarioTreeNodeType.Menu, menuNumber, bytes);
			var newMenuNode = new ScenarioTreeNode() { Info = nodeInfo };
			(Color? backColor, Color? foreColor) = ScenarioMenuUtil.GetMenuNodeColors(menuNumber);
			if (foreColor != null) {
				newMenuNode.ForeColor = foreColor.Value;
			}
			if (backColor != null) {
				newMenuNode.BackColor = backColor.Value;
			}
			return (newMenuNode, nodeInfo.ItemInfo);
		}
	}
}
