using System.Runtime.InteropServices;

#if UNITY_IOS
public class BackupFlagManager
{
    [DllImport ("__Internal")]
    private static extern int BackupFlagManager_SkipBackupAtPath(string path);

    // Requests that the given file or directory not be backed up.
    public static void SetSkipBackup(string filePath)
    {
        BackupFlagManager_SkipBackupAtPath(filePath);
    }

}
#else

public class BackupFlagManager
{
    private static bool _reportedError = false;
        
    public static void SetSkipBackup(string filePath)
    {
        /* Not on iOS platform, so there's nothing to do here. */
    }
}
#endif
