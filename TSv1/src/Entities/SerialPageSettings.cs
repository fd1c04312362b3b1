namespace TSv1.Entities
{
    /// <summary>
    /// What one tab saves and restores.
    /// </summary>
    public class SerialPageSettings
    {
        public PortSettings PortSettings { get; set; } = new PortSettings();
    }
}
