// Stand-in for System.Management (WMI), which exists on Windows only. Only the test project
// compiles this file; the program itself references the real assembly. It holds just the members
// that Communicator uses: the device search lists no devices and the removal watcher raises no
// event.
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementScope
    {
        public ManagementScope(string path) { }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString) { }
    }

    public class ManagementBaseObject
    {
        public object this[string propertyName] { get { return null; } }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementBaseObject>
    {
        public IEnumerator<ManagementBaseObject> GetEnumerator() { return new List<ManagementBaseObject>().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void Dispose() { }
    }

    public class ManagementObjectSearcher
    {
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) { }

        /// <summary>No WMI here: no device matches.</summary>
        public ManagementObjectCollection Get() { return new ManagementObjectCollection(); }

        public void Dispose() { }
    }

    public class WqlEventQuery
    {
        public WqlEventQuery(string eventClassName, TimeSpan withinInterval, string condition) { }
    }

    public class EventArrivedEventArgs : EventArgs
    {
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher
    {
        public ManagementEventWatcher(WqlEventQuery query) { }

        public WqlEventQuery Query { get; set; }

#pragma warning disable 67 // no removal is ever reported here
        public event EventArrivedEventHandler EventArrived;
#pragma warning restore 67

        public void Start() { }

        public void Stop() { }
    }
}
