/*
 * Routes System.Diagnostics trace output into log4net: each Write or WriteLine call becomes one
 * Debug event on a fixed logger in the entry assembly's repository. Constructing the listener
 * configures that repository from a log4net.config file, or from whatever a subclass does instead.
 * Exceptions from logging and configuration are swallowed, and a configuration failure is only
 * printed to the console.
 */
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Repository.Hierarchy;
using System;
using System.IO;
using System.Reflection;

namespace RalreTia.Services.Diagnostics.Log4Net
{
    /// <summary>
    /// Custom Trace listener interface
    /// </summary>
    public class TraceListener : System.Diagnostics.TraceListener
    {
        #region Fields

            private ILog _log;
            
        #endregion

        public TraceListener() : base()
        {
            _log = LogManager.GetLogger(Assembly.GetEntryAssembly(), "System.Diagnostics.Redirection");
            ApplyAppenderConfiguration();
        }
        
        #region TraceListener implementation

            public override void Write(string message)
            {
                AttemptAction(() => 
                {
                    _log?.Debug(message);
                });
            }

            /// <summary>
            /// Same as Write: no line terminator is added, and text from separate Write calls is
            /// not joined.
            /// </summary>
            public override void WriteLine(string message)
            {
                AttemptAction(() => 
                {
                    _log?.Debug(message);
                });
            }

        #endregion

        #region Methods

            private void ApplyAppenderConfiguration()
            {
                AttemptAction(() => 
                {
                    try 
                    {
                        var hierarchy = LogManager.GetRepository(Assembly.GetEntryAssembly()) as Hierarchy;

                        // The as-cast yields null when the repository is not a Hierarchy, and the
                        // catch below then prints that failure.
                        if(hierarchy == null)
                        {
                            throw new ApplicationException(ErrorConstants.ErrorLog4NetRepoNoReference);
                        }

                        OnApplyAppenderConfiguration(hierarchy);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(string.Format(ErrorConstants.ErrorLog4NetTraceInitialisation, this.GetType().FullName, ex));
                    }
                });
            }

            protected virtual void OnApplyAppenderConfiguration(Hierarchy hierarchy)
            {
                // The path is relative, so the file is looked up from the process's current
                // directory.
                XmlConfigurator.Configure(hierarchy, new FileInfo("log4net.config"));
            }

            protected void AttemptAction(Action action)
            {
                try
                {
                    action.Invoke();
                }
                catch{}
            }
        #endregion
    }
}
