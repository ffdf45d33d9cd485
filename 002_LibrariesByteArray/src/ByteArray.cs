/*
 * Provides a byte array with a cursor and a default byte order, for reading and writing integers,
 * floats, chars and strings in little- or big-endian order. Each fixed-width type has worker
 * overloads that take an explicit position and order and shuffle the bytes. Position-only
 * overloads apply the default order. Cursor overloads call the worker at the cursor field and then
 * advance it by the value's width. Parameters named position hide the field, so positional
 * overloads never move the cursor. Strings are stored as one-byte or two-byte little-endian units
 * in fixed-width, zero-padded fields.
 */
using System;

namespace Libraries.ByteArray {
	/// <summary>
	/// Byte order handed to the multi-byte workers: LittleEndian puts the least significant byte at
	/// the lowest index, BigEndian the most significant. The workers test only for BigEndian, so
	/// any other value is handled as little-endian.
	/// </summary>
	public enum Endianess {
		LittleEndian = 0,
		BigEndian    = 1
	}

	/// <summary>
	/// The integer and byte accessors index the backing array directly, so an out-of-range position
	/// surfaces as the array's IndexOutOfRangeException rather than any check in this class.
	/// </summary>
	public class ByteArray {

	#region Read Values
		/// <summary>
		/// Any nonzero byte reads as true. The endianess argument is unused here and in the other
		/// single-byte reads, since one byte has no order.
		/// </summary>
		public bool ReadBool(int position, Endianess endianess) {
			return (buffer[position] != 0);
		}
		
		/// <summary>
		/// The cast reinterprets the byte as two's complement, so 0xFF gives -1 and 0x80 gives
		/// -128.
		/// </summary>
		public sbyte ReadI8(int position, Endianess endianess) {
			return (sbyte)buffer[position];
		}
		
		public byte ReadU8(int position, Endianess endianess) {
			return buffer[position];
		}
		
		/// <summary>
		/// Each byte is shifted into place and ORed as an int, then the short cast keeps the low 16
		/// bits; big-endian bytes FF FE give 0xFFFE, which the cast turns into -2.
		/// </summary>
		public short ReadI16(int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				return (short)(
					(buffer[position + 1] << 0) |
					(buffer[position + 0] << 8));
			} else {
				return (short)(
					(buffer[position + 0] << 0) |
					(buffer[position + 1] << 8));
			}
		}
		
