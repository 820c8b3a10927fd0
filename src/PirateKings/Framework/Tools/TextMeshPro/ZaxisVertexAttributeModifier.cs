/*
 * Bends a TextMeshPro text in depth. Each visible character's quad is pushed along Z by an
 * AnimationCurve sampled at its horizontal position, then turned about Y to follow the curve's
 * slope. The warp is redone in a coroutine on Awake, on enable, and whenever the component reports
 * a text or color change, but only while the object is active in the hierarchy. OnDestroy removes
 * both event handlers.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Tools.TextMeshPro
{
  public class ZAxisVertexAttributeModifier : MonoBehaviour
  {
    
    [SerializeField]
    private AnimationCurve _vertexCurve;

    private TMPro.TextMeshPro _textComponent;
    
    protected void Awake()
    {
      _textComponent = this.gameObject.GetComponent<TMPro.TextMeshPro>();
      SubscribeToTextChanged();
      SubscribeToTextColorChanged();
      UpdateText();

    }

    private void SubscribeToTextChanged()
    {
      _textComponent.TextChanged -= OnTextChanged;
      _textComponent.TextChanged += OnTextChanged;      
    }

    private void SubscribeToTextColorChanged()
    {
      _textComponent.TextColorChanged -= OnTextColorChange;
      _textComponent.TextColorChanged += OnTextColorChange;
    }

    void OnTextColorChange()
    {
      UpdateText();
    }

    void OnTextChanged()
    {
      UpdateText();
    }

    protected void OnEnable()
    {
      UpdateText();
    }

    public void UpdateText(bool changeRenderMode = false)
    {
      // StartCoroutine cannot run on an inactive object; OnEnable repeats the warp once the object
      // becomes active.
      if(this.gameObject.activeInHierarchy)
        StartCoroutine(CurveTextRoutine(changeRenderMode));
    }

    private IEnumerator CurveTextRoutine(bool changeRenderMode = false)
    {


      // Each pass begins with ForceMeshUpdate, which rebuilds the vertices. Running it again a
      // frame later therefore replaces the first warp instead of compounding it.
      AnimateVertexPositionsWarp(changeRenderMode);

      yield return null;


      AnimateVertexPositionsWarp(changeRenderMode);

    }

    private void AnimateVertexPositionsWarp(bool changeRenderMode = false)
    {
      if(changeRenderMode)
        _textComponent.renderMode = TextRenderFlags.DontRender;

      _textComponent.ForceMeshUpdate();

      var textInfo = _textComponent.textInfo;
      var characterCount = textInfo.characterCount;
      if (characterCount <= 0)
        return;

      // Only the first mesh's vertex array is edited. Each visible character owns four consecutive
      // entries starting at its vertexIndex.
      var verts = textInfo.meshInfo[0].vertices;

      var boundsMinX = _textComponent.bounds.min.x;
      var boundsMaxX = _textComponent.bounds.max.x;

      var loopCount = Mathf.Min(characterCount, textInfo.characterInfo.Length);

      for (var i = 0; i < loopCount; i++)
      {
        if (!textInfo.characterInfo[i].isVisible)
          continue;

        var index = textInfo.characterInfo[i].vertexIndex;

        
        // The pivot is the quad's horizontal centre, taken from the bottom-left vertex (index) and
        // the top-right vertex (index + 2), on the baseline. The quad is moved there so the
        // rotation turns it in place.
        Vector3 origin =
          new Vector2((verts[index].x + verts[index + 2].x) / 2, textInfo.characterInfo[i].baseLine);

       
        verts[index] += -origin;
        verts[index + 1] += -origin;
        verts[index + 2] += -origin;
        verts[index + 3] += -origin;

        
        // x1 is the pivot's position across the text bounds, from 0 to 1. With bounds from -2 to 2
        // and origin.x at 1, x1 is 0.75. The curve value is scaled by half the string length, so
        // for 10 characters it is multiplied by 5 before becoming the Z offset.
        var x1 = (origin.x - boundsMinX) / (boundsMaxX - boundsMinX);
        var x2 = x1 + 0.0001f;
        var y1 = _textComponent.text.Length * 0.5f;
        var offset = _vertexCurve.Evaluate(x1)*y1;


        var y2 = _vertexCurve.Evaluate(x2) * y1;


        var horizontal = new Vector3(1, 0, 0);
        var tangent = new Vector3(x2 * (boundsMaxX - boundsMinX) + boundsMinX, y2) - new Vector3(origin.x, offset);

        // 57.2957795 converts radians to degrees. The cross product's z has the sign of the
        // tangent's y, so a curve rising at 45° gives 45 and one falling at 45° gives 315.
        // Euler(0, -angle, 0) then turns those two cases in opposite directions.
        var dot = Mathf.Acos(Vector3.Dot(horizontal, tangent.normalized)) * 57.2957795f;
        var cross = Vector3.Cross(horizontal, tangent);
        var angle = (cross.z > 0 ? dot : 360 - dot);

        var matrix = Matrix4x4.TRS(new Vector3(0, 0, offset), Quaternion.Euler(0, -1 * angle, 0),
          Vector3.one);

       
        verts[index] = matrix.MultiplyPoint3x4(verts[index]);
        verts[index + 1] = matrix.MultiplyPoint3x4(verts[index + 1]);
        verts[index + 2] = matrix.MultiplyPoint3x4(verts[index + 2]);
        verts[index + 3] = matrix.MultiplyPoint3x4(verts[index + 3]);

        
        verts[index] += origin;
        verts[index + 1] += origin;
        verts[index + 2] += origin;
        verts[index + 3] += origin;
      }

      _textComponent.UpdateVertexData();

    }

    protected void OnDestroy()
    {
      _textComponent.TextColorChanged -= OnTextColorChange;
      _textComponent.TextChanged -= OnTextChanged;

    }
  }
}
