/*
 * Reads settings from conf.yaml, and logs a scope's entry and exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using YamlDotNet.RepresentationModel;

namespace Dorrevio.Net.Utility
{
    public static class YamlConfManager
    {
        /// <summary>
        /// Follows the keys through conf.yaml's nested mappings to a scalar.
        /// </summary>
        public static string GetScalarValue(params string[] keys)
        {
            YamlStream yaml = new YamlStream();
            using (StreamReader reader = File.OpenText(Path.Combine(AppContext.BaseDirectory, "conf.yaml")))
                yaml.Load(reader);
            YamlNode node = yaml.Documents[0].RootNode;
            foreach (string key in keys)
                node = ((YamlMappingNode)node)[key];
            return ((YamlScalarNode)node).Value;
        }
    }

    public class ScopeLog : IDisposable
    {
        private readonly string scope;

        /// <summary>
        /// CallerMemberName fills scope with the calling member's name; inside a using block, the
        /// enter line is written here and the matching leave line is written on Dispose.
        /// </summary>
        public ScopeLog([CallerMemberName] string scope = "")
        {
            this.scope = scope;
            Trace.WriteLine(String.Format("enter {0}", scope));
        }

        public void Dispose()
        {
            Trace.WriteLine(String.Format("leave {0}", scope));
        }
    }
}
