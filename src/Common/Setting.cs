namespace Oblatix.ManicTime.Common
{
    /// <summary>
    /// One stored setting.
    /// </summary>
    public class Setting
    {
        public string Value { get; set; }
    }
}
