using UnityEngine;

/// <summary>
/// Base of the scene singletons: the one live object of TImplementation, reached through Instance
/// as TInterface. The object registers itself and runs Init when it wakes; a second copy destroys itself.
/// </summary>
public abstract class JellySingleton<TInterface, TImplementation> : MonoBehaviour
    where TImplementation : MonoBehaviour, TInterface
{
    private static TImplementation _instance;

    public static TInterface Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TImplementation>();
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this as TImplementation;
        Init();
    }

    public virtual void Init()
    {
    }

    public void DestroySingletone(bool destroyGameObject)
    {
        if (_instance == this)
        {
            _instance = null;
        }

        if (destroyGameObject)
        {
            Destroy(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
