/*
 * Tests the scenario editor's main window the way a user would, through the Editor and EditPanel
 * helpers and the form's own handlers reached by name. Most tests first load a game folder with
 * TestEnvironment, open its sample scenario file, and build a fresh Editor inside Ui.Run that is
 * disposed at the end. Assertions check node texts, whose first two characters are the menu number
 * in hex, along with the bytes the tree would save, the tab captions and the saved settings. The
 * later tests cover the settings form, game data loading and config fallback outside the main
 * window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using SyneRix.Config;
using SyneRix.Data;
using SyneRix.Properties;
using SyneRix.Scenario;
using SyneRix.Scenario.Controls;
using SyneRix.Scenario.DisplayForm;
using SyneRix.Scenario.ValueTypeMenu;
using SyneRix.SettingPanel;
using File = System.IO.File;
using Xunit;

namespace SyneRix.Tests
{
    /// <summary> The main window's commands, each run as its user runs it. </summary>
    public class MainWindowTests
    {
        [Fact]
        public void StartLoadsMenusAndSelectsTheDefaultConfig()
        {
            TestEnvironment.Load();
            Ui.Run(() =>
            {
                using (var editor = new Editor())
                {
                    // Menus are keyed by number and print as two upper-case hex digits, a colon
                    // and the name.
                    Assert.Equal("02 : 사건 시작", Program.Menus[2].ToString());
                    Assert.Equal("이동", Program.Menus[0x76].Name);
                    var combo = editor.Control<ToolStripComboBox>("cbMenus");
                    // The combo box lists the menus in the same order as the dictionary's values.
                    Assert.Equal(Program.Menus.Values.ToArray(), combo.Items.Cast<ScenarioMenu>().ToArray());
                    Assert.True(File.Exists(TestEnvironment.DefaultConfigPath));
                    Assert.Equal("Default.config", editor.Control<ToolStripComboBox>("tscConfigFiles").SelectedItem);
                    Assert.Equal(32, GameConfigure.GetIntValue(GameConfigureKey.CharacterCount));
                }
            });
        }

        [Fact]
        public void NewFileMakesSceneSectionAndEndCommands()
        {
            TestEnvironment.Load();
            Ui.Run(() =>
            {
                using (var editor = new Editor())
                {
                    editor.Click("menuNewFile");
                    var top = editor.Tree.Nodes[0];
                    Assert.Equal("Scenario", top.Text);
                    // The new file's root holds one scene, and the scene's first child is the
                    // section that holds the commands.
                    var section = top.Nodes[0].Nodes[0];
                    Assert.Equal(new[] { "02 : 사건 시작", "00 : 종료" }, section.Nodes.Cast<TreeNode>().Select(node => node.Text));
                    // The end command in the section holds an end command of its own.
                    Assert.Equal("00 : 종료", section.Nodes[1].Nodes[0].Text);
                    var indexes = editor.Nodes().Where(node => node.Info.ItemInfo != null).Select(node => node.Info.ItemInfo.Index).ToList();
                    // The three commands (two children and one grandchild) each get a distinct
                    // Index.
                    Assert.Equal(3, indexes.Distinct().Count());
                    Assert.True(editor.Control<ToolStripMenuItem>("menuSave").Enabled);
                }
            });
        }
    

        [Fact]
        public void OpenShowsTheFileAsATreeAndSelectsItsTabWhenOpenedAgain()
        {
            var folder = TestEnvironment.LoadGameFolder();
            var path = TestEnvironment.SamplePath(folder);
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    var tab = await editor.Open(path);
                    Assert.Equal(path, editor.Tree.Nodes[0].Text);
                    // The sample has two scenes under the root, whose text is the full path.
                    Assert.Equal(2, editor.Tree.Nodes[0].Nodes.Count);
                    Assert.Equal("05 : 인물 등장 1:도윤 2:기병 10", editor.Find(0x05).Text);
                    Assert.Equal("07 : 장비 변경 1:도윤 철검 철갑옷 명마", editor.Find(0x07).Text);
                    Assert.Equal("14 : 대사 0:한별: 적이 몰려온다!\\n모두 준비하라.", editor.Find(0x14).Text);
                    // The first child of the 0x03 command is a dialogue line.
                    Assert.Equal("14 : 대사 2:서진: 변수가 참이다.", editor.Find(0x03).Nodes[0].Text);
                    // The goto now holds the Index of the command it jumps to.
                    Assert.Equal(editor.Find(0x01).Info.ItemInfo.Index, Util.ToInt32(editor.Find(0x76).Info.ItemInfo.Values[0]));

                    editor.Click("menuNewFile");
                    // Opening a path that already has a tab selects that tab instead of adding
                    // one, so with the new file there are still two.
                    await editor.Open(path);
                    Assert.Equal(2, editor.Tabs.TabCount);
                    Assert.Same(tab, editor.Tab);

                    var notScenario = Path.ChangeExtension(path, ".txt");
                    File.Copy(path, notScenario);
                    // A readable copy with a different extension is still rejected with
                    // FileNotFoundException.
                    await Assert.ThrowsAsync<FileNotFoundException>(() => (Task)editor.Call("OpenScenarioFile", notScenario, new ScenarioTreeNode()));

                    editor.Click("menuCloseAll");
                    Assert.Equal(0, editor.Tabs.TabCount);
                    // After every tab is closed, the same path opens into one new tab.
                    await editor.Open(path);
                    Assert.Equal(1, editor.Tabs.TabCount);
                }
            });
        }

        [Fact]
        public void SaveWritesTheSameBytesAndKeepsTheOldFileAsBackup()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            // Read before opening, so it can be compared with what save writes from the tree.
            var original = File.ReadAllBytes(path);
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    var tab = await editor.Open(path);
                    // DenoteFile marks the tab as changed so that the save has something to write.
                    editor.Call("DenoteFile", tab);
                    // The disk copy is replaced with three bytes, so the backup can be told apart
                    // from the rewritten file.
                    File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
                    editor.Click("menuSave");
                    Assert.Equal(original, File.ReadAllBytes(path));
                    // The .bak file holds what was on disk just before the save, not the original
                    // sample.
                    Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path + ".bak"));
                    Assert.False(tab.IsDirty);
                    // Saving drops the " *" that an edit adds to the caption.
                    Assert.Equal("sample.eex", tab.Self.Text);

                    // With the original gone there is nothing to back up, and the file is written.
                    File.Delete(path);
                    editor.Call("DenoteFile", tab);
                    editor.Click("menuSave");
                    Assert.Equal(original, File.ReadAllBytes(path));
                    Assert.False(tab.IsDirty);
                }
            });
        }

        [Fact]
        public void ApplyingAnEditedValueChangesTheNodeTextAndTheSavedBytes()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    var tab = await editor.Open(path);
                    var node = editor.Find(0x0B);
                    editor.Select(node);
                    // Exactly one long-number editor is shown for a 0x0B node.
                    var box = EditPanel.Find<DefaultLongNumber>(editor).Single();
                    // A value past int raises no change while typing.
                    Private.Field<TextBox>(box, "tbValue").Text = "99999999999";
                    Private.Field<TextBox>(box, "tbValue").Text = "2500";
                    // The value only reaches the node when the apply button is clicked.
                    EditPanel.ApplyButton(editor).PerformClick();
                    Assert.Equal("0B : 자금 2500", node.Text);
                    Assert.Equal("sample.eex *", tab.Self.Text);
                    // 2500 is 0x09C4, stored low byte first as C4 09 00 00 after the 0B 00 04 00
                    // that comes before every 0x0B value.
                    Assert.True(EditPanel.Contains(editor.Bytes(), new byte[] { 0x0B, 0, 4, 0, 0xC4, 0x09, 0, 0 }));

                    // Selecting another node releases the old panel and its apply button.
                    var panel = editor.Control<FlowLayoutPanel>("flpMenus").Tag as Control;
                    var apply = EditPanel.ApplyButton(editor);
                    editor.Select(editor.Find(0x09));
                    Assert.True(panel.IsDisposed && box.IsDisposed && apply.IsDisposed);
                }
            });
        }

        [Fact]
        public void InsertPutsNewMenusAboveTheSelection()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    var combo = editor.Control<ToolStripComboBox>("cbMenus");

                    var items = editor.Find(0x06);
                    editor.Select(items);
                    // Lower-case hex typed into the combo box is enough to choose menu 0x0B. The
                    // new node goes right above the selection with value 0.
                    combo.Text = "0b";
                    editor.Call("InsertNodeAboveSelectedNode");
                    Assert.Equal("0B : 자금 0", items.PrevNode.Text);

                    // Nothing goes right after 0x01, between it and the command that owns a block.
                    editor.Select(editor.Find(0x03));
                    var count = editor.Nodes().Count();
                    combo.SelectedItem = Program.Menus[0x0B];
                    // The call returns null and the node count stays the same.
                    Assert.Null(editor.Call("InsertNodeAboveSelectedNode"));
                    Assert.Equal(count, editor.Nodes().Count());

                    var music = editor.Find(0x09);
                    editor.Select(music);
                    combo.SelectedItem = Program.Menus[0x03];
                    // Shift+Return in the combo box inserts the chosen menu.
                    editor.Call("cbMenus_KeyDown", combo, new KeyEventArgs(Keys.Shift | Keys.Return));
                    var parent = (ScenarioTreeNode)music.PrevNode;
                    Assert.Equal(0x03, parent.Info.ItemInfo.MenuNumber);
                    Assert.Equal("00 : 종료", parent.Nodes[0].Text);
                    // Menu 0x03 comes in with an end command inside it and a menu 0x01 just above
                    // it.
                    Assert.Equal("01 : 자사건설정", parent.PrevNode.Text);

                    // Shift with a letter that shares the Return bits inserts nothing.
                    count = editor.Nodes().Count();
                    editor.Select(music);
                    // Keys.M is 0x4D and Keys.Return is 0x0D, so a bit test for Return would also
                    // match M. No node is added here.
                    editor.Call("cbMenus_KeyDown", combo, new KeyEventArgs(Keys.Shift | Keys.M));
                    Assert.Equal(count, editor.Nodes().Count());

                    // Nothing may go between menu 1 and a block, whatever the block's own menu.
                    combo.SelectedItem = Program.Menus[0x02];
                    editor.Call("cbMenus_KeyDown", combo, new KeyEventArgs(Keys.Shift | Keys.Return));
                    // music.PrevNode is now the new 0x02 block, and with a menu 1 just above it,
                    // insert is turned off.
                    editor.Select(music.PrevNode);
                    Assert.False(editor.Control<ToolStripMenuItem>("menuInsertItem").Enabled);

                    editor.Select(music);
                    // Quick-add buttons are drawn, and hit, beside menus only.
                    editor.Tree.FastAddNumbers = new[] { 0x14 };
                    Assert.NotEmpty((List<Rectangle>)Private.Call(editor.Tree, "GetButtonBounds", music));
                    // The parent of the 0x02 node is a container, not a menu, so it has no button
                    // bounds.
                    Assert.Empty((List<Rectangle>)Private.Call(editor.Tree, "GetButtonBounds", editor.Find(0x02).Parent));
                    var clickAddButton = Private.Field<EventHandler<ClickMenuEventArgs>>(editor.Tree, "ClickAddButton");
                    // The event is raised through its backing field, just as a button hit would
                    // raise it, and adds a dialogue with its default text above the selection.
                    clickAddButton(editor.Tree, new ClickMenuEventArgs(0x14));
                    Assert.Equal("14 : 대사 없음:", music.PrevNode.Text);

                    // The new commands are saved in a form the reader takes back.
                    var saved = Path.Combine(Path.GetDirectoryName(path), "inserted.eex");
                    File.WriteAllBytes(saved, editor.Bytes());
                    // The root is skipped because its text is the file path, which differs between
                    // the two files.
                    var texts = editor.Nodes().Skip(1).Select(node => node.Text).ToList();
                    await editor.Open(saved);
                    // Reopening the written bytes gives back every inserted node with the same
                    // text.
                    Assert.Equal(texts, editor.Nodes().Skip(1).Select(node => node.Text));
                }
            });
        }

        [Fact]
        public void CutCopyPasteDeleteAndMoveLeaveTheRootAndEndCommandsAlone()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    // Lists the first two characters (the hex menu number) of each command under
                    // the node that follows the first 0x02.
                    string Texts() => string.Join("|", editor.Find(0x02).NextNode.Nodes.Cast<TreeNode>().Select(node => node.Text.Substring(0, 2)));
                    Assert.Equal("0B|04|05|06|07|08|09|0A|12|14|76|14|01|03|00", Texts());

                    editor.Select(editor.Find(0x06));
                    editor.Tree.Focus();
                    editor.Click("menuCopy");
                    editor.Select(editor.Find(0x09));
                    // Paste puts the copied 0x06 right above the selected 0x09.
                    editor.Click("menuPaste");
                    Assert.Equal("0B|04|05|06|07|08|06|09|0A|12|14|76|14|01|03|00", Texts());
                    // The pasted copy gets a new Index and does not share the original's.
                    Assert.NotEqual(editor.Find(0x06).Info.ItemInfo.Index, editor.Find(0x06, 1).Info.ItemInfo.Index);

                    editor.Select(editor.Find(0x06, 1));
                    editor.Click("menuDel");
                    editor.Select(editor.Find(0x04));
                    editor.Tree.Focus();
                    editor.Click("menuCut");
                    Assert.Equal("0B|05|06|07|08|09|0A|12|14|76|14|01|03|00", Texts());
                    editor.Select(editor.Find(0x0B));
                    editor.Click("menuPaste");
                    // A cut node is pasted back above the new selection, here the 0x0B.
                    Assert.Equal("04|0B|05|06|07|08|09|0A|12|14|76|14|01|03|00", Texts());

                    editor.Select(editor.Find(0x09));
                    editor.Click("menuMoveToUp");
                    // Move up swaps 0x09 with the 0x08 above it.
                    Assert.Equal("04|0B|05|06|07|09|08|0A|12|14|76|14|01|03|00", Texts());
                    editor.Select(editor.Find(0x09));
                    editor.Click("menuMoveToDown");
                    editor.Click("menuMoveToDown");
                    // Two moves down take 0x09 below 0x08 and then below 0x0A.
                    Assert.Equal("04|0B|05|06|07|08|0A|09|12|14|76|14|01|03|00", Texts());
                    Assert.Equal("09 : 배경음 Track 3", editor.Find(0x09).Text);

                    // Selected out of order, two menus each move below their next neighbour.
                    editor.Select(editor.Find(0x07));
                    // Adding to the private list makes a two-node selection without the click
                    // handler, so no anchor is set.
                    Private.Field<List<TreeNode>>(editor.Tree, "selectedNodes").Add(editor.Find(0x0B));
                    editor.Click("menuMoveToDown");
                    // 0B goes below 05 and 07 goes below 08, each by one place, though 07 was
                    // selected first.
                    Assert.Equal("04|05|0B|06|08|07|0A|09|12|14|76|14|01|03|00", Texts());

                    // Escape before a click set an anchor, and F12, leave the selection as it is;
                    // Escape after a click goes back to the clicked node.
                    var tree = editor.Tree;
                    // Sends the key straight to the tree's key handler, as a key press would.
                    void Key(Keys key) => Private.Call(tree, "OnTreeViewKeyDownEventHandler", tree, new KeyEventArgs(key));
                    Key(Keys.Escape);
                    Assert.Equal(2, tree.SelectedNodes.Count);
                    // A normal click sets the anchor that Escape goes back to.
                    Private.Call(tree, "SelectByNormalClick", editor.Find(0x07));
                    Private.Field<List<TreeNode>>(tree, "selectedNodes").Add(editor.Find(0x0B));
                    Key(Keys.F12);
                    Assert.Equal(2, tree.SelectedNodes.Count);
                    Key(Keys.Escape);
                    Assert.Equal(new TreeNode[] { editor.Find(0x07) }, tree.SelectedNodes);

                    var end = editor.Find(0x02).NextNode.LastNode;
                    editor.Select(end);
                    // Deleting or moving up the section's end command, and deleting the root, all
                    // leave the tree unchanged.
                    editor.Call("DeleteSelectedNodes");
                    editor.Call("MoveToUp");
                    editor.Select(editor.Tree.Nodes[0]);
                    editor.Call("DeleteSelectedNodes");
                    Assert.Equal("04|05|0B|06|08|07|0A|09|12|14|76|14|01|03|00", Texts());
                    Assert.Single(editor.Tree.Nodes);
                }
            });
        }

        [Fact]
        public void UndoAndRedoRestoreTheTree()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    string Texts() => string.Join("|", editor.Nodes().Select(node => node.Text));
                    var before = Texts();
                    editor.Select(editor.Find(0x0B));
                    // Sets the 0x0B value to 7, the first of two undoable edits.
                    Private.Field<TextBox>(EditPanel.Find<DefaultLongNumber>(editor).Single(), "tbValue").Text = "7";
                    EditPanel.ApplyButton(editor).PerformClick();
                    editor.Select(editor.Find(0x06));
                    editor.Click("menuDel");
                    var after = Texts();

                    // Undo works in reverse: the first brings back the deleted 0x06, the second
                    // the old value.
                    editor.Click("menuUndo");
                    Assert.Equal("06 : 아이템 획득 장궁", editor.Find(0x06).Text);
                    editor.Click("menuUndo");
                    Assert.Equal(before, Texts());
                    // The value is back to 1500, stored as DC 05 00 00.
                    Assert.Equal(new byte[] { 0xDC, 0x05, 0, 0 }, editor.Find(0x0B).Info.ItemInfo.Values[0]);
                    // With both edits undone there is nothing left to undo.
                    Assert.False(editor.Control<ToolStripMenuItem>("menuUndo").Enabled);

                    editor.Click("menuRedo");
                    editor.Click("menuRedo");
                    Assert.Equal(after, Texts());
                    // Both redos restore the tree and the value 7.
                    Assert.Equal(new byte[] { 7, 0, 0, 0 }, editor.Find(0x0B).Info.ItemInfo.Values[0]);

                    // A new edit after an undo leaves nothing to redo.
                    editor.Click("menuUndo");
                    editor.Select(editor.Find(0x09));
                    editor.Click("menuDel");
                    // The new delete after an undo clears the redo history.
                    Assert.False(editor.Control<ToolStripMenuItem>("menuRedo").Enabled);

                    // Undo brings back the last scene, and both scenes deleted together.
                    var scenes = editor.Tree.Nodes[0].Nodes;
                    var withScenes = Texts();
                    editor.Select(scenes[1]);
                    editor.Click("menuDel");
                    editor.Click("menuUndo");
                    Assert.Equal(withScenes, Texts());
                    editor.Select(scenes[0]);
                    Private.Field<List<TreeNode>>(editor.Tree, "selectedNodes").Add(scenes[1]);
                    // Both scenes are selected and deleted in one step, so one undo brings them
                    // both back.
                    editor.Click("menuDel");
                    Assert.Equal(0, scenes.Count);
                    editor.Click("menuUndo");
                    Assert.Equal(withScenes, Texts());
                }
            });
        }

        [Fact]
        public void RefreshReloadsTheFileIntoItsTab()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    var bytes = File.ReadAllBytes(path);
                    // Finds the 0x0B command holding 1500, stored as DC 05.
                    var money = EditPanel.IndexOf(bytes, new byte[] { 0x0B, 0, 4, 0, 0xDC, 0x05 });
                    bytes[money + 4] = 0xC4;
                    // Writes C4 09 over it, which is 2500 read low byte first.
                    bytes[money + 5] = 0x09;
                    File.WriteAllBytes(path, bytes);

                    editor.Click("menuRefresh");
                    // The reload finishes later, so the test keeps pumping until the node text
                    // shows the new value.
                    Ui.PumpUntil(() => editor.Find(0x0B).Text == "0B : 자금 2500");
                    Assert.Equal(1, editor.Tabs.TabCount);
                    // After the reload the goto still holds the Index of its target.
                    Assert.Equal(editor.Find(0x01).Info.ItemInfo.Index, Util.ToInt32(editor.Find(0x76).Info.ItemInfo.Values[0]));
                }
            });
        }

        [Fact]
        public void RecentFilesPutTheLatestFirstAndKeepTheConfiguredCount()
        {
            var folder = TestEnvironment.LoadGameFolder();
            var path = TestEnvironment.SamplePath(folder);
            Ui.Run(() =>
            {
                // Starts from an empty JSON list with room for three entries.
                AppConfigure.AddUpdateAppSettings("RecentFiles", "[]");
                Settings.Default.RecentFiles = 3;
                using (var editor = new Editor())
                {
                    foreach (var name in new[] { "a.eex", "b.eex", "c.eex", "a.eex" })
                    {
                        // Adding "a.eex" again moves it to the front instead of adding a
                        // duplicate, which leaves a, c, b.
                        editor.Call("AddRecentFile", name);
                    }

                    var data = new DataObject(DataFormats.FileDrop, new[] { path });
                    // Dropping a file on the tab control opens it. Its path goes in front and the
                    // list is cut to three: path, a, c.
                    editor.Call("tabFile_DragDrop", editor.Tabs, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    Ui.PumpUntil(() => editor.Tabs.TabCount == 1 && AppConfigure.GetValue("RecentFiles").Contains("sample"));
                    Assert.Equal(new[] { path, "a.eex", "c.eex" }, JsonConvert.DeserializeObject<string[]>(AppConfigure.GetValue("RecentFiles")));
                    var items = editor.Control<ToolStripMenuItem>("menuRecentFiles").DropDownItems.Cast<ToolStripItem>().Select(item => item.Text);
                    // Menu entries are numbered from 1 in the same order.
                    Assert.Equal(new[] { "1 : " + path, "2 : a.eex", "3 : c.eex" }, items);
                }
            });
        }

        [Fact]
        public void FindNextAndPreviousWalkToTheMenusOfTheChosenNumber()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    // The search form is taken before the menu click that shows it.
                    var search = Private.Field<Form>(editor.Form, "searchForm");
                    editor.Click("menuFindMenu");
                    Private.Field<ComboBox>(search, "cbMenus").SelectedItem = Program.Menus[0x14];
                    // Starting from the root, the first Find next lands on the first 0x14 below
                    // it.
                    editor.Select(editor.Tree.Nodes[0]);
                    var next = Private.Field<Button>(search, "btnFindNext");
                    next.PerformClick();
                    Assert.Same(editor.Find(0x14), editor.Tree.SelectedNode);
                    next.PerformClick();
                    next.PerformClick();
                    // Three Find next clicks reach the third 0x14.
                    Assert.Same(editor.Find(0x14, 2), editor.Tree.SelectedNode);
                    Private.Field<Button>(search, "btnFindPrev").PerformClick();
                    Assert.Same(editor.Find(0x14, 1), editor.Tree.SelectedNode);

                    // With nothing selected, the walks start at the first and the last node.
                    editor.Tree.SelectedNode = null;
                    next.PerformClick();
                    Assert.Same(editor.Find(0x14), editor.Tree.SelectedNode);
                    editor.Tree.SelectedNode = null;
                    Private.Field<Button>(search, "btnFindPrev").PerformClick();
                    // Find previous with nothing selected starts from the end and reaches the
                    // fourth 0x14, the last in tree order.
                    Assert.Same(editor.Find(0x14, 3), editor.Tree.SelectedNode);
                    search.Hide();
                }
            });
        }

        [Fact]
        public void SettingsPanelsApplyTheirValuesAndCharacterListsLeaveExcludedCharactersOut()
        {
            TestEnvironment.LoadGameFolder();
            Ui.Run(() =>
            {
                using (var form = new SettingForm())
                {
                    form.Show();
                    Application.DoEvents();
                    var panels = Private.Field<List<ISettingPanel>>(form, "settingPanels");
                    var general = panels.OfType<General>().Single();
                    // Adds menu 0x14 to the quick-add list. It is saved as decimal 20.
                    Private.Field<ComboBox>(general, "cbMenus").SelectedItem = Program.Menus[0x14];
                    Private.Call(general, "btnAddItem_Click", null, EventArgs.Empty);
                    Private.Field<CheckBox>(panels.OfType<SettingPanel.File>().Single(), "ckAutoBackup").Checked = false;
                    var character = panels.OfType<Character>().Single();
                    // Leaving character 1 out of the first list saves [1] for that list.
                    Private.Field<ListBox>(character, "lbChar").SetSelected(1, false);
                    Private.Field<TextBox>(character, "tbName").Text = "아군";
                    // Adds a second named list, which has no characters left out and so is saved
                    // as [].
                    Private.Call(character, "btnAddItem_Click", null, EventArgs.Empty);

                    // Apply is the step that writes every panel's values into Settings.Default,
                    // which is then checked after the form is disposed.
                    Private.Call(form, "btnApply_Click", null, EventArgs.Empty);
                }

                Assert.Equal("[20]", Settings.Default.FastAddMenuNumbers);
                Assert.False(Settings.Default.AutoBackup);
                Assert.Equal("[\"기본\",\"아군\"]", Settings.Default.SavedCharterList);
                Assert.Equal("[[1],[]]", Settings.Default.ExceptChartersList);
                Assert.Equal(0, Settings.Default.SelectedCharacterList);

                using (var menu = new CharSelectMenu())
                {
                    // 65535 is 0xFFFF and shows as the last, FFFF, entry.
                    menu.Init(65535);
                    // The list fills in later, so the test waits until loading clears.
                    Ui.PumpUntil(() => !Private.Field<bool>(menu, "loading"));
                    var names = Private.Field<ComboBox>(menu, "cbList").Items.Cast<object>().Select(item => item.ToString()).ToList();
                    Assert.Contains("00: 한별", names);
                    // Character 1 is left out because it is excluded in the selected list, index
                    // 0.
                    Assert.DoesNotContain("01: 도윤", names);
                    Assert.Equal("FFFF: 없음", names.Last());
                }
            });
        }

        [Fact]
        public void GameFolderGivesNamesAndLeavesAMissingFileNull()
        {
            // Works on a copy because loading and the later delete change files in the folder.
            var folder = TestEnvironment.CopyGameFolder();
            var dataPath = Path.Combine(folder, "data.e5");
            Assert.True(new E5FileData(dataPath).IsCompression);
            Settings.Default.CurrentFolderPath = folder;
            Program.LoadGameFolder();

            Assert.Equal(SampleGame.Program.CharacterNames, Program.GameData.Characters.Select(character => character.Name));
            Assert.Equal(SampleGame.Program.FaceIndexOf(3), Program.GameData.Characters[3].FaceIndex);
            // Loading leaves data.e5 uncompressed on disk.
            Assert.False(new E5FileData(dataPath).IsCompression);

            // An index whose last entry runs into the end of the file, with no zero entry after it.
            var noEnd = Path.Combine(folder, "noend.e5");
            var header = new byte[0x11C];
            // Fills the last 12 bytes of the 0x11C-byte header with three values.
            new[] { 1, 1, 0x200 }.SelectMany(value => Util.GetBytes(value, false)).ToArray().CopyTo(header, 0x110);
            File.WriteAllBytes(noEnd, header);
            var entries = Task.Run(() => new E5FileData(noEnd).IndexInfoCollection.Count);
            // Runs on a worker with a ten-second limit, so a read that never ends fails the test
            // instead of hanging it.
            Assert.True(entries.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(1, entries.Result);
            Assert.Equal(SampleGame.Program.ClassNames, Program.ExeData.ClassNames);
            Assert.Equal(new[] { "나무검", "철검", "청동창", "장창", "단궁", "장궁", "철퇴", "부채", "별의 검" }, Program.GetWeapons().Select(item => item.Name));
            Assert.Equal(new[] { "가죽갑옷", "철갑옷", "비단옷", "도포", "별의 갑옷" }, Program.GetArmors().Select(item => item.Name));
            Assert.Equal(new[] { 12, 13, 14, 15, 16, 17, 18, 19, 24, 25, 26, 27, 28, 29, 30, 31, 34, 35, 36, 37, 38, 39 },
                         Program.GetAuxiliaries().Select(item => item.Index));
            Assert.Equal(40, Program.GetItems().Count);

            File.Delete(Path.Combine(folder, "star.e5"));
            Program.LoadGameFolder();
            // Without star.e5 its data is null while the other game data still loads.
            Assert.Null(Program.StarData);
            Assert.NotNull(Program.GameData);
            // The item count drops from 40 to 32 when star.e5 is gone.
            Assert.Equal(32, Program.GetItems().Count);
        }

        [Fact]
        public void AKeyMissingFromTheSelectedConfigComesFromTheDefaultAndIsWrittenIntoIt()
        {
            TestEnvironment.Load();
            var path = Path.Combine(GameConfigure.ConfigurationFolderPath, "Test.config");
            var text = File.ReadAllText(TestEnvironment.DefaultConfigPath)
                           .Replace("<add key=\"TrackCount\" value=\"30\" />", "")
                           .Replace("<add key=\"ClassCount\" value=\"16\" />", "<add key=\"ClassCount\" value=\"0x11\" />");
            File.WriteAllText(path, text);
            try
            {
                Settings.Default.CurrentConfigType = "Test.config";
                // The cache is cleared so the next load reads the edited file again.
                TestEnvironment.GameConfigureCache().Clear();
                GameConfigure.LoadConfigure();
                // The value "0x11" is read as 17.
                Assert.Equal(17, GameConfigure.GetIntValue(GameConfigureKey.ClassCount));
                Assert.Equal(30, GameConfigure.GetIntValue(GameConfigureKey.TrackCount));
                // The missing key comes from Default.config and is also written into Test.config.
                Assert.Contains("key=\"TrackCount\" value=\"30\"", File.ReadAllText(path));

                // A config that can't be written, inside a file, still gives the default it read.
                Settings.Default.CurrentConfigType = Path.Combine("Default.config", "Test.config");
                TestEnvironment.GameConfigureCache().Clear();
                GameConfigure.LoadConfigure();
                Assert.Equal(30, GameConfigure.GetIntValue(GameConfigureKey.TrackCount));
            }
            finally
            {
                File.Delete(path);
                TestEnvironment.GameConfigureCache().Clear();
                // Restores the default config for the tests that follow.
                TestEnvironment.Load();
            }
        }

        [Fact]
        public void ChoicePreviewDrawsTheSpeakersFaceAndTheNumberedChoices()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    editor.Select(editor.Find(0x12));
                    Assert.Contains(EditPanel.Find<Button>(editor), button => button.Text == "선택문 미리보기");
                    using (var preview = new PreviewChoiceDialogForm())
                    {
                        // The preview takes the value editors shown on the edit panel.
                        preview.SetValues(EditPanel.Find<BaseValueTypeMenu>(editor).ToList());
                        var face = (Bitmap)Private.Field<PictureBox>(preview, "pbFace").Image;
                        Assert.Equal(Color.FromArgb(252, 252, 84), face.GetPixel(60, 64));
                        Assert.Equal(Color.FromArgb(0, 168, 168), face.GetPixel(2, 2));
                        var letters = (Bitmap)Private.Field<PictureBox>(preview, "pbLetters").Image;
                        Assert.True(EditPanel.HasColor(letters, 28, 24, 16, 16, Color.Black), "1.");
                        Assert.True(EditPanel.HasColor(letters, 28, 44, 16, 16, Color.Black), "2.");
                        // The black "1." and "2." are 20 pixels apart, and nothing black is drawn
                        // where a third line would begin, so only two choices are drawn.
                        Assert.False(EditPanel.HasColor(letters, 28, 64, 300, 16, Color.Black));
                    }
                }
            });
        }
    }
}
