/*
 * Looks up installed type ids by name in a supplied dictionary and holds an ITGlueHelper alongside
 * it.
 */
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

namespace ITGlueUtil
{
    public class TypeManager
    {
        public Dictionary<string, long> InstalledTypes { get; set; }

        public ITGlueHelper GlueHelper { get; set; }

        public TypeManager(Dictionary<string,long> installedTypes, ITGlueHelper glueHelper)
        {
            InstalledTypes = installedTypes;
            GlueHelper = glueHelper;
        }

        /// <summary>
        /// Returns -1 for an absent name; a null name makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public virtual long GetInstalledTypeId(string configurationTypeName)
        {
            long installedTypeId = -1;

            if (InstalledTypes.ContainsKey(configurationTypeName))
            {
                installedTypeId = InstalledTypes[configurationTypeName];
            }

            return installedTypeId;
        }
    }
}
