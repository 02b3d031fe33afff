/*
 * Base of the records that a message carries as one parameter.
 */
namespace GameProtocol.Protocol
{
    public class MessageParameter
    {
        public MessageParameter()
        {
        }
    }
}
