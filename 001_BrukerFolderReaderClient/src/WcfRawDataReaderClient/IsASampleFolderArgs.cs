using System;
using System.IO;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Asks whether Folder holds a sample; a handler clears IsASampleFolder to leave it out.
    /// </summary>
    public class IsASampleFolderArgs : EventArgs
    {
        public IsASampleFolderArgs(DirectoryInfo folder)
        {
            Folder = folder;
            IsASampleFolder = true;
        }

        public DirectoryInfo Folder { get; private set; }

        public bool IsASampleFolder { get; set; }
    }
}
