namespace Blaze.Diagnostics.Internal
{
    /// <summary>
    /// Types the service interfaces name; the console, bug reporter and information tab that
    /// would fill them in are not part of this project.
    /// </summary>
    public interface IConsoleService
    {
    }

    public class BugReport
    {
    }

    public class InfoEntry
    {
    }

    public class CircularBuffer<T>
    {
    }
}
