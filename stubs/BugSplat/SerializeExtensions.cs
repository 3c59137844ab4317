// Stand-in for the crash reporter's .NET helpers (BugSplatDotNet): JSON serialization of a request
// body, handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace BugSplatDotNet
{
    public static class SerializeExtensions
    {
        public static string Serialize(this object value) => JsonConvert.SerializeObject(value);
    }
}
