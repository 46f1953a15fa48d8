namespace SyneRix.SettingPanel
{
    /// <summary> 설정을 관리하는 패널 </summary>
    internal interface ISettingPanel
    {
        /// <summary> 설정 반영 </summary>
        void Apply();

        /// <summary> 패널 보여주기 </summary>
        void Show();

        /// <summary> 패널 숨기기 </summary>
        void Hide();
    }
}
