using System;
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    /// <summary>
    /// Sends a file or a folder to the recycle bin. Mono has no recycle bin, so there it is
    /// deleted.
    /// </summary>
    public static class FileOperationApiWrapper
    {
        public static bool MoveToRecycleBin(string path)
        {
            try
            {
                bool folder = Directory.Exists(path);
                if (Type.GetType("Mono.Runtime") != null)
                {
                    if (folder) Directory.Delete(path, true);
                    else File.Delete(path);
                }
                else if (folder)
                    FileSystem.DeleteDirectory(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                else
                    FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                return true;
            }
            catch (Exception ex)
            {
                UserMessage.SaveExceptionToLog(ex);
                return false;
            }
        }
    }
}
