// Stand-in for the maker's registration library (CommonRegister) and its downloader
// (TS.Common.Downloader): the centres the program installs at start.
namespace CommonRegister.ViewModels
{
    /// <summary>The registration centre the library's windows use.</summary>
    public abstract class Register
    {
        public static Register Instance { get; set; }
    }

    /// <summary>The toolkit's registration centre.</summary>
    public class ToolkitRegister : Register
    {
    }
}

namespace TS.Common.Downloader.ViewModels
{
    using System;
    using System.IO;

    /// <summary>The download centre the library's windows use.</summary>
    public abstract class DLCenter
    {
        public static DLCenter Instance { get; set; }

        /// <summary>Where the centre keeps its unfinished downloads.</summary>
        public string TempFolder { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlnoTra", "Downloading");

        /// <summary>Removes the parts of downloads a previous run left unfinished.</summary>
        public void Repair()
        {
            if (Directory.Exists(TempFolder))
                Directory.Delete(TempFolder, true);
        }
    }

    /// <summary>The toolkit's download centre.</summary>
    public class ToolkitDLCenter : DLCenter
    {
    }
}
