using System;
using System.Security.Cryptography;
using System.Text;

// Enkripsi isian dan jawaban antara klien dan server permainan: AES (CBC, PKCS7), lalu base64
public class AESEncrypt
{
    static readonly byte[] Kunci = Encoding.UTF8.GetBytes("MejaKartuBigSmallKunciRahasia32b");
    static readonly byte[] IV = Encoding.UTF8.GetBytes("VektorAwalMeja16");

    public static string Encrypt(string teks)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Kunci;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(teks), IV));
        }
    }

    public static string Decrypt(string teks)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Kunci;
            try { return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(teks), IV)); }
            // Jawaban yang bukan pesan (permintaan gagal, halaman galat) dibaca sebagai teks kosong
            catch (FormatException) { return ""; }
            catch (CryptographicException) { return ""; }
        }
    }
}
