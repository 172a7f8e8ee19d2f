// FileSystem.cs imports Blaze.Compression; nothing in the project declares a type there yet.
namespace Blaze.Compression
{
}
