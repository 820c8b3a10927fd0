using System;

/// <summary>
/// The input managers' settings, set on GameplayContextView (InputManagerConfig) and bound by GameplayContext.
/// </summary>
/// <remarks>No caller in src reads a setting.</remarks>
[Serializable]
public class PirateKingsClientInputManagerConfiguration
{
}
