/*
 * Pins the behaviour of ByteArray, a byte buffer with a movable Position. Reads and writes without
 * an offset start at Position and advance it, while those given an offset leave it alone. Each
 * call uses the instance's byte order unless it passes its own. Later tests cover text, block
 * copies, resizing, padding, the hex view and the thrown exceptions.
 */
using System;
using Libraries.ByteArray;
using Xunit;

namespace Tests {
	public class ByteArrayTests {
		[Fact]
		public void IntegersAndBools() {
			ByteArray ba = new ByteArray(16, Endianess.BigEndian);
			ba.Write(0x0102030405060708L);
			ba.Write((short)-2, Endianess.LittleEndian);
			ba.Write(true);
			ba.Write((sbyte)-1);
			// Writing at the explicit offset 12 leaves Position at 12, which is the 8+2+1+1 bytes
			// written before it.
			ba.Write(0x11223344u, 12);
			Assert.Equal(12, ba.Position);
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 0xFE, 0xFF, 1, 0xFF, 0x11, 0x22, 0x33, 0x44 }, ba.Buffer);

			ba.Position = 0;
			Assert.Equal(0x0102030405060708L, ba.ReadI64());
			Assert.Equal((short)-2, ba.ReadI16(Endianess.LittleEndian));
			Assert.True(ba.ReadBool());
			Assert.Equal((sbyte)-1, ba.ReadI8());
			Assert.Equal(12, ba.Position);
			// The big-endian bytes 11 22 33 44, read little-endian, give 0x44332211.
			Assert.Equal(0x44332211u, ba.ReadU32(12, Endianess.LittleEndian));
			Assert.Equal(0x0807060504030201UL, ba.ReadU64(0, Endianess.LittleEndian));
			Assert.Equal((ushort)0xFEFF, ba.ReadU16(8));
			Assert.Equal(12, ba.Position);
			Assert.Equal((short)-2, new ByteArray(new byte[] { 0xFF, 0xFE }, Endianess.BigEndian).ReadI16());
		}

		[Fact]
		public void Floats() {
			ByteArray ba = new ByteArray(12);
			ba.Write(1.0f, Endianess.BigEndian);
			ba.Write(-2.5);
			Assert.Equal(12, ba.Position);
			Assert.Equal(new byte[] { 0x3F, 0x80, 0, 0 }, ba.Buffer[0..4]);
			Assert.Equal(BitConverter.GetBytes(-2.5), ba.Buffer[4..12]);
			Assert.Equal(1.0f, ba.ReadF32(0, Endianess.BigEndian));
			Assert.Equal(-2.5, ba.ReadF64(4));

			ba.Write(0.5, 4, Endianess.BigEndian);
			Assert.Equal(new byte[] { 0x3F, 0xE0, 0, 0, 0, 0, 0, 0 }, ba.Buffer[4..12]);
			ba.Position = 4;
			Assert.Equal(0.5, ba.ReadF64(Endianess.BigEndian));
			Assert.Equal(12, ba.Position);
		}

		[Fact]
		public void ByteBlocks() {
			ByteArray ba = new ByteArray(6);
			ba.Position = 1;
			// Copies source bytes 1..3 (1, 2, 3) to Position 1 and moves Position to 4. The next
			// call is given offset 5, so it does not move Position.
			ba.Write(new byte[] { 9, 1, 2, 3 }, 1, 3);
			ba.Write(new byte[] { 7 }, 0, 1, 5);
			Assert.Equal(4, ba.Position);
			Assert.Equal(new byte[] { 0, 1, 2, 3, 0, 7 }, ba.Buffer);

			byte[] copy = new byte[4];
			ba.Position = 2;
			ba.Read(copy, 1, 3);
			Assert.Equal(5, ba.Position);
			Assert.Equal(new byte[] { 0, 2, 3, 0 }, copy);
			ba.Read(copy, 0, 2, 0);
			Assert.Equal(new byte[] { 0, 1, 3, 0 }, copy);
			Assert.Equal(5, ba.Position);
		}

		[Fact]
		public void Text() {
			ByteArray ba = new ByteArray(16);
			// Starts at char 0 and writes "ab" padded with zeros to 4 bytes, then a terminating
			// zero, for 5 bytes in all.
			ba.WriteStringA("ab", 0, 4, true);
			Assert.Equal(5, ba.Position);
			Assert.Equal(new byte[] { 0x61, 0x62, 0, 0, 0 }, ba.Buffer[0..5]);
			ba.WriteStringW("xyz", 1, 2, true);
			Assert.Equal(11, ba.Position);
			ba.WriteCharA('\u00E9');
			ba.WriteCharW('\u20AC');
			Assert.Equal(new byte[] { 0x79, 0, 0x7A, 0, 0, 0, 0xE9, 0xAC, 0x20 }, ba.Buffer[5..14]);

			ba.Position = 0;
			Assert.Equal("ab", ba.ReadStringA(4));
			Assert.Equal(4, ba.Position);
			ba.Position = 5;
			// With -1 the read runs up to the zero char, and Position stops on that terminator at
			// 9, not past it.
			Assert.Equal("yz", ba.ReadStringW(-1));
			Assert.Equal(9, ba.Position);
			ba.Position = 11;
			Assert.Equal('\u00E9', ba.ReadCharA());
			Assert.Equal('\u20AC', ba.ReadCharW());
			Assert.Equal("ab", ba.ReadStringA(-1, 0));
			Assert.Equal("y", ba.ReadStringW(1, 5));
		}

		[Fact]
		public void BufferHandling() {
			byte[] shared = { 1, 2, 3, 4, 5, 6 };
			// The array is shared, not copied, so the write through the indexer shows up in
			// shared.
			ByteArray ba = new ByteArray(shared, Endianess.BigEndian);
			ba[0] = 9;
			Assert.Equal(9, shared[0]);
			Assert.Equal((ushort)0x0902, ba.ReadU16(0));

			ba.Resize(10);
			ba.Fill(7, 8, 2);
			Assert.Equal(new byte[] { 9, 2, 3, 4, 5, 6, 0, 0, 7, 7 }, ba.Buffer);
			ba.Position = 5;
			// Zeros from Position up to the next multiple of 4: indexes 5 to 7 are cleared and
			// Position ends at 8.
			ba.Pad(4);
			Assert.Equal(8, ba.Position);
			Assert.Equal(new byte[] { 9, 2, 3, 4, 5, 0, 0, 0, 7, 7 }, ba.Buffer);

			ba.Resize(3);
			Assert.Equal(3, ba.Position);
			ba.Endianess = Endianess.LittleEndian;
			Assert.Equal((ushort)0x0209, ba.ReadU16(0));
			ba.Clear(1, 1);
			Assert.Equal(new byte[] { 9, 0, 3 }, ba.Buffer);
			ba.Fill(4);
			Assert.Equal(new byte[] { 4, 4, 4 }, ba.Buffer);
			ba.Clear();
			Assert.Equal(new byte[3], ba.Buffer);
		}

		[Fact]
		public void PadStopsAtTheEnd() {
			ByteArray ba = new ByteArray(new byte[] { 1, 1, 1, 1, 1, 1 });
			ba.Position = 5;
			// Aligning 5 to 4 would reach 8, but Pad stops at the length 6.
			ba.Pad(4);
			Assert.Equal(6, ba.Position);
			ba.Pad(0);
			Assert.Equal(new byte[] { 1, 1, 1, 1, 1, 0 }, ba.Buffer);
			ba.Position = 4;
			// Pad(0) at the end does nothing, but in mid-buffer it divides by the zero alignment.
			Assert.Throws<DivideByZeroException>(() => ba.Pad(0));
		}

		[Fact]
		public void HexView() {
			ByteArray ba = new ByteArray(20);
			for(int i = 0; i < 20; i++) {
				ba[i] = (byte)(i + 0x10);
			}
			ba.Position = 17;
			// The view is Position as eight hex digits, then up to 16 bytes from there; at 17 only
			// three bytes remain.
			Assert.Equal("0x00000011: 21 22 23", ba.ToString());
			ba.Position = 0;
			Assert.Equal("0x00000000: 10 11 12 13 14 15 16 17 18 19 1A 1B 1C 1D 1E 1F", ba.ToString());
		}

		[Fact]
		public void HexViewAtTheEndShowsOnlyThePrefix() {
			ByteArray ba = new ByteArray(4);
			ba.Position = 4;
			Assert.Equal("0x00000004: ", ba.ToString());
		}

		[Fact]
		public void RulesAndErrors() {
			ByteArray ba = new ByteArray(new byte[] { 0, 0, 0, 0x80, 1, 0, 0, 0 });
			// In the default order bytes are read low first: 0x80 in byte 3 and 1 in byte 4 make
			// 0x180000000, with no sign spread from 0x80.
			Assert.Equal(0x180000000L, ba.ReadI64());
			Assert.Throws<ArgumentOutOfRangeException>(() => ba.Position = -1);
			Assert.Throws<ArgumentOutOfRangeException>(() => ba.Position = 9);
			Assert.Throws<ArgumentOutOfRangeException>(() => ba.Resize(-1));
			Assert.Throws<ArgumentOutOfRangeException>(() => new ByteArray(-1));
			Assert.Throws<ArgumentNullException>(() => new ByteArray(null));
			Assert.Throws<OverflowException>(() => ba.WriteCharA('\u0100'));
			ba.Position = 8;
			Assert.Throws<IndexOutOfRangeException>(() => ba.ReadU8());
		}
	}
}
