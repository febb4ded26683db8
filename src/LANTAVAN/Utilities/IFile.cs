/*
 * Disk storage contract: write text or bytes, read back as a requested class type, check existence
 * and delete, all by file name with an optional custom subpath.
 */
namespace LANTAVAN.Utilities
{
  public interface IFile
  {
    // save a file to disk
    // always use a file extension in the name parameter
    // dont pass a path as the name or script extension
    void WriteToDisk(string file, string fileName, string customPath = "");

    /// <summary>
    /// Byte overload of the text writer; the same name and path rules apply.
    /// </summary>
    void WriteToDisk(byte[] file, string fileName, string customPath = "");

    // always use a file extension in the name parameter
    // dont pass a path as the name or script extension
    // customPath gets appended to GetSaveLocationPrefix()
    T ReadFromDisk<T>(string fileName, string customPath = "") where T : class;

    string GetSaveLocationPrefix();

    /// <summary>
    /// Takes the same name and optional subpath as ReadFromDisk.
    /// </summary>
    bool CheckFileExists(string fileName, string customPath = "");

    void DeleteFile(string fileName, string customPath = "");
  }
}
