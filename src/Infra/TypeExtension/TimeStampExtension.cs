/*
 * Overwrites the start of destination with all bytes of source; destination must be at least as
 * long as source or BlockCopy throws.
 */
using System;

namespace Infra.TypeExtension
{
  public static class TimeStampExtension
  {
    public static void CopyFrom(this byte[] destination, byte[] source)
    {
      Buffer.BlockCopy(source, 0, destination, 0, source.Length);
    }
  }
}
