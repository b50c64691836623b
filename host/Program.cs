// The start: a console program that does Unity's part. It builds the scenes in code, runs the frame loop and reads typed
// commands that stand in for the touch screen (see README.md).
using System;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string data = "data", resources = "Resources", scene = null, lang = "English";
        int seed = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--resources": resources = args[i + 1]; break;
                case "--scene": scene = args[i + 1]; break;
                case "--seed": seed = int.Parse(args[i + 1]); break;
                case "--lang": lang = args[i + 1]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        Host.Setup(data, resources, seed, (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang));
        Host.Start(scene);
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            Console.WriteLine(Host.Execute(line));
        }
        PlayerPrefs.Save();
        return 0;
    }
}
