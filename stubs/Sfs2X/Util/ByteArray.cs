// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls:
// the byte array wrapper that SFSObject.PutByteArray takes.
namespace Sfs2X.Util
{
    public class ByteArray
    {
        public ByteArray(byte[] bytes) { Bytes = bytes; }
        public byte[] Bytes { get; private set; }
    }
}
