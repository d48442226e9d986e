/*
 * Resolves named data files to streams: a copy in the per-user application-data folder is used
 * first, and if there is none, the file embedded in the assembly under the DataFiles. prefix is
 * opened. The path helpers build that folder and create it on each call.
 */
using System;
namespace ChefCommPlus.BusinessObjects
{
    public class FileUtil
    {
        public static System.IO.Stream OpenDataFileStream(string fileName)
        {
            string dataFileName = DataFilePath(fileName);
            if (System.IO.File.Exists(dataFileName))
            {
                return new System.IO.FileStream(dataFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            else
            {
                // The embedded resource is looked up relative to FileUtil's namespace, and
                // GetManifestResourceStream returns null if no resource has that name.
                return System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(FileUtil), "DataFiles." + fileName);
            }
        }
        public static System.IO.Stream OpenResourceFileStream(string fileName)
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(FileUtil), "DataFiles." + fileName);
        }

        public static string DataFilePath(string fileName)
        {
            return System.IO.Path.Combine(DataFileDirectory(), fileName);
        }
        public static string DataFileDirectory()
        {
            string appDataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string result = System.IO.Path.Combine(appDataDirectory, "ChefComm");
            result = System.IO.Path.Combine(result, "ChefCommPlus");
            // CreateDirectory does nothing when the folder already exists, so repeated calls are
            // fine.
            System.IO.Directory.CreateDirectory(result);
            return result;
        }
    }
}
