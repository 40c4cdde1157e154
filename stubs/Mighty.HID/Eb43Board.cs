// Stand-in for the EB43 board on USB (Vid 6017, Pid 2000), reached through the Mighty.HID stand-in:
// it keeps RAM, internal EEPROM and I2C EEPROM while the process runs and answers the board protocol.
using System;

namespace Mighty.HID
{
    /// <summary>
    /// Message layout (after the report id): [0] command, [1..2] address little-endian, [3] count,
    /// [4..] payload. Writes 2, 4 and 8 store the payload, reads 3, 5 and 9 return the stored bytes;
    /// each is answered with command + 10, the same address and count. 0xF0 is answered with 0xF0
    /// and 5 bytes: firmware * 10 + release little-endian in bytes 0-1, the interface in byte 4.
    /// </summary>
    public static class Eb43Board
    {
        public const int Vid = 6017;
        public const int Pid = 2000;
        public const string Path = "sim:eb43";
        public const int MemorySize = 0x10000;
        public const byte Firmware = 12, Release = 3, Interface = 7;

        private const byte GetVersion = 0xF0;
        private static readonly object _lock = new object();
        private static readonly byte[] _ram = new byte[MemorySize];
        private static readonly byte[] _intEeprom = new byte[MemorySize];
        private static readonly byte[] _i2cEeprom = new byte[MemorySize];

        public static bool IsPlugged { get; private set; } = true;

        /// <summary>
        /// How many times the board was plugged back; a handle opened before that is dead.
        /// </summary>
        internal static int Replugs { get; private set; }

        /// <summary>
        /// Unplugs (false) or plugs back (true) the board; its memories are kept.
        /// </summary>
        public static void Plug(bool plugged)
        {
            if (plugged && !IsPlugged)
                Replugs++;
            IsPlugged = plugged;
        }

        /// <summary>
        /// The answer report to one request report, or null for a command the board ignores.
        /// </summary>
        internal static byte[] Answer(byte[] report)
        {
            byte command = report[1];
            int address = report[2] | report[3] << 8;
            int count = report[4];
            var answer = new byte[report.Length];

            if (command == GetVersion)
            {
                int version = Firmware * 10 + Release;
                answer[1] = GetVersion;
                answer[2] = (byte)version;
                answer[3] = (byte)(version >> 8);
                answer[6] = Interface;
                return answer;
            }

            byte[] memory = command switch
            {
                2 or 3 => _ram,
                4 or 5 => _intEeprom,
                8 or 9 => _i2cEeprom,
                _ => null
            };
            if (memory == null || count > report.Length - 5)
                return null;

            lock (_lock)
            {
                for (int i = 0; i < count; i++)
                {
                    int at = (address + i) % MemorySize;
                    if (command % 2 == 0)
                        memory[at] = report[5 + i];
                    else
                        answer[5 + i] = memory[at];
                }
            }

            answer[1] = (byte)(command + 10);
            answer[2] = report[2];
            answer[3] = report[3];
            answer[4] = report[4];
            return answer;
        }
    }
}
