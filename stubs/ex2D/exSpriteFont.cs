// Stand-in for ex2D's exSpriteFont: a bitmap-font label; keeps its text. Commit would rebuild the mesh after a
// change; there is no mesh to build.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
    private string _text = "";

    public string text
    {
        get { return _text; }
        set { _text = value ?? ""; }
    }

    public void Commit()
    {
    }
}
