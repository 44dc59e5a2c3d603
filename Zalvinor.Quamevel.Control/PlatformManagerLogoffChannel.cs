/*
 * Performs a one-shot logoff handshake against the platform manager VM, using the
 * PlatformManager-specific address and AD credentials from the ConnectionInfo singleton.
 * OpenChannel builds the SC_Client and subscribes the connect handler. When the socket reports a
 * connection, the handler sends one UTF-8 JSON HandShakeData with connect type LOGOFF, raises
 * Connected and closes the socket at once. Any other outcome, whether an unconnected socket or an
 * exception while building or sending the handshake, is reported as Disconnected(null, -3).
 */
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;
using System;

namespace Zalvinor.Quamevel.Control
{
    class PlatformManagerLogoffChannel : SyviDorChannel
    {
        ConnectionInfo connectionInfo = ConnectionInfo.Instance();
        SyviDorSocket logoff_Client;
        readonly Type classType = typeof(SecureChannel);

        #region 함수
        public override void OpenChannel()
        {
            try
            {
                if (logoff_Client != null)
                    logoff_Client.Close();

                // The target comes from PlatformManagerVmInfo: the first PlatformManagerVMGatewayInfo entry when
                // it uses a gateway, otherwise the VM itself. An empty gateway list throws, and
                // the exception is rethrown below with only its message.
                if (Convert.ToBoolean(connectionInfo.PlatformManagerVmInfo.UseGateway))
                {
                    logoff_Client = new SC_Client(connectionInfo.PlatformManagerVMGatewayInfo[0].ip, Convert.ToInt32(connectionInfo.PlatformManagerVMGatewayInfo[0].port));
                }
                else
                {
                    logoff_Client = new SC_Client(connectionInfo.PlatformManagerVmInfo.IP, Convert.ToInt32(connectionInfo.PlatformManagerVmInfo.PORT));
                }

                // The handshake is driven entirely by this event; OpenChannel itself sends
                // nothing.
                logoff_Client.OnConnected += Logoff_Client_OnConnected;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }


        #endregion

        #region 이벤트 핸들러
        /// <summary>
        /// The handler reads logoff_Client, so it depends on OpenChannel having set the field and
        /// CloseChannel not having cleared it yet.
        /// </summary>
        private void Logoff_Client_OnConnected(object sender)
        {
            try
            {
                if (logoff_Client.WorkSocket.Connected)
                {
                    HandShakeChannel();

                    // Connected is raised after the send returns, and the channel is closed
                    // straight after it.
                    Connected();

                    // Closing here sets the field to null, so nothing after this point may use the
                    // client.
                    CloseChannel(0);
                }
                else
                {
                    Disconnected(null, -3);
                }

            }
            catch (Exception)
            {
                // A failed handshake closes the socket and is reported like a failed connect.
                CloseChannel(0);
                Disconnected(null, -3);
            }
        }
        #endregion

        #region 채널이벤트

        /// <summary>
        /// The null check makes repeated calls harmless. The dis_Code argument is not used.
        /// </summary>
        public override void CloseChannel(int dis_Code)
        {
            if (logoff_Client != null)
            {
                logoff_Client.Close();
                logoff_Client = null;
            }
        }

        /// <summary>
        /// The credentials come from the _PlatformManager AD fields rather than the application
        /// ones. The user name is the part after the first backslash, so "X\y" yields "y", while an
        /// id with no backslash throws and lands in the handler's catch.
        /// </summary>
        bool HandShakeChannel()
        {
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
                connectType = RDPGWType.LOGOFF.ToString(),
                deviceID = "PC"

            };

            // The gateway flag is checked again here so the payload carries the VM's IP and port
            // only when the socket targets a gateway.
            if (Convert.ToBoolean(connectionInfo.PlatformManagerVmInfo.UseGateway))
            {
                handShakeData.VMIP = connectionInfo.PlatformManagerVmInfo.IP;
                handShakeData.VMPORT = connectionInfo.PlatformManagerVmInfo.PORT.ToString();
            }

            DataSend(handShakeData);


            // This always returns true, because failures surface as exceptions instead.
            return true;
        }
        /// <summary>
        /// The JSON string is UTF-8 encoded and the whole array is sent from offset 0 on the
        /// current client.
        /// </summary>
        void DataSend(HandShakeData handShakeData)
        {
            string jsonValue = JsonUtil.SerializeJSon(handShakeData);
            byte[] array = System.Text.Encoding.UTF8.GetBytes(jsonValue);
            logoff_Client.SendData(array, 0, array.Length);
        }
        #endregion
    }
}
