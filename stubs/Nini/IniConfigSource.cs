// Stand-in for Nini.Config (the Nini library cannot be had here): the members that this program
// calls, reading and writing real INI files ([section] lines, key = value lines, ; and # comments).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Nini.Config
{
    public interface IConfig
    {
        string Get(string key);
        string Get(string key, string defaultValue);
        void Set(string key, object value);
    }

    public interface IConfigSource
    {
        ConfigCollection Configs { get; }
        IConfig AddConfig(string name);
        void Save();
    }

    public class ConfigCollection
    {
        internal readonly List<IniConfig> list = new List<IniConfig>();

        /// <summary>The section of that name, or null when there is none.</summary>
        public IConfig this[string name]
        {
            get { return list.Find(c => c.Name == name); }
        }
    }

    public class IniConfig : IConfig
    {
        internal readonly List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();

        public IniConfig(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string Get(string key)
        {
            return Get(key, null);
        }

        public string Get(string key, string defaultValue)
        {
            int i = values.FindIndex(v => v.Key == key);
            return i < 0 ? defaultValue : values[i].Value;
        }

        public void Set(string key, object value)
        {
            var pair = new KeyValuePair<string, string>(key, value == null ? "" : value.ToString());
            int i = values.FindIndex(v => v.Key == key);
            if (i < 0)
                values.Add(pair);
            else
                values[i] = pair;
        }
    }

    public class IniConfigSource : IConfigSource
    {
        readonly string path;
        readonly ConfigCollection configs = new ConfigCollection();

        /// <summary>Reads the file; throws on a line that is neither a section, a key nor a comment.</summary>
        public IniConfigSource(string filePath)
        {
            path = filePath;
            IniConfig current = null;
            int lineNumber = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                lineNumber++;
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                    continue;
                if (line[0] == '[')
                {
                    if (line[line.Length - 1] != ']')
                        throw new FormatException("Unterminated section at line " + lineNumber + " of " + path);
                    current = (IniConfig)AddConfig(line.Substring(1, line.Length - 2).Trim());
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq <= 0 || current == null)
                    throw new FormatException("Malformed line " + lineNumber + " of " + path);
                current.Set(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
            }
        }

        public ConfigCollection Configs
        {
            get { return configs; }
        }

        public IConfig AddConfig(string name)
        {
            var config = (IniConfig)configs[name];
            if (config == null)
            {
                config = new IniConfig(name);
                configs.list.Add(config);
            }
            return config;
        }

        /// <summary>
        /// Save writes the file again from the stored sections and keys alone, so the comment and
        /// blank lines skipped on reading are lost; Nini instead keeps comment lines in its
        /// document and writes them back.
        /// </summary>
        public void Save()
        {
            var text = new StringBuilder();
            foreach (IniConfig config in configs.list)
            {
                text.Append('[').Append(config.Name).Append(']').AppendLine();
                foreach (var pair in config.values)
                    text.Append(pair.Key).Append(" = ").Append(pair.Value).AppendLine();
                text.AppendLine();
            }
            File.WriteAllText(path, text.ToString());
        }
    }
}
