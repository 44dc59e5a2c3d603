/*
 * Thin Newtonsoft.Json wrappers: deserialization uses the library defaults, while serialization
 * shares one settings object that drops null-valued members.
 */
using Newtonsoft.Json;

namespace Zalvinor.Quamevel.Library
{
    public static class JsonUtil
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        public static T DeserializeJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string SerializeJSon(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        /// <summary>
        /// 웹 페이지로 돌려주는 결과 {"resultCode":..,"resultMsg":..}
        /// </summary>
        public static string resultData(string resultCode, string resultMsg)
        {
            // With nulls ignored, a null argument can leave its key out of the returned JSON.
            return SerializeJSon(new Classes.ResultObject { resultCode = resultCode, resultMsg = resultMsg });
        }
    }
}
