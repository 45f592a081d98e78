/*
 * Reads a single registry value and casts it to the caller's type. The shorter overload picks the
 * 64-bit registry view on a 64-bit OS and the 32-bit view otherwise, then calls the full overload.
 * The full overload validates its arguments and throws InvalidOperationException when the subkey
 * does not exist.
 */
using System;
using Microsoft.Win32;

namespace NetworkDetectiveInspector.Tools
{
    internal static class WindowsRegistryHelper
    {
        public static T GetRegistryValue<T>(RegistryHive hive, string subKeyPath, string valueName)
        {
            // Automatically determine registry view based on OS architecture
            RegistryView view = Environment.Is64BitOperatingSystem 
                ? RegistryView.Registry64 
                : RegistryView.Registry32;

            return GetRegistryValue<T>(hive, view, subKeyPath, valueName);
        }

        public static T GetRegistryValue<T>(RegistryHive hive, RegistryView view, string subKeyPath, string valueName)
        {
            // Validate input parameters
            if (!typeof(T).IsValueType && typeof(T) != typeof(string))
            {
                // Reference types other than string are refused before the registry is opened.
                throw new ArgumentException("Only value types and string are supported.");
            }

            if (string.IsNullOrEmpty(subKeyPath))
            {
                throw new ArgumentException("Sub key path cannot be null or empty.", nameof(subKeyPath));
            }

            if (string.IsNullOrEmpty(valueName))
            {
                throw new ArgumentException("Value name cannot be null or empty.", nameof(valueName));
            }

            // Open base key and subkey
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, view))
            {
                using (RegistryKey subKey = baseKey.OpenSubKey(subKeyPath))
                {
                    if (subKey == null)
                    {
                        throw new InvalidOperationException(
                            $"Registry key '{subKeyPath}' not found in hive '{hive}' with view '{view}'.");
                    }

                    // This is a direct cast, not a conversion. A DWORD comes back as int, so T
                    // must be int, and long throws InvalidCastException. A missing value comes
                    // back as null, which gives null for string and a NullReferenceException for a
                    // value type.
                    return (T)subKey.GetValue(valueName);
                }
            }
        }
    }
}
