#if !DESKTOP
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endif

namespace PixelEngine
{
    public class PixImageGen
    {
        public static PixImage CreateSinglePixelImage(PixColor color)
        {
            PixColor[] data = new PixColor[1];

            SetTexturePixel(ref data, 1 /* unused */, 0, 0, color);

            return PixImage.FromColorData(data, 1, 1);
        }

        public static PixImage CreateRectangleImage(int width, int height, PixColor outlineColor, PixColor fillColor)
        {
            PixColor[] data = new PixColor[width * height];

            for (int x = 0; x < width; ++x)
            {
                for (int y = 0; y < height; ++y)
                {
                    if (x == 0 || x == width - 1 || y == 0 || y == height - 1)
                    {
                        SetTexturePixel(ref data, width, x, y, outlineColor);
                    }
                    else
                    {
                        SetTexturePixel(ref data, width, x, y, fillColor);
                    }
                }
            }

            return PixImage.FromColorData(data, width, height);
        }

        public static PixImage CreateGridImage(int gridSize, int gridWidth, int gridHeight, PixColor color1, PixColor color2)
        {
            int texWidth = gridWidth * gridSize;
            int texHeight = gridHeight * gridSize;

            PixColor[] data = new PixColor[texWidth * texHeight];

            for (int x = 0; x < gridWidth; ++x)
            {
                for (int y = 0; y < gridHeight; ++y)
                {
                    bool colorBool = ((x + y) % 2 == 0);

                    for (int i = 0; i < gridSize; ++i)
                    {
                        for (int j = 0; j < gridSize; ++j)
                        {
                            if (colorBool) SetTexturePixel(ref data, texWidth, x * gridSize + i, y * gridSize + j, color1);
                            else SetTexturePixel(ref data, texWidth, x * gridSize + i, y * gridSize + j, color2);
                        }
                    }
                }
            }

            return PixImage.FromColorData(data, texWidth, texHeight);
        }

        public static PixImage GetPixelatedImage(PixImage sourceImage, int decimationFactor)
        {
            PixColor[] sourceData = sourceImage.GetData();
            int width = sourceImage.Width / decimationFactor;
            int height = sourceImage.Height / decimationFactor;

            PixColor[] data = new PixColor[width * height];

            for (int x = 0; x < width; ++x)
            {
                for (int y = 0; y < height; ++y)
                {
                    SetTexturePixel(ref data, width, x, y, GetTexturePixel(ref sourceData, sourceImage.Width, x * decimationFactor, y * decimationFactor));
                }
            }

            return PixImage.FromColorData(data, width, height);
        }

        public static void SetTexturePixel(ref PixColor[] data, int width, int x, int y, PixColor color)
        {
            data[x + y * width] = color;
        }
        public static PixColor GetTexturePixel(ref PixColor[] data, int width, int x, int y)
        {
            return data[x + y * width];
        }
    }
}
