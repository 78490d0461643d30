namespace AppUtility
{
    /// <summary>
    /// One lazily made instance per type. Derived managers are reached as X.GetInstance() or
    /// Singleton&lt;X&gt;.GetInstance(); both give the same object.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        private static T instance;

        public static T GetInstance()
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
