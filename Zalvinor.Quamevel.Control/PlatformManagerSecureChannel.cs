/*
 * Bridges a desktop client launched on this machine and a remote gateway or VM. It opens a
 * loopback listener for the client, dials the remote endpoint, runs a JSON login handshake on the
 * remote link, and then relays bytes both ways on two background threads. OpenChannel starts the
 * listener and the dialing client together, and each raises its own connected event. The
 * remote-to-local relay starts only after the handshake succeeds, while the local-to-remote relay
 * starts as soon as the client connects. Either relay ending, or any setup failure, goes through
 * CloseChannel, which shuts both sockets once and reports a non-zero code through Disconnected.
 */
using System;
using System.Text;
using System.Threading;

using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;

using Newtonsoft.Json;

namespace Zalvinor.Quamevel.Control
{
    class PlatformManagerSecureChannel : SyviDorChannel
    {
        /// <summary>
        /// Each relay thread fills only its own buffer: DeliveryPlatformManagerMSTSCData uses
        /// mstscServerByte and DeliverySCData uses scClientByte, so the two directions never share
        /// a buffer.
        /// </summary>
        private readonly byte[] mstscServerByte = new byte[8192];
        private readonly byte[] scClientByte = new byte[8192];

        private SyviDorSocket sc_Client;
        private SyviDorSocket platformManager_Server;

        private ConnectionInfo connectionInfo = ConnectionInfo.Instance();
        private readonly Type classType = typeof(PlatformManagerSecureChannel);
        /// <summary>
        /// Serializes CloseChannel, which both relay threads and both connect handlers may call at
        /// the same time.
        /// </summary>
        private readonly object closeObject = new object();

