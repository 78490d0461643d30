using System;
using System.Security.Cryptography;
using System.Text;
using AppUtility;

/// <summary>
/// Encrypts the save file's text: AES with a key and IV held here, written as Base64 so the
/// text is plain ASCII and survives Encoding.Default and File.ReadAllText.
/// </summary>
public class EncryptionMgr : Singleton<EncryptionMgr>
{
    private static readonly byte[] KEY = Encoding.ASCII.GetBytes("GameSaveFile_Key");
    private static readonly byte[] IV = Encoding.ASCII.GetBytes("GameSaveFile_IV_");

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
        return Convert.ToBase64String(m_aes.EncryptCbc(plain, IV));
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
            byte[] plain = m_aes.DecryptCbc(Convert.FromBase64String(source.Trim()), IV);
            return Encoding.UTF8.GetString(plain);
        }
        catch (Exception)
        {
            return UNREADABLE;
        }
    }
}
