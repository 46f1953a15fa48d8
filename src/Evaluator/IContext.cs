namespace SyneRix.Evaluator
{
    /// <summary> 변수를 찾아주는 컨텍스트 </summary>
    public interface IContext
    {
        /// <summary> 숫자 변수를 찾아줌 </summary>
        /// <param name="name"> 변수 이름 </param>
        /// <returns> 변수 참조값 </returns>
        int ResolveNumberVariable(string name);

        /// <summary> 문자열 변수를 찾아줌 </summary>
        /// <param name="name"> 변수 이름 </param>
        /// <returns> 변수 참조값 </returns>
        string ResolveStringVariable(string name);

        /// <summary> 문자열 배열 변수를 찾아줌 </summary>
        /// <param name="name"> 변수 이름 </param>
        /// <param name="index"> 배열 인덱스 </param>
        /// <returns> 변수 참조값 </returns>
        string ResolveStringArray(string name, int index);
    }
}
