/*
 * Presents block-compressed data as a read-only, seekable Stream, decoding blocks lazily and in
 * order into an in-memory buffer. Read asks EnsureDecompressed to cover Position plus count. That
 * method calls DecompressNextBlock until enough output exists; each call reads one block header
 * and payload from the reader's current position, runs DecompressBlock and appends the result.
 * Seek only moves Position, and any decoding waits for the next Read. CompressedStream2 changes
 * only the block header layout and adds stored, uncompressed blocks. Blocks are consumed from
 * wherever the reader stands, so nothing else may move the reader between reads.
 */
using System;
using System.IO;

namespace DalnoZo.Radical
{
	/// <summary>
	/// Read-only stream that decompresses Radical block-compressed data on demand
	/// </summary>
	public class CompressedStream : Stream
	{
		#region Fields
		/// <summary>
		/// Source of block headers and payloads; its position advances by one block per
		/// DecompressNextBlock call.
		/// </summary>
		protected BinaryReader Reader;
		int UncompressedLength;
		/// <summary>
		/// All output decoded so far, always a prefix of the full data; Read serves bytes from
		/// here.
		/// </summary>
		protected MemoryStream DecompressedStream;
		protected bool BigEndian;
		#endregion

		#region Constructors
		public CompressedStream(BinaryReader Reader, int UncompressedLength, bool BigEndian)
		{
			this.Reader = Reader;
			this.UncompressedLength = UncompressedLength;
			this.DecompressedStream = new MemoryStream(UncompressedLength);
			this.BigEndian = BigEndian;
		}
		#endregion

		#region Stream methods
		public override void Close()
		{
			base.Close();
			DecompressedStream.Dispose();
		}

		/// <summary>
		/// Throws unless Count bytes fit from Index up to End; comparing Index with End - Count
		/// avoids the int overflow that Index + Count could hit.
		/// </summary>
		private static void CheckBlockRange(int Index, int Count, int End)
		{
			if (Count < 0 || Index > End - Count)
				throw new InvalidDataException("Compressed block is corrupt");
		}

		/// <summary>
		/// Decodes tokens until DestinationLength bytes are produced. A head byte up to 0xF starts
		/// a literal run, and a head of 0x10 or more is a back-reference copying earlier output.
		/// Every copy is range-checked first, so corrupt input throws InvalidDataException instead
		/// of running past either array.
		/// </summary>
		protected static void DecompressBlock(byte[] Source, int SourceIndex, byte[] Destination, int DestinationIndex, int DestinationLength)
		{
			// Computed in long so a large DestinationLength cannot overflow before clamping to the
			// array.
			int DestinationEnd = (int)Math.Min((long)DestinationIndex + DestinationLength, Destination.Length);
			int i = 0;
			while (i < DestinationLength)
			{
				int head = Source[SourceIndex++];
				if (head <= 0xF)
				{
					int length = (head % 0x10);
					if (length == 0x0)
					{
						// Extended length: each zero byte adds 255, then the first nonzero byte is
						// added and consumed, so bytes 00 05 give 260.
						if (Source[SourceIndex] == 0x0)
						{
							byte NextByte = 0x0;
							while (NextByte == 0x0)
							{
								NextByte = Source[++SourceIndex];
								length += 0xFF;
							}
						}
						length += Source[SourceIndex++];
						CheckBlockRange(SourceIndex, 15, Source.Length);
						CheckBlockRange(DestinationIndex, 15, DestinationEnd);
						// An extended literal copies 15 bytes here and then length more in the
						// loop below, so a lone extension byte 05 yields 20 literal bytes.
						System.Buffer.BlockCopy(Source, SourceIndex, Destination, DestinationIndex, 15); DestinationIndex += 15; SourceIndex += 15; i += 15;
					}
					CheckBlockRange(SourceIndex, length, Source.Length);
					CheckBlockRange(DestinationIndex, length, DestinationEnd);
					do
					{
						Destination[DestinationIndex++] = Source[SourceIndex++];
						i++;
						length--;
					} while (length != 0x0);
				}
				else
				{
					int length = head % (0x10);
					// The low nibble is the match length; zero means 15 plus the same extension
					// scheme as literals.
					if (length == 0x0)
					{
						// uh, not sure what this does
						length = 0xF;
						if (Source[SourceIndex] == 0x0)
						{
							byte NextByte = 0x0;
							while (NextByte == 0x0)
							{
								NextByte = Source[++SourceIndex];
								length += 0xFF;
							}
						}
						length += Source[SourceIndex++];
					}
					// Distance is the head's high nibble plus 16 times the next byte: head 0x34
					// then 0x02 gives length 4 and distance 3 + 32 = 35.
					int CopyIndex = (DestinationIndex - (head / 0x10 + (0x10 * Source[SourceIndex++])));
					if (CopyIndex < 0)
						throw new InvalidDataException("Compressed block is corrupt");
					CheckBlockRange(DestinationIndex, length, DestinationEnd);
					// The do-while below writes four bytes at least once even when length is under
					// 4, so this check covers max(length/4, 1) * 4 + length % 4 bytes.
					CheckBlockRange(DestinationIndex, Math.Max(length / 4, 1) * 4 + length % 4, DestinationEnd);
					// an Unroll
					int unroll = length / 4;
					do
					{
						// Copying byte by byte lets a distance shorter than length repeat freshly
						// written bytes; distance 1 fills a run of one value.
						Destination[DestinationIndex++] = Destination[CopyIndex++];
						Destination[DestinationIndex++] = Destination[CopyIndex++];
						Destination[DestinationIndex++] = Destination[CopyIndex++];
						Destination[DestinationIndex++] = Destination[CopyIndex++];
						--unroll;
					} while (unroll > 0);
					for (int Remainder = length % 4; Remainder != 0; Remainder--)
						Destination[DestinationIndex++] = Destination[CopyIndex++];
					i += length;
				}
			}
		}

