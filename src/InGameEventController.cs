/*
 * Asks the game server for the list of in-game events and claims one of them, then passes the
 * results back to the view. GME20 sends the event-list request and picks a normal or silent
 * response handler from the "silent" flag it is given. GME21 sends a claim for one event id, and a
 * successful claim triggers a silent GME20 reload. Every handler turns a non-zero error code, or
 * any exception while parsing or handling the response, into a "ShowNotify" update that carries a
 * message. The view reaches GME20 and GME21 by name through OnHandleEvent after StartController
 * has registered them.
 */
using Controller;
using Model;
using Model.Helper;
using Model.Listener;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller paired with InGameEventScript, which creates it in Start and passes itself in as the
/// view.
/// </summary>
public class InGameEventController : UIController
{
    public InGameEventController()
        : base()
    {

    }

    /// <summary>
    /// The base class sets up the view first, so View can be used by the response handlers. After
    /// that both request methods are registered, and the view calls them by their names, "GME20"
    /// and "GME21".
    /// </summary>
    public override void StartController(Model.Interface.IView view)
    {
        base.StartController(view);

        RegisterEventHandler(this.GME20);
        RegisterEventHandler(this.GME21);
    }

    #region HANDLE EVENT
    public override void HandlePush(string coderun, Dictionary<byte, object> Data)
    {
        if (coderun.Equals("LGI-1"))
        {
        }
    }
    #endregion

    private void GME20(Dictionary<string, object> param)
    {
        DataListener listener;
        // Unboxes the flag, so the caller must put a bool under "silent". A missing key throws
        // KeyNotFoundException and a null value throws NullReferenceException.
        bool silent = (bool)param["silent"];
        if (!silent)
        {
            // The two listeners differ only in the "silent" value they forward to GME20Updater.
            // The view always applies a silent result, but applies a normal one only while its
            // panel is open.
            listener = new DataListener(GME20Response);
        }
        else
        {
            listener = new DataListener(GME20SilentResponse);
        }
        GameProtocol.GME.GME20_Request req = new GameProtocol.GME.GME20_Request();
        req.GameId = (string)DataDispatchHelper.GetData("GameId");
        // The request's sender id is the hash code of the listener object that will receive the
        // reply.
        req.SenderId = listener.GetHashCode();
        Network.NetworkConnector.SendOperation(req, listener);
    }

    /// <summary>
    /// Wraps the raw reply in GME20_Response. Parse failures and any other exception fall through
    /// to the catch block and are shown as a notification.
    /// </summary>
    private void GME20Response(string coderun, Dictionary<byte, object> data)
    {

        try
        {
            GameProtocol.GME.GME20_Response response = new GameProtocol.GME.GME20_Response(data);
            if (response.ErrorCode == 0)
            {
                foreach (GameProtocol.GME.EventInGame e in response.Events)
                {
                }

                Dictionary<string, object> evbParam = new Dictionary<string, object>();
                evbParam["gme20_response"] = response;
                evbParam["silent"] = false;
                // Passes the whole parsed response to the view, which reads it back under the key
                // "gme20_response".
                View.OnUpdateUI("GME20Updater", evbParam);
            }
            else
            {
                // On a server error the view receives only the error message, and the event list
                // stays as it was.
                Dictionary<string, object> evbParam = new Dictionary<string, object>();
                evbParam.Add("msg", response.ErrorMsg);
                View.OnUpdateUI("ShowNotify", evbParam);
            }

        }
        catch (Exception e)
        {
            // Exceptions are reported with their own Message text, in the same form as server
            // errors.
            Dictionary<string, object> evbParam = new Dictionary<string, object>();
            evbParam.Add("msg", e.Message);
            View.OnUpdateUI("ShowNotify", evbParam);
        }
    }

    /// <summary>
    /// Same as GME20Response, except that "silent" is set to true. With that flag the view only
    /// refreshes the countdown item, the shake state and the reach badge.
    /// </summary>
    private void GME20SilentResponse(string coderun, Dictionary<byte, object> data)
    {

        try
        {
            GameProtocol.GME.GME20_Response response = new GameProtocol.GME.GME20_Response(data);
            if (response.ErrorCode == 0)
            {
                foreach (GameProtocol.GME.EventInGame e in response.Events)
                {
                }

                Dictionary<string, object> evbParam = new Dictionary<string, object>();
                evbParam["gme20_response"] = response;
                evbParam["silent"] = true;
                View.OnUpdateUI("GME20Updater", evbParam);
            }
            else
            {
                Dictionary<string, object> evbParam = new Dictionary<string, object>();
                evbParam.Add("msg", response.ErrorMsg);
                View.OnUpdateUI("ShowNotify", evbParam);
            }

        }
        catch (Exception e)
        {
            Dictionary<string, object> evbParam = new Dictionary<string, object>();
            evbParam.Add("msg", e.Message);
            View.OnUpdateUI("ShowNotify", evbParam);
        }
    }

    private void GME21(Dictionary<string, object> param)
    {
        // The caller must supply the event id as a string under "eid". InGameEventScript sends
        // "EIG01" here.
        string eid = (string)param["eid"];

        DataListener listener = new DataListener(GME21Response);
        GameProtocol.GME.GME21_Request req = new GameProtocol.GME.GME21_Request();
        req.EventId = eid;
        req.GameId = (string)DataDispatchHelper.GetData("GameId");
        req.SenderId = listener.GetHashCode();
        Network.NetworkConnector.SendOperation(req, listener);
    }

    /// <summary>
    /// When a claim succeeds, the reward is shown first and then the event list is refreshed
    /// silently.
    /// </summary>
    private void GME21Response(string coderun, Dictionary<byte, object> data)
    {

        try
        {
            GameProtocol.GME.GME21_Response response = new GameProtocol.GME.GME21_Response(data);
            if (response.ErrorCode == 0)
            {
                Dictionary<string, object> evbParam = new Dictionary<string, object>();
                evbParam["bonus"] = response.Bonus;
                evbParam["duration"] = response.Duration;
                evbParam["msg"] = response.Message;
                evbParam["cash"] = response.Cash;
                // Sends the reward values as boxed long, int, long and string. GME21UpdaterIE
                // unboxes them with exactly these types.
                View.OnUpdateUI("GME21Updater", evbParam);
                // Reuses the same dictionary as the GME20 parameter. GME20 reads only "silent", so
                // the reward keys are ignored, and the reload updates reach states without needing
                // the panel to be open.
                evbParam["silent"] = true;
                GME20(evbParam);
            }
            else
            {
                Dictionary<string, object> evbParam = new Dictionary<string, object>();
                evbParam.Add("msg", response.ErrorMsg);
                View.OnUpdateUI("ShowNotify", evbParam);
            }

        }
        catch (Exception e)
        {
            Dictionary<string, object> evbParam = new Dictionary<string, object>();
            evbParam.Add("msg", e.Message);
            View.OnUpdateUI("ShowNotify", evbParam);
        }
    }

    /// <summary>
    /// The base class does its teardown first, and then this controller is removed from push
    /// handling under the SBI request code.
    /// </summary>
    public override void OnDestroy(Dictionary<string, object> param)
    {
        base.OnDestroy(param);
        RemovePushController(GameConfig.RequestCode.SBI, this);
    }
}
