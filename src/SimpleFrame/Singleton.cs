using System;

namespace SimpleFrame
{
    /// <summary>
    /// Plain singleton, made once through the class's private constructor.
    /// </summary>
    public class Singleton<T> where T : Singleton<T>
    {
        private static readonly Lazy<T> instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        public static T Instance
        {
            get { return instance.Value; }
        }
    }
}
