/*
 * The error code of a response (ResponseBase.ErrorCode, key 3) as BettingController reads it for the
 * Xoc Dia table's answers: NO_ERROR, 0, means the request went through, anything else carries the
 * server's message in ErrorMsg.
 */
namespace GameProtocol.Type
{
    public enum ErrorCode
    {
        NO_ERROR = 0
    }
}
