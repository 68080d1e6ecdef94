/*
 * Extension methods that raise events so that one failing handler does not stop the rest. Each
 * overload takes the delegate's invocation list and builds fresh arguments for every listener. If
 * a listener belongs to an object that needs its own thread, such as a Windows Forms control, the
 * call is posted through ISynchronizeInvoke.BeginInvoke; otherwise the listener is called
 * directly. Exceptions from direct calls are written to Trace and the loop moves on to the next
 * listener. A null delegate, meaning no subscribers, makes every overload a no-op.
 */
using System;

namespace ZENVAREL
{
    public static class EventHelper
    {
        public static void Dispatch<EventArgType>(this EventHandler<EventArgType> Event, object Sender,
            Func<EventArgType> ArgumentBuilder)
            where EventArgType : EventArgs
        {
            EventHandler<EventArgType> TheEvent = Event;

            if (TheEvent != null)
            {
                // The invocation list is taken once, so subscribers added or removed while
                // handlers run do not affect this dispatch.
                var listeners = TheEvent.GetInvocationList();
                
                foreach (EventHandler<EventArgType> listener in listeners)
                {
                    // Called once per listener, so each listener gets its own arguments object.
                    // This call sits outside the try, so an exception from the builder ends the
                    // whole dispatch.
                    var Arguments = ArgumentBuilder();

                    try
                    {
                        var Target = listener.Target as System.ComponentModel.ISynchronizeInvoke;

                        if (Target != null && Target.InvokeRequired)
                        {
                            // The call is queued on the target's thread and returns at once; an
                            // exception the handler throws later never reaches the catch below.
                            Target.BeginInvoke(listener, new[] { Sender, Arguments });
                        }
                        else
                        {
                            listener(Sender, Arguments);
                        }
                    }
                    catch(Exception E)
                    {
                        // Event.GetType() logs the delegate type, not the name of the event being
                        // raised.
                        System.Diagnostics.Trace.WriteLine(string.Format("Error dispatching {0}: {1}", Event.GetType(), E.Message));
                    }
                }
            }
        }

        public static void Dispatch<TValue>(this EventHandler<EventValueArgs<TValue>> Event, object Sender,
            TValue NewValue)
        {
            EventHandler<EventValueArgs<TValue>> TheEvent = Event;

            if (TheEvent != null)
            {
                var listeners = TheEvent.GetInvocationList();

                foreach (EventHandler<EventValueArgs<TValue>> listener in listeners)
                {
                    // Every listener receives its own EventValueArgs wrapping the same NewValue.
                    var Arguments = new EventValueArgs<TValue>(NewValue);

                    var Target = listener.Target as System.ComponentModel.ISynchronizeInvoke;

                    try
                    {
                        if (Target != null && Target.InvokeRequired)
                        {
                            Target.BeginInvoke(listener, new[] { Sender, Arguments });
                        }
                        else
                        {
                            listener(Sender, Arguments);
                        }
                    }
                    catch(Exception E)
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("Error dispatching {0}: {1}", Event.GetType(), E.Message));
                    }
                }
            }
        }

        public static void Dispatch(this EventHandler Event,
            object Sender)
        {
            EventHandler TheEvent = Event;

            if (TheEvent != null)
            {
                var listeners = TheEvent.GetInvocationList();

                foreach (EventHandler listener in listeners)
                {
                    var Arguments = new EventArgs();

                    var Target = listener.Target as System.ComponentModel.ISynchronizeInvoke;

                    try
                    {
                        if (Target != null && Target.InvokeRequired)
                        {
                            Target.BeginInvoke(listener, new[] { Sender, Arguments });
                        }
                        else
                        {
                            listener(Sender, Arguments);
                        }
                    }
                    catch (Exception E)
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("Error dispatching {0}: {1}", Event.GetType(), E.Message));
                    }
                }
            }
        }

        public static void Dispatch(this System.ComponentModel.PropertyChangedEventHandler Event,
            object Sender, string strPropertyName)
        {
            if (Event != null)
            {
                var listeners = Event.GetInvocationList();

                foreach (System.ComponentModel.PropertyChangedEventHandler listener in listeners)
                {
                    // Each listener gets a new PropertyChangedEventArgs carrying the same property
                    // name; a null or empty name is passed on unchanged.
                    var Arguments = new System.ComponentModel.PropertyChangedEventArgs(strPropertyName);

                    var Target = listener.Target as System.ComponentModel.ISynchronizeInvoke;

                    try
                    {
                        if (Target != null && Target.InvokeRequired)
                        {
                            Target.BeginInvoke(listener, new[] { Sender, Arguments });
                        }
                        else
                        {
                            listener(Sender, Arguments);
                        }
                    }
                    catch (Exception E)
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("Error dispatching {0}: {1}", Event.GetType(), E.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Serves delegate types other than EventHandler, provided they take a sender and an
        /// EventArgType argument. A signature mismatch surfaces as an exception from DynamicInvoke,
        /// which is traced rather than thrown.
        /// </summary>
        public static void Dispatch<EventArgType>(this Delegate Event, object Sender,
            Func<EventArgType> ArgumentBuilder)
            where EventArgType : EventArgs
        {
            Delegate TheEvent = Event;

            if (TheEvent != null)
            {
                var listeners = TheEvent.GetInvocationList();

                foreach (Delegate listener in listeners)
                {
                    var Arguments = ArgumentBuilder();

                    var Target = listener.Target as System.ComponentModel.ISynchronizeInvoke;

                    try
                    {
                        if (Target != null && Target.InvokeRequired)
                        {
                            Target.BeginInvoke(listener, new[] { Sender, Arguments });
                        }
                        else
                        {
                            // DynamicInvoke wraps an exception thrown by the handler in
                            // TargetInvocationException, so the traced message is that wrapper's
                            // message rather than the handler's.
                            listener.DynamicInvoke(new[] { Sender, Arguments });
                        }
                    }
                    catch (Exception E)
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("Error dispatching {0}: {1}", Event.GetType(), E.Message));
                    }
                }
            }
        }
    }
}
