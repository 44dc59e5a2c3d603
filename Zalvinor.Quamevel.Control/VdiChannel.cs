/*
 * Relays virtual-desktop traffic between a loopback listener tagged "VDI" and an outbound
 * connection to the first gateway entry or the desktop itself, using 4096-byte buffers. The
 * handshake returns a bool. Both pumps end in CloseChannel: with 1002 when the remote side stops,
 * and with 1004, after a 2 s wait, when the local client stops. CloseChannel holds closeObject but
 * keeps no closed flag, so every call closes both sockets again and raises Disconnected for a
 * nonzero code.
 */
using System;
using System.Text;
using System.Threading;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;

namespace Zalvinor.Quamevel.Control
{
    internal class VdiChannel : SyviDorChannel
    {
        private readonly byte[] mstscServerByte = new byte[4096];
        private readonly byte[] scClientByte = new byte[4096];

        private SyviDorSocket sc_Client;
        private SyviDorSocket vdi_Server;
        private ConnectionInfo connectionInfo = ConnectionInfo.Instance();

        readonly Type classType = typeof(VdiChannel);
        private readonly object closeObject = new object();

        public override void OpenChannel()
        {
            try
            {
                // A nonzero UseGateway selects the gateway. The handshake tests the same value
                // through Convert.ToBoolean, which is also true exactly for nonzero values.
                if (connectionInfo.VDIVmInfo.UseGateway != 0.0f)
                {
                    sc_Client = new SC_Client(connectionInfo.VDIVMGatewayInfo[0].ip, Convert.ToInt32(connectionInfo.VDIVMGatewayInfo[0].port));
                }
                else
                {
                    sc_Client = new SC_Client(connectionInfo.VDIVmInfo.IP, Convert.ToInt32(connectionInfo.VDIVmInfo.PORT));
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
        /// The lock keeps the two pump threads from closing at the same moment, but both still run
        /// in turn. For example, the remote side ending raises Disconnected(1002), and about 2 s
        /// later Disconnected(1004).
        /// </summary>
        public override void CloseChannel(int dis_Code)
        {
            lock (closeObject)
            {
                sc_Client?.Close();
                vdi_Server?.Close();

                if (dis_Code != 0)
                {
                    Disconnection(dis_Code);
                }
            }
        }

        /// <summary>
        /// A false handshake closes with 1000, and a socket that is not connected or any exception
        /// closes with 1001. On success the remote-to-local pump starts before Connected is raised.
        /// </summary>
        private void Sc_Client_OnConnected(object sender)
        {
            try
            {
                if (sc_Client?.WorkSocket?.Connected == true)
                {
                    if (HandShakeChannel())
                    {
                        Thread thread = new Thread(DeliverySCData) { IsBackground = true };
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();

                        Connected();
                    }
                    else
                    {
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

        private void Disconnection(int closeCode)
        {
            Disconnected(new EventArgs(), closeCode);
        }

        private void DataSend(HandShakeData handShakeData)
        {
            string jsonHandShake = JsonUtil.SerializeJSon(handShakeData);
            byte[] handShakeByte = Encoding.UTF8.GetBytes(jsonHandShake);

            sc_Client.SendData(handShakeByte, 0, handShakeByte.Length);
        }

        private bool DataReceive(ref HandShakeData handShakeData)
        {
            var isReceived = false;
            byte[] receiveByte = new byte[4096];

            if (sc_Client.ReceiveData(receiveByte) <= 0)
            {
                // A failed read closes with code 2 at once. A connection lost mid-handshake
                // therefore raises Disconnected(2), then Disconnected(1000) once HandShakeChannel
                // returns false.
                CloseChannel(2);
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
        /// Runs three rounds: exact "SecureChannel" answered with "UesrConnectCheck", then exact
        /// "True" or "False" answered with "Connecting", then exact "true" whose seqNum is stored.
        /// Every comparison is case-sensitive, and any mismatch returns false.
        /// </summary>
        private bool HandShakeChannel()
        {
            HandShakeData handShakeData = new HandShakeData();

            handShakeData.adPW = connectionInfo.ADInfo.password_VDI;
            if (connectionInfo.ADInfo.id_VDI.Split(CommonLib.backSlash).Length > 1)
            {
                handShakeData.adUserName = connectionInfo.ADInfo.id_VDI.Split(CommonLib.backSlash)[1];
            }
            else
            {
                handShakeData.adUserName = connectionInfo.ADInfo.id_VDI;
            }
            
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

            // VMIP and VMPORT tell the gateway which desktop to reach. They are not set on a
            // direct connection.
            if (Convert.ToBoolean(connectionInfo.VDIVmInfo.UseGateway))
            {
                handShakeData.VMIP = connectionInfo.VDIVmInfo.IP;
                handShakeData.VMPORT = connectionInfo.VDIVmInfo.PORT.ToString();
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
                    return false;
                }
            }
            else
            {
                return false;
            }

            if (DataReceive(ref handShakeData))
            {
                if (handShakeData?.message.Equals("True") == true
                    || handShakeData?.message.Equals("False") == true)
                {
                    handShakeData.message = "Connecting";
                    DataSend(handShakeData);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            if (DataReceive(ref handShakeData))
            {
                if (handShakeData?.message.Equals("true") == true)
                {
                    connectionInfo.SequenceNum = handShakeData.seqNum;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        private void AcceptMSTSCServer()
        {
            vdi_Server?.Close();
            // Any previous listener is closed before this loopback listener is created.
            vdi_Server = new MSTSC_Server("127.0.0.1", 0, 5, "VDI");
            vdi_Server.OnConnected += Mstsc_Server_OnConnected;
        }

        /// <summary>
        /// A connected accept starts the local-to-remote pump. Otherwise, or if starting fails, the
        /// channel closes with 1003.
        /// </summary>
        private void Mstsc_Server_OnConnected(object sender)
        {
            try
            {
                if (vdi_Server?.WorkSocket?.Connected == true)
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
        /// Remote-to-local pump. It stops on a disconnected socket or a read of zero or less, then
        /// logs and closes with 1002.
        /// </summary>
        private void DeliverySCData()
        {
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
                    break;
                }

                vdi_Server?.SendData(scClientByte, 0, nlength);
            }
            connectionInfo.quamevelLog.logger.Info("VDI RDPGateway와 접속 끊김 이벤트 발생");
            connectionInfo.LogSystemSend("VDI RDPGateway와 접속 끊김 이벤트 발생");
            CloseChannel(1002);
        }

        private void DeliveryMSTSCData()
        {
            int nlength = 0;
            while (true)
            {
                if (vdi_Server?.WorkSocket?.Connected != true)
                {
                    break;
                }

                nlength = vdi_Server.ReceiveData(mstscServerByte);

                if (nlength <= 0)
                {
                    break;
                }

                sc_Client?.SendData(mstscServerByte, 0, nlength);
            }

            // When the remote side ended first, CloseChannel(1002) has already closed the sockets
            // before this wait, and 1004 closes and raises again.
            Thread.Sleep(2000);
            connectionInfo.quamevelLog.logger.Info("vdi_Server와 접속 끊김 이벤트 발생");
            connectionInfo.LogSystemSend("vdi_Server와 접속 끊김 이벤트 발생");
            CloseChannel(1004);
        }
    }
}
