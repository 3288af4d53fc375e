// Stand-in for the scanner maker's Novel.CommonUtil helper library: JsonHelper, which copies or
// converts an object through a Newtonsoft.Json round trip.
using Newtonsoft.Json;

namespace Novel.CommonUtil.Helpers
{
    public static class JsonHelper
    {
        /// <summary>
        /// Writes the object as JSON and reads it back as T: a deep copy, or a conversion to a type
        /// whose members have the same names (matched ignoring case). Null gives null.
        /// </summary>
        public static T Convert<T>(object value)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }
    }
}
