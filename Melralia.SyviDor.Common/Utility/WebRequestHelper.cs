/*
 * Sends an HTTP request and hands back the open HttpWebResponse. Each overload encodes the data as
 * UTF-8, sets the method, content type, length, keep-alive and an Accept-Charset header, and
 * writes the bytes as the request body. The overloads differ only in the extra headers they add:
 * clientId, service and method, or all three. Only the clientID-only overload returns early for
 * GET without writing a body. For URLs starting with "https", SSLValidator.OverrideValidation is
 * called before the request is created, and the caller owns the returned response and must close
 * or dispose it.
 */
using System;
using System.Text;
using System.Net;

namespace Melralia.SyviDor.Common.Utility
{
    /// <summary>
    /// HttpWebRequest를 사용하여
    /// 원하는 형태로 응답을 받는 유틸리티 클래스
    /// </summary>
    public static class WebRequestHelper
    {
        /// <summary>
        /// HttpWebResponse 응답객체 가져오기
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="method"></param>
        /// <param name="contentType"></param>
        /// <returns></returns>
        public static HttpWebResponse GetResponse(string url, string data, string method, string contentType)
        {
            // Both are declared outside the try so the finally block can still close the stream if
            // writing or GetResponse throws.
            HttpWebRequest httpRequest = null;
            System.IO.Stream requestStream = null;
            try
            {
                //https 요청은 서버 인증서를 검증함 (검증 오류가 있는 인증서는 거부)
                if (url.StartsWith("https"))
                {
                    SSLValidator.OverrideValidation();
                }
                // ContentLength is taken from the byte count, not the string length, so a
                // non-ASCII payload is counted correctly; for example, "한" is one char but three
                // UTF-8 bytes. A null data string makes GetBytes throw before any request is
                // created.
                byte[] requestByte = Encoding.UTF8.GetBytes(data);
                httpRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                httpRequest.Method = method;
                httpRequest.ContentType =  contentType;
                // Must match exactly the number of bytes written below, because HttpWebRequest
                // refuses to send more bytes than the declared length.
                httpRequest.ContentLength = requestByte.Length;
                httpRequest.KeepAlive = true;
                // Headers.Add(string) takes a single "name:value" string and splits it at the
                // colon.
                httpRequest.Headers.Add("Accept-Charset:UTF-8");
                // Writes the body unconditionally, so this overload expects a method that carries
                // a body, such as POST; the framework refuses a request stream for GET.
                requestStream = httpRequest.GetRequestStream();
                requestStream.Write(requestByte, 0, requestByte.Length);
                // Closing here completes the body before GetResponse is called; the second Close
                // in finally has no further effect on a stream that is already closed.
                requestStream.Close();
                // HttpWebRequest.GetResponse throws WebException for error status codes, so a
                // returned response normally has a success status.
                return (HttpWebResponse)httpRequest.GetResponse();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Covers the case where an exception is thrown after GetRequestStream but before
                // the explicit Close above.
                if (requestStream != null) requestStream.Close();
            }
        }

        /// <summary>
        /// HttpWebResponse 응답객체 가져오기
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="method"></param>
        /// <param name="contentType"></param>
        /// <param name="clientID"></param>
        /// <returns></returns>
        public static HttpWebResponse GetResponse(string url, string data, string method, string contentType, string clientID)
        {
            HttpWebRequest httpRequest = null;
            System.IO.Stream requestStream = null;
            try
            {
                //https 요청은 서버 인증서를 검증함 (검증 오류가 있는 인증서는 거부)
                if (url.StartsWith("https"))
                {
                    SSLValidator.OverrideValidation();
                }
                byte[] requestByte = Encoding.UTF8.GetBytes(data);
                httpRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                httpRequest.Method = method;
                httpRequest.ContentType =  contentType;
                httpRequest.ContentLength = requestByte.Length;
                httpRequest.KeepAlive = true;
                // The caller's clientID is sent as a custom "clientId" header, added ahead of
                // Accept-Charset.
                httpRequest.Headers.Add(string.Format("clientId:{0}", clientID));
                httpRequest.Headers.Add("Accept-Charset:UTF-8");
                // For GET no request stream is opened and the encoded data is never sent. The
                // string comparison is case-sensitive, so "get" falls through to the body-writing
                // path.
                if (method == "GET") return (HttpWebResponse)httpRequest.GetResponse();
                requestStream = httpRequest.GetRequestStream();
                requestStream.Write(requestByte, 0, requestByte.Length);
                requestStream.Close();
                return (HttpWebResponse)httpRequest.GetResponse();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (requestStream != null) requestStream.Close();
            }
        }

