/*
 * Relays remote desktop bytes for the pre-data machine between a loopback listener and an outbound
 * connection, which goes either to the first gateway entry or straight to the machine. OpenChannel
 * builds the outbound client and then the listener. The client's OnConnected runs a three-round
 * JSON handshake, and only a "true" result starts the remote-to-local pump and raises Connected.
 * Each accepted local connection starts the local-to-remote pump, and each pump reuses its own
 * 8192-byte buffer. Both pumps end in CloseChannel, which closes both sockets and raises
 * Disconnected for any nonzero code, once per channel: the first call does the work.
 */
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;
using Zalvinor.Quamevel.Library.Properties;
using System;
using System.Text;
using System.Threading;

namespace Zalvinor.Quamevel.Control
{
    internal class PreDataSecureChannel : SyviDorChannel
    {
        /// <summary>
        /// Only DeliveryMSTSCData fills this buffer, and only DeliverySCData fills scClientByte.
        /// Each pass forwards just the first nlength bytes, so bytes left over from earlier reads
        /// are never sent.
        /// </summary>
        private readonly byte[] mstscServerByte = new byte[8192];
        private readonly byte[] scClientByte = new byte[8192];

        private SyviDorSocket sc_Client;
        private SyviDorSocket preData_Server;
        private ConnectionInfo connectionInfo = ConnectionInfo.Instance();

        readonly Type classType = typeof(PreDataSecureChannel);
        private readonly object closeObject = new object();

