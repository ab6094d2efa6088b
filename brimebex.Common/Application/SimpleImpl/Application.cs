/*
 * An IServerApplication that adds no members of its own.
 */
namespace brimebex.Common.Application.SimpleImpl
{
    public class Application : IServerApplication
    {
    }
}
