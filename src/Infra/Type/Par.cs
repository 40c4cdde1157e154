/*
 * Pairs two untyped objects, set at construction and replaceable later through their setters.
 */
namespace Infra.Type
{
    public class Par
    {
        public object Objeto1 { get; set; }
        public object Objeto2 { get; set; }

        public Par(object objeto1, object objeto2)
        {
            Objeto1 = objeto1;
            Objeto2 = objeto2;
        }
    }
}
