/*
 * Reads a stream as line-delimited JSON, deserializing one line into Current per Read call until
 * the stream ends, when Current becomes null and Read returns false. The reader owns the stream:
 * disposing it disposes both the StreamReader and the stream passed in.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace Wms.Bsos.Api.Client
{
    public class JsonBlobReader<T> : IDisposable where T : class
    {
        private readonly Stream _fileStream;
        private readonly StreamReader _reader;

        public T Current { get; set; }

        public JsonBlobReader(Stream stream)
        {
            _fileStream = stream;
            _reader = new StreamReader(_fileStream);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _reader?.Dispose();
                _fileStream?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool Read()
        {
            if (_reader.EndOfStream)
            {
                Current = null;
                return false;
            }

            var line = _reader.ReadLine();
            Current = JsonConvert.DeserializeObject<T>(line);
            return true;
        }
    }
}
