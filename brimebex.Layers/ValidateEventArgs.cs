/*
 * Validation event data; the constructor marks the result successful, so handlers need only report
 * failures.
 */
using System;
using brimebex.Common;

namespace brimebex.Layers
{
    /// <summary>
    /// 验证事件参数，默认验证结果为成功
    /// </summary>
    public class ValidateEventArgs : EventArgs
    {
        public ValidateEventArgs()
        {
            _result.Success = true;
        }

        public Result Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private Result _result;
    }
}
