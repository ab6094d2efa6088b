using System;

namespace brimebex.Layers
{
    /// <summary>
    /// update executed event args.
    /// </summary>
    public class UpdateEventArgs : EventArgs
    {
        /// <summary>
        /// model sutable with this operation.
        /// </summary>
        public object Model { get; set; }
    }
}
