/*
 * Send options of a message. The client sends every message the same way, so it carries no
 * members.
 */
namespace GameProtocol.Protocol
{
    public class SendParameters
    {
        public SendParameters()
        {
        }
    }
}
