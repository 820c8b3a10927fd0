using UnityEngine;

/// <summary>
/// Marks an object for the test-automation queries: a ByGuid query finds it by this ID.
/// </summary>
public class AutomationTestObject : MonoBehaviour
{
    [SerializeField]
    private string _id;

    public string ID
    {
        get { return _id; }
        set { _id = value; }
    }
}