        public override void OpenChannel()
        {
            try
            {
                // An earlier client is closed first, so reopening does not leave the previous
                // connection open.
                sc_Client?.Close();

                // Convert.ToBoolean treats any nonzero UseGateway as true. In that case the
                // machine's own IP and port travel inside the handshake as VMIP and VMPORT instead
                // of being dialled.
                if (Convert.ToBoolean(connectionInfo.PreDataVmInfo.UseGateway))
                {
                    // Only entry 0 of the gateway list is used. An empty list or a non-numeric
                    // port throws here and comes out of the rethrow below with only its message
                    // kept.
                    sc_Client = new SC_Client(connectionInfo.PreDataVMGatewayInfo[0].ip, Convert.ToInt32(connectionInfo.PreDataVMGatewayInfo[0].port));
                }
                else
                {
                    sc_Client = new SC_Client(connectionInfo.PreDataVmInfo.IP, Convert.ToInt32(connectionInfo.PreDataVmInfo.PORT));
                }

                sc_Client.OnConnected += Sc_Client_OnConnected;

                AcceptMSTSCServer();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Code 0 closes both sockets without raising Disconnected. The "connected" handshake
        /// result uses it because that path shows its own notice. Any other code, such as -4 after
        /// a rejected handshake, reaches subscribers. Only the first call does this, so both pumps
        /// ending, or a failed read followed by the rejected result, report one disconnect.
        /// </summary>
        public override void CloseChannel(int dis_Code)
        {
            lock (closeObject)
            {
                if (IsClose)
                {
                    return;
                }

                IsClose = true;
            }

            sc_Client?.Close();
            preData_Server?.Close();

            if (dis_Code != 0)
            {
                Disconnection(dis_Code);
            }
        }

        /// <summary>
        /// Maps the handshake result to an outcome. "true" starts the pump before raising
        /// Connected. "preData" looks up who holds the machine and then closes with -10.
        /// "connected" closes silently and shows the already-connected notice. Anything else closes
        /// with -4. A socket that is not connected raises Disconnected(-3) without closing
        /// anything, and an exception, such as an account without a domain, closes with -3.
        /// </summary>
        private void Sc_Client_OnConnected(object sender)
        {
            try
            {
                if (sc_Client?.WorkSocket?.Connected == true)
                {
                    var result = HandShakeChannel();

                    if (result.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                    {
                        new Thread(DeliverySCData) { IsBackground = true }.Start();
                        Connected();
                    }
                    else if (result.Equals("preData", StringComparison.CurrentCultureIgnoreCase))
                    {
                        GetExSmartAUserStatus();
                        CloseChannel(-10);
                    }
                    else if (result.Equals("connected", StringComparison.CurrentCultureIgnoreCase))
                    {
                        CloseChannel(0);
                        ExecuteForm.Run_InfoForm(Resources.Already_Connected);
                    }
                    else
                    {
                        CloseChannel(-4);
                    }
                }
                else
                {
                    Disconnection(-3);
                }
            }
            catch (Exception)
            {
                CloseChannel(-3);
            }
        }

        /// <summary>
        /// Posts the token, company number and user id as JSON to the platform and turns the reply
        /// into a user message. A "NetworkError" reply shows E033, then throws into this method's
        /// own catch, which logs and also shows E031. If serverMsg is "error", E2001 shows the
        /// session-expired notice and other codes show E031. For resultCode "9999", serverMsg is
        /// shown as the connected user's name. Any other reply shows nothing.
        /// </summary>
        private void GetExSmartAUserStatus()
        {
            try
            {
                CSBParam CSBParam = new CSBParam
                {
                    TokenID = connectionInfo.TokenID,
                    company_no = connectionInfo.CompanyNo,
                    portal_id = connectionInfo.UserID
                };

                connectionInfo.quamevelLog.logger.Info("GetExSmartAUserStatus 호출");
                connectionInfo.LogSystemSend("GetExSmartAUserStatus 호출");

                var userStatusJson = WebServicesUtil.RequestPlatform(connectionInfo.ServerURL, WebServicesUtil.QuamevelEndPoint.csbEndPoint, WebServicesUtil.VSBServices.ReAppSvc, WebServicesUtil.VSBMethods.getExSmartaUserStatus, connectionInfo.TokenID, JsonUtil.SerializeJSon(CSBParam), connectionInfo.HashKey, Web_ContentType.application, connectionInfo.CompanyNo);

                connectionInfo.quamevelLog.logger.Info("GetExSmartAUserStatus 호출완료");
                connectionInfo.LogSystemSend("GetExSmartAUserStatus 호출완료");

                if (userStatusJson.Equals("NetworkError", StringComparison.CurrentCultureIgnoreCase))
                {
                    ExecuteForm.Run_WarningForm("E033", Resources.User_Network_Unstable);
                    throw new Exception("인터넷 상태 불안정");
                }

                Hashmap result = JsonUtil.DeserializeJson<Hashmap>(userStatusJson);

                if (result.serverMsg.Equals("error", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (result.resultCode.Equals("E2001", StringComparison.CurrentCultureIgnoreCase))
                    {
                        ExecuteForm.Run_InfoForm("세션이 만료되었습니다. 다시 접속해주세요.");
                    }
                    else
                    {
                        connectionInfo.quamevelLog.logger.Error($"GetUserADInfo 호출에 실패했습니다. : {result.errorMessage}");
                        ExecuteForm.Run_WarningForm("E031", Resources.UserInfo_Get_Failed);
                    }
                }
                else if (result.resultCode.Equals("9999"))
                {
                    ExecuteForm.Run_WarningForm("", $"{result.serverMsg} 사용자가 접속중입니다. 접속을 종료한 후 사용할 수 있습니다.");
                }

            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                ExecuteForm.Run_WarningForm("E031", Resources.UserInfo_Get_Failed);
            }
        }

        private void Disconnection(int closeCode)
        {
            Disconnected(new EventArgs(), closeCode);
        }

        /// <summary>
        /// Sends one UTF-8 JSON message with no length prefix or delimiter, so DataReceive on the
        /// same pattern treats each read as exactly one message.
        /// </summary>
        private void DataSend(HandShakeData handShakeData)
        {
            string jsonHandShake = JsonUtil.SerializeJSon(handShakeData);
            byte[] handShakeByte = Encoding.UTF8.GetBytes(jsonHandShake);

            sc_Client.SendData(handShakeByte, 0, handShakeByte.Length);
        }

        /// <summary>
        /// Reads once into a fresh 4096-byte buffer. A read of zero or less closes the channel with
        /// -2 and returns false, leaving handShakeData unchanged. Otherwise handShakeData is
        /// replaced by the parsed object.
        /// </summary>
        private bool DataReceive(ref HandShakeData handShakeData)
        {
            var isReceived = false;
            byte[] receiveByte = new byte[4096];

            if (sc_Client.ReceiveData(receiveByte) <= 0)
            {
                CloseChannel(-2);
                isReceived = false;
            }
            else
            {
                handShakeData = new HandShakeData();
                handShakeData = JsonUtil.DeserializeJson<HandShakeData>(Encoding.UTF8.GetString(receiveByte));
                isReceived = true;
            }

            return isReceived;
        }

        /// <summary>
        /// Runs three request/reply rounds. Round one expects exactly "SecureChannel" and answers
        /// "UesrConnectCheck". Round two accepts "True" or "False" in any case and answers
        /// "Connecting", or returns "preData" on "PreData". Round three needs exactly "true". Any
        /// other reply or a failed read returns "false".
        /// </summary>
        private string HandShakeChannel()
        {
            var result = "false";

            HandShakeData handShakeData = new HandShakeData();

            handShakeData.adPW = connectionInfo.ADInfo.password_PreData;
            handShakeData.adUserName = connectionInfo.ADInfo.id_PreData.Split(CommonLib.backSlash)[1];
            handShakeData.randomKey = connectionInfo.RandomKey;
            handShakeData.seqNum = connectionInfo.SequenceNum;
            handShakeData.tokenID = connectionInfo.TokenID;
            handShakeData.url = connectionInfo.ServerURL;
            handShakeData.UserID = connectionInfo.UserID;
            handShakeData.IP = connectionInfo.LocalIP;
            handShakeData.Mac = connectionInfo.LocalMac;
            handShakeData.osType = ResourcesUtil.GetOSInfo();
            handShakeData.connectType = RDPGWType.PROXY.ToString();
            handShakeData.deviceID = "PC";

            // The target address is added only when routing through the gateway, because in direct
            // mode the socket is already connected to the machine.
            if (Convert.ToBoolean(connectionInfo.PreDataVmInfo.UseGateway))
            {
                handShakeData.VMIP = connectionInfo.PreDataVmInfo.IP;
                handShakeData.VMPORT = connectionInfo.PreDataVmInfo.PORT.ToString();
            }

            DataSend(handShakeData);

            if (DataReceive(ref handShakeData))
            {
                if (handShakeData?.message.Equals("SecureChannel") == true)
                {
                    handShakeData.message = "UesrConnectCheck";
                    DataSend(handShakeData);
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

            if (DataReceive(ref handShakeData))
            {
                if (handShakeData?.message.Equals("True", StringComparison.CurrentCultureIgnoreCase) == true
                    || handShakeData?.message.Equals("False", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    handShakeData.message = "Connecting";
                    DataSend(handShakeData);
                }
                else if (handShakeData?.message.Equals("PreData", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    return "preData";
                }
                else
                {
                    return "false";
                }
            }
            else
            {
                return "false";
            }

            if (DataReceive(ref handShakeData))
            {
                if (handShakeData?.message.Equals("true") == true)
                {
                    // The returned sequence number is kept in the shared ConnectionInfo, and the
                    // next handshake sends it as seqNum.
                    connectionInfo.SequenceNum = handShakeData.seqNum;
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return result;
            }

            result = "true";

            return result;
        }

        /// <summary>
        /// Any earlier listener is closed before a new one is created on the loopback address.
        /// </summary>
        private void AcceptMSTSCServer()
        {
            preData_Server?.Close();
            preData_Server = new MSTSC_Server("127.0.0.1", 0, 5, "PreData");
            preData_Server.OnConnected += Mstsc_Server_OnConnected;
        }

        private void Mstsc_Server_OnConnected(object sender)
        {
            try
            {
                new Thread(DeliveryMSTSCData) { IsBackground = true }.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Local-to-remote pump. When a read returns zero or less, for example 0 after the desktop
        /// client closes, it waits 100 ms, and CloseChannel(-1) then closes both sockets and raises
        /// Disconnected(-1), unless the channel was closed already.
        /// </summary>
        private void DeliveryMSTSCData()
        {
            try
            {
                //Network Traffic 데이터 수신 길이
                int nlength = 0;
                while (true)
                {
                    if (preData_Server?.WorkSocket?.Connected != true)
                    {
                        break;
                    }

                    nlength = preData_Server.ReceiveData(mstscServerByte);

                    if (nlength <= 0)
                    {
                        //mstscServer에서 받은 데이터의 길이가 0보다 작으면 mstscClient의 접속이 끊어졌으므로 close
                        Thread.Sleep(100);
                        break;
                    }

                    sc_Client?.SendData(mstscServerByte, 0, nlength);
                }

                CloseChannel(-1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Remote-to-local pump. A read of zero or less ends it, and CloseChannel(-2) raises
        /// Disconnected(-2), unless the channel was closed already.
        /// </summary>
        private void DeliverySCData()
        {
            //Network Traffic 데이터 수신 길이
            int nlength = 0;
            while (true)
            {
                if (sc_Client.WorkSocket?.Connected != true)
                {
                    break;
                }

                nlength = sc_Client.ReceiveData(scClientByte);

                if (nlength <= 0)
                {
                    //scClient에서 받은 데이터의 길이가 0보다 작으면 RDPGateway의 접속이 끊어졌으므로 close
                    break;
                }

                preData_Server?.SendData(scClientByte, 0, nlength);
            }

            CloseChannel(-2);
        }
    }
}
