/*
 * Plain holder of an operation's success flag, message and status code, with no checks between
 * them.
 */
namespace brimebex.Common
{
    /// <summary>
    /// 操作的结果。
    /// </summary>
    public class Result
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public int StatusCode { get; set; }
    }
}
