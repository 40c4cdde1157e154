namespace Sharp.Infra.Common
{
    /// <summary>
    /// A string as an object whose text lists bind to by the member name "s".
    /// </summary>
    public class StringObj
    {
        public StringObj(string s)
        {
            this.s = s;
        }

        public string s { get; set; }
    }
}
