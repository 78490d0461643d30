/*
 * Moves data between byte arrays and marshalled structs through a temporary unmanaged buffer,
 * packs and unpacks 32-bit integers most significant byte first, and returns the shared
 * TableEncrypt instance. BassStruct copies its public fields to and from a dictionary keyed by
 * field name, using reflection.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Reflection;

namespace AppUtility
{
	class Utilitys 
	{

		public Utilitys()
		{

		}

		/// <summary>
		/// 获取表加密单元。
		/// </summary>
		/// <returns>
		/// 表加密器。
		/// </returns>
		public static AppUtility.Encrypt.TableEncrypt GetTableEncrypt()
		{
			// Comes from the Singleton base, so every caller uses one shared pair of tables.
			return AppUtility.Encrypt.TableEncrypt.GetInstance();
		}
		
		public static TYPE BytesToStruct<TYPE>(byte[] buffer, int bufferOffset, int bufferLength) where TYPE : new()
		{
			if(buffer == null || bufferOffset < 0)
			{
				return default(TYPE);
			}
			
			TYPE dest = new TYPE();
			// The unmanaged layout size is what must fit in bufferLength; a struct of two ints
			// needs 8 bytes.
			int size = Marshal.SizeOf(dest);
			if(size > bufferLength)
			{
				return default(TYPE);
			}
			
			IntPtr destPtr = Marshal.AllocHGlobal(size);
			try
			{
				// 从 Byte[] 到 IntPtr 封送内容
				Marshal.Copy(buffer, bufferOffset, destPtr, size);
				// The bytes starting at bufferOffset are copied out, then PtrToStructure builds a
				// new value of the runtime type.
				dest = (TYPE)Marshal.PtrToStructure(destPtr, dest.GetType());
			}
			finally
			{
				Marshal.FreeHGlobal(destPtr);
			}
			return dest;
		}
		
		public static bool BytesToStruct<TYPE>(byte[] buffer, int bufferOffset, int bufferLength, ref TYPE typeObj)
		{
			// typeObj's runtime type decides both the size and the result type, so null returns
			// false.
			if(typeObj == null || buffer == null || bufferOffset < 0)
			{
				return false;
			}
			
			int size = Marshal.SizeOf(typeObj);
			if(size > bufferLength)
			{
				return false;
			}
			
			IntPtr destPtr = Marshal.AllocHGlobal(size);
			try
			{
				// 从 Byte[] 到 IntPtr 封送内容
				Marshal.Copy(buffer, bufferOffset, destPtr, size);
				typeObj = (TYPE)Marshal.PtrToStructure(destPtr, typeObj.GetType());
			}
			finally
			{
				Marshal.FreeHGlobal(destPtr);
			}
			return true;
		}
		
		public static bool StructToBytes<TYPE>(TYPE structType, byte[] buffer, int bufferSize)
		{
			int size = Marshal.SizeOf(structType);
			if(size > bufferSize)
			{
				return false;
			}
			
			IntPtr dest = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(structType, dest, false);
			// Output always starts at index 0 of buffer.
			Marshal.Copy(dest, buffer, 0, size);
			Marshal.FreeHGlobal(dest);
			return true;
		}
		
		public static Byte[] StructToBytes<TYPE>(TYPE structType)
		{
			int size = Marshal.SizeOf(structType); 
			Byte[] buffer = new Byte[size];
			
			IntPtr mm_Handle = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(structType, mm_Handle, false);
			Marshal.Copy(mm_Handle, buffer, 0, size);
			Marshal.FreeHGlobal(mm_Handle);
			return buffer;
		}
		
		public static int BytesToBigEndian32Bit(byte[] stream, int pos)
		{
			int result;
			// Reads the bytes at pos+1 through pos+4, with pos+1 as the most significant; 01 02 03
			// 04 there gives 0x01020304.
			result = (stream[pos + 4] & 0xff) | ((stream[pos + 3] << 8) & 0xff00) | ((stream[pos + 2] << 16) & 0xff0000) |
				(int) ((stream[pos + 1] << 24) & 0xff000000);
			return result;
		}
		
		public static byte[] LittleEndianToBytes32Bit(int data)
		{
			byte[] buffer = new byte[4];
			// Puts the most significant byte at index 0, so 0x01020304 becomes {01, 02, 03, 04}.
			buffer[3] = (byte)((0x000000ff) & data);
			buffer[2] = (byte)((0x0000ff00 & data) >> 8);
			buffer[1] = (byte)((0x00ff0000 & data) >> 16);
			buffer[0] = (byte)((0xff000000 & data) >> 24);
			return buffer;
		}
	}
}

namespace AppUtility
{
	public class BassStruct{
		public BassStruct() {
		}
			
		public void parseData(Dictionary<string, object> dic){
			// With no binding flags, GetFields returns only public fields.
			FieldInfo[] fieldInfos = GetType().GetFields();
			foreach (FieldInfo fieldInfo in fieldInfos)
			{
				if (dic.ContainsKey(fieldInfo.Name))
				{
					try
					{
						// If the value's type cannot be assigned, the exception is swallowed and
						// the field keeps its old value.
						fieldInfo.SetValue(this, dic[fieldInfo.Name]);
					}
					catch
					{
					}
				}
			}
		}
		
		public virtual Dictionary<string, object> structToDic(){
			Dictionary<string,object> dict = new Dictionary<string, object>();
			FieldInfo[] fieldInfos = GetType().GetFields();
			foreach (FieldInfo fieldInfo in fieldInfos)
			{
				dict.Add(fieldInfo.Name, fieldInfo.GetValue(this));
			}
			
			return dict;
		}
	}
}
