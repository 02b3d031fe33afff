/*
 * Routes each push from the server to the controllers registered for the request code its
 * CodeRun starts with ("XOD8" reaches those registered for "XOD").
 */
using System.Collections.Generic;
using Controller;

namespace Model.Invoker
{
    public class PushInvoker
    {
        private static readonly PushInvoker instance = new PushInvoker();

        private readonly Dictionary<string, List<UIController>> controllers = new Dictionary<string, List<UIController>>();

        public static PushInvoker Instance
        {
            get { return instance; }
        }

        public void RegisterController(string requestCode, UIController controller)
        {
            lock (controllers)
            {
                if (!controllers.ContainsKey(requestCode))
                {
                    controllers[requestCode] = new List<UIController>();
                }
                if (!controllers[requestCode].Contains(controller))
                {
                    controllers[requestCode].Add(controller);
                }
            }
        }

        public void UnRegisterController(string requestCode, UIController controller)
        {
            lock (controllers)
            {
                if (controllers.ContainsKey(requestCode))
                {
                    controllers[requestCode].Remove(controller);
                }
            }
        }

        public void Invoke(string coderun, Dictionary<byte, object> data)
        {
            List<UIController> receivers = new List<UIController>();
            lock (controllers)
            {
                foreach (KeyValuePair<string, List<UIController>> pair in controllers)
                {
                    if (coderun.StartsWith(pair.Key))
                    {
                        receivers.AddRange(pair.Value);
                    }
                }
            }
            foreach (UIController controller in receivers)
            {
                controller.HandlePush(coderun, data);
            }
        }
    }
}
