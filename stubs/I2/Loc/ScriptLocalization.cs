// Stand-in for I2 Localization's I2.Loc.ScriptLocalization: no translation tables are loaded, so a term reads as
// itself.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            return Term;
        }
    }
}
