// The start: builds the scene, then reads the host's commands from standard input (see README.md).
using System;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Host.Execute(line, Console.Out))
            {
                return;
            }
        }
        Host.Execute("quit", Console.Out);
    }
}
