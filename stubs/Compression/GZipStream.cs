// Stand-in for Unity.IO.Compression (the Unity GZip port): hands on to System.IO.Compression.
using System.IO;

namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress = 0,
        Compress = 1
    }

    public class GZipStream : System.IO.Compression.GZipStream
    {
        public GZipStream(Stream stream, CompressionMode mode)
            : base(stream, (System.IO.Compression.CompressionMode)mode)
        {
        }
    }
}
