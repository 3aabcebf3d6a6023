/*
 * Callback delegate types for results. The success delegates carry an int, float, long, bool,
 * DateTime, string, object, login fields or an EndGameMultiplierJson, and SuccessDelegate carries
 * nothing. The error delegates carry a message or a bool. All string parameters default to null,
 * so callers may invoke those delegates with no arguments.
 */
namespace TELVOVIO
{
    public delegate void SuccessIntDelegate(int _intValue);
    public delegate void SuccessFloatDelegate(float _floatValue);
    public delegate void SuccessLongDelegate(long _longValue);
    public delegate void SuccessBoolDelegate(bool _boolValue);
    public delegate void SuccessDateTimeDelegate(System.DateTime _dateTime);
    public delegate void SuccessStringDelegate(string _stringValue = null);
    public delegate void SuccessLoginDelegate(string _gamerId = null, string _gamerSecret = null, string _email = null, string _firstName = null, string _lastName = null);
    public delegate void SuccessDelegate();
    public delegate void ErrorDelegate(string _errorMessage = null);
    public delegate void ErrorBoolDelegate(bool _boolValue);
    public delegate void SuccessObjectDelegate(object _value);
    public delegate void SuccessEndGameMultiplierDelegate(ClanOfTheCloud.CloudBuilder_BatchObjects.EndGameMultiplierJson _endGameMultiplierJson);
}
