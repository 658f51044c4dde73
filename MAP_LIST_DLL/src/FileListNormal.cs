using System;							// Needed for OS functions
using System.Windows;					// Needed for WPF functions

namespace Lorvotro.MAP_LIST_DLL
{
    /// <summary>
    /// One recorded clip entry; fields stay unset until the list builder fills them.
    /// </summary>
    public class FileListNormal
    {
        public string frontfileName;
        /// <summary>
        /// Position of this clip within the displayed recording list.
        /// </summary>
        public int index;
        public string currentPath;
        public string fullpath;
        public string rearfileName;
    }
}
