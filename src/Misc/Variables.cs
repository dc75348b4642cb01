/*
 * Maps the two supported system languages to file codes, and keeps static game-state flags that
 * start as just started and not ended.
 */
using System;
using System.Collections.Generic;

namespace Misc
{
    public struct Culture
    {
        public static readonly Dictionary<UnityEngine.SystemLanguage, string> Codes =
            new Dictionary<UnityEngine.SystemLanguage, string>
            {
                {UnityEngine.SystemLanguage.English, "en"},
                {UnityEngine.SystemLanguage.Russian, "ru"}
            };
    }

    public class GlobalVariables
    {
        public static Boolean GameJustStarted = true;
        public static Boolean GameEnded = false;
    }
}
