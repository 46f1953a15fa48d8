using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using SyneRix.Errors;
using SyneRix.Properties;

namespace SyneRix.Config
{
    /// <summary>
    /// 게임 설정 키를 정의
    /// </summary>
    public enum GameConfigureKey
    {
        ExeName,                // 게임 실행파일 이름
        DataFileName,           // 데이터파일 이름
        PmapobjFileName,        // PMAPOBJ 파일 이름
        StarFileName,           // 별파일 이름
        FaceFileName,           // 얼굴파일 이름
        USelectFileName,        // 유저선택파일 이름
        AllFontFileName,        // 와이드폰트파일 이름
        AnkFontFileName,        // 8x16폰트파일 이름

        VarCount,               // 변수 갯수
        CharacterCount,         // 캐릭터 갯수
        CharacterDataOffset,    // 캐릭터 오프셋
        CharacterDataLength,    // 캐릭터 전체 길이
        ItemCount,              // 아이템 갯수
        ItemDataOffset,         // 아이템 오프셋
        ItemDataLength,         // 아이템 전체 길이
        StarItemCount,          // 보조 아이템 갯수
        StarItemDataOffset,     // 보조 아이템 오프셋
        StarItemDataLength,     // 보조 아이템 전체 길이
        ArmorBaseIndex,         // 방어구 인덱스
        AuxBaseIndex,           // 장신구 인덱스
        ConsumablesBaseIndex,   // 소비템 인덱스
        ConsumablesCount,       // 소비템 총 갯수

        WeaponMin,              // 무기 레벨 최소
        WeaponMax,              // 무기 레벨 최대
        ArmorMin,               // 방어구 레벨 최소
        ArmorMax,               // 방어구 레벨 최대
        AuxiliaryMin,              // 장신구 레벨 최소
        AuxiliaryMax,              // 장신구 레벨 최대
        ConsumablesMin,           // 소비템 레벨 최소
        ConsumablesMax,           // 소비템 레벨 최대

        AtkBomb,                // 폭탄 캐릭터 번호

        ClassCount,             // 직업 수
        ClassNameExeOffset,     // 직업이름 오프셋
        ClassNameLength,        // 직업이름 길이

        EEXCount,               // EEX 개수
        BackgroundCount,        // 배경 개수
        InGameBackgroundCount,  // 인게임 배경 개수

        BattleMapCount,         // 전투맵 개수
        PMapObjCount,           // PMAPOBJ 개수

        MovieCount,             // 동영상 개수
        TrackCount,             // 배경음 개수

        SECount,                // SE 개수
        SE_MCount,              // SE_M 개수
        SE_ECount,              // SE_E 개수

        LevelMax,               // 캐릭터 최대 레벨
        ItemLevelMax,           // 아이템 최대 레벨
        McallMax,               // mcall 최대
        GateMax,               // Gate 최대

        LogoMax,                // 로고 최대
    }

    /// <summary>
    /// 게임 설정을 불러옴
    /// </summary>
    public static class GameConfigure
    {
        /// <summary> Config 키와 값 </summary>
        private static readonly Dictionary<string, string> SettingValues = new Dictionary<string, string>();

        /// <summary> Configure 파일을 모아둔 폴더 경로 </summary>
        public static string ConfigurationFolderPath => Path.Combine(System.Windows.Forms.Application.StartupPath, "Config");

        /// <summary> 설정 파일 </summary>
        private static Configuration _configuration;

        /// <summary> 기본 설정을 가져옴 </summary>
        /// <param name="key"> 키 </param>
        /// <returns> 키에 해당하는 값 </returns>
        private static string GetDefaultConfigureValue(GameConfigureKey key)
        {
            // A key absent from the bundled defaults yields an empty string, so GetIntValue would
            // then fail converting it; a default that was read is returned even when it cannot be
            // copied into the current config.
            var value = string.Empty;
            try
            {
                var keyName = key.ToString();
                // The bundled default text is written to a temp file because
                // OpenMappedExeConfiguration only reads from a file path.
                var tempName = Path.GetTempFileName();
                File.WriteAllText(tempName, Resources.Default);
                var settings = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = tempName }, ConfigurationUserLevel.None)
                                                   .AppSettings.Settings;
                File.Delete(tempName);
                value = settings[keyName].Value;

                // The default found is copied into the current config file and cache, so later
                // reads of this key no longer reach the defaults.
                AddUpdateAppSettings(key, value);

