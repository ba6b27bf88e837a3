/*
 * Compares the first bytes of a stream with the gif, jpg, png and bmp headers listed in the
 * summary, and leaves the stream at position 0 afterwards.
 */
using System.IO;

namespace SB_Common
{
    /// <summary>
    /// 图片操作
    /// </summary>
    public static class ImageOper
    {
        /// <summary>
        /// 按文件头判断是否为图片（gif、jpg、png、bmp）
        /// </summary>
        public static bool IsImage(Stream stream)
        {
            byte[] head = new byte[8];
            // Setting Position needs a seekable stream. Rewinding afterwards lets the caller read
            // the whole content again. If fewer than 4 bytes are read, the result is false.
            stream.Position = 0;
            int length = stream.Read(head, 0, head.Length);
            stream.Position = 0;
            if (length < 4)
            {
                return false;
            }
            return (head[0] == 'G' && head[1] == 'I' && head[2] == 'F' && head[3] == '8')
                || (head[0] == 0xFF && head[1] == 0xD8 && head[2] == 0xFF)
                || (head[0] == 0x89 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
                || (head[0] == 'B' && head[1] == 'M');
        }
    }
}
