/*
 * Describes one recommended product loaded from configuration. It holds an id, three text
 * dictionaries, download and register paths, a hot flag and a string-to-int map.
 * RecommendInfoConfig holds these in its data list, and RecommendItem reads IsHot from it.
 */
using System.Collections.Generic;

namespace AlnoTra.Models
{
    public class ProductInfo
    {
        private int _pid;
        /// <summary>
        /// Each text dictionary maps a string key to text. Looking up a missing key with the
        /// indexer throws KeyNotFoundException, so use TryGetValue when a key may be absent.
        /// </summary>
        private Dictionary<string, string> _productName;
        private Dictionary<string, string> _describe;
        private Dictionary<string, string> _aboutDescribe;
        private string _download;
        private string _registerPath;
        private bool _isHot;

        /// <summary>
        /// Maps string keys to int values. The keys and values come only from the loaded data.
        /// </summary>
        private Dictionary<string, int> _pid_Windows;

        public int Pid { get => _pid; set => _pid = value; }
        public Dictionary<string, string> ProductName { get => _productName; set => _productName = value; }
        public Dictionary<string, string> Describe { get => _describe; set => _describe = value; }
        public Dictionary<string, string> AboutDescribe { get => _aboutDescribe; set => _aboutDescribe = value; }
        public string Download { get => _download; set => _download = value; }
        public string RegisterPath { get => _registerPath; set => _registerPath = value; }
        public bool IsHot { get => _isHot; set => _isHot = value; }
        public Dictionary<string, int> Pid_Windows { get => _pid_Windows; set => _pid_Windows = value; }
    }
}
