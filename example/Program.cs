// The start: the host's part, played on the Unity stand-in (filled in by issue 6).
public static class Program
{
    public static void Main()
    {
    }
}
