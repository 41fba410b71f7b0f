using System;

// dotnet run --project example -- SCENE [SEED]: builds SCENE and plays it from the commands on
// standard input, one a line, until the input ends or the game quits.
if (args.Length == 0)
{
    Console.WriteLine("usage: dotnet run --project example -- SCENE [SEED]; scenes: " + string.Join(", ", Host.Scenes.Keys));
    return 1;
}
Host host = new Host(Console.Out);
if (!host.Load(args[0], args.Length > 1 ? int.Parse(args[1]) : null))
    return 1;
string line;
while (!host.Quit && (line = Console.ReadLine()) != null)
    host.Execute(line);
return 0;
