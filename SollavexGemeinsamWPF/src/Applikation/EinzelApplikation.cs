using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Sollavex.Gemeinsam.WPF.Applikation
{
    /// <summary>
    /// An application that runs once per user and takes the command-line arguments of later starts.
    /// </summary>
    public interface IEinzelApplikation
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }

    /// <summary>
    /// Keeps an application to one running instance per user: the first instance holds a named
    /// mutex and listens on a named pipe; a later start sends its arguments through the pipe to the
    /// first instance, which hands them to SignalExternalCommandLineArgs on its UI thread.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, IEinzelApplikation
    {
        private static Mutex _mutex;

        public static bool InitializeAsFirstInstance(string eindeutigerName)
        {
            var name = eindeutigerName + ":" + Environment.UserName;
            _mutex = new Mutex(true, name, out bool istErsteInstanz);
            if (istErsteInstanz)
            {
                new Thread(() => Empfange(name)) { IsBackground = true }.Start();
            }
            else
            {
                using (var client = new NamedPipeClientStream(".", name, PipeDirection.Out))
                {
                    client.Connect(5000);
                    using (var schreiber = new StreamWriter(client))
                        schreiber.Write(string.Join("\n", NativeMethods.CommandLineToArgvW(Environment.CommandLine).Skip(1)));
                }
            }
            return istErsteInstanz;
        }

        private static void Empfange(string name)
        {
            while (true)
            {
                using (var server = new NamedPipeServerStream(name, PipeDirection.In))
                {
                    server.WaitForConnection();
                    IList<string> argumente = new StreamReader(server).ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                        ((TApplication)Application.Current).SignalExternalCommandLineArgs(argumente)));
                }
            }
        }
    }
}
