using System;
using System.IO;
using System.Text;

namespace Downloadfile.Common.StreamHelper
{
    /// <summary>
    /// Reads CR-terminated lines from a binary stream, so text and binary reads can share one
    /// reader.
    /// </summary>
    public class LineReader : BinaryReader
    {
        private const int bufferSize = 1024;
        private Encoding _encoding;
        private Decoder _decoder;
        private char[] _LineBuffer = new char[bufferSize];

        public LineReader(Stream stream, Encoding encoding) : base(stream, encoding)
        {
            _encoding = encoding;
            _decoder = encoding.GetDecoder();
        }

        /// <summary>
        /// Returns null only at end of stream with nothing read; an empty line returns an empty
        /// string.
        /// </summary>
        public string ReadLine()
        {
            int indexBuffer = 0;
            char[] readChar = new char[2]; //Buffer.
            StringBuilder builder = null;
            Boolean IsEoLFound = false;
            int readCount;
            // Reads two chars per pass; with an odd character count the last pass may fill only
            // readChar[0], leaving readChar[1] from the previous pass, so only readCount chars
            // are kept.
            while ((readCount = Read(readChar, 0, 2)) > 0) //Try to read the line 2 chars at the time, avoid one by one
            {

                // "ab\r\n" reads "ab", then "\r\n" hits the else-if; "a\r\n" reads "a\r", keeps
                // 'a' and Read consumes the '\n' (or finds the end of stream after a last "a\r").
                if (readChar[1] == '\r') //Check if we did find EOL.  
                {
                    _LineBuffer[indexBuffer++] = readChar[0]; //No, If so, save the current char in the  buffer and
                    Read();                                   // skip the EoL (\r\n).
                    IsEoLFound = true;
                }
                else if (readChar[0] == '\r')
                {
                    // The char after this '\r' is dropped; for "\r\n" that is the '\n'.
                    IsEoLFound = true;
                }
                else
                {
                    _LineBuffer[indexBuffer] = readChar[0];     //Filling the buffer with the first char.
                    _LineBuffer[indexBuffer + 1] = readChar[1]; //Filling the buffer with the second char.
                    indexBuffer += readCount;                   //Move the buffer Index of the chars read.
                    // The index moves by 2 from 0 (by 1 only on the last pass of the stream) and
                    // bufferSize is even, so it reaches exactly 1024 and the flush never overruns.
                    if (indexBuffer >= bufferSize)              //If the buffer is full , array is too small.
                    {
                        if (builder == null)
                            builder = new StringBuilder(bufferSize + 80); //We need a bigger array.
                        builder.Append(_LineBuffer, 0, bufferSize);            //Copy the full bufferSize chars.
                        indexBuffer = 0;                                       //We move the index to 0 and continue to read.
                    }
                }

                //EOL found , Aggregate what we have, and return.
                if (IsEoLFound)
                {
                    if (builder == null)
                    {
                        if (indexBuffer > 0)
                        {
                            return new string(_LineBuffer, 0, indexBuffer);
                        }
                        return string.Empty;
                    }
                    if (indexBuffer > 0) builder.Append(_LineBuffer, 0, indexBuffer);
                    return builder.ToString();
                }
            }
            /*
             * didn't seek for EoL, but read some chars.
             * Probably end of file without EOL.
*/
            if (builder != null)
            {
                if (indexBuffer > 0) builder.Append(_LineBuffer, 0, indexBuffer);
                return builder.ToString();
            }
            if (indexBuffer > 0)
            {
                return new string(_LineBuffer, 0, indexBuffer);
            }
            return null;
        }
    }
}
