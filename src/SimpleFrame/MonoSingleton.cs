namespace SimpleFrame
{
    /// <summary>
    /// The framework's name for the engine singleton; both names share one instance.
    /// </summary>
    public class MonoSingleton<T> : global::MonoSingleton<T> where T : MonoSingleton<T>
    {
    }
}
