/*
 * Decides whether an object of type T matches a search text by reading its public properties
 * through reflection. Each value is upper-cased and stripped of accents before it is compared with
 * the search text. A property matches if it contains the text, if one of its space-separated words
 * is within two edits of it, or if the whole value is within two edits. The first matching
 * property returns true.
 */
namespace Infra.Service
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    public class ComparadorDeTexto<T>
    {
        public bool Compara(T c, IEnumerable<string> searchPropertiesNames, string currentTextToSearch)
        {
            // Any exception ends the search with false, including the one a null
            // currentTextToSearch raises on ToUpperInvariant.
            try
            {
                var type = typeof(T);
                // Names in searchPropertiesNames that match no property are ignored, and a null or
                // empty list means every public property is checked.
                IEnumerable<PropertyInfo> props = (searchPropertiesNames != null && searchPropertiesNames.Any())
                    ? type.GetProperties().Where(p => searchPropertiesNames.Contains(p.Name))
                    : type.GetProperties();

                foreach (var property in props)
                {
                    // Indexed properties are skipped because GetValue with no index arguments
                    // cannot read them.
                    if (property.Name == "Tag" || property.GetIndexParameters().Length > 0) continue;

                    var value = property.GetValue(c, null);
                    string stringPropertyValue = value == null ? null : value.ToString();

                    if (string.IsNullOrWhiteSpace(stringPropertyValue)) continue;

                    string candidato = removerAcentos(stringPropertyValue.ToUpperInvariant());
                    // An empty search text is contained in every value, so it matches the first
                    // property whose value is not blank.
                    string search = removerAcentos(currentTextToSearch.ToUpperInvariant());

                    // Quebra o candidato em palavras
                    var palavras = removerAcentos(stringPropertyValue.ToUpperInvariant()).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    // 1. "Contains" direto continua valendo (ex: "sojA" está dentro de "SOJA")
                    if (candidato.Contains(search))
                    {
                        return true;
                    }

                    // 2. Avalia por palavra
                    foreach (var palavra in palavras)
                    {
                        if (levenshteinDistance(palavra, search) <= 2)
                            return true;
                    }

                    // 3. Avalia o texto completo como fallback
                    int distance = levenshteinDistance(candidato, search);
                    if (distance <= 2)
                        return true;
                }

            }
            catch
            {
            }


            return false;
        }


        private string removerAcentos(string texto)
        {
            if (string.IsNullOrWhiteSpace(texto)) return texto;

            // FormD splits a letter such as Ã into A plus a combining mark, so dropping
            // NonSpacingMark characters and recomposing turns ÃÇ into AC.
            string normalized = texto.Normalize(NormalizationForm.FormD);
            var stringBuilder = new StringBuilder();

            foreach (var c in normalized)
            {
                var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(c);
                if (unicodeCategory != UnicodeCategory.NonSpacingMark)
                    stringBuilder.Append(c);
            }

            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }
        /// <summary>
        /// Keeps a single row of the edit-distance table, with prevDiagonal holding the previous
        /// row's upper-left value. SOIA against SOJA gives 1, which passes the two-edit threshold.
        /// </summary>
        private int levenshteinDistance(string a, string b)
        {
            if (string.IsNullOrEmpty(a)) return b.Length;
            if (string.IsNullOrEmpty(b)) return a.Length;

            var distance = new int[b.Length + 1];
            for (int j = 0; j <= b.Length; j++) distance[j] = j;

            for (int i = 1; i <= a.Length; i++)
            {
                int prevDiagonal = distance[0];
                distance[0] = i;

                for (int j = 1; j <= b.Length; j++)
                {
                    int temp = distance[j];
                    int cost = a[i - 1] == b[j - 1] ? 0 : 1;
                    distance[j] = Math.Min(Math.Min(distance[j - 1] + 1, distance[j] + 1), prevDiagonal + cost);
                    prevDiagonal = temp;
                }
            }
            return distance[b.Length];
        }


    }
}
