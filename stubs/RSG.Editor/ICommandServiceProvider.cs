// Stand-in for the maker's RSG.Editor library (no registry serves it): service provider.
using System;

namespace RSG.Editor
{
    /// <summary>
    /// Hands out the services that commands use.
    /// </summary>
    public interface ICommandServiceProvider
    {
        /// <summary>
        /// Returns the service of type T, or null.
        /// </summary>
        T GetService<T>() where T : class;
    }
}
