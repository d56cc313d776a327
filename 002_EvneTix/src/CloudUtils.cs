/*
 * Serializes a string-keyed dictionary of DataFiller values into one byte array and parses such an
 * array back into per-key offsets. GetData sizes the buffer with dataLength and writes each entry
 * as key length, key bytes, value length and the value's own bytes, then optionally gzips the
 * result. SetData reverses the compression and walks the same layout. Transaction values are a
 * 4-byte int followed by an 8-byte long.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CloudUtils
{
	/// <summary>
	/// Matches FillPpt: 4 bytes for val plus 8 for spent.
	/// </summary>
	public const int TransactionLength = 12;
	
	public interface DataFiller
	{
		int length();
		void fill(byte[] datas, int index);
	}
	
	public static int FillInt(int val, byte[] data, int index)
	{
		byte[] arr= System.BitConverter.GetBytes(val);
		// BitConverter writes in machine byte order, and the returned index points just past the
		// written bytes.
		foreach(byte b in arr) data[index++]=b;
		return index;
	}
	
	public static int FillLong(long val, byte[] data, int index)
	{
		byte[] arr= System.BitConverter.GetBytes(val);
		foreach(byte b in arr) data[index++]=b;
		return index;
	}
	
	public static int FillPpt(PlayerPreferenceTransaction ppt, byte[] data, int index)
	{
		index=FillInt(ppt.val,data,index);
		return FillLong(ppt.spent,data,index);
	}
	
	public static int GetTransactionVal(byte[] b, int index)
	{
		return System.BitConverter.ToInt32(b,index);			
	}

	public static long GetTransactionSpent(byte[] b, int index)
	{
		// Skips the 4-byte val that FillPpt writes first.
		return System.BitConverter.ToInt64(b,index+4);			
	}

	public static byte[] zip(bool zipCompression, byte[] datas)
	{
		if (!zipCompression)
		return datas;
		
		byte[] retVal = Ionic.Zlib.GZipStream.CompressBuffer(datas);
		Debug.Log("datas size : " + datas.Length + " CompressBuffer : " + retVal.Length);
		return retVal;
	}
	
	public static byte[] unzip(bool zipCompression, byte[] datas)
	{
		if (!zipCompression)
		return datas;
		
		byte[] retVal = Ionic.Zlib.GZipStream.UncompressBuffer(datas);
		Debug.Log("datas size : " + datas.Length + " UncompressBuffer : " + retVal.Length);
		return retVal;
	}
	
	public static int dataLength<T>(Dictionary<string,T> datas)  where T: DataFiller
	{
		int len=0;
		foreach(KeyValuePair<string,T> p in datas)
			len+= p.Value.length() + 4 + 4 + p.Key.Length;
		return len;
	}
	
	public static byte[] GetData<T>(bool zipCompression, bool debug, Dictionary<string,T> datas) where T: DataFiller
	{
		int len = dataLength(datas);
		byte[] b = new byte[len];
		int index =0;
		foreach(KeyValuePair<string,T> p in datas)
		{
			index=FillInt(p.Key.Length,b,index);
			// Each char is cast to a single byte, so only characters below 256 round-trip.
			for (int i=0; i<p.Key.Length; i++) b[index++]=(byte)p.Key[i];
			int l= p.Value.length();
			index =FillInt(l,b,index);
			// fill must write exactly length() bytes at index, because the loop advances by that
			// count itself.
			p.Value.fill(b,index);
			index+=l;
		}
		if (debug) Debug.Log("serialisation : len="+len + " index="+index);
		return zip(zipCompression,b);
	}
	
	public static void SetData(bool zipCompression, byte[] value, bool debug, System.Action<byte[],Dictionary<string,int>, Dictionary<string,int>> sync)
	{
		byte[] b = unzip(zipCompression, value);
		if (debug) Debug.Log("deserialisation : len = " + b.Length);
		Dictionary<string,int> indexes = new Dictionary<string, int>();
		Dictionary<string,int> lens = new Dictionary<string, int>();
		int index =0;
		while(index < b.Length)
		{
			if (b.Length - index < 4)
			break;
			int l= System.BitConverter.ToInt32(b,index);
			if (debug) Debug.Log("len="+l);
			if (l==0)
			break;
			index+=4;
			// The key must fit and leave room for the 4-byte value length that follows it.
			if (l < 0 || l > b.Length - index - 4)
			break;
			char[] buffer= new char[l];
			for (int i=0;i<l;i++) buffer[i]=(char)b[i+index]; 
			string key = new string(buffer,0,l);
			index+=l;
			int len = System.BitConverter.ToInt32(b,index);
			if (debug) Debug.Log("key = " + key + " len="+len);
			index+=4;
			// The value's offset and length are recorded rather than copied, and sync reads them
			// out of the buffer. A repeated key makes Dictionary.Add throw.
			if (len < 0 || len > b.Length - index)
			break;
			indexes.Add(key,index);
			lens.Add(key,len);
			index+=len;
		}
		// sync gets whatever was parsed before any early stop, even when the input was cut short.
		sync(b,indexes,lens);
	}
}
