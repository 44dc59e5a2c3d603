/*
 * Moves one file over a dedicated TCP connection to the app VM, opened either directly or through
 * the first configured gateway. OpenChannel builds a File_Client and subscribes to its OnConnected
 * event. The handler checks the socket, sends a JSON handshake, then sends the FileChannelInfo as
 * a 4-byte length plus JSON. Its Type then picks the direction: a download receives an exists
 * flag, a length and the content into Path, and an upload sends the same three parts from File and
 * reads one reply. The transfer paths end in CloseChannel, which closes the socket and reports
 * Disconnected.
 */
using System;
using System.IO;
using System.Text;
using Zalvinor.Quamevel.Log;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;

namespace Zalvinor.Quamevel.Control
{
    public class FileChannel : SyviDorChannel
    {
        private SyviDorSocket file_Client;
        /// <summary>
        /// Describes one transfer: Type picks the direction, Path is the local target of a
        /// download, File is the local source of an upload, and Remove asks for that source to be
        /// deleted; Exists and FileLength are filled in during a download.
        /// </summary>
        private readonly FileChannelInfo fileChannel_Info;
        /// <summary>
        /// Shared scratch buffers: file_Buf carries file chunks and the upload reply,
        /// fileLength_Buf carries the 4-byte length, and result_Length holds the count of the last
        /// send or receive.
        /// </summary>
        private readonly FileByte fileByte = new FileByte(8192, 4);
        private readonly ConnectionInfo connectionInfo = ConnectionInfo.Instance();
        readonly Type classType = typeof(FileChannel);

        public FileChannel(FileChannelInfo fileChannel_Info)
        {
            this.fileChannel_Info = fileChannel_Info;
        }

        /// <summary>
        /// Closes any earlier client, then starts a new connect; the rest of the transfer continues
        /// from File_Client_OnConnected. A value that Convert.ToBoolean or Convert.ToInt32 cannot
        /// convert is only logged, and no new client is made.
        /// </summary>
        public override void OpenChannel()
        {
            try
            {
                file_Client?.Close();

                if (Convert.ToBoolean(connectionInfo.AppVmInfo.UseGateway))
                {
                    file_Client = new File_Client(connectionInfo.AppVMGatewayInfo[0].ip, Convert.ToInt32(connectionInfo.AppVMGatewayInfo[0].port));
                }
                else
                {
                    file_Client = new File_Client(connectionInfo.AppVmInfo.IP, Convert.ToInt32(connectionInfo.AppVmInfo.PORT));
                }

                // File_Client holds back its Connected event until a handler is added, so
                // subscribing after construction still catches a connect that has already
                // finished.
                file_Client.OnConnected += File_Client_OnConnected;

            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
            }
        }

        public override void CloseChannel(int dis_Code)
        {
            file_Client?.Close();
            Disconnected(null, 0);
        }

        /// <summary>
        /// Raised once the connect succeeds, fails or hits File_Client's 10-second wait. WorkSocket
        /// is set only on success, so a null or unconnected socket closes the channel, as does any
        /// exception that escapes the handshake or the transfer.
        /// </summary>
        private void File_Client_OnConnected(object sender)
        {
            try
            {
                if (file_Client?.WorkSocket?.Connected == true)
                {
                    if (HandShakeChannel() == true)
                    {
                        StartFileChannel();
                    }
                    else
                    {
                        CloseChannel(0);
                    }
                }
                else
                {
                    CloseChannel(0);
                }
            }
            catch (Exception ex)
            {
                connectionInfo.quamevelLog.logger.Error(ex.ToString());
                CloseChannel(0);
            }
        }

        public bool HandShakeChannel()
        {
            HandShakeData send_HandShakeData = new HandShakeData()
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
                connectType = RDPGWType.RDPClient.ToString(),
                deviceID = "PC",
            };
            // Only in gateway mode, where the socket goes to the gateway, are the VM's own address
            // and port added.
            if (Convert.ToBoolean(connectionInfo.AppVmInfo.UseGateway))
            {
                send_HandShakeData.VMIP = connectionInfo.AppVmInfo.IP;
                send_HandShakeData.VMPORT = connectionInfo.AppVmInfo.PORT.ToString();
            }

            DataSend(send_HandShakeData);

