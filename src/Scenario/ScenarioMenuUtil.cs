/*
 * Turns scenario menu records between their raw byte form and display text, driven by menu
 * definitions read through MenuConfigure. ReadValues splits a menu's bytes into one byte list per
 * value, using GetMenuValueTypes for the expected type sequence and GetValueTypeLength for each
 * value's size. GetDisplayValueText then formats each value through GetDisplayValueTextByValueType
 * and joins the pieces, optionally through a per-menu format evaluated with the Evaluator parsers.
 * Value types, parent menus, display expressions and display formats are read from configuration
 * once and cached in static fields, each cache guarded by its own lock object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SyneRix.Config;
using SyneRix.Data;
using SyneRix.Errors;
using SyneRix.Evaluator;
using SyneRix.Evaluator.Condition;
using SyneRix.Evaluator.Number;
using SyneRix.Evaluator.String;
using SyneRix.Evaluator.Strings;
using SyneRix.Properties;

namespace SyneRix.Scenario
{
    public static class ScenarioMenuUtil
    {
        /// <summary>
        /// Default bytes for a new value of each value type, used by GetDefaultMenuValues; a type
        /// not listed gets two zero bytes. Entry sizes match GetValueTypeLength: four bytes for
        /// type 4, one byte for type 5 (an empty string that is only its terminating zero, length
        /// 1), two bytes otherwise. {255, 255} reads as 65535, which several Checked and Specific
        /// displays show as False or as the none text.
        /// </summary>
        public static readonly IDictionary<int, IReadOnlyList<byte>> DefaultBytesByValueType =
            new Dictionary<int, IReadOnlyList<byte>>
            {
                {2, new List<byte>{255, 255}},
                {4, new List<byte>{0, 0, 0, 0}},
                {5, new List<byte>{0}},
                {12, new List<byte>{255, 255}},
                {13, new List<byte>{255, 255}},
                {21, new List<byte>{255, 255}},
                {23, new List<byte>{255, 255}},
                {24, new List<byte>{255, 255}},
                {26, new List<byte>{255, 255}},
                {28, new List<byte>{255, 255}},
                {39, new List<byte>{1, 0}},
                {43, new List<byte>{255, 255}},
                {47, new List<byte>{255, 255}},
                {48, new List<byte>{255, 255}},
                {56, new List<byte>{255, 255}},
                {57, new List<byte>{255, 255}},
                {70, new List<byte>{255, 255}}
            };

        /// <summary>
        /// Display type per value type, read by GetDefaultDisplayType. Any value type missing here
        /// is shown as a drop-down whose labels come from the ValueTypeDisplay configuration,
        /// unless the option forces Specific; Specific types are rendered by the fixed cases in
        /// GetDisplayValueTextByValueType.
        /// </summary>
        public static readonly Dictionary<int, MenuValueDisplayType> ValueDisplayTypes =
            new Dictionary<int, MenuValueDisplayType>
            {
                // 구분형
                {5, MenuValueDisplayType.Text},
                {4, MenuValueDisplayType.LongNumber},
                // 인물
                {2, MenuValueDisplayType.Specific},
                // 아이템 코드
                {23, MenuValueDisplayType.Specific},
                // 수치
                {50, MenuValueDisplayType.Number},
                {54, MenuValueDisplayType.Number},
                {80, MenuValueDisplayType.Number},
                // 조건식, True False etc.
                {38, MenuValueDisplayType.Checked},
                {39, MenuValueDisplayType.Checked},
                {46, MenuValueDisplayType.Checked},
                {48, MenuValueDisplayType.Specific},
                {53, MenuValueDisplayType.Specific},
                {56, MenuValueDisplayType.Specific},
                {57, MenuValueDisplayType.Specific},
                {59, MenuValueDisplayType.Specific},
                {60, MenuValueDisplayType.Specific},
                {61, MenuValueDisplayType.Specific}
            };

        /// <summary>
        /// Cache of each menu's MenuDisplayFormat lines keyed by menu number; a null result is
        /// stored too, so a menu with no format is looked up in configuration only once.
        /// </summary>
        private static readonly Dictionary<int, string[]> MenuDisplayFormat = new Dictionary<int, string[]>();

        /// <summary>
        /// Separate lock objects let each cache be filled independently of the others.
        /// </summary>
        private static readonly object MenuDisplayFormatSyncObject = new object();
        private static readonly object ParentMenusSyncObject = new object();

        /// <summary>
        /// Cache of the ValueTypeDisplay lines per value type, filled by GetValueTypeDisplayString;
        /// like MenuDisplayFormat it also keeps null results.
        /// </summary>
        private static readonly Dictionary<int, string[]> ParsedDisplayExpressions =
            new Dictionary<int, string[]>();

        private static readonly object ParsedDisplayExpressionsSyncObject = new object();
        private static readonly object ValueTypesSyncObject = new object();

        /// <summary>
        /// Stays null until AvailableParentMenus is first read, and is not rebuilt after that.
        /// </summary>
        private static IReadOnlyList<int> _availableParentMenus;
        /// <summary>
        /// Value types of every configured menu, built in one pass on the first GetMenuValueTypes
        /// call; a menu whose configuration has no MenuValueTypes entry has no key here.
        /// </summary>
        private static IDictionary<int, int[]> _menuValueTypes;

        /// <summary>
        ///     Config의 AvailableParentMenus을 캐싱한 리스트
        /// </summary>
        public static IReadOnlyList<int> AvailableParentMenus
        {
            get
            {
                lock (ParentMenusSyncObject)
                {
                    // The lock makes concurrent first readers wait for the single parse and then
                    // share one list.
                    if (_availableParentMenus == null) _availableParentMenus = GetAvailableParentMenus();
                    return _availableParentMenus;
                }

            }
        }

        /// <summary>
        /// ForceSpecific on the option overrides the table; for example type 3 has no table entry,
        /// so it is shown as a drop-down and reaches its class-name case only when ForceSpecific is
        /// set.
        /// </summary>
        public static MenuValueDisplayType GetDefaultDisplayType(int valueType, ScenarioMenuOption option)
        {
            if (option.ForceSpecific)
                return MenuValueDisplayType.Specific;
            return !ValueDisplayTypes.ContainsKey(valueType) ? MenuValueDisplayType.DropDown : ValueDisplayTypes[valueType];
        }

        /// <summary>
        /// Builds the initial value list for a new menu entry, one byte list per value type in
        /// GetMenuValueTypes order. Listed types reuse the list instances stored in
        /// DefaultBytesByValueType, unlisted ones get a fresh {0, 0}, and an unknown menu number
        /// yields an empty list.
        /// </summary>
        public static List<IReadOnlyList<byte>> GetDefaultMenuValues(int menuNumber)
        {
            var result = new List<IReadOnlyList<byte>>();

            foreach (var byType in GetMenuValueTypes(menuNumber))
                if (DefaultBytesByValueType.ContainsKey(byType))
                    result.Add(DefaultBytesByValueType[byType]);
                else
                    result.Add(new List<byte> {0, 0});
            return result;
        }

        /// <summary>
        /// Formats a whole menu entry as one line. valueTypes and values must be index-aligned,
        /// with values holding at least as many entries as valueTypes, since values[index] is read
        /// for every type.
        /// </summary>
        public static string GetDisplayValueText(int menuNumber, IReadOnlyList<int> valueTypes,
            IReadOnlyList<IReadOnlyList<byte>> values)
        {
            var texts = new List<string>();

            foreach (var (type, index) in valueTypes.Select((type, index) => (type, index)))
            {
                var value = GetDisplayValueTextByValueType(type, values[index],
                    ScenarioMenuOption.CreateOption(menuNumber, type));
                texts.Add(value);
            }

            // The menu number is written as two upper-case hex digits, e.g. menu 26 gives "1A : "
            // and the name; TrimEnd drops the trailing space left when the formatted part is
            // empty.
            return $"{menuNumber:X2} : {GetMenuName(menuNumber)} {ApplyMenuDisplayFormat(menuNumber, valueTypes, values, texts)}"
                .TrimEnd();
        }

        /// <summary>
        /// Renders one value's bytes as text according to its display type. Numeric cases read from
        /// offset 0 of bytes, so they need at least 2 bytes, or 4 for LongNumber.
        /// </summary>
        public static string GetDisplayValueTextByValueType(int valueType, IReadOnlyList<byte> bytes,
            ScenarioMenuOption option)
        {
            var value = 0;
            var valueTypeDefaultDisplayType = GetDefaultDisplayType(valueType, option);
            var displayText = string.Empty;

            switch (valueTypeDefaultDisplayType)
            {
                // 체크
                case MenuValueDisplayType.Checked:
                    // Checked values: 0 and 65535 both show False, 1 shows True, and anything else
                    // shows a question mark with the number, e.g. 2 gives "?:2".
                    value = Util.ToUInt16(bytes, 0, true);
                    switch (value)
                    {
                        case 0:
                            return "False";
                        case 1:
                            return "True";
                        case 65535:
                            return "False";
                        default:
                            return $"?:{value}";
                    }
                // 드롭다운
                case MenuValueDisplayType.DropDown:
                    // Drop-down values are labeled by the ValueTypeDisplay expressions; when none
                    // are configured or none matches, the plain number is shown.
                    value = Util.ToUInt16(bytes, 0, true);
                    displayText = EvalExpressionInConfiguation(valueType, value);
                    return displayText ?? value.ToString();
                // 숫자
                case MenuValueDisplayType.Number:
                    value = Util.ToUInt16(bytes, 0, true);
                    return value.ToString();
                // 4바이트 긴 숫자
                case MenuValueDisplayType.LongNumber:
                    // Four bytes are read as a signed 32-bit number, so large raw values print as
                    // negative numbers.
                    value = Util.ToInt32(bytes, 0, true);
                    return value.ToString();
                // 문자형
                case MenuValueDisplayType.Text:
                    // Newlines become the two characters backslash and n so the text stays on one
                    // line, and each & is doubled.
                    return Util.GetString(bytes.ToArray()).Replace("\n", "\\n").Replace("&", "&&");
                case MenuValueDisplayType.Specific:
                    switch (valueType)
                    {
                        case 2:
                        case 56:
                        case 57:
                            // characterCount splits the 16-bit range: lower values index the
                            // character list, 65535 means none, the four values from
                            // characterCount up are group labels when the option asks for
                            // additional items, and values from 61439 up map to variables.
                            var characterCount = GameConfigure.GetIntValue(GameConfigureKey.CharacterCount);
                            value = Util.ToUInt16(bytes, 0, true);
                            // Worked values with characterCount 300: 65535 gives the none text;
                            // 301 gives the second group label with NeedAdditionalItems and
                            // "?:301" without it; 65534 gives Var0 and 65500 gives Var34, since
                            // the variable number is 65534 minus the value; 12 gives "12:" plus
                            // that character's name when game data is loaded.
                            if (value == 65535)
                                displayText = Resources.Display_Item_None;
                            else if (value >= characterCount)
                                if (option.NeedAdditionalItems && value == characterCount)
                                    displayText = "모든인물";
                                else if (option.NeedAdditionalItems && value == characterCount + 1)
                                    displayText = "아군or우군";
                                else if (option.NeedAdditionalItems && value == characterCount + 2)
                                    displayText = "적군";
                                else if (option.NeedAdditionalItems && value == characterCount + 3)
                                    displayText = "아군직면인물";
                                else if (value >= 61439)
                                    displayText = $"Var{65534 - value}";
                                else
                                    displayText = $"?:{value}";
                            else if (Program.GameData != null)
                                displayText = $"{value}:{Program.GameData.Characters[value].Name}";
                            else
                                displayText = $"인물?:{value}";
                            break;
                        // Class names come from the executable data; a number past the end of that
                        // list shows as a placeholder with the number.
                        case 3:
                            value = Util.ToUInt16(bytes, 0, true);
                            if (Program.ExeData != null)
                                displayText = value < Program.ExeData.ClassNames.Count ? $"{value}:{Program.ExeData.ClassNames[value]}" : $"병종?:{value}";
                            break;
                        // Items are matched by their Index field rather than by list position; an
                        // unmatched number shows "?:" with the number.
                        case 23:
                            value = Util.ToUInt16(bytes, 0, true);
                            if (value == 65535)
                                displayText = Resources.Display_Item_None;
                            else
                                displayText = Program.GetItems().Find(item => item.Index == value)?.Name ?? $"?:{value}";
                            break;
                        // Type 48 is a bit set: bit 128 adds a prefix, and bits 2, 4, 8 and 16
                        // each add a label, joined with "+". For example 130 (128 + 2) gives the
                        // prefix and one label, 6 gives two labels joined by "+", and 128 alone
                        // shows the none text because no label bit is set; other bits are not
                        // shown.
                        case 48:
                            value = Util.ToUInt16(bytes, 0, true);
                            var texts = new List<string>();
                            if (value == 65535)
                            {
                                displayText = Resources.Display_Item_None;
                            }
                            else
                            {
                                displayText = string.Empty;
                                if ((value & 128) != 0)
                                    displayText = "해제-";
                                if ((value & 2) != 0)
                                    texts.Add("마비");
                                if ((value & 4) != 0)
                                    texts.Add("금책");
                                if ((value & 8) != 0)
                                    texts.Add("혼란");
                                if ((value & 16) != 0)
                                    texts.Add("중독");
                                if (texts.Count > 0)
                                    displayText += string.Join("+", texts);
                                else
                                    displayText = Resources.Display_Item_None;
                            }

                            break;
                        // Type 53 is a count followed by that many 16-bit variable numbers,
                        // matching the 2 + count * 2 length GetValueTypeLength gives it; e.g.
                        // count 2 with entries 5 and 9 shows "Var5 Var9", and count 0 shows the
                        // none text.
                        case 53:
                            var count = Util.ToUInt16(bytes, 0, true);
                            var variableTexts = new List<string>();
                            for (var i = 0; i < count; i++)
                            {
                                value = Util.ToUInt16(bytes, 2 + i * 2, true);
                                variableTexts.Add($"Var{value}");
                            }

                            displayText = variableTexts.Count > 0 ? String.Join(" ", variableTexts) : Resources.Display_Item_None;
                            break;
                        // Equipment numbers are shifted by 2: 0 and 65535 mean the default
                        // equipment, 1 means none, and n from 2 up selects the weapon whose Index
                        // is n - 2, so 5 selects weapon index 3.
                        case 59:
                            value = Util.ToUInt16(bytes, 0, true);
                            var weapons = Program.GetWeapons();
                            if (value == 0 || value == 65535)
                                displayText = "기본장비";
                            else if (value == 1)
                                displayText = "장비없음";
                            else
                                displayText = weapons.Find(weapon => weapon.Index == value - 2)?.Name ?? $"무기?:{value - 2}";

                            break;
                        // Same scheme as weapons, but the target Index is offset by
                        // ArmorBaseIndex: with a base of 100, value 5 selects the armor whose
                        // Index is 103.
                        case 60:
                            value = Util.ToUInt16(bytes, 0, true);
                            var armors = Program.GetArmors();
                            var armorBaseIndex = GameConfigure.GetIntValue(GameConfigureKey.ArmorBaseIndex);
                            if (value == 0 || value == 65535)
                                displayText = "기본장비";
                            else if (value == 1)
                                displayText = "장비없음";
                            else
                                displayText = armors
                                                     .Where(armor => armor.Index >= armorBaseIndex)
                                                     .FirstOrDefault(armor =>
                                                         armor.Index == value - 2 + armorBaseIndex)?.Name ??
                                              $"방어구?:{value - 2}";

                            break;
                        // Auxiliary numbers skip the consumables block: slots below it map to
                        // auxBaseIndex + (value - 2), and slots past it add ConsumablesCount as
                        // well. With auxBaseIndex 50, ConsumablesBaseIndex 60 and ConsumablesCount
                        // 20, value 5 matches Index 53, while value 15 maps past the block to
                        // Index 83 (50 + 13 + 20); items inside 60..79 are filtered out first.
                        case 61:
                            value = Util.ToUInt16(bytes, 0, true);
                            var auxList = Program.GetAuxiliaries();
                            var auxBaseIndex = GameConfigure.GetIntValue(GameConfigureKey.AuxBaseIndex);
                            var consumablesBaseIndex = GameConfigure.GetIntValue(GameConfigureKey.ConsumablesBaseIndex);
                            var consumablesCount = GameConfigure.GetIntValue(GameConfigureKey.ConsumablesCount);
                            if (value == 0 || value == 65535)
                                displayText = "기본장비";
                            else if (value == 1)
                                displayText = "장비없음";
                            else
                                displayText = auxList.Where(aux =>
                                                         aux.Index >= auxBaseIndex && aux.Index < consumablesBaseIndex ||
                                                         aux.Index >= consumablesBaseIndex + consumablesCount)
                                                     .FirstOrDefault(aux =>
                                                         aux.Index < consumablesBaseIndex
                                                             ? aux.Index == value - 2 + auxBaseIndex
                                                             : aux.Index == value - 2 + auxBaseIndex +
                                                               consumablesCount)?.Name ?? $"보조?:{value - 2}";

                            break;
                    }

                    return displayText;
            }

            // Reached only for a display type that none of the cases above returns for.
            throw new ArgumentOutOfRangeException();
        }

        public static int GetMenuCount()
        {
            return MenuConfigure.GetIntValue("MenuCount");
        }

        public static string GetMenuName(int menuNumber)
        {
            // The menu name is the first '#'-separated piece of the MenuName entry, or null when
            // the menu has no such entry.
            return MenuConfigure.GetMenuConfigurationValues("MenuName", menuNumber, true, '#')?[0];
        }

        public static (Color? BackColor, Color? ForeColor) GetMenuNodeColors(int menuNumber)
        {
            var foreColor = MenuConfigure.GetMenuForeColor(menuNumber);
            return (MenuConfigure.GetMenuBackColor(menuNumber), foreColor);
        }

        /// <summary>
        ///     메뉴번호를 가져오면 해당 메뉴를 구성하는 구분형의 리스트를 가져온다.
        /// </summary>
        /// <param name="menuNumber"></param>
        /// <returns></returns>
        public static IReadOnlyList<int> GetMenuValueTypes(int menuNumber)
        {
            // The first call builds the value types of every menu from 0 to MenuCount - 1 under
            // the lock; later calls only look up the cache, so configuration read after that is
            // not seen here.
            lock (ValueTypesSyncObject)
            {
                if (_menuValueTypes != null)
                    return _menuValueTypes.ContainsKey(menuNumber) ? _menuValueTypes[menuNumber] : new int[] { };

                _menuValueTypes = new Dictionary<int, int[]>();
                var count = GetMenuCount();
                for (var i = 0; i < count; i++)
                {
                    // Menus without a MenuValueTypes entry are skipped and later read back as an
                    // empty array.
                    var values = MenuConfigure.GetMenuConfigurationValues("MenuValueTypes", i, false, ',');
                    if (values == null)
                        continue;

                    // Each comma-separated entry is evaluated with NumberParser in the default
                    // context to get the type number.
                    var valueTypes = values.Select(type => NumberParser.Parse(type).Eval(Context.Default))
                        .ToArray();
                    // The listed types are then laid out by collections and groups: each
                    // collection owns the next GroupCount group infos, each group consumes the
                    // next MemberCount types, and the collection's types are repeated RepeatCount
                    // times. For types [2, 5, 39], a first collection with one group of 2 members
                    // repeated 3 times and a second with one group of 1 member give [2, 5, 2, 5,
                    // 2, 5, 39].
                    var collectionInfos = MenuConfigure.GetMenuCollectionInfos(i, values.Length).ToArray();
                    var valueIndex = 0;
                    var groupIndex = 0;
                    var menuValueTypes = new List<int>();

                    foreach (var collectionInfo in collectionInfos)
                    {
                        var groups = MenuConfigure.GetMenuGroupInfos(i, groupIndex, collectionInfo.GroupCount);
                        var oneCollection = new List<int>();

                        foreach (var groupInfo in groups)
                        {
                            var offsetValues = valueTypes.Skip(valueIndex).Take(groupInfo.MemberCount);
                            oneCollection.AddRange(offsetValues);
                            // valueIndex and groupIndex carry over between collections, so each
                            // type and each group info is consumed by one collection only.
                            valueIndex += groupInfo.MemberCount;
                        }

                        menuValueTypes.AddRange(Enumerable.Repeat(oneCollection, collectionInfo.RepeatCount)
                            .SelectMany(a => a));
                        groupIndex += collectionInfo.GroupCount;
                    }

                    _menuValueTypes[i] = menuValueTypes.ToArray();
                }

                return _menuValueTypes.ContainsKey(menuNumber) ? _menuValueTypes[menuNumber] : new int[] { };
            }
        }


        /// <summary>
        ///     value에 따른 표시문자열을 배열행태로 가져온다.
        /// </summary>
        /// <param name="typeNumber">
        ///     quest, city 등 각각의 메뉴에서 표시해야하는 텍스트셋을 정적으로 정의해두어야할 필요가 있을 수 있다.
        ///     따라서 메뉴 번호를 넘기고, 해당 메뉴번호에서 텍스트셋을 가져올 곳 번호를 다시 정의로 가져와서 조회하도록 한다.
        /// </param>
        /// <returns>
        ///     주어진 값에 따른 문자열의 배열.
        /// </returns>
        public static string[] GetValueTypeDisplayString(int typeNumber)
        {
            // Looks up ValueTypeDisplay for a value type once and caches its '#'-separated lines;
            // a missing entry caches null, which EvalExpressionInConfiguation treats as having no
            // labels.
            lock (ParsedDisplayExpressionsSyncObject)
            {
                if (!ParsedDisplayExpressions.ContainsKey(typeNumber))
                    ParsedDisplayExpressions[typeNumber] =
                        MenuConfigure.GetMenuConfigurationValues("ValueTypeDisplay", typeNumber, true, '#');

                return ParsedDisplayExpressions[typeNumber];
            }
        }

        /// <summary>
        /// Splits one menu's value block starting at offset into per-value byte lists and returns
        /// the offset just past the block. Each value is stored as a 2-byte type tag followed by
        /// its bytes; GetValueTypeLengthList checks the tags and measures the lengths, then this
        /// loop skips each tag and copies the bytes. For types [2, 5] with the string "ab" the
        /// lengths are [2, 3] and the result is offset + 9 (2 + 2 + 2 + 3).
        /// </summary>
        public static int ReadValues(int menuNumber, byte[] menuValueBytes, int offset,
            out List<IReadOnlyList<byte>> valuesList)
        {
            valuesList = new List<IReadOnlyList<byte>>();

            // All lengths are computed and every tag checked before any value is copied, so a
            // mismatched tag throws before valuesList gets any entry.
            foreach (var length in GetValueTypeLengthList(menuNumber, menuValueBytes, offset))
            {
                offset += 2;

                // Skip and Take copy the bytes into a new list, so each value does not share
                // storage with menuValueBytes.
                var value = menuValueBytes.Skip(offset).Take(length).ToList();
                valuesList.Add(value);
                offset += length;
            }

            return offset;
        }

        private static string ApplyMenuDisplayFormat(int menuNumber, IReadOnlyList<int> valueTypes,
            IReadOnlyList<IReadOnlyList<byte>> values, IReadOnlyList<string> texts)
        {
            var format = GetMenuDisplayFormat(menuNumber);
            if (format == null) return string.Join(" ", texts);

            var vars = new Dictionary<string, object>();
            // Raw values follow the same display type rules as GetDisplayValueTextByValueType:
            // Text as a string, LongNumber as a 32-bit number, everything else as a 16-bit number.
            for (var i = 0; i < values.Count; i++)
            {
                var type = ScenarioMenuUtil.GetDefaultDisplayType(valueTypes[i],
                    ScenarioMenuOption.CreateOption(menuNumber, valueTypes[i]));
                switch (type)
                {
                    case MenuValueDisplayType.Text:
                        vars[$"${i}"] = Util.GetString(values[i].ToArray());
                        break;
                    case MenuValueDisplayType.LongNumber:
                        vars[$"${i}"] = Util.ToInt32(values[i], 0, true);
                        break;
                    default:
                        vars[$"${i}"] = Util.ToUInt16(values[i], 0, true);
                        break;
                }
            }

            for (var i = 0; i < texts.Count; i++)
                vars[$"@{i}"] = texts[i];
            var context = new Context(vars);
            var text = "";
            foreach (var line in format)
            {
                try
                {
                    // Each format line is split on ';': with two or more parts the first is a
                    // condition on the variables and the second the text, and with one part the
                    // text is unconditional.
                    var paramPair = StringsParser.Parse(line, ';', true).Eval(context).ToArray();
                    var eval = true;
                    if (paramPair.Length > 1)
                    {
                        eval = ConditionParser.Parse(paramPair[0], "value").Eval(context);
                        text = StringParser.Parse(paramPair[1]).Eval(context);
                    }
                    else
                    {
                        text = StringParser.Parse(paramPair[0]).Eval(context);
                    }

                    // Lines are tried in order and the first whose condition holds wins; if none
                    // holds, the text of the last line evaluated is returned. A conditional line
                    // followed by a plain line therefore acts as an if/else, since the plain line
                    // always stops the loop.
                    if(eval) break;
                }
                catch (Exception e)
                {
                    // Any parse or evaluation error is rethrown with the failing format line
                    // attached.
                    throw new ProgramException("파싱에 실패했습니다.", e, new ProgramExceptionArg("format", line));
                }
            }

            return text;
        }

        /// <summary>
        /// Config파일의 ValueType의 표시값에서 지정된 valueType에 맞는 형태로 해당 메소드의 지정된 값(value)를 바탕으로 포맷을 계산한다.
        /// </summary>
        private static string EvalExpressionInConfiguation(int valueType, int value)
        {
            // ValueTypeDisplay로 시작하는 값의 설정을 가져온다.
            var valueTypeDisplayStrings = GetValueTypeDisplayString(valueType);

            // 구분형 값들의 표시값 설정을 가져오지 못하면 throw하지 않고(상정된 Exception) 계산되지 못한 값을 리턴해준다.
            if (valueTypeDisplayStrings == null) return null;

            // Only the variable value is available to the display expressions.
            var context = new Context(new Dictionary<string, object>{["value"] = value});
            try
            {
                // Entry 0 of the '#'-separated list is not evaluated; entries from 1 are tried in
                // order and the first whose condition holds gives the label.
                for (var i = 1; i < valueTypeDisplayStrings.Length; i++)
                {
                    var condition = valueTypeDisplayStrings[i];

                    var expression = true;
                    var displayText = condition;
                    // A line without ';' has no condition and always matches, so it works as a
                    // catch-all after conditional lines.
                    if (condition.IndexOf(';') != -1)
                    {
                        var conditionEvalPair = StringsParser.Parse(condition, ';', true).Eval(context).ToList();

                        expression = ConditionParser.Parse(conditionEvalPair[0], "value").Eval(context);
                        displayText = conditionEvalPair[1];
                    }

                    if (expression) return StringParser.Parse(displayText).Eval(context);
                }
            }
            catch (Exception e)
            {
                // Errors are rethrown with the value type in hex and the value attached.
                throw new ProgramException("값을 표시할 포맷을 계산하는 데에 실패했습니다.", e, new ProgramExceptionArg("valueType", String.Format("0x{0:X2}", valueType)), new ProgramExceptionArg("value", $"{value}"));
            }
            // No matching line gives null, and the caller then shows the plain number.
            return null;
        }

        /// <summary>
        /// Parses the comma-separated AvailableParentMenus entry into numbers; a missing entry
        /// gives an empty array rather than null, so the caller's cache is filled only once.
        /// </summary>
        private static IReadOnlyList<int> GetAvailableParentMenus()
        {
            if (_availableParentMenus != null)
                return _availableParentMenus;

            var result = new List<int>();
            var availableParents = MenuConfigure.GetValues("AvailableParentMenus", false, ',');
            if (availableParents != null)
            {
                var availables = availableParents.Select(number => NumberParser.Parse(number).Eval(Context.Default));
                result.AddRange(availables);
            }

            return result.ToArray();
        }

        /// <summary>
        ///     해당 메뉴번호에 대해 Config에 지정된 선택적 표시형식을 가져온다.
        ///     해당 형식은 각 항목의 결과를 출력한 후 결과데이터를 제외하고 모든 개행마다 공백(" ")을 조인한 뒤 리턴하도록 되어있다.
        /// </summary>
        /// <param name="menuNumber"></param>
        /// <returns></returns>
        private static string[] GetMenuDisplayFormat(int menuNumber)
        {
            lock (MenuDisplayFormatSyncObject)
            {
                if (!MenuDisplayFormat.ContainsKey(menuNumber))
                    MenuDisplayFormat[menuNumber] =
                        MenuConfigure.GetMenuConfigurationValues("MenuDisplayFormat", menuNumber, true, '#');

                return MenuDisplayFormat[menuNumber];
            }
        }

        /// <summary>
        ///     Scenario.edt 파일에 있는 valueType과 IReadonlyList{byte} 값을 가지고 value의 길이를 계산한다.
        /// </summary>
        /// <param name="valueType"></param>
        /// <param name="values"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private static int GetValueTypeLength(int valueType, IReadOnlyList<byte> values, int offset)
        {
            // Gives the size of one value's bytes, starting at offset just after its type tag: 4
            // for type 4, the string plus its terminating zero for type 5 (e.g. "ab" gives 3), 2 +
            // 2 × count for type 53 where count is the first 16-bit word (count 3 gives 8), and 2
            // for every other type.
            var length = 0;

            switch (valueType)
            {
                case 4:
                    length = 4;
                    break;
                case 5:
                    // Scans forward for the zero byte, which must appear before the end of values.
                    while (values[offset + length] != 0)
                        length++;

                    // The terminating zero is counted in the length.
                    length++;
                    break;
                case 53:
                    var count = Util.ToUInt16(values, offset, true);
                    length = 2 + count * 2;
                    break;
                default:
                    length = 2;
                    break;
            }

            return length;
        }

        /// <summary>
        ///     메뉴번호와 바이트배열, 오프셋값을 주면 해당 배열에서 메뉴와 구분형 타입에 맞게 잘 분해해서 리스트로 리턴한다.
        /// </summary>
        /// <param name="menuNumber"></param>
        /// <param name="menuValueBytes"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private static IEnumerable<int> GetValueTypeLengthList(int menuNumber, byte[] menuValueBytes, int offset)
        {
            // Walks the block once to check each 2-byte type tag against the menu's expected types
            // and to measure each value; offset is a local copy here, so the caller's offset is
            // unchanged.
            var result = new List<int>();
            var valueTypes = GetMenuValueTypes(menuNumber);

            foreach (var type in valueTypes)
            {
                var valueType = Util.ToUInt16(menuValueBytes, offset, true);
                // A tag that differs from the expected type throws with the menu, both types and
                // the offset in hex, which stops reading instead of misaligning every later value.
                if (valueType != type)
                    throw new Exception($"{menuNumber:X2} : expected {type:X2} - but {valueType:X2} of {offset:X2}");
                offset += 2;

                var length = GetValueTypeLength(type, menuValueBytes, offset);

                result.Add(length);
                offset += length;
            }

            return result;
        }
    }
}
