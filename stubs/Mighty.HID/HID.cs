// Stand-in for the Mighty.HID library (HIDBrowse, HIDInfo, HIDDev): instead of the machine's USB HID
// devices it lists and opens the simulated EB43 board of Eb43Board.cs.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Mighty.HID
{
    /// <summary>
    /// A HID device present on the machine.
    /// </summary>
    public class HIDInfo
    {
        public HIDInfo(string path, int vid, int pid)
        {
            Path = path;
            Vid = vid;
            Pid = pid;
        }

        public string Path { get; }

        public int Vid { get; }

        public int Pid { get; }
    }

    public static class HIDBrowse
    {
        /// <summary>
        /// Lists the HID devices present: the simulated board while it is plugged in.
        /// </summary>
        public static List<HIDInfo> Browse()
        {
            var list = new List<HIDInfo>();
            if (Eb43Board.IsPlugged)
                list.Add(new HIDInfo(Eb43Board.Path, Eb43Board.Vid, Eb43Board.Pid));
            return list;
        }
    }

    /// <summary>
    /// An open HID device. Each report is 65 bytes: the report id, then the 64-byte message. Every
    /// report written is answered by the board, and the answers are read back in order.
    /// </summary>
    public class HIDDev : IDisposable
    {
        public const int ReportLength = 65;

        private readonly Queue<byte[]> _answers = new Queue<byte[]>();
        private bool _open;
        private int _replugs;

        public void Open(HIDInfo info)
        {
            if (info.Path != Eb43Board.Path || !Eb43Board.IsPlugged)
                throw new System.IO.IOException("HID: device not present: " + info.Path);
            _open = true;
            _replugs = Eb43Board.Replugs;
        }

        public void Close()
        {
            _open = false;
            lock (_answers)
                _answers.Clear();
        }

        public void Dispose()
        {
            Close();
        }

        public Task WriteAsync(byte[] report, CancellationToken token)
        {
            try
            {
                CheckReport(report);
                var answer = Eb43Board.Answer(report);
                if (answer != null)
                    lock (_answers)
                        _answers.Enqueue(answer);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        /// <summary>
        /// Fills report with the next answer. With none waiting the task ends only when token is
        /// cancelled, as a device that stays silent.
        /// </summary>
        public Task ReadAsync(byte[] report, CancellationToken token)
        {
            try
            {
                CheckReport(report);
                lock (_answers)
                {
                    if (_answers.Count == 0)
                        return Task.Delay(Timeout.Infinite, token);
                    Array.Copy(_answers.Dequeue(), report, ReportLength);
                }
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        private void CheckReport(byte[] report)
        {
            if (!_open)
                throw new InvalidOperationException("HID: device not open");
            if (!Eb43Board.IsPlugged || _replugs != Eb43Board.Replugs)
                throw new System.IO.IOException("HID: device not present: " + Eb43Board.Path);
            if (report.Length != ReportLength)
                throw new ArgumentException($"HID: report of {report.Length} bytes, not {ReportLength}");
        }
    }
}
