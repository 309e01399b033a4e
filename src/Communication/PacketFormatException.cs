/*
 * Signals a reply that does not have the expected packet format. Communicator.CMD catches it and
 * tries the command again instead of giving up. The constructors forward the message, the inner
 * exception or the serialized data to Exception.
 */
using System;
namespace Norremex.Communication {
    [global::System.Serializable()]
    public class PacketFormatException : Exception {
        //
        // 為一般例外狀況類別定義三個常用的建構函式。
        //
        public PacketFormatException() : base("Packet IsNot Format.") { }
        public PacketFormatException(string message) : base(message) { }
        public PacketFormatException(string message, System.Exception inner) : base(message, inner) { }

        // 做為在序列化過程中取消序列化
        // 類別例外狀況的要求 (當類別
        // 有一個無法序列化的欄位時，是必要的項目)。
        // 
        protected PacketFormatException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
