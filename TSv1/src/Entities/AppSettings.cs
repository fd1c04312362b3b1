using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TSv1.Entities
{
    /// <summary>
    /// The terminal's settings.xml: window, tabs and the selected tab.
    /// </summary>
    public class AppSettings
    {
        public WindowSize MainWindow { get; set; } = new WindowSize();

        /// <summary>
        /// Tabs are saved on close and restored at the next start.
        /// </summary>
        public bool SaveTabs { get; set; } = true;

        public List<SerialPageSettings> Pages { get; set; } = new List<SerialPageSettings>();

        public int SelectedPage { get; set; } = -1;

        /// <summary>
        /// A missing or unreadable file gives the defaults.
        /// </summary>
        public static AppSettings Load(string path)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return (AppSettings)new XmlSerializer(typeof(AppSettings)).Deserialize(stream);
                }
            }
            catch (System.Exception)
            {
                return new AppSettings();
            }
        }

        public void Save(string path)
        {
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(AppSettings)).Serialize(stream, this);
            }
        }
    }
}
