/*
 * Carries an operation type and a loosely typed payload for Json.NET serialization.
 */
using System;

namespace AlnoTra.Manager
{
    internal class ChannelMessage
    {
        [Newtonsoft.Json.JsonProperty]
        internal AlnoTra.Enum.OperationType Type { get; set; }
        [Newtonsoft.Json.JsonProperty]
        internal object Info { get; set; }
    }
}
