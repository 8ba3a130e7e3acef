/*
 * Reads and writes serialized ISessionSink objects and raw bytes in the application's isolated
 * storage. One private instance holds the user store, and every static method goes through it.
 * Paths are joined as dirPath + "/" + name, and ListFiles returns bare names, which the load
 * methods join back onto the directory. File reads, writes and deletes take a lock on the
 * IsolatedStorageHelper type. Objects are turned into bytes by their own WriteTo and rebuilt by
 * ReadFrom, and a load that fails to parse yields the type's default value.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Collections.Generic;

namespace Analytics
{
    /// <summary>
    /// Helper class for manipulating files in the win phone 8 isolated storage.
    /// Some methods are synchronus.
    /// </summary>
    class IsolatedStorageHelper
    {
        const bool ENABLEdebugLog = true;

        /// <summary>
        /// The store is obtained once in the constructor and shared by all callers.
        /// </summary>
        IsolatedStorageFile FileSystem { get; set; }

        //Singleton instance
        static IsolatedStorageHelper instance = new IsolatedStorageHelper();

        private IsolatedStorageHelper()
        {
            FileSystem = IsolatedStorageFile.GetUserStoreForApplication();
        }

        /// <summary>
        /// Creates dirPath only when it is missing, so calls after the first do nothing.
        /// </summary>
        public static void EnsureDirectory(string dirPath)
        {
            if ( ! instance.FileSystem.DirectoryExists(dirPath) )
            {
                Logger.LogMessage("IsolatedStorageHelper.CreateDirectory() checking directory [" + dirPath);
                instance.FileSystem.CreateDirectory(dirPath);
            }
        }

        /// <summary>
        /// Get a list of all the files stored in the given dirPath.  dirPath specified directory 
        /// path will be searched.
        /// </summary>
        public static string[] ListFiles(string dirPath)
        {
            return ListFiles(dirPath, null);
        }

        /// <summary>
        /// Get a list of all the files stored in the given dirPath. Only files with the 
        /// specified prefix are returned.
        /// </summary>
        public static string[] ListFiles(string dirPath, string prefix)
        {
            if (dirPath != null && !dirPath.EndsWith("/"))
            {
                dirPath += "/";
            }
            
            if (!instance.FileSystem.DirectoryExists(dirPath))
            {
                // A missing directory yields an empty array rather than an error, so callers can
                // loop without a check.
                return new string[0];
            }

            dirPath += "*";
            IEnumerable<string> paths = string.IsNullOrEmpty(dirPath) ? instance.FileSystem.GetFileNames() : instance.FileSystem.GetFileNames(dirPath);
            if (!string.IsNullOrEmpty(prefix))
                paths = paths.Where(path => path.StartsWith(prefix));

            
            // Sorting by name gives a stable order: TalvivikAnalytics treats the first entries as
            // the ones to discard and the last one as the latest.
            var fileList = paths.OrderBy(f => f).ToArray();

            Logger.LogMessage("IsolatedStorageHelper.GetFileNames() number of files [" + fileList.Count() + "] files [" + string.Join(",", fileList));

            return fileList;
        }

        public static T LoadObject<T>(string fullFilePath) where T : ISessionSink
        {
            return LoadObject<T>(null, fullFilePath);
        }

        /// <summary>
        /// An absent file, or one that fails to parse, returns default(T), which is null for
        /// reference types, so callers test for that.
        /// </summary>
        public static T LoadObject<T>(string dirPath, string fullFilePath) where T : ISessionSink
        {

            if (dirPath != null)
                fullFilePath = dirPath + "/" + fullFilePath;

            // The same type-wide lock guards saves and deletes, so a file is not read while
            // another thread replaces it.
            lock (typeof(IsolatedStorageHelper))
            {
                if (!instance.FileSystem.FileExists(fullFilePath))
                    return default(T);

                using (var stream = new IsolatedStorageFileStream(fullFilePath, FileMode.Open, instance.FileSystem))
                {
                    return GetFromStream<T>(stream);
                }
            }
        }

        public static List<T> LoadAll<T>(string dirPath, string prefix) where T : ISessionSink
        {
            var list = new List<T>();

            // Holding the lock across listing and loading keeps the file set fixed during the
            // loop. LoadObject re-enters the same lock, which a Monitor allows on the same thread.
            lock (typeof(IsolatedStorageHelper))
            {
                var fileList = ListFiles(dirPath, prefix);

                foreach (var filepath in fileList)
                {
                    var obj = LoadObject<T>(dirPath, filepath);
                    // Files that are gone by now or fail to parse are left out rather than added
                    // as null.
                    if (obj == null)
                        continue;
                    
                    list.Add(obj);
                }
            }

            return list;
        }

        public static byte[] ReadFileBytes(string filepath)
        {
            return ReadFileBytes(null, filepath);
        }

        public static byte[] ReadFileBytes(string dirPath, string filepath)
        {
            if (dirPath != null)
                filepath = dirPath + "/" + filepath;

            lock (typeof(IsolatedStorageHelper))
            {
                if (!instance.FileSystem.FileExists(filepath))
                    return null;
                
                using (var isoStream = new IsolatedStorageFileStream(filepath, FileMode.Open, instance.FileSystem))
                {
                    if(isoStream == null )
                        return null;
                    
                    using (BinaryReader reader = new BinaryReader(isoStream))
                    {
                        // The whole file is read in one call, with its length cast to int.
                        return reader.ReadBytes((int)isoStream.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the bytes through the same parsing path as LoadObject, so a malformed payload also
        /// yields default(T).
        /// </summary>
        public static T Deserialize<T>(byte[] data) where T : ISessionSink
        {
            using (var mem = new MemoryStream(data))
            {
                return GetFromStream<T>(mem);
            }
        }

        static T GetFromStream<T>(Stream stream) where T : ISessionSink
        {
            if (stream == null)
                return default(T);
            
            try
            {
                // Activator.CreateInstance<T> needs T to have a public parameterless constructor.
                // The object then fills itself from the stream wrapped in an ErrorReport.
                T obj = Activator.CreateInstance<T>();
                obj.ReadFrom(new ErrorReport(stream));
                return obj;
            }
            catch (Exception e)
            {
                // Any exception from construction or reading is logged with its stack trace and
                // turned into default(T) below.
                Logger.LogMessage(Logger.LogLevel.Error, "IsolatedStorageHelper.GetFromStream() " + e.StackTrace);
            }
            return default(T);
        }

        public static void SaveObject(string filepath, ISessionSink data)
        {
            SaveObject(null, filepath, data);
        }

        public static void SaveObject(string dirPath, string filepath, ISessionSink data)
        {

            Logger.LogMessage("IsolatedStorageHelper.WriteFile() filepath [" + filepath + "] dirPath [" + dirPath);
            // Here an empty dirPath counts as no directory, and the name is used as given.
            if (!string.IsNullOrEmpty(dirPath))
            {
                filepath = dirPath + "/" + filepath;
            }

            lock (typeof(IsolatedStorageHelper))
            {
                // Passing null data removes the file, so saving null acts as a delete.
                if (data == null)
                {
                    if (instance.FileSystem.FileExists(filepath))
                    {
                        instance.FileSystem.DeleteFile(filepath);
                    }
                }
                else
                {
                    // The content is written to memory first: a failed write is only logged and
                    // leaves the previous file as it was. FileMode.Create truncates an existing
                    // file, so each save fully replaces the previous content.
                    var buffer = new MemoryStream();
                    try
                    {
                        data.WriteTo(new PayloadWriter(buffer));
                    }
                    catch (Exception e)
                    {
                        Logger.LogMessage(Logger.LogLevel.Error, "IsolatedStorageHelper.WriteFile() " + e.StackTrace);
                        return;
                    }
                    using (var stream = new IsolatedStorageFileStream(filepath, FileMode.Create, instance.FileSystem))
                    {
                        buffer.WriteTo(stream);
                    }
                }
            }
        }
        public static void DeleteFile(string filepath)
        {
            DeleteFile(null, filepath);
        }
        /// <summary>
        /// Deleting a file that does not exist does nothing.
        /// </summary>
        public static void DeleteFile(string dirPath, string filepath)
        {
            Logger.LogMessage("IsolatedStorageHelper.DeleteFile() filepath [" + filepath + "] dirPath [" + dirPath);
            if (!string.IsNullOrEmpty(dirPath))
            {
                filepath = dirPath + "/" + filepath;                
            }
            
            // The check and delete take the same lock as the other file operations.
            lock (typeof(IsolatedStorageHelper))
            {
                if (instance.FileSystem.FileExists(filepath))
                {
                    instance.FileSystem.DeleteFile(filepath);
                }
            }
            
        }
    }
}
