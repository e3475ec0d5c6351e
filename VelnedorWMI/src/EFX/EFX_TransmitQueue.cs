namespace Velnedor.WMI.EFX
{
using System;
using System.Management;


/// <summary>
/// Wraps one EFX_TransmitQueue management object; the queue's counterpart of EFX_ReceiveQueue.
/// </summary>
public class EFX_TransmitQueue : EFX {
    public EFX_TransmitQueue(System.Management.ManagementObject mo) {
        SetWmiObject(mo);
    }

    // Set the wrapped WMI object. Other operations operate against this object.
    public void SetWmiObject(System.Management.ManagementObject mo) {
        if (mo == null) throw new System.ArgumentNullException("mo");
        wmiObj = mo;
    }

    /// <summary>
    /// Returns every matching instance, or an empty list when the query returns nothing or throws;
    /// failures are only reported through exHandler, never rethrown.
    /// </summary>
    public static TransmitQueueList GetCollection(System.Management.ManagementScope scope, string filter, QueryExceptionHandler exHandler) {
        TransmitQueueList collection = new TransmitQueueList();
        try {
            // A null filter still excludes dummy instances; a non-null filter replaces this default.
            if (filter == null) filter = "DummyInstance = false";
            System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_TransmitQueue", filter, exHandler);
            if (moc != null) {
                foreach (ManagementObject mo in moc) collection.Add(new EFX_TransmitQueue(mo));
            }
        } catch (System.Exception ex) {
            if (exHandler != null) DoException(exHandler, ex, "SELECT * FROM EFX_TransmitQueue WHERE " + filter, "from {0}", scope.Path.Path);
        }
        return collection;
    }
} // class EFX_TransmitQueue
}   // namespace
