using UnityEngine;

public static class DordevelLocator
{
    private static DordevelPlugin plugin;

    /// <summary>
    /// The scene's plugin, found once and found again when that one was destroyed.
    /// </summary>
    public static DordevelPlugin getPlugin()
    {
        if (plugin == null)
        {
            plugin = Object.FindObjectOfType<DordevelPlugin>();
        }

        return plugin;
    }
}
