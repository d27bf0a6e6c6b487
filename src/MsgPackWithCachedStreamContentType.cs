/*
 * Reuses a single stream when serializing requests, while responses still get new streams.
 */
using System.IO;
using GameDevWare.Serialization;

public class MsgPackWithCachedStreamContentType : MsgPackContentType
{
    MemoryStream _cachedMemoryStream = new MemoryStream();

    protected override MemoryStream GetMemoryStream()
    {
        // Truncating to zero drops the previous request's bytes.
        _cachedMemoryStream.SetLength(0);
        return _cachedMemoryStream;
    }
}
