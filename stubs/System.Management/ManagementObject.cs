// Stand-in for WMI (System.Management): objects, their properties, searchers and method calls, answered from the
// instances and method entries of the host-description file (see HostFile.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class PropertyDataCollection : IEnumerable
    {
        internal List<PropertyData> list = new List<PropertyData>();

        internal PropertyData Find(string name)
        {
            foreach (PropertyData p in list)
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p;
            return null;
        }

        public PropertyData this[string name]
        {
            get
            {
                PropertyData p = Find(name);
                if (p == null) throw new ManagementException("Not found ");
                return p;
            }
        }

        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class ManagementBaseObject : IDisposable
    {
        internal string className;
        internal ManagementScope scope;
        internal Dictionary<string, object> system = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        readonly PropertyDataCollection properties = new PropertyDataCollection();

        internal ManagementBaseObject(string className, Dictionary<string, object> values, ManagementScope scope)
        {
            this.className = className;
            this.scope = scope;
            if (values == null) return;
            foreach (KeyValuePair<string, object> v in values)
            {
                if (v.Key.StartsWith("__")) system[v.Key] = v.Value;
                else properties.list.Add(new PropertyData(v.Key, HostFile.ToWmiValue(v.Value, scope)));
            }
        }

        public PropertyDataCollection Properties { get { return properties; } }

        public object this[string propertyName]
        {
            get
            {
                PropertyData p = properties.Find(propertyName);
                if (p != null) return p.Value;
                if (string.Equals(propertyName, "__CLASS", StringComparison.OrdinalIgnoreCase)) return className;
                object v;
                if (system.TryGetValue(propertyName, out v)) return v;
                throw new ManagementException("Not found ");
            }
            set
            {
                PropertyData p = properties.Find(propertyName);
                if (p != null) p.Value = value;
                else properties.list.Add(new PropertyData(propertyName, value));
            }
        }

        public object GetPropertyValue(string propertyName) { return this[propertyName]; }
        public void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(string className, Dictionary<string, object> values, ManagementScope scope) : base(className, values, scope) { }

        /// <summary>The local instance a relative object path names: Class.Key='value'[,Key2='value2'].</summary>
        public ManagementObject(string path) : this(path.Split('.')[0], FindByPath(path, new ManagementScope()), new ManagementScope()) { }

        static Dictionary<string, object> FindByPath(string path, ManagementScope scope)
        {
            int dot = path.IndexOf('.');
            string className = dot < 0 ? path : path.Substring(0, dot);
            string[] keys = dot < 0 ? new string[0] : path.Substring(dot + 1).Split(',');
            foreach (Dictionary<string, object> values in HostFile.GetInstances(scope.Classes, className))
            {
                bool all = true;
                foreach (string key in keys)
                {
                    string[] kv = key.Split(new[] { '=' }, 2);
                    object v = HostFile.Find(values, kv[0].Trim());
                    if (kv.Length < 2 || v == null || !string.Equals(Convert.ToString(v), kv[1].Trim().Trim('\'', '"'), StringComparison.OrdinalIgnoreCase)) all = false;
                }
                if (all) return values;
            }
            throw new ManagementException("Not found ");
        }

        public ManagementScope Scope { get { return scope; } set { scope = value ?? new ManagementScope(); } }

        public ManagementPath Path
        {
            get
            {
                object p;
                if (system.TryGetValue("__PATH", out p)) return new ManagementPath(p as string);
                return new ManagementPath("\\\\" + scope.Server + "\\" + scope.Namespace + ":" + className);
            }
        }

        /// <summary>Checks that the class is described on the host.</summary>
        public void Get()
        {
            if (!HostFile.HasClass(scope.Classes, className)) throw new ManagementException("Not found ");
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            if (HostFile.Find(scope.Classes, className + "." + methodName) == null) throw new ManagementException("Not found ");
            return new ManagementBaseObject("__PARAMETERS", null, scope);
        }

        /// <summary>The ReturnValue of the described result whose positional "in" values match args.</summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            Dictionary<string, object> result = HostFile.FindMethodResult(scope.Classes, className, methodName,
                (name, i) => args != null && i >= 0 && i < args.Length ? args[i] : null);
            return HostFile.ToWmiValue(HostFile.Find(result, "ReturnValue"), scope);
        }

        /// <summary>The out parameters of the described result whose "in" values match inParameters.</summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            Dictionary<string, object> result = HostFile.FindMethodResult(scope.Classes, className, methodName, (name, i) =>
            {
                PropertyData p = name == null || inParameters == null ? null : inParameters.Properties.Find(name);
                return p == null ? null : p.Value;
            });
            return new ManagementBaseObject("__PARAMETERS", result, scope);
        }

        /// <summary>The instances the host file lists for relatedClass under this instance's "__Related".</summary>
        public ManagementObjectCollection GetRelated(string relatedClass)
        {
            List<ManagementObject> list = new List<ManagementObject>();
            object related;
            if (system.TryGetValue("__Related", out related) && related is Dictionary<string, object>)
            {
                object[] items = HostFile.Find((Dictionary<string, object>)related, relatedClass) as object[];
                if (items != null)
                    foreach (object o in items)
                        if (o is Dictionary<string, object>) list.Add(new ManagementObject(relatedClass, (Dictionary<string, object>)o, scope));
            }
            return new ManagementObjectCollection(list);
        }

        public ManagementObjectCollection GetRelated(string relatedClass, string relationshipClass, string relationshipQualifier, string relatedQualifier,
            string relatedRole, string thisRole, bool classDefinitionsOnly, EnumerationOptions options)
        {
            return GetRelated(relatedClass);
        }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path) : this(new ManagementScope(new ManagementPath(path), null), new ManagementPath(path), null) { }

        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
            : base(path.ClassName, null, scope ?? new ManagementScope()) { }

        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> list = new List<ManagementObject>();
            foreach (Dictionary<string, object> values in HostFile.GetInstances(scope.Classes, className))
                list.Add(new ManagementObject(HostFile.Find(values, "__CLASS") as string ?? className, values, scope));
            return new ManagementObjectCollection(list);
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly List<ManagementObject> list;

        internal ManagementObjectCollection(List<ManagementObject> list) { this.list = list; }

        public int Count { get { return list.Count; } }
        public ManagementObjectEnumerator GetEnumerator() { return new ManagementObjectEnumerator(list.GetEnumerator()); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public void Dispose() { }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            List<ManagementObject>.Enumerator e;
            internal ManagementObjectEnumerator(List<ManagementObject>.Enumerator e) { this.e = e; }
            public ManagementBaseObject Current { get { return e.Current; } }
            object IEnumerator.Current { get { return e.Current; } }
            public bool MoveNext() { return e.MoveNext(); }
            public void Reset() { throw new ManagementException("Not supported "); }
            public void Dispose() { }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryString) : this(new ManagementScope(), new ObjectQuery(queryString)) { }
        public ManagementObjectSearcher(ObjectQuery query) : this(new ManagementScope(), query) { }
        public ManagementObjectSearcher(string scope, string queryString) : this(new ManagementScope(scope), new ObjectQuery(queryString)) { }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            Scope = scope ?? new ManagementScope();
            Query = query;
            Options = new EnumerationOptions();
        }

        public ManagementScope Scope { get; set; }
        public ObjectQuery Query { get; set; }
        public EnumerationOptions Options { get; set; }

        /// <summary>The instances of the query's class that meet its WHERE clause, with the selected properties.</summary>
        public ManagementObjectCollection Get()
        {
            Wql wql = new Wql(Query == null ? null : Query.QueryString);
            List<ManagementObject> list = new List<ManagementObject>();
            foreach (Dictionary<string, object> values in HostFile.GetInstances(Scope.Classes, wql.ClassName))
            {
                if (!wql.Matches(name => HostFile.Find(values, name))) continue;
                Dictionary<string, object> selected = values;
                if (wql.Columns != null)
                {
                    selected = new Dictionary<string, object>();
                    foreach (KeyValuePair<string, object> v in values)
                        if (v.Key.StartsWith("__")) selected[v.Key] = v.Value;
                    foreach (string column in wql.Columns)
                    {
                        string key = column;
                        foreach (string k in values.Keys)
                            if (string.Equals(k, column, StringComparison.OrdinalIgnoreCase)) key = k;
                        selected[key] = HostFile.Find(values, column);
                    }
                }
                list.Add(new ManagementObject(HostFile.Find(values, "__CLASS") as string ?? wql.ClassName, selected, Scope));
            }
            return new ManagementObjectCollection(list);
        }

        public void Dispose() { }
    }

    public static class ManagementDateTimeConverter
    {
        /// <summary>yyyymmddHHMMSS.mmmmmmsUUU, UUU the offset from UTC in minutes.</summary>
        public static string ToDmtfDateTime(DateTime date)
        {
            TimeSpan offset = date.Kind == DateTimeKind.Utc ? TimeSpan.Zero : TimeZoneInfo.Local.GetUtcOffset(date);
            int minutes = (int)offset.TotalMinutes;
            return date.ToString("yyyyMMddHHmmss.ffffff", System.Globalization.CultureInfo.InvariantCulture)
                + (minutes < 0 ? "-" : "+") + Math.Abs(minutes).ToString("000");
        }

        public static DateTime ToDateTime(string dmtfDate)
        {
            if (dmtfDate == null || dmtfDate.Length < 25 || dmtfDate[14] != '.') throw new ArgumentOutOfRangeException("dmtfDate");
            DateTime t = DateTime.ParseExact(dmtfDate.Substring(0, 14), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
            int micro;
            if (int.TryParse(dmtfDate.Substring(15, 6), out micro)) t = t.AddTicks(micro * 10L);
            int offset;
            if (!int.TryParse(dmtfDate.Substring(22, 3), out offset)) return t;
            if (dmtfDate[21] == '-') offset = -offset;
            return DateTime.SpecifyKind(t.AddMinutes(-offset), DateTimeKind.Utc).ToLocalTime();
        }
    }
}
