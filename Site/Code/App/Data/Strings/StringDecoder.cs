/*
 * Turns each group of four letters into one 16-bit character, then subtracts a shift that starts
 * at the key's low 16 bits and grows by 1789 per character, wrapping modulo 65536.
 */
namespace App.Data.Strings {
    public class StringDecoder {
        public StringDecoder() {
        }
        public static string DecodeString(string encoded, int key) {
            char[] chars = new char[encoded.Length / 4];
            ushort shift = (ushort)key;
            for (int i = 0; i < chars.Length; i++) {
                // Each letter minus 'a' is a 4-bit digit, lowest first, so "baaa" gives 1 before
                // the shift is taken off.
                ushort value = (ushort)(encoded[4 * i] - 97 + (encoded[4 * i + 1] - 97 << 4) + (encoded[4 * i + 2] - 97 << 8) + (encoded[4 * i + 3] - 97 << 12));
                value -= shift;
                chars[i] = (char)value;
                shift += 1789;
            }
            return new string(chars);
        }
    }
}
