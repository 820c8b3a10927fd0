// Placeholder for the UMM.Models namespace (models of a UI-test-automation package): src names it only in `using`
// lines (three UnityTestingAutomation query handlers) and uses none of its types, so this empty type only lets those
// usings compile.
namespace UMM.Models
{
    public static class UmmModelsNamespace
    {
    }
}
