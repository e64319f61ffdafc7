#region File header

// SBR Request Manager

// ABSTRACT
// A base class for ViewModels that provide the funcationality of the SBR Request Manager.
// It is a simple class that provides basic property change notification.

#endregion File header

#region namespaces

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// This abstract class provides the basics for the SBR Request Manager. It provides notification
    /// through the use of the INotifyPropertyChanged interface and ensures a consistent way of handling
    /// property changes.
    /// </summary>
    public abstract class SBRModelBase : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Property Changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns the user friendly name of this object.
        /// </summary>
        public virtual string DisplayName { get; protected set; }

        /// <summary>
        /// This method warns the developer if an invalid property name is raised in the
        /// OnPropertyChanged method.
        /// </summary>
        /// <param name="propertyName">The name of the property that is being verified.</param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // TypeDescriptor sees only public properties, so a protected or private property
                // name fails this check.
                string msg = "Invalid property name: " + propertyName;

                // ThrowOnInvalidPropertyName has a private setter and defaults to false, so a
                // subclass must override it to get the exception. Calls to this method are
                // compiled out of non-DEBUG builds.
                if (this.ThrowOnInvalidPropertyName)
                    throw new ArgumentException(msg);
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown when an invalid property name
        /// is passed to the VerifyPropertyName method.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        /// <summary>
        ///  Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property that has been changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copy to a local so that a handler removed on another thread, between the null check
            // and the call, cannot leave a null delegate.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Implements IDisposable to dispose of this object.  Actual implmenetation
        /// should be performed in the Dispose(bool disposing) overload.
        /// </summary>
        public void Dispose()
        {
            // Subclasses release their resources by overriding Dispose(bool). The version in this
            // class does nothing.
            this.Dispose(true);
            // No finalizer is declared here. This call stops any finalizer a subclass adds from
            // running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Call the IDisposable's Dispose(bool disposing) overload to dispose of this object
        /// properly.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion IDisposable Members
    }
}
