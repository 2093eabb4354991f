// Stand-in for the maker's RSG.Editor library (no registry serves it): change notification base.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RSG.Editor
{
    /// <summary>
    /// Base class for objects that raise PropertyChanged.
    /// </summary>
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        #region Events
        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion // Events

        #region Methods
        /// <summary>
        /// Sets field to value and, when it changed, raises PropertyChanged for each name.
        /// </summary>
        /// <returns>True when the value changed.</returns>
        protected bool SetProperty<T>(ref T field, T value, params string[] names)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            this.NotifyPropertyChanged(names);
            return true;
        }

        /// <summary>
        /// Raises PropertyChanged for each name.
        /// </summary>
        protected void NotifyPropertyChanged(params string[] names)
        {
            foreach (string name in names)
            {
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }
        #endregion // Methods
    }
}
