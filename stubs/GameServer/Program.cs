// Stand-in for the game's server: entry point; see Server.cs for the routes.
GameServer.Server.Build(args).Run();
