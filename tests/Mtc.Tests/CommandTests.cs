/*
 * Runs the commands end to end against a fresh temporary folder for each test. The constructor
 * points the log and the local settings folder there, sends console output to a string writer, and
 * builds the container from CommandModule; Dispose deletes the folder. The restore tests then
 * check the database file, its .restoretemp copy, the console text and the returned CommandResult.
 */
using System;
using System.Diagnostics;
using System.IO;
using Autofac;
using Oblatix.ManicTime.Common;
using Oblatix.ManicTime.Mtc;
using Oblatix.ManicTime.Mtc.Commands;
using Oblatix.ManicTime.Mtc.Outputs;
using Oblatix.ManicTime.Shared;
using Oblatix.ManicTime.Shared.Logging;
using Xunit;

namespace Mtc.Tests
{
    /// <summary>
    /// Runs the commands as Program does: named by the startup arguments and created by the
    /// factory that the command module registers.
    /// </summary>
    [Collection("Output")]
    public class CommandTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own random folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly StringWriter _console = new StringWriter();
        private readonly CommandFactory _factory;

        public CommandTests()
        {
            Directory.CreateDirectory(_folder);
            ApplicationLog.FilePath = Path.Combine(_folder, "Logs", "Mtc.log");
            Console.SetOut(_console);
            // Outs is static and shared with other test classes, so it is cleared before the
            // console output is added. The Output collection keeps those classes from running at
            // the same time.
            Output.Outs.Clear();
            Output.Outs.Add(new ConsoleOutput());

            var builder = new ContainerBuilder();
            builder.RegisterModule<CommandModule>();
            // With _folder as the local settings folder, a restore without /d: works on _folder
            // itself.
            builder.RegisterInstance(new ApplicationSettings(new StartupArguments(new string[0], null), new ManicTimeSettings(), _folder));
            _factory = builder.Build().Resolve<CommandFactory>();
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private CommandResult Run(params string[] args)
        {
            var arguments = new MtcStartupArguments(args);
            // Create gives null for an unknown command name, which would throw here, so Run is
            // only called with known names.
            return _factory.Create(arguments.Command).Execute(arguments.CommandArgs);
        }

        private string Backup()
        {
            string backup = Path.Combine(_folder, "backup.sdf");
            File.WriteAllText(backup, "backup");
            return backup;
        }

        [Fact]
        public void RestoreReplacesTheDatabaseAndReturnsTheShellCommand()
        {
            string databaseFolder = Directory.CreateDirectory(Path.Combine(_folder, "db")).FullName;
            File.WriteAllText(Path.Combine(databaseFolder, "ManicTime.sdf"), "older");

            // '/C:' in upper case still sets the shell command, since switch names are
            // lower-cased.
            var result = Run("restore", Backup(), "/d:" + databaseFolder, "/C:notepad", "/ca:a.txt");

            Assert.Equal("backup", File.ReadAllText(Path.Combine(databaseFolder, "ManicTime.sdf")));
            // The database that was replaced stays beside the new one as
            // ManicTime.sdf.restoretemp.
            Assert.Equal("older", File.ReadAllText(Path.Combine(databaseFolder, "ManicTime.sdf.restoretemp")));
            Assert.Contains("Database restored successfully!", _console.ToString());
            Assert.Equal("notepad", result.ProcessStartInfo.FileName);
            Assert.Equal("a.txt", result.ProcessStartInfo.Arguments);
            Assert.True(result.WaitForCloseButton);
        }

        [Fact]
        public void RestoreWithoutDatabaseDirectoryUsesTheLocalSettingsFolder()
        {
            var result = Run("restore", Backup());

            Assert.Equal("backup", File.ReadAllText(Path.Combine(_folder, "ManicTime.sdf")));
            Assert.Null(result.ProcessStartInfo);
        }

        [Fact]
        public void RestoreOfAMissingBackupLeavesTheDatabase()
        {
            File.WriteAllText(Path.Combine(_folder, "ManicTime.sdf"), "older");

            Run("restore", Path.Combine(_folder, "missing.sdf"));

            Assert.Contains("Backup file does not exist", _console.ToString());
            Assert.Contains("FileNotFoundException", File.ReadAllText(ApplicationLog.FilePath));
            Assert.Equal("older", File.ReadAllText(Path.Combine(_folder, "ManicTime.sdf")));
        }

        [Fact]
        public void RestoreThatFillsTheDiskMovesTheDatabaseBack()
        {
            // A 64 KiB tmpfs runs out of space partway through the copy; mounting it needs root.
            string databaseFolder = Directory.CreateDirectory(Path.Combine(_folder, "small")).FullName;
            Process.Start("mount", "-t tmpfs -o size=64k tmpfs " + databaseFolder).WaitForExit();
            try
            {
                File.WriteAllText(Path.Combine(databaseFolder, "ManicTime.sdf"), "older");
                string backup = Path.Combine(_folder, "large.sdf");
                // A 1 MiB backup, 16 times the 64 KiB file system, cannot fit.
                File.WriteAllBytes(backup, new byte[1 << 20]);

                Run("restore", backup, "/d:" + databaseFolder);

                Assert.Contains("No space left on device", _console.ToString());
                Assert.Equal("older", File.ReadAllText(Path.Combine(databaseFolder, "ManicTime.sdf")));
                // After the failed copy the old database is back and no .restoretemp file is left.
                Assert.False(File.Exists(Path.Combine(databaseFolder, "ManicTime.sdf.restoretemp")));
            }
            finally
            {
                // Unmounting in finally lets Dispose delete the folder even when an assertion
                // fails.
                Process.Start("umount", databaseFolder).WaitForExit();
            }
        }

        /// <summary>
        /// The first case passes no args, so params gives an empty array. The second has a path,
        /// then an unknown switch.
        /// </summary>
        [Theory]
        [InlineData("Backup file path is missing.")]
        [InlineData("Unknown argument '/x:1'.", "b.sdf", "/x:1")]
        public void RestoreWithWrongArgumentsPrintsTheError(string error, params string[] args)
        {
            var result = _factory.Create("restore").Execute(args);

            // The whole console output must be the error line alone.
            Assert.Equal(error + Environment.NewLine, _console.ToString());
            Assert.True(result.WaitForCloseButton);
        }

        [Fact]
        public void CommandsAreFoundByNameInAnyCase()
        {
            Assert.NotNull(_factory.Create("Restore"));
            Assert.Null(_factory.Create("nosuch"));
        }

        [Fact]
        public void HelpListsTheCommands()
        {
            Assert.Null(Run("help"));

            // Names are padded to ten characters: 'restore' gets three spaces and 'help' gets six.
            Assert.Contains("  restore   Restores ManicTime database from backup", _console.ToString());
            Assert.Contains("  help      Lists the commands", _console.ToString());
        }

        [Fact]
        public void HelpShowsOneCommandsHelp()
        {
            // Upper-case 'RESTORE' is found because names match in any case.
            Run("help", "RESTORE");
            Run("help", "nosuch");

            Assert.Contains("Usage: mtc restore <backup file path>", _console.ToString());
            Assert.Contains("'nosuch' is not a valid command.", _console.ToString());
        }
    }
}
