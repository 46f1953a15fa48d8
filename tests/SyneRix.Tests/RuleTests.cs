/*
 * Tests, as xUnit facts, how command values are rendered as node and line text. Also covers how
 * the number, condition, string, string-list and range parsers evaluate and report syntax errors,
 * how the value-type controls map values to selections, and how undo history, Ls11 decoding and
 * Korean search behave. Tests that need configs call TestEnvironment.Load or LoadGameFolder first,
 * and tests that create controls run through Ui.Run on the shared STA thread. Tests that null out
 * Program.GameData or ExeData restore it in a finally block, since later tests read the same
 * static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SyneRix.Compression;
using SyneRix.Evaluator;
using SyneRix.Evaluator.Condition;
using SyneRix.Evaluator.Number;
using SyneRix.Evaluator.Range;
using SyneRix.Evaluator.String;
using SyneRix.Evaluator.Strings;
using SyneRix.Extensions;
using SyneRix.Scenario;
using SyneRix.Scenario.Controls;
using SyneRix.Scenario.ValueTypeMenu;
using Xunit;

namespace SyneRix.Tests
{
    /// <summary> The rules and error paths that the editor's commands rest on. </summary>
    public class RuleTests
    {
        /// <summary>
        /// EUC-KR takes two bytes per Hangul syllable, which is why the two-syllable talk text
        /// below measures 5 bytes with its terminating zero.
        /// </summary>
        private static readonly Encoding Korean = Encoding.GetEncoding("euc-kr");

        /// <summary>
        /// Renders one value the way a tree node shows it, with the option built from the menu and
        /// value-type pair.
        /// </summary>
        private static string Text(int menu, int type, params byte[] bytes)
        {
            return ScenarioMenuUtil.GetDisplayValueTextByValueType(type, bytes, ScenarioMenuOption.CreateOption(menu, type));
        }

        /// <summary>
        /// Packs the int into two bytes through a ushort cast, so 65535 is the all-ones value that
        /// several menus render as none.
        /// </summary>
        private static string Text(int menu, int type, int value) => Text(menu, type, Util.GetBytes((ushort)value));

        /// <summary>
        /// ToDictionary throws on a repeated name, so each name may be given only once.
        /// </summary>
        private static Context Values(params (string Name, object Value)[] values)
        {
            return new Context(values.ToDictionary(value => value.Name, value => value.Value));
        }

        [Fact]
        public void NodeTextOfCheckedDropDownNumberAndTextValues()
        {
            TestEnvironment.Load();
            // Only 1 reads as True. 0 and 65535 both read False, and any other value shows as
            // unknown together with its number.
            Assert.Equal("True", Text(4, 38, 1));
            Assert.Equal("False", Text(4, 38, 0));
            Assert.Equal("False", Text(4, 38, 65535));
            Assert.Equal("?:2", Text(4, 38, 2));
            // 3 gets a track label, while 30 lies past the 0 to 29 that 0~TrackCount-1 lists below
            // and shows as the bare number.
            Assert.Equal("Track 3", Text(9, 12, 3));
            Assert.Equal("30", Text(9, 12, 30));
            Assert.Equal("5", Text(9, 70, 5));
            Assert.Equal("10", Text(5, 54, 10));
            // This type takes four bytes, least significant first, so FE FF FF FF is -2 as a
            // signed 32-bit value.
            Assert.Equal("-2", Text(0x0B, 4, 0xFE, 0xFF, 0xFF, 0xFF));
            // The newline shows as a backslash followed by n, the ampersand is doubled, and the
            // terminating zero is dropped.
            Assert.Equal("a\\nb&&c", Text(0x14, 5, Korean.GetBytes("a\nb&c\0")));
        }

        [Fact]
        public void NodeTextOfCharactersItemsStatusAndEquipment()
        {
            TestEnvironment.LoadGameFolder();
            Assert.Equal("없음", Text(5, 2, 65535));
            // Known characters show their index and name, while 32 has no entry and shows as
            // unknown.
            Assert.Equal("1:도윤", Text(5, 2, 1));
            Assert.Equal("?:32", Text(5, 2, 32));
            // Values counting down from 65534 name variables counting up, so 61439 is 65534 - 4095
            // and shows as Var4095.
            Assert.Equal("Var0", Text(5, 2, 65534));
            Assert.Equal("Var4095", Text(5, 2, 61439));
            Assert.Equal(new[] { "모든인물", "아군or우군", "적군", "아군직면인물" }, Enumerable.Range(32, 4).Select(value => Text(8, 57, value)));
            Assert.Equal("2:기병", Text(5, 3, 2));
            Assert.Equal("병종?:99", Text(5, 3, 99));
            Assert.Equal("장궁", Text(6, 23, 5));
            Assert.Equal("별의 갑옷", Text(6, 23, 33));
            Assert.Equal("없음", Text(6, 23, 65535));
            Assert.Equal("?:100", Text(6, 23, 100));
            // This type is a bit mask: 0x92 and 0x0C show combined flag names, while 0x80 alone
            // shows the same none text as 65535.
            Assert.Equal("해제-마비+중독", Text(8, 48, 0x92));
            Assert.Equal("금책+혼란", Text(8, 48, 0x0C));
            Assert.Equal("없음", Text(8, 48, 0x80));
            Assert.Equal("없음", Text(8, 48, 65535));
            // 0 and 65535 share the default text and 1 has its own. The unknown weapon value 10
            // shows as 8, the value less two.
            Assert.Equal(new[] { "기본장비", "기본장비", "장비없음", "철검", "무기?:8" }, new[] { 0, 65535, 1, 3, 10 }.Select(value => Text(7, 59, value)));
            Assert.Equal("철갑옷", Text(7, 60, 3));
            Assert.Equal(new[] { "명마", "은팔찌", "별 반지" }, new[] { 4, 10, 20 }.Select(value => Text(7, 61, value)));

            // Without game data, the character name falls back to a prefixed unknown form.
            var data = Program.GameData;
            Program.GameData = null;
            try
            {
                Assert.Equal("인물?:1", Text(5, 2, 1));
            }
            finally
            {
                Program.GameData = data;
            }
        }

        [Fact]
        public void DisplayFormatTakesTheFirstLineWhoseConditionHolds()
        {
            TestEnvironment.LoadGameFolder();
            List<IReadOnlyList<byte>> Bytes(params byte[][] values) => values.Select(value => (IReadOnlyList<byte>)value).ToList();
            // Renders a whole command line from the menu's own value types, with each value given
            // as raw bytes.
            string Line(int menu, params byte[][] values) => ScenarioMenuUtil.GetDisplayValueText(menu, ScenarioMenuUtil.GetMenuValueTypes(menu), Bytes(values));

            // The same menu renders different wording for a second value of 1 and of 0, because
            // the display line it uses depends on a condition over the values.
            Assert.Equal("03 : 조건 분기 Var3 = 참", Line(3, Util.GetBytes((ushort)3), Util.GetBytes((ushort)1)));
            Assert.Equal("03 : 조건 분기 Var3 = 거짓", Line(3, Util.GetBytes((ushort)3), Util.GetBytes((ushort)0)));
            Assert.Equal("14 : 대사 1:도윤: 안녕", Line(0x14, Korean.GetBytes("안녕\0"), Util.GetBytes((ushort)1)));
            Assert.Equal("06 : 아이템 획득 장궁", Line(6, Util.GetBytes((ushort)5)));
            // A menu that has no values renders only its number and name.
            Assert.Equal("01 : 자사건설정", Line(1));
        }

        [Fact]
        public void NumberExpressionsKeepTheirPrecedenceAndReadHexAndVariables()
        {
            TestEnvironment.Load();
            // A null context falls back to Context.Default, which supplies names such as
            // TrackCount.
            int Eval(string text, Context context = null) => NumberParser.Parse(text).Eval(context ?? Context.Default);
            Assert.Equal(7, Eval("1+2*3"));
            Assert.Equal(9, Eval("(1+2)*3"));
            // The result 0 shows that % does not bind tighter than +, since the sum is taken
            // first: (7+5)%3 is 12%3.
            Assert.Equal(0, Eval("7+5%3"));
            Assert.Equal(31, Eval("0x1F"));
            Assert.Equal(2, Eval("-3+5"));
            // This evaluates as (6&3)|8 = 2|8 = 10, whereas grouping it as 6&(3|8) would give 2.
            Assert.Equal(10, Eval("6&3|8"));
            Assert.Equal(8, Eval("$0*2", Values(("$0", 4))));
            Assert.Equal(29, Eval("TrackCount-1"));
        }

        [Fact]
        public void ConditionsCompareRangesBareOperandsListsAndNegations()
        {
            // Each value is bound under both value and $0, so a condition may name either one.
            bool Eval(string text, int value) => ConditionParser.Parse(text).Eval(Values(("value", value), ("$0", value)));
            Assert.True(Eval("$0>=3", 3));
            Assert.False(Eval("$0!=3", 3));
            // Ranges include both ends. A bare number tests equality, a comma list tests
            // membership, and ! negates an operand or a parenthesized condition.
            Assert.True(Eval("1~3", 2));
            Assert.False(Eval("1~3", 4));
            Assert.True(Eval("5", 5));
            Assert.True(Eval("1,3", 3));
            Assert.False(Eval("1,3", 2));
            Assert.False(Eval("!2", 2));
            Assert.True(Eval("!2", 3));
            Assert.True(Eval("($0>=3)", 3));
            Assert.False(Eval("!($0>=3)", 3));
        }

        [Fact]
        public void StringTemplatesFormatNumbersVariablesArraysAndTernaries()
        {
            TestEnvironment.LoadGameFolder();
            string Eval(string text, Context context) => StringParser.Parse(text).Eval(context);
            // Braces format a number with a .NET format string, so D3 pads 7 to 007.
            Assert.Equal("Lv007", Eval("Lv{value:D3}", Values(("value", 7))));
            Assert.Equal("bob!", Eval("[name]!", Values(("name", "bob"))));
            // [Characters,$0] indexes a game-data list, and 65535 gives that list's none text.
            Assert.Equal("도윤 Lv2", Eval("[Characters,$0] Lv{$1}", Values(("$0", 1), ("$1", 2))));
            Assert.Equal("없음", Eval("[Characters,$0]", Values(("$0", 65535))));
            Assert.Equal("b", Eval("[list,1]", Values(("list", new[] { "a", "b" }))));
            // (cond?a:b) picks a branch by the condition, and the branch text needs no quotes.
            Assert.Equal("하나", Eval("(value==1?하나:여럿)", Values(("value", 1))));
            Assert.Equal("여럿", Eval("(value==1?하나:여럿)", Values(("value", 2))));
            // An escaped colon stays literal, while an unescaped one, as in a:b, is a syntax error
            // in the test below.
            Assert.Equal("a:b", Eval("a\\:b", Values()));
        }

        [Fact]
        public void StringListsSplitOnTheSeparatorAndKeepEscapesWhenAsked()
        {
            string[] Split(string text, bool includeEscape) => StringsParser.Parse(text, '#', includeEscape).Eval(Context.Default).ToArray();
            // Spaces after a separator are trimmed, and an escaped separator stays inside its
            // item. includeEscape decides whether the backslash is kept, and a trailing separator
            // leaves an empty last item.
            Assert.Equal(new[] { "a", "b#c", "" }, Split("a# b\\#c#", false));
            Assert.Equal(new[] { "a", "b\\#c", "" }, Split("a# b\\#c#", true));
            // Empty text yields a single empty item, not an empty list.
            Assert.Equal(new[] { "" }, Split("", false));
            // Called without the flag, the parser splits tab-separated input the same way.
            Assert.Equal(new[] { "a", "b" }, StringsParser.Parse("a\tb", '\t').Eval(Context.Default));
        }

        [Fact]
        public void RangesListTheirValues()
        {
            TestEnvironment.Load();
            IEnumerable<int> Eval(string text) => RangeParser.Parse(text).Eval(Context.Default);
            Assert.Equal(new[] { 1, 2, 3 }, Eval("1~3"));
            Assert.Equal(new[] { 5 }, Eval("5"));
            // A range whose start is above its end is empty rather than an error.
            Assert.Empty(Eval("4~3"));
            // Range ends can be number expressions, so TrackCount 30 gives the 30 values 0 to 29.
            Assert.Equal(30, Eval("0~TrackCount-1").Count());
        }

        [Fact]
        public void SyntaxErrorsNameTheirParser()
        {
            Assert.Equal("[NumberParser] Missing close parenthesis", Assert.Throws<SyntaxException>(() => NumberParser.Parse("(1+2")).Message);
            Assert.StartsWith("[StringParser] ", Assert.Throws<SyntaxException>(() => StringParser.Parse("a:b")).Message);
            Assert.StartsWith("[ConditionParser] ", Assert.Throws<SyntaxException>(() => ConditionParser.Parse("1==")).Message);
            Assert.StartsWith("[RangeParser] ", Assert.Throws<SyntaxException>(() => RangeParser.Parse("~3")).Message);
        }

        [Fact]
        public void ReadValuesChecksTypeTagsAndMeasuresTheirLengths()
        {
            TestEnvironment.Load();
            // A talk command in little-endian form: type tag 5, the text with its zero, then type
            // tag 2 and the 16-bit value 1.
            var talk = new byte[] { 5, 0 }.Concat(Korean.GetBytes("안녕\0")).Concat(new byte[] { 2, 0, 1, 0 }).ToArray();
            // ReadValues returns the number of bytes consumed and the values without their tags: 4
            // text bytes plus the zero, then 2 value bytes.
            Assert.Equal(talk.Length, ScenarioMenuUtil.ReadValues(0x14, talk, 0, out var values));
            Assert.Equal(new[] { 5, 2 }, values.Select(value => value.Count));

            // Reading starts at offset 2, past the two 9s, and finds tag 5 where menu 0x0B expects
            // 4. The message gives the menu, the expected tag, the found tag and the offset.
            var error = Assert.ThrowsAny<Exception>(() => ScenarioMenuUtil.ReadValues(0x0B, new byte[] { 9, 9, 5, 0, 0, 0, 0, 0 }, 2, out _));
            Assert.Equal("0B : expected 04 - but 05 of 02", error.Message);

            // Type 53 is a count, here 3, followed by that many 16-bit variable numbers: 2 + 3 * 2
            // = 8 bytes.
            var variables = new byte[] { 3, 0, 1, 0, 2, 0, 3, 0 };
            Assert.Equal(8, Private.Call(typeof(ScenarioMenuUtil), "GetValueTypeLength", 53, variables, 0));
            Assert.Equal("Var1 Var2 Var3", ScenarioMenuUtil.GetDisplayValueTextByValueType(53, variables, ScenarioMenuOption.CreateOption(0, 53)));
        }

        [Fact]
        public void DropDownItemsComeFromRangesAndCommaLists()
        {
            TestEnvironment.Load();
            Ui.Run(() =>
            {
                using (var dropDown = new DefaultDropDown())
                {
                    // The first line is the title. A range with a template adds one item per
                    // value, a comma list adds one item for all its values, and a line without a
                    // semicolon adds no item.
                    dropDown.SetText(new[] { "제목", "0~2;T{value}", "5,7;다섯", "이름만" });
                    Assert.Equal("제목", dropDown.Title);
                    var combo = Private.Field<ComboBox>(dropDown, "cbValues");
                    Assert.Equal(new[] { "T0", "T1", "T2", "다섯" }, combo.Items.Cast<object>().Select(item => item.ToString()));
                    object changed = null;
                    dropDown.ValueWillChange += (sender, e) => changed = e.Value;
                    // 7 shares its item with 5, so it reads back as 5 and ValueWillChange reports
                    // 5. The unlisted 99 falls back to 0.
                    dropDown.SetValue(7);
                    Assert.Equal(5, dropDown.GetValue());
                    Assert.Equal(5, changed);
                    dropDown.SetValue(99);
                    Assert.Equal(0, dropDown.GetValue());
                }
            });
        }

        [Fact]
        public void StatusFlagsAreReadAndWrittenAsAMask()
        {
            Ui.Run(() =>
            {
                using (var status = new StatusSelectMenu())
                {
                    // The mask round-trips, but 0x80 reads back as 0xFFFF, the value the node text
                    // also renders as none.
                    status.SetValue(0x92);
                    Assert.Equal(0x92, status.GetValue());
                    status.SetValue(0xFFFF);
                    Assert.Equal(0xFFFF, status.GetValue());
                    status.SetValue(0x80);
                    Assert.Equal(0xFFFF, status.GetValue());
                }
            });
        }

        [Fact]
        public void EquipmentSlotsNumberTheirItemsFromTwo()
        {
            TestEnvironment.LoadGameFolder();
            Ui.Run(() =>
            {
                IEnumerable<string> Items(ItemPartSelectMenu menu, int value, int type)
                {
                    // Type 0 passes no option, which leaves only the two fixed entries.
                    menu.Init(value, type == 0 ? null : ScenarioMenuOption.CreateOption(7, type));
                    // Each item is listed as its Index and text, so the assertions can check the
                    // numbering.
                    return Private.Field<ComboBox>(menu, "cbValues").Items.Cast<object>().Select(item => ((Data.ItemData)item).Index + ":" + item);
                }

                using (var weapon = new ItemPartSelectMenu())
                using (var armor = new ItemPartSelectMenu())
                using (var auxiliary = new ItemPartSelectMenu())
                using (var none = new ItemPartSelectMenu())
                {
                    Assert.Equal(new[] { "0:기본 장비", "1:장비 없음", "2:나무검", "3:철검" }, Items(weapon, 3, 59).Take(4));
                    Assert.Equal(3, weapon.GetValue());
                    // An unknown armor value selects 0.
                    Assert.Contains("2:가죽갑옷", Items(armor, 999, 60));
                    Assert.Equal(0, armor.GetValue());
                    // The auxiliary list holds indexes 9 and 10 at positions 9 and 10, and also
                    // contains 20.
                    Assert.Equal(new[] { "9:목걸이", "10:은팔찌" }, Items(auxiliary, 10, 61).Skip(9).Take(2));
                    Assert.Contains("20:별 반지", Items(auxiliary, 10, 61));
                    Assert.Equal(10, auxiliary.GetValue());
                    Assert.Equal(2, Items(none, 0, 0).Count());
                }
            });
        }

        [Fact]
        public void ClassAndItemSelectionFallBackWhenTheValueIsUnknown()
        {
            TestEnvironment.LoadGameFolder();
            Ui.Run(() =>
            {
                using (var classes = new ClassSelectMenu())
                using (var items = new ItemSelectMenu())
                {
                    classes.Init(2);
                    // The class list fills after Init returns, so messages are pumped until all 16
                    // entries are present.
                    Ui.PumpUntil(() => Private.Field<ComboBox>(classes, "cbValues").Items.Count == 16);
                    Assert.Equal(2, classes.GetValue());
                    classes.SetValue(99);
                    // An unknown class falls back to 0, while an unknown item falls back to 65535
                    // with the none text.
                    Assert.Equal(0, classes.GetValue());

                    items.Init(5);
                    Assert.Equal(5, items.GetValue());
                    items.SetValue(999);
                    Assert.Equal(65535, items.GetValue());
                    Assert.Equal("없음", Private.Field<ComboBox>(items, "cbValues").Text);
                }

                // Without exe data the class list still gets 16 entries, each one shown as ?.
                var exe = Program.ExeData;
                Program.ExeData = null;
                try
                {
                    using (var classes = new ClassSelectMenu())
                    {
                        classes.Init(1);
                        var combo = Private.Field<ComboBox>(classes, "cbValues");
                        Ui.PumpUntil(() => combo.Items.Count == 16);
                        Assert.All(combo.Items.Cast<object>(), item => Assert.Equal("?", item));
                    }
                }
                finally
                {
                    Program.ExeData = exe;
                }
            });
        }

        [Fact]
        public void GroupsShowAndHideByTheirConditionsOnTheValues()
        {
            // SamplePath points at the sample scenario inside the fresh copy of the game folder.
            var path = TestEnvironment.SamplePath(TestEnvironment.LoadGameFolder());
            Ui.Run(async () =>
            {
                using (var editor = new Editor())
                {
                    await editor.Open(path);
                    editor.Select(editor.Find(0x03));
                    // The group is found through the label held in its Tag. Typing into the number
                    // box re-evaluates visibility at once: 0 hides the group and 4 shows it.
                    var valueGroup = EditPanel.Find<FlowLayoutPanel>(editor).Single(panel => (panel.Tag as Label)?.Text == "값");
                    Assert.True(valueGroup.Visible);
                    var variable = Private.Field<TextBox>(EditPanel.Find<DefaultNumber>(editor).Single(), "tbValue");
                    variable.Text = "0";
                    Assert.False(valueGroup.Visible);
                    variable.Text = "4";
                    Assert.True(valueGroup.Visible);
                }
            });
        }

        [Fact]
        public void HistoryDropsTheOldestPastItsCapacityAndMovesSnapshotsBetweenUndoAndRedo()
        {
            Ui.Run(() =>
            {
                using (var tree = new ScenarioTreeView())
                {
                    tree.Nodes.Add(new ScenarioTreeNode { Text = "now", Info = new ScenarioTreeNodeInfo(ScenarioTreeNodeType.Top) });
                    var history = new NodeHistoryManager(tree);
                    // With capacity 2, the third capture drops a, so two undos return c and then
                    // b, and a third returns null.
                    history.SetCapacity(2);
                    history.Capture("a");
                    history.Capture("b");
                    history.Capture("c");
                    Assert.Equal("c", history.Undo());
                    Assert.Equal("b", history.Undo());
                    Assert.Null(history.Undo());
                    Assert.True(history.UndoEmpty);
                    Assert.False(history.RedoEmpty);
                    // Redo returns the tree's own serialized state rather than a captured string,
                    // since the test never applies any returned snapshot to the tree.
                    Assert.Equal(tree.Serialize(), history.Redo());
                    Assert.False(history.UndoEmpty);
                    history.Undo();
                    // Clear empties the redo side as well.
                    history.Clear();
                    Assert.True(history.RedoEmpty);
                }
            });
        }

        [Fact]
        public void Ls11DecodesLiteralAndRepeatCodesInPlace()
        {
            // "abc", then code 0x100 + 3 (three back) with length code 3 (copy 6), then "X".
            var codes = new uint[] { 'a', 'b', 'c', 0x103, 3, 'X' };
            var bits = new List<int>();
            foreach (var code in codes)
            {
                // Each code is written as k one bits, a zero, then code - (2^(k+1) - 2) in k+1
                // bits, most significant first. k is the smallest value with code < 2^(k+2) - 2.
                // For length code 3, k = 1 and the bits are 1 0 0 1; for 'a' (97), k = 5 and the
                // remainder 35 takes six bits.
                var k = 0;
                while (code >= (1u << (k + 2)) - 2)
                {
                    k++;
                }

                bits.AddRange(Enumerable.Repeat(1, k));
                bits.Add(0);
                var rest = code - ((1u << (k + 1)) - 2);
                bits.AddRange(Enumerable.Range(0, k + 1).Select(i => (int)(rest >> (k - i)) & 1));
            }

            // Bits are packed eight to a byte with the first bit in the high position, and the
            // last byte is padded with zeros.
            var packed = Enumerable.Range(0, (bits.Count + 7) / 8)
                                   .Select(i => (byte)Enumerable.Range(0, 8).Sum(j => i * 8 + j < bits.Count ? bits[i * 8 + j] << (7 - j) : 0))
                                   .ToArray();
            // A stored entry, "xyz" with both lengths 3, comes before the compressed one.
            var file = new byte[0x203 + packed.Length];
            // The 256 bytes at 0x10 hold each value at its own index, so literal codes decode to
            // themselves.
            for (var i = 0; i < 256; i++)
            {
                file[0x10 + i] = (byte)i;
            }

            // Each entry holds three 32-bit fields, written in the byte order that Util.ToInt32
            // reads back with false below.
            void Entry(int at, params int[] values)
            {
                for (var i = 0; i < 3; i++)
                {
                    Array.Copy(Util.GetBytes(values[i], false), 0, file, at + i * 4, 4);
                }
            }

            // The entry at 0x110 describes the stored xyz at 0x200. The entry at 0x11C describes
            // the compressed data at 0x203, which is 10 bytes once decoded.
            Entry(0x110, 3, 3, 0x200);
            Entry(0x11C, packed.Length, 10, 0x203);
            Encoding.ASCII.GetBytes("xyz").CopyTo(file, 0x200);
            Array.Copy(packed, 0, file, 0x203, packed.Length);

            using (var stream = new MemoryStream())
            {
                stream.Write(file, 0, file.Length);
                new Ls11().Decode(stream);
                var decoded = stream.ToArray();
                // The repeat copies six bytes from three back while it writes, so the overlap
                // yields abc twice more after the literal abc. The decoded data directly follows
                // xyz.
                Assert.Equal("xyzabcabcabcX", Encoding.ASCII.GetString(decoded, 0x200, 13));
                // After decoding, the compressed entry's first field equals its 10-byte output,
                // the offsets are unchanged, and the field after the two entries is still 0.
                Assert.Equal(new[] { 3, 3, 0x200, 10, 10, 0x203, 0 }, Enumerable.Range(0, 7).Select(i => Util.ToInt32(decoded, 0x110 + i * 4, false)));
            }
        }

        [Fact]
        public void KoreanSearchMatchesInitialConsonantsAndOpenSyllables()
        {
            // A query matches the initial consonants of syllables, and an open syllable matches
            // the same syllable with a final consonant. ㅎ matches nothing here.
            Assert.True("01: 도윤".ContainKorean("ㄷㅇ"));
            Assert.True("01: 도윤".ContainKorean("도유"));
            Assert.True("18: 하늘".ContainKorean("늘"));
            Assert.False("01: 도윤".ContainKorean("ㅎ"));
        }
    }
}
