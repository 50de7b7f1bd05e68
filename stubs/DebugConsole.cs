// Stand-in for DebugConsole, the in-game log window: its lines go to the log, IsOpen only keeps its state.
using UnityEngine;

public static class DebugConsole
{
    public static bool IsOpen;

    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
