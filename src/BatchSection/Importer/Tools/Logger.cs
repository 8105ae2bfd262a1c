/*
 * Keeps named log channels, each with an in-memory event buffer that forwards events to listeners.
 * It also provides a file listener that appends events on a background thread. Channels live in a
 * static table keyed by name. GetChannel creates a channel on first request, and each new channel
 * adds Main as a listener, so events from any channel also reach Main. A logged message becomes a
 * LogEvent, which is dropped if its level exceeds the channel's level, buffered, and then pushed
 * to each listener whose own level admits it. FileLogger queues the events it receives and starts
 * a worker thread that writes them to its file and removes them from the queue.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace RevitApiDLL
{
    public class Logger : ILogDispacher, IDisposable, ILogListener
    {
        #region Fields and Properties

        bool disposedValue = false;

        /// <summary>
        /// Channel names must be unique: the constructor's Add throws on a duplicate name, which
        /// GetChannel avoids by checking first.
        /// </summary>
        private static readonly Dictionary<string, Logger> LogChannels = new Dictionary<string, Logger>();

        public string Name { get; private set; }
        public eLogLevel Level { get; set; } = eLogLevel.All;

        //MultiThread Safe List&Lock(EventList)
        protected readonly List<LogEvent> EventList = new List<LogEvent>();
        /// <summary>
        /// Once the buffer holds more than MaxEvent events, up to 100 of the oldest are removed
        /// before the next add. For example, 10001 events drop to 9901, then become 9902.
        /// </summary>
        public int MaxEvent = 10000;
        //MultiThread Safe List&Lock(Listeners)
        public readonly List<ILogListener> Listeners = new List<ILogListener>();

        /// <summary>
        /// Fields are the date in sortable "s" format, the level right-aligned to 8 characters, the
        /// source name right-aligned to 10, and the message.
        /// </summary>
        public static string LogFormat = "{0:s} | {1,8} | {2,10} | {3}";

        #endregion

        #region Constructors

        /// <summary>
        /// Open New Logger
        /// </summary>
        /// <param name="name"></param>
        /// <param name="listenTo"></param>
        /// <param name="oldEvents"></param>
        protected Logger(string name, ILogDispacher listenTo = null, bool oldEvents = false)
        {
            Name = name;

            // Registration comes before subscribing to Main. When Main itself is built, the
            // Logger.Main lookup finds the channel already in the table instead of constructing it
            // again.
            LogChannels.Add(name, this);

            if (listenTo != null)
            {
                listenTo.AddListener(this, oldEvents);
            }
            // Every channel forwards to Main. For Main itself, AddListener rejects adding itself,
            // and the start message goes into Main's own buffer.
            AddListener(Logger.Main);

            Logger.Main.Info(name + " channel Started");
        }

        protected Logger(string name, eLogLevel level, ILogDispacher listenTo = null, bool oldEvents = false) : this(
            name, listenTo, oldEvents)
        {
            // Level is set only after the chained constructor finishes, so the channel has level
            // All while that constructor runs.
            Level = level;
        }

        #endregion

        #region Static Channels

        public static Logger[] GetChannels()
        {
            lock (LogChannels)
            {
                return LogChannels.Values.ToArray();
            }
        }

        /// <summary>
        /// Main is created on first access, with level Debug.
        /// </summary>
        public static Logger Main => GetChannel("Main", eLogLevel.Debug);

        public static Logger GetChannel(string name, eLogLevel level = eLogLevel.Debug)
        {
            return GetChannel(name, level, null);
        }

        public static Logger GetChannel(Type t, eLogLevel level = eLogLevel.Debug)
        {
            return GetChannel(t.Name, level, null);
        }

        public static Logger GetChannel(string name, ILogDispacher disp)
        {
            return GetChannel(name, eLogLevel.Debug, disp);
        }

        public static Logger GetChannel(string name, eLogLevel level, ILogDispacher disp = null)
        {
            if (!LogChannels.ContainsKey(name))
            {
                new Logger(name, level, disp);
            }

            var result = LogChannels[name];

            // For a newly created channel, the constructor has already registered it with disp;
            // this second AddListener then returns false because the channel is already listed.
            if (disp != null)
            {
                disp.AddListener(result);
            }

            return result;
        }

        public static void Destroy()
        {
            // The registry is copied first so entries can be removed while looping. Each channel
            // is disposed before its name is removed.
            foreach (var n in LogChannels.Values.ToArray())
            {
                n.Dispose();
                LogChannels.Remove(n.Name);
            }
        }
        #endregion

        #region Event

        internal void NotifyListener(ILogListener listener, LogEvent ev)
        {
            // A listener receives an event only when the event's level is not above the listener's
            // own Level.
            if (listener != null && listener.Level >= ev.Level)
            {
                listener.AddEvent(ev);
            }
        }

        internal void NotifyListeners(ILogListener[] list, LogEvent ev)
        {
            foreach (var listener in list)
            {
                NotifyListener(listener, ev);
            }
        }

        public void NotifyListeners(LogEvent ev)
        {
            ILogListener[] list = null;
            lock (Listeners)
            {
                // Listeners are copied under the lock and called outside it, so a listener may add
                // or remove listeners while being notified.
                list = Listeners.ToArray();
            }

            NotifyListeners(list, ev);
        }

        public virtual void AddEvent(LogEvent ev)
        {
            lock (EventList)
            {
                // The level check, the trim and the forwarding all happen while holding the
                // EventList lock. This covers events logged directly and events arriving from a
                // channel this one listens to.
                if (Level < ev.Level)
                {
                    return;
                }

                if (EventList.Count > MaxEvent)
                {
                    for (int i = 0; i < 100 && EventList.Count > 0; i++)
                    {
                        EventList.RemoveAt(0);
                    }
                }

                EventList.Add(ev);
                NotifyListeners(ev);
            }
        }

        protected bool RemoveEvent(LogEvent ev)
        {
            lock (EventList)
            {
                return EventList.Remove(ev);
            }
        }

        #endregion

        #region Listeners

        /// <summary>
        /// Returns false if item is already a listener here or anywhere down the listener tree,
        /// found by recursing into listeners that are dispatchers themselves.
        /// </summary>
        public bool CheckListenerBeforeAdd(ILogListener item)
        {
            lock (Listeners)
            {
                foreach (var l in Listeners)
                {
                    if (l == item)
                    {
                        return false;
                    }

                    if (l is ILogDispacher)
                    {
                        var d = l as ILogDispacher;
                        if (!d.CheckListenerBeforeAdd(item))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        public bool AddListener(ILogListener item, bool oldEvent = false)
        {
            if (item == null)
            {
                return false;
            }

            if (this == item)
            {
                return false;
            }

            lock (Listeners)
            {
                if (Listeners.Contains(item))
                {
                    return false;
                }

                // Before adding a dispatcher, the code checks that this channel is not already
                // reachable from it; otherwise forwarding would loop, e.g. A to B to A.
                if (item is ILogDispacher)
                {
                    var d = item as ILogDispacher;
                    if (!d.CheckListenerBeforeAdd(this))
                    {
                        return false;
                    }
                }

                Listeners.Add(item);

                // With oldEvent, the buffered events are replayed to the new listener, filtered by
                // its level, while the Listeners lock is held.
                if (oldEvent)
                {
                    foreach (var logEvent in EventList.ToArray())
                    {
                        NotifyListener(item, logEvent);
                    }
                }
            }

            return true;
        }

        public bool RemoveListener(ILogListener item)
        {
            lock (Listeners)
            {
                return Listeners.Remove(item);
            }
        }

        #endregion

        #region Message Handler

        public void Info(string message)
        {
            Event(eLogLevel.Info, message);
        }

        public void Warning(string message)
        {
            Event(eLogLevel.Warning, message);
        }

        public void Exception(string message, Exception ex)
        {
            // Exceptions are logged at Critical level, with ex.ToString(), which includes the
            // exception type and stack trace, appended to the message.
            Critical(message + " Exception: " + ex.ToString());
        }

        public void Critical(string message)
        {
            Event(eLogLevel.Critical, message);
        }

        public void Debug(string message)
        {
            Event(eLogLevel.Debug, message);
        }

        #endregion

        public IEnumerable<LogEvent> GetEvents()
        {
            foreach (var ev in ToArray())
            {
                yield return ev;
            }
        }

        public LogEvent[] ToArray()
        {
            lock (EventList)
            {
                return EventList.ToArray();
            }
        }

        public void Event(eLogLevel level, string message)
        {
            try
            {
                // Any exception raised while recording or forwarding is swallowed, so a logging
                // call never throws to its caller.
                AddEvent(new LogEvent(this, level, message));
            }
            catch
            {
            }
        }

        public bool isDisposed
        {
            get { return disposedValue; }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The channel first detaches itself from every channel. It then logs "Channel
                // Stopped" while its listeners, including Main, are still attached, and finally
                // drops those listeners. The nested lock is re-entrant on the same thread.
                if (disposing)
                {
                    foreach (var chl in GetChannels())
                    {
                        chl.RemoveListener(this);
                    }

                    Info("Channel Stopped");

                    lock (Listeners)
                    {
                        foreach (var lst in Listeners.ToArray())
                        {
                            RemoveListener(lst);
                        }
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    public class LogEvent
    {
        public Logger Source { get; private set; }
        public eLogLevel Level { get; private set; }
        public string Message { get; private set; }

        /// <summary>
        /// The timestamp is local time, taken when the event is created rather than when it is
        /// written.
        /// </summary>
        public readonly DateTime Date = DateTime.Now;

        internal LogEvent(Logger source, eLogLevel level, string message)
        {
            Source = source;
            Level = level;
            Message = message;
        }

        public override string ToString()
        {
            // Formats with the shared LogFormat, so changing that static field changes the text of
            // every event, including the lines FileLogger writes.
            return string.Format(Logger.LogFormat, Date, Level, Source.Name, Message);
        }
    }

    public class FileLogger : ILogListener, IDisposable
    {
        private string FileName;
        private List<LogEvent> EventList = new List<LogEvent>();
        private Thread myThread;
        private bool disposedValue;

        public eLogLevel Level { get; set; } = eLogLevel.All;

        public FileLogger(string filename, params ILogDispacher[] disp)
        {
            FileName = filename;

            // With no dispatchers given, the file logger listens only to Main, which receives
            // every channel's events.
            if (disp.Length == 0)
            {
                Logger.Main.AddListener(this);
                return;
            }

            foreach (var d in disp)
            {
                d.AddListener(this);
            }
        }

        /// <summary>
        /// MethodImplOptions.Synchronized locks on the instance itself, which is a different lock
        /// from the one on EventList.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected bool RemoveEvent(LogEvent ev)
        {
            return EventList.Remove(ev);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddEvent(LogEvent ev)
        {
            // After disposal, the logger unsubscribes from the event's source when the next event
            // arrives and records nothing.
            if (isDisposed)
            {
                ev.Source.RemoveListener(this);
                return;
            }

            if (Level < ev.Level)
            {
                return;
            }

            // Same trimming as the channel buffer: above 10000 queued events, up to 100 of the
            // oldest are dropped.
            if (EventList.Count > 10000)
            {
                for (int i = 0; i < 100 && EventList.Count > 0; i++)
                {
                    EventList.RemoveAt(0);
                }
            }

            lock (EventList)
            {
                EventList.Add(ev);
                // A worker starts only if none is running; DoWork clears myThread under the same
                // lock when it ends, so a later event starts a new one.
                if (myThread == null)
                {
                    myThread = new Thread(DoWork);
                    myThread.Start();
                }
            }
        }

        public void DoWork()
        {
            try
            {
                // The worker runs at most 100 passes, stopping early once the queue is empty. Each
                // pass copies the queue, opens the file in append mode, and writes and removes
                // each copied event.
                for (int i = 0; i < 100 && EventList.Count > 0; i++)
                {
                    LogEvent[] list;
                    lock (EventList)
                        list = EventList.ToArray();

                    using (TextWriter tw = new StreamWriter(FileName, true))
                    {
                        foreach (var ev in list)
                        {
                            if (ev != null)
                            {
                                tw.WriteLine(ev.ToString());
                                RemoveEvent(ev);
                            }
                        }

                        tw.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                // On a write failure, the worker shows a message box and disposes the logger, so
                // events that arrive later unsubscribe it from their source.
                MessageBox.Show("Logger:" + FileName + " Exception:" + ex, "Logger terminated!", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Dispose();
            }
            finally
            {
                lock (EventList)
                { 
                    myThread = null;
                }
            }
        }

        #region IDisposable Support

        public bool isDisposed
        {
            get { return disposedValue; }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (var chl in Logger.GetChannels())
                    {
                        chl.RemoveListener(this);
                    }

                    // Waits up to one second for a running worker, then discards any events still
                    // queued.
                    lock (EventList)
                    {
                        if (myThread != null)
                            myThread.Join(1000);
                    }

                    EventList.Clear();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        public void Close()
        {
            // Close is the same as Dispose.
            Dispose();
        }
    }
}
