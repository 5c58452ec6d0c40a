// The start: the host's part, which Unity plays in the game. It opens the boot scene, built as
// the scene file holds it (a LoadSceneManager with its SlicedProgressBar wired in), runs frames
// until the boot leaves for the next scene, and prints each step of the bar, what the game logs
// and the scene reached. With "--time-service PORT" it runs the time service stand-in instead.
using System;
using System.Threading;
using Default;
using Default.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public const string BootScene = "Boot_scene";

    public static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--time-service")
        {
            TimeService.Start(int.Parse(args[1]));
            Console.WriteLine("Time service on 127.0.0.1:" + args[1] + "; Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }

        SlicedProgressBar bar = BuildBootScene();
        float shown = -1;
        for (int frame = 0; SceneManager.GetActiveScene().name == BootScene; frame++)
        {
            if (frame == 10000)
            {
                Console.WriteLine("The boot did not leave " + BootScene);
                return 1;
            }
            EngineLoop.Frame();
            if (bar.fillAmount != shown)
                Console.WriteLine("Progress: " + (shown = bar.fillAmount));
        }
        Console.WriteLine("Scene reached: " + SceneManager.GetActiveScene().name);
        EngineLoop.Quit();
        return 0;
    }

    public static SlicedProgressBar BuildBootScene()
    {
        SceneManager.LoadScene(BootScene);
        GameObject boot = new GameObject("LoadSceneManager");
        boot.SetActive(false);
        RectTransform barRect = new GameObject("ProgressBar").AddComponent<RectTransform>();
        barRect.sizeDelta = new Vector2(400, 20);
        barRect.parent = boot.transform;
        RectTransform fill = new GameObject("Fill").AddComponent<RectTransform>();
        fill.parent = barRect;
        SlicedProgressBar bar = barRect.gameObject.AddComponent<SlicedProgressBar>();
        EngineLoop.Wire(bar, "fill", fill);
        EngineLoop.Wire(boot.AddComponent<LoadSceneManager>(), "progressBar", bar);
        boot.SetActive(true);
        return bar;
    }
}
