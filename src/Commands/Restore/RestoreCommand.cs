/*
 * Replaces the database file in a database directory with a copy of a backup file, and can name a
 * shell command for the caller to start afterwards. Execute parses the arguments and picks the
 * directory, either the one given or the settings' local folder. It then moves any existing
 * database aside under a temporary name, retrying if that fails, and copies the backup into place.
 * If the copy fails, it moves the original back. Errors inside the main try block are logged and
 * printed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Oblatix.ManicTime.Common;
using Oblatix.ManicTime.Shared.Logging;

namespace Oblatix.ManicTime.Mtc.Commands.Restore
{
    public class RestoreCommand : ICommand
    {
        /// <summary>
        /// Supplies LocalSettingsFolder, the database directory used when /d: is not given.
        /// </summary>
        private readonly ApplicationSettings _applicationSettings;

        public string Info
        {
            get
            {
                return "Restores ManicTime database from backup";
            }
        }

        public RestoreCommand(ApplicationSettings applicationSettings)
        {
            _applicationSettings = applicationSettings;
        }

        public void Help()
        {
            Output.WriteLine(Info);
            Output.WriteLine("Warning: ManicTime must not be running during restore");
            Output.WriteLine();
            Output.WriteLine("Usage: mtc restore <backup file path> [/d:<db directory>] [/c:<shell command>]");
            Output.WriteLine("                                      [/ca:<shell command args>]");
            Output.WriteLine(); 
            Output.WriteLine("  <backup file path>       Backup file path");
            Output.WriteLine("  /d:<db directory>        Database directory");
            Output.WriteLine("                           If not set, default database directory will be used");
            Output.WriteLine("  /c:<shell command>       Shell command to execute after restore");
            Output.WriteLine("  /ca:<shell command args> Shell command arguments");
            Output.WriteLine("");
            Output.WriteLine("Example:  mtc restore c:\\backup\\ManicTime.sdf");
        }

        public CommandResult Execute(string[] args)
        {
            // Parsing problems come back as Error text rather than an exception; when it is set,
            // nothing on disk is touched and a result with no process to start is returned.
            var arguments = new RestoreCommandArguments(args);

            if(!string.IsNullOrEmpty(arguments.Error))
            {
                Output.WriteLine(arguments.Error);
                return new CommandResult(null, true);
            }

            // The fallback applies only when DatabaseDirectory is null, not when it is an empty
            // string.
            string databaseDirectory = arguments.DatabaseDirectory ?? _applicationSettings.LocalSettingsFolder;

            try
            {
                if(!File.Exists(arguments.BackupFilePath))
                    throw new FileNotFoundException("Backup file does not exist");

                if(!Directory.Exists(databaseDirectory))
                    throw new DirectoryNotFoundException("Database directory does not exist");

                // The restored file always gets this fixed name, whatever the backup file is
                // called.
                string currentDbPath = Path.Combine(databaseDirectory, "ManicTime.sdf");
                string tempDbPath = currentDbPath + ".restoretemp";

                bool movedCurrent = false;

                // Save current database under a temporary file name
                if(File.Exists(currentDbPath))
                {
                    // File.Move fails when the destination already exists, so a temporary file
                    // left by an earlier run is removed first.
                    if(File.Exists(tempDbPath))
                    {
                        File.Delete(tempDbPath);
                        Output.WriteLine("Temporary database deleted");
                    }

                    // Three attempts, five seconds apart, because the file stays locked while
                    // ManicTime is running; the last failure is rethrown.
                    for (int i = 0; i < 3; i++)
                    {
                        Output.WriteLine("Moving current database to temporary location.");

                        try
                        {
                            File.Move(currentDbPath, tempDbPath);
                            movedCurrent = true;
                            break;
                        }
                        catch (IOException e)
                        {
                            // Trace: i=0 fails, leaving 2, so it prints "2 attempts" and waits;
                            // i=1 fails, leaving 1 ("attempt"); i=2 fails, leaving 0, so it
                            // rethrows without waiting.
                            int attemptsLeft = 3 - i - 1;

                            if (attemptsLeft == 0)
                                throw;

                            ApplicationLog.WriteError(e);

                            Output.WriteLine("Unable to move the database. Please make sure ManicTime is not running.\nRetrying in 5 seconds. {0} {1} left.", attemptsLeft, attemptsLeft == 1 ? "attempt" : "attempts");

                            Thread.Sleep(5000); 
                        }
                    }

                    if (!movedCurrent)
                    {
                        Output.WriteLine("Error restoring database.");
                        return new CommandResult(null, true);
                    }
                }

                try
                {
                    Output.WriteLine("Restoring database from '{0}' to '{1}'", arguments.BackupFilePath, currentDbPath);

                    // Copies without overwrite; the target is free here because any existing
                    // database was just moved away. After a successful copy, the original stays
                    // beside it under the .restoretemp name.
                    File.Copy(arguments.BackupFilePath, currentDbPath);

                    Output.WriteLine("Database restored successfully!");
                }
                catch(Exception)
                {
                    // Restore original database if any
                    if(movedCurrent)
                    {
                        // The original is moved back only if this run moved it, so a database that
                        // never existed is not recreated. A partial copy left by the failed copy is
                        // deleted first, or the move would fail because the target exists.
                        File.Delete(currentDbPath);
                        File.Move(tempDbPath, currentDbPath);

                        Output.WriteLine("Current database moved back to original location.");
                    }

                    // Rethrowing hands the copy failure to the outer catch, which logs it and
                    // prints the message with the log path.
                    throw;
                }

                // The shell command is offered only after a successful restore; the caller decides
                // when to start it.
                return new CommandResult(arguments.ShellCommand == null ? null : new ProcessStartInfo(arguments.ShellCommand, arguments.ShellCommandArguments), true);
            }
            catch(Exception e)
            {
                ApplicationLog.WriteError(e);

                Output.WriteLine("Error restoring database: {0}\nSee log for more details:\n{1}", e.Message, ApplicationLog.FilePath);
            }

            // Reached only after the outer catch has reported an error, so a failed restore yields
            // a result with no process to start.
            return new CommandResult(null , true);
        }
    }
}