		public override bool CanRead
		{
			get { return Reader.BaseStream.CanRead; }
		}

		public override bool CanSeek
		{
			get { return Reader.BaseStream.CanSeek; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override void Flush()
		{
		}

		public override long Length
		{
			get { return UncompressedLength; }
		}

		public override long Position
		{
			get;
			set;
		}

		/// <summary>
		/// Header is compressed size then decompressed size, 32 bits each in the stream's byte
		/// order. Values above int.MaxValue turn negative in the cast and are rejected, as is a
		/// size beyond the remaining uncompressed length.
		/// </summary>
		protected virtual void DecompressNextBlock()
		{
			int ChunkLength = (int)Utility.ReadUInt32(Reader, BigEndian);
			int Length = (int)Utility.ReadUInt32(Reader, BigEndian);
			if (ChunkLength < 0 || Length < 0 || Length > this.Length - DecompressedStream.Length)
				throw new InvalidDataException("Compressed block length is out of range");

			// Decompress block
			byte[] Buffer = new byte[Length];
			DecompressBlock(Reader.ReadBytes(ChunkLength), 0, Buffer, 0, Length);

			// Append to end of decompressed stream
			DecompressedStream.Seek(0, SeekOrigin.End);
			DecompressedStream.Write(Buffer, 0, Buffer.Length);
		}

		/// <summary>
		/// Clamping lets a read near the end stop after the last block instead of requesting blocks
		/// that do not exist.
		/// </summary>
		private void EnsureDecompressed(long Length)
		{
			// Ensure that length is not more than uncompressed size
			if (Length > UncompressedLength)
				Length = UncompressedLength;

			// Keep decompressing until decompressed data is long enough
			while (DecompressedStream.Length < Length)
				DecompressNextBlock();
		}

		/// <summary>
		/// Position is kept apart from DecompressedStream's own position, because appending blocks
		/// moves that to its end; hence the Seek before reading. Past the end, Read returns 0.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Make sure that enough data is decompressed
			EnsureDecompressed(Position + count);

			// Seek to current position and read from decompressed stream
			DecompressedStream.Seek(Position, SeekOrigin.Begin);
			int result = DecompressedStream.Read(buffer, offset, count);

			// Update current position
			Position += result;

			return result;
		}

		/// <summary>
		/// Position is not bounded here; a later Read clamps how much it decodes.
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					Position = offset;
					break;
				case SeekOrigin.End:
					Position = Length + offset;
					break;
				case SeekOrigin.Current:
					Position += offset;
					break;
			}
			return Position;
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}
		#endregion
	}

	public class CompressedStream2 : CompressedStream
	{
		public CompressedStream2(BinaryReader Reader, int UncompressedLength, bool BigEndian)
			: base(Reader, UncompressedLength, BigEndian)
		{
		}

		/// <summary>
		/// Header uses 16-bit sizes. A compressed size of 0 marks a stored block whose
		/// UncompressedLength bytes are appended as they are.
		/// </summary>
		protected override void DecompressNextBlock()
		{
			ushort CompressedLength = Utility.ReadUInt16(Reader, BigEndian);
			ushort UncompressedLength = Utility.ReadUInt16(Reader, BigEndian);

			// Decompress block
			byte[] Buffer;
			if (CompressedLength <= 0)
				// Uncompressed
				Buffer = Reader.ReadBytes(UncompressedLength);
			else
			{
				// Compressed
				Buffer = new byte[UncompressedLength];
				DecompressBlock(Reader.ReadBytes(CompressedLength), 0, Buffer, 0, UncompressedLength);
			}

			// Append to end of decompressed stream
			DecompressedStream.Seek(0, SeekOrigin.End);
			DecompressedStream.Write(Buffer, 0, Buffer.Length);
		}
	}
}
