// Stand-in for the share plug-in (SocialConnector). There is no share sheet here: it prints what
// would be shared.
using System;
using System.IO;

public static class SocialConnector
{
    /// <summary>
    /// Prints the text, the url when it is not empty, and the image's path with its size in bytes.
    /// </summary>
    public static void Share(string text, string url, string imagePath)
    {
        Console.WriteLine("[share] " + text);
        if (!string.IsNullOrEmpty(url)) Console.WriteLine("[share] " + url);
        Console.WriteLine("[share] " + imagePath + " (" + (File.Exists(imagePath) ? new FileInfo(imagePath).Length + " bytes" : "missing") + ")");
    }
}
