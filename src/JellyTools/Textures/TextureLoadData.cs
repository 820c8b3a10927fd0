using UnityEngine;

namespace JellyTools.Textures
{
    /// <summary>
    /// The result of loading a texture (a profile picture): the texture, or the error when it could not be loaded.
    /// </summary>
    public class TextureLoadData
    {
        public TextureLoadData(string id, Texture2D texture, string error)
        {
            Id = id;
            Texture = texture;
            Error = error;
        }

        public string Id { get; private set; }
        public Texture2D Texture { get; private set; }
        public string Error { get; private set; }

        public bool IsSuccess
        {
            get { return Texture != null && string.IsNullOrEmpty(Error); }
        }
    }
}
