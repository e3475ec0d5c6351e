/*
 * Schedules repeated data refreshes for ObjectBase items, split between the UI thread and one
 * background worker thread. Each item waits in a pending list until it is due. ProcessPendingQueue
 * then moves it to the request queue, and the worker takes items one at a time, calls UpdateData
 * and pushes each onto the response queue. ProcessDisplayReadyQueue brings each finished item to
 * the foreground and requeues it into a pending list chosen by whether it is selected and whether
 * it is local. All lists and the worker and display slots are guarded by qLock, and auto-reset
 * events wake the worker and release removal and shutdown waits. Start must be called after
 * construction before any work is processed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Velnedor.WMI.EFX;

using ObjectState = Velnedor.Sam.ObjectState;

using State = Velnedor.Sam.ObjectState.State;

namespace Velnedor.Sam
{
    internal class WorkQueues
    {
        /// <summary>
        /// Each value indexes both _pendingQueues and refreshSecs, so the order of the members
        /// fixes which interval belongs to which list; _length is the count (4) used to size the
        /// list of pending lists.
        /// </summary>
        private enum QueueType
        {
            Immediate,
            FastLocal,
            FastRemote,
            Slow,
            _length,
        }

        // Pending lists

        // This is a list of lists.
        // There is one pending list per queue type; items in them age at different rates.
        // Items whose refresh time has elapsed are moved to the request queue, where they
        // wait for the worker thread to gather their data.
        // When the worker has finished with an item it is put on the response queue.
        // The UI thread takes the first item off the response queue, marks it as the
        // display item, brings it to the foreground and then requeues it.
        private List<LinkedList<ObjectBase>> _pendingQueues;
        /// <summary>
        /// Due items waiting for the worker; items added with AddFirst jump ahead of older
        /// requests.
        /// </summary>
        private LinkedList<ObjectBase> _requestQ;
        /// <summary>
        /// The item the worker is updating right now, or null; volatile because Clear reads it
        /// outside qLock.
        /// </summary>
        private volatile ObjectBase _workerItem;
        /// <summary>
        /// The item the UI thread is currently bringing to the foreground; RequeueNoLock acts only
        /// on this item.
        /// </summary>
        private volatile ObjectBase _displayItem;
        private EventWaitHandle _displayEvent;
        /// <summary>
        /// Set by RemoveItem when it must wait for the display item; ReleaseDisplayItem then drops
        /// the item instead of requeueing it and signals _displayEvent.
        /// </summary>
        private ObjectBase _pendingForDisplayItem;
        private LinkedList<ObjectBase> _responseQ;
        private EventWaitHandle _removeEvent;
        /// <summary>
        /// Set by RemoveItem or Clear when they must wait for the worker item; ReleaseWorkerItem
        /// then drops the item instead of pushing it to the response queue and signals
        /// _removeEvent.
        /// </summary>
        private volatile ObjectBase _pendingFor;
        private EventWaitHandle _workerEvent;
        private volatile bool _shutdown;
        private EventWaitHandle _shutdownEvent;
        /// <summary>
        /// Refresh intervals in seconds, indexed by QueueType; the constructor replaces the three
        /// non-immediate values with clamped settings.
        /// </summary>
        private int[] refreshSecs = { 0, 2, 5, 10 };
        /// <summary>
        /// Gates both the completion callback and the scheduled enum callback on the worker thread.
        /// </summary>
        private volatile bool _canInvoke;

        // Workqueue does not know about the application, so we need a callback to the application to allow it
        // to store in its values.
        internal delegate void CallbackDelegate();
        /// <summary>
        /// Run on the worker thread after each batch of completed items.
        /// </summary>
        private CallbackDelegate _callback;

        // This is a bit of a hack.  When selecting an element, other interested parties may need
        // to take actions (e.g. the properties window).
        internal delegate void UpdateOtherElementsDelegate(ObjectBase ob);
        private UpdateOtherElementsDelegate _updateOtherElements;


        /// <summary>
        /// One-shot callback slot: ScheduleCallback fills it only when empty, and the worker
        /// empties it with Interlocked.Exchange, so each scheduled callback runs at most once.
        /// </summary>
        private MethodInvoker _enumCallback;
        private Thread _worker;

        private EFX.QueryExceptionHandler _exHandler;

        /// <summary>
        /// While this is non-null, WaitForWorkerItem returns at once, so the worker calls it on
        /// every pass of its loop.
        /// </summary>
        private MethodInvoker _groupsUpdate;

        private StateLock qLock = new StateLock();

        /// <summary>
        /// Both delegates are required. The refresh intervals go through the property setters, so
        /// settings below the minimums are raised. The thread is created here but only started by
        /// Start.
        /// </summary>
        internal WorkQueues(CallbackDelegate callback, UpdateOtherElementsDelegate otherElements)
        {
            if (callback == null)
                throw new ArgumentNullException("callback");

            if (otherElements == null)
                throw new ArgumentNullException("otherElements");

            SettingsManager sm = new SettingsManager();
            Properties.Settings settings = sm.GetCurrentSettings();

            FastLocalRefreshSeconds = settings.FastLocalRefreshSecs;
            FastRemoteRefreshSeconds = settings.FastRemoteRefreshSecs;
            SlowRefreshSeconds = settings.SlowRefreshSecs;

            _callback = callback;
            _updateOtherElements = otherElements;

            // Capacity is 4 here, so the loop below creates one empty pending list per QueueType,
            // in enum order.
            _pendingQueues = new List<LinkedList<ObjectBase>>((int)QueueType._length);
            for (int i = 0; i < _pendingQueues.Capacity; i++)
            {
                _pendingQueues.Add(new LinkedList<ObjectBase>());
            }
            _requestQ = new LinkedList<ObjectBase>();
            _responseQ = new LinkedList<ObjectBase>();

            _efxQ = new Queue<EfxAction>();
            _removeEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            _workerEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            _shutdownEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            _displayEvent = new EventWaitHandle(false, EventResetMode.AutoReset);

            _worker = new Thread(WorkerThreadProc);
        }

        /// <summary>
        /// Compiled only into DEBUG builds, as are calls to it. It tallies how many times ob
        /// appears in the pending lists, the request queue, the worker slot, the display slot and
        /// the response queue; the caller must hold qLock.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void CheckQueuedCountNoLock(ObjectBase ob, int expected)
        {
            int count = 0;
            foreach (LinkedList<ObjectBase> q in _pendingQueues)
            {
                foreach (ObjectBase o in q)
                    if (o == ob)
                        count++;
            }

            int reqCount = 0;
            foreach (ObjectBase o in _requestQ)
                if (o == ob)
                    reqCount++;

            int dispCount = 0;
            if (_displayItem == ob)
                dispCount++;

            int workerCount = 0;
            if (_workerItem == ob)
                workerCount++;

            int respCount = 0;
            foreach (ObjectBase o in _responseQ)
                if (o == ob)
                    respCount++;

        }

        [System.Diagnostics.Conditional("DEBUG")]
        internal void CheckQueuedCount(ObjectBase ob, int expected)
        {
            lock (qLock)
            {
                CheckQueuedCountNoLock(ob, expected);
            }
        }

        // Queues

        private ObjectBase ResponseQHead(bool pop)
        {
            ObjectBase ob = null;
            lock (qLock)
            {
                if (_responseQ.Count != 0) // Not empty?
                {
                    ob = _responseQ.First.Value;
                    if (pop)
                        _responseQ.RemoveFirst();
                }
            }
            return ob;
        }

        private ObjectBase ResponseQPeek()
        {
            return this.ResponseQHead(false);
        }
        private ObjectBase ResponseQPop()
        {
            return this.ResponseQHead(true);
        }

        /// <summary>
        /// Pops whatever is at the head and marks it NotQueued; expectedHead is not compared.
        /// </summary>
        private void ResponseQRemoveHead(ObjectBase expectedHead)
        {
            ObjectBase ob = ResponseQPop();
            SetObjectState(ob, ObjectBase.DataQueueStates.NotQueued);
        }
        private void ResponseQPushNoLock(ObjectBase ob)
        {
            _responseQ.AddLast(ob);
        }

        private void ResponseQPush(ObjectBase ob)
        {
            lock (qLock)
            {
                ResponseQPushNoLock(ob);
            }
        }

        /// <summary>
        /// Removes only the first occurrence of ob and reports whether it was present. The caller
        /// must hold qLock.
        /// </summary>
        private bool ResponseQRemoveIfNoLock(ObjectBase ob)
        {
            bool rc = false;
            rc = _responseQ.Contains(ob);
            if (rc)
            {
                _responseQ.Remove(ob);
            }
            return rc;
        }

        private bool ResponseQRemoveIf(ObjectBase ob)
        {
            bool rc;
            lock (qLock)
            {
                rc = ResponseQRemoveIfNoLock(ob);
            }
            return rc;
        }

        /// <summary>
        /// Moves the head of fromQ to the tail of toQ. fromQ must not be empty, since First would
        /// be null.
        /// </summary>
        private ObjectBase SwapQNoLock(LinkedList<ObjectBase> fromQ, LinkedList<ObjectBase> toQ)
        {
            ObjectBase ob = fromQ.First.Value;
            fromQ.RemoveFirst();
            toQ.AddLast(ob);
            return ob;
        }

        private ObjectBase SwapQ(LinkedList<ObjectBase> fromQ, LinkedList<ObjectBase> toQ)
        {
            ObjectBase ob;
            lock (qLock)
            {
                ob = SwapQNoLock(fromQ, toQ);
            }
            return ob;
        }

        /// <summary>
        /// Looks only at the head. If the head's RefreshNow is false it returns null, so later
        /// items in the same list wait even if they are due. The caller loops until null to move
        /// every due head in a row.
        /// </summary>
        private ObjectBase MoveElapsedHeadItemToRequestQueueNoLock(LinkedList<ObjectBase> fromQ)
        {
            ObjectBase pendingItem = null;
            if (fromQ.Count == 0)
            {
                return pendingItem;
            }
            if ((fromQ.Count != 0) && fromQ.First.Value.RefreshNow)
            {
                pendingItem = SwapQNoLock(fromQ, this._requestQ);
            }
            return pendingItem;
        }

        /// <summary>
        /// Looks in order at the pending lists, the request queue and then the response queue, and
        /// removes only the first occurrence it finds. It marks the item NotQueued only when
        /// something was removed. A false result means the item is in the worker or display slot,
        /// or nowhere.
        /// </summary>
        private bool RemoveFromAnyListNoLock(ObjectBase ob)
        {
            bool rc = false;
            for (int i = 0; i < _pendingQueues.Count; i++)
            {
                if (_pendingQueues[i].Contains(ob))
                {
                    _pendingQueues[i].Remove(ob);
                    rc = true;
                    break;
                }
            }
            if (!rc && _requestQ.Contains(ob))
            {
                rc = true;
                _requestQ.Remove(ob);
            }
            if (!rc)
            {
                rc = ResponseQRemoveIfNoLock(ob);
            }
            if (rc)
            {
                SetObjectState(ob, ObjectBase.DataQueueStates.NotQueued);
            }

            return rc;
        }

        // EFX

        #region EFX Queue and Action

        internal delegate void EfxActionDelegate(ObjectBase ob, object[] data);

        /// <summary>
        /// Bundles a handler with its arguments so that work queued from any thread runs later on
        /// the worker thread. ob and data may be null; only handler is checked.
        /// </summary>
        private struct EfxAction
        {
            private EfxActionDelegate _handler;
            private ObjectBase _ob;
            private object[] _data;

            internal EfxAction(EfxActionDelegate handler, ObjectBase ob, object[] data)
            {
                if (handler == null)
                    throw new ArgumentNullException("handler");

                this._handler = handler;
                this._ob = ob;
                this._data = data;
            }

            internal void Execute()
            {
                this._handler(this._ob, this._data);
            }
        }

        private Queue<EfxAction> _efxQ;

        #endregion

        #region Worker thread routines

        private void WakeWorker()
        {
            // Wake up the worker thread, we can't have a busy wait as it would consume the UI thread.
            if (_workerEvent != null)
                _workerEvent.Set();
        }

        private void SetObjectState(ObjectBase ob, ObjectBase.DataQueueStates state)
        {
            ob.DataQueueState = state;
        }

        /// <summary>
        /// Runs on the UI thread from ProcessDisplayReadyQueue; an exception thrown here still
        /// reaches ReleaseDisplayItem through the finally block.
        /// </summary>
        private void ObjectToForeground(ObjectBase ob)
        {
            SetObjectState(ob, ObjectBase.DataQueueStates.Foreground);
            _updateOtherElements(ob);
        }

        /// <summary>
        /// Caller must hold qLock. Returns false without change unless ob is the display item. It
        /// returns true only on the immediate path, which puts ob at the front of the request queue
        /// and signals the worker itself.
        /// </summary>
        private bool RequeueNoLock(bool selected, ObjectBase ob)
        {
            QueueType type = QueueType.Immediate;
            if (_displayItem != ob)
            {
                return false;
            }
            _displayItem = null;
            if (ob.NeedsImmediateRefresh)
            {
                ob.NextRefresh = DateTime.Now;
                _requestQ.AddFirst(ob);
                SetObjectState(ob, ObjectBase.DataQueueStates.Updating);
                _workerEvent.Set();
                return true;
            }

            // Queue will always be valid if we get to here since ImmediateQueue cannot be selected.
            if (selected)
            {
                // This item is selected, move it to the (near) front of the queue
                type = ob.Local ? QueueType.FastLocal : QueueType.FastRemote;
            }
            else
            {
                type = ob.Local ? QueueType.FastRemote : QueueType.Slow;
            }

            ob.NextRefresh = DateTime.Now.Add(new TimeSpan(0, 0, refreshSecs[(int)type]));
            SetObjectState(ob, ObjectBase.DataQueueStates.Updating);
            _pendingQueues[(int)type].AddLast(ob);

            return false;
        }

        private void ExceptionHandler(Exception ex, string str)
        {
        }

        /// <summary>
        /// Each pass runs the EFX actions, then Enumerator, then the one-shot callback, then at
        /// most one request item. WorkerComplete is called only when the request queue has drained
        /// or shutdown is set, so three queued items give three passes and one callback after the
        /// third.
        /// </summary>
        private void WorkerThreadProc()
        {
            int compCount = 0;
            this._exHandler = ExceptionHandler;

            Thread.CurrentThread.Name = "Data thread";

            for (; ; )
            {
                if (!WaitForWorkerItem())
                {
                    // Drain the EFX queue if there is anything to process
                    while (this._efxQ.Count > 0)
                    {
                        EfxAction efxItem;
                        lock (qLock)
                        {
                            efxItem = this._efxQ.Dequeue();
                        }
                        efxItem.Execute();
                    }
                    if (this._groupsUpdate != null)
                        this._groupsUpdate();

                    MethodInvoker handler = Interlocked.Exchange<MethodInvoker>(ref this._enumCallback, null);
                    if (handler != null && !_shutdown && _canInvoke)
                        handler();
                    ObjectBase ob = GetWorkerItem();
                    if (ob != null)
                    {
                        // Now go an gather the data on the item
                        if (!ob.Busy)
                            ob.UpdateData(ObjectType.None, false);
                        ReleaseWorkerItem(ob);
                        compCount++;
                    }

                    // Do this test here as we want to reset compCount when shutting down too.
                    if (WouldBlockOrShutdown)
                    {
                        if (compCount > 0)
                        {
                            WorkerComplete();
                            compCount = 0;
                        }

                    }
                }
                else
                {
                    WorkerExiting();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false as soon as any kind of work exists and true only once _shutdown is set.
        /// The auto-reset _workerEvent lets a single Set release one wait.
        /// </summary>
        private bool WaitForWorkerItem()
        {
            // Wait for a new item to arrive in the request queue
            while (!_shutdown)
            {
                if (this._requestQ.Count > 0 || this._groupsUpdate != null || this._enumCallback != null
                    || this._efxQ.Count > 0)
                    return false;

                _workerEvent.WaitOne();
            }
            return _shutdown;
        }

        /// <summary>
        /// True once nothing is left in the request queue, which is when a batch of completed
        /// updates is reported.
        /// </summary>
        private bool WouldBlockOrShutdown
        {
            get
            {
                return _shutdown || this._requestQ.Count == 0;
            }
        }

        private void WorkerExiting()
        {
            _shutdownEvent.Set();
        }

        /// <summary>
        /// Clears the worker slot and normally hands the item to the UI through the response queue.
        /// If a remover is waiting on this item, the item is dropped and the remover is released
        /// instead.
        /// </summary>
        private void ReleaseWorkerItem(ObjectBase ob)
        {
            lock (qLock)
            {
                _workerItem = null;

                if (ob == _pendingFor)
                {
                    // Destroying a range or interface while display item must wait for the worker to release
                    // it.  Signal it so that it does not wait.
                    _pendingFor = null;
                    _removeEvent.Set();

                }
                else
                {
                    ResponseQPushNoLock(ob);
                }
            }
        }

        /// <summary>
        /// Records the popped item as the display item inside the same lock, so RemoveItem can see
        /// that the UI thread holds it.
        /// </summary>
        private ObjectBase GetDisplayItem()
        {
            ObjectBase ob = null;
            lock (qLock)
            {
                if (_responseQ.Count > 0)
                {
                    ob = _responseQ.First.Value;
                    _responseQ.RemoveFirst();
                    this._displayItem = ob;
                }
            }
            return ob;
        }

        /// <summary>
        /// Handles three cases: an item a remover waits for is marked NotQueued and the waiter is
        /// released; an item being deleted or disposed is only marked NotQueued; any other item is
        /// requeued. Returns true when the worker should be woken for an immediate refresh.
        /// </summary>
        private bool ReleaseDisplayItem(bool selected, ObjectBase ob)
        {
            bool wake = false;
            lock (qLock)
            {
                // Do we need to signal waiter
                if (_pendingForDisplayItem == ob)
                {
                    _pendingForDisplayItem = null;
                    SetObjectState(ob, ObjectBase.DataQueueStates.NotQueued);
                    _displayItem = null;
                    _displayEvent.Set();
                }
                else
                {
                    State state = ob.WmiState;
                    if (state != State.Deleting && state != State.Disposing)
                    {
                        wake = RequeueNoLock(selected, ob);
                    }
                    else
                    {
                        _displayItem = null;
                        SetObjectState(ob, ObjectBase.DataQueueStates.NotQueued);
                    }
                }
            }
            return wake;
        }

        /// <summary>
        /// Runs on the worker thread; nothing is reported once shutdown starts or while CanInvoke
        /// is false.
        /// </summary>
        private void WorkerComplete()
        {
            if (!_shutdown && _canInvoke)
            {
                _callback();
            }
        }

        private bool IsWorkerItemNoLock(ObjectBase ob)
        {
            return (_workerItem == ob) ? true : false;
        }

        private bool IsWorkerItem(ObjectBase ob)
        {
            bool rc;
            lock (qLock)
            {
                rc = IsWorkerItemNoLock(ob);
            }
            return rc;
        }

        private bool IsDisplayItemNoLock(ObjectBase ob)
        {
            return (_displayItem == ob) ? true : false;
        }

        private bool IsDisplayItem(ObjectBase ob)
        {
            bool rc;
            lock (qLock)
            {
                rc = IsDisplayItemNoLock(ob);
            }
            return rc;
        }

        /// <summary>
        /// Moves the head of the request queue into the worker slot in one locked step, so
        /// RemoveItem finds the item in exactly one of the two places. The state is set after the
        /// lock is released.
        /// </summary>
        private ObjectBase GetWorkerItem()
        {
            ObjectBase ob = null;
            lock (qLock)
            {
                if (_requestQ.Count > 0)
                {
                    ob = this._requestQ.First.Value;
                    this._requestQ.RemoveFirst();
                    this._workerItem = ob;
                }
            }
            if (ob != null)
                SetObjectState(ob, ObjectBase.DataQueueStates.Updating);

            return ob;
        }

        #endregion

        // Upper Interface

        internal void QueueEfxAction(EfxActionDelegate handler, ObjectBase ob, object[] data)
        {
            if (this._shutdown)
                return;
            lock (this.qLock)
            {
                this._efxQ.Enqueue(new EfxAction(handler, ob, data));
            }
            WakeWorker();
        }

        /// <summary>
        /// Must be called exactly once, after construction; Thread.Start throws if it is called
        /// again.
        /// </summary>
        internal void Start()
        {
            _worker.Start();
        }

        /// <summary>
        /// Removes ob wherever it is. If the worker or the UI thread holds it, the calling thread
        /// blocks until that holder releases it; when both hold it, only the worker release is
        /// awaited. Every branch leaves rc true, so the body runs once per call.
        /// </summary>
        internal void RemoveItem(ObjectBase ob)
        {
            bool rc;
            do
            {
                bool waitForWorker = false;
                bool waitForDisplay = false;
                lock (qLock)
                {
                    rc = RemoveFromAnyListNoLock(ob);
                    if (!rc)
                    {
                        // We could not find the item which means it is in the pending or display item state
                        if (IsWorkerItemNoLock(ob))
                        {
                            // Item is currently being processed
                            _pendingFor = ob;
                            waitForWorker = true;
                        }
                        if (IsDisplayItemNoLock(ob))
                        {
                            // Item is currently being displayed
                            _pendingForDisplayItem = ob;
                            waitForDisplay = true;
                        }
                        if (!waitForWorker && !waitForDisplay)
                            rc = true;

                    }
                }
                if (waitForWorker || waitForDisplay)
                {
                    // Block until the item is released, then loop around to delete it
                    if (waitForWorker)
                        _removeEvent.WaitOne();
                    else
                        _displayEvent.WaitOne();
                    SetObjectState(ob, ObjectBase.DataQueueStates.NotQueued);
                    rc = true;
                }
            } while (!rc);
        }

        /// <summary>
        /// Values below 1 are stored as 1, so 0 becomes 1.
        /// </summary>
        internal int FastLocalRefreshSeconds
        {
            get
            {
                return this.refreshSecs[(int)QueueType.FastLocal];
            }
            set
            {
                if (value < 1)
                    value = 1;
                this.refreshSecs[(int)QueueType.FastLocal] = value;
            }
        }

        internal int FastRemoteRefreshSeconds
        {
            get
            {
                return this.refreshSecs[(int)QueueType.FastRemote];
            }
            set
            {
                if (value < 1)
                    value = 1;
                this.refreshSecs[(int)QueueType.FastRemote] = value;
            }
        }

        /// <summary>
        /// Values below 5 are stored as 5, so 3 becomes 5.
        /// </summary>
        internal int SlowRefreshSeconds
        {
            get
            {
                return this.refreshSecs[(int)QueueType.Slow];
            }
            set
            {
                if (value < 5)
                    value = 5;
                this.refreshSecs[(int)QueueType.Slow] = value;
            }
        }


        // No thread router here.
        internal void ProcessPendingQueue()
        {
            int count = 0;
            lock (qLock)
            {
                for (int pendIdx = 0; pendIdx != _pendingQueues.Count; pendIdx++)
                {
                    while (MoveElapsedHeadItemToRequestQueueNoLock(_pendingQueues[pendIdx]) != null)
                    {
                        count++;
                    }
                }
            }
            if (count > 0 || this._groupsUpdate != null)
                _workerEvent.Set();

        }

        /// <summary>
        /// Runs on the UI thread. It shows and requeues every item in the response queue, including
        /// items the worker adds while the loop runs. It returns true in every case and does
        /// nothing after shutdown has begun.
        /// </summary>
        internal bool ProcessDisplayReadyQueue()
        {
            if (_shutdown)
                return true;

            while (_responseQ.Count > 0)
            {
                ObjectBase ob = GetDisplayItem();
                if (ob != null)
                {
                    try
                    {
                        ObjectToForeground(ob);

                    }
                    catch (InvalidOperationException)
                    {
                        // An InvalidOperationException raised while updating the item
                        // in the foreground is deliberately ignored.
                    }
                    finally
                    {
                        // IsSelectedItem is read after the foreground step, so a selection change
                        // made there decides which pending list the item goes to.
                        if (ReleaseDisplayItem(ob.IsSelectedItem, ob))
                            WakeWorker();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Items already queued are first removed, which may block while the worker or display
        /// holds them, so the item is never queued twice. It then goes to the front of the request
        /// queue.
        /// </summary>
        internal void AddNewItem(ObjectBase ob)
        {
            if (ob == null)
                throw new ArgumentNullException("ob");

            if (ob.RawDataQueueState != ObjectBase.DataQueueStates.NotQueued)
                RemoveItem(ob);

            lock (qLock)
            {
                SetObjectState(ob, ObjectBase.DataQueueStates.Updating);
                _requestQ.AddFirst(ob);
            }

            WakeWorker();
        }

        /// <summary>
        /// The flag is set even when the item is not found in a pending list. If the worker or
        /// display holds it, ReleaseDisplayItem later sends it straight back to the front of the
        /// request queue. A match in a pending list is moved to the front of the request queue now.
        /// </summary>
        internal void ForceRefresh(ObjectBase ob)
        {
            DateTime now = DateTime.Now;
            bool foundItem = false;

            lock (qLock)
            {
                ob.NeedsImmediateRefresh = true;
                if (ob.IsQueued)
                {
                    foreach (LinkedList<ObjectBase> q in _pendingQueues)
                    {
                        if (q.Contains(ob))
                        {
                            q.Remove(ob);
                            ob.NextRefresh = now;
                            this._requestQ.AddFirst(ob);
                            foundItem = true;
                            break;
                        }
                    }
                }
            }

            if (foundItem)
                WakeWorker();
        }

        /// <summary>
        /// Empties only the pending lists; the request and response queues are left as they are. If
        /// the worker holds an item, it marks that item for dropping, waits for its release and
        /// then repeats until no worker item is left.
        /// </summary>
        internal void Clear()
        {
            for (; ; )
            {
                bool needsWaiting = false;

                lock (qLock)
                {
                    foreach (LinkedList<ObjectBase> q in _pendingQueues)
                    {
                        q.Clear();
                    }
                }

                if (_workerItem != null)
                {
                    needsWaiting = true;
                    lock (qLock)
                    {
                        _pendingFor = _workerItem;
                    }
                    if (_pendingFor != null)
                        _removeEvent.WaitOne();
                }
                if (!needsWaiting)
                    break;
            }
        }

        /// <summary>
        /// Setting _shutdown first makes WaitForWorkerItem end its loop and QueueEfxAction refuse
        /// new work. The final Join uses whatever remains of the time limit, but never less than
        /// one second: with a 5 second limit and 2 seconds already spent it waits about 3 seconds,
        /// and with 4.5 spent it waits 1.
        /// </summary>
        internal void Shutdown(TimeSpan ms)
        {
            DateTime giveUpTime;

            giveUpTime = DateTime.Now.Add(ms);

            _shutdown = true;
            Clear();

            _workerEvent.Set();
            _shutdownEvent.WaitOne(ms, false);
            Clear();

            if (giveUpTime < (DateTime.Now.Add(new TimeSpan(0, 0, 1))))
                ms = new TimeSpan(0, 0, 1);
            else
                ms = giveUpTime.Subtract(DateTime.Now);
            _worker.Join(ms);
        }

        /// <summary>
        /// A callback is accepted only when the slot is empty; while an earlier one is still
        /// pending, the new one is dropped and the worker is not signalled.
        /// </summary>
        internal void ScheduleCallback(MethodInvoker callback)
        {
            if (Interlocked.CompareExchange<MethodInvoker>(ref _enumCallback, callback, null) == null)
                _workerEvent.Set();
        }

        internal bool CanInvoke
        {
            get { return _canInvoke; }
            set { _canInvoke = value; }
        }

        // This is a delegate call specified
        // for when processing for items of
        // type Group is required.
        internal MethodInvoker Enumerator
        {
            get { return _groupsUpdate; }
            set { _groupsUpdate = value; }
        }
    }
}
