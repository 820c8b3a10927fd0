/// <summary>
/// Debugger as seen from files outside the JellyTools namespace that use it without a
/// "using JellyTools;": the same logger, its members and nested enums inherited.
/// </summary>
public class Debugger : JellyTools.Debugger
{
    protected Debugger()
    {
    }
}
