/*
 * Holds one shared empty string list; adding to it changes it for every caller.
 */
using System.Collections.Generic;

namespace Misc
{
    public static class ProjectUtils
    {
        public static readonly List<string> EmptyList = new List<string>(0);
    }
}
