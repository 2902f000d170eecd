namespace DeepThought
{
    /// <summary>The one registered instance of T.</summary>
    public static class Facades<T> where T : class
    {
        public static T Instance { get; private set; }

        public static void Register(T instance) { Instance = instance; }
    }
}
