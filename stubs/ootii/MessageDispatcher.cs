// Stand-in for ootii's message dispatcher (com.ootii.Messages): listeners by message type, sent
// at once or after a delay in scaled time on the engine stand-in's frame clock.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.ootii.Messages
{
    public interface IMessage
    {
        string Type { get; }
        object Sender { get; }
        object Data { get; }
    }

    public delegate void MessageHandler(IMessage message);

    public static class MessageDispatcher
    {
        class Message : IMessage
        {
            public string Type { get; set; }
            public object Sender { get; set; }
            public object Data { get; set; }
            public float Delay;
        }

        static readonly Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();
        static readonly List<Message> delayed = new List<Message>();

        internal static void Reset() { listeners.Clear(); delayed.Clear(); Engine.updaters.Remove(Tick); }

        /// <summary>
        /// The immediate flag is ignored, and handlers are added or removed at once; ootii defers
        /// non-immediate listener changes to its next update.
        /// </summary>
        public static void AddListener(string messageType, MessageHandler handler, bool immediate = false)
        {
            if (!listeners.TryGetValue(messageType, out List<MessageHandler> list)) listeners[messageType] = list = new List<MessageHandler>();
            list.Add(handler);
        }

        public static void RemoveListener(string messageType, MessageHandler handler, bool immediate = false)
        {
            if (listeners.TryGetValue(messageType, out List<MessageHandler> list)) list.Remove(handler);
        }

        public static void SendMessage(string messageType) => SendMessage(null, messageType, null, 0f);

        public static void SendMessage(object sender, string messageType, object data, float delay)
        {
            Message message = new Message { Type = messageType, Sender = sender, Data = data, Delay = delay };
            if (delay > 0)
            {
                if (!Engine.updaters.Contains(Tick)) Engine.updaters.Add(Tick);
                delayed.Add(message);
                return;
            }
            Dispatch(message);
        }

        static void Dispatch(Message message)
        {
            if (!listeners.TryGetValue(message.Type, out List<MessageHandler> list)) return;
            foreach (MessageHandler handler in list.ToList())
                if (list.Contains(handler)) handler(message);
        }

        static void Tick()
        {
            foreach (Message message in delayed.ToList())
            {
                message.Delay -= Time.deltaTime;
                if (message.Delay > 0) continue;
                delayed.Remove(message);
                Dispatch(message);
            }
        }
    }
}
