/*
 * Waits for the response to one request. Its hash code goes out as the request's SenderId, and
 * NetworkConnector hands the response that carries the same SenderId to its callback.
 */
using System.Collections.Generic;

namespace Model.Listener
{
    public class DataListener
    {
        private readonly HandleResponse callback;

        public DataListener(HandleResponse callback)
        {
            this.callback = callback;
        }

        public void OnResponse(string CodeRun, Dictionary<byte, object> Data)
        {
            callback(CodeRun, Data);
        }
    }
}
