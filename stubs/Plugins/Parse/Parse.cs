// Stand-in for the Parse cloud data plug-in: class rows are JSON files in a folder (ParseObject.DataFolder),
// {"objectId": {"key": value, "fileKey": {"__type": "File", "name": "file.png"}}}; files sit beside them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseException : Exception { public ParseException(string message) : base(message) { } }

    public class ParseFile
    {
        internal ParseFile(string path) { Url = new Uri(Path.GetFullPath(path)); }
        public Uri Url { get; private set; }
    }

    public class ParseQuery<T> where T : ParseObject
    {
        readonly string className;
        internal ParseQuery(string className) { this.className = className; }

        public Task<T> GetAsync(string objectId)
        {
            string file = Path.Combine(ParseObject.DataFolder, className + ".json");
            Dictionary<string, object> rows = File.Exists(file) ? MiniJSON.Json.Deserialize(File.ReadAllText(file)) as Dictionary<string, object> : null;
            object row;
            if (rows == null || !rows.TryGetValue(objectId, out row) || !(row is Dictionary<string, object>))
                return Task.FromException<T>(new ParseException("No results matched the query: " + className + " " + objectId));
            return Task.FromResult((T)new ParseObject((Dictionary<string, object>)row));
        }
    }

    public class ParseObject
    {
        /// <summary>Where the rows live: PARSE_DATA, else stubs/Plugins/Parse/Data beside the project's Assets.</summary>
        public static string DataFolder = Environment.GetEnvironmentVariable("PARSE_DATA")
            ?? Path.Combine(Path.GetDirectoryName(UnityEngine.Application.dataPath), "stubs", "Plugins", "Parse", "Data");

        readonly Dictionary<string, object> values;
        internal ParseObject(Dictionary<string, object> values) { this.values = values; }

        public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className); }

        public T Get<T>(string key)
        {
            object v = values[key];
            Dictionary<string, object> d = v as Dictionary<string, object>;
            if (d != null && d.ContainsKey("__type") && (string)d["__type"] == "File")
                v = new ParseFile(Path.Combine(DataFolder, (string)d["name"]));
            return (T)(typeof(T) == typeof(string) ? Convert.ToString(v) : v);
        }
    }
}
