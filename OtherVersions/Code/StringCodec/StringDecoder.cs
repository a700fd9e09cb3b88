/*
 * Rebuilds text from letters: each four letters form one 16-bit code, minus a mask that starts at
 * key and grows by 1789 per character.
 */
namespace StringCodec
{
public class StringDecoder
{
    public static string DecodeString(string value, int key)
    {
        ushort mask = (ushort)key;
        ushort code = default;
        char[] chars = new char[value.Length / 4];
        for (int i = 0; i < value.Length / 4; i++)
        {
            // Each letter minus 'a' is a nibble, lowest first: "baaa" gives 1.
            code = (ushort)((int) value[4 * i] - '\u0061' + ((int) value[4 * i + 1] - '\u0061' << 4) + ((int)value[4 * i + 2] - '\u0061' << 8) + ((int) value[4 * i + 3] - '\u0061' << 12));
            code -= mask;
            chars[i] = (char)code;
            mask += 1789;
        }
        return new string(chars);
    }
}
}
