/*
 * Two entry kinds backed by a byte, numbered 0 and 1.
 */
namespace Blaze.FileSystems
{
    public enum IndexEntryType : byte
    {
        Plain = 0,
        Pkg = 1,
    }
}
