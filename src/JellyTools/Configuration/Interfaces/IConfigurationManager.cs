namespace JellyTools.Configuration.Interfaces
{
    /// <summary>
    /// Hands out the configurables (servers, keys, build...) of the current deployment.
    /// </summary>
    public interface IConfigurationManager
    {
        T GetConfiguration<T>() where T : class;
    }
}
