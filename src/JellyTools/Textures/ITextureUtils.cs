namespace JellyTools.Textures
{
    /// <summary>
    /// Texture helpers service as the bootstrapper may bind it (JellyServiceLocator.TextureUtils); no member of it is
    /// called in this code.
    /// </summary>
    public interface ITextureUtils
    {
    }
}
