// BinaryLoader.cs imports Blaze.Utility; nothing in the project declares a type there yet.
namespace Blaze.Utility
{
}