            return true;
        }
        private void DataSend(HandShakeData handShakeData)
        {
            string handShakeJson = JsonUtil.SerializeJSon(handShakeData);
            byte[] sendBuf = Encoding.UTF8.GetBytes(handShakeJson);

            file_Client.SendData(sendBuf, 0, sendBuf.Length);
        }
        private bool DataReceive(ref HandShakeData handShakeData)
        {
            bool result = false;
            byte[] recvBuf = new byte[8192];

            if (file_Client.ReceiveData(recvBuf) <= 0)
            {
                CloseChannel(0);
                result = false;
            }
            else
            {
                handShakeData = JsonUtil.DeserializeJson<HandShakeData>(Encoding.UTF8.GetString(recvBuf));
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The file info goes out first in every case. Then Type's prefix, matched ignoring case,
        /// picks the direction, and any other Type closes the channel right after the info is sent.
        /// </summary>
        private void StartFileChannel()
        {
            Send_FileChannelInfo();

            if (fileChannel_Info.Type.StartsWith("ServerToClient", StringComparison.CurrentCultureIgnoreCase))
            {
                Send_ServerToClient();
            }
            else if (fileChannel_Info.Type.StartsWith("ClientToServer", StringComparison.CurrentCultureIgnoreCase))
            {
                Send_ClientToServer();
            }
            else
            {
                CloseChannel(0);
            }
        }
        /// <summary>
        /// Frames the UTF-8 JSON with its byte count as a 4-byte int in machine byte order, e.g. 57
        /// bytes of JSON go out as 39 00 00 00 on little-endian hardware, followed by the 57 bytes.
        /// </summary>
        private void Send_FileChannelInfo()
        {
            string fileJson = JsonUtil.SerializeJSon(fileChannel_Info);
            byte[] buf = Encoding.UTF8.GetBytes(fileJson);
            byte[] header = BitConverter.GetBytes(buf.Length);

            file_Client.SendData(header, 0, 4);
            file_Client.SendData(buf, 0, buf.Length);
        }

        /// <summary>
        /// Download side: a one-byte exists flag arrives first, where any nonzero byte means true.
        /// If it is set, a 4-byte length follows, and content is written to Path until that many
        /// bytes are counted or a receive returns zero or less.
        /// </summary>
        private void Send_ServerToClient()
        {
            fileByte.result_Length = file_Client.ReceiveData(fileByte.file_Buf, 1);
            fileChannel_Info.Exists = BitConverter.ToBoolean(fileByte.file_Buf, 0);

            if (fileChannel_Info.Exists)
            {
                try
                {
                    fileByte.result_Length = file_Client.ReceiveData(fileByte.fileLength_Buf, 4);
                    fileChannel_Info.FileLength = BitConverter.ToInt32(fileByte.fileLength_Buf, 0);

                    // Slashes are swapped only in this FileInfo, which is used to find or create
                    // the folder and to delete the file; the FileStream below opens Path
                    // unchanged.
                    FileInfo fileInfo = new FileInfo(fileChannel_Info.Path.Replace('\\', '/'));
                    DirectoryInfo fileDirInfo = new DirectoryInfo(fileInfo.DirectoryName);

                    if (!fileDirInfo.Exists)
                    {
                        fileDirInfo.Create();
                        System.Threading.Thread.Sleep(100);
                    }

                    int fileSize = fileChannel_Info.FileLength;
                    // FileMode.Create truncates any existing file at Path before the first byte
                    // arrives.
                    using (FileStream fs = new FileStream(fileChannel_Info.Path, FileMode.Create))
                    {
                        using (BinaryWriter bw = new BinaryWriter(fs))
                        {
                            int totalSize = 0;

                            while (fileSize > 0)
                            {
                                // Each receive may fill the whole buffer; e.g. a length of 10000
                                // arriving as 8192 and then 1808 bytes brings fileSize to 0 and
                                // ends the loop.
                                fileByte.result_Length = file_Client.ReceiveData(fileByte.file_Buf);
                                if (fileByte.result_Length <= 0)
                                {
                                    break;
                                }

                                bw.Write(fileByte.file_Buf, 0, fileByte.result_Length);

                                fileSize -= fileByte.result_Length;
                                totalSize += fileByte.result_Length;
                            }

                            // 연결이 끊겨 알려준 길이를 다 받지 못했으면 성공 코드를 보내지 않는다.
                            if (fileSize <= 0)
                            {
                                byte[] successHeader = BitConverter.GetBytes(1122);
                                fileByte.result_Length = file_Client.SendData(successHeader, 0, 4);
                            }
                        }
                    }

                    // Success needs the file on disk and the full length counted; e.g. an
                    // announced length of 0 skips the loop, still sends 1122 and keeps an empty
                    // file.
                    if (fileInfo.Exists && fileSize <= 0)
                    {
                        connectionInfo.quamevelLog.logger.Info($"{fileChannel_Info.Path} 받기 완료");
                        connectionInfo.LogSystemSend($"{fileChannel_Info.Path} 받기 완료");
                    }
                    else
                    {
                        // 덜 받은 파일은 남기지 않는다.
                        fileInfo.Delete();
                        connectionInfo.quamevelLog.logger.Error($"{fileChannel_Info.Path} 받기 실패");
                    }
                    CloseChannel(0);
                }
                catch (Exception ex)
                {
                    connectionInfo.quamevelLog.logger.Error(ex.ToString());
                    CloseChannel(0);
                }
            }
            else
            {
                // When the peer reports no file, nothing is written, yet the same success log and
                // 1122 code are sent.
                connectionInfo.quamevelLog.logger.Info($"{fileChannel_Info.Path} 받기 완료");
                connectionInfo.LogSystemSend($"{fileChannel_Info.Path} 받기 완료");
                byte[] successHeader = BitConverter.GetBytes(1122);
                fileByte.result_Length = file_Client.SendData(successHeader, 0, 4);
                CloseChannel(0);
            }
        }


        /// <summary>
        /// Upload side: one byte, 1 or 0 from BitConverter.GetBytes(bool), tells whether File
        /// exists. Only when it does do the length, the content in chunks of up to 8192 bytes, and
        /// a reply read follow.
        /// </summary>
        private void Send_ClientToServer()
        {
            FileInfo fileInfo = new FileInfo(fileChannel_Info.File);
            byte[] header = BitConverter.GetBytes(fileInfo.Exists);
            fileByte.result_Length = file_Client.SendData(header, 0, 1);

            if (fileInfo.Exists)
            {
                try
                {
                    // fileInfo.Length is a long, so GetBytes yields 8 bytes and only the first 4
                    // are sent; on little-endian hardware 10000 goes out as 10 27 00 00.
                    fileByte.result_Length = file_Client.SendData(BitConverter.GetBytes(fileInfo.Length), 0, 4);

                    using (FileStream fs = new FileStream(fileChannel_Info.File, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader br = new BinaryReader(fs))
                        {
                            while (true)
                            {
                                fileByte.result_Length = br.Read(fileByte.file_Buf, 0, 8192);
                                if (fileByte.result_Length <= 0)
                                {
                                    break;
                                }

                                fileByte.result_Length = file_Client.SendData(fileByte.file_Buf, 0, fileByte.result_Length);
                                if (fileByte.result_Length <= 0)
                                {
                                    break;
                                }
                            }

                            // From here on, result_Length is the reply's byte count, which the
                            // 1122 check below relies on.
                            fileByte.result_Length = file_Client.ReceiveData(fileByte.file_Buf, fileByte.file_Buf.Length);
                        }
                    }

                    // 서버가 다 받았다는 1122 를 보냈을 때만 원본을 지운다.
                    if (fileChannel_Info.Remove && fileByte.result_Length >= 4 && BitConverter.ToInt32(fileByte.file_Buf, 0) == 1122)
                    {
                        fileInfo.Delete();
                    }

                    // The log and the close run whatever the reply was; only deleting the source
                    // depends on it.
                    connectionInfo.quamevelLog.logger.Info($"{fileChannel_Info.Path} 받기 완료");
                    connectionInfo.LogSystemSend($"{fileChannel_Info.Path} 받기 완료");
                    CloseChannel(0);
                }
                catch (Exception ex)
                {
                    connectionInfo.quamevelLog.logger.Error(ex.ToString());
                    CloseChannel(0);
                }
            }
            else
            {
                connectionInfo.quamevelLog.logger.Info($"{fileChannel_Info.Path} 받기 완료");
                connectionInfo.LogSystemSend($"{fileChannel_Info.Path} 받기 완료");
                CloseChannel(0);
            }
        }
    }
}
