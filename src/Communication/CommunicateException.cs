/*
 * Exception type for the communication layer. The parameterless constructor supplies a fixed
 * default message, the next two pass a message and an inner exception to Exception, and the
 * protected constructor rebuilds the exception from serialized data.
 */
using System;

namespace Norremex.Communication
{
    [global::System.Serializable()]
    public class CommunicateException : Exception
    {
        //
        // 為一般例外狀況類別定義三個常用的建構函式。
        //
        public CommunicateException() : base("Packet IsNot Format.") { }
        public CommunicateException(string message) : base(message) { }
        public CommunicateException(string message, System.Exception inner) : base(message, inner) { }

        // 做為在序列化過程中取消序列化
        // 類別例外狀況的要求 (當類別
        // 有一個無法序列化的欄位時，是必要的項目)。
        // 
        protected CommunicateException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
