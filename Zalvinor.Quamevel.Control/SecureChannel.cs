/*
 * Relays cloud-app desktop traffic the same way, except that the loopback listener is created
 * before the outbound client. CloseChannel is serialised by closeObject and guarded by the
 * inherited IsClose flag, so sockets close and Disconnected fires once per open even when several
 * threads call it. Handshake outcomes are the base class's string constants. Failures map to
 * codes: 1000 for a rejected handshake, 1001 for a failed connect or exception, 1002 when the
 * remote side ends, and 1003 when a local accept fails.
 */
using System.Text;
using System.Threading;
using System;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;

namespace Zalvinor.Quamevel.Control
{
    internal class SecureChannel : SyviDorChannel
    {
        private readonly byte[] mstscServerByte = new byte[8192];
        private readonly byte[] scClientByte = new byte[8192];

        private SyviDorSocket sc_Client;
        private SyviDorSocket mstsc_Server;
        private ConnectionInfo connectionInfo = ConnectionInfo.Instance();

        readonly Type classType = typeof(SecureChannel);
        private readonly object closeObject = new object();

        public override void OpenChannel()
        {
            try
            {
                // Cleared on every open, so the first CloseChannel after reopening performs the
                // close again.
                IsClose = false;

                AcceptMSTSCServer();

                // Any nonzero UseGateway routes through entry 0 of the gateway list, and the
                // machine's own address then goes inside the handshake.
                if (connectionInfo.AppVmInfo.UseGateway != 0.0f)
                {
                    sc_Client = new SC_Client(connectionInfo.AppVMGatewayInfo[0].ip, Convert.ToInt32(connectionInfo.AppVMGatewayInfo[0].port));
                }
                else
                {
                    sc_Client = new SC_Client(connectionInfo.AppVmInfo.IP, Convert.ToInt32(connectionInfo.AppVmInfo.PORT));
                }

                sc_Client.OnConnected += Sc_Client_OnConnected;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Logs every call but does the work only on the first call since the last open. For
        /// example, DeliverySCData's 1002 closes both sockets and raises Disconnected(1002), while
        /// a later call only logs. Code 0 closes without raising Disconnected.
        /// </summary>
        public override void CloseChannel(int dis_Code)
        {
            // 여기 메서드는 다른 스레드에서 호출하는 경우가 있으니 Socket과 Form 이벤트 처리는 lock 시킴
            lock (closeObject)
            {
                connectionInfo.quamevelLog.logger.Info("dis_Code : " + dis_Code.ToString());
                connectionInfo.LogSystemSend("dis_Code : " + dis_Code.ToString());

                if (IsClose == false)
                {
                    IsClose = true;
                    connectionInfo.quamevelLog.logger.Info("isClose : " + IsClose.ToString());
                    connectionInfo.LogSystemSend("isClose : " + IsClose.ToString());

                    sc_Client?.Close();
                    mstsc_Server?.Close();

                    if (dis_Code != 0)
                    {
                        Disconnected(new EventArgs(), dis_Code);
                    }
                    connectionInfo.quamevelLog.logger.Info("CloseChannel 완료");
                }
            }
        }

        /// <summary>
        /// Any result other than HANDSHAKE_SUCCESS, including PREDATA, closes with 1000, and
        /// RECEIVE_FAIL is additionally logged. A socket that is not connected, or an exception,
        /// closes with 1001.
        /// </summary>
        private void Sc_Client_OnConnected(object sender)
        {
            try
            {
                if (sc_Client?.WorkSocket?.Connected == true)
                {
                    connectionInfo.quamevelLog.logger.Info("SecureChannel HandShake 시작");
                    string result = HandShakeChannel();
                    connectionInfo.quamevelLog.logger.Info("SecureChannel HandShake 완료");

                    if (result.Equals(HANDSHAKE_SUCCESS, StringComparison.CurrentCultureIgnoreCase))
                    {
                        Thread thread = new Thread(DeliverySCData) { IsBackground = true };
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();

                        Connected();
                        // Set back to false after Connected, so the next CloseChannel call still
                        // closes the sockets.
                        IsClose = false;
                    }

                    else
                    {
                        if (result.Equals(RECEIVE_FAIL, StringComparison.CurrentCultureIgnoreCase))
                        {
                            connectionInfo.quamevelLog.logger.Error("HandShake 데이터 Receive에 실패했습니다.");
                        }

                        CloseChannel(1000);
                    }
                }
                else
                {
                    CloseChannel(1001);
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                CloseChannel(1001);
            }
        }

        private void DataSend(HandShakeData handShakeData)
        {
            string jsonHandShake = JsonUtil.SerializeJSon(handShakeData);
            byte[] handShakeByte = Encoding.UTF8.GetBytes(jsonHandShake);

            sc_Client.SendData(handShakeByte, 0, handShakeByte.Length);
        }

        /// <summary>
        /// A failed read closes nothing here. HandShakeChannel turns false into RECEIVE_FAIL, and
        /// the caller closes with 1000.
        /// </summary>
        private bool DataReceive(ref HandShakeData handShakeData)
        {
            byte[] receiveByte = new byte[4096];

            if (sc_Client.ReceiveData(receiveByte) <= 0)
            {
                return false;
            }
            else
            {
                handShakeData = new HandShakeData();
                handShakeData = JsonUtil.DeserializeJson<HandShakeData>(Encoding.UTF8.GetString(receiveByte));
                return true;
            }
        }

        /// <summary>
        /// Runs the same three rounds, but separates RECEIVE_FAIL (a read of zero or less) from
        /// HANDSHAKE_FAIL (an unexpected message). Round two compares "true", "false" and PREDATA
        /// ignoring case.
        /// </summary>
        private string HandShakeChannel()
        {
            HandShakeData handShakeData = new HandShakeData();

            handShakeData.adPW = connectionInfo.ADInfo.password;
            // Sends the part after the first CommonLib.backSlash in ADInfo.id. An id without it
            // makes index 1 throw, which Sc_Client_OnConnected turns into close code 1001.
            handShakeData.adUserName = connectionInfo.ADInfo.id.Split(CommonLib.backSlash)[1];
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


            if (connectionInfo.AppVmInfo.UseGateway != 0.0f)
            {
                handShakeData.VMIP = connectionInfo.AppVmInfo.IP;
                handShakeData.VMPORT = connectionInfo.AppVmInfo.PORT.ToString();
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
                    return HANDSHAKE_FAIL;
                }
            }
            else
            {
                return RECEIVE_FAIL;
            }

            if (DataReceive(ref handShakeData))
            {
                if (handShakeData?.message.Equals("true", StringComparison.CurrentCultureIgnoreCase) == true
                    || handShakeData?.message.Equals("false", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    handShakeData.message = "Connecting";
                    DataSend(handShakeData);
                }
                else if (handShakeData?.message.Equals(PREDATA, StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    return PREDATA;
                }
                else
                {
                    return HANDSHAKE_FAIL;
                }
            }
            else
            {
                return RECEIVE_FAIL;
            }

            if (DataReceive(ref handShakeData))
            {
                if (handShakeData?.message.Equals("true") == true)
                {
                    // Stored so the next handshake sends this sequence number.
                    connectionInfo.SequenceNum = handShakeData.seqNum;
                }
                else
                {
                    return HANDSHAKE_FAIL;
                }
            }
            else
            {
                return RECEIVE_FAIL;
            }

            return HANDSHAKE_SUCCESS;
        }

        private void AcceptMSTSCServer()
        {
            mstsc_Server?.Close();
            // The previous listener is closed first, and the new one listens on loopback, tagged
            // "CloudApp".
            mstsc_Server = new MSTSC_Server("127.0.0.1", 0, 30, "CloudApp");
            mstsc_Server.OnConnected += Mstsc_Server_OnConnected;
        }

        /// <summary>
        /// Starts the local-to-remote pump for an accepted connection. If the accepted socket is
        /// not connected or the thread fails to start, the channel closes with 1003.
        /// </summary>
        private void Mstsc_Server_OnConnected(object sender)
        {
            try
            {
                if (mstsc_Server?.WorkSocket?.Connected == true)
                {
                    Thread thread = new Thread(DeliveryMSTSCData) { IsBackground = true };
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                }
                else
                {
                    CloseChannel(1003);
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                CloseChannel(1003);
            }
        }

        /// <summary>
        /// Remote-to-local pump. A disconnected socket or a read of zero or less ends it, after
        /// which it waits 1 s, logs the gateway loss and closes with 1002.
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

                mstsc_Server?.SendData(scClientByte, 0, nlength);
            }
            Thread.Sleep(1000);
            connectionInfo.quamevelLog.logger.Info("RDPGateway와 접속 끊김 이벤트 발생");
            connectionInfo.LogSystemSend("RDPGateway와 접속 끊김 이벤트 발생");
            CloseChannel(1002);

        }

        /// <summary>
        /// Local-to-remote pump. Reads of zero or less are skipped rather than ending the loop,
        /// which exits only once the local socket reports not connected. Afterwards it only logs
        /// and never calls CloseChannel.
        /// </summary>
        private void DeliveryMSTSCData()
        {
            //Network Traffic 데이터 수신 길이
            int nlength = 0;
            while (true)
            {
                if (mstsc_Server?.WorkSocket?.Connected != true)
                {
                    break;
                }

                nlength = mstsc_Server.ReceiveData(mstscServerByte);

                if (nlength > 0)
                {
                    sc_Client?.SendData(mstscServerByte, 0, nlength);
                }
            }
            connectionInfo.quamevelLog.logger.Info("mstsc_Server와 접속 끊김 이벤트 발생");
            connectionInfo.LogSystemSend("mstsc_Server와 접속 끊김 이벤트 발생");
        }
    }
}
