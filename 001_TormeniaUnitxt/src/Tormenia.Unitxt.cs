/*
 * Converts between a binary string table and nested string lists that Newtonsoft.Json serializes.
 * Set reads a group count, per-group string counts and one 32-bit offset per string, then takes
 * each string as the bytes from its offset to the next one. Get writes the same layout, filling
 * each offset as its string is written.
 */
using System;
using System.Collections.Generic;
using Libraries.ByteArray;
using Newtonsoft.Json;

namespace Tormenia.Unitxt
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Unitxt
	{
		[JsonProperty]
		public List<List<string>> strings;

		public Unitxt()
		{
			strings = new List<List<string>>();
		}

		public void Set(byte[] data)
		{
			ByteArray ba = new ByteArray(data);
			int sum = 0;
			int tCount = ba.ReadI32();
			int[] sCount = new int[tCount];
			for(int i = 0; i < tCount; i++)
			{
				sCount[i] = ba.ReadI32();
				sum += sCount[i];
			}
			// The extra slot holds the data length, so the last string runs to the end: offsets
			// 20, 28 with length 40 give sizes 8 and 12.
			int[] adrPool = new int[sum+1];
			int idx = 0;
			for(int i = 0; i < tCount; i++)
			{
				for(int j = 0; j < sCount[i]; j++)
				{
					adrPool[idx] = ba.ReadI32();
					idx++;
				}
			}
			adrPool[idx] = ba.Length;
			idx = 0;
			strings = new List<List<string>>();
			for(int i = 0; i < tCount; i++)
			{
				strings.Add(new List<string>());
				for(int j = 0; j < sCount[i]; j++)
				{
					string str = ba.ReadStringW(adrPool[idx+1]-adrPool[idx], adrPool[idx]);
					strings[i].Add(str);
					idx++;
				}
			}
		}

		public byte[] Get()
		{
			ByteArray ba = new ByteArray(1048576);
			ba.Write(strings.Count);
			int sum = 0;
			for(int i = 0; i < strings.Count; i++)
			{
				ba.Write(strings[i].Count);
				sum += strings[i].Count;
			}
			// Offset slots, four bytes per string, are skipped here and filled in below.
			int offsetSlot = ba.Position;
			ba.Position = ba.Position+sum*4;
			for(int i = 0; i < strings.Count; i++)
			{
				for(int j = 0; j < strings[i].Count; j++)
				{
					string str = strings[i][j];
					str = str.Replace("\r\n", "\n");
					ba.Write(ba.Position, offsetSlot);
					ba.WriteStringW(str, 0, str.Length, true);
					offsetSlot += 4;
				}
			}
			ba.Pad(4);
			ba.Resize(ba.Position);
			return ba.Buffer;
		}

		public string GetItemName(int index)
		{
			int type = 1;
			// Group 1 holds item names; an index past its end gives "???".
			if(strings[type].Count > index)
			{
				return strings[type][index];
			}
			else
			{
				return "???";
			}
		}

		public string GetItemDescription(int index)
		{
			int type = 3;
			// Group 3 holds item descriptions.
			if(strings[type].Count > index)
			{
				return strings[type][index];
			}
			else
			{
				return "???";
			}
		}
	}
}
