// Stand-in for the maker's RSG.Base library (no registry serves it): variables and their
// substitution.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RSG.Base.Configuration
{
    /// <summary>
    /// Named variables, enumerated with keys written $(name).
    /// </summary>
    public interface IEnvironment : IEnumerable<KeyValuePair<string, string>>
    {
        /// <summary>
        /// Adds or replaces a variable.
        /// </summary>
        void Add(string name, string value);

        /// <summary>
        /// Replaces each $(name) in text by its value.
        /// </summary>
        string Subst(string text);

        /// <summary>
        /// Replaces the longest variable value that begins path, ignoring case, by its $(name).
        /// </summary>
        string ReverseSubst(string path);
    }

    /// <summary>
    /// Variables kept by name, ignoring case.
    /// </summary>
    internal class Environment : IEnvironment
    {
        #region Fields
        /// <summary>
        /// Variable values by name.
        /// </summary>
        private readonly IDictionary<string, string> _variables =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        #endregion // Fields

        #region Methods
        public void Add(string name, string value)
        {
            this._variables[name] = value;
        }

        public string Subst(string text)
        {
            foreach (KeyValuePair<string, string> item in this)
            {
                text = text.Replace(item.Key, item.Value);
            }
            return text;
        }

        public string ReverseSubst(string path)
        {
            KeyValuePair<string, string> longest = this
                .Where(item => item.Value.Length > 0 && path.StartsWith(item.Value, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(item => item.Value.Length)
                .FirstOrDefault();
            if (longest.Key == null)
            {
                return path;
            }
            return longest.Key + path.Substring(longest.Value.Length);
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return this._variables
                .Select(item => new KeyValuePair<string, string>(String.Format("$({0})", item.Key), item.Value))
                .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion // Methods
    }
}
