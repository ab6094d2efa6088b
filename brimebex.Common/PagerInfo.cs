using System.Linq;

namespace brimebex.Common
{
    /// <summary>
    /// 分页信息，页码从 0 开始。
    /// </summary>
    public class PagerInfo
    {
        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }

    public static class PagerInfoExtensions
    {
        /// <summary>
        /// 跳到 <paramref name="pi"/> 所指的页；Entity Framework 要求查询在此之前已排序。
        /// </summary>
        public static IQueryable<T> JumpToPage<T>(this IQueryable<T> query, PagerInfo pi)
        {
            // PageIndex 2 with PageSize 10 skips 20 items and returns items 21 to 30; PageSize 0
            // gives an empty page.
            return query.Skip(pi.PageIndex * pi.PageSize).Take(pi.PageSize);
        }
    }
}
