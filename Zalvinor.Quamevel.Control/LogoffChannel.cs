/*
 * Sends a one-shot logoff handshake for the application VM. OpenChannel creates an SC_Client aimed
 * at the first gateway entry or at the VM itself, and the OnConnected handler builds a
 * HandShakeData from the shared ConnectionInfo singleton. It serializes that to UTF-8 JSON, sends
 * it, signals Connected and closes the socket. A socket reporting itself unconnected, or an
 * exception during the handshake, ends in Disconnected(null, -3) instead.
 */
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;
using System;

namespace Zalvinor.Quamevel.Control
{
    class LogoffChannel : SyviDorChannel
    {
        ConnectionInfo connectionInfo = ConnectionInfo.Instance();
        SyviDorSocket logoff_Client;
        readonly Type classType = typeof(SecureChannel);

        #region 함수
        public override void OpenChannel()
        {
            try
            {
                // Any earlier client is closed before the field is overwritten, so reopening does
                // not leave the previous socket open.
                if (logoff_Client != null)
                    logoff_Client.Close();

                // UseGateway goes through Convert.ToBoolean, so it must hold a value convertible
                // to bool. When true, the first AppVMGatewayInfo entry is the target, and an empty
                // list throws here.
                if (Convert.ToBoolean(connectionInfo.AppVmInfo.UseGateway))
                {
                    logoff_Client = new SC_Client(connectionInfo.AppVMGatewayInfo[0].ip, Convert.ToInt32(connectionInfo.AppVMGatewayInfo[0].port));
                }
                else
                {
                    logoff_Client = new SC_Client(connectionInfo.AppVmInfo.IP, Convert.ToInt32(connectionInfo.AppVmInfo.PORT));
                }

                logoff_Client.OnConnected += Logoff_Client_OnConnected;
            }
            catch (Exception ex)
            {
                // Only the message survives this rethrow; the original exception type and stack
                // trace are dropped.
                throw new Exception(ex.Message);
            }

        }


        #endregion

        #region 이벤트 핸들러
        private void Logoff_Client_OnConnected(object sender)
        {
            try
            {
                // The socket's Connected flag decides between the handshake path and the -3
                // disconnect report.
                if (logoff_Client.WorkSocket.Connected)
                {
                    HandShakeChannel();

                    Connected();

                    // Closing comes last because logoff_Client is null afterwards.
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

        public override void CloseChannel(int dis_Code)
        {
            if (logoff_Client != null)
            {
                logoff_Client.Close();
                logoff_Client = null;
            }
        }

        /// <summary>
        /// The AD user name keeps only the text after the first backslash, so "X\y" gives "y". An
        /// id without a backslash throws here, and the OnConnected catch turns that into
        /// Disconnected(null, -3). The result is always true and is not read by the caller.
        /// </summary>
        bool HandShakeChannel()
        {
            HandShakeData handShakeData = new HandShakeData()
            {
                adPW = connectionInfo.ADInfo.password,
                adUserName = connectionInfo.ADInfo.id.Split('\\')[1],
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

            // With a gateway, the socket points at the gateway, so the VM's own IP and port travel
            // inside the payload instead.
            if (Convert.ToBoolean(connectionInfo.AppVmInfo.UseGateway))
            {
                handShakeData.VMIP = connectionInfo.AppVmInfo.IP;
                handShakeData.VMPORT = connectionInfo.AppVmInfo.PORT.ToString();
            }

            DataSend(handShakeData);


            return true;
        }
        /// <summary>
        /// This must run before CloseChannel, because it uses the live client field that
        /// CloseChannel sets to null.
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
