using SyneRix.Config;
using SyneRix.Data;
using SyneRix.Properties;
using SyneRix.Scenario;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SyneRix {
    static class Program {

        /// <summary>
        /// 시나리오 메뉴들. 각 메뉴별로 이름과 스크립트가 할당된다.
        /// </summary>
        public static Dictionary<int, ScenarioMenu> Menus = new Dictionary<int, ScenarioMenu>();

        /// <summary>
        /// exe파일 데이터
        /// </summary>
        public static ExeData ExeData;
        /// <summary>
        /// game data (data.e5)
        /// </summary>
        public static GameFileData GameData;
        /// <summary>
        /// star 파일 데이터
        /// </summary>
        public static StarData StarData;

        private static List<ItemData> _items;
        private static List<ItemData> _armors;
        private static List<ItemData> _auxiliaries;
        private static List<ItemData> _weapons;

        public static void GetScenarioMenus() {
            int menuCount = ScenarioMenuUtil.GetMenuCount();
            // Menu numbering starts at 2; indices 0 and 1 are never added to Menus.
            for (int i = 2; i < menuCount; i++) {
                string menuName = ScenarioMenuUtil.GetMenuName(i);
                Menus[i] = new ScenarioMenu(i, menuName);
            }
        }





        /// <summary>
        /// Built once and cached; LoadGameFolder clears the cache so the next call reflects the
        /// newly loaded files. GameData entries always come before StarData entries.
        /// </summary>
        public static List<ItemData> GetItems() {
            if (_items == null) {
                _items = new List<ItemData>();
                if (GameData != null) {
                    _items.AddRange(GameData.Items);
                }
                if (StarData != null) {
                    _items.AddRange(StarData.Items);
                }
            }
            return _items;
        }

        public static List<ItemData> GetArmors() {
            if (_armors == null) {
                _armors = new List<ItemData>();
                if (GameData != null) {
                    _armors.AddRange(GameData.Armors);
                }
                if (StarData != null) {
                    _armors.AddRange(StarData.Armors);
                }
            }
            return _armors;
        }

        public static List<ItemData> GetAuxiliaries() {
            if (_auxiliaries == null) {
                _auxiliaries = new List<ItemData>();
                if (GameData != null) {
                    _auxiliaries.AddRange(GameData.Auxiliaries);
                }
                if (StarData != null) {
                    _auxiliaries.AddRange(StarData.Auxiliaries);
                }
            }
            return _auxiliaries;
        }

        public static List<ItemData> GetWeapons() {
            if (_weapons == null) {
                _weapons = new List<ItemData>();
                if (GameData != null) {
                    _weapons.AddRange(GameData.Weapons);
                }
                if (StarData != null) {
                    _weapons.AddRange(StarData.Weapons);
                }
            }
            return _weapons;

        }

        /// <summary>
        /// 게임 폴더를 로딩
        /// </summary>
        public static void LoadGameFolder() {
            string folderPath = Settings.Default.CurrentFolderPath;
            // With no usable folder the previously loaded data and caches are left untouched.
            if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath)) {
                return;
            }
            ExeData = CreateFileDataInstance<ExeData>(folderPath, GameConfigureKey.ExeName, "ekd5.exe");
            StarData = CreateFileDataInstance<StarData>(folderPath, GameConfigureKey.StarFileName, "star.e5");
            GameData = CreateFileDataInstance<GameFileData>(folderPath, GameConfigureKey.DataFileName, "data.e5");



            // Caches must be cleared after the new file data is assigned, otherwise the lists
            // would keep items from the previous folder.
            _items = null;
            _weapons = null;
            _armors = null;
            _auxiliaries = null;
        }

        /// <summary>
        /// The configured file name wins over the default; a missing file or a constructor that
        /// throws yields null, so later code must allow for each data object being absent.
        /// </summary>
        private static T CreateFileDataInstance<T>(string folderPath, GameConfigureKey key, string defaultFileName) {
            string fileName = GameConfigure.GetValue(key);
            if (fileName == null) {
                fileName = defaultFileName;
            }
            if (IsExistFile(folderPath, fileName ?? "", out string path)) {
                try {
                    // T must have a public constructor taking the file path as a string.
                    return (T)Activator.CreateInstance(typeof(T), path);
                } catch (Exception) {
                    return default(T);
                }
            } else {
                return default(T);
            }
        }

        private static bool IsExistFile(string folderPath, string fileName, out string path) {
            path = Path.Combine(folderPath, fileName ?? "");
            return !string.IsNullOrEmpty(fileName) && File.Exists(path);
        }

        /// <summary>
        /// 메인 함수.
        /// </summary>
        [STAThread]
        static void Main() {

            // Menu configuration has to be loaded before the scenario menus are built from it.
            MenuConfigure.LoadConfigure();
            GetScenarioMenus();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainScenarioForm());
        }

    }
}
