/*
 * Keeps a locked list of listeners and, when a subclass calls Notify, passes itself to each
 * listener's Update. ResolutionChangeNotifier is the one shared instance of such a notifier, and
 * it calls Notify whenever the system reports changed display settings.
 */
using System.Collections.Generic;

namespace Utils.Calibration
{
    /// <summary>
    /// Listener of a Notifier
    /// </summary>
    public interface INotificationListener
    {
        void Update(Notifier args);
    }

    /// <summary>
    /// Tells its attached listeners of a change
    /// </summary>
    public abstract class Notifier
    {
        private readonly List<INotificationListener> Listeners = new List<INotificationListener>();

        public void Attach(INotificationListener listener)
        {
            lock (Listeners)
            {
                // A listener that is already attached is skipped, so it gets one Update per
                // Notify.
                if (!Listeners.Contains(listener))
                    Listeners.Add(listener);
            }
        }

        public void Detach(INotificationListener listener)
        {
            lock (Listeners)
            {
                Listeners.Remove(listener);
            }
        }

        public bool IsAttached(INotificationListener listener)
        {
            lock (Listeners)
            {
                return Listeners.Contains(listener);
            }
        }

        protected void Notify()
        {
            INotificationListener[] listeners;
            lock (Listeners)
            {
                // The list is copied under the lock and listeners are called outside it, so an
                // Update that attaches or detaches changes the live list, not the one being
                // walked.
                listeners = Listeners.ToArray();
            }
            foreach (INotificationListener listener in listeners)
                listener.Update(this);
        }
    }

    /// <summary>
    /// Tells its listeners when the screen resolution changes
    /// </summary>
    public class ResolutionChangeNotifier : Notifier
    {
        private static readonly ResolutionChangeNotifier _Instance = new ResolutionChangeNotifier();

        private ResolutionChangeNotifier()
        {
            // This subscription runs once, when the static instance is built.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += (sender, e) => Notify();
        }

        public static ResolutionChangeNotifier Instance
        {
            get { return _Instance; }
        }
    }
}
