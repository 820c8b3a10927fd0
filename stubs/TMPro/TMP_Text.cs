// Stand-in for TextMesh Pro's TMPro.TMP_Text, with the two events of the game's patched copy: TextChanged fires when
// the text changes, TextColorChanged when the color does. ForceMeshUpdate lays the text out on one line, each
// character a 1x1 quad (blanks invisible), filling textInfo and bounds; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string _text = "";

        public event Action TextChanged;
        public event Action TextColorChanged;

        public virtual string text
        {
            get { return _text; }
            set
            {
                value = value ?? "";
                if (_text == value)
                    return;
                _text = value;
                if (TextChanged != null)
                    TextChanged();
            }
        }

        public override Color color
        {
            get { return base.color; }
            set
            {
                if (base.color == value)
                    return;
                base.color = value;
                if (TextColorChanged != null)
                    TextColorChanged();
            }
        }

        public TextAlignmentOptions alignment { get; set; }

        public Material fontMaterial { get; set; }

        public TextRenderFlags renderMode { get; set; } = TextRenderFlags.Render;

        public TMP_TextInfo textInfo { get; private set; } = new TMP_TextInfo();

        public Bounds bounds { get; private set; }

        public void ForceMeshUpdate()
        {
            var info = new TMP_TextInfo();
            info.characterCount = _text.Length;
            info.characterInfo = new TMP_CharacterInfo[_text.Length];
            var vertices = new Vector3[_text.Length * 4];
            for (var i = 0; i < _text.Length; i++)
            {
                var index = i * 4;
                vertices[index] = new Vector3(i, 0, 0);
                vertices[index + 1] = new Vector3(i, 1, 0);
                vertices[index + 2] = new Vector3(i + 1, 1, 0);
                vertices[index + 3] = new Vector3(i + 1, 0, 0);
                info.characterInfo[i] = new TMP_CharacterInfo
                {
                    isVisible = !char.IsWhiteSpace(_text[i]),
                    vertexIndex = index,
                    baseLine = 0
                };
            }
            info.meshInfo = new[] { new TMP_MeshInfo { vertices = vertices } };
            textInfo = info;
            bounds = new Bounds(new Vector3(_text.Length * 0.5f, 0.5f, 0), new Vector3(_text.Length, 1, 0));
        }

        // Would upload the changed vertices to the mesh; there is no mesh to draw.
        public void UpdateVertexData()
        {
        }
    }
}
