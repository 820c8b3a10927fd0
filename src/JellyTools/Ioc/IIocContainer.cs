namespace JellyTools.Ioc
{
    /// <summary>
    /// A small service container: one instance per registered interface.
    /// </summary>
    public interface IIocContainer
    {
        void Register<TInterface, TImplementation>() where TImplementation : TInterface;

        T Get<T>();
    }
}