        public override void OpenChannel()
        {
            try
            {
                IsClose = false;

                AcceptMSTSCServer();

                // With a gateway, the socket dials the first gateway entry and the VM address
                // travels inside the handshake. Without one, it dials the VM directly.
                if (Convert.ToBoolean(connectionInfo.PlatformManagerVmInfo.UseGateway))
                {
                    sc_Client = new SC_Client(connectionInfo.PlatformManagerVMGatewayInfo[0].ip, Convert.ToInt32(connectionInfo.PlatformManagerVMGatewayInfo[0].port));
                }
                else
                {
                    sc_Client = new SC_Client(connectionInfo.PlatformManagerVmInfo.IP, Convert.ToInt32(connectionInfo.PlatformManagerVmInfo.PORT));
                }
                // The handler is attached after the constructor has started connecting. SC_Client
                // raises Connected only from its wait thread, after the connect completes or 10
                // seconds pass.
                sc_Client.OnConnected += Sc_Client_OnConnected;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// dis_Code gives the reason for closing: 1000 means the handshake was rejected, 1001 the
        /// remote link was not connected or a handler failed, 1002 the remote relay ended, 1003 the
        /// local accept failed and 1004 the local relay ended. A code of 0 closes without raising
        /// Disconnected.
        /// </summary>
        public override void CloseChannel(int dis_Code)
        {
            lock (closeObject)
            {
                connectionInfo.quamevelLog.logger.Info("dis_Code : " + dis_Code.ToString());

                connectionInfo.LogSystemSend("dis_Code : " + dis_Code.ToString());

                // IsClose makes the teardown run once, even when both relay threads end and call
                // in together; later calls only log.
                if (!IsClose)
                {
                    IsClose = true;
                    connectionInfo.quamevelLog.logger.Info("isClose : " + IsClose.ToString());
                    connectionInfo.LogSystemSend("isClose : " + IsClose.ToString());

                    sc_Client?.Close();
                    platformManager_Server?.Close();

                    if (dis_Code != 0)
                    {
                        Disconnected(new EventArgs(), dis_Code);
                    }
                }
            }
        }

        private void Sc_Client_OnConnected(object sender)
        {
            try
            {
                // SC_Client raises this event on failure and timeout as well, so the connected
                // state has to be checked here.
                if (sc_Client?.WorkSocket?.Connected == true)
                {
                    string handShakeResult = HandShakeChannel();

                    // PREDATA and HANDSHAKE_FAIL both fall into the else branch and close with
                    // 1000; only RECEIVE_FAIL also writes the error log.
                    if (handShakeResult.Equals(HANDSHAKE_SUCCESS, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Reset before the relay starts: a relay that ends at once closes the channel,
                        // and a reset after that would let the next CloseChannel tear it down again.
                        IsClose = false;

                        Thread deliverySCServerThread = new Thread(new ThreadStart(DeliverySCData))
                        {
                            IsBackground = true
                        };
                        deliverySCServerThread.SetApartmentState(ApartmentState.STA);
                        deliverySCServerThread.Start();

                        Connected();
                    }
                    else
                    {
                        if (handShakeResult.Equals(RECEIVE_FAIL, StringComparison.CurrentCultureIgnoreCase))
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
            catch (Exception exception)
            {
                connectionInfo.quamevelLog.logger.Error(exception.ToString());
                CloseChannel(1001);
            }

        }

        private void DataSend(HandShakeData handShakeData)
        {
            string handShake = JsonUtil.SerializeJSon(handShakeData);
            byte[] data = Encoding.UTF8.GetBytes(handShake);

            sc_Client.SendData(data, 0, data.Length);
        }

        /// <summary>
        /// Treats one ReceiveData call as one whole JSON message of at most 4096 bytes. A result of
        /// 0 or less means the peer closed or the receive failed; it returns false and leaves
        /// handShakeData untouched.
        /// </summary>
        private bool DataReceive(ref HandShakeData handShakeData)
        {
            byte[] data = new byte[4096];

            int dataLength = sc_Client.ReceiveData(data);
            if (dataLength <= 0)
            {
                return false;
            }

            handShakeData = new HandShakeData();
            handShakeData = JsonUtil.DeserializeJson<HandShakeData>(Encoding.UTF8.GetString(data));

            return true;
        }

        /// <summary>
        /// Runs three request and reply rounds on the remote link. First it sends the credentials
        /// and expects the message SecureChannel; then it sends UesrConnectCheck and expects True
        /// or False in any case; then it sends Connecting and expects exactly lowercase true, whose
        /// seqNum is stored for the next login. The first reply that does not match returns
        /// HANDSHAKE_FAIL, PreData in the second round returns PREDATA, and a failed receive
        /// returns RECEIVE_FAIL.
        /// </summary>
        private string HandShakeChannel()
        {
            // id_PlatformManager must contain a backslash, because the part after the first one is
            // taken. Without it the index throws, and the caller's catch closes with 1001.
            HandShakeData handShakeData = new HandShakeData()
            {
                adPW = connectionInfo.ADInfo.password_PlatformManager,
                adUserName = connectionInfo.ADInfo.id_PlatformManager.Split('\\')[1],
                randomKey = connectionInfo.RandomKey,
                seqNum = connectionInfo.SequenceNum,
                tokenID = connectionInfo.TokenID,
                url = connectionInfo.ServerURL,
                UserID = connectionInfo.UserID,
                IP = connectionInfo.LocalIP,
                Mac = connectionInfo.LocalMac,
                osType = ResourcesUtil.GetOSInfo(),
                connectType = RDPGWType.SC.ToString(),

                deviceID = "PC",
            };

            // The VM address goes into the handshake only when a gateway is used, because only
            // then does the socket point at the gateway rather than the VM.
            if (Convert.ToBoolean(connectionInfo.PlatformManagerVmInfo.UseGateway))
            {
                handShakeData.VMIP = connectionInfo.PlatformManagerVmInfo.IP;
                handShakeData.VMPORT = connectionInfo.PlatformManagerVmInfo.PORT.ToString();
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
                if (handShakeData?.message.Equals("True", StringComparison.CurrentCultureIgnoreCase) == true ||
                    handShakeData?.message.Equals("False", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    handShakeData.message = "Connecting";
                    DataSend(handShakeData);
                }
                else
                {
                    if (handShakeData?.message.Equals("PreData", StringComparison.CurrentCultureIgnoreCase) == true)
                    {
                        return PREDATA;
                    }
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

        /// <summary>
        /// Closes any previous listener, then creates a new one on a loopback port chosen by the
        /// OS. MSTSC_Server stores that port in ConnectionInfo.PlatformManagerPort for the desktop
        /// client to connect to.
        /// </summary>
        private void AcceptMSTSCServer()
        {
            platformManager_Server?.Close();

            platformManager_Server = new MSTSC_Server("127.0.0.1", 0, 30, "PlatformManager");

            platformManager_Server.OnConnected += PlatformManagerMstsc_Server_OnConnected;
        }

        private void PlatformManagerMstsc_Server_OnConnected(object sender)
        {
            try
            {
                if (platformManager_Server?.WorkSocket?.Connected == true)
                {
                    Thread deliverySCClientThread = new Thread(new ThreadStart(DeliveryPlatformManagerMSTSCData))
                    {
                        IsBackground = true
                    };
                    deliverySCClientThread.SetApartmentState(ApartmentState.STA);
                    deliverySCClientThread.Start();
                }
                else
                {
                    CloseChannel(1003);
                }
            }
            catch (Exception exception)
            {
                connectionInfo.quamevelLog.logger.Error(exception.ToString());
                CloseChannel(1003);
            }
        }

        /// <summary>
        /// Copies remote bytes to the local client until the remote socket disconnects or a receive
        /// returns 0 or less, then closes with 1002. If the local listener is already gone, the
        /// null-conditional send drops the data.
        /// </summary>
        private void DeliverySCData()
        {
            int length = 0;
            while (true)
            {
                if (sc_Client.WorkSocket?.Connected != true)
                {
                    break;
                }
                length = sc_Client.ReceiveData(scClientByte);
                if (length <= 0)
                {
                    break;
                }
                platformManager_Server?.SendData(scClientByte, 0, length);
            }
            Thread.Sleep(100);
            
            connectionInfo.LogSystemSend("RDPGateway와 접속 끊김 이벤트 발생");
            connectionInfo.quamevelLog.logger.Info("RDPGateway와 접속 끊김 이벤트 발생");
           
            CloseChannel(1002);
        }

        /// <summary>
        /// Does the same as DeliverySCData in the other direction, from the local client to the
        /// remote link, and closes with 1004 after a 2000 ms wait instead of 100 ms.
        /// </summary>
        private void DeliveryPlatformManagerMSTSCData()
        {
            int length = 0;
            while (true)
            {
                if (platformManager_Server?.WorkSocket?.Connected != true)
                {
                    break;
                }
                length = platformManager_Server.ReceiveData(mstscServerByte);
                if (length <= 0)
                {
                    break;
                }
                sc_Client?.SendData(mstscServerByte, 0, length);
            }
            Thread.Sleep(2000);

            connectionInfo.LogSystemSend("mstsc_Server와 접속 끊김 이벤트 발생");
            connectionInfo.quamevelLog.logger.Info("mstsc_Server와 접속 끊김 이벤트 발생");
  
            CloseChannel(1004);


        }

    }
}
