// Stand-in for Boo.Lang.Runtime.RuntimeException (Boo runtime shipped with old Unity).
using System;

namespace Boo.Lang.Runtime
{
    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }
}
