using UnityEngine;

/// <summary>
/// Global lookup of a scene singleton by its class: finds the live object once and keeps it
/// until it is destroyed.
/// </summary>
public static class JellySingletonHolder<TInterface, TImplementation>
    where TImplementation : Object, TInterface
{
    private static TImplementation _instance;

    public static TInterface Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<TImplementation>();
            }

            return _instance;
        }
    }
}

/// <summary>
/// JellySingletonHolder for a singleton reached through its own class.
/// </summary>
public static class JellySingletonHolder<TImplementation>
    where TImplementation : Object
{
    public static TImplementation Instance
    {
        get { return JellySingletonHolder<TImplementation, TImplementation>.Instance; }
    }
}
