using System.Collections;
using System.Collections.Generic;
using Model.Broadcast;
using Model.Object;
using GameProtocol;
using Model.Interface;
using Model.Invoker;
using Utilities;

namespace Controller
{
	public class UIController : Messenger, IController
	{
		private readonly string TAG = "UIController";

		protected IView View;
        protected bool isdestroyed;

		//Event Handler
        /// <summary>
        /// Store all event handlers which register release.
        /// </summary>
        private Dictionary<string, EventHandler> EHandler = new Dictionary<string, EventHandler>();
		//End event handler.

        public UIController()
        {
        }
		
        /// <summary>
        /// Called when starts.
        /// </summary>
        /// <param name="view">View.</param>
        public virtual void StartController(IView view)
        {
            View = view;
            isdestroyed = false;
            RegisterEventHandlers();
        }

        #region Event Handler

        /// <summary>
        /// Register event handlers (V-O-C).
        /// Derived controller should override this method to register correctly.
        /// </summary>
        protected virtual void RegisterEventHandlers()
        {
            RegisterEventHandler(OnDestroy);
        }

        /// <summary>
        /// Register an event handler (map 1-1 with another method).
        /// </summary>
        /// <param name="handler">Handler.</param>
        protected void RegisterEventHandler(EventHandler handler)
        {
            EHandler.Add(handler.Method.Name, handler);
        }

        /// <summary>
        /// Handles the event from view script (Game Object).
        /// </summary>
        /// <param name="methob">Methob name.</param>
        /// <param name="param">Parameter.</param>
        public void OnHandleEvent(string methob, Dictionary<string, object> param)
        {
            if (EHandler.ContainsKey(methob))
            {
                EventHandler _eh = EHandler[methob];
                _eh(param);
            }
            else
            {
                Logger.LogError(TAG, "OnHandleEvent has not register EventHandler: " + methob);
            }
        }
        #endregion

        #region Run on thread
        /// <summary>
        /// Runs the on main thread.
        /// </summary>
        /// <param name="ienu">Routine.</param>
        protected void RunOnMainThread(IEnumerator ienu)
        {
            Model.Helper.MonoBehaviourHelper.Instance.ExecuteIEnumerator(ienu);
        }

        /// <summary>
        /// Runs IEnumerator on ViewScript (View Controller).
        /// </summary>
        /// <param name="ienu">Ienumerator.</param>
        /// <param name="onEnd">On end.</param>
        protected void RunOnViewScriptThread(IEnumerator ienu, bool sequently, OnIEnumeratorEnd onEnd)
        {
            IEnumeratorS _ienumerator = new IEnumeratorS(ienu, onEnd);
            Dictionary<string, object> _param = new Dictionary<string, object>();
            _param.Add("ienumerator", _ienumerator);
            _param.Add("seq_exe", sequently);
            View.OnUpdateUI("RunViewScript", _param);
        }
        #endregion

        #region Network GamePush
        public virtual void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
        }
        #endregion

        #region Messenger ~ Broadcast Methods

        public virtual void RegisterMessenger()
        {
            BroadcastReceiver.Instance.AddMessenger(MessageCode.NETWORK, this);
        }

        public virtual void RemoveMessenger()
        {
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.NETWORK, this);
        }

        public void RegisterPushController(string RequestCode, UIController controller)
        {
            PushInvoker.Instance.RegisterController(RequestCode, controller);
        }

        public void RemovePushController(string RequestCode, UIController controller)
        {
            PushInvoker.Instance.UnRegisterController(RequestCode, controller);
        }
        #endregion

        #region Handle Messages From Broadcast Class

        /// <summary>
        /// All broadcast messages will send to this method.
        /// Override this method to handle other message types.
        /// </summary>
        /// <param name="Code">Code.</param>
        /// <param name="Type">Type.</param>
        /// <param name="Msg">Message.</param>
        public void HandleMessage(MessageCode Code, MessageType Type, object Msg)
        {
            switch (Code)
            {
                //Handle network's broadcast messages.
                case MessageCode.NETWORK:
                    HandleNetworkMessage (Type, Msg);
                    break;
                //Handle application's broadcast messages.
                case MessageCode.APP:
                    HandleAppMessage (Type, Msg);
                    break;
            }
        }

        /// <summary>
        /// Handles the network message.
        /// </summary>
        /// <param name="Type">Type.</param>
        /// <param name="Msg">Message.</param>
        public virtual void HandleNetworkMessage (MessageType Type, object Msg)
        {
            
        }

        /// <summary>
        /// Handles the app message.
        /// </summary>
        /// <param name="Type">Type.</param>
        /// <param name="Msg">Message.</param>
        public virtual void HandleAppMessage (MessageType Type, object Msg)
        {
            
        }

        public IEnumerator RemoveMessengerIE(MessageCode code)
        {
            BroadcastReceiver.Instance.RemoveMessenger(code, this);
            yield return null;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets whether the controller is destroyed (thread safe).
        /// </summary>
        public bool IsDestroyed
        {
            get
            {
                lock (this)
                {
                    return isdestroyed;
                }
            }
            set
            {
                lock (this)
                {
                    isdestroyed = value;
                }
            }
        }
        #endregion


        #region Receive unity's execute methods
        public virtual void OnDestroy(Dictionary<string, object> param)
        {
            lock (this)
            {
                isdestroyed = true;
            }
        }
        #endregion
    }
}