                return value;
            }
            catch (Exception)
            {

                // A failure before the cache is updated leaves the key uncached, so later reads
                // of this key retry the defaults.
                return value;
            }
        }

        /// <summary> Configure 폴더가 없으면 만듦 </summary>
        private static void CheckConfigureDirectory()
        {
            if (!Directory.Exists(ConfigurationFolderPath))
                Directory.CreateDirectory(ConfigurationFolderPath);
        }

        /// <summary> 기본 Configure 배포 </summary>
        /// <returns> 목록으로 돌려줌 </returns>
        private static string[] CreateDefaultConfigure()
        {
            CheckConfigureDirectory();

            // Any existing Default.config is overwritten with the bundled text.
            File.WriteAllText(Path.Combine(ConfigurationFolderPath, "Default.config"), Resources.Default);
            return new string[1] { "Default.config" };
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

        /// <summary> 설정부터 추가하거나 업데이트 </summary>
        public static void AddUpdateAppSettings(GameConfigureKey key, string value)
        {
            try
            {
                // Casting an arbitrary int to the enum compiles, so undefined values are rejected
                // before they become key names.
                if (!Enum.IsDefined(typeof(GameConfigureKey), key))
                    throw new InvalidEnumArgumentException(nameof(key), (int)key, typeof(GameConfigureKey));

                var keyName = key.ToString();
                var settings = _configuration.AppSettings.Settings;
                // The indexer returns null for a missing key, so a new key must be added rather
                // than assigned.
                if (settings[keyName] == null)
                {
                    settings.Add(keyName, value);
                }
                else
                {
                    settings[keyName].Value = value;
                }

                // The cache is updated before saving, so a failed save still leaves the new value
                // visible to GetValue.
                SettingValues[keyName] = value;

                // Modified mode writes only changed settings back to the file chosen by
                // SetConfigureFile.
                _configuration.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(_configuration.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException ex)
            {
                // Only configuration errors are wrapped; other exceptions, such as no file having
                // been selected yet, pass through unchanged.
                throw new ProgramException("설정 파일을 업데이트하지 못했습니다.", ex, new ProgramExceptionArg("key", key), new ProgramExceptionArg("value", value));
            }
        }

        /// <summary> 설정값을 읽어옴 </summary>
        /// <param name="key"> 키 </param>
        public static string GetValue(GameConfigureKey key)
        {
            if (!Enum.IsDefined(typeof(GameConfigureKey), key))
                throw new InvalidEnumArgumentException(nameof(key), (int)key, typeof(GameConfigureKey));

            var keyName = key.ToString();
            return SettingValues.ContainsKey(keyName)
                                ? SettingValues[keyName]
                                : GetDefaultConfigureValue(key);
        }

        /// <param name="key"> 키 </param>
        /// <returns> 16 진수면 바꿔주고, 숫자면 반환 </returns>
        public static int GetIntValue(GameConfigureKey key)
        {
            if (!Enum.IsDefined(typeof(GameConfigureKey), key))
                throw new InvalidEnumArgumentException(nameof(key), (int)key, typeof(GameConfigureKey));

            var keyName = key.ToString();
            var value = SettingValues.ContainsKey(keyName)
                        ? SettingValues[keyName]
                        : GetDefaultConfigureValue(key);

            // A "0x" prefix selects base 16, so "0x1F" gives 31 and "31" also gives 31; an
            // uppercase "0X" falls to the decimal path and throws.
            return value.StartsWith("0x")
                   ? Convert.ToInt32(value, 16)
                   : Convert.ToInt32(value);
        }

        /// <summary> Config 폴더에 있는 파일 목록을 가져옴 </summary>
        /// <returns> Config 파일 목록 </returns>
        public static IEnumerable<string> GetConfigures()
        {
            CheckConfigureDirectory();
            var files = Directory.GetFiles(ConfigurationFolderPath, "*.config");
            // An empty folder is seeded with the bundled default so the list always holds at least
            // one entry.
            if (files.Length == 0)
                files = CreateDefaultConfigure();

            return files.Select(Path.GetFileName).ToList();
        }

        /// <summary> 설정 로드 </summary>
        public static void LoadConfigure()
        {
            // The chosen file name comes from user settings and is resolved inside the Config
            // folder.
            var fileName = Settings.Default.CurrentConfigType;

            SetConfigureFile(Path.Combine(ConfigurationFolderPath, fileName));

            if (_configuration is null)
                return;

            // Keys from the file overwrite cached entries but cached keys absent from the file are
            // kept.
            foreach (var key in _configuration.AppSettings.Settings.AllKeys)
                SettingValues[key] = _configuration.AppSettings.Settings[key].Value;
        }
    }
}
