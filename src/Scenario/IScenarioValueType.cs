using System;

namespace SyneRix.Scenario
{
    /// <summary>
    /// Contract for a scenario value that can be read, set and reports its changes.
    /// </summary>
    public interface IScenarioValueType
    {
        /// <summary> 값을 변경했을 때 호출 </summary>
        event EventHandler<PropertyEventArgs> PropertyChange;

        /// <summary> 타입 번호 </summary>
        int TypeNumber { get; set; }

        /// <summary> 반환타입을 돌려줌 </summary>
        /// <returns> 타입을 돌려줌 </returns>
        Type GetReturnType();

        /// <summary> 값을 돌려줌 </summary>
        /// <returns> 값 </returns>
        object GetValue();

        /// <summary> 속성 변경 이벤트를 호출함 </summary>
        /// <param name="e"> 이벤트 인자 </param>
        void OnPropertyChange(PropertyEventArgs e);

        /// <summary> 값을 지정함 </summary>
        /// <param name="value"> 값 </param>
        void SetValue(object value);
    }
}
