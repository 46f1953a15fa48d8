using System;
using System.IO;

namespace SyneRix.Compression {
    public class Ls11 {
        protected int SrcPos, DestPos;
        protected int BitPos;
        protected byte[] Dest;
        protected byte[] Src;

        /// <summary>
        /// File layout: 16 header bytes, then a 256-byte dictionary, then the index table from
        /// offset 0x110.
        /// </summary>
        protected const int DictOffset = 0x10;
        protected const int DictLen = 0x100;
        protected const int IndexOffset = DictOffset + DictLen;


        protected int Decode(byte[] pDict, byte[] pSrc, byte[] pDest, int nLenActual, int nLenSrc, int nLenDest) {
            Src = pSrc;
            DestPos = SrcPos = 0;
            BitPos = 8 - 1;
            while (SrcPos < nLenSrc) {
                if (DestPos >= nLenActual)
                    break;

                uint val = GetCode();
                // Codes below 0x100 are dictionary lookups; larger codes are a back-reference of
                // distance code - 0x100, followed by a length code, with 3 added to get the copy
                // length.
                if (val < 0x100) {
                    pDest[DestPos++] = pDict[val];
                } else {
                    uint offset = (val - 0x100);
                    for (uint i = GetCode() + 3, j = 0; j < i && DestPos < nLenDest; j++) {
                        // Copies byte by byte so an overlapping reference (distance shorter than
                        // length) repeats recent output.
                        pDest[DestPos] = pDest[DestPos - (long)offset];
                        ++DestPos;
                    }
                }
            }

            // Any output short of the declared length is padded with dictionary entry 0.
            while (DestPos < nLenActual)
                pDest[DestPos++] = pDict[0];

            return DestPos;
        }

        /// <summary>
        /// Variable-length code: reads bits until a 0, counting them as n, then reads n more bits
        /// and adds both values; e.g. bits "0" then "1" give 0 + 1 = 1.
        /// </summary>
        protected uint GetCode() {
            uint val = 0;
            uint skipbits = 0;
            uint i = 0;

            int bit;
            do {
                bit = (Src[SrcPos] >> BitPos) & 1;
                val = (val << 1) | (uint)bit;
                i++;
                BitPos--;
                if (BitPos < 0) {
                    BitPos = 8 - 1;
                    SrcPos++;
                }
            } while (bit != 0);

            for (uint j = 0; j < i; j++) {
                bit = (Src[SrcPos] >> BitPos) & 1;
                skipbits = (skipbits << 1) | (uint)bit;
                BitPos--;
                if (BitPos < 0) {
                    BitPos = 8 - 1;
                    SrcPos++;
                }
            }
            return val + skipbits;
        }

        /// <summary>
        /// LS11 dictionary decompression
        /// </summary>
        public void Decode(Stream input) {

            // The stream is rewritten in place, so it must be readable and writable; otherwise
            // nothing happens.
            if (!(input.CanRead && input.CanWrite)) {
                return;
            }

            //Used for ls11 offsets
            int nextOffset = 0;
            bool first = true;

            //Read the default dictionary
            byte[] dict = new byte[DictLen];
            byte[] intArray = new byte[4];
            // Processed Data Memory
            var memoryStream = new MemoryStream();

            input.Seek(0, SeekOrigin.Begin);
            memoryStream.Seek(0, SeekOrigin.Begin);

            //Read and write the dictionary
            input.Read(dict, 0, DictOffset);
            memoryStream.Write(dict, 0, DictOffset);
            input.Read(dict, 0, DictLen);
            memoryStream.Write(dict, 0, DictLen);

            long curOffset = IndexOffset;

            int new_length = 0;
            while (true) {
                input.Seek(curOffset, SeekOrigin.Begin);

                input.Read(intArray, 0, 4);
                // Each index entry is three big-endian 32-bit values: stored length, decoded
                // length and data offset.
                int lenSrc = Util.ToInt32(intArray, 0, false);
                //This is the header terminator
                if (lenSrc == 0) {
                    //write header terminator
                    memoryStream.Seek(curOffset, SeekOrigin.Begin);
                    // This writes a 32-bit zero, which reads as the same terminator in either byte
                    // order.
                    memoryStream.Write(BitConverter.GetBytes(0), 0, 4);
                    break;
                }
                var src = new byte[lenSrc];
                input.Read(intArray, 0, 4);
                int length_compressed = Util.ToInt32(intArray, 0, false);
                var dest = new byte[length_compressed];

                input.Read(intArray, 0, 4);
                int destOffset = Util.ToInt32(intArray, 0, false);

                curOffset = input.Position;


                // The first block keeps its original offset; each later block follows straight
                // after the previous decoded block, because decoding changes the sizes.
                if (first) {
                    nextOffset = destOffset;
                    first = false;
                } else
                    nextOffset += new_length;

                input.Seek(destOffset, SeekOrigin.Begin);
                memoryStream.Seek(nextOffset, SeekOrigin.Begin);

                //Just resave the file
                if (lenSrc == length_compressed) {
                    input.Read(src, 0, lenSrc);

                    dest = src;
                    memoryStream.Write(dest, 0, length_compressed);
                    new_length = length_compressed;
                } else {
                    input.Read(src, 0, lenSrc);
                    new_length = Decode(dict, src, dest, length_compressed, lenSrc, length_compressed);

                    memoryStream.Write(dest, 0, new_length);

                    lenSrc = length_compressed = new_length;
                }

                //edit header
                memoryStream.Seek(curOffset - 12, SeekOrigin.Begin);
                memoryStream.Write(Util.GetBytes(lenSrc, false), 0, 4);
                memoryStream.Write(Util.GetBytes(length_compressed, false), 0, 4);
                memoryStream.Write(Util.GetBytes(nextOffset, false), 0, 4);
            }

            input.Seek(0, SeekOrigin.Begin);

            memoryStream.Seek(0, SeekOrigin.Begin);
            // The input stream is not truncated; if it was longer than the decoded data, the bytes
            // past the end remain.
            memoryStream.WriteTo(input);
        }
    }
}
