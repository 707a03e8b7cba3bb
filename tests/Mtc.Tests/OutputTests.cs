/*
 * Checks how MtcStartupArguments takes the /UI switch out of the arguments, and how
 * ApplicationLogOutput buffers lines and writes them to the log in one entry.
 */
using System.IO;
using Oblatix.ManicTime.Mtc;
using Oblatix.ManicTime.Mtc.Outputs;
using Oblatix.ManicTime.Shared.Logging;
using Xunit;

namespace Mtc.Tests
{
    /// <summary>
    /// The startup arguments, and the outputs that Program writes to.
    /// </summary>
    [Collection("Output")]
    public class OutputTests
    {
        [Fact]
        public void UiIsTakenOutOfTheCommandAndItsArguments()
        {
            var arguments = new MtcStartupArguments(new[] { "restore", "/UI", "b.sdf" });

            Assert.True(arguments.Ui);
            Assert.Equal("restore", arguments.Command);
            Assert.Equal(new[] { "b.sdf" }, arguments.CommandArgs);
            // With '/ui' alone, nothing is left to be the command.
            Assert.Null(new MtcStartupArguments(new[] { "/ui" }).Command);
        }

        [Fact]
        public void LogOutputBuffersLinesAndKeepsBracesOfLinesWithoutArgs()
        {
            ApplicationLog.FilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Logs", "Mtc.log");
            var output = new ApplicationLogOutput();

            output.StartBuffer();
            output.WriteLine("line {0}", 1);
            output.WriteLine("{not a format}");
            // Buffered lines are not written yet, so the log file does not exist.
            Assert.False(File.Exists(ApplicationLog.FilePath));
            output.FlushBuffer();

            string[] lines = File.ReadAllLines(ApplicationLog.FilePath);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("INFO line 1", lines[0]);
            // The buffer is joined with line breaks into a single INFO entry, so only the first
            // line carries the time stamp and level.
            Assert.Equal("{not a format}", lines[1]);
            Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(ApplicationLog.FilePath)), true);
        }
    }
}
