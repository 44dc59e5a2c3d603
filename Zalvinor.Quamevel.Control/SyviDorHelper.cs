/*
 * Wraps the platform web calls that a virtual desktop or cloud-app client needs before it
 * connects, and launches related local programs. SetCloudAppConnectionInfo chains GetUserADInfo
 * and GetUserVMInfo. Both call RequestPlatform and store the decrypted account and VM details on
 * the shared ConnectionInfo singleton. Failures come back as JSON built by JsonUtil.resultData,
 * and success is the literal "true". A static timer keeps the server session alive while the user
 * is active, and channel callbacks turn disconnect and logoff codes into log entries, reconnects
 * or CloseEvent notifications.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Timers;
using CAPICOM;
using Zalvinor.Quamevel.Library;
using Zalvinor.Quamevel.Library.Classes;
using Zalvinor.Quamevel.Library.Properties;
using Downloadfile;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using NLog;
namespace Zalvinor.Quamevel.Control
{
	public class SyviDorHelper
	{
		/// <summary>
		/// One hour in milliseconds, used both as the keep-alive interval and as the idle limit in
		/// SessionTimer_Elapsed.
		/// </summary>
		private const int SESSION_TIME = 3600000;
		private const int VC_SEND_RETURN_VALUE_TIME = 15000;

        private readonly Type classType = typeof(SyviDorHelper);

        /// <summary>
        /// Static, so every SyviDorHelper instance shares one keep-alive timer; SessionTimerStart
        /// and SessionTimerStop guard it by checking for null.
        /// </summary>
        private static System.Timers.Timer sessionTimer;

		/// <summary>
		/// Taken from ConnectionInfo.Instance(), so values written here (AD accounts, VM info,
		/// gateway lists) are seen by any other code using that instance.
		/// </summary>
		private readonly ConnectionInfo connectionInfo;
		private readonly SyviDorChannel vdiChannel;

		private readonly object vcTimerObject = new object();

		/// <summary>
		/// Starts with an empty handler so it has at least one subscriber; callers receive 1 for a
		/// logoff-channel connect and 2 for the PreData logoff-channel connect.
		/// </summary>
		public event CloseDelegate CloseEvent = delegate
		{

		};

		public delegate void CloseDelegate(int closeType);

		public SyviDorHelper()
		{
			connectionInfo = ConnectionInfo.Instance();
		}

		#region Logoff Channel

		private void PreDataLogoffChannel_OnConnected(object sender)
		{
			CloseEvent?.Invoke(2);
		}

		private void LogoffChannel_OnConnected(object sender)
        {
			CloseEvent?.Invoke(1);
		}

		#endregion

		#region VDI Channel

		/// <summary>
		/// Maps disconnect codes: -2 only logs a network-loss reconnect, -3 shows the
		/// secure-channel failure warning, -4 closes and reopens the channel, and -5 logs that the
		/// VDI ended; any other code is ignored.
		/// </summary>
		private void VdiChannel_OnDisconnected(object sender, int dis_Code)
		{
			if (dis_Code == -2)
			{
				connectionInfo.quamevelLog.logger.Info("네트워크 불안정으로 접속이 끊어졌습니다. 재접속 진행합니다.");
			}
			else if (dis_Code == -3)
			{
				ExecuteForm.Run_WarningForm("",Resources.SecureChannel_Connect_Failed);
			}
			else if (dis_Code == -4)
			{
				// Closing before reopening lets OpenChannel start from a closed channel instead of
				// one still half open.
				vdiChannel.CloseChannel(0);
				vdiChannel.OpenChannel();
			}
			else if (dis_Code == -5)
			{
				connectionInfo.quamevelLog.logger.Info("VDI가 종료되었습니다.");
			}
		}

		#endregion

		/// <summary>
		/// Fetches the VM details only when the AD lookup returned exactly "true"; otherwise the AD
		/// result (an error JSON, or an empty string for an error payload that matched no session
		/// check) is returned unchanged.
		/// </summary>
		public string SetCloudAppConnectionInfo(string type, string ip)
		{
			string json = string.Empty;

			json = GetUserADInfo(type);
			if (json.Equals("true"))
			{
				json = GetUserVMInfo(type, ip);
			}

			return json;
		}

		/// <summary>
		/// Returns "true" at once, before the launch runs; the outcome of RunLocalApplication,
		/// including its E024 error JSON, is not passed back to the caller.
		/// </summary>
		public string RunApp(string appID)
		{
			Thread runThread = new Thread(new ThreadStart(() =>
			{
				RunLocalApplication(appID);
			})) { IsBackground = true };
			// The apartment state has to be set before Start; the thread runs as a single-threaded
			// apartment, and the CAPICOM COM objects in RunLocalApplication are created on it.
			runThread.SetApartmentState(ApartmentState.STA);
			runThread.Start();

			return "true";
		}

		/// <summary>
		/// Performs the same AD lookup as GetUserADInfo but without its try block or progress
		/// logging, and returns early with E033 or E034. An "errors" payload counts as expired here
		/// when its message contains "Session is not exists.", while GetUserADInfo tests for "Token
		/// is not exists." exactly.
		/// </summary>
		public string IsSessionStatus(string type)
		{
			string userADJson = string.Empty;

			string param = JsonUtil.SerializeJSon(new CSBParam()
            {
                TokenID = connectionInfo.TokenID,
                company_no = connectionInfo.CompanyNo,
                EmployeeNo = Int32.Parse(connectionInfo.EmployeeNo)
            });

			string methodName = string.Empty;

            // CloudApp and VDI share the same service method; only PreData and PlatformManager use
            // their own. A type matching none of the four leaves methodName empty.
            if (type.Equals("CloudApp", StringComparison.CurrentCultureIgnoreCase))
            {
				methodName = WebServicesUtil.VSBMethods.getAdUserAccount;
            }
            else if (type.Equals("VDI", StringComparison.CurrentCultureIgnoreCase))
            {
				methodName = WebServicesUtil.VSBMethods.getAdUserAccount;
            }
            else if (type.Equals("PreData", StringComparison.CurrentCultureIgnoreCase))
            {
				methodName = WebServicesUtil.VSBMethods.getAdUserAccountForSmartaOldData;
            }
			else if (type.Equals("PlatformManager", StringComparison.CurrentCultureIgnoreCase))
			{
				methodName = WebServicesUtil.VSBMethods.getAdUserAccountForPM;
			}

			string reStr = WebServicesUtil.RequestPlatform(connectionInfo.ServerURL
                , WebServicesUtil.QuamevelEndPoint.csbEndPoint
                , WebServicesUtil.VSBServices.ActiveDirectorySvc
                , methodName
                , connectionInfo.TokenID
                , param
                , connectionInfo.HashKey
                , Web_ContentType.APPLICATION_JSON_UTF8
                , connectionInfo.CompanyNo);


			// RequestPlatform signals a transport failure by returning the literal text
			// "NetworkError" rather than by throwing.
			if (reStr.Equals("NetworkError", StringComparison.CurrentCultureIgnoreCase))
			{
				return JsonUtil.resultData("E033", Resources.SyviDorClient_Run_Failed + Resources.User_Network_Unstable);
			}
			else if (reStr.Contains("errors"))
			{
				ErrorData errorJSon = JsonUtil.DeserializeJson<ErrorData>(reStr);

				if (errorJSon.errors.code == "E002" || errorJSon.errors.message.Contains("Session is not exists."))
				{
					return JsonUtil.resultData("E034", Resources.Session_Expired);
				}
			}
			else
			{
				Hashmap hashmap = JsonUtil.DeserializeJson<Hashmap>(reStr);

                // An "error" server message or a missing result list both count as failure; E2001
                // is the only result code treated as an expired session.
                if (hashmap.serverMsg.Equals("error", StringComparison.CurrentCultureIgnoreCase) || hashmap.resultList == null)
                {
                    if (hashmap.resultCode.Equals("E2001", StringComparison.CurrentCultureIgnoreCase))
                    {
						return JsonUtil.resultData("E034", Resources.Session_Expired);
					}
                    else
                    {
						userADJson = JsonUtil.resultData("E031", Resources.SyviDorClient_Run_Failed + Resources.UserInfo_Get_Failed);
                        connectionInfo.quamevelLog.logger.Error(string.Format("{0} AD 정보 호출에 실패했습니다. : {1}", type, hashmap.errorMessage));
						WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E031", string.Format("{0} AD 정보 호출 오류 발생 : {1}", type, hashmap.errorMessage), connectionInfo.HashKey);
					}
                }
                else
                {
					// The first result entry is AES ciphertext, decrypted with the per-connection
					// RandomKey.
					string decodeStr = SecurityUtil.DecryptAes(hashmap.resultList[0].ToString(), connectionInfo.RandomKey);

					// The text "NULL" (any case) or an empty string after decryption means the
					// account is not set up, which is reported as E031.
					if (decodeStr.Equals("NULL", StringComparison.CurrentCultureIgnoreCase) || decodeStr.Equals("", StringComparison.CurrentCultureIgnoreCase) || decodeStr == string.Empty)
					{
						userADJson = JsonUtil.resultData("E031", Resources.SyviDorClient_Run_Failed + Resources.UserInfo_Get_Failed);
						connectionInfo.quamevelLog.logger.Error(string.Format("사용자 AD계정에 문제가 있습니다. AD 계정 정보 : {0}", decodeStr));
						WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E031", string.Format("{0} AD 정보 호출 오류 발생 : {1}", type, decodeStr), connectionInfo.HashKey);
					}
                    else
                    {
						ADinfo userADObject = JsonUtil.DeserializeJson<ADinfo>(decodeStr);

						// Each type writes only its own pair of ADInfo fields, so lookups for
						// other types leave earlier results in place.
						if (type.Equals("CloudApp", StringComparison.CurrentCultureIgnoreCase))
						{
							connectionInfo.ADInfo.id = userADObject.id;
							connectionInfo.ADInfo.password = userADObject.password;
						}
						else if (type.Equals("VDI", StringComparison.CurrentCultureIgnoreCase))
						{
							connectionInfo.ADInfo.id_VDI = userADObject.id_VDI;
							connectionInfo.ADInfo.password_VDI = userADObject.password_VDI;
						}
						else if (type.Equals("PreData", StringComparison.CurrentCultureIgnoreCase))
						{
							connectionInfo.ADInfo.id_PreData = userADObject.id_PreData;
							connectionInfo.ADInfo.password_PreData = userADObject.password_PreData;
						}
						else if (type.Equals("PlatformManager", StringComparison.CurrentCultureIgnoreCase))
						{
							// The PlatformManager account is read from the general id and password
							// fields of the response, not from type-specific ones.
							connectionInfo.ADInfo.id_PlatformManager = userADObject.id;
							connectionInfo.ADInfo.password_PlatformManager = userADObject.password;
						}

						userADJson = "true";
					}
				}
			}

			return userADJson;
		}

		/// <summary>
		/// Looks up the user's AD account for the given connection type and stores it in
		/// ConnectionInfo.ADInfo. Returns "true" on success, an E031, E033 or E034 result JSON on
		/// failure, or an empty string when an "errors" payload matches neither session check.
		/// Network failure is signalled by the text "NetworkError", not by an exception. Other
		/// exceptions, including a failed decryption, are thrown to the caller.
		/// </summary>
		public string GetUserADInfo(string type)
		{
			string userADJson = string.Empty;

			try
			{
				string param = JsonUtil.SerializeJSon(new CSBParam()
                {
                    TokenID = connectionInfo.TokenID,
                    company_no = connectionInfo.CompanyNo,
                    EmployeeNo = Int32.Parse(connectionInfo.EmployeeNo)
				});

				string methodName = string.Empty;

				if (type.Equals("CloudApp", StringComparison.CurrentCultureIgnoreCase))
				{
					methodName = WebServicesUtil.VSBMethods.getAdUserAccount;
				}
				else if (type.Equals("VDI", StringComparison.CurrentCultureIgnoreCase))
				{
					methodName = WebServicesUtil.VSBMethods.getAdUserAccount;
				}
				else if (type.Equals("PreData", StringComparison.CurrentCultureIgnoreCase))
				{
					methodName = WebServicesUtil.VSBMethods.getAdUserAccountForSmartaOldData;
				}
				else if (type.Equals("PlatformManager", StringComparison.CurrentCultureIgnoreCase))
				{
					methodName = WebServicesUtil.VSBMethods.getAdUserAccountForPM;
				}

				connectionInfo.quamevelLog.logger.Info(string.Format("{0} AD 정보 호출", type));
                string reStr = WebServicesUtil.RequestPlatform(connectionInfo.ServerURL
					, WebServicesUtil.QuamevelEndPoint.csbEndPoint
					, WebServicesUtil.VSBServices.ActiveDirectorySvc
					, methodName
                    , connectionInfo.TokenID
					, param
					, connectionInfo.HashKey
					, Web_ContentType.APPLICATION_JSON_UTF8
					, connectionInfo.CompanyNo);
				connectionInfo.quamevelLog.logger.Info(string.Format("{0} AD 정보 호출 완료", type));

				if (reStr.Equals("NetworkError", StringComparison.CurrentCultureIgnoreCase))
				{
					userADJson = JsonUtil.resultData("E033", Resources.SyviDorClient_Run_Failed + Resources.User_Network_Unstable);
				}
				else if (reStr.Contains("errors"))
				{
					ErrorData errorJSon = JsonUtil.DeserializeJson<ErrorData>(reStr);

					if (errorJSon.errors.code == "E002" || errorJSon.errors.message == "Token is not exists.")
					{
						userADJson = JsonUtil.resultData("E034", Resources.Session_Expired);
					}
				}
				else
				{
					Hashmap hashmap = JsonUtil.DeserializeJson<Hashmap>(reStr);

                    // Reading serverMsg first means a response without that field throws here and
                    // goes to the outer catch.
                    if (hashmap.serverMsg.Equals("error", StringComparison.CurrentCultureIgnoreCase) || hashmap.resultList == null)
					{
						if (hashmap.resultCode.Equals("E2001", StringComparison.CurrentCultureIgnoreCase))
                        {
							userADJson = JsonUtil.resultData("E034", Resources.Session_Expired);
						}
                        else
                        {
							userADJson = JsonUtil.resultData("E031", Resources.SyviDorClient_Run_Failed + Resources.UserInfo_Get_Failed);
							// Logs and reports the whole raw response, where IsSessionStatus logs
							// only the errorMessage field.
							connectionInfo.quamevelLog.logger.Error(string.Format("{0} AD 정보 호출에 실패했습니다. : {1}", type, reStr));
							WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E031", string.Format("{0} AD 정보 호출 오류 발생 : {1}", type, reStr), connectionInfo.HashKey);
						}
                    }
                    else
                    {
						// The inner catch exists to log the raw encrypted entry when decryption
						// fails and then rethrow.
						try
                        {
							string decodeStr = SecurityUtil.DecryptAes(hashmap.resultList[0].ToString(), connectionInfo.RandomKey);

							if (decodeStr.Equals("NULL", StringComparison.CurrentCultureIgnoreCase) || decodeStr.Equals("", StringComparison.CurrentCultureIgnoreCase) || decodeStr == string.Empty)
							{
								userADJson = JsonUtil.resultData("E031", Resources.SyviDorClient_Run_Failed + Resources.UserInfo_Get_Failed);
								connectionInfo.quamevelLog.logger.Error(string.Format("사용자 AD계정에 문제가 있습니다. AD 계정 정보 : {0}", decodeStr));
								WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E031", string.Format("{0} AD 정보 호출 오류 발생 : {1}", type, decodeStr), connectionInfo.HashKey);
							}
                            else
                            {
								ADinfo userADObject = JsonUtil.DeserializeJson<ADinfo>(decodeStr);

								if (type.Equals("CloudApp", StringComparison.CurrentCultureIgnoreCase))
								{
									connectionInfo.ADInfo.id = userADObject.id;
									connectionInfo.ADInfo.password = userADObject.password;
								}
								else if (type.Equals("VDI", StringComparison.CurrentCultureIgnoreCase))
								{
									connectionInfo.ADInfo.id_VDI = userADObject.id_VDI;
									connectionInfo.ADInfo.password_VDI = userADObject.password_VDI;
								}
								else if (type.Equals("PreData", StringComparison.CurrentCultureIgnoreCase))
								{
									connectionInfo.ADInfo.id_PreData = userADObject.id_PreData;
									connectionInfo.ADInfo.password_PreData = userADObject.password_PreData;
								}
								else if (type.Equals("PlatformManager", StringComparison.CurrentCultureIgnoreCase))
								{
									connectionInfo.ADInfo.id_PlatformManager = userADObject.id;
									connectionInfo.ADInfo.password_PlatformManager = userADObject.password;
								}

								userADJson = "true";
							}
						}
                        catch (CryptographicException e)
                        {
							connectionInfo.quamevelLog.logger.Error(string.Format("사용자 AD계정에 문제가 있습니다. AD 계정 정보 : {0}", hashmap.resultList[0].ToString()));
							throw e;
						}
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}

			return userADJson;
		}

		/// <summary>
		/// Fetches the VM, security and gateway settings for the type from ReAppSvc and stores them
		/// in the ConnectionInfo fields for that type. Returns "true" or a result JSON. Any
		/// exception is first reported to the log system as E032 with its full text and then
		/// rethrown.
		/// </summary>
		private string GetUserVMInfo(string type, string ip)
		{
			string userVMJson = string.Empty;

			try
			{
				string param = JsonUtil.SerializeJSon(new CSBParam()
				{
					TokenID = connectionInfo.TokenID,
					company_no = connectionInfo.CompanyNo,
					employee_no = connectionInfo.EmployeeNo,
					portal_id = connectionInfo.UserID,
					VDIIP = ip,
					AppID = connectionInfo.AppID_PlatformManager
				});

				string methodName = string.Empty;

                if (type.Equals("CloudApp", StringComparison.CurrentCultureIgnoreCase))
                {
					methodName = WebServicesUtil.VSBMethods.getUserDistVmList2;
                }
                else if (type.Equals("VDI", StringComparison.CurrentCultureIgnoreCase))
                {
					methodName = WebServicesUtil.VSBMethods.getUserDistVDIVmList;
                }
                else if (type.Equals("PreData", StringComparison.CurrentCultureIgnoreCase))
                {
					methodName = WebServicesUtil.VSBMethods.getUserSmartaOldVm;
                }
				else if (type.Equals("PlatformManager", StringComparison.CurrentCultureIgnoreCase))
				{
					methodName = WebServicesUtil.VSBMethods.getUserDistVmForPM;
				}

				connectionInfo.quamevelLog.logger.Info(string.Format("{0} VM 정보 호출", type));
				string reStr = WebServicesUtil.RequestPlatform(connectionInfo.ServerURL
					, WebServicesUtil.QuamevelEndPoint.csbEndPoint
					, WebServicesUtil.VSBServices.ReAppSvc
					, methodName
					, connectionInfo.TokenID
					, param
					, connectionInfo.HashKey
					, Web_ContentType.APPLICATION_JSON_UTF8
					, connectionInfo.CompanyNo);
				connectionInfo.quamevelLog.logger.Info(string.Format("{0} VM 정보 호출 완료", type));

				if (reStr.Equals("NetworkError", StringComparison.CurrentCultureIgnoreCase))
				{
					userVMJson = JsonUtil.resultData("E033", Resources.SyviDorClient_Run_Failed + Resources.User_Network_Unstable);
				}
				else if (reStr.Contains("errors"))
				{
					ErrorData errorJSon = JsonUtil.DeserializeJson<ErrorData>(reStr);

					if (errorJSon.errors.code == "E002" || errorJSon.errors.message == "Token is not exists.")
					{
						userVMJson = JsonUtil.resultData("E034", Resources.Session_Expired);
					}
				}
				else
				{
					Hashmap hashmap = JsonUtil.DeserializeJson<Hashmap>(reStr);

                    if (hashmap.serverMsg.Equals("error", StringComparison.CurrentCultureIgnoreCase) || hashmap.resultList == null)
					{
						if (hashmap.resultCode.Equals("E2001", StringComparison.CurrentCultureIgnoreCase))
						{
							userVMJson = JsonUtil.resultData("E034", Resources.Session_Expired);
						}
						else
						{
							userVMJson = JsonUtil.resultData("E032", Resources.SyviDorClient_Run_Failed + Resources.ServerInfo_Get_Failed);
							connectionInfo.quamevelLog.logger.Error(string.Format("{0} VM 정보 호출에 실패했습니다. : {1}", type, reStr));
							WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E032", string.Format("{0} VM 정보 호출 오류 발생: {1}", type, reStr), connectionInfo.HashKey);
						}
					}
                    else
                    {
						// resultList[0] is parsed as plain JSON here; unlike the AD response it is
						// not decrypted.
						Resultlist userInfo = JsonUtil.DeserializeJson<Resultlist>(hashmap.resultList[0].ToString());

						// A missing clipboard setting defaults to "Y" and missing print or storage
						// settings default to "N". The gap is reported to the log system as E032
						// before the stored values are used below.
						if (userInfo.securityInfo[0].ClipSetUp == null ||
							userInfo.securityInfo[0].PrintSetUp == null ||
							userInfo.securityInfo[0].StorageSetUp == null)
						{
							if (userInfo.securityInfo[0].ClipSetUp == null) {
								userInfo.securityInfo[0].ClipSetUp = "Y";
							}

							if (userInfo.securityInfo[0].PrintSetUp == null) {
								userInfo.securityInfo[0].PrintSetUp = "N";
							}

							if (userInfo.securityInfo[0].StorageSetUp == null) {
								userInfo.securityInfo[0].StorageSetUp = "N";
							}
							WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E032", string.Format("{0} VM 정보 호출 오류 발생: securityInfo 정보 없음", type), connectionInfo.HashKey);
							userVMJson = JsonUtil.resultData("E032", Resources.SyviDorClient_Run_Failed + Resources.ServerInfo_Get_Failed);
						}

						// CloudApp and VDI keep security entry 0, while PreData and
						// PlatformManager keep entry 1, so those two need a response with at least
						// two securityInfo entries.
						if (type.Equals("CloudApp", StringComparison.CurrentCultureIgnoreCase))
						{
							connectionInfo.AppVmInfo = userInfo.vmInfo[0];
							connectionInfo.AppVMSecurityInfo = userInfo.securityInfo[0];

							//Gateway 정보 추가
							if (Convert.ToBoolean(connectionInfo.AppVmInfo.UseGateway))
							{
								connectionInfo.AppVMGatewayInfo = JsonUtil.DeserializeJson<List<Gatewayinfo>>(userInfo.gatewayInfo.ToString());
							}
						}
						else if (type.Equals("VDI", StringComparison.CurrentCultureIgnoreCase))
						{
							connectionInfo.VDIVmInfo = userInfo.vmInfo[0];
							connectionInfo.VDIVMSecurityInfo = userInfo.securityInfo[0];

							//Gateway 정보 추가
							if (Convert.ToBoolean(connectionInfo.VDIVmInfo.UseGateway))
							{
								connectionInfo.VDIVMGatewayInfo = JsonUtil.DeserializeJson<List<Gatewayinfo>>(userInfo.gatewayInfo.ToString());
							}
						}
						else if (type.Equals("PreData", StringComparison.CurrentCultureIgnoreCase))
						{
							connectionInfo.PreDataVmInfo = userInfo.vmInfo[0];
							connectionInfo.PreDataVmSecurityInfo = userInfo.securityInfo[1];

							//Gateway 정보 추가
							if (Convert.ToBoolean(connectionInfo.PreDataVmInfo.UseGateway))
							{
								connectionInfo.PreDataVMGatewayInfo = JsonUtil.DeserializeJson<List<Gatewayinfo>>(userInfo.gatewayInfo.ToString());
							}
						}
						else if (type.Equals("PlatformManager", StringComparison.CurrentCultureIgnoreCase))
						{
							connectionInfo.PlatformManagerVmInfo = userInfo.vmInfo[0];
							connectionInfo.PlatformManagerVmSecurityInfo = userInfo.securityInfo[1];

							if (Convert.ToBoolean(connectionInfo.PlatformManagerVmInfo.UseGateway))
							{
								connectionInfo.PlatformManagerVMGatewayInfo = JsonUtil.DeserializeJson<List<Gatewayinfo>>(userInfo.gatewayInfo.ToString());
							}
						}

						userVMJson = "true";
					}
				}
			}
			catch (Exception e)
			{
				WebServicesUtil.RequestLogSystem(connectionInfo.ServerURL, connectionInfo.UserID, connectionInfo.TokenID, "E032", string.Format("{0} VM 정보 호출 오류 발생: {1}", type, e.ToString()), connectionInfo.HashKey);
				throw e;
			}

			return userVMJson;
		}

		#region 각 백신 EndPoint

		public void EndPointLogOut(string isIEClose, string isLogRemove, string closeType, string mainAgent)
		{
		}

		#endregion

		/// <summary>
		/// Reads the local printer description and returns it in a VirtualChannelData. Any
		/// exception from PrinterInfo is logged and leaves printInfo empty.
		/// </summary>
		public Zalvinor.Quamevel.Library.Classes.VirtualChannelData GetPrinterInfo()
        {
			String printInfo = string.Empty;
			
			var datas = new Zalvinor.Quamevel.Library.Classes.VirtualChannelData();

			try
			{
				PrinterInfo printerInfos = new PrinterInfo();
				printInfo = printerInfos.GetPrinterInfo();
			}
			catch (ThreadAbortException e)
			{
				connectionInfo.quamevelLog.logger.Error(e.ToString());
			}
			catch (Exception e)
			{
				connectionInfo.quamevelLog.logger.Error(e.ToString());
			}
			finally
			{
				// Runs even after a failure. It polls every 100 ms until
				// IsVirtualChannelConnection becomes true, then waits another 500 ms. The wait has
				// no timeout, so the method returns only after that flag is set.
				while (connectionInfo.IsVirtualChannelConnection == false)
				{
					Thread.Sleep(100);
				}
				Thread.Sleep(500);
				datas.printInfo = printInfo;
			}

			return datas;
		}
		/// <summary>
		/// Decrypts with the same RandomKey used for the AD account responses above.
		/// </summary>
		private string GetDecryptedValue(string value)
		{
			return SecurityUtil.DecryptAes(value, connectionInfo.RandomKey);
		}

		/// <summary>
		/// Starting again while the timer exists does nothing, so repeated calls never add a second
		/// Elapsed handler.
		/// </summary>
		public void SessionTimerStart()
		{
			if (sessionTimer == null)
			{
				sessionTimer = new System.Timers.Timer();

				sessionTimer.Interval = SESSION_TIME;
				sessionTimer.Elapsed += new ElapsedEventHandler(SessionTimer_Elapsed);
				sessionTimer.Start();
			}
		}

		/// <summary>
		/// Setting the field to null after disposing lets a later SessionTimerStart build a new
		/// timer.
		/// </summary>
		public void SessionTimerStop()
		{
			if (sessionTimer != null)
			{
				sessionTimer.Stop();
				sessionTimer.Close();
				sessionTimer.Dispose();
				sessionTimer = null;
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread once per hour. The session is extended only if the user was
		/// active within the last hour: 1,200 s idle gives 1,200,000 ms, which is under 3,600,000,
		/// so the call is made, while 4,000 s idle skips it and lets the server session lapse.
		/// </summary>
		private void SessionTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				double secSinceLastInput = SecondsSinceLastInput();

				if (SESSION_TIME > (secSinceLastInput) * 1000)
				{
					try
					{
						// The response is not inspected; only thrown exceptions are logged, and
						// the timer keeps running.
						WebServicesUtil.RequestApiGateway(connectionInfo.ServerURL, WebServicesUtil.QuamevelEndPoint.isSessionEndPoint, connectionInfo.TokenID, "", "GET", connectionInfo.HashKey, Web_ContentType.APPLICATION_JSON);
						connectionInfo.quamevelLog.logger.Info("Session 연장 호출");
					}
					catch (Exception ex)
					{
						connectionInfo.quamevelLog.logger.Error(ex.ToString());
					}

				}
			}
			catch (Exception ex)
			{
				connectionInfo.quamevelLog.logger.Error(ex.ToString());
			}
		}

		/// <summary>
		/// EnableRaisingEvents must be true before Start, or Process_Exited is never called when
		/// the started process ends.
		/// </summary>
		private void DRDesignerUpdateStart(string fileName, string arguments, bool isHidden)
        {
			try
			{
				ProcessStartInfo processStart = new ProcessStartInfo(fileName, arguments);
				if (isHidden == true)
				{
					processStart.WindowStyle = ProcessWindowStyle.Hidden;
				}

				System.Diagnostics.Process proc = new System.Diagnostics.Process() { StartInfo = processStart, EnableRaisingEvents = true };
				proc.Exited += new EventHandler(Process_Exited);
				proc.Start();
			}
			catch (Exception ex)
            {
				// Any start failure is rethrown as a plain Exception carrying the file name, the
				// arguments and the original message, without the original exception.
				throw new Exception(string.Format("FileName : {0} / Arguments : {1} / Exception : {2}", fileName, arguments, ex.Message));
			}
		}

		/// <summary>
		/// After the started process exits, moves the DRDesigner folder from the Zalvinor\Quamevel
		/// tree to the root of the system drive. If a DRDesigner folder already exists there, only
		/// its VirturePrint subfolder is moved. Directory.Move throws if the destination already
		/// exists, and that case is only logged, at Info level.
		/// </summary>
		private void Process_Exited(object sender, EventArgs e)
        {
			try
			{
				if (new DirectoryInfo(string.Format(@"{0}:\DRDesigner", ResourcesUtil.GetSystemDriveLabel())).Exists == true)
				{
					Directory.Move(string.Format(@"{0}:\Zalvinor\Quamevel\DRDesigner\VirturePrint", ResourcesUtil.GetSystemDriveLabel()), string.Format(@"{0}:\DRDesigner\VirturePrint", ResourcesUtil.GetSystemDriveLabel()));
				}
                else
                {
					Directory.Move(string.Format(@"{0}:\Zalvinor\Quamevel\DRDesigner", ResourcesUtil.GetSystemDriveLabel()), string.Format(@"{0}:\DRDesigner", ResourcesUtil.GetSystemDriveLabel()));
				}
            }
			catch(Exception ex)
            {
				connectionInfo.quamevelLog.logger.Info(ex.ToString());
            }
        }

		/// <summary>
		/// Asks GetLastInputInfo for the tick count of the last keyboard or mouse input; cbSize has
		/// to hold the struct size before the call.
		/// </summary>
		private double SecondsSinceLastInput()
		{
			PInvokeUtil.LASTINPUTINFO lastInput = new PInvokeUtil.LASTINPUTINFO();
			lastInput.cbSize = (uint)Marshal.SizeOf(lastInput);
			PInvokeUtil.GetLastInputInfo(ref lastInput);

			// Subtracting as unsigned values keeps the result right across a tick-count wrap: with
			// a current tick of 10,000 and a last input at 4,000, the result is 6.0 seconds.
			return ((uint)Environment.TickCount - lastInput.dwTime) / 1000.0;
		}

		/// <summary>
		/// The download settings come from ConnectionInfo.FileDownloadinfo, which has to be filled
		/// in before this is called; the helper instance is not stored.
		/// </summary>
		public void GetFileDownLoad()
        {
			connectionInfo.quamevelLog.logger.Info("GetFileDownLoad 시작");
			new DownloadfileHelper(connectionInfo.FileDownloadinfo.zipUrl, connectionInfo.FileDownloadinfo.param, Convert.ToBoolean(connectionInfo.FileDownloadinfo.isMultiFile));
			connectionInfo.quamevelLog.logger.Info("GetFileDownLoad 완료");
		}

		/// <summary>
		/// Starts RunDll32 with the InetCpl.cpl entry point and flag value shown, without a window
		/// and without waiting for it to finish; start failures are only logged.
		/// </summary>
		private void IEHistoryRemove()
		{
			try
			{
				ProcessStartInfo proc = new ProcessStartInfo();
				proc.FileName = Path.Combine(Environment.SystemDirectory, "RunDll32.exe");
				proc.Arguments = "InetCpl.cpl,ClearMyTracksByProcess 255";
				proc.CreateNoWindow = true;
				proc.UseShellExecute = false;
				proc.RedirectStandardError = true;
				proc.RedirectStandardOutput = true;

				new Process() { StartInfo = proc }.Start();
			}
            catch(Exception e)
            {
				connectionInfo.quamevelLog.logger.Error(e.ToString());
			}
		}

		/// <summary>
		/// Fetches the user's settings from the API gateway, builds an optional
		/// second-authentication argument, then starts the local loader, or opens the server's web
		/// page when the loader is not installed. Returns "true" or an E024 result JSON, and logs
		/// the exception on failure.
		/// </summary>
		private string RunLocalApplication(string appID)
		{
			string appCheckJson = string.Empty;
			try
			{
				string runStr = string.Empty;

				// The token goes both in the query string and as the token argument of
				// RequestApiGateway.
				string MainURI = string.Format("{0}?AUTH_A_TOKEN={1}", WebServicesUtil.QuamevelEndPoint.userInfoEndPoint, connectionInfo.TokenID);
				string MainReStr = WebServicesUtil.RequestApiGateway(connectionInfo.ServerURL, MainURI, connectionInfo.TokenID, "", "POST", connectionInfo.HashKey, Web_ContentType.APPLICATION_JSON);
				connectionInfo.quamevelLog.logger.Info(MainReStr);

				string targetPath = string.Format(@"{0}:\LorraBex\NeoRS\NeoRSDeskLoader.exe", ResourcesUtil.GetSystemDriveLabel());
				// The FileInfo is built with forward slashes only to test that the file exists;
				// the original backslash path is what gets launched.
				FileInfo NeoRSLoader = new FileInfo(targetPath.Replace('\\', '/'));

				ApiGateWayObject apiGatewayResult = JsonUtil.DeserializeJson<ApiGateWayObject>(MainReStr);

				// The second-authentication argument is built only when the gateway answers 200
				// and use_second_certification is "T" (any case); otherwise runStr stays empty and
				// the loader starts with no arguments.
				if (apiGatewayResult.resultCode == 200 && apiGatewayResult.resultData.use_second_certification.Equals("T", StringComparison.CurrentCultureIgnoreCase))
				{
					CAPICOM.EncryptedDataClass encData = new CAPICOM.EncryptedDataClass();
					encData.Algorithm.Name = CAPICOM.CAPICOM_ENCRYPTION_ALGORITHM.CAPICOM_ENCRYPTION_ALGORITHM_AES;
					encData.SetSecret("<ENCRYPTION_SECRET>", CAPICOM.CAPICOM_SECRET_TYPE.CAPICOM_SECRET_PASSWORD);

					// IDs without "@" get a fixed domain suffix. Content is "id|HHmmss", with the
					// time five seconds ahead: user1 at 14:03:58 gives "user1@…|140403" before
					// encryption.
					if (connectionInfo.UserID.Contains("@"))
                    {
						encData.Content = string.Format("{0}|{1}", connectionInfo.UserID, DateTime.Now.AddSeconds(5).ToString("HHmmss"));
					}
                    else
                    {
						encData.Content = string.Format("{0}|{1}", connectionInfo.UserID + "@zalvinor.com", DateTime.Now.AddSeconds(5).ToString("HHmmss"));
					}
					string encData_Str = encData.Encrypt(CAPICOM.CAPICOM_ENCODING_TYPE.CAPICOM_ENCODE_BASE64);
					// CAPICOM's Base64 output is line-wrapped, and the CRLF pairs are removed so
					// the argument stays on one line.
					encData_Str = encData_Str.Replace("\r\n", "");

					runStr = string.Format("DubleSecretDesk{0}", encData_Str);

				}

				if (NeoRSLoader.Exists)
                {
					ProcessUtil.ProcessStart(targetPath, runStr, false);
				}
                else
                {
					// The host comes from the QUAMEVEL_SERVER_IP environment variable, with a
					// built-in fallback address when it is not set.
					Process.Start("http://" + (Environment.GetEnvironmentVariable("QUAMEVEL_SERVER_IP") ?? "203.0.113.10") + "/NeoRs");
				}

				appCheckJson = "true";
			}
			catch (Exception e)
			{
				appCheckJson = JsonUtil.resultData("E024", "클라이언트 프로그램 실행에 실패했습니다.");
				connectionInfo.quamevelLog.logger.Error(e.ToString());
			}
			return appCheckJson;
		}

		/// <summary>
		/// Asks the storage service to resolve filePath for the given type. It returns the first
		/// resultList entry on success, and an E024 result JSON when serverMsg is missing or not
		/// "success", or when the request throws.
		/// </summary>
		public string GetStorageRealPath(string filePath, string type)
        {
			string path = string.Empty;

			try
			{
				JObject json = new JObject();
				json.Add("TokenID", connectionInfo.TokenID);
				json.Add("type", type);
				json.Add("path", filePath);
			

				String reStr = WebServicesUtil.RequestPlatform(connectionInfo.ServerURL, 
                    WebServicesUtil.QuamevelEndPoint.csbEndPoint, 
                    WebServicesUtil.StorageServices.storageService,
                    WebServicesUtil.StorageMethods.getStorageFilePath, 
                    connectionInfo.TokenID, 
                    json.ToString(),
					connectionInfo.HashKey,
					Web_ContentType.APPLICATION_JSON_UTF8,
					connectionInfo.CompanyNo);

				JObject jsonobj = JObject.Parse(reStr);

				if (jsonobj.Property("serverMsg") != null)
                {
					if (jsonobj["serverMsg"].ToString().Equals("success", StringComparison.CurrentCultureIgnoreCase))
                    {
						// The response is parsed a second time here; it holds the same content as
						// jsonobj.
						path = JObject.Parse(reStr)["resultList"][0].ToString();
					}
                    else
                    {
						path = JsonUtil.resultData("E024", "getStorageFilePath 요청에 실패하였습니다.");
						connectionInfo.quamevelLog.logger.Error(string.Format("getStorageFilePath 요청에 실패하였습니다. : {0}", reStr));
					}
				}
                else
                {
					path = JsonUtil.resultData("E024", "GetStorageRealPath serverMsg 값이 없습니다.");
					connectionInfo.quamevelLog.logger.Error(string.Format("GetStorageRealPath serverMsg 값이 없습니다. : {0}", reStr));
				}
			}
			catch (Exception e)
            {
				connectionInfo.quamevelLog.logger.Error(e.ToString());
				path = JsonUtil.resultData("E024", "GetStorageRealPath 요청에 실패했습니다.");
			}

			// Runs on every outcome, error JSON included, so any "/" in the result becomes "\":
			// "a/b/c.txt" becomes "a\b\c.txt".
			path = path.Replace("/", @"\");
			return path;
        }
	}
}
