/*
 * Message type with no fields; only its type carries meaning.
 */
namespace Events.UI {
    public class EventHitQuitButton {
    }
}
