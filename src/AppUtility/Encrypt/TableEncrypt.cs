using UnityEngine;

namespace AppUtility.Encrypt
{
/// <summary>
/// Table变换加密。
/// <para>
/// 加密算法提供对内存中的字节加密实现。
/// 这里不加密大小，保证长度相同。
/// </para>
/// </summary>
class TableEncrypt : Singleton<TableEncrypt>
{
	/// <summary>
	/// 一个段常量值。
	/// </summary>
	private enum KEYVALUE : byte
	{
		/// <summary> 段常量值。 </summary>
		segmentValue = 27,
		/// <summary> 扰动常量值。 </summary>
		disturbValue = 53,
	};

	/// <summary>
	/// 最大的变换表里的数。
	/// </summary>
	private int maxVlue;

	/// <summary>
	/// 代码表。
	/// </summary>
	private byte[] codeTable;

	/// <summary>
	/// 非代码表。
	/// </summary>
	private byte[] uncodeTalbe;

	/// <summary>
	/// 初始化一个新的加密算法对象。
	/// </summary>
	public TableEncrypt()
	{
		maxVlue = 255;
		// The tables are sized 256 so any byte value can index them directly.
		codeTable = new byte[256];
		uncodeTalbe = new byte[256];
		int i = 0;
		int j = 0;
		int n = 0;
		// Splits 0..255 into runs of 27 values starting at 0, 27, ..., 243. The loop stops once i
		// reaches 270, so every byte value falls in exactly one run.
		for(i = 0; i <= maxVlue; i += (int)KEYVALUE.segmentValue)
		{
			n = i;
			j = i + (int)KEYVALUE.segmentValue - 1;
			
			// The last run starts at 243 and would end at 269, so it is clamped to 255 and holds
			// only 13 values.
			if(j > maxVlue)
			{
				j = maxVlue;
			}
			
			// Each run is mapped in reverse: codeTable[0] = 26, codeTable[26] = 0, codeTable[27] =
			// 53, codeTable[243] = 255. Reversing is its own inverse, so both tables get identical
			// contents and each is a permutation of 0..255.
			while(j >= i)
			{
				codeTable[n] = (byte)j;
				uncodeTalbe[j] = (byte)n;
				j--;
				n++;
			}
		}
	}
	
	#region 加密解密成员
	/// <summary>
	/// 对内存中的数据进行加密处理，并返回加密后的数据大小。
	/// </summary>
	/// <param name="src">
	/// 需要加密的数据。
	/// </param>
	/// <param name="srcOffset">
	/// 需要加密的数据偏移量。
	/// </param>
	/// <param name="srcLen">
	/// 需要加密的数据大小。
	/// </param>
	/// <returns>
	/// 加密后的数据大小。
	/// </returns>
	public int Encrypt(byte[] src, int srcOffset, int srcLen)
	{
		// The shorter overloads forward with des = null and desSize = 0.
		return Encrypt(src, srcOffset, srcLen, null, 0);
	}
	
	/// <summary>
	/// 对内存中的数据进行解密处理，并返回解密后的数据大小。
	/// </summary>
	/// <param name="src">
	/// 需要解密的数据。
	/// </param>
	/// <param name="srcOffset">
	/// 需要解密的数据偏移量。
	/// </param>
	/// <param name="srcLen">
	/// 需要解密的数据大小。
	/// </param>
	/// <returns>
	/// 返回解密后的数据大小。
	/// </returns>
	public int Unencrypt(byte[] src, int srcOffset, int srcLen)
	{
		return Unencrypt(src, srcOffset, srcLen, null, 0);
	}
	
	/// <summary>
	/// 对内存中的数据进行加密处理，并返回加密后的数据大小。
	/// </summary>
	/// <param name="src">
	/// 需要加密的数据。
	/// </param>
	/// <param name="srcOffset">
	/// 需要加密的数据偏移量。
	/// </param>
	/// <param name="srcLen">
	/// 需要加密的数据大小。
	/// </param>
	/// <param name="des">
	/// 加密后的数据，若为null,则直接修改原数据。
	/// </param>
	/// <returns>
	/// 加密后的数据大小。
	/// </returns>
	public int Encrypt(byte[] src, int srcOffset, int srcLen, byte[] des)
	{
		return Encrypt(src, srcOffset, srcLen, des, 0);
	}
	
	/// <summary>
	/// 对内存中的数据进行解密处理，并返回解密后数据的大小。
	/// </summary>
	/// <param name="src">
	/// 需要解密的数据。
	/// </param>
	/// <param name="srcOffset">
	/// 需要解密的数据偏移量。
	/// </param>
	/// <param name="srcLen">
	/// 需要解密的数据大小。
	/// </param>
	/// <param name="des">
	/// 解密后的数据，若为null,则直接修改原数据。
	/// </param>
	/// <returns>
	/// 返回解密后的数据大小。
	/// </returns>
	public int Unencrypt(byte[] src, int srcOffset, int srcLen, byte[] des)
	{
		return Unencrypt(src, srcOffset, srcLen, des, 0);
	}
	
	/// <summary>
	/// 对内存中的数据进行加密处理，并返回加密后的数据大小。
	/// </summary>
	/// <param name="src">
	/// 需要加密的数据。
	/// </param>
	/// <param name="srcOffset">
	/// 需要加密的数据偏移量。
	/// </param>
	/// <param name="srcLen">
	/// 需要加密的数据大小。
	/// </param>
	/// <param name="des">
	/// 加密后的数据，若为null,则直接修改原数据。
	/// </param>
	/// <param name="desSize">
	/// 加密后的数据大小。
	/// </param>
	/// <returns>
	/// 加密后的数据大小。
	/// </returns>
	public int Encrypt(byte[] src, int srcOffset, int srcLen, byte[] des, int desSize)
	{
		return srcLen; 
	}
	
	/// <summary>
	/// 对内存中的数据进行解密处理，并返回解密后数据的大小。
	/// </summary>
	/// <param name="src">
	/// 需要解密的数据。
	/// </param>
	/// <param name="srcOffset">
	/// 需要解密的数据偏移量。
	/// </param>
	/// <param name="srcLen">
	/// 需要解密的数据大小。
	/// </param>
	/// <param name="des">
	/// 解密后的数据，若为null,则直接修改原数据。
	/// </param>
	/// <param name="desSize">
	/// 解密后的数据大小。
	/// </param>
	/// <returns>
	/// 返回解密后的数据大小。
	/// </returns>
	public int Unencrypt(byte[] src, int srcOffset, int srcLen, byte[] des, int desSize)
	{
		return srcLen; 
	}
	#endregion
	
	/// <summary>
	/// 析构资源。
	/// </summary>
	~TableEncrypt()
	{
		codeTable = null;
		uncodeTalbe = null;
	}
}

}
