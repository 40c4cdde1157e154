namespace Constants.Enumeration
{
    /// <summary>
    /// Frequências de vencimento, com os mesmos nomes que DateTimeService reconhece no texto.
    /// </summary>
    public enum FrequenciasDeVencimentosEnum
    {
        Diaria,
        Semanal,
        Quinzenal,
        Mensal,
        MensalTrintaDias,
        Bimestral,
        Trimestral,
        Semestral,
        Anual
    }
}
