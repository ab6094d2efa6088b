/*
 * Supplies contexts: a shared memory-cache context, the current session's context, or a newly
 * created one.
 */
using brimebex.Layers.DAL;

namespace APIDesign.OPM
{
    public interface IModelContextFactory
    {
        /// <summary>
        /// 内存缓存的会话
        /// </summary>
        IModelContext MemCacheContext { get; }

        IModelContext FindSessionContext();

        IModelContext CreateContext();
    }
}
