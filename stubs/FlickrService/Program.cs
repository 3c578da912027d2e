// Starts the photo-service stand-in: dotnet run --project stubs/FlickrService -- PORT ACCOUNTS_FILE [KEY SECRET]
using System;
using System.IO;
using System.Threading;
using FlickrService;

if (args.Length < 2)
{
    Console.Error.WriteLine("usage: FlickrService PORT ACCOUNTS_FILE [API_KEY API_SECRET]");
    return 2;
}
Service service = args.Length >= 4 ? new Service(File.ReadAllText(args[1]), args[2], args[3]) : new Service(File.ReadAllText(args[1]));
Console.WriteLine("Photo service stand-in at " + service.Start(int.Parse(args[0])));
ManualResetEvent stop = new ManualResetEvent(false);
Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
stop.WaitOne();
service.Stop();
return 0;
