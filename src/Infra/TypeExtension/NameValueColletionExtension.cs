/*
 * Copies a NameValueCollection into a Dictionary under the same names. For a key with several
 * values the indexer returns them joined by commas, so the dictionary holds that single string.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Infra.TypeExtension
{
  public static class NameValueColletionExtension
  {
    public static Dictionary<string, object> ToDictionary(this NameValueCollection parametros)
    {
      Dictionary<string, object> result = new Dictionary<string, object>();

      foreach (string key in parametros.Keys)
      {
        result.Add(key, parametros[key]);
      }

      return result;
    }
  }
}
