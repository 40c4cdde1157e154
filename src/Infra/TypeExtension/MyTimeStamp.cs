/*
 * Reads a byte array as a big-endian 64-bit integer, returning 0 for null; the static entry
 * creates an instance to call the private converter.
 */
using System;
using System.Linq;

namespace Infra.TypeExtension
{
  public class MyTimeStamp
  {
    public static long ConvertToInt(byte[] timestamp)
    {
      return new MyTimeStamp().convertToInt(timestamp);
    }
    private long convertToInt(byte[] timestamp)
    {
      if (timestamp == null)
        return 0;
      else
        return BitConverter.ToInt64(
          BitConverter.IsLittleEndian
              ? timestamp.Reverse().ToArray()
              : timestamp, 0);
    }
  }
}
