/*
 * Entry point of the command-line tool. It parses the startup arguments, sets up output sinks,
 * settings and the log, builds an Autofac container, then asks the CommandFactory for the named
 * command and runs it. With the UI flag, output goes to a window, the command runs on a background
 * task, and the window's application loop keeps the process alive. Otherwise the command runs
 * synchronously on the console. A command result may carry a process to start afterwards, and two
 * nested catch blocks report failures from setup and from command handling.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Oblatix.ManicTime.Common;
using Oblatix.ManicTime.Mtc.Commands;
using Oblatix.ManicTime.Mtc.Outputs;
using Oblatix.ManicTime.Shared;
using Oblatix.ManicTime.Shared.Helpers;
using Oblatix.ManicTime.Shared.Ioc;
using Oblatix.ManicTime.Shared.Ioc.Autofac;
using Oblatix.ManicTime.Shared.Logging;
using Oblatix.ManicTime.Shared.SystemInformation;
using Application = System.Windows.Application;

namespace Oblatix.ManicTime.Mtc
{
    public class Program
    {
        /// <summary>
        /// Stays null in console mode; each branch that touches the window checks this first.
        /// </summary>
        private static OutputWindow _outputWindow;
        /// <summary>
        /// Set by InitializeOutputAndSettings and registered into the container, so it must be
        /// assigned before ConfigureServiceLocator runs.
        /// </summary>
        private static ApplicationSettings _applicationSettings;

        /// <summary>
        /// WPF windows and Application require a single-threaded apartment on the thread that
        /// creates them.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Overall exception handling
            try
            {
                var mtcStartupArguments = new MtcStartupArguments(args);
                // Must run first: it fills Output.Outs, creates the window in UI mode, and sets
                // the log file path that later error messages refer to.
                InitializeOutputAndSettings(mtcStartupArguments);

                try
                {
                    CommandResult commandResult = null;

                    Output.WriteLine();

                    var serviceLocator = ConfigureServiceLocator(Assembly.GetExecutingAssembly());

                    // Running with no command shows help instead of failing.
                    string command = mtcStartupArguments.Command ?? "help";

                    var factory = serviceLocator.GetInstance<CommandFactory>();
                    var cmd     = factory.Create(command);

                    if(_outputWindow != null && cmd != null)
                        _outputWindow.SetTitle(factory.GetCommandName(cmd.GetType()));

                    // An unknown command is reported with the raw name typed; in UI mode the
                    // window is simply made closable.
                    if(cmd == null)
                    {
                        Output.WriteLine("'{0}' is not a valid command.", mtcStartupArguments.Command);

                        if(_outputWindow != null)
                            _outputWindow.AllowClose(null);
                    }
                    else if(_outputWindow != null)
                    {
                        // In UI mode the command runs on a background task so the thread can reach
                        // Application.Run below and show output live. The lambda stores the result
                        // in the captured commandResult. If Execute throws, commandResult stays
                        // null, t.Exception holds the error, and the first branch just allows
                        // closing.
                        Task.Factory.StartNew<CommandResult>(() => commandResult = cmd.Execute(mtcStartupArguments.CommandArgs))
                            .ContinueWith(t =>
                                              {
                                                  if(t.Exception != null)
                                                      Output.WriteLine(t.Exception.ToString());

                                                  if(commandResult == null)
                                                  {
                                                      _outputWindow.AllowClose(null);
                                                  }
                                                  else if(commandResult.WaitForCloseButton)
                                                  {
                                                      // The window receives a callback that starts the
                                                      // result's process; StartProcess ignores a null
                                                      // ProcessStartInfo.
                                                      _outputWindow.AllowClose(() => StartProcess(commandResult.ProcessStartInfo));
                                                  }
                                                  else
                                                      _outputWindow.Close(() => StartProcess(commandResult.ProcessStartInfo));
                                              });
                    }
                    else
                    {
                        // In console mode the command runs synchronously and any follow-up process
                        // starts immediately after it.
                        commandResult = cmd.Execute(mtcStartupArguments.CommandArgs);

                        if(commandResult != null && commandResult.ProcessStartInfo != null)
                        {
                            StartProcess(commandResult.ProcessStartInfo);
                        }

                        Output.WriteLine();
                    }
                }
                catch(Exception e)
                {
                    // Covers failures from the container, the factory or a synchronous command;
                    // asynchronous command errors are handled in the continuation instead.
                    ApplicationLog.WriteError(e);

                    Output.StartBuffer();
                    Output.WriteLine("Error executing command: {0}", e.Message);
                    Output.WriteLine("See log for more details: {0}", ApplicationLog.FilePath);
                    Output.FlushBuffer();

                    if(_outputWindow != null)
                        _outputWindow.AllowClose(null);
                }
            }
            catch(Exception e)
            {
                // Covers failures before or during setup, when the log path may not yet be set, so
                // the full exception text is printed instead.
                Output.WriteLine(e.ToString());

                if(_outputWindow != null)
                    _outputWindow.AllowClose(null);
            }

            // Application.Run blocks until the window closes; in console mode Main returns at
            // once.
            if(_outputWindow != null)
                new Application().Run(_outputWindow);
        }

        /// <summary>
        /// Starts the optional follow-up process. Errors are only logged, because it can run from a
        /// window callback after the command has finished, where nothing catches them.
        /// </summary>
        private static void StartProcess(ProcessStartInfo start)
        {
            if(start == null)
                return;

            try
            {
                ApplicationLog.WriteInfo("Starting {0} {1}", start.FileName, start.Arguments);

                Process.Start(start);
            }
            catch(Exception e)
            {
                ApplicationLog.WriteError(e);
            }
        }

        private static void InitializeOutputAndSettings(MtcStartupArguments args)
        {
            if(args.Ui)
            {
                _outputWindow = new OutputWindow();
                _outputWindow.Show();

                Output.Outs.Add(_outputWindow);
            }
            else
            {
                Output.Outs.Add(new ConsoleOutput());
            }

            var manicTimeSettings = ManicTimeSettings.Load();

            // Saved startup arguments are optional; when absent, null is passed on.
            string startupArgsString = manicTimeSettings.StartupArguments == null ? null : manicTimeSettings.StartupArguments.Value;

            // SystemInfo and StartupArguments both receive the command-line arguments together
            // with the saved startup argument string.
            SystemInfo.Current = new WindowsSystemInfo(args.AllArguments, startupArgsString);

            var startupArguments = new StartupArguments(args.AllArguments, startupArgsString);

            _applicationSettings = new ApplicationSettings(startupArguments, manicTimeSettings, null);

            // The log path depends on LogsFolder from the settings, so settings must be built
            // first. ApplicationLogOutput is added only after the path exists.
            ApplicationLog.FilePath = Path.Combine(_applicationSettings.LogsFolder, "Mtc.log");
            Output.Outs.Add(new ApplicationLogOutput());
            ApplicationLog.WriteStartupInfo();
        }

        /// <summary>
        /// Registers the service locator, every Autofac module and every IModuleConfigurator type
        /// found in the given assemblies, builds the container, runs each configurator once, and
        /// returns the locator from the root container.
        /// </summary>
        private static IServiceLocator ConfigureServiceLocator(params Assembly[] assemblies)
        {
            var builder = new ContainerBuilder();

            builder.Register(c => new AutofacServiceLocator(c.Resolve<IComponentContext>()))
                   .As<IServiceLocator>().InstancePerLifetimeScope();

            assemblies.Each(a =>
                                {
                                    builder.RegisterAssemblyModules(a);

                                    a.GetTypes()
                                     .Where(t => t.ImplementsInterface<IModuleConfigurator>())
                                     .Each(t => builder.RegisterType(t)
                                                       .As<IModuleConfigurator>().SingleInstance());
                                });

            builder.RegisterInstance(_applicationSettings);

            IContainer container = null;
            
            // The lambda reads the captured variable when it is resolved, after Build has assigned
            // it, so resolving IContainer yields the built container; resolving it during Build
            // would give null.
            builder.Register(c => container);

            container = builder.Build();

            // Configurators run only after Build, so they can use the finished container.
            container.Resolve<IEnumerable<IModuleConfigurator>>().Each(mc => mc.Configure());

            return container.Resolve<IServiceLocator>();
        }
    }
}
