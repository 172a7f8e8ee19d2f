/*
 * Checks that loggers from LogManager write to UnityEngine.Debug with a level prefix and the type
 * name, and that logging from many threads at once loses no line.
 */
using System.Linq;
using System.Threading.Tasks;
using Blaze;
using Xunit;

public class LogTests
{
    [Fact]
    public void WritesThroughDebugByLevelWithTheTypeName()
    {
        var log = LogManager.GetLogger(typeof(LogTests));
        log.Info("hello");
        log.Warn("careful");
        // {0:X} formats 255 as hexadecimal FF.
        log.ErrorFormat("code {0:X}", 255);
        var lines = UnityEngine.Debug.Lines;
        Assert.Contains(lines, l => l.StartsWith("Log: ") && l.Contains("LogTests") && l.EndsWith("hello"));
        Assert.Contains(lines, l => l.StartsWith("Warning: ") && l.EndsWith("careful"));
        Assert.Contains(lines, l => l.StartsWith("Error: ") && l.EndsWith("code FF"));
    }

    [Fact]
    public void LogsFromManyThreads()
    {
        var log = LogManager.GetLogger(typeof(LogTests));
        // All 200 parallel lines must be captured. The exact count also needs Debug.Lines to hold
        // no earlier "thread line " entries.
        Parallel.For(0, 200, i => log.Debug("thread line " + i));
        Assert.Equal(200, UnityEngine.Debug.Lines.Count(l => l.Contains("thread line ")));
    }
}
