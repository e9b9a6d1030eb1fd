// Stand-in for the phone or desktop that runs Solvador: starts the YouTube stand-in unless
// SOLVADOR_YOUTUBE_URL already names an address, starts the app, then reads commands from
// standard input and prints the screen after each one.
using System.Text;
using Solvador.Host;

Console.OutputEncoding = Encoding.UTF8;
if (string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("SOLVADOR_YOUTUBE_URL")))
    Environment.SetEnvironmentVariable("SOLVADOR_YOUTUBE_URL", YouTubeStandIn.Start().Address);

var device = DeviceStandIn.Start();
Console.Write(device.Execute("show"));

// Piped input is echoed, so the printout reads as a session.
while (Console.ReadLine() is { } line && line.Trim() != "quit")
{
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line);
    Console.Write(device.Execute(line));
}
