// Stand-in for NativeShare (native share plug-in): prints the shared file, which must exist.
using System.IO;

public class NativeShare
{
    public static void Share(string filePath, string body, string subject, bool isMediaImage, string authority)
    {
        if (!File.Exists(filePath))
        {
            throw new FileNotFoundException("NativeShare: no file to share", filePath);
        }
        UnityEngine.Debug.Log("NativeShare: share " + filePath);
    }
}
