/*
 * Empty class with only a parameterless constructor.
 */
namespace Photon.SocketServer
{
    /// <summary>
    /// Fake OperationRequest for client side consistency.
    /// </summary>
    public class OperationRequest
    {
        public OperationRequest()
        {

        }
    }
}
