// Stands in for the phone: starts the app as the phone's platform project would, against the API
// server, shows the screen as text and reads the user's commands from standard input.
//   dotnet run --project stubs/PhoneHost [-- --api http://127.0.0.1:5080/] [--version 1.0.0] [MESSAGE_ID]
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PhoneHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string api = "http://127.0.0.1:5080/", action = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--api" && i + 1 < args.Length) api = args[++i];
                else if (args[i] == "--version" && i + 1 < args.Length) PhoneServices.Phone.Version = args[++i];
                else action = args[i];
            }

            PhonePlatform.Init();
            PhoneServices.Register();
            PRISALIN.Support.Settings.SourceAPIDomain = api;
            // LINE's sign-in addresses cannot be reached from here: the API server stands in for them.
            PRISALIN.Support.Settings.LineAuthorizeUri = api + "oauth2/v2.1/authorize";
            PRISALIN.Support.Settings.LineTokenUri = api + "oauth2/v2.1/token";
            var screen = new Screen();
            // The launch action (a message id, or none) goes to the constructor that restores a saved
            // login; App(initializer) alone always opens the login page.
            var app = new PelbeNia.App(null, action);
            screen.Attach(app);
            app.SendStart();
            PhonePlatform.Settle();
            Console.Write(screen.Show());

            // Commands are read on their own thread and carried out on the main loop.
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    commands.Add(line);
                commands.CompleteAdding();
            }) { IsBackground = true }.Start();

            while (true)
            {
                PhonePlatform.RunPending();
                if (!commands.TryTake(out var command, 20))
                {
                    if (commands.IsCompleted) break;
                    continue;
                }
                if (command.Trim() == "quit") break;
                if (command.Trim().Length == 0) continue;
                if (!screen.Run(command)) Console.WriteLine($"?? nothing to {command}");
                PhonePlatform.Settle();
                Console.Write(screen.Show());
            }
        }
    }
}
