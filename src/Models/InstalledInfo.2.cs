/*
 * Plain record of an installed product: its id, its System.Version and the path used to launch it.
 * Its setters raise no change notifications.
 */
using System;

namespace AlnoTra.Models
{
    public class InstalledInfo
    {
        private int _pid;
        private Version _version;
        private string _launchPath;

        public int Pid
        {
            get => _pid;
            set => _pid = value;
        }

        public Version Version
        {
            get => _version;
            set => _version = value;
        }

        public string LaunchPath
        {
            get => _launchPath;
            set => _launchPath = value;
        }
    }
}
