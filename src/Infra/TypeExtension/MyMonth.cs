/*
 * Maps a month number to its Portuguese name through a switch, returning an empty string for
 * anything outside 1 to 12.
 */
namespace Infra.TypeExtension
{
  public class MyMonth
  {
    public static string Name(int month)
    {
      switch (month)
      {
        case 1:
          return "Janeiro";
        case 2:
          return "Fevereiro";
        case 3:
          return "Março";
        case 4:
          return "Abril";
        case 5:
          return "Maio";
        case 6:
          return "Junho";
        case 7:
          return "Julho";
        case 8:
          return "Agosto";
        case 9:
          return "Setembro";
        case 10:
          return "Outubro";
        case 11:
          return "Novembro";
        case 12:
          return "Dezembro";
        default:
          return "";
      }
    }
  }
}
