using System;
using System.IO;

/// <summary>
/// Starts the game as the device would: builds "Game 1", then reads commands, one a line, from
/// standard input until `quit`, Application.Quit or the end of input.
///   dotnet run --project example -- [--data FOLDER] [--seed N] [--server URL] [--ad-fill 0]
/// These can also come from GAME_DATA_DIR, GAME_SEED, GAME_SERVER_URL and GAME_AD_FILL; with an
/// ad fill of 0 the ad network has no ad to give.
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
        AdNetwork.HasFill = Option(args, "--ad-fill", "GAME_AD_FILL") != "0";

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
