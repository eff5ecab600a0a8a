using System;

namespace Events
{
    /// <summary>
    /// Defines a mechanism for passing messages between publishers and subscribers.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// Indicates if there are any handlers for a particular messageType.
        /// </summary>
        /// <param name="messageType">Type of the message.</param>
        /// <returns>True if the any handlers are registered to handle this messageType; false otherwise.</returns>
        bool HandlerExistsFor(Type messageType);

        /// <summary>
        /// Enables automatic subscription of message handlers.
        /// </summary>
        /// <param name="subscriber"></param>
        void Subscribe(object subscriber);

        /// <summary>
        /// Sends a message to any registered handlers for that message type. 
        /// </summary>
        /// <param name="message"></param>
        void Publish(object message);
    }
}
