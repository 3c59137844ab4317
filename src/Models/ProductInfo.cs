/*
 * Describes one product for listing and download: its pid, three string-to-string dictionaries for
 * name and descriptions, download and register-path strings, a hot flag, two ordering numbers and
 * a string-to-int Pid_Windows map. Every member is a plain get/set with no validation or
 * notification. The dictionary getters hand back the stored instance, so callers that add to them
 * change this object.
 */
using AlnoTra.Models;
using System.Collections.Generic;

namespace AlnoTra.Models
{
    public class ProductInfo
    {
        int pid;
        /// <summary>
        /// The three dictionaries start null, so readers must check before looking up a key.
        /// </summary>
        Dictionary<string, string> productName;
        Dictionary<string, string> describe;
        Dictionary<string, string> aboutDescribe;

        string download;
        string registerPath;
        bool isHot;
        Dictionary<string, int> pid_Windows;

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

        public Dictionary<string, string> ProductName
        {
            get
            {
                return productName;
            }

            set
            {
                productName = value;
            }
        }

        public Dictionary<string, string> Describe
        {
            get
            {
                return describe;
            }

            set
            {
                describe = value;
            }
        }

        public Dictionary<string, string> AboutDescribe
        {
            get
            {
                return aboutDescribe;
            }

            set
            {
                aboutDescribe = value;
            }
        }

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

        public string RegisterPath
        {
            get
            {
                return registerPath;
            }

            set
            {
                registerPath = value;
            }
        }

        /// <summary>
        /// RecommendItem exposes this flag through its own read-only IsHot.
        /// </summary>
        public bool IsHot
        {
            get
            {
                return isHot;
            }

            set
            {
                isHot = value;
            }
        }

        /// <summary>
        /// Place in My tools, ascending; Sort2 orders equal places, descending.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Both ordering values default to zero, so unassigned products tie on Index and then on
        /// Sort2.
        /// </summary>
        public int Sort2 { get; set; }

        public Dictionary<string, int> Pid_Windows
        {
            get
            {
                return pid_Windows;
            }

            set
            {
                pid_Windows = value;
            }
        }
    }
}
