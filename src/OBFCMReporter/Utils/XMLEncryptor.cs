/*
 * Round-trips a DataSet through a text file. WriteEncryptedXML serializes the DataSet with its
 * schema into a CryptoStream over a MemoryStream, then writes the ciphertext as Base64 text.
 * ReadEncryptedXML reverses each step and rebuilds the tables from the embedded schema. Both use
 * the key and IV derived once in the constructor, so a file reads back only with the same
 * passphrase and salt.
 */
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Utils
{
    /// <summary>
    /// Writes a DataSet as XML with its schema, encrypted (AES in CBC mode, key and IV derived from
    /// the two strings given) and Base64 encoded, and reads it back.
    /// </summary>
    public class XMLEncryptor
    {
        private readonly byte[] m_key;
        private readonly byte[] m_iv;

        public XMLEncryptor(string passPhrase, string salt)
        {
            PasswordDeriveBytes derived = new PasswordDeriveBytes(passPhrase, Encoding.UTF8.GetBytes(salt));
            // The key and IV are consecutive output of one derivation, so swapping these two calls
            // changes both values. The 32 bytes give AES-256, and the 16-byte IV matches the AES
            // block size.
            m_key = derived.GetBytes(32);
            m_iv = derived.GetBytes(16);
        }

        public void WriteEncryptedXML(DataSet data, string path)
        {
            using (RijndaelManaged cipher = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, cipher.CreateEncryptor(m_key, m_iv), CryptoStreamMode.Write))
                {
                    data.WriteXml(cs, XmlWriteMode.WriteSchema);
                }
                File.WriteAllText(path, System.Convert.ToBase64String(ms.ToArray()));
            }
        }

        public DataSet ReadEncryptedXML(string path)
        {
            DataSet data = new DataSet();
            using (RijndaelManaged cipher = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
            using (MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(File.ReadAllText(path))))
            using (CryptoStream cs = new CryptoStream(ms, cipher.CreateDecryptor(m_key, m_iv), CryptoStreamMode.Read))
            {
                data.ReadXml(cs, XmlReadMode.ReadSchema);
            }
            return data;
        }
    }
}
