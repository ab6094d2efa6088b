/*
 * Joins each item's selected text with commas and no spaces, so ids 3 and 5 give "3,5"; an empty
 * sequence gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace brimebex.Common
{
    public static class TextFormatter
    {
        /// <summary>
        /// 把各项的文本用逗号连接起来。
        /// </summary>
        public static string AggregateString<T>(this IEnumerable<T> items, Func<T, string> selector)
        {
            return string.Join(",", items.Select(selector));
        }
    }
}
