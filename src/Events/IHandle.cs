namespace Events
{
    public interface IHandle { }

    /// <summary>
    /// Marker interface for automatic subscriptions to messages on the bus.
    /// </summary>
    /// <typeparam name="TMessage">The type of message that this handler can process.</typeparam>
    public interface IHandle<TMessage> : IHandle
    {
        /// <summary>
        /// Called by the aggregator for each published message of type TMessage.
        /// </summary>
        void Handle(TMessage message);
    }
}
