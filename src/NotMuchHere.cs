/*
 * Persistent shared string encryptor. Encrypt turns text into Base64 ciphertext and Decrypt
 * reverses it. Both use Rijndael in CBC mode with a 256-bit key derived from PasswordHash and
 * SaltKey through Rfc2898DeriveBytes, and an IV made of VIKey's ASCII bytes. Awake publishes the
 * instance and keeps it alive across scene loads. Decrypt can only recover text made with the same
 * three key fields.
 */
using UnityEngine;
using System;

using System.Security.Cryptography;
using System.Text;
using System.IO;

public class NotMuchHere : MonoBehaviour {

    public static NotMuchHere instance;
    // Encryption Keys
    //  Put anything here, its up to you
    public string PasswordHash = "Apassword?"; //  Password Hash
    /// <summary>
    /// Changing any of PasswordHash, SaltKey or VIKey makes strings encrypted earlier unrecoverable
    /// by Decrypt.
    /// </summary>
    public string SaltKey = "WhoKnows"; // Salt
    public string VIKey = "Nobody"; // Initialization vector
    
    public void Awake()
    {
        instance = this;
        // Keeps the object when scenes change, so instance stays valid for later scenes.
        DontDestroyOnLoad(this.gameObject);
    }

    public string Encrypt(string plainText)
    {
        // Turns the string we want to encrypt into an array of bytes
        byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

        // Sets our keys and how they should be used
        byte[] keybytes = new Rfc2898DeriveBytes(this.PasswordHash, Encoding.ASCII.GetBytes(this.SaltKey)).GetBytes(256 / 8);
        // Zero padding fills the last 16-byte block with zero bytes; Decrypt removes them by
        // trimming trailing nulls.
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };

        // Creates our encryptor with our key and iv
        var encryptor = symmetricKey.CreateEncryptor(keybytes, Encoding.ASCII.GetBytes(this.VIKey));

        // Encrypts our bytes by sending them through a new memory stream
        using (var memoryStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // Writes the padded final block into the memory stream; the array must be read
                // after this call, or the last block would be missing.
                cryptoStream.FlushFinalBlock();

                // Gets our byte response
                var cipherTextBytes = memoryStream.ToArray();

                // Closes our open streams
                cryptoStream.Close();

                // Returns our encrypted bytes as a base64 encrypted string
                return Convert.ToBase64String(cipherTextBytes);
            }
        }
    }

    public string Decrypt(string encryptedText)
    {
        // Turns our encrypted text back into a byte array
        byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);
        byte[] keyBytes = new Rfc2898DeriveBytes(this.PasswordHash, Encoding.ASCII.GetBytes(this.SaltKey)).GetBytes(256 / 8);
        // No padding here: Encrypt's zero bytes come out as ordinary data and are stripped by
        // TrimEnd below, so text that really ends in null characters loses them.
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.None };

        var decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(this.VIKey));
        var memoryStream = new MemoryStream(cipherTextBytes);
        var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        // Sized to the ciphertext, since without padding the output is never longer than the
        // input.
        byte[] plainTextBytes = new byte[cipherTextBytes.Length];

        int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
        memoryStream.Close();
        cryptoStream.Close();
        // Decodes only the bytes actually read, then drops the trailing zero padding.
        return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
    }
}
