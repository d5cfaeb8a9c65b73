// Stand-in for the root-tools library WP7RootToolsSDK: the phone's registry, kept in memory. Each
// value written is printed; a value whose key was not created is refused.
using System;
using System.Collections.Generic;

namespace WP7RootToolsSDK
{
    public enum RegistryHyve
    {
        LocalMachine,
        CurrentUser
    }

    public static class Registry
    {
        // Keys by hive and path, as the registry does without regard to case.
        private static readonly Dictionary<string, Dictionary<string, object>> keys = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        public static void CreateKey(RegistryHyve hyve, string key)
        {
            keys.TryAdd(hyve + @"\" + key, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
        }

        public static void SetDWordValue(RegistryHyve hyve, string key, string name, uint value)
        {
            SetValue(hyve, key, name, value, "0x" + value.ToString("X"));
        }

        public static void SetStringValue(RegistryHyve hyve, string key, string name, string value)
        {
            SetValue(hyve, key, name, value, "\"" + value + "\"");
        }

        private static void SetValue(RegistryHyve hyve, string key, string name, object value, string shown)
        {
            Dictionary<string, object> values;
            if (!keys.TryGetValue(hyve + @"\" + key, out values))
            {
                throw new InvalidOperationException(@"The key " + hyve + @"\" + key + " does not exist.");
            }
            values[name] = value;
            Console.WriteLine("registry " + hyve + @"\" + key + " " + name + " = " + shown);
        }
    }
}
