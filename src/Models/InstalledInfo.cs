/*
 * Plain record of an installed product: an int pid, a System.Version and a launch path, with no
 * validation or change notification. Version and LaunchPath stay null until assigned.
 */
using System;

namespace AlnoTra.Models
{
    public class InstalledInfo
    {
        private int _pid;
        private Version version;
        private string launchPath;

        public int Pid
        {
            get
            {
                return _pid;
            }

            set
            {
                _pid = value;
            }
        }
        public Version Version { get => version; set => version = value; }

        public string LaunchPath { get => launchPath; set => launchPath = value; }
    }
}
