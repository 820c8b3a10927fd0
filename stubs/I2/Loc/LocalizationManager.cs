// Stand-in for I2 Localization's I2.Loc.LocalizationManager: OnLocalizeEvent tells listeners the language changed;
// here the language never changes, so it is never raised.
using System;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static event Action OnLocalizeEvent;
    }
}
