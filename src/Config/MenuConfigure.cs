using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using SyneRix.Errors;
using SyneRix.Evaluator;
using SyneRix.Evaluator.Condition;
using SyneRix.Evaluator.Number;
using SyneRix.Evaluator.String;
using SyneRix.Evaluator.Strings;
using SyneRix.Properties;

namespace SyneRix.Config
{
    /// <summary>
    /// Loads ScenarioMenu.config beside the executable and reads menu settings, with expression
    /// strings evaluated against the default context.
    /// </summary>
    internal class MenuConfigure
    {
        /// <summary> Config 키와 값 </summary>
        private static readonly Dictionary<string, string> SettingValues = new Dictionary<string, string>();

        /// <summary> Configure 파일을 모아둔 폴더 경로 </summary>
        public static string ConfigurationFolderPath => Path.Combine(System.Windows.Forms.Application.StartupPath);

        /// <summary> 설정 파일 </summary>
        private static Configuration _configuration;

        /// <summary> Configure 폴더가 없으면 만듦 </summary>
        private static void CheckConfigureDirectory()
        {
            if (!Directory.Exists(ConfigurationFolderPath))
                Directory.CreateDirectory(ConfigurationFolderPath);
        }

        /// <summary> 기본 Configure 배포 </summary>
        private static void CreateDefaultConfigure()
        {
            CheckConfigureDirectory();

            // Only called when the file is missing, so edits by the user are kept.
            File.WriteAllText(Path.Combine(ConfigurationFolderPath, "ScenarioMenu.config"), Resources.ScenarioMenu);
        }

        /// <summary> 설정값을 읽어옴 </summary>
        /// <param name="key"> 키 </param>
        public static string GetValue(string key) => SettingValues.ContainsKey(key)
                                                     ? SettingValues[key].Replace("&lt;", "<").Replace("&amp;", "&").Replace("\r\n", "").Replace("\n", "")
                                                     : null;

        /// <summary> 값을 읽어옴 </summary>
        /// <param name="key"> 키 </param>
        /// <returns> 16 진수면 바꿔주고, 숫자면 반환 </returns>
        public static int GetIntValue(string key)
        {
            // A missing key reads as 0, unlike GameConfigure, which falls back to defaults.
            if (!SettingValues.ContainsKey(key))
                return 0;

            var value = SettingValues[key];

            // Same "0x" rule as GameConfigure: "0x10" gives 16.
            return value.StartsWith("0x")
                   ? Convert.ToInt32(value, 16)
                   : Convert.ToInt32(value);
        }

        /// <summary> 설정 로드 </summary>
        public static void LoadConfigure()
        {
            var path = Path.Combine(ConfigurationFolderPath, "ScenarioMenu.config");

            if (!File.Exists(path))
                CreateDefaultConfigure();

            SetConfigureFile(path);

            if (_configuration is null)
                return;

            foreach (var key in _configuration.AppSettings.Settings.AllKeys)
                SettingValues[key] = _configuration.AppSettings.Settings[key].Value;
        }

