namespace ZendaRa
{
    /// <summary>
    /// Plain (non-MonoBehaviour) singleton made on first use; derived classes are reached as
    /// Singleton&lt;X&gt;.Instance or X.Instance.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
