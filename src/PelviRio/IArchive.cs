using System.Collections.Generic;

namespace PelviRio
{
    /// <summary>
    /// Both directions of a serialization: while sending, DoSomething writes the named value; while
    /// receiving, it reads the named value back into the reference or list.
    /// </summary>
    public interface IArchive
    {
        bool IsSending();
        bool IsReceiving();
        void DoSomething(string key, List<int> values);
        void DoSomething(string key, ref int value);
        void DoSomething(string key, ref long value);
    }
}
