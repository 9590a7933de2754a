// Stand-in for Easy Save 2: values saved as text files at the given paths.
using System.IO;

public static class ES2
{
    /// <summary>Makes the path's folders as it writes.</summary>
    public static void Save<T>(T data, string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        File.WriteAllText(path, data.ToString());
    }

    public static bool Exists(string path) { return File.Exists(path); }

    public static T Load<T>(string path) { return (T)(object)File.ReadAllText(path); }
}
