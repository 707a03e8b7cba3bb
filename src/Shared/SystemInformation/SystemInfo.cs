namespace Oblatix.ManicTime.Shared.SystemInformation
{
    /// <summary>
    /// What is known of the system the program runs on; Current is the one in use.
    /// </summary>
    public abstract class SystemInfo
    {
        public static SystemInfo Current { get; set; }
    }
}
