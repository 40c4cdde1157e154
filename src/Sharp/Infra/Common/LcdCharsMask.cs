/*
 * Flag bits for character classes; All, 0x1f, combines all five.
 */
using System;

namespace Sharp.Infra.Common
{
    [Flags]
    public enum LcdCharsMask
    {
        Blank = 0x01,
        Digs = 0x02,
        UCase = 0x04,
        LCase = 0x08,
        Symbol = 0x10,
        All = 0x1f
    }
}
