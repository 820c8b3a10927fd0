/*
 * Finds every scene object whose AutomationTestObject ID matches a given string and returns one
 * ExtendedQueryResult per match, carrying details read from the object's text components.
 * GetResultsForMultipleObjectsByGuid gathers the matching GameObjects first.
 * GetExtraDataFromMultipleSources then clears the shared _results list and calls GetExtraData for
 * each object. GetExtraData puts a fresh dictionary in _extraData before HandleText fills it, so
 * every result keeps its own dictionary. Output passes through instance fields, so each call
 * depends on the previous call having finished.
 */
using System.Collections.Generic;
using JaldeLia.TestingAutomation.Queries.Extended;
using JellyTools.Extensions;
using UnityEngine.UI;

public class ByGuidQuery : ByGuidQueryHandler
{
    /// <summary>
    /// Holds the dictionary for the object being processed. It is replaced for each object, and
    /// that same reference is handed to the object's ExtendedQueryResult.
    /// </summary>
    private Dictionary<string, string> _extraData;
    /// <summary>
    /// Reused across calls. It is cleared at the start of each batch, and callers receive a ToArray
    /// copy.
    /// </summary>
    private readonly List<ExtendedQueryResult> _results;

    private const System.Reflection.BindingFlags BINDING_FLAGS
         = System.Reflection.BindingFlags.Instance |
             System.Reflection.BindingFlags.Static |
             System.Reflection.BindingFlags.NonPublic |
             System.Reflection.BindingFlags.Public;

    private const string UNITYTEXT_TEXT_MEMBER = "m_Text";
    private const string EXSPRITEFONT_TEXT_MEMBER = "text_";
    private const string TEXTMESHPROUGUI_TEXT_MEMBER = "m_text";

    public ByGuidQuery ()
    {
        _results = new List<ExtendedQueryResult>();
    }

    public override string Name
    {
        get { return "ByGuid"; }
    }

    public override ExtendedQueryResult[] GetResultsForMultipleObjectsByGuid (string guid)
    {
        var targetedGameObjects = GetGameObjectsByGUID(guid);
        if(targetedGameObjects == null)
        {
            return new ExtendedQueryResult[0];
        }

        var results = GetExtraDataFromMultipleSources(targetedGameObjects);
        return results;
    }

    private UnityEngine.GameObject[] GetGameObjectsByGUID(string guid)
    {
        // By default Unity's FindObjectsOfType skips inactive objects, so an inactive object whose
        // ID matches is not returned.
        var objectsWithGuid = UnityEngine.Object.FindObjectsOfType<AutomationTestObject>();
        var foundObjects = new List<UnityEngine.GameObject>();

        foreach (var objectWithGuid in objectsWithGuid)
        {
            // The comparison is ordinal and case-insensitive, so "AbC" matches "abc". Several
            // objects may share one ID, and all of them are returned.
            if(objectWithGuid.ID.Equals(guid, System.StringComparison.OrdinalIgnoreCase))
            {
                foundObjects.Add(objectWithGuid.gameObject);
            }
        }
        
        // Returns an empty array when nothing matches.
        return foundObjects.ToArray();
    }

    private ExtendedQueryResult[] GetExtraDataFromMultipleSources(UnityEngine.GameObject[] targetedGameObjects)
    {
        // Clearing first drops the results of the previous call on this instance.
        _results.Clear();
        foreach (var targetedGameObject in targetedGameObjects)
        {
            GetExtraData(targetedGameObject);
        }

        return _results.ToArray();
    }
    
    private void GetExtraData(UnityEngine.GameObject targetedGameObject)
    {
        _extraData = new Dictionary<string, string>();

        HandleText(targetedGameObject);
        _results.Add(new ExtendedQueryResult(targetedGameObject, _extraData));
    }
    
    /// <summary>
    /// All three handlers write the same keys through AddExtraData. When an object carries more
    /// than one text component, the later handler overwrites the earlier values: TextMeshPro beats
    /// exSpriteFont, which beats UI Text.
    /// </summary>
    private void HandleText(UnityEngine.GameObject targetedGameObject)
    {
        HandleUnityText(targetedGameObject);
        HandleExSpriteFontText(targetedGameObject);
        HandleTextMeshPro(targetedGameObject);
    }

    private void HandleUnityText(UnityEngine.GameObject targetedGameObject)
    {
        // Text here is UnityEngine.UI.Text, brought in by the using directive.
        var component = targetedGameObject.gameObject.GetComponent<Text>();
        if(component == null)
        {
            return;
        }
        
        var text = component.text;
        AddExtraData("Text", text);

        var isActive = component.isActiveAndEnabled;
        AddExtraData("TextIsActive", isActive.ToString());

        // The alpha channel is written with float.ToString under the current culture, for example
        // "1" for opaque. The exSpriteFont handler reports no alpha.
        var alpha = component.color.a;
        AddExtraData("TextAlpha", alpha.ToString());
    }

    private void HandleExSpriteFontText(UnityEngine.GameObject targetedGameObject)
    {
        var exSpriteFont = targetedGameObject.GetComponent<exSpriteFont>();
        if(exSpriteFont == null)
        {
            return;
        }

        var text = exSpriteFont.text;
        AddExtraData("Text", text);

        var isActive = exSpriteFont.isActiveAndEnabled;
        AddExtraData("TextIsActive", isActive.ToString());
    }
    
    private void HandleTextMeshPro(UnityEngine.GameObject targetedGameObject)
    {
        var textMeshPro = targetedGameObject.GetComponent<TMPro.TextMeshProUGUI>();
        if(textMeshPro == null)
        {
            return;
        }

        var text = textMeshPro.text;
        AddExtraData("Text", text);
  
        var isActive = textMeshPro.isActiveAndEnabled;
        AddExtraData("TextIsActive", isActive.ToString());

        var alpha = textMeshPro.color.a;
        AddExtraData("TextAlpha", alpha.ToString());
    }

    /// <summary>
    /// Values that fail the IsNullOrEmpty check are not stored. An empty label therefore adds no
    /// Text key, and it cannot erase a value an earlier handler wrote.
    /// </summary>
    private void AddExtraData(string title, string value)
    {
        if(title.IsNullOrEmpty() || value.IsNullOrEmpty())
        {
            return;
        }

        // Indexer assignment overwrites an existing key instead of throwing, as Add would.
        _extraData[title] = value;
    }    
}
