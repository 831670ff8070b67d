// The start: does Unity's part for the game. It builds the scene (GameScene), runs frames and takes the
// player's input, one line each, from standard input:
//   a scene button: the public method its click calls (ButtonClickForStart, ButtonClickForContinue, ...;
//     "slot N" for an inventory slot, "hint N" / "answer N" for a hint button, "OnButtonClick1" on an open puzzle)
//   tap X Y       a tap on the screen (pixels, origin bottom left, 750 x 1334)
//   drag X1 Y1 X2 Y2
//   key NAME      a key pressed for one frame (Escape; C captures the screen to <data folder>/default.png)
//   wait S        S seconds of frames
// After each line it prints what the device was asked to open or share, then what the screen shows. End of
// input, or Application.Quit, ends it.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "escape-game-data");
        Directory.CreateDirectory(data);
        var sns = new SnsLoopback();
        sns.Start();
        var scene = GameScene.Build(data, sns.ServiceUrl).Wake();
        Console.WriteLine(scene.Describe());
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                Run(scene, words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            PrintDeviceRequests();
            Console.WriteLine(scene.Describe());
        }
        sns.Stop();
        if (Application.QuitRequested)
        {
            Console.WriteLine("quit");
        }
        return 0;
    }

    static int opened;
    static int shared;

    // Each URL opened (the mail link, a store page, more apps, PR) and each share since the last line, one line each.
    static void PrintDeviceRequests()
    {
        for (; opened < Application.OpenedUrls.Count; opened++)
        {
            Console.WriteLine("open: " + Application.OpenedUrls[opened]);
        }
        if (AndroidSocialGate.ShareCount > shared)
        {
            shared = AndroidSocialGate.ShareCount;
            Console.WriteLine("share: " + AndroidSocialGate.LastCaption + " | " + AndroidSocialGate.LastMessage.Replace("\n", "\\n"));
        }
    }

    static float F(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Run(GameScene scene, string[] words)
    {
        switch (words[0])
        {
            case "tap":
                scene.Tap(F(words[1]), F(words[2]));
                break;
            case "drag":
                scene.Drag(F(words[1]), F(words[2]), F(words[3]), F(words[4]));
                break;
            case "wait":
                scene.Wait(F(words[1]));
                break;
            case "key":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                Input.SetKey(key, true);
                Engine.Step(GameScene.FrameTime);
                Input.SetKey(key, false);
                Engine.Step(GameScene.FrameTime);
                break;
            default:
                scene.Press(words[0], words.Length > 1 ? int.Parse(words[1]) : (int?)null);
                break;
        }
    }
}
