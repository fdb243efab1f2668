/*
 * Holds view state for a node browser window and notifies listeners through INotifyPropertyChanged
 * whenever a property is assigned. Each setter stores the value and then raises PropertyChanged
 * with the property's name, even when the new value equals the old one. A new instance starts with
 * IsLoading false and IsSelectionAllowed true.
 */
using System.ComponentModel;
using System;

namespace BelveNex.Accessibility.UI.Bindings
{
    class NodeBrowserWindowBinding : INotifyPropertyChanged
    {
        /// <summary>
        /// Keeps the event's backing field out of binary serialization, so subscribers are not
        /// serialized along with the object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copies the delegate into a local so a handler removed on another thread between the
            // null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private LiveNodeBinding _Root;
        public LiveNodeBinding Root
        {
            get { return this._Root; }
            set { this._Root = value; RaisePropertyChanged("Root"); }
        }
        private bool _IsLoading;
        public bool IsLoading
        {
            get { return _IsLoading; }
            set { this._IsLoading = value; RaisePropertyChanged("IsLoading"); }
        }
        private bool _IsSelectionAllowed;
        public bool IsSelectionAllowed
        {
            get { return _IsSelectionAllowed; }
            set { this._IsSelectionAllowed = value; RaisePropertyChanged("IsSelectionAllowed"); }
        }

        private string _WindowHandle;
        public string WindowHandle
        {
            get { return this._WindowHandle; }
            set { this._WindowHandle = value; RaisePropertyChanged("WindowHandle"); }
        }

        private string _WindowClass;
        public string WindowClass
        {
            get { return this._WindowClass; }
            set { this._WindowClass = value; RaisePropertyChanged("WindowClass"); }
        }

        private string _WindowTitle;
        public string WindowTitle
        {
            get { return _WindowTitle; }
            set { _WindowTitle = value; RaisePropertyChanged("WindowTitle"); }
        }

        private string _WindowDescription;
        public string WindowDescription
        {
            get { return _WindowDescription; }
            set { _WindowDescription = value; RaisePropertyChanged("WindowDescription"); }
        }

        public NodeBrowserWindowBinding()
        {
            // These go through the setters and raise PropertyChanged, but no listener can be
            // attached yet during construction.
            IsLoading = false;
            IsSelectionAllowed = true;
        }
    }
}
