/*
 * Reads from a photo's EXIF Orientation tag how it must be turned to stand upright, for IxvaTix to
 * rotate its preview. The file is closed again before the result is returned.
 */
using System;
using System.Drawing;
using System.Linq;

namespace IxvaTix
{
    public class 画像の編集
    {
        // EXIF Orientation
        private const int 向きのタグ = 0x0112;

        /// <summary>
        /// Orientation 1 to 8 maps to the turn (and mirror) that undoes it; no tag gives
        /// RotateNoneFlipNone.
        /// </summary>
        public RotateFlipType 回転の角度の取得(string path)
        {
            using (Image image = Image.FromFile(path))
            {
                if (!image.PropertyIdList.Contains(向きのタグ)) return RotateFlipType.RotateNoneFlipNone;
                switch (BitConverter.ToUInt16(image.GetPropertyItem(向きのタグ).Value, 0))
                {
                    case 2: return RotateFlipType.RotateNoneFlipX;
                    case 3: return RotateFlipType.Rotate180FlipNone;
                    case 4: return RotateFlipType.Rotate180FlipX;
                    case 5: return RotateFlipType.Rotate90FlipX;
                    case 6: return RotateFlipType.Rotate90FlipNone;
                    case 7: return RotateFlipType.Rotate270FlipX;
                    case 8: return RotateFlipType.Rotate270FlipNone;
                    default: return RotateFlipType.RotateNoneFlipNone;
                }
            }
        }
    }
}
