/*
 * Holds one static subscriber list shared by every caller. Publish prunes destroyed Unity objects,
 * then walks a snapshot and calls Handle through reflection for each IHandle<T> whose T accepts
 * the message's type. A subscriber implementing IHandle<object> and IHandle<Foo> receives a Foo
 * message twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Events
{
    /// <summary>
    /// The game's message bus: a subscriber receives every published message assignable to a T of
    /// an IHandle&lt;T&gt; it implements. Destroyed Unity objects are dropped.
    /// </summary>
    public static class EventAggregator
    {
        private static readonly List<object> Subscribers = new List<object>();

        public static void Subscribe(object subscriber)
        {
            // Subscribers are matched by reference, so subscribing the same object again adds
            // nothing.
            if (!Subscribers.Any(s => ReferenceEquals(s, subscriber))) Subscribers.Add(subscriber);
        }

        public static void Publish(object message)
        {
            Subscribers.RemoveAll(IsDestroyed);
            Type messageType = message.GetType();
            // The loop runs over a copy, so a handler that subscribes during a publish does not
            // break the loop; the new subscriber is first called on the next Publish.
            foreach (object subscriber in Subscribers.ToArray())
            {
                foreach (Type t in HandledTypes(subscriber).Where(t => t.IsAssignableFrom(messageType)))
                {
                    // A handler earlier in this publish may have destroyed it.
                    if (IsDestroyed(subscriber)) break;
                    try
                    {
                        typeof(IHandle<>).MakeGenericType(t).GetMethod("Handle").Invoke(subscriber, new[] { message });
                    }
                    catch (TargetInvocationException e)
                    {
                        // Rethrows the handler's own exception with its stack trace; later
                        // subscribers do not get this message.
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
        }

        private static IEnumerable<Type> HandledTypes(object subscriber)
        {
            return subscriber.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandle<>))
                .Select(i => i.GetGenericArguments()[0]);
        }

        private static bool IsDestroyed(object subscriber)
        {
            // Unity's == reports destroyed objects as null; plain C# objects never count as
            // destroyed.
            return subscriber is UnityEngine.Object o && o == null;
        }
    }
}
