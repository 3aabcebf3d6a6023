/*
 * Callback signatures that all receive an eErrorCode and a JSON result string. Some also take a
 * CMatch, a string parameter, or a native pointer with a uint size. The internal match variant
 * passes the match as a raw IntPtr.
 */
using System;

namespace CloudBuilderUnity
{
    public delegate void MatchResultDelegate(eErrorCode aErrorCode, string aJSONResult, CMatch aMatch);
    public delegate void MatchResultInternalDelegate(eErrorCode aErrorCode, string aJSONResult, IntPtr aMatch);
    public delegate void CloudBuilderDelegate(eErrorCode aErrorCode, string aJSONResult);
    public delegate void CloudBuilderDelegateWithString(eErrorCode aErrorCode, string aJSONResult, string aParam);
    public delegate void CloudBuilderDelegateBinary(eErrorCode aErrorCode, string aJSONResult, IntPtr aPointer, uint aSize);
    public delegate void CloudBuilderDelegateBinaryWithString(eErrorCode aErrorCode, string aJSONResult, IntPtr aPointer, uint aSize, string aParam);
}
