// Stand-in for the maker's RSG.Base library (no registry serves it): reads the tools configuration.
using System;
using System.IO;
using System.Xml.Linq;

namespace RSG.Base.Configuration
{
    /// <summary>
    /// Creates the tools configuration and environments.
    /// </summary>
    public static class ConfigFactory
    {
        #region Constants
        /// <summary>
        /// Environment variable naming the tools configuration file.
        /// </summary>
        public const string ConfigVariable = "RSG_CONFIG";
        #endregion // Constants

        #region Methods
        /// <summary>
        /// Reads the tools configuration file named by the RSG_CONFIG environment variable.
        /// Relative paths in it are taken from that file's folder.
        /// </summary>
        public static IConfig CreateConfig()
        {
            string filename = Path.GetFullPath(System.Environment.GetEnvironmentVariable(ConfigVariable));
            return new Config(XDocument.Load(filename).Root, Path.GetDirectoryName(filename));
        }

        /// <summary>
        /// Creates an empty environment.
        /// </summary>
        public static IEnvironment CreateEnvironment()
        {
            return new Environment();
        }

        /// <summary>
        /// Returns the full path of a configured path, relative ones taken from the given folder.
        /// </summary>
        internal static string GetFullPath(string directory, string path)
        {
            return Path.GetFullPath(Path.Combine(directory, path));
        }
        #endregion // Methods
    }
}
