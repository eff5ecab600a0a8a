/*
 * Field-less message that StateWelcome publishes when its loading coroutine starts.
 */
using System.Diagnostics.CodeAnalysis;

namespace Events
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class EventStartLoading
    {
    }
}
