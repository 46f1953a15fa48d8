namespace SyneRix
{
    /// <summary>
    /// An edit command on a target of type T, the element type of MainScenarioForm's action list.
    /// </summary>
    public class ActionCommand<T>
    {
    }
}
