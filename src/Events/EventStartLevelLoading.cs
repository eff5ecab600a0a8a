/*
 * Message type with no fields; only its type carries meaning.
 */
using System.Diagnostics.CodeAnalysis;

namespace Events
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class EventStartLevelLoading
    {
    }
}
