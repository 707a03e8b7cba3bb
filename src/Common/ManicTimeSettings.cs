using System.IO;
using System.Xml.Serialization;

namespace Oblatix.ManicTime.Common
{
    /// <summary>
    /// The stored settings, kept in Settings.xml in the default local settings folder.
    /// </summary>
    public class ManicTimeSettings
    {
        public Setting StartupArguments { get; set; }

        /// <summary>
        /// Gives the defaults where there is no settings file.
        /// </summary>
        public static ManicTimeSettings Load()
        {
            string path = Path.Combine(ApplicationSettings.DefaultLocalSettingsFolder, "Settings.xml");

            if(!File.Exists(path))
                return new ManicTimeSettings();

            using(var stream = File.OpenRead(path))
                return (ManicTimeSettings)new XmlSerializer(typeof(ManicTimeSettings)).Deserialize(stream);
        }
    }
}
