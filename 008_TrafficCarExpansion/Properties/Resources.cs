using System.IO;

namespace TrafficCarExpansion.Properties
{
    /// <summary>
    /// Gives the asset bundle embedded in this assembly as bytes.
    /// </summary>
    internal class Resources
    {
        internal static byte[] bundle
        {
            get
            {
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("TrafficCarExpansion.Resources.bundle.unity3d"))
                using (MemoryStream bytes = new MemoryStream())
                {
                    stream.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }
        }
    }
}
