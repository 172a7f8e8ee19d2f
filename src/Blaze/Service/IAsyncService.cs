/*
 * Contract for services exposing only a read-only IsLoaded flag.
 */
namespace Blaze.Service
{
    public interface IAsyncService
    {
        bool IsLoaded { get; }
    }
}
