/*
 * The server's protocol handle. Only the server-side message constructors name it, and the client
 * never calls them, so it carries no members.
 */
namespace Photon.SocketServer
{
    public interface IRpcProtocol
    {
    }
}
