// Replacement for StrangeIoC's framework core (strange.framework.api) and its global attributes [Inject], [PostConstruct],
// [Construct]: written from the game's callers.
using System;

namespace strange.framework.api
{
    /// <summary>Something that binds keys to values (injection, command and mediation binders, contexts).</summary>
    public interface IBinder
    {
    }

    /// <summary>One binding: a key (a type, or a signal for the signal command binder), under an optional name.</summary>
    public interface IBinding
    {
        object key { get; }
        object name { get; }
    }
}

/// <summary>Marks a property or field to be filled by the injector; optionally with the name of a named binding.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class Inject : Attribute
{
    public Inject()
    {
    }

    public Inject(object n)
    {
        name = n;
    }

    public object name { get; set; }
}

/// <summary>Marks a method the injector calls once all injections into the object are done.</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstruct : Attribute
{
}

/// <summary>Marks the constructor the injector uses (else the one with the fewest parameters).</summary>
[AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = true)]
public class Construct : Attribute
{
}
