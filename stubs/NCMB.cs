// Stand-in for the cloud data store's SDK (NCMB). No store can be had here: objects live in a JSON
// file at persistentDataPath/ncmb.json, first copied from the ncmb.json that ships beside this file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace NCMB
{
    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message) { }
    }

    /// <summary>
    /// One object of a class in the store, found by its ObjectId.
    /// </summary>
    public class NCMBObject
    {
        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public string ObjectId;

        public NCMBObject(string className) { this.className = className; }

        public object this[string key] { get => fields[key]; set => fields[key] = value; }

        public void Increment(string key, long amount) => fields[key] = Convert.ToInt64(fields.GetValueOrDefault(key, 0L)) + amount;

        static string file
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "ncmb.json");
                if (!File.Exists(path)) File.Copy(Path.Combine(AppContext.BaseDirectory, "ncmb.json"), path);
                return path;
            }
        }

        /// <summary>
        /// Reads the object's fields and calls back with null, or with an exception when the
        /// internet is not reachable or the store has no such object.
        /// </summary>
        public void FetchAsync(Action<NCMBException> callback)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                callback(new NCMBException("the internet is not reachable"));
                return;
            }
            if (JsonNode.Parse(File.ReadAllText(file))[className]?[ObjectId ?? ""] is not JsonObject stored)
            {
                callback(new NCMBException("no " + className + " object " + ObjectId));
                return;
            }
            foreach (KeyValuePair<string, JsonNode> field in stored)
            {
                JsonValue value = field.Value.AsValue();
                fields[field.Key] = value.TryGetValue(out long whole) ? whole : value.TryGetValue(out double real) ? real : value.ToString();
            }
            callback(null);
        }

        /// <summary>
        /// Writes the fields back to the object in the store.
        /// </summary>
        public void SaveAsync()
        {
            JsonNode root = JsonNode.Parse(File.ReadAllText(file));
            root[className] ??= new JsonObject();
            root[className][ObjectId] ??= new JsonObject();
            foreach (KeyValuePair<string, object> field in fields) root[className][ObjectId][field.Key] = JsonSerializer.SerializeToNode(field.Value);
            File.WriteAllText(file, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
