using System.Collections.Generic;

namespace PelviRio
{
    /// <summary>
    /// Both directions of a serialization: while sending, Serialize writes the named value; while
    /// receiving, it reads the named value back into the reference or list.
    /// </summary>
    public interface IArchive
    {
        bool IsSending();
        bool IsReceiving();
        void Serialize(string key, List<int> values);
        void Serialize(string key, ref int value);
        void Serialize(string key, ref long value);
    }
}
