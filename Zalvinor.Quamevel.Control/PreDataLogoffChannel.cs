/*
 * Sends a logoff handshake to the PreData VM over a short-lived SC_Client socket. OpenChannel
 * picks the first PreDataVMGatewayInfo entry or the VM's own address, depending on the gateway
 * flag, and hooks the connect event. On connection, a HandShakeData built from ConnectionInfo with
 * the PreData AD credentials is sent as UTF-8 JSON, Connected is raised and the socket is closed.
 * An unconnected socket or a failure during the handshake is reported as Disconnected(null, -3),
 * and failures are also traced.
 */
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;
using System;
using System.Text;

namespace Zalvinor.Quamevel.Control
{
    class PreDataLogoffChannel : SyviDorChannel
    {
        ConnectionInfo connectionInfo = ConnectionInfo.Instance();
        SyviDorSocket logoff_Client;
        readonly Type classType = typeof(SecureChannel);

        #region 함수
        public override void OpenChannel()
        {
            try
            {
                // The previous client is closed before it is replaced, so repeated opens do not
                // keep old sockets alive.
                if (logoff_Client != null)
                    logoff_Client.Close();

                // An empty PreDataVMGatewayInfo list, or a port string that does not convert to
                // int, throws here. The catch then rethrows a new Exception carrying only the
                // message.
                if (Convert.ToBoolean(connectionInfo.PreDataVmInfo.UseGateway))
                {
                    logoff_Client = new SC_Client(connectionInfo.PreDataVMGatewayInfo[0].ip, Convert.ToInt32(connectionInfo.PreDataVMGatewayInfo[0].port));
                }
                else
                {
                    logoff_Client = new SC_Client(connectionInfo.PreDataVmInfo.IP, Convert.ToInt32(connectionInfo.PreDataVmInfo.PORT));
                }

                logoff_Client.OnConnected += Logoff_Client_OnConnected;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }


        #endregion

        #region 이벤트 핸들러
        private void Logoff_Client_OnConnected(object sender)
        {
            try
            {
                // The connect event can fire for a socket that did not connect, so the flag is
                // checked before anything is sent.
                if (logoff_Client.WorkSocket.Connected)
                {
                    // The handshake must come first, because the CloseChannel call below sets
                    // logoff_Client to null.
                    HandShakeChannel();

                    Connected();

                    CloseChannel(0);
                }
                else
                {
                    Disconnected(null, -3);
                }

            }
            catch (Exception ex)
            {
                // A failure after connecting is traced, closes the socket and is reported like a
                // socket that did not connect.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                CloseChannel(0);
                Disconnected(null, -3);
            }
        }
        #endregion

        #region 채널이벤트

        /// <summary>
        /// Closing is idempotent: after the first call the field is null and later calls do
        /// nothing. The dis_Code argument is ignored.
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
        /// The AD user name is the segment after the first backslash, so "X\y" becomes "y". A
        /// backslash-free id throws, which the connect handler traces and reports as -3.
        /// </summary>
        bool HandShakeChannel()
        {
            HandShakeData handShakeData = new HandShakeData()
            {
                adPW = connectionInfo.ADInfo.password_PreData,
                adUserName = connectionInfo.ADInfo.id_PreData.Split('\\')[1],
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

            // The VM address fields are set only when PreDataVmInfo uses a gateway; otherwise they
            // keep their default values.
            if (Convert.ToBoolean(connectionInfo.PreDataVmInfo.UseGateway))
            {
                handShakeData.VMIP = connectionInfo.PreDataVmInfo.IP;
                handShakeData.VMPORT = connectionInfo.PreDataVmInfo.PORT.ToString();
            }

            DataSend(handShakeData);


            // The result is always true; errors propagate as exceptions instead.
            return true;
        }
        /// <summary>
        /// The payload is serialized to JSON, turned into UTF-8 bytes and sent whole from offset 0
        /// through the current client.
        /// </summary>
        void DataSend(HandShakeData handShakeData)
        {
            string jsonValue = JsonUtil.SerializeJSon(handShakeData);
            byte[] array = Encoding.UTF8.GetBytes(jsonValue);
            logoff_Client.SendData(array, 0, array.Length);
        }
        #endregion
    }
}
