namespace SevenZip
{
    /// <summary>
    /// Identifies a coder property passed to ISetCoderProperties.SetCoderProperties.
    /// </summary>
    public enum CoderPropID
    {
    }
}
