/*
 * Message carrying one integer amount, ScoresFlying, and no other data.
 */
namespace Events.UI {
    public class EventCoinFlightToHUD {
        public int ScoresFlying;
    }
}
