/*
 * Wraps each call to the game server SDK (setup, the logins, logout and named server functions) in
 * a callback built by Answer, which first updates the offline state and then routes the result to
 * either the error or the success callback. Login calls go through LoginAnswer, which pulls the
 * session keys, email and name out of the success JSON. The static helpers read typed values from
 * LitJson objects, falling back to a default instead of throwing. They also turn server time text
 * into a UTC time and an offset from the device clock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CloudBuilderUnity;
using LitJson;
using TELVOVIO.Engine;
using UnityEngine;

namespace TELVOVIO.ClanOfTheCloud
{
    /// <summary>
    /// The game server SDK's user: turns the SDK's (error code, JSON) answers into success and
    /// error callbacks, the success side getting the answer read with LitJson, and sets the
    /// offline mode from each answer.
    /// </summary>
    public class CloudBuilderManager : Singleton<CloudBuilderManager>
    {
        [Serializable]
        public class LocalizationKeys
        {
            [LocalizationKey]
            public string CotcErrorTitle = "CotcErrorTitle";
            [LocalizationKey]
            public string CotcCheckErrorNetworkError = "CotcCheckErrorNetworkError";
        }

        public LocalizationKeys localizationKeys = new LocalizationKeys();

        /// <summary>
        /// Reads an ISO 8601 UTC time ("2017-03-01T10:00:00.000Z") as a UTC DateTime;
        /// DateTime.MinValue when empty or unreadable.
        /// </summary>
        public static DateTime IsoStringToDateTime(string _iso)
        {
            DateTime result;
            // AssumeUniversal treats text with no offset as UTC, and AdjustToUniversal converts
            // any offset, so "2017-03-01T12:00:00+02:00" gives 10:00 UTC.
            if (string.IsNullOrEmpty(_iso) || !DateTime.TryParse(_iso, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result))
                return DateTime.MinValue;
            return result;
        }

        public void Setup(SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            // The setup answer's JSON is ignored; success only signals that setup finished.
            CClan.Setup(Answer(_json => { if (_onSuccess != null) _onSuccess(); }, _onError));
        }

        public void LoginAnonymous(SuccessLoginDelegate _onSuccess, ErrorDelegate _onError)
        {
            CClan.LoginAnonymous(LoginAnswer(_onSuccess, _onError));
        }

        public void Login(string _email, string _password, SuccessLoginDelegate _onSuccess, ErrorDelegate _onError)
        {
            CClan.Login(_email, _password, LoginAnswer(_onSuccess, _onError));
        }

        public void ResumeSession(string _gamerId, string _gamerSecret, SuccessLoginDelegate _onSuccess, ErrorDelegate _onError)
        {
            CClan.ResumeSession(_gamerId, _gamerSecret, LoginAnswer(_onSuccess, _onError));
        }

        public void Logout(SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            CClan.Logout(Answer(_json => { if (_onSuccess != null) _onSuccess(); }, _onError));
        }

        /// <summary>
        /// Runs a server function by name; _args become its JSON arguments. Either callback may be
        /// null.
        /// </summary>
        public void RunBatch(string _name, Dictionary<string, object> _args, Action<JsonData> _onSuccess, ErrorDelegate _onError)
        {
            // A null _args becomes an empty dictionary, so the server function receives "{}".
            CClan.RunBatch(_name, JsonMapper.ToJson(_args ?? new Dictionary<string, object>()), Answer(_onSuccess, _onError));
        }

        /// <summary>The message of an error answer, else the error code's name.</summary>
        public static string ErrorMessage(eErrorCode _code, string _json)
        {
            // An empty or non-JSON body makes ToObject throw, and a body without "message" returns
            // null; both fall through to the code's name, such as enNetworkError.
            try
            {
                string message = JsonString(JsonMapper.ToObject(_json), "message");
                if (!string.IsNullOrEmpty(message))
                    return message;
            }
            catch (Exception) { }
            return _code.ToString();
        }

        /// <summary>Server clock minus the device clock, from an answer's "serverTime".</summary>
        public static TimeSpan ServerDelta(JsonData _json)
        {
            DateTime serverTime = IsoStringToDateTime(JsonString(_json, "serverTime"));
            // MinValue marks a missing or unreadable time, which gives a zero offset. A server at
            // 10:00:05 against a device at 10:00:00 gives +5 seconds.
            return serverTime == DateTime.MinValue ? TimeSpan.Zero : serverTime - DateTime.UtcNow;
        }

        public static int JsonInt(JsonData _object, string _key, int _default = 0)
        {
            // A null or non-object node, a missing key or a null value all give _default.
            if (_object == null || !_object.IsObject || !_object.Keys.Contains(_key) || _object[_key] == null)
                return _default;
            JsonData value = _object[_key];
            // Any LitJson number kind is accepted; a double is truncated toward zero, so 2.9 gives
            // 2. Strings and booleans give _default.
            if (value.IsInt) return (int)value;
            if (value.IsLong) return (int)(long)value;
            if (value.IsDouble) return (int)(double)value;
            return _default;
        }

        public static string JsonString(JsonData _object, string _key)
        {
            if (_object == null || !_object.IsObject || !_object.Keys.Contains(_key) || _object[_key] == null)
                return null;
            // A value that is not a string comes back as its ToString text, so the number 42 gives
            // "42".
            return _object[_key].IsString ? (string)_object[_key] : _object[_key].ToString();
        }

        public static bool JsonBool(JsonData _object, string _key)
        {
            // Only a real JSON true counts; the string "true" or the number 1 gives false.
            return _object != null && _object.IsObject && _object.Keys.Contains(_key) && _object[_key] != null
                && _object[_key].IsBoolean && (bool)_object[_key];
        }

        static CloudBuilderDelegate Answer(Action<JsonData> _onSuccess, ErrorDelegate _onError)
        {
            return (eErrorCode _code, string _json) =>
            {
                // Every answer tells whether the server can be reached: the offline mode follows it.
                OfflineModeManager.SetOffline(_code == eErrorCode.enNetworkError);
                // Every code other than enOK goes to _onError, including a network error after
                // offline mode has been switched on.
                if (_code != eErrorCode.enOK)
                {
                    if (_onError != null)
                        _onError(ErrorMessage(_code, _json));
                }
                else if (_onSuccess != null)
                    _onSuccess(JsonMapper.ToObject(string.IsNullOrEmpty(_json) ? "{}" : _json));
            };
        }

        static CloudBuilderDelegate LoginAnswer(SuccessLoginDelegate _onSuccess, ErrorDelegate _onError)
        {
            return Answer(_json =>
            {
                if (_onSuccess != null)
                    _onSuccess(JsonString(_json, "gamer_id"), JsonString(_json, "gamer_secret"), JsonString(_json, "email"), JsonString(_json, "name"), null);
            }, _onError);
        }
    }
}
