// Stand-in for 2D Toolkit's tk2dSprite: a sprite from a sprite collection; keeps the sprite's name, scale and color.
// Nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    private string _spriteName;

    public Vector3 scale { get; set; } = Vector3.one;

    public Color color { get; set; } = Color.white;

    public void SetSprite(string name)
    {
        _spriteName = name;
    }
}
