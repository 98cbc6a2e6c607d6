using System;

public static class Program
{
    public static void Main() => Session.Run(Console.In, Console.Out);
}
