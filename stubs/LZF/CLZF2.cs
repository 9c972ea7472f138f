// Stand-in for CLZF2 (the C# port of LibLZF from the Unity forum): LZF decompression. An LZF stream is a run of
// chunks: a control byte below 32 is followed by that many plus one literal bytes; otherwise its top three bits are
// the length of a back reference (7 = one more length byte follows) and the low five bits with the next byte its
// distance back in the output.
using System.Collections.Generic;

public static class CLZF2
{
	public static byte[] Decompress(byte[] inputBytes)
	{
		var output = new List<byte>(inputBytes.Length * 2);
		int ip = 0;
		while (ip < inputBytes.Length)
		{
			int ctrl = inputBytes[ip++];
			if (ctrl < 32)
			{
				for (int i = 0; i <= ctrl; i++)
					output.Add(inputBytes[ip++]);
				continue;
			}
			int len = ctrl >> 5;
			if (len == 7)
				len += inputBytes[ip++];
			int reference = output.Count - ((ctrl & 0x1f) << 8) - 1 - inputBytes[ip++];
			for (int i = 0; i < len + 2; i++)
				output.Add(output[reference + i]);
		}
		return output.ToArray();
	}
}
