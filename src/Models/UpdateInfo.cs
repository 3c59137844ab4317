/*
 * Carries one update description: whether an update is needed, release notes, version, release
 * date, two download addresses, file size, MD5 text, pid, a launch string and a check flag. Three
 * properties map to JSON keys that differ from their names, and the rest bind under their own
 * names. Nothing here validates or compares the values.
 */
using AlnoTra.Models;
using Newtonsoft.Json;
using System;

namespace AlnoTra.Models
{
    public class UpdateInfo
    {
        bool needUpdate;
        string whatsNew;
        string version;
        DateTime releaseDate;
        string download;
        string cNDURL;
        int fileSize;
        string md5;
        int pid;
        string lanchApplication;
        /// <summary>
        /// Starts true, so a payload that omits IsCheck leaves it true, since Json.NET assigns only
        /// the keys it finds.
        /// </summary>
        bool isCheck = true;

        public bool NeedUpdate
        {
            get
            {
                return needUpdate;
            }

            set
            {
                needUpdate = value;
            }
        }

        /// <summary>
        /// The JSON key contains an apostrophe and a space, so it cannot match a property name and
        /// must stay in this attribute.
        /// </summary>
        [JsonProperty(PropertyName = "What's News")]
        public string WhatsNew
        {
            get
            {
                return whatsNew;
            }

            set
            {
                whatsNew = value;
            }
        }

        public string Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        /// <summary>
        /// A payload without this key leaves DateTime.MinValue, and a present value must parse as a
        /// date or deserialization fails.
        /// </summary>
        [JsonProperty(PropertyName = "Release Date")]
        public DateTime ReleaseDate
        {
            get
            {
                return releaseDate;
            }

            set
            {
                releaseDate = value;
            }
        }

        /// <summary>
        /// The key DownloadURL feeds Download, which is separate from CNDURL; CNDURL binds under
        /// its own name.
        /// </summary>
        [JsonProperty(PropertyName = "DownloadURL")]
        public string Download
        {
            get
            {
                return download;
            }

            set
            {
                download = value;
            }
        }

        public string CNDURL
        {
            get
            {
                return cNDURL;
            }

            set
            {
                cNDURL = value;
            }
        }

        public int FileSize
        {
            get
            {
                return fileSize;
            }

            set
            {
                fileSize = value;
            }
        }

        public string MD5
        {
            get
            {
                return md5;
            }

            set
            {
                md5 = value;
            }
        }

        public int Pid
        {
            get
            {
                return pid;
            }

            set
            {
                pid = value;
            }
        }

        public string LanchApplication
        {
            get
            {
                return lanchApplication;
            }

            set
            {
                lanchApplication = value;
            }
        }

        public bool IsCheck
        {
            get
            {
                return isCheck;
            }

            set
            {
                isCheck = value;
            }
        }
    }
}
