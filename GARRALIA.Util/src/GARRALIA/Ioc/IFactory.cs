namespace GARRALIA.Ioc
{
    /// <summary>
    /// Interface for default concrete constructor implementation creation in Ioc container.
    /// </summary>
    /// <typeparam name="T">The type for which the default implemntation will be registered.</typeparam>
    public interface IFactory<T>
    {
        /// <summary>
        /// Takes no arguments, so implementations build T from their own state.
        /// </summary>
        T Create();
    }

}
