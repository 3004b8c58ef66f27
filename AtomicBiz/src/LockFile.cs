using System;
using System.IO;

namespace AtomicBiz
{
    /// <summary>
    /// Guards one project folder against a second instance by holding an open handle on a lock file
    /// inside it; only one project lock is held per process, since the stream and path are static.
    /// </summary>
    public static class LockFile
    {
        public const string FileName = "Atomic.lock";

        static string FullFileName { get; set; }

        static FileStream LockStream { get; set; }

        public static bool OpenLockFile(string folder)
        {
            try 
            {
				FullFileName = String.Format("{0}\\{1}", folder, FileName);
				
                // File.Create truncates any existing lock file and keeps it open with no sharing,
                // so another process cannot open it while this stream lives. Where sharing is only
                // kept within one process, the region lock keeps the other processes out.
                LockStream = File.Create(FullFileName);
                LockStream.Lock(0, 1);

                return true;
            }
            catch (Exception e) 
            {
                AtomicConst.Logger.LogException(e, false);
                
                return false;
            }
        }

        public static void DeleteLockFile()
        {
            try 
            {
                if (LockStream != null)
                {
                    LockStream.Close();
                    // Close must come before Delete, otherwise the delete fails on the file still
                    // held by this stream.
                    File.Delete(FullFileName);
                }
            }
			catch (Exception e) 
			{
                AtomicConst.Logger.LogException(e, true);
            }
        }

        public static bool IsProjectLocked(string folder)
        {
			try 
			{
                string fName = String.Format("{0}\\{1}", folder, FileName);
                
                if (File.Exists(fName))
                {
                    FileStream stream = null;

                    try
                    {
                        var fileInfo = new FileInfo(fName);
                        
                        // FileShare.None, or the region lock, fails with an IOException while another
                        // instance still holds its stream, which is the signal that the project is in use.
                        stream = fileInfo.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                        stream.Lock(0, 1);
                    }
                    catch (IOException)
                    {
                        stream?.Close();
                        stream = null;
                        return true;
                    }
                    finally
                    {
                        if (stream != null)
                        {
                            stream.Close();
                            // A lock file that opened cleanly was left behind by an instance that
                            // no longer holds it, so it is removed as stale.
                            File.Delete(fName);
                        }
                    }

                    return false;   
                }
                else
                {
                    return false;
                }
			}
			catch (Exception e) 
			{
                AtomicConst.Logger.LogException(e, true);
				
                // Any unexpected failure reports the project as locked, so the caller refuses to
                // open it rather than risk two writers.
                return true;
			}
        }
    }
}
