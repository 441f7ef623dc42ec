using System;
using System.IO;

/// <summary>
/// Starts the game as the device would: builds "Game 1", then reads commands, one a line, from
/// standard input until `quit`, Application.Quit or the end of input.
///   dotnet run --project example -- [--data FOLDER] [--seed N] [--server URL]
/// The folder, seed and server can also come from GAME_DATA_DIR, GAME_SEED and GAME_SERVER_URL.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = Option(args, "--data", "GAME_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "minesweeper-example");
        int seed = int.Parse(Option(args, "--seed", "GAME_SEED") ?? "1");
        string server = Option(args, "--server", "GAME_SERVER_URL");
        if (server != null)
            NetworkHandler.SERVER_IP = server;

        GameHost host = new GameHost(Console.Out);
        host.Start(dataPath, seed);
        Console.WriteLine("{0} loaded; data in {1}", SceneBuilder.SceneName, dataPath);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Execute(line))
                break;
        }
        return 0;
    }

    static string Option(string[] args, string name, string environmentName)
    {
        int index = Array.IndexOf(args, name);
        if (index >= 0 && index + 1 < args.Length)
            return args[index + 1];
        return Environment.GetEnvironmentVariable(environmentName);
    }
}
