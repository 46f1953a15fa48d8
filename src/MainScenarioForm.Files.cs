/*
 * Turns a scenario tree into the binary scenario layout and parses that layout back into tree
 * nodes. It also drives opening, saving and backing up files, and handles the editor's menu
 * commands. On open, each scene is decoded on a worker task and the results are joined on the UI
 * thread; the tree is then indexed and its goto menus and node texts are renewed before the tab is
 * shown. On save, GetFileBytesFromNodes rebuilds the whole byte image, and goto operands are
 * rewritten from target indexes into relative offsets. Open tabs are tracked in openFilePaths, and
 * each tab's Tag holds its TabFileInfo.
 */
using SyneRix.Enums;
using SyneRix.Errors;
using SyneRix.InternelControl;
using SyneRix.Properties;
using SyneRix.Scenario;
using SyneRix.Scenario.Controls;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SyneRix
{
    public partial class MainScenarioForm : Form
    {
        #region GetFileBytesFromNodes

        /// <summary>
        /// Layout: a 10-byte header, then a 4-byte offset per scene, then each scene's bytes. A
        /// scene is a ushort section count followed, for each section, by a ushort length and that
        /// many menu bytes. Goto operands are patched only after every position is known.
        /// </summary>
        IReadOnlyList<byte> GetFileBytesFromNodes(TreeNode topNode)
        {
            // Every offset below counts from the start of this buffer, so it assumes the header is
            // exactly 10 bytes long.
            var fileBytes = new List<byte>()
            {
                0x45, 0x45, 0x58, 0x00, 0x01, 0x02, 0x00, 0x00, 0x00, 0x00
            };
            var sceneOffsets = new List<byte>();
            var sceneBytes = new List<byte>();

            var sceneNode = topNode.FirstNode;

            var sceneCount = topNode.Nodes.Count;
            // Scene data starts right after the offset table. With 2 scenes the first scene begins
            // at 10 + 2 * 4 = 18.
            var currentOffset = 10 + sceneCount * 4;
            // currentOffset advances once per scene and fills the offset table. actualOffset
            // advances per field and section, so it is always the absolute position of the next
            // byte written.
            var actualOffset = currentOffset;

            var gotoMenusOffset = new Dictionary<int, (int MenuNumber, int Position)>();
            for (var sceneIndex = 0; sceneIndex < sceneCount; sceneIndex++)
            {
                sceneOffsets.AddRange(Util.GetBytes(currentOffset, true));

                var sectionBytes = new List<byte>();
                var sectionCount = (ushort)sceneNode.Nodes.Count;
                sectionBytes.AddRange(Util.GetBytes(sectionCount, true));
                actualOffset += 2;

                var sectionNode = sceneNode.FirstNode;
                for (var sectionIndex = 0; sectionIndex < sectionCount; sectionIndex++)
                {
                    // Positions returned by GetMenuBytes are relative to the start of menuBytes,
                    // keyed by each menu's Index.
                    var (menuBytes, menuExistedGotoMenuRelationWithMenuOffsets) = GetMenuBytes(sectionNode.FirstNode);
                    
                    foreach (var menuExistedGotoMenu in menuExistedGotoMenuRelationWithMenuOffsets)
                    {
                        var (goToMenuNumber, goToPosition) = menuExistedGotoMenu.Value;
                        // The +2 skips the ushort length written just below. With one scene, the
                        // section count sits at 14–15, the length at 16–17, and the menus start at
                        // 16 + 2 = 18.
                        var currentMenuPosition = actualOffset + 2;
                        // Keys are menu indexes across the whole file, so a later menu with the
                        // same Index replaces the earlier entry.
                        gotoMenusOffset[menuExistedGotoMenu.Key] = (goToMenuNumber, currentMenuPosition + goToPosition);
                    }
                    
                    sectionBytes.AddRange(Util.GetBytes((ushort)menuBytes.Count, true));
                    sectionBytes.AddRange(menuBytes);


                    sectionNode = sectionNode.NextNode;
                    // Keeps actualOffset equal to the absolute end of this section: its 2-byte
                    // length plus its menu bytes.
                    actualOffset += menuBytes.Count + 2;
                }
                sceneBytes.AddRange(sectionBytes);
                // The next scene's table entry is this scene's start plus its count-and-sections
                // bytes.
                currentOffset += sectionBytes.Count;
                sceneNode = sceneNode.NextNode;
            }

            fileBytes.AddRange(sceneOffsets);
            fileBytes.AddRange(sceneBytes);

            // Only entries whose menu number is a goto are patched; each pair is (absolute
            // position of the goto, index of the menu whose position it should jump to, which the
            // goto stores as its value at position + 4).
            foreach (var (gotoPosition, targetIndex) in
                gotoMenusOffset.Where(kv => TargetScenarioTreeNode.IsGotoMenu(kv.Value.MenuNumber))
                    .Select(kv => (kv.Value.Position, Util.ToInt32(fileBytes, kv.Value.Position + 4, true))))
            {
                try
                {
                    // A goto at absolute 30 whose target menu sits at 18 gets 18 - (30 + 8) = -20.
                    // That is, the value is measured from the end of its 8-byte menu-number, type
                    // and operand run.
                    var targetOffset = gotoMenusOffset[targetIndex].Position;
                    var adjustedValue = targetOffset - (gotoPosition + 8);
                    Util.ChangeByteValue(fileBytes, Util.GetBytes(adjustedValue, true), gotoPosition + 4);
                }
                catch (Exception ex)
                {
                    // Reached when the stored target index matches no menu's Index, because the
                    // dictionary lookup throws.
                    throw new ProgramException("Goto 메뉴의 값이 ID값을 벗어납니다.", ex,
                        new ProgramExceptionArg("targetId", targetIndex));
                }
            }

            return fileBytes;
        }

        (IReadOnlyList<byte> MenuBytes, IDictionary<int, (int MenuNumber, int Position)>) GetMenuBytes(TreeNode startNode)
        {
            // Maps menu Index to (menu number, position relative to this call's buffer); the
            // caller rebases these positions.
            var gotoMenusOffset = new Dictionary<int, (int MenuNumber, int Position)>();
            var menuBytes = new List<byte>();

            for (var menuNode = startNode; menuNode != null; menuNode = menuNode.NextNode)
            {
                // Siblings that are not menu nodes contribute no bytes and no entry.
                if (!ScenarioTreeNode.IsScenarioMenuNode(menuNode, out var scenarioMenuItem))
                    continue;
                var index = scenarioMenuItem.Index;
                
                // The position is taken before the menu number is written, so it points at the
                // menu number itself.
                gotoMenusOffset[index] = (scenarioMenuItem.MenuNumber, menuBytes.Count);

                var menuNumber = (ushort)scenarioMenuItem.MenuNumber;
                menuBytes.AddRange(Util.GetBytes(menuNumber, true));

                // Each value is written as a ushort type tag followed by the raw value bytes.
                // Values must hold at least as many entries as the menu number has types.
                var valueTypesBy16Bits = ScenarioMenuUtil.GetMenuValueTypes(menuNumber)
                    .Select(type => (ushort)type).ToArray();
                var values = scenarioMenuItem.Values;

                for (var i = 0; i < valueTypesBy16Bits.Length; i++)
                {
                    menuBytes.AddRange(Util.GetBytes(valueTypesBy16Bits[i], true));
                    menuBytes.AddRange(values[i]);
                }

                if (menuNode.Nodes.Count <= 0)
                    continue;

                // A menu with children is accepted only when its parent is an "other" node, or
                // when its parent is a menu and its previous sibling is a CON_Start menu. Any
                // other case throws before writing children.
                if (!ScenarioTreeNode.IsScenarioOtherNode(menuNode.Parent)
                    && (!ScenarioTreeNode.IsScenarioMenuNode(menuNode.Parent, out var parentMenu)
                        || !ScenarioTreeNode.IsScenarioMenuNode(menuNode.PrevNode, out var prevMenu)
                        || prevMenu.MenuNumber != (int)MenuType.CON_Start))
                {
                    throw new ProgramException("자식 메뉴가 있는 메뉴에는 자사건설정이 붙어있어야 합니다.", new Exception(),
                        new ProgramExceptionArg("menuItem", scenarioMenuItem.MenuNumber));
                }

                // Children are serialized recursively and prefixed with their ushort byte length.
                var (childMenuBytes, gotoMenusOffsetGotten) = GetMenuBytes(menuNode.FirstNode);
                menuBytes.AddRange(Util.GetBytes((ushort)childMenuBytes.Count(), true));

                foreach (var gotoMenuOffsetGotten in gotoMenusOffsetGotten)
                {
                    // Child positions are shifted by menuBytes.Count after the length prefix is
                    // added, so they become relative to this buffer, just like the caller's own
                    // menus.
                    gotoMenusOffset[gotoMenuOffsetGotten.Key] = (gotoMenuOffsetGotten.Value.MenuNumber, gotoMenuOffsetGotten.Value.Position + menuBytes.Count);
                }

                menuBytes.AddRange(childMenuBytes);
            }

            return (menuBytes, gotoMenusOffset);
        }
        #endregion

        #region OpenFiles

        /// <summary>
        /// Opens each path into a new tab and returns the paths opened in this call. A path that is
        /// already open only selects its existing tab and is not returned.
        /// </summary>
        private async Task<IEnumerable<string>> OpenFiles(IEnumerable<string> filePaths)
        {
            var openedFilePaths = new List<string>();

            foreach (var filePath in filePaths)
            {
                if (openFilePaths.Contains(filePath))
                {
                    foreach (TabPage currentTabPage in tabFile.TabPages)
                    {
                        if (currentTabPage.Tag is not TabFileInfo
                            {
                                FilePath: var containedFilePath
                            })
                        {
                            continue;
                        }
                        if (containedFilePath != filePath)
                        {
                            continue;
                        }
                        tabFile.SelectedTab = currentTabPage;
                        break;
                    }
                    // An already-open path never reaches the loading step below.
                    continue;
                }

                var treeView = CreateScenarioTreeView();
                treeView.Nodes.Add(new ScenarioTreeNode
                {
                    Text = filePath,
                    Info = new ScenarioTreeNodeInfo(ScenarioTreeNodeType.Top)
                });
                try
                {
                    // The tree must be fully loaded before indexing, goto renewal and text
                    // renewal, which all read the loaded nodes.
                    var itemInfosByOffset = await OpenScenarioFile(filePath, treeView.Nodes[0]);
                    var tabPage = new TabPage(Path.GetFileName(filePath))
                    {
                        Text = Path.GetFileName(filePath),
                        ToolTipText = filePath,
                        ContextMenuStrip = cmsTab,
                        ImageIndex = 0,
                    };
                    var tabFileInfo = new TabFileInfo
                    {
                        TreeView = treeView,
                        FilePath = filePath,
                        Self = tabPage,
                        History = new NodeHistoryManager(treeView),
                    };
                    // LastNodeIndex starts at the number of indexed nodes.
                    tabFileInfo.TreeNodesByNodeIndex = treeView.SortNodeIndex();
                    tabFileInfo.LastNodeIndex = tabFileInfo.TreeNodesByNodeIndex.Count;
                    // Goto menus are renewed from the offset-keyed items before the node texts are
                    // rebuilt.
                    RenewGotoMenus(itemInfosByOffset);
                    treeView.RenewAllNodeText(ScenarioMenuUtil.GetMenuValueTypes, ScenarioMenuUtil.GetDisplayValueText);
                    tabPage.Tag = tabFileInfo;
                    tabPage.Controls.Add(treeView);
                    tabFile.TabPages.Add(tabPage);
                    openFilePaths.Add(filePath);
                    treeView.Focus();
                    tabFile.SelectedTab = tabPage;
                    openedFilePaths.Add(filePath);
                }
                catch (Exception ex)
                {
                    // A failed file disposes its unattached tree view and stops the loop, so later
                    // paths in the list are not tried. Files opened earlier stay open and are
                    // returned.
                    treeView.Dispose();
                    Util.ShowError($"{filePath}", new ProgramException("파일 열기 실패", ex));
                    return openedFilePaths;
                }
            }
            return openedFilePaths;
        }

        /// <summary>
        /// async void, so exceptions escaping here are not observed by the caller; OpenFiles
        /// handles load failures itself.
        /// </summary>
        private async void OpenFilesWithDialog()
        {
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var openedFiles = await OpenFiles(openFileDialog.FileNames);
            foreach (var file in openedFiles)
            {
                // Only files that actually opened become recent files; already-open and failed
                // paths are skipped.
                AddRecentFile(file);
            }

            // Validation runs once after the whole batch, not per file.
            ValidateMenus();
        }

        async Task<IDictionary<int, ScenarioMenuItem>> OpenScenarioFile(string filePath, TreeNode topNode)
        {
            // Captured on the UI thread because the worker tasks have no UI context of their own;
            // ReadScene posts progress steps back through it.
            var uiContext = SynchronizationContext.Current;
            // Scene tasks write into this map in parallel, so it must be concurrent. Keys are
            // absolute byte offsets, which do not collide across scenes.
            IDictionary<int, ScenarioMenuItem> itemInfosByOffset = new ConcurrentDictionary<int, ScenarioMenuItem>();

            try
            {
                // The extension check ignores case. A wrong extension is reported as a missing
                // file.
                if (Path.GetExtension(filePath).ToLower() != ".eex")
                {
                    throw new FileNotFoundException(filePath + " 파일이 없습니다.", filePath);
                }

                var bytes = File.ReadAllBytes(filePath);
                // The first scene offset is 10 + 4n, so the count is recovered from it. With 3
                // scenes the offset is 22, and (22 - 14) / 4 + 1 = 3.
                var sceneCount = (Util.ToInt32(bytes, 10, true) - 14) / 4 + 1;

                pbProgress.Maximum = sceneCount;
                pbProgress.Step = 1;
                pbProgress.Value = 0;

                var renderTasks = new List<Task<TreeNode>>();

                for (var i = 0; i < sceneCount; i++)
                {
                    var sceneNumber = i;
                    // sceneNumber is copied per iteration so each task reads its own scene. All
                    // scenes are decoded concurrently from the same read-only byte array.
                    renderTasks.Add(Task.Run(() => ReadScene(uiContext, bytes, sceneNumber, ref itemInfosByOffset)));
                }

                // WhenAll returns results in task order, so scenes keep their file order
                // regardless of which task finishes first.
                var nodes = await Task.WhenAll(renderTasks.ToArray());

                // This runs on the captured UI context after the await, which is what makes
                // touching topNode and pbProgress here valid.
                topNode.Nodes.Clear();
                topNode.Nodes.AddRange(nodes);
                topNode.Expand();
            }
            catch (Exception)
            {
                // On any failure the partial tree and the progress bar are reset before rethrowing
                // to OpenFiles.
                topNode.Nodes.Clear();
                pbProgress.Value = 0;
                throw;
            }

            pbProgress.Value = 0;

            return itemInfosByOffset;
        }

        /// <summary>
        /// Reads consecutive menus under parentNode until a menu number of 0 is read, and returns
        /// the offset just past the last one. The 0 entry is also passed to AppendMenuNode.
        /// </summary>
        int ReadMenuNodes(TreeNode parentNode, byte[] bytes, int offset, ref IDictionary<int, ScenarioMenuItem> itemInfosByOffset)
        {
            var menuNumber = -1;
            // Shared across all menus in this run, so AppendMenuNode can carry state from one
            // sibling to the next.
            var existedSectionMenu = false;
            while (menuNumber != 0)
            {
                try
                {
                    menuNumber = Util.ToUInt16(bytes, offset, true);
                    offset += 2;

                    // AppendMenuNode consumes the menu's values (and any children) and returns
                    // where the next menu number starts.
                    offset = AppendMenuNode(parentNode, menuNumber, bytes, offset, ref existedSectionMenu, ref itemInfosByOffset);
                }
                catch (Exception ex)
                {
                    throw new ProgramException("메뉴를 추가하는데 실패했습니다.", ex,
                        new ProgramExceptionArg("menuNumber", $"0x{menuNumber:X2}"),
                        new ProgramExceptionArg("offset", $"0x{offset:X2}"));
                }
            }
            return offset;
        }

        /// <summary>
        /// Builds one scene node from the bytes at its table entry. Each section's start is found
        /// through the length prefix of the section before it, not from where parsing stopped.
        /// </summary>
        TreeNode ReadScene(SynchronizationContext uiContext, byte[] data, int sceneNumber, ref IDictionary<int, ScenarioMenuItem> itemInfoByOffset)
        {
            var sceneTreeNode = new ScenarioTreeNode()
            {
                Text = Resources.MainForm_Scene,
                Info = new ScenarioTreeNodeInfo(ScenarioTreeNodeType.Scene)
            };

            // For the first section, realSceneOffset + displacementLength skips the scene's 2-byte
            // section count.
            var displacementLength = 2;
            var sceneOffset = Util.ToInt32(data, 10 + sceneNumber * 4, true);
            var sectionCount = Util.ToUInt16(data, sceneOffset, true);
            var realSceneOffset = sceneOffset;
            // Read scene and section relation.
            for (var sectionNumber = 0; sectionNumber < sectionCount; sectionNumber++)
            {
                var newSectionNode = new ScenarioTreeNode()
                {
                    Text = Resources.MainForm_Section,
                    Info = new ScenarioTreeNodeInfo(ScenarioTreeNodeType.Section)
                };
                sceneTreeNode.Nodes.Add(newSectionNode);

                var menuNumber = -1;
                // The extra +2 skips the section's own length prefix. With a scene at 22, the
                // first section's menus start at 22 + 2 + 2 = 26.
                var sectionMenuOffset = realSceneOffset + displacementLength + 2;
                var currentMenuOffset = sectionMenuOffset;
                TreeNode parentMenuNode = null;

                // Read section menu and section other menu.
                while (menuNumber != 0)
                {
                    try
                    {
                        var itemOffset = currentMenuOffset;
                        menuNumber = Util.ToUInt16(data, currentMenuOffset, true);
                        currentMenuOffset += 2;

                        currentMenuOffset = AppendSectionMenuNode(newSectionNode, menuNumber, data, currentMenuOffset,
                            out parentMenuNode, out var itemInfo);
                        // Items are keyed by the absolute offset of their menu number; the
                        // terminating 0 entry is stored as well.
                        itemInfoByOffset[itemOffset] = itemInfo;
                    }
                    catch (Exception ex)
                    {
                        throw new ProgramException("Section 메뉴를 읽어오지 못했습니다.", ex,
                            new ProgramExceptionArg("sceneNumber", sceneNumber),
                            new ProgramExceptionArg("sectionNumber", sectionNumber),
                            new ProgramExceptionArg("menuNumber", $"0x{menuNumber:X2}"),
                            new ProgramExceptionArg("offset", $"0x{currentMenuOffset:X2}"));
                    }
                }

                // Steps over 2 bytes following the section-menu terminator, before the menus that
                // belong under the last section menu.
                currentMenuOffset += 2;
                // The menus read here attach under parentMenuNode, the last node reported by
                // AppendSectionMenuNode; the returned end offset is not used.
                try
                {
                    // Read section menu other menu.
                    ReadMenuNodes(parentMenuNode, data, currentMenuOffset, ref itemInfoByOffset); 
                }
                catch (Exception ex)
                {
                    throw new ProgramException("Section을 구성하는데 실패했습니다.", ex,
                        new ProgramExceptionArg("sceneNumber", sceneNumber),
                        new ProgramExceptionArg("sectionNumber", sectionNumber),
                        new ProgramExceptionArg("offset", $"0x{currentMenuOffset}"));
                }
                var displacementLengthOffset = sectionMenuOffset - 2;
                realSceneOffset = sectionMenuOffset;
                // The next section's menus start at this section's menu start plus its stored
                // length plus 2. A length of 40 at 26 gives 26 + 40 + 2 = 68.
                displacementLength = Util.ToUInt16(data, displacementLengthOffset, true);
                newSectionNode.Expand();
            }
            sceneTreeNode.Expand();
            // Posted rather than set directly, because this runs on a worker thread.
            uiContext.Post(_ => { pbProgress.PerformStep(); }, null);
            return sceneTreeNode;
        }

        #endregion

        #region SaveFiles

        void SaveAnotherFile(TabFileInfo info)
        {
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            var filePath = saveFileDialog.FileName;
            SaveCurrentFile(info, filePath);
        }

        /// <summary>
        /// Nothing is written if serialization throws. Tab state changes only after the write
        /// succeeds, so a failed save leaves the tab dirty and on its old path.
        /// </summary>
        void SaveCurrentFile(TabFileInfo info, string filePath)
        {
            try
            {
                var topNode = info.TreeView.Nodes[0];
                var bytes = GetFileBytesFromNodes(topNode);
                File.WriteAllBytes(filePath, bytes.ToArray());
                info.IsDirty = false;
                info.IsNew = false;
                info.FilePath = filePath;
                info.Self.Text = Path.GetFileName(info.FilePath);
                // The top node's text mirrors the full path, as it does after opening.
                info.TreeView.Nodes[0].Text = filePath;
            }
            catch (Exception ex)
            {
                Util.ShowError("저장", new ProgramException("저장하는데에 오류가 발생했습니다", ex, new ProgramExceptionArg("FilePath", info.FilePath)));
            }
        }

        /// <summary>
        /// New tabs have no path yet and go through the save dialog. Existing files may be backed
        /// up first, depending on the setting.
        /// </summary>
        void SaveFile(TabFileInfo info)
        {
            if (info.IsNew)
            {
                SaveAnotherFile(info);
                return;
            }

            if (Settings.Default.AutoBackup)
            {
                var dirPath = Path.GetDirectoryName(info.FilePath);
                var fileName = Path.GetFileName(info.FilePath);
                // Backup overwrites any previous .bak next to the file and is taken before writing
                // the new contents.
                // A file that was moved or deleted has nothing to back up; a backup that fails is
                // reported and the file is left unsaved.
                if (dirPath != null && File.Exists(info.FilePath))
                {
                    try
                    {
                        File.Copy(info.FilePath, Path.Combine(dirPath, $"{fileName}.bak"), true);
                    }
                    catch (Exception ex)
                    {
                        Util.ShowError("백업", ex);
                        return;
                    }
                }
            }
            SaveCurrentFile(info, info.FilePath);
        }

        void SaveSelectedTab()
        {
            // A tab whose Tag is null is ignored.
            var info = ((TabFileInfo)tabFile.SelectedTab.Tag);
            if (info is null)
            {
                return;
            }
            SaveFile(info);
        }
        #endregion

        #region Util

        /// <summary>
        /// Merges a snapshot tree into the live children of parentNode, keeping live nodes whose
        /// Uid still appears in order. Only nodes that differ are inserted, removed or updated.
        /// Nothing happens unless both roots have the same Uid.
        /// </summary>
        void SetCurrentScenarioTreeViewByDiff(ScenarioTreeNode parentNode, SimpleScenarioTreeNode target)
        {
            if (parentNode.Info.Uid != target.Uid)
                return;

            if (parentNode.Nodes.Count == 0 && target.Nodes.Count == 0)
                return;

            var oldNodeUidByIndex = new List<string>();
            ScenarioTreeNode treeNode;
            for (treeNode = parentNode.FirstNode as ScenarioTreeNode; treeNode != null; treeNode = treeNode.NextNode as ScenarioTreeNode)
            {
                oldNodeUidByIndex.Add(treeNode.Info.Uid);
            }

            // Matching only searches after the previous match, so a live child survives only if it
            // matches the snapshot in the same relative order.
            var same = -1;
            var removedNodeUidByIndex = new List<string>();
            for (var i = 0; i < oldNodeUidByIndex.Count; i++)
            {
                var oldNodeId = oldNodeUidByIndex[i];
                var sameExisted = false;

                for (var j = same + 1; j < target.Nodes.Count; j++)
                {
                    var newNodeId = target.Nodes[j].Uid;
                    if (oldNodeId != newNodeId)
                        continue;

                    same = j;
                    sameExisted = true;
                    break;
                }

                if (!sameExisted)
                {
                    // Live [A,B,C] against snapshot [A,D,C]: A matches at 0, B finds no match
                    // after 0 and is removed, and C matches at 2.
                    removedNodeUidByIndex.Add(oldNodeId);
                }
            }

            ScenarioTreeNode next;
            for (treeNode = parentNode.FirstNode as ScenarioTreeNode; treeNode != null; treeNode = next)
            {
                // The next sibling is read before removal, because Remove detaches the node and
                // its NextNode link.
                next = treeNode.NextNode as ScenarioTreeNode;
                if (removedNodeUidByIndex.Contains(treeNode.Info.Uid))
                {
                    treeNode.Remove();
                }
            }

            var targetIndex = 0;
            for (treeNode = parentNode.FirstNode as ScenarioTreeNode; treeNode != null;)
            {
                if (targetIndex >= target.Nodes.Count)
                    break;
                var selectedNode = target.Nodes[targetIndex++];
                var bypassNext = true;
                // After removal every remaining live child has a match later in the snapshot. A
                // mismatch means a snapshot node is missing here, so it is inserted before the
                // live node and the live node is compared again next. The example becomes [A,D,C].
                if (treeNode.Info.Uid != selectedNode.Uid)
                {
                    bypassNext = false;
                    treeNode.Parent.Nodes.Insert(treeNode.Index, selectedNode.ToTreeNode());
                }
                else
                {
                    // Values are compared element by element over the live node's value count.
                    // Values and text are replaced only when any element differs.
                    if(treeNode.Info.ItemInfo != null && selectedNode.MenuItemInfo != null)
                    {
                        var equalValue = true;
                        for (var i = 0; i < treeNode.Info.ItemInfo.Values.Count; i++)
                        {
                            if (!treeNode.Info.ItemInfo.Values[i].SequenceEqual(selectedNode.MenuItemInfo.Values[i]))
                            { 
                                equalValue = false; 
                                break;
                            }
                        }
                        if (!equalValue)
                        {
                            treeNode.Info.ItemInfo.Values = selectedNode.MenuItemInfo.Values;
                            treeNode.Text = selectedNode.Text;
                        }
                    }

                    // Recursion is needed only when either side has children; otherwise both are
                    // already empty.
                    if (treeNode.Nodes.Count > 0 || selectedNode.Nodes.Count > 0)
                    {
                        SetCurrentScenarioTreeViewByDiff(treeNode, selectedNode);
                    }
                }
                if (bypassNext)
                {
                    treeNode = treeNode.NextNode as ScenarioTreeNode;
                }
            }

            // Snapshot nodes past the last live child are appended in order.
            for (; targetIndex < target.Nodes.Count; targetIndex++)
            {
                parentNode.Nodes.Add(target.Nodes[targetIndex].ToTreeNode());
            }
        }

        /// <summary>
        /// Rebuilds the recent-files submenu, numbering the entries from 1. The submenu is enabled
        /// even when the list is empty.
        /// </summary>
        void SetRecentFileMenu(IReadOnlyList<string> files)
        {
            menuRecentFiles.DropDownItems.Clear();

            int i = 1;
            foreach (var path in files)
            {
                var recentFileMenuItem = new ToolStripMenuItem($"{i++} : {path}");
                // Each handler captures its own path, reopens it, and moves it up the recent list
                // even when the file is already open.
                recentFileMenuItem.Click += async (object sender, EventArgs e) =>
                {
                    await OpenFiles(new List<string> { path });
                    AddRecentFile(path);
                };
                menuRecentFiles.DropDownItems.Add(recentFileMenuItem);
            }
            menuRecentFiles.Enabled = true;
        }
        #endregion

        private void cbMenus_KeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Enter inserts a menu that has a child, and plain Enter inserts a plain menu.
            // Each works only while its command is enabled, and focus then returns to the tree.
            if (e.Shift && e.KeyCode == Keys.Return && menuFastInsertChildMenu.Enabled)
            {
                InsertNodeWithChildAboveSelectedNode();
                var info = tabFile.SelectedTab?.Tag as TabFileInfo;
                info?.TreeView.Focus();
            }
            else if (!e.Shift && e.KeyCode == Keys.Return && menuFastInsertMenu.Enabled)
            {
                InsertNodeAboveSelectedNode();
                var info = tabFile.SelectedTab?.Tag as TabFileInfo;
                info?.TreeView.Focus();
            }
        }

        private void cbMenus_SelectedIndexChanged(object sender, EventArgs e)
        {
            var info = tabFile.SelectedTab?.Tag as TabFileInfo;
            if (info?.TreeView.SelectedNode == null)
            {
                SetEnableInsertChildMenu(false);
                return;
            }
            // Child insertion needs both a selected tree node and a combo item whose menu number
            // may act as a parent.
            var selectedScenarioMenu = (ScenarioMenu)cbMenus.SelectedItem;
            SetEnableInsertChildMenu(selectedScenarioMenu != null && ScenarioMenuUtil.AvailableParentMenus.Contains(selectedScenarioMenu.MenuNumber));
        }

        private void menuAnotherSave_Click(object sender, EventArgs e)
        {
            var selectedTabInfo = (tabFile.SelectedTab?.Tag as TabFileInfo);
            if (selectedTabInfo != null)
            {
                SaveAnotherFile(selectedTabInfo);
            }
        }

        private void menuClose_Click(object sender, EventArgs e)
        {
            CloseSelectedTab();
        }

        private void menuCloseAll_Click(object sender, EventArgs e)
        {
            CloseAllTab();
        }

        private void menuCollapseAll_Click(object sender, EventArgs e)
        {
            CollapseAll();
        }

        private void menuCopy_Click(object sender, EventArgs e)
        {
            CopySelectedNodes();
        }

        private void menuCut_Click(object sender, EventArgs e)
        {
            // Copy must come before delete, or there would be nothing left to copy.
            CopySelectedNodes();
            DeleteSelectedNodes();
        }

        private void menuDel_Click(object sender, EventArgs e)
        {
            DeleteSelectedNodes();
        }

        private void menuEditPanelToBottom_Click(object sender, EventArgs e)
        {
            MoveEditPanelToBottom();
        }

        private void menuEditPanelToRight_Click(object sender, EventArgs e)
        {
            MoveEditPanelToRight();
        }

        private void menuExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void menuExpandAll_Click(object sender, EventArgs e)
        {
            ExpandAll();
        }

        private void menuFastInsertChildMenu_Click(object sender, EventArgs e)
        {
            InsertNodeWithChildAboveSelectedNode();
        }

        private void menuFastInsertMenu_Click(object sender, EventArgs e)
        {
            InsertNodeAboveSelectedNode();
        }

        private void menuFindMenu_Click(object sender, EventArgs e)
        {
            searchForm.Show();
        }

        private void menuFixEditPanel_CheckedChanged(object sender, EventArgs e)
        {
            // Checking forces the edit panel open; unchecking does not collapse it. The setting is
            // saved either way.
            if (menuFixEditPanel.Checked)
            {
                scScenario.Panel2Collapsed = false;
            }
            Properties.Settings.Default.FixEditPanel = menuFixEditPanel.Checked;
            Properties.Settings.Default.Save();
        }

        private void menuInsertItem_Click(object sender, EventArgs e)
        {
            SelectedFileInfo = tabFile.SelectedTab?.Tag as TabFileInfo;
            if (!ScenarioTreeNode.IsScenarioNode(SelectedFileInfo?.TreeView.SelectedNode, out var info))
            {
                return;
            }
            // When a menu node is selected, the combo box gets focus instead; Enter there then
            // inserts through cbMenus_KeyDown.
            if (info.Type == ScenarioTreeNodeType.Menu)
            {
                cbMenus.Focus();
                return;
            }

            InsertNodeAboveSelectedNode();
        }

        private void menuModifyMenu_Click(object sender, EventArgs e)
        {
            var info = tabFile.SelectedTab?.Tag as TabFileInfo;
            if (info is not null)
            {
                SelectedFileInfo = info;
                selectedEditingNode = info.TreeView.SelectedNode;
                ShowEditControls(selectedEditingNode);
            }
        }

        private void menuMoveToDown_Click(object sender, EventArgs e)
        {
            MoveToDown();
        }

        private void menuMoveToUp_Click(object sender, EventArgs e)
        {
            MoveToUp();
        }

        private void menuNewFile_Click(object sender, EventArgs e)
        {
            CreateNewFileTab();
        }

        private void menuOpen_Click(object sender, EventArgs e)
        {
            OpenFilesWithDialog();
        }

        private void menuOption_Click(object sender, EventArgs e)
        {
            var setting = new SettingForm();
            var result = setting.ShowDialog();
            // The dialog is disposed before its result is used; only the saved setting is read
            // afterwards.
            setting.Dispose();

            if (result == DialogResult.OK)
            {
                var editPanelDisplayType = (EditPanelDisplayType)Properties.Settings.Default.EditPanelDisplayType;
                // The new display mode is applied to the tabs that are open now. Select shows the
                // edit panel on selection; DoubleClick uses double-click and key events instead.
                // Any other value changes no handlers.
                switch (editPanelDisplayType)
                {
                    case EditPanelDisplayType.Select:
                        foreach (TabPage tab in tabFile.TabPages)
                        {
                            if (tab.Tag is TabFileInfo info)
                            {
                                // Removed first, so a handler already in place is not added twice.
                                info.TreeView.AfterSelect -= OnTreeViewAfterSelect;
                                info.TreeView.AfterSelect += OnTreeViewAfterSelect;
                                info.TreeView.NodeMouseDoubleClick -= OnTreeViewNodeDoubleClick;
                                info.TreeView.KeyDown -= OnTreeViewNodeSelect;
                            }
                        }
                        break;
                    case EditPanelDisplayType.DoubleClick:
                        foreach (TabPage tab in tabFile.TabPages)
                        {
                            if (tab.Tag is TabFileInfo info)
                            {
                                // Every handler is removed before any is re-added, so switching
                                // modes never stacks duplicate subscriptions.
                                info.TreeView.AfterSelect -= OnTreeViewAfterSelect;
                                info.TreeView.NodeMouseDoubleClick -= OnTreeViewNodeDoubleClick;
                                info.TreeView.NodeMouseDoubleClick += OnTreeViewNodeDoubleClick;
                                info.TreeView.KeyDown -= OnTreeViewNodeSelect;
                                info.TreeView.KeyDown += OnTreeViewNodeSelect;
                            }
                        }
                        break;
                }
                
            }
        }

        private void menuPaste_Click(object sender, EventArgs e)
        {
            PasteNodes();
        }
    }
}
