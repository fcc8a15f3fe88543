using System;
using System.IO;
using TWS_Logger;

namespace Telvirex.TWS.Server.SocketsEx
{
    /// <summary>
    /// Reads the messages of one stream as its CFraming says. Messages over MaxMessageSize, and frames
    /// that cannot be decoded, are skipped (logged); a broken frame header ends the stream.
    /// </summary>
    public sealed class CFrameReader
    {
        const int HEADER_SIZE = 5;

        readonly CFraming m_framing;
        readonly Stream m_stream;
        readonly int m_chunkSize;
        byte[] m_buffer;
        int m_count;
        bool m_discarding;

        internal CFrameReader(CFraming framing, Stream stream, int chunkSize)
        {
            m_framing = framing;
            m_stream = stream;
            m_chunkSize = chunkSize > 0 ? chunkSize : 8192;
            m_buffer = new byte[m_chunkSize];
        }

        /// <summary>
        /// The next message; null at the end of the stream.
        /// </summary>
        public byte[] Read()
        {
            return m_framing.DelimiterType == DelimiterType.CRLF ? ReadLine() : ReadFrame();
        }

        byte[] ReadFrame()
        {
            var header = new byte[HEADER_SIZE];
            while (true)
            {
                int got = ReadFully(header, HEADER_SIZE);
                if (got == 0)
                    return null;
                if (got < HEADER_SIZE)
                    throw new EndOfStreamException("SocketsEx: the stream ended inside a frame header.");

                int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
                if (length < 1)
                    throw new InvalidDataException("SocketsEx: bad frame length " + length + ".");
                int size = length - 1;
                if (size > m_framing.MaxMessageSize)
                {
                    CLogger.Error("SocketsEx: frame of {0} bytes over {1} skipped.", size, m_framing.MaxMessageSize);
                    Skip(size);
                    continue;
                }

                var payload = new byte[size];
                if (ReadFully(payload, size) < size)
                    throw new EndOfStreamException("SocketsEx: the stream ended inside a frame.");
                byte[] message = m_framing.DecodeFrame(header[4], payload);
                if (message != null)
                    return message;
            }
        }

        byte[] ReadLine()
        {
            byte[] delimiter = m_framing.Delimiter;
            int scanFrom = 0;
            while (true)
            {
                int at = IndexOf(delimiter, scanFrom);
                if (at >= 0)
                {
                    var line = new byte[at];
                    Buffer.BlockCopy(m_buffer, 0, line, 0, at);
                    int rest = at + delimiter.Length;
                    m_count -= rest;
                    Buffer.BlockCopy(m_buffer, rest, m_buffer, 0, m_count);
                    scanFrom = 0;
                    if (m_discarding)
                    {
                        m_discarding = false;
                        continue;
                    }
                    if (line.Length == 0)
                        continue;
                    byte[] message = m_framing.DecodeLine(line);
                    if (message != null)
                        return message;
                    continue;
                }

                // Keep the bytes that may start a delimiter cut by the read.
                int keep = Math.Min(m_count, delimiter.Length - 1);
                if (m_count > m_framing.MaxMessageSize)
                {
                    if (!m_discarding)
                        CLogger.Error("SocketsEx: line over {0} bytes skipped.", m_framing.MaxMessageSize);
                    m_discarding = true;
                    Buffer.BlockCopy(m_buffer, m_count - keep, m_buffer, 0, keep);
                    m_count = keep;
                }
                scanFrom = m_count - keep;

                if (m_buffer.Length - m_count < m_chunkSize)
                    Array.Resize(ref m_buffer, Math.Max(m_buffer.Length * 2, m_count + m_chunkSize));
                int read = m_stream.Read(m_buffer, m_count, m_chunkSize);
                if (read <= 0)
                    return null;
                m_count += read;
            }
        }

        int IndexOf(byte[] delimiter, int from)
        {
            for (int i = from; i <= m_count - delimiter.Length; i++)
            {
                int j = 0;
                while (j < delimiter.Length && m_buffer[i + j] == delimiter[j])
                    j++;
                if (j == delimiter.Length)
                    return i;
            }
            return -1;
        }

        int ReadFully(byte[] buffer, int size)
        {
            int done = 0;
            while (done < size)
            {
                int read = m_stream.Read(buffer, done, size - done);
                if (read <= 0)
                    break;
                done += read;
            }
            return done;
        }

        void Skip(int size)
        {
            var buffer = new byte[Math.Min(size, 65536)];
            while (size > 0)
            {
                int read = m_stream.Read(buffer, 0, Math.Min(size, buffer.Length));
                if (read <= 0)
                    throw new EndOfStreamException("SocketsEx: the stream ended inside a frame.");
                size -= read;
            }
        }
    }
}