        /// <summary>
        /// HttpWebResponse 응답객체 가져오기
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="method"></param>
        /// <param name="contentType"></param>
        /// <param name="header_Service"></param>
        /// <param name="header_Method"></param>
        /// <returns></returns>
        public static HttpWebResponse GetResponse(string url, string data, string method, string contentType, string header_Service, string header_Method)
        {
            HttpWebRequest httpRequest = null;
            System.IO.Stream requestStream = null;
            try
            {
                //https 요청은 서버 인증서를 검증함 (검증 오류가 있는 인증서는 거부)
                if (url.StartsWith("https"))
                {
                    SSLValidator.OverrideValidation();
                }
                byte[] requestByte = Encoding.UTF8.GetBytes(data);
                httpRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                httpRequest.Method = method;
                httpRequest.ContentType =  contentType;
                httpRequest.ContentLength = requestByte.Length;
                httpRequest.KeepAlive = true;
                httpRequest.Headers.Add("Accept-Charset:UTF-8");
                // This "service" header and the "method" header below are custom headers, separate
                // from the HTTP verb assigned to httpRequest.Method.
                httpRequest.Headers.Add(string.Format("service:{0}", header_Service));
                httpRequest.Headers.Add(string.Format("method:{0}", header_Method));
                requestStream = httpRequest.GetRequestStream();
                requestStream.Write(requestByte, 0, requestByte.Length);
                requestStream.Close();
                return (HttpWebResponse)httpRequest.GetResponse();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Same cleanup as the other overloads: the stream is closed only if
                // GetRequestStream got far enough to assign it.
                if (requestStream != null) requestStream.Close();
            }
        }

        /// <summary>
        /// HttpWebResponse 응답객체 가져오기
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="method"></param>
        /// <param name="contentType"></param>
        /// <param name="clientID"></param>
        /// <param name="header_Service"></param>
        /// <param name="header_Method"></param>
        /// <returns></returns>
        public static HttpWebResponse GetResponse(string url, string data, string method, string contentType, string clientID, string header_Service, string header_Method)
        {
            HttpWebRequest httpRequest = null;
            System.IO.Stream requestStream = null;
            try
            {
                //https 요청은 서버 인증서를 검증함 (검증 오류가 있는 인증서는 거부)
                if (url.StartsWith("https"))
                {
                    SSLValidator.OverrideValidation();
                }
                byte[] requestByte = Encoding.UTF8.GetBytes(data);
                httpRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                httpRequest.Method = method;
                httpRequest.ContentType =  contentType;
                httpRequest.ContentLength = requestByte.Length;
                httpRequest.KeepAlive = true;
                httpRequest.Headers.Add("Accept-Charset:UTF-8");
                // All three custom headers are added after Accept-Charset, in the order clientId,
                // service, method.
                httpRequest.Headers.Add(string.Format("clientId:{0}", clientID));
                httpRequest.Headers.Add(string.Format("service:{0}", header_Service));
                httpRequest.Headers.Add(string.Format("method:{0}", header_Method));
                // Like the two-header overload, this one always writes a body and has no early
                // return for GET.
                requestStream = httpRequest.GetRequestStream();
                requestStream.Write(requestByte, 0, requestByte.Length);
                requestStream.Close();
                return (HttpWebResponse)httpRequest.GetResponse();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closes the request stream if an exception left it open; the response itself is
                // never closed here and stays the caller's to release.
                if (requestStream != null) requestStream.Close();
            }
        }
    }
}