		/// <summary>
		/// Same assembly as ReadI16, but the ushort cast keeps 0xFFFE as 65534.
		/// </summary>
		public ushort ReadU16(int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				return (ushort)(
					(buffer[position + 1] << 0) |
					(buffer[position + 0] << 8));
			} else {
				return (ushort)(
					  (buffer[position + 0] << 0) |
					  (buffer[position + 1] << 8));
			}
		}
		
		/// <summary>
		/// The top byte shifted by 24 lands in the sign bit, so big-endian bytes 80 00 00 01 yield
		/// int.MinValue + 1 with no cast needed.
		/// </summary>
		public int ReadI32(int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				return (
					(buffer[position + 3] << 0) |
					(buffer[position + 2] << 8) |
					(buffer[position + 1] << 16) |
					(buffer[position + 0] << 24));
			} else {
				return (
					(buffer[position + 0] << 0) |
					(buffer[position + 1] << 8) |
					(buffer[position + 2] << 16) |
					(buffer[position + 3] << 24));
			}
		}
		
		/// <summary>
		/// The expression is computed as an int and reinterpreted by the uint cast, so the same
		/// bytes 80 00 00 01 give 2147483649.
		/// </summary>
		public uint ReadU32(int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				return (uint)(
					(buffer[position + 3] << 0) |
					(buffer[position + 2] << 8) |
					(buffer[position + 1] << 16) |
					(buffer[position + 0] << 24));
			} else {
				return (uint)(
					  (buffer[position + 0] << 0) |
					  (buffer[position + 1] << 8) |
					  (buffer[position + 2] << 16) |
					  (buffer[position + 3] << 24));
			}
		}
		
		public long ReadI64(int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				// Big-endian: the last four bytes are the low half. For bytes 01 02 03 04 05 06 07
				// 08 this gives low = 0x05060708, high = 0x01020304 and the result
				// 0x0102030405060708.
				uint low = (uint)(
					(buffer[position + 7] << 0) |
					(buffer[position + 6] << 8) |
					(buffer[position + 5] << 16) |
					(buffer[position + 4] << 24));
				
				uint high = (uint)(
					(buffer[position + 3] << 0) |
					(buffer[position + 2] << 8) |
					(buffer[position + 1] << 16) |
					(buffer[position + 0] << 24));
				
				// Each half is built as a uint first so that bit 31 of the low half does not
				// sign-extend into the upper half when the two are combined.
				return ((long)high << 32) | low;
			} else {
				// Little-endian: bytes 0-3 form the low half and bytes 4-7 the high half,
				// mirroring the big-endian branch.
				uint low = (uint)(
					(buffer[position + 0] << 0) |
					(buffer[position + 1] << 8) |
					(buffer[position + 2] << 16) |
					(buffer[position + 3] << 24));
				
				uint high = (uint)(
					(buffer[position + 4] << 0) |
					(buffer[position + 5] << 8) |
					(buffer[position + 6] << 16) |
					(buffer[position + 7] << 24));
				
				return ((long)high << 32) | low;
			}
		}
		
		/// <summary>
		/// Same half-by-half assembly as ReadI64, but combined as a ulong, so eight FF bytes give
		/// 18446744073709551615 instead of -1.
		/// </summary>
		public ulong ReadU64(int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				uint low = (uint)(
					(buffer[position + 7] << 0) |
					(buffer[position + 6] << 8) |
					(buffer[position + 5] << 16) |
					(buffer[position + 4] << 24));
				
				uint high = (uint)(
					(buffer[position + 3] << 0) |
					(buffer[position + 2] << 8) |
					(buffer[position + 1] << 16) |
					(buffer[position + 0] << 24));
				
				return ((ulong)high << 32) | low;
			} else {
				uint low = (uint)(
					(buffer[position + 0] << 0) |
					(buffer[position + 1] << 8) |
					(buffer[position + 2] << 16) |
					(buffer[position + 3] << 24));

				uint high = (uint)(
					(buffer[position + 4] << 0) |
					(buffer[position + 5] << 8) |
					(buffer[position + 6] << 16) |
					(buffer[position + 7] << 24));
				
				return ((ulong)high << 32) | low;
			}
		}

		/// <summary>
		/// The big-endian path reverses the four bytes into the temp scratch array and decodes from
		/// its start; the little-endian path decodes straight from the buffer. Both decode through
		/// BitConverter, which reads bytes in the host's order.
		/// </summary>
		public float ReadF32(int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				temp[0] = buffer[position + 3];
				temp[1] = buffer[position + 2];
				temp[2] = buffer[position + 1];
				temp[3] = buffer[position + 0];
				
				return BitConverter.ToSingle(temp, 0);
			} else {
				return BitConverter.ToSingle(buffer, position);
			}
		}

		/// <summary>
		/// Same approach as ReadF32 over eight bytes, using all eight slots of temp.
		/// </summary>
		public double ReadF64(int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				temp[0] = buffer[position + 7];
				temp[1] = buffer[position + 6];
				temp[2] = buffer[position + 5];
				temp[3] = buffer[position + 4];
				temp[4] = buffer[position + 3];
				temp[5] = buffer[position + 2];
				temp[6] = buffer[position + 1];
				temp[7] = buffer[position + 0];

				return BitConverter.ToDouble(temp, 0);
			} else {
				return BitConverter.ToDouble(buffer, position);
			}
		}
		
		/// <summary>
		/// Position-only reads apply the instance's default byte order and leave the cursor field
		/// untouched, since the parameter hides it.
		/// </summary>
		public bool ReadBool(int position) {
			bool value = ReadBool(position, endianess);
			return value;
		}
		
		public sbyte ReadI8(int position) {
			sbyte value = ReadI8(position, endianess);
			return value;
		}
		
		public byte ReadU8(int position) {
			byte value = ReadU8(position, endianess);
			return value;
		}
		
		public short ReadI16(int position) {
			short value = ReadI16(position, endianess);
			return value;
		}
		
		public ushort ReadU16(int position) {
			ushort value = ReadU16(position, endianess);
			return value;
		}
		
		public int ReadI32(int position) {
			int value = ReadI32(position, endianess);
			return value;
		}
		
		public uint ReadU32(int position) {
			uint value = ReadU32(position, endianess);
			return value;
		}
		
		public long ReadI64(int position) {
			long value = ReadI64(position, endianess);
			return value;
		}
		
		public ulong ReadU64(int position) {
			ulong value = ReadU64(position, endianess);
			return value;
		}
		
		public float ReadF32(int position) {
			float value = ReadF32(position, endianess);
			return value;
		}

		public double ReadF64(int position) {
			double value = ReadF64(position, endianess);
			return value;
		}
		
		/// <summary>
		/// Cursor reads read at the field position and then advance it by the value's width: 1 for
		/// bool and bytes, 2 for 16-bit, 4 for 32-bit and float, 8 for 64-bit and double. The
		/// advance happens only after the read returns, so a read that throws leaves the cursor
		/// where it was.
		/// </summary>
		public bool ReadBool(Endianess endianess) {
			bool value = ReadBool(position, endianess);
			position++;
			return value;
		}
		
		public sbyte ReadI8(Endianess endianess) {
			sbyte value = ReadI8(position, endianess);
			position++;
			return value;
		}
		
		public byte ReadU8(Endianess endianess) {
			byte value = ReadU8(position, endianess);
			position++;
			return value;
		}
		
		public short ReadI16(Endianess endianess) {
			short value = ReadI16(position, endianess);
			position += 2;
			return value;
		}
		
		public ushort ReadU16(Endianess endianess) {
			ushort value = ReadU16(position, endianess);
			position += 2;
			return value;
		}
		
		public int ReadI32(Endianess endianess) {
			int value = ReadI32(position, endianess);
			position += 4;
			return value;
		}
		
		public uint ReadU32(Endianess endianess) {
			uint value = ReadU32(position, endianess);
			position += 4;
			return value;
		}
		
		public long ReadI64(Endianess endianess) {
			long value = ReadI64(position, endianess);
			position += 8;
			return value;
		}
		
		public ulong ReadU64(Endianess endianess) {
			ulong value = ReadU64(position, endianess);
			position += 8;
			return value;
		}
		
		public float ReadF32(Endianess endianess) {
			float value = ReadF32(position, endianess);
			position += 4;
			return value;
		}

		public double ReadF64(Endianess endianess) {
			double value = ReadF64(position, endianess);
			position += 8;
			return value;
		}
		
		/// <summary>
		/// Parameterless reads combine the cursor with the default byte order; they behave like the
		/// Endianess overloads called with that same order.
		/// </summary>
		public bool ReadBool() {
			bool value = ReadBool(position, endianess);
			position++;
			return value;
		}
		
		public sbyte ReadI8() {
			sbyte value = ReadI8(position, endianess);
			position++;
			return value;
		}
		
		public byte ReadU8() {
			byte value = ReadU8(position, endianess);
			position++;
			return value;
		}
		
		public short ReadI16() {
			short value = ReadI16(position, endianess);
			position += 2;
			return value;
		}
		
		public ushort ReadU16() {
			ushort value = ReadU16(position, endianess);
			position += 2;
			return value;
		}
		
		public int ReadI32() {
			int value = ReadI32(position, endianess);
			position += 4;
			return value;
		}
		
		public uint ReadU32() {
			uint value = ReadU32(position, endianess);
			position += 4;
			return value;
		}
		
		public long ReadI64() {
			long value = ReadI64(position, endianess);
			position += 8;
			return value;
		}
		
		public ulong ReadU64() {
			ulong value = ReadU64(position, endianess);
			position += 8;
			return value;
		}
		
		public float ReadF32() {
			float value = ReadF32(position, endianess);
			position += 4;
			return value;
		}
		
		public double ReadF64() {
			double value = ReadF64(position, endianess);
			position += 8;
			return value;
		}

		/// <summary>
		/// Copies length bytes from the buffer at position into array at index. length is first
		/// turned into an end index, so index 2 and length 3 fill array[2..4] from
		/// buffer[position..position+2]. The order argument has no effect on single bytes, and a
		/// zero or negative length copies nothing.
		/// </summary>
		public void Read(byte[] array, int index, int length, int position, Endianess endianess) {
			length += index;
			
			for(; index < length; index++) {
				array[index] = ReadU8(position, endianess);
				position++;
			}
		}
		
		public void Read(byte[] array, int index, int length, int position) {
			Read(array, index, length, position, endianess);
		}
		
		/// <summary>
		/// The worker changes only its own copy of length, so length here is still the byte count
		/// used to advance the cursor.
		/// </summary>
		public void Read(byte[] array, int index, int length, Endianess endianess) {
			Read(array, index, length, position, endianess);
			position += length;
		}
		
		public void Read(byte[] array, int index, int length) {
			Read(array, index, length, position, endianess);
			position += length;
		}
	#endregion
	#region Read Auxilary Methods
		/// <summary>
		/// Maps the byte straight to the char with the same code value, so byte 0xE9 becomes
		/// U+00E9; no encoding table is involved.
		/// </summary>
		public char ReadCharA(int position) {
			return Convert.ToChar(buffer[position]);
		}
		
		/// <summary>
		/// Always decodes low byte first, whatever the default order: bytes 41 00 give 'A'.
		/// </summary>
		public char ReadCharW(int position) {
			return Convert.ToChar((buffer[position] << 0) | (buffer[position + 1] << 8));
		}

		public char ReadCharA() {
			char value = ReadCharA(position);
			position++;
			return value;
		}
		
		public char ReadCharW() {
			char value = ReadCharW(position);
			position += 2;
			return value;
		}

		/// <summary>
		/// Decodes one-byte chars from position until it meets a zero byte or, when length is not
		/// -1, until length chars are gathered; -1 sets no limit. Bytes 'a' 'b' 0 with length 5
		/// give "ab". The zero byte never becomes part of the result, and position here is a local
		/// copy.
		/// </summary>
		public string ReadStringA(int length, int position) {
			string value = "";
			
			while(length == -1 || value.Length < length) {
				char character = ReadCharA(position);
				
				if(character == '\0') {
					break;
				}

				value += character;
				position++;
			}
			
			return value;
		}
		
		/// <summary>
		/// Same loop over two-byte little-endian units, stepping position by 2 per char.
		/// </summary>
		public string ReadStringW(int length, int position) {
			string value = "";
			
			while(length == -1 || value.Length < length) {
				char character = ReadCharW(position);
				
				if(character == '\0') {
					break;
				}

				value += character;
				position += 2;
			}
			
			return value;
		}
		
		/// <summary>
		/// With a fixed length the cursor moves past the whole field, even when a zero byte ended
		/// the string early. Length 8 over "abc" followed by zeros returns "abc" and moves the
		/// cursor 8 bytes. With -1 the cursor moves by the number of chars returned.
		/// </summary>
		public string ReadStringA(int length) {
			string value = ReadStringA(length, position);
			if(length == -1) {
				position += value.Length;
			} else {
				position += length;
			}
			return value;
		}
		
		/// <summary>
		/// Same rule as ReadStringA(int) at two bytes per char. Length 4 moves the cursor 8 bytes;
		/// the -1 case moves it by twice the returned length through the shift.
		/// </summary>
		public string ReadStringW(int length) {
			string value = ReadStringW(length, position);
			if(length == -1) {
				position += value.Length << 1;
			} else {
				position += length << 1;
			}
			return value;
		}
	#endregion
	#region Write Values
		/// <summary>
		/// True is stored as 1 and false as 0, which ReadBool reads back correctly since it treats
		/// any nonzero byte as true.
		/// </summary>
		public void Write(bool value, int position, Endianess endianess) {
			buffer[position] = (byte)(value ? 1 : 0);
		}
		
		/// <summary>
		/// The cast keeps the two's complement bits, so -1 is written as 0xFF.
		/// </summary>
		public void Write(sbyte value, int position, Endianess endianess) {
			buffer[position] = (byte)value;
		}
		
		public void Write(byte value, int position, Endianess endianess) {
			buffer[position] = value;
		}
		
		/// <summary>
		/// Each shift followed by a byte cast keeps 8 bits: 0x1234 lands as 12 34 in big-endian and
		/// 34 12 in little-endian. Negative values come out right because the sign bits added by
		/// the shift fall in the bits the cast discards.
		/// </summary>
		public void Write(short value, int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				buffer[position + 1] = (byte)(value >> 0);
				buffer[position + 0] = (byte)(value >> 8);
			} else {
				buffer[position + 0] = (byte)(value >> 0);
				buffer[position + 1] = (byte)(value >> 8);
			}
		}
		
		public void Write(ushort value, int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				buffer[position + 1] = (byte)(value >> 0);
				buffer[position + 0] = (byte)(value >> 8);
			} else {
				buffer[position + 0] = (byte)(value >> 0);
				buffer[position + 1] = (byte)(value >> 8);
			}
		}
		
		/// <summary>
		/// Same scheme as the 16-bit writers over four bytes: 0x01020304 in big-endian becomes 01
		/// 02 03 04 from position to position+3.
		/// </summary>
		public void Write(int value, int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				buffer[position + 3] = (byte)(value >> 0);
				buffer[position + 2] = (byte)(value >> 8);
				buffer[position + 1] = (byte)(value >> 16);
				buffer[position + 0] = (byte)(value >> 24);
			} else {
				buffer[position + 0] = (byte)(value >> 0);
				buffer[position + 1] = (byte)(value >> 8);
				buffer[position + 2] = (byte)(value >> 16);
				buffer[position + 3] = (byte)(value >> 24);
			}
		}
		
		public void Write(uint value, int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				buffer[position + 3] = (byte)(value >> 0);
				buffer[position + 2] = (byte)(value >> 8);
				buffer[position + 1] = (byte)(value >> 16);
				buffer[position + 0] = (byte)(value >> 24);
			} else {
				buffer[position + 0] = (byte)(value >> 0);
				buffer[position + 1] = (byte)(value >> 8);
				buffer[position + 2] = (byte)(value >> 16);
				buffer[position + 3] = (byte)(value >> 24);
			}
		}

		/// <summary>
		/// Eight shifts of 8 bits each cover all 64 bits, so 0x0102030405060708 in big-endian
		/// writes 01 through 08 in index order.
		/// </summary>
		public void Write(long value, int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				buffer[position + 7] = (byte)(value >> 0);
				buffer[position + 6] = (byte)(value >> 8);
				buffer[position + 5] = (byte)(value >> 16);
				buffer[position + 4] = (byte)(value >> 24);
				buffer[position + 3] = (byte)(value >> 32);
				buffer[position + 2] = (byte)(value >> 40);
				buffer[position + 1] = (byte)(value >> 48);
				buffer[position + 0] = (byte)(value >> 56);
			} else {
				buffer[position + 0] = (byte)(value >> 0);
				buffer[position + 1] = (byte)(value >> 8);
				buffer[position + 2] = (byte)(value >> 16);
				buffer[position + 3] = (byte)(value >> 24);
				buffer[position + 4] = (byte)(value >> 32);
				buffer[position + 5] = (byte)(value >> 40);
				buffer[position + 6] = (byte)(value >> 48);
				buffer[position + 7] = (byte)(value >> 56);
			}
		}
		
		public void Write(ulong value, int position, Endianess endianess) {
			if(endianess == Endianess.BigEndian) {
				buffer[position + 7] = (byte)(value >> 0);
				buffer[position + 6] = (byte)(value >> 8);
				buffer[position + 5] = (byte)(value >> 16);
				buffer[position + 4] = (byte)(value >> 24);
				buffer[position + 3] = (byte)(value >> 32);
				buffer[position + 2] = (byte)(value >> 40);
				buffer[position + 1] = (byte)(value >> 48);
				buffer[position + 0] = (byte)(value >> 56);
			} else {
				buffer[position + 0] = (byte)(value >> 0);
				buffer[position + 1] = (byte)(value >> 8);
				buffer[position + 2] = (byte)(value >> 16);
				buffer[position + 3] = (byte)(value >> 24);
				buffer[position + 4] = (byte)(value >> 32);
				buffer[position + 5] = (byte)(value >> 40);
				buffer[position + 6] = (byte)(value >> 48);
				buffer[position + 7] = (byte)(value >> 56);
			}
		}

		/// <summary>
		/// BitConverter.GetBytes yields the bytes in host order, which are copied into temp. The
		/// big-endian branch stores them reversed and the little-endian branch as they are,
		/// mirroring ReadF32.
		/// </summary>
		public void Write(float value, int position, Endianess endianess) {
			Array.Copy(BitConverter.GetBytes(value), 0, temp, 0, 4);
			
			if(endianess == Endianess.BigEndian) {
				buffer[position + 3] = temp[0];
				buffer[position + 2] = temp[1];
				buffer[position + 1] = temp[2];
				buffer[position]     = temp[3];
			} else {
				buffer[position]     = temp[0];
				buffer[position + 1] = temp[1];
				buffer[position + 2] = temp[2];
				buffer[position + 3] = temp[3];
			}
		}
		
		/// <summary>
		/// Same scheme as the float writer over eight bytes.
		/// </summary>
		public void Write(double value, int position, Endianess endianess) {
			Array.Copy(BitConverter.GetBytes(value), 0, temp, 0, 8);

			if(endianess == Endianess.BigEndian) {
				buffer[position + 7] = temp[0];
				buffer[position + 6] = temp[1];
				buffer[position + 5] = temp[2];
				buffer[position + 4] = temp[3];
				buffer[position + 3] = temp[4];
				buffer[position + 2] = temp[5];
				buffer[position + 1] = temp[6];
				buffer[position]     = temp[7];
			} else {
				buffer[position]     = temp[0];
				buffer[position + 1] = temp[1];
				buffer[position + 2] = temp[2];
				buffer[position + 3] = temp[3];
				buffer[position + 4] = temp[4];
				buffer[position + 5] = temp[5];
				buffer[position + 6] = temp[6];
				buffer[position + 7] = temp[7];
			}
		}

		/// <summary>
		/// Position-only writes use the default byte order and, as with the reads, never move the
		/// cursor field.
		/// </summary>
		public void Write(bool value, int position) {
			Write(value, position, endianess);
		}
		
		public void Write(sbyte value, int position) {
			Write(value, position, endianess);
		}
		
		public void Write(byte value, int position) {
			Write(value, position, endianess);
		}
		
		public void Write(short value, int position) {
			Write(value, position, endianess);
		}
		
		public void Write(ushort value, int position) {
			Write(value, position, endianess);
		}
		
		public void Write(int value, int position) {
			Write(value, position, endianess);
		}
		
		public void Write(uint value, int position) {
			Write(value, position, endianess);
		}
		
		public void Write(long value, int position) {
			Write(value, position, endianess);
		}
		
		public void Write(ulong value, int position) {
			Write(value, position, endianess);
		}
		
		public void Write(float value, int position) {
			Write(value, position, endianess);
		}

		public void Write(double value, int position) {
			Write(value, position, endianess);
		}

		/// <summary>
		/// Cursor writes store the bytes first and then advance the field by the width written.
		/// This matches the cursor reads, so a sequence written and then read back in the same
		/// order keeps both cursors in step.
		/// </summary>
		public void Write(bool value, Endianess endianess) {
			Write(value, position, endianess);
			position++;
		}
		
		public void Write(sbyte value, Endianess endianess) {
			Write(value, position, endianess);
			position++;
		}
		
		public void Write(byte value, Endianess endianess) {
			Write(value, position, endianess);
			position++;
		}
		
		public void Write(short value, Endianess endianess) {
			Write(value, position, endianess);
			position += 2;
		}
		
		public void Write(ushort value, Endianess endianess) {
			Write(value, position, endianess);
			position += 2;
		}
		
		public void Write(int value, Endianess endianess) {
			Write(value, position, endianess);
			position += 4;
		}
		
		public void Write(uint value, Endianess endianess) {
			Write(value, position, endianess);
			position += 4;
		}
		
		public void Write(long value, Endianess endianess) {
			Write(value, position, endianess);
			position += 8;
		}
		
		public void Write(ulong value, Endianess endianess) {
			Write(value, position, endianess);
			position += 8;
		}
		
		public void Write(float value, Endianess endianess) {
			Write(value, position, endianess);
			position += 4;
		}
		
		public void Write(double value, Endianess endianess) {
			Write(value, position, endianess);
			position += 8;
		}
		
		public void Write(bool value) {
			Write(value, position, endianess);
			position++;
		}
		
		public void Write(sbyte value) {
			Write(value, position, endianess);
			position++;
		}

		public void Write(byte value) {
			Write(value, position, endianess);
			position++;
		}
		
		public void Write(short value) {
			Write(value, position, endianess);
			position += 2;
		}
		
		public void Write(ushort value) {
			Write(value, position, endianess);
			position += 2;
		}
		
		public void Write(int value) {
			Write(value, position, endianess);
			position += 4;
		}

		public void Write(uint value) {
			Write(value, position, endianess);
			position += 4;
		}
		
		public void Write(long value) {
			Write(value, position, endianess);
			position += 8;
		}
		
		public void Write(ulong value) {
			Write(value, position, endianess);
			position += 8;
		}
		
		public void Write(float value) {
			Write(value, position, endianess);
			position += 4;
		}
		
		public void Write(double value) {
			Write(value, position, endianess);
			position += 8;
		}

		/// <summary>
		/// The reverse of the matching Read: copies length bytes from array at index into the
		/// buffer at position. Each byte goes through the single-byte writer, so the order argument
		/// has no effect.
		/// </summary>
		public void Write(byte[] array, int index, int length, int position, Endianess endianess) {
			length += index;
			
			for(; index < length; index++) {
				Write(array[index], position, endianess);
				position++;
			}
		}
		
		public void Write(byte[] array, int index, int length, int position) {
			Write(array, index, length, position, endianess);
		}
		
		public void Write(byte[] array, int index, int length, Endianess endianess) {
			Write(array, index, length, position, endianess);
			position += length;
		}
		
		public void Write(byte[] array, int index, int length) {
			Write(array, index, length, position, endianess);
			position += length;
		}
	#endregion
	#region Write Auxilary Methods
		/// <summary>
		/// Convert.ToByte throws OverflowException for chars above U+00FF, so only one-byte code
		/// values can be stored this way.
		/// </summary>
		public void WriteCharA(char value, int position) {
			buffer[position] = Convert.ToByte(value);
		}
		
		/// <summary>
		/// Writes the UTF-16 code unit low byte first regardless of the default order, matching
		/// ReadCharW.
		/// </summary>
		public void WriteCharW(char value, int position) {
			ushort uvalue = Convert.ToUInt16(value);
			buffer[position]     = (byte)(uvalue >> 0);
			buffer[position + 1] = (byte)(uvalue >> 8);
		}
		
		public void WriteCharA(char value) {
			WriteCharA(value, position);
			position++;
		}

		public void WriteCharW(char value) {
			WriteCharW(value, position);
			position += 2;
		}

		/// <summary>
		/// Writes exactly length bytes, taking chars from text[index] onward and writing zero bytes
		/// once the text runs out, then one more zero when nullTerminated is set. Text "hi" with
		/// index 0, length 4 and a terminator writes 'h' 'i' 0 0 0, five bytes. Chars above U+00FF
		/// throw from WriteCharA.
		/// </summary>
		public void WriteStringA(string text, int index, int length, bool nullTerminated, int position) {
			length += index;
			
			while(index < length) {
				if(index < text.Length) {
					WriteCharA(text[index], position);
				} else {
					WriteCharA('\0', position);
				}
				
				position++;
				index++;
			}
			
			if(nullTerminated) {
				WriteCharA('\0', position);
			}
		}

		/// <summary>
		/// Same field layout as WriteStringA at two bytes per char, so length 4 plus a terminator
		/// takes 10 bytes.
		/// </summary>
		public void WriteStringW(string text, int index, int length, bool nullTerminated, int position) {
			length += index;
			
			while(index < length) {
				if(index < text.Length) {
					WriteCharW(text[index], position);
				} else {
					WriteCharW('\0', position);
				}
				
				position += 2;
				index++;
			}
			
			if(nullTerminated) {
				WriteCharW('\0', position);
			}
		}

		/// <summary>
		/// Advances the cursor by the full field width plus one for the terminator, so the
		/// five-byte example above moves it by 5.
		/// </summary>
		public void WriteStringA(string text, int index, int length, bool nullTerminated) {
			WriteStringA(text, index, length, nullTerminated, position);
			position += length;
			if(nullTerminated) {
				position++;
			}
		}
		
		/// <summary>
		/// Advances by two bytes per char, plus two more for the terminator.
		/// </summary>
		public void WriteStringW(string text, int index, int length, bool nullTerminated) {
			WriteStringW(text, index, length, nullTerminated, position);
			position += length << 1;
			
			if(nullTerminated) {
				position += 2;
			}
		}
	#endregion
	#region Properties
		/// <summary>
		/// Returns the backing array itself. Changes made through it show up in later reads until
		/// Resize replaces the array.
		/// </summary>
		public byte[] Buffer {
			get {
				return buffer;
			}
		}
		
		public int Length {
			get {
				return buffer.Length;
			}
		}
		
		/// <summary>
		/// The setter accepts 0 through Length inclusive, so the cursor may rest just past the last
		/// byte, where any read throws.
		/// </summary>
		public int Position {
			get {
				return position;
			}
			set {
				if(value < 0 || value > buffer.Length) {
					throw new ArgumentOutOfRangeException("value");
				}

				position = value;
			}
		}
		
		public Endianess Endianess {
			get {
				return endianess;
			}
			set {
				endianess = value;
			}
		}
	#endregion

		/// <summary>
		/// The backing store. When built from a caller's array it is that same array, shared until
		/// Resize replaces it.
		/// </summary>
		private byte[] buffer;
		/// <summary>
		/// Cursor used by the overloads that take no position argument; positional overloads have a
		/// parameter of the same name that hides it.
		/// </summary>
		private int position;
		private Endianess endianess;
		/// <summary>
		/// Eight-byte scratch for float and double conversion, sized for the widest value and
		/// reused by every call on the instance.
		/// </summary>
		private byte[] temp = new byte[8];

		public ByteArray(int size) : this(size, Endianess.LittleEndian) { }

		/// <summary>
		/// A size of zero is allowed and gives an empty buffer. The cursor starts at 0.
		/// </summary>
		public ByteArray(int size, Endianess endianess) {
			if(size < 0) { 
				throw new ArgumentOutOfRangeException("size");
			}

			buffer = new byte[size];
			this.endianess = endianess;
		}
		
		public ByteArray(byte[] byteArray) : this(byteArray, Endianess.LittleEndian) { }
		
		/// <summary>
		/// Wraps byteArray without copying it, so the caller and this object see each other's
		/// writes.
		/// </summary>
		public ByteArray(byte[] byteArray, Endianess endianess) {
			if(byteArray == null) {
				throw new ArgumentNullException("byteArray");
			}
			
			buffer = byteArray;
			this.endianess = endianess;
		}
		
		/// <summary>
		/// Array.Resize gives a new array that keeps the common prefix and zero-fills any growth.
		/// The cursor is then clamped to the new length: shrinking from 100 to 10 with the cursor
		/// at 40 leaves it at 10. An unchanged size returns early and keeps the current array.
		/// </summary>
		public void Resize(int size) {
			if(size == buffer.Length) {
				return;
			}

			if(size < 0 || size > Int32.MaxValue) {
				throw new ArgumentOutOfRangeException("size");
			}

			Array.Resize(ref buffer, size);

			if(position > size) {
				position = size;
			}
		}
		
		public void Clear() {
			Clear(0, buffer.Length);
		}

		/// <summary>
		/// Array.Clear zeroes the range and throws for a range outside the buffer. The cursor is
		/// unaffected.
		/// </summary>
		public void Clear(int index, int length) {
			Array.Clear(buffer, index, length);
		}

		public void Fill(byte value) {
			Fill(value, 0, buffer.Length);
		}
		
		/// <summary>
		/// Sets buffer[index] through buffer[index + length - 1]. A zero or negative length writes
		/// nothing, and the cursor stays put.
		/// </summary>
		public void Fill(byte value, int index, int length) {
			for(int i = index; i < index + length; i++) {
				buffer[i] = value;
			}
		}

		/// <summary>
		/// Shows the cursor as eight hex digits followed by up to 16 bytes from it, e.g.
		/// "0x00000010: 01 02 03" when three bytes remain. At the end of the buffer the byte list
		/// is empty because BitConverter.ToString is skipped for size 0.
		/// </summary>
		public override string ToString() {
			int size = (Length - position);
			if(size > 16) {
				size = 16;
			}

			return string.Format("0x{0:X8}: {1}", position, size == 0 ? "" : BitConverter.ToString(buffer, position, size).Replace("-", " "));
		}
		
		/// <summary>
		/// Indexes the buffer directly, ignoring the cursor and leaving it where it is.
		/// </summary>
		public byte this[int offset] {
			get {
				return buffer[offset];
			}
			set {
				buffer[offset] = value;
			}
		}

		/// <summary>
		/// Writes zero bytes from the cursor until it reaches a multiple of padding or the buffer
		/// end. Cursor 5 with padding 4 zeroes bytes 5 to 7 and leaves the cursor at 8. A padding
		/// of zero throws DivideByZeroException unless the cursor is already at the end.
		/// </summary>
		public void Pad(int padding) {
			while((position < buffer.Length) && (position % padding != 0)) {
				buffer[position++] = 0;
			}
		}
	}
}
