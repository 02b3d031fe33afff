/*
 * Drives startup: it sets up the client and language helpers, starts the network, and once the
 * network broadcasts Ready it sends a UDT0 request describing the client build and device. Each
 * request is sent with a new DataListener whose callback is the next handler, so each response
 * method logs the parsed reply and then starts the following request, forming a chain. The UDT0
 * reply leads to an LGI0 login with fixed credentials. A separate chain runs ACC0, PAY1, CMN1,
 * PAY2 and LGI1, and the PAY2 and LGI1 handlers send UDT0 again. Parsed responses are only logged
 * and no field is passed on to the view.
 */
using System;
using System.Collections.Generic;
using GameProtocol;
using GameProtocol.ACC;
using GameProtocol.CMN;
using GameProtocol.LGI;
using GameProtocol.PAY;
using GameProtocol.UDT;
using Model.Broadcast;
using Model.Helper;
using Model.Interface;
using Model.Listener;
using Network;
using Utilities;

namespace Controller
{
    public class LoadingController : SceneController
    {
        public static readonly string TAG = "LoadingController: ";

        public LoadingController()
        {
            
        }

        public override void StartController(IView view)
        {
            // The base call registers this controller for network broadcasts. Both helpers are set
            // up before StartNetwork, so they have run before a Ready message can lead
            // SendClientInfo to read their values.
            base.StartController(view);
            ClientHelper.InitHelper();
            LangHelper.InitHelper();
            RegisterPhotonObject();

            NetworkConnector.StartNetwork();
        }

        #region Photon Object

        private void RegisterPhotonObject()
        {
            
        }
        #endregion

        /// <summary>
        /// This override does not call the base, so SceneController's Disconnect, Death,
        /// Reconnected and LostSession handling does not run for this controller, and only Ready is
        /// acted on.
        /// </summary>
        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            Logger.Log(TAG, "HandleNetworkMessage: type = " + Type);
            switch (Type)
            {
                case MessageType.Ready:
                    SendClientInfo();
                break;
            }
        }

        private void SendClientInfo()
        {
            DataListener _listener = new DataListener(UDT0HandleResponse);
            // Version, channel and language come from the software and language helpers, and the
            // remaining fields are device and cell-network values from ClientHelper.HardWare.
            // SenderId is the listener's hash code, as in every request in this class.
            UDT0_Request _request = new UDT0_Request
            {
                Version = ClientHelper.SoftWare.VERSION,
                Channel = ClientHelper.SoftWare.CHANNEL,
                Language = LangHelper.LANG,

                CellId = ClientHelper.HardWare.CELLID,
                DeviceName = ClientHelper.HardWare.DEVICE,
                Imei = ClientHelper.HardWare.IMEI,
                Lac = ClientHelper.HardWare.LAC,
                MacAddr = ClientHelper.HardWare.MACADDRESS,
                Mcc = ClientHelper.HardWare.MCC,
                Mnc = ClientHelper.HardWare.MNC,
                Platform = ClientHelper.HardWare.PLATFORM,

                SenderId = _listener.GetHashCode()
            };
            NetworkConnector.SendOperation(_request, _listener);
        }


        #region Response Operation
        //UDT0Handler
        private void UDT0HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response UDT0");
            // A parse failure is only logged, and control still falls through, so the LGI0 login
            // is sent either way.
            try
            {
                UDT0_Response _response = new UDT0_Response(data);
                Logger.Log(TAG, "Response UDT0: " + _response.CodeRun);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            //Send login request when response UDT0.
            DataListener _listener = new DataListener(LGI0HandleResponse);

            // The login uses fixed literal credentials, not values from ClientHelper.UserInfo.
            LGI0_Request _request = new LGI0_Request
            {
                Username = "player01",
                Password = "<PASSWORD>",

                SenderId = _listener.GetHashCode()
            };
            NetworkConnector.SendOperation(_request, _listener);
        }

        //LGI0Handler
        private void LGI0HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response LGI0");
            // This handler sends nothing, so it ends the UDT0-then-LGI0 chain.
            try
            {
                LGI0_Response _response = new LGI0_Response(data);
                Logger.Log(TAG, "Response LGI0: " + _response.CodeRun);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        //ACC0Handler
        private void ACC0HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response ACC0");
            try
            {
                ACC0_Response _response = new ACC0_Response(data);
                Logger.Log(TAG, "Response ACC0: " + _response.CodeRun);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            //Send request on response ACC0.
            DataListener _listener = new DataListener(PAY1HandleResponse);
            // PAY1 carries no field besides SenderId, and its reply goes to PAY1HandleResponse,
            // which continues with CMN1.
            PAY1_Request _request = new PAY1_Request
            {
                SenderId = _listener.GetHashCode()
            };
            NetworkConnector.SendOperation(_request, _listener);
        }

        //PAY1Handler
        private void PAY1HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PAY1");
            try
            {
                PAY1_Response _response = new PAY1_Response(data);
                Logger.Log(TAG, "Response PAY1: " + _response.CodeRun);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            //Send request on response PAY1.
            DataListener _listener = new DataListener(CMN1HandleResponse);
            CMN1_Request _request = new CMN1_Request
            {
                SenderId = _listener.GetHashCode()
            };
            NetworkConnector.SendOperation(_request, _listener);
        }

        //CMN1Handler
        private void CMN1HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response CMN1");
            try
            {
                CMN1_Response _response = new CMN1_Response(data);
                Logger.Log(TAG, "Response CMN1: " + _response.CodeRun);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            //Send request on response CMN1.
            DataListener _listener = new DataListener(PAY2HandleResponse);
            // Sends a fixed provider Id with Type 1, and the reply goes to PAY2HandleResponse.
            PAY2_Request _request = new PAY2_Request
            {
                Id = "Viettel",
                Type = 1,
                SenderId = _listener.GetHashCode()
            };
            NetworkConnector.SendOperation(_request, _listener);
        }

        //PAY2Handler
        private void PAY2HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PAY2");
            try
            {
                PAY2_Response _response = new PAY2_Response(data);
                Logger.Log(TAG, "Response PAY2: " + _response.CodeRun);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            //Send request on response PAY2.
            DataListener _listener = new DataListener(LGI1HandleResponse);
            LGI1_Request _request = new LGI1_Request
            {
                SenderId = _listener.GetHashCode()
            };
            // LGI1 is sent, and SendClientInfo then starts a new UDT0 round without waiting for
            // the LGI1 reply; that UDT0 reply sends another LGI0 login.
            NetworkConnector.SendOperation(_request, _listener);

            SendClientInfo();
        }

        //LGI1Handler
        private void LGI1HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response LGI1");
            try
            {
                LGI1_Response _response = new LGI1_Response(data);
                Logger.Log(TAG, "Response LGI1: " + _response.CodeRun);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            // Each LGI1 reply starts another UDT0 round, which in turn sends LGI0 again.
            SendClientInfo();
        }
        #endregion

        /// <summary>
        /// This override is empty, so app broadcasts that reach this controller are ignored.
        /// </summary>
        public override void HandleAppMessage(MessageType Type, object Msg)
        {
		}
    }
}
