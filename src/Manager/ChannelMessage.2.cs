/*
 * Pairs an OperationType with an untyped payload object, both exposed as internal members that
 * Newtonsoft.Json still serializes.
 */
using System;
namespace AlnoTra.Manager
{
    using AlnoTra.Enum;
    using Newtonsoft.Json;

    class ChannelMessage
    {
        private OperationType _type;
        private object _info;

        [JsonProperty]
        internal OperationType Type { get { return _type; } set { _type = value; } }
        [JsonProperty]
        internal object Info { get { return _info; } set { _info = value; } }
    }
}
