// Stand-in for the game's web server: `GameServer [port [data.json]]`, prints its URL, serves until killed.
using System;
using System.Threading;

GameServer server = new GameServer(args.Length > 1 ? args[1] : null);
Console.WriteLine(server.Start(args.Length > 0 ? int.Parse(args[0]) : 0));
Thread.Sleep(Timeout.Infinite);
