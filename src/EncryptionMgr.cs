using System;
using System.Security.Cryptography;
using System.Text;
using AppUtility;

/// <summary>
/// Encrypts the save file's text: AES with a key and IV held here, with an HMAC of the cipher
/// text in front so a changed save is caught, all written as Base64 so the text is plain ASCII
/// and survives Encoding.Default and File.ReadAllText.
/// </summary>
public class EncryptionMgr : Singleton<EncryptionMgr>
{
    private static readonly byte[] KEY = Encoding.ASCII.GetBytes("GameSaveFile_Key");
    private static readonly byte[] IV = Encoding.ASCII.GetBytes("GameSaveFile_IV_");
    private static readonly byte[] MAC_KEY = Encoding.ASCII.GetBytes("GameSaveFile_Mac");
    // HMAC-SHA256 length in bytes.
    private const int MAC_SIZE = 32;

    /// <summary>
    /// Text that no JSON reader accepts; Decrypto returns it for a save it can't read.
    /// </summary>
    private const string UNREADABLE = "unreadable save";

    private Aes m_aes;

    /// <summary>
    /// Sets up the cipher. FileMgr calls it before the save is read or written.
    /// </summary>
    public void SymmetricMethod()
    {
        if (m_aes == null)
        {
            m_aes = Aes.Create();
            m_aes.Key = KEY;
        }
    }

    public string Encrypto(string source)
    {
        SymmetricMethod();
        byte[] plain = Encoding.UTF8.GetBytes(source);
        byte[] cipher = m_aes.EncryptCbc(plain, IV);
        byte[] data = new byte[MAC_SIZE + cipher.Length];
        HMACSHA256.HashData(MAC_KEY, cipher).CopyTo(data, 0);
        cipher.CopyTo(data, MAC_SIZE);
        return Convert.ToBase64String(data);
    }

    /// <summary>
    /// FileMgr calls this outside its try, so a save that is not ours does not throw here: it
    /// comes back as text that LitJson rejects, and FileMgr then writes the starter profile.
    /// </summary>
    public string Decrypto(string source)
    {
        SymmetricMethod();
        try
        {
            byte[] data = Convert.FromBase64String(source.Trim());
            byte[] cipher = data.AsSpan(MAC_SIZE).ToArray();
            if (!CryptographicOperations.FixedTimeEquals(HMACSHA256.HashData(MAC_KEY, cipher), data.AsSpan(0, MAC_SIZE)))
            {
                return UNREADABLE;
            }
            byte[] plain = m_aes.DecryptCbc(cipher, IV);
            return Encoding.UTF8.GetString(plain);
        }
        catch (Exception)
        {
            return UNREADABLE;
        }
    }
}
