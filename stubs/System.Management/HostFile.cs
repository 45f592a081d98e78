// Stand-in for WMI (System.Management): the host-description file. WMI_HOSTS_FILE names a JSON file:
//   { "<host>": { "<namespace>": { "<Class>": [ { "<Property>": value, ... }, ... ],
//                                  "<Class>.<Method>": [ { "in": { ... }, "out": { "ReturnValue": 0, ... } } ] } } }
// "." / "localhost" / the machine name describe this computer. An instance's "__Related" maps a class to the
// instances GetRelated returns, "__PATH" gives its path and "__CLASS" its class (also for embedded objects).
// A method entry answers when its "in" values (by name, or by position for InvokeMethod(name, args)) match.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;

namespace System.Management
{
    internal static class HostFile
    {
        public const string Setting = "WMI_HOSTS_FILE";

        public static bool IsLocal(string host)
        {
            return host == "" || host == "." || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || host == "127.0.0.1" || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        static Exception Unavailable()
        {
            return new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
        }

        /// <summary>The classes of a namespace on a host; throws as WMI does when the host or namespace is unknown.</summary>
        public static Dictionary<string, object> GetNamespace(string host, string nameSpace)
        {
            string file = Environment.GetEnvironmentVariable(Setting);
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) throw Unavailable();
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = int.MaxValue;
            Dictionary<string, object> hosts = js.DeserializeObject(File.ReadAllText(file)) as Dictionary<string, object>;
            if (hosts == null) throw Unavailable();
            Dictionary<string, object> namespaces = Find(hosts, host) as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> h in hosts)
                if (namespaces == null && IsLocal(host) && IsLocal(h.Key)) namespaces = h.Value as Dictionary<string, object>;
            if (namespaces == null) throw Unavailable();
            Dictionary<string, object> classes = Find(namespaces, nameSpace.Replace('/', '\\').Trim('\\')) as Dictionary<string, object>;
            if (classes == null) throw new ManagementException("Invalid namespace ");
            return classes;
        }

        public static object Find(IDictionary<string, object> d, string key)
        {
            foreach (KeyValuePair<string, object> e in d)
                if (string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase)) return e.Value;
            return null;
        }

        public static bool HasClass(Dictionary<string, object> classes, string className)
        {
            foreach (string key in classes.Keys)
                if (string.Equals(key, className, StringComparison.OrdinalIgnoreCase) || key.StartsWith(className + ".", StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>The instances of a class as (property name, value) lists.</summary>
        public static List<Dictionary<string, object>> GetInstances(Dictionary<string, object> classes, string className)
        {
            if (!HasClass(classes, className)) throw new ManagementException("Invalid class ");
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            object[] instances = Find(classes, className) as object[];
            if (instances != null)
                foreach (object o in instances)
                    if (o is Dictionary<string, object>) list.Add((Dictionary<string, object>)o);
            return list;
        }

        /// <summary>The out values of the first entry for Class.Method whose "in" values match; throws when none does.</summary>
        public static Dictionary<string, object> FindMethodResult(Dictionary<string, object> classes, string className, string method, Func<string, int, object> inValue)
        {
            object entries = Find(classes, className + "." + method);
            if (entries == null) throw new ManagementException("Not found ");
            IEnumerable list = entries as object[] ?? new object[] { entries };
            foreach (object o in list)
            {
                Dictionary<string, object> entry = o as Dictionary<string, object>;
                if (entry == null) continue;
                if (Matches(Find(entry, "in"), inValue)) return (Find(entry, "out") as Dictionary<string, object>) ?? new Dictionary<string, object>();
            }
            throw new ManagementException("Not found ");
        }

        static bool Matches(object wanted, Func<string, int, object> inValue)
        {
            if (wanted is Dictionary<string, object>)
            {
                foreach (KeyValuePair<string, object> e in (Dictionary<string, object>)wanted)
                    if (!SameValue(inValue(e.Key, -1), e.Value)) return false;
            }
            else if (wanted is object[])
            {
                object[] a = (object[])wanted;
                for (int i = 0; i < a.Length; i++)
                    if (!SameValue(inValue(null, i), a[i])) return false;
            }
            return true;
        }

        static bool SameValue(object actual, object wanted)
        {
            if (actual == null || wanted == null) return actual == wanted;
            if (actual is Array && wanted is object[])
            {
                Array a = (Array)actual;
                object[] w = (object[])wanted;
                if (a.Length != w.Length) return false;
                for (int i = 0; i < w.Length; i++)
                    if (!SameValue(a.GetValue(i), w[i])) return false;
                return true;
            }
            return Wql.Compare(actual, wanted) == 0;
        }

        /// <summary>A JSON value as WMI hands it out: uint32 for counts, typed arrays, embedded objects.</summary>
        public static object ToWmiValue(object v, ManagementScope scope)
        {
            if (v is Dictionary<string, object>)
                return new ManagementBaseObject(Find((Dictionary<string, object>)v, "__CLASS") as string ?? "", (Dictionary<string, object>)v, scope);
            if (v is int || v is long || v is decimal)
            {
                decimal d = Convert.ToDecimal(v);
                if (d != decimal.Truncate(d)) return (double)d;
                if (d >= 0 && d <= uint.MaxValue) return (uint)d;
                if (d >= 0 && d <= ulong.MaxValue) return (ulong)d;
                return (long)d;
            }
            object[] arr = v as object[];
            if (arr == null) return v;
            object[] items = new object[arr.Length];
            Type type = typeof(string);
            for (int i = 0; i < arr.Length; i++)
            {
                items[i] = ToWmiValue(arr[i], scope);
                Type t = items[i] == null ? typeof(object) : items[i].GetType();
                type = i == 0 || type == t ? t : typeof(object);
            }
            if (type == typeof(object)) return items;
            Array typed = Array.CreateInstance(type, items.Length);
            Array.Copy(items, typed, items.Length);
            return typed;
        }
    }
}
