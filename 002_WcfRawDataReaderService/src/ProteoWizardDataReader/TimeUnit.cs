namespace ProteoWizardDataReader
{
    /// <summary>
    /// The unit a spectrum's scan start time is given in.
    /// </summary>
    public enum TimeUnit
    {
        Minutes,
        Seconds,
        Milliseconds,
        Unknown
    }
}
