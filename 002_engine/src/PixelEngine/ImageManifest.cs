/*
 * Plain data: a manifest starts with an empty list of image records, and each record holds a name,
 * a full width and height, and a used width and height.
 */
using System.Collections.Generic;

namespace PixelEngine
{
    public class ImageManifestEntry
    {
        public string ImageName { get; set; }
        public int ImageWidth { set; get; }
        public int ImageHeight { set; get; }
        public int UsedWidth { set; get; }
        public int UsedHeight { set; get; }
    }

    public class ImageManifest
    {
        public List<ImageManifestEntry> Entries { get; set; }
        public ImageManifest()
        {
            Entries = new List<ImageManifestEntry>();
        }
    }
}
