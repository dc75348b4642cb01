// Stand-in for ModestTree's LINQ ForEach extension shipped with Zenject: a small working replacement.
using System;
using System.Collections.Generic;

namespace ModestTree
{
    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}
