using System;
using System.Text;

/// <summary>
/// The Tiny Encryption Algorithm (64-bit blocks, 128-bit key, 32 cycles) over the UTF-8 bytes of a
/// text. The text's byte length goes in front and the last block is padded with zeros; the result is
/// Base64, so it can be stored as a string. The key string's UTF-8 bytes are folded into 16 bytes.
/// </summary>
public class TEA {
    const uint Delta = 0x9E3779B9;

    public string Encrypt(string data, string key) {
        byte[] text = Encoding.UTF8.GetBytes(data);
        byte[] buffer = new byte[(text.Length + 4 + 7) / 8 * 8];
        writeWord(buffer, 0, (uint)text.Length);
        Array.Copy(text, 0, buffer, 4, text.Length);

        uint[] k = keyWords(key);
        for (int i = 0; i < buffer.Length; i += 8) {
            uint v0 = readWord(buffer, i), v1 = readWord(buffer, i + 4), sum = 0;
            for (int n = 0; n < 32; n++) {
                sum += Delta;
                v0 += ((v1 << 4) + k[0]) ^ (v1 + sum) ^ ((v1 >> 5) + k[1]);
                v1 += ((v0 << 4) + k[2]) ^ (v0 + sum) ^ ((v0 >> 5) + k[3]);
            }
            writeWord(buffer, i, v0);
            writeWord(buffer, i + 4, v1);
        }
        return Convert.ToBase64String(buffer);
    }

    /// <summary>
    /// An empty text stays empty (a missing pref reads as ""). Text made with another key gives a
    /// wrong length and throws.
    /// </summary>
    public string Decrypt(string data, string key) {
        if (data == string.Empty) return string.Empty;

        byte[] buffer = Convert.FromBase64String(data);
        uint[] k = keyWords(key);
        for (int i = 0; i < buffer.Length; i += 8) {
            uint v0 = readWord(buffer, i), v1 = readWord(buffer, i + 4), sum = unchecked(Delta * 32);
            for (int n = 0; n < 32; n++) {
                v1 -= ((v0 << 4) + k[2]) ^ (v0 + sum) ^ ((v0 >> 5) + k[3]);
                v0 -= ((v1 << 4) + k[0]) ^ (v1 + sum) ^ ((v1 >> 5) + k[1]);
                sum -= Delta;
            }
            writeWord(buffer, i, v0);
            writeWord(buffer, i + 4, v1);
        }
        return Encoding.UTF8.GetString(buffer, 4, (int)readWord(buffer, 0));
    }

    static uint[] keyWords(string key) {
        byte[] folded = new byte[16];
        byte[] bytes = Encoding.UTF8.GetBytes(key);
        for (int i = 0; i < bytes.Length; i++) {
            folded[i % 16] ^= bytes[i];
        }
        uint[] k = new uint[4];
        for (int i = 0; i < 4; i++) {
            k[i] = readWord(folded, i * 4);
        }
        return k;
    }

    static uint readWord(byte[] b, int i) {
        return (uint)(b[i] | b[i + 1] << 8 | b[i + 2] << 16 | b[i + 3] << 24);
    }

    static void writeWord(byte[] b, int i, uint v) {
        b[i] = (byte)v;
        b[i + 1] = (byte)(v >> 8);
        b[i + 2] = (byte)(v >> 16);
        b[i + 3] = (byte)(v >> 24);
    }
}
