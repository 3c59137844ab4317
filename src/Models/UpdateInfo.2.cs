/*
 * Holds one update-check result, mostly read from JSON. Some keys contain spaces or use other
 * names, so JsonProperty maps "What's News", "Release Date" and "DownloadURL" onto properties. The
 * other fields bind by their own names, and IsCheck starts true.
 */
using Newtonsoft.Json;
using System;

namespace AlnoTra.Models
{
    public class UpdateInfo
    {
        private bool _needUpdate;

        private string _whatsNew;

        private string _version;

        private DateTime _releaseDate;

        private string _download;

        private string _CNDURL;

        /// <summary>
        /// Declared as int, so a file size above int.MaxValue (2,147,483,647 bytes) cannot be held
        /// and makes deserialization fail.
        /// </summary>
        private int _fileSize;
        private string _md5;
        private int _pid;
        private string _lanchApplication;

        /// <summary>
        /// Starts true, so if the JSON leaves out this key, the value stays true rather than false.
        /// </summary>
        private bool _isCheck = true;

        public bool NeedUpdate
        {
            get => _needUpdate;
            set => _needUpdate = value;
        }

        /// <summary>
        /// The key must match the JSON text, including the apostrophe and spaces, apart from letter
        /// case.
        /// </summary>
        [JsonProperty(PropertyName = "What's News")]
        public string WhatsNew
        {
            get => _whatsNew;
            set => _whatsNew = value;
        }

        public string Version
        {
            get => _version;
            set => _version = value;
        }

        /// <summary>
        /// A missing key leaves DateTime.MinValue. Text that does not parse as a date makes
        /// Newtonsoft throw while reading.
        /// </summary>
        [JsonProperty(PropertyName = "Release Date")]
        public DateTime ReleaseDate
        {
            get => _releaseDate;
            set => _releaseDate = value;
        }

        [JsonProperty(PropertyName = "DownloadURL")]
        public string Download
        {
            get => _download;
            set => _download = value;
        }

        public string CNDURL
        {
            get => _CNDURL;
            set => _CNDURL = value;
        }

        public int FileSize
        {
            get => _fileSize;
            set => _fileSize = value;
        }

        public string MD5
        {
            get => _md5;
            set => _md5 = value;
        }

        public int Pid
        {
            get => _pid;
            set => _pid = value;
        }

        public string LanchApplication
        {
            get => _lanchApplication;
            set => _lanchApplication = value;
        }

        public bool IsCheck { get => _isCheck; set => _isCheck = value; }
    }
}
