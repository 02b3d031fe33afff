/*
 * Time units of the Xoc Dia table's messages. BettingController gives every duration in
 * milliseconds: announcement times (which the view divides by 1000 for seconds), the countdown, and
 * Monitor.Wait timeouts. SECOND is an int so that durations such as "5 * GameMessage.SECOND" or
 * "TableConfig.Times.PhaseEnd * GameMessage.SECOND / 2" stay ints for the int parameters; 2L * SECOND
 * gives a long where a long is wanted.
 */
namespace Controller
{
    public static class GameMessage
    {
        /// <summary>
        /// One second in milliseconds.
        /// </summary>
        public const int SECOND = 1000;
    }
}
