/*
 * Checks editor behaviour end to end against the sample scenario: each test loads the game folder,
 * opens the sample file in an Editor and works its controls, often reaching private fields and
 * handlers by name through Private. The six tests cover goto targets across save and delete, copy,
 * paste and restore in a collection's list, the talk preview's pages, text search in both
 * directions, the character option's three modes, and saving every open tab. The one test that
 * edits the shared static menu settings puts them back in a finally block, so tests run after it
 * see the original configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SyneRix.Config;
using SyneRix.Errors;
using SyneRix.Scenario;
using SyneRix.Scenario.Controls;
using SyneRix.Scenario.DisplayForm;
using SyneRix.Scenario.ValueTypeMenu;
using SyneRix.Scenario.ValueTypeMenu.Option;
using Xunit;

namespace SyneRix.Tests
{
    /// <summary> Goto targets, the collection list, the talk preview, text search, the character option and save all. </summary>
    public class BehaviourTests
    {
        [Fact]
        public void GotoKeepsItsTargetOnSaveAndReportsATargetThatIsGone()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    // A new command between the goto and its target changes the distance.
                    editor.Select(editor.Find(0x14, 1));
                    editor.Control<ToolStripComboBox>("cbMenus").SelectedItem = Program.Menus[0x0B];
                    editor.Call("InsertNodeAboveSelectedNode");
                    var saved = Path.Combine(Path.GetDirectoryName(path), "goto.eex");
                    File.WriteAllBytes(saved, editor.Bytes());

                    await editor.Open(saved);
                    // After reopening, the goto's first value has to equal the target node's
                    // index, which shows that the distance was recomputed rather than copied from
                    // the old file.
                    var target = editor.Find(0x01).Info.ItemInfo.Index;
                    Assert.Equal(target, Util.ToInt32(editor.Find(0x76).Info.ItemInfo.Values[0]));

                    var talk = editor.Find(0x14, 1);
                    // Pointing the goto at a talk and then deleting that talk leaves it with an
                    // index that no node has any more, and producing the bytes must then fail with
                    // this message.
                    editor.Find(0x76).Info.ItemInfo.SetValue(0, Util.GetBytes(talk.Info.ItemInfo.Index));
                    editor.Select(talk);
                    editor.Call("DeleteSelectedNodes");
                    var error = Assert.Throws<ProgramException>(() => editor.Bytes());
                    Assert.StartsWith("Goto 메뉴의 값이 ID값을 벗어납니다.", error.Message);
                }
            });
        }

        [Fact]
        public void CollectionListCopiesPastesAndRestoresARow()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    var node = editor.Find(0x0A);
                    editor.Select(node);
                    var character = EditPanel.Find<CharSelectMenu>(editor).Single();
                    // The character menu is polled until its loading flag is false, so the list
                    // rows and the values asserted below come from finished data.
                    Ui.PumpUntil(() => !Private.Field<bool>(character, "loading"));
                    var collection = EditPanel.Find<ValueTypeCollection>(editor).Single();
                    var list = Private.Field<ListBox>(collection, "lbList");
                    // The sample's 0x0A command stores characters 3, 4 and 5 with levels 5, 6 and
                    // 7, and CharacterNames[3], [4] and [5] are 하람, 이슬 and 가온.
                    Assert.Equal(new[] { "하람 Lv5", "이슬 Lv6", "가온 Lv7" }, list.Items.Cast<string>());

                    // Copying row 0 and pasting it over row 2 changes both the row text and the
                    // shared controls, which then show character 3 and level 5 for the selected
                    // row.
                    list.SelectedIndex = 0;
                    Private.Call(collection, "menuCopyItem_Click", null, EventArgs.Empty);
                    list.SelectedIndex = 2;
                    Private.Call(collection, "menuPasteItem_Click", null, EventArgs.Empty);
                    Assert.Equal("하람 Lv5", list.Items[2]);
                    Assert.Equal(3, character.GetValue());
                    Assert.Equal("5", Private.Field<TextBox>(EditPanel.Find<DefaultNumber>(editor).Single(), "tbValue").Text);

                    // Restore brings row 2 back to its stored values, character 5 and level 7.
                    Private.Call(collection, "menuRestore_Click", null, EventArgs.Empty);
                    Assert.Equal("가온 Lv7", list.Items[2]);
                    Assert.Equal(5, character.GetValue());

                    // After pasting again and applying, the values come out as character and level
                    // pairs 3,5 then 4,6 then 3,5, and the node text reads them back the same way.
                    Private.Call(collection, "menuPasteItem_Click", null, EventArgs.Empty);
                    EditPanel.ApplyButton(editor).PerformClick();
                    Assert.Equal(new[] { 3, 5, 4, 6, 3, 5 }, node.Info.ItemInfo.Values.Select(value => Util.ToUInt16(value)));
                    Assert.Equal("0A : 부대 배치 3:하람 5 4:이슬 6 3:하람 5", node.Text);

                    // A collection of two groups followed by another: the later one shows its own value.
                    var settings = Private.StaticField<Dictionary<string, string>>(typeof(MenuConfigure), "SettingValues");
                    var saved = new Dictionary<string, string>(settings);
                    var valueTypes = typeof(ScenarioMenuUtil).GetField("_menuValueTypes", BindingFlags.NonPublic | BindingFlags.Static);
                    var money = editor.Find(0x0B);
                    editor.Select(money);
                    try
                    {
                        // The 0x0A settings are replaced so that a value of its own follows the
                        // collection; _menuValueTypes is set to null here and set to null again in
                        // the finally block once the settings are restored.
                        settings["MenuValueTypes_0A"] = "2,54,54";
                        settings["MenuValueTypeGroup_0A"] = "1;인물#1;레벨#1;끝";
                        settings["MenuCollection_0A"] = "3;2;[Characters,$0] Lv{$1}#1;1;";
                        valueTypes.SetValue(null, null);
                        editor.Control<ToolStripComboBox>("cbMenus").Text = "0a";
                        var added = (ScenarioTreeNode)editor.Call("InsertNodeAboveSelectedNode");
                        // Value 6 of the new node is set to 9, and the last number box must show 9
                        // rather than a value taken from the collection's shared controls.
                        added.Info.ItemInfo.SetValue(6, Util.GetBytes((ushort)9));
                        editor.Select(added);
                        Assert.Equal("9", Private.Field<TextBox>(EditPanel.Find<DefaultNumber>(editor).Last(), "tbValue").Text);
                    }
                    finally
                    {
                        settings.Clear();
                        saved.ToList().ForEach(pair => settings.Add(pair.Key, pair.Value));
                        valueTypes.SetValue(null, null);
                    }
                }
            });
        }

        [Fact]
        public void TalkPreviewShowsItsLinesPageByPage()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    editor.Select(editor.Find(0x14));
                    Private.Field<TextBox>(EditPanel.Find<DefaultText>(editor).Single(), "tbValue").Text = "l1\r\nl2\r\nl3\r\nl4\r\nl5";
                    Assert.Contains(EditPanel.Find<Button>(editor), button => button.Text == "대사 미리보기");
                    using (var preview = new PreviewTalkDialogForm())
                    {
                        preview.SetValues(EditPanel.Find<BaseValueTypeMenu>(editor).ToList());
                        var letters = Private.Field<PictureBox>(preview, "pbLetters");
                        // Each of the four text rows is taken to be drawn when black pixels appear
                        // in a 40 by 16 box at x 28, starting at y 4 and going down 20 a row, so
                        // row 3 is checked from y 64.
                        bool Row(int row) => EditPanel.HasColor((Bitmap)letters.Image, 28, 4 + row * 20, 40, 16, Color.Black);

                        // Five lines fill four rows on the first page; a click shows the second
                        // page with only l5 in its top row, and a second click returns to the
                        // first page.
                        Assert.Equal(new[] { true, true, true, true }, Enumerable.Range(0, 4).Select(Row));
                        Private.Call(letters, "OnClick", EventArgs.Empty);
                        Assert.Equal(new[] { true, false, false, false }, Enumerable.Range(0, 4).Select(Row));
                        Private.Call(letters, "OnClick", EventArgs.Empty);
                        Assert.Equal(new[] { true, true, true, true }, Enumerable.Range(0, 4).Select(Row));
                    }
                }
            });
        }

        [Fact]
        public void TextSearchFindsTheNextAndPreviousNodeContainingTheText()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    var search = Private.Field<Form>(editor.Form, "searchForm");
                    editor.Click("menuFindMenu");
                    Private.Field<RadioButton>(search, "rbText").Checked = true;
                    var text = Private.Field<TextBox>(search, "tbSearchText");
                    text.Text = "건너뛴다";
                    // Search starts from the first root node, so Find Next has to reach the
                    // skipped talk by moving forward through the tree.
                    editor.Select(editor.Tree.Nodes[0]);
                    Private.Field<Button>(search, "btnFindNext").PerformClick();
                    Assert.Same(editor.Find(0x14, 1), editor.Tree.SelectedNode);
                    text.Text = "몰려온다";
                    // Find Previous from the skipped talk goes back to the earlier talk whose text
                    // holds 몰려온다.
                    Private.Field<Button>(search, "btnFindPrev").PerformClick();
                    Assert.Same(editor.Find(0x14), editor.Tree.SelectedNode);
                    search.Hide();
                }
            });
        }

        [Fact]
        public void CharacterOptionSwitchesBetweenListNameAndNumber()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    var node = editor.Find(0x08);
                    editor.Select(node);
                    var menu = EditPanel.Find<CharSelectMenu>(editor).Single();
                    Ui.PumpUntil(() => !Private.Field<bool>(menu, "loading"));
                    var option = editor.Control<FlowLayoutPanel>("flpOptions").Controls.OfType<CharSelectOption>().Single();
                    // The option takes the width of the menu panel less the vertical scroll bar
                    // width and 6 more pixels, as passed to its SetSize.
                    Assert.Equal(editor.Control<FlowLayoutPanel>("flpMenus").Width - SystemInformation.VerticalScrollBarWidth - 6, option.Width);
                    RadioButton Radio(string text) => option.Controls[0].Controls.OfType<RadioButton>().Single(radio => radio.Text == text);

                    Radio("번호").Checked = true;
                    var number = Private.Field<TextBox>(menu, "tbNumber");
                    Assert.True(number.Visible);
                    Assert.False(Private.Field<ComboBox>(menu, "cbList").Visible);
                    // A number of 500 makes GetValue throw InvalidDataException, while 35 comes
                    // back unchanged.
                    number.Text = "500";
                    Assert.Throws<InvalidDataException>(() => menu.GetValue());
                    number.Text = "35";
                    Assert.Equal(35, menu.GetValue());

                    Radio("이름").Checked = true;
                    var name = Private.Field<TextBox>(menu, "tbName");
                    // An empty name gives 65535, the largest ushort, rather than an exception.
                    name.Text = "";
                    Assert.Equal(65535, menu.GetValue());
                    // The name 하늘 resolves to character 18, its place in the sample's
                    // CharacterNames, which the applied node text shows as 18:하늘.
                    name.Text = "하늘";
                    EditPanel.ApplyButton(editor).PerformClick();
                    Assert.Equal("08 : 상태 변경 18:하늘 마비+중독", node.Text);
                }
            });
        }

        [Fact]
        public void SaveAllFilesSavesEveryOpenTab()
        {
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            var paths = new[] { "a.eex", "b.eex" }.Select(name => Path.Combine(Path.GetDirectoryName(path), name)).ToList();
            paths.ForEach(copy => File.Copy(path, copy));
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    var tabs = new List<TabFileInfo>();
                    foreach (var copy in paths)
                    {
                        var tab = await editor.Open(copy);
                        // The first file gets 7 and the second 8, because tabs.Count is 0 and then
                        // 1 when each value is set.
                        editor.Find(0x0B).Info.ItemInfo.SetValue(0, Util.GetBytes(tabs.Count + 7));
                        editor.Call("DenoteFile", tab);
                        tabs.Add(tab);
                    }

                    editor.Click("menuSaveAllFiles");
                    Assert.All(tabs, tab => Assert.False(tab.IsDirty));
                    // The expected bytes are the 0x0B menu as a little-endian ushort, value type 4
                    // as a ushort and the value 7 as a four-byte int, the same layout in which the
                    // sample program writes its commands.
                    Assert.True(EditPanel.Contains(File.ReadAllBytes(paths[0]), new byte[] { 0x0B, 0, 4, 0, 7, 0, 0, 0 }));
                    Assert.True(EditPanel.Contains(File.ReadAllBytes(paths[1]), new byte[] { 0x0B, 0, 4, 0, 8, 0, 0, 0 }));
                }
            });
        }
    }
}
