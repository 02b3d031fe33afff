/*
 * The error code of a response as the event controllers (free coins, lucky day, missions) read it:
 * every response carries ErrorCode (key 3), and 0 means the request went through.
 */
namespace Model.Listener
{
    public enum ErrorResponse
    {
        Success = 0
    }
}
