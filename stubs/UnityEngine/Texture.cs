// Stand-in for Unity's Texture and Texture2D: an image's size (LoadImage reads it from a PNG; no pixels are kept).
namespace UnityEngine
{
    public class Texture : Object
    {
        private int textureWidth;
        private int textureHeight;

        public virtual int width
        {
            get { return textureWidth; }
            protected set { textureWidth = value; }
        }

        public virtual int height
        {
            get { return textureHeight; }
            protected set { textureHeight = value; }
        }
    }

    public class Texture2D : Texture
    {
        private static readonly byte[] pngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Takes the size from a PNG's IHDR chunk; false (and the size unchanged) for anything else.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < pngSignature.Length; i++)
            {
                if (data[i] != pngSignature[i]) return false;
            }
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
            int w = BigEndian(data, 16), h = BigEndian(data, 20);
            if (w <= 0 || h <= 0) return false;
            width = w;
            height = h;
            return true;
        }

        private static int BigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
    }
}
