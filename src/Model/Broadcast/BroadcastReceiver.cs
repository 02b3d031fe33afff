/*
 * Hands each broadcast to the messengers registered for its MessageCode, in the order they were
 * added. A messenger is registered at most once per code.
 */
using System.Collections.Generic;

namespace Model.Broadcast
{
    public class BroadcastReceiver
    {
        private static readonly BroadcastReceiver instance = new BroadcastReceiver();

        private readonly Dictionary<MessageCode, List<Messenger>> messengers = new Dictionary<MessageCode, List<Messenger>>();

        public static BroadcastReceiver Instance
        {
            get { return instance; }
        }

        public void AddMessenger(MessageCode code, Messenger messenger)
        {
            lock (messengers)
            {
                if (!messengers.ContainsKey(code))
                {
                    messengers[code] = new List<Messenger>();
                }
                if (!messengers[code].Contains(messenger))
                {
                    messengers[code].Add(messenger);
                }
            }
        }

        public void RemoveMessenger(MessageCode code, Messenger messenger)
        {
            lock (messengers)
            {
                if (messengers.ContainsKey(code))
                {
                    messengers[code].Remove(messenger);
                }
            }
        }

        /// <summary>
        /// Sends the message to every messenger of the code; one that a handler removes or adds on
        /// the way is not affected until the next broadcast.
        /// </summary>
        public void Broadcast(MessageCode code, MessageType type, object msg)
        {
            Messenger[] receivers;
            lock (messengers)
            {
                if (!messengers.ContainsKey(code))
                {
                    return;
                }
                receivers = messengers[code].ToArray();
            }
            foreach (Messenger messenger in receivers)
            {
                messenger.HandleMessage(code, type, msg);
            }
        }
    }
}
