/*
 * Server-side contracts: a round trip exposes its session, and an objects container returns the
 * item under a key, creating it once through a factory.
 */
namespace brimebex.Common.Application
{
    public interface IServerApplication
    {
    }

    public interface IServerSession
    {
    }

    /// <summary>
    /// 一次往返过程（一次请求）的上下文。
    /// </summary>
    public interface IRoundTripContext
    {
        IServerSession Session { get; }
    }

    /// <summary>
    /// 按键保存对象的容器，键不存在时用工厂创建并保存。
    /// </summary>
    public interface IObjectsContainer
    {
        T GetFromItems<T>(object key, System.Func<T> factory);
    }
}
