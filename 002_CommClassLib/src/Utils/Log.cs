using System;
using System.Collections.Generic;

namespace CommClassLib.Utils
{
    /// <summary>
    /// In-memory exchange log of a transport, comm_client or the request manager: lines with their time,
    /// read back by the exchange diagnostics (.log1/.log2). Every TX/RX byte is logged, so only the last
    /// MaxStrings lines are kept.
    /// </summary>
    public class Log
    {
        public const int MaxStrings = 10000;

        private readonly object _locker = new object();
        private readonly List<string> _strings = new List<string>();

        public string Title { get; set; } = "";

        public void AddString(string _str)
        {
            lock (_locker)
            {
                if (_strings.Count >= MaxStrings)
                    _strings.RemoveRange(0, _strings.Count - MaxStrings + 1);
                _strings.Add(DateTime.Now.ToString("HH:mm:ss.fff") + " " + _str);
            }
        }

        /// <summary>
        /// Copy of the lines kept
        /// </summary>
        public List<string> GetStrings()
        {
            lock (_locker)
                return new List<string>(_strings);
        }
    }
}