        /// <summary> 현재 설정 파일을 선택 </summary>
        /// <param name="filePath"> 파일 경로 </param>
        public static void SetConfigureFile(string filePath)
        {
            try
            {
                _configuration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = filePath }, ConfigurationUserLevel.None);
            }
            catch (Exception ex)
            {
                throw new ProgramException("설정 파일을 읽지 못했습니다.", ex, new ProgramExceptionArg("filePath", filePath));
            }
        }

        #region Custom Getters

        /// <summary> 메뉴 번호에 해당하는 전경색 가져오기 </summary>
        /// <param name="menuNumber"> 메뉴 번호 </param>
        /// <returns> 해당 값 </returns>
        public static Color? GetMenuForeColor(int menuNumber)
        {
            // Keys use two uppercase hex digits, so menu 10 reads "MenuForeColor_0A".
            var colorToken = GetValue($"MenuForeColor_{menuNumber:X2}");
            // The expression's result is passed as one packed ARGB int, so the alpha byte must be
            // set or the colour is transparent.
            return colorToken is null ? null : (Color?)Color.FromArgb(NumberParser.Parse(colorToken)
                                                                                   .Eval(Context.Default));
        }

        /// <summary> 메뉴 번호에 해당하는 배경색 가져오기 </summary>
        /// <param name="menuNumber"> 메뉴 번호 </param>
        /// <returns> 해당 값 </returns>
        public static Color? GetMenuBackColor(int menuNumber)
        {
            var colorToken = GetValue($"MenuBackColor_{menuNumber:X2}");
            return colorToken is null ? null : (Color?)Color.FromArgb(NumberParser.Parse(colorToken)
                                                                                   .Eval(Context.Default));
        }

        /// <summary> 색상 팔레트 가져오기 </summary>
        /// <returns> 색상 팔레트 </returns>
        public static IReadOnlyList<GameColor> GetColorPalette()
        {
            try
            {
                var ctx = Context.Default;
                // Entries are split on '#', then each on ';' into R, G and B; an entry with fewer
                // than three parts throws and is wrapped below.
                return StringsParser.Parse(GetValue("ColorPalette"), '#', false)
                                    .Eval(ctx)
                                    .ToArray()
                                    .Select(colorRGB => StringsParser.Parse(colorRGB, ';', false)
                                                                     .Eval(ctx)
                                                                     .Select(int.Parse)
                                                                     .ToArray())
                                    .Select((colors, i) => new GameColor
                                                           {
                                                               Index = i,
                                                               R = colors[0],
                                                               G = colors[1],
                                                               B = colors[2]
                                                           })
                                    .ToList();
            }
            catch (Exception ex)
            {
                throw new ProgramException("Color 팔레트를 가져오는 데에 문제가 생겼습니다.", ex);
            }
        }

        /// <summary> 메뉴에 대한 컬렉션 정보 가져오기 </summary>
        /// <param name="menuNumber"> 메뉴 번호 </param>
        /// <param name="initalLength"> 메뉴 값 갯수 </param>
        /// <returns> 컬렉션 정보 </returns>
        public static IEnumerable<CollectionInfo> GetMenuCollectionInfos(int menuNumber, int initalLength)
        {
            var ctx = Context.Default;
            var collectionInfos = GetMenuConfigurationValues("MenuCollection", menuNumber);
            var valueTypeGroups = GetMenuConfigurationValues("MenuValueTypeGroup", menuNumber);
            // Without collection entries, the group list length decides how many default
            // collections are made.
            if (collectionInfos is null && valueTypeGroups != null)
                initalLength = valueTypeGroups.Length;

            // Each default entry "1;1;" evaluates to a CollectionInfo of 1 and 1 with an empty
            // string node.
            var values = (collectionInfos ?? Enumerable.Repeat("1;1;", initalLength))
                         .Select(strings => StringsParser.Parse(strings, ';', true)
                                                         .Eval(ctx)
                                                         .ToArray())
                         .Select(tokens => new CollectionInfo(NumberParser.Parse(tokens[0])
                                                                          .Eval(ctx),
                                                              NumberParser.Parse(tokens[1])
                                                                          .Eval(ctx),
                                                              tokens.Length > 2
                                                              ? StringParser.Parse(tokens[2])
                                                              : new NodeString(string.Empty)));

            // The sequence is lazy, so parse errors surface only when the caller enumerates it.
            return values;
        }

        /// <summary> 메뉴에 대한 Group 정보 </summary>
        /// <param name="menuNumber"> 메뉴 번호 </param>
        /// <param name="start"> Group 시작 번호 </param>
        /// <param name="length"> Group 값 갯수 </param>
        /// <returns> Group 정보 </returns>
        public static IEnumerable<GroupInfo> GetMenuGroupInfos(int menuNumber, int start, int length)
        {
            var ctx = Context.Default;
            // Skip and Take pick this collection's slice, e.g. start 2, length 3 gives entries 2
            // to 4.
            var valueTypeGroups = GetMenuConfigurationValues("MenuValueTypeGroup", menuNumber)?.Skip(start)
                                                                                               .Take(length)
                                                                                               .ToArray();
            // An empty or missing slice is replaced by length entries of "1", each a group of 1
            // with no name and an always-true condition.
            if (valueTypeGroups is null || !valueTypeGroups.Any())
                valueTypeGroups = Enumerable.Repeat("1", length)
                                            .ToArray();

            var values = valueTypeGroups.Select(strings => StringsParser.Parse(strings, ';', true)
                                                                        .Eval(ctx)
                                                                        .ToArray())
                                        .Select(tokens => new GroupInfo(NumberParser.Parse(tokens[0])
                                                                                    .Eval(ctx),
                                                                        tokens.Length > 1 ? tokens[1] : string.Empty,
                                                                        tokens.Length > 2
                                                                        ? ConditionParser.Parse(tokens[2], "value")
                                                                        : new NodeBool(true)));

            return values;
        }

        /// <summary> 자바스크립트처럼 설정 읽어옴 </summary>
        /// <param name="key"> 키 </param>
        /// <param name="includeEscape"> 이스케이프 시킬거면 true </param>
        /// <param name="seperator"> 구분자 </param>
        /// <returns> 문자열 (key가 없으면 null) </returns>
        public static string[] GetValues(string key, bool includeEscape = true, char seperator = '#')
        {
            var values = GetValue(key);
            return values != null
                   ? StringsParser.Parse(values, seperator, includeEscape)
                                  .Eval(Context.Default)
                                  .ToArray()
                   : null;
        }

        /// <summary> 메뉴에 대한 설젇 읽어옴 </summary>
        /// <param name="postfix"> 메뉴 설정 이름 </param>
        /// <param name="number"> 메뉴 번호 </param>
        /// <param name="includeEscape"> 이스케이프 시킬거면 true </param>
        /// <param name="seperator"> 구분자 </param>
        /// <returns> 문자열 </returns>
        public static string[] GetMenuConfigurationValues(string postfix, int number, bool includeEscape = true, char seperator = '#')
        {
            // Same two-digit hex suffix as the colour keys.
            var menuNumber = number.ToString("X2");
            return GetValues($"{postfix}_{menuNumber}", includeEscape, seperator);
        }

        #endregion Custom Getters
    }
}
