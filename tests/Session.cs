using System;
using System.IO;
using UnityEngine;
using Xunit;

// the engine, the native library and the game keep static state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays on the example's scene in a data folder of its own, with the console captured.
public class Session : IDisposable
{
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;
    protected readonly StringWriter output = new StringWriter();
    protected Example example;

    public Session()
    {
        Console.SetOut(output);
        Console.SetError(output);
        Application.persistentDataPath = data;
        Billing.Paid = false;
    }

    protected void Write(string file, params string[] lines)
    {
        File.WriteAllLines(Path.Combine(data, file), lines);
    }

    protected string Start()
    {
        example = new Example();
        return output.ToString();
    }

    // the console's output while the command ran
    protected string Play(string command)
    {
        int start = output.ToString().Length;
        example.Command(command);
        return output.ToString().Substring(start);
    }

    public void Dispose()
    {
        Engine.Unload();
    }
}
