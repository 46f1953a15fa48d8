/*
 * Two image resource readers that fix a frame size in their constructors and map a caller's index
 * before passing it, with a second argument, to the base GetImage overload.
 */
using System.Drawing;
using SyneRix.Extensions;

namespace SyneRix.ResourcesFile
{
    internal class USelectResourcesFile : ImageResourcesFile
    {
        public USelectResourcesFile(string fileName) : base(fileName)
        {
            ImageWidth = 344;
            ImageHeight = 84;
        }

        public Image GetImage(int index)
        {
            // Only indices 9 and 10 yield an image; any other index returns null.
            if (index == 9 || index == 10)
            {
                return GetImage(index, 10);
            }

            return null;
        }
    }

    internal class FaceResourcesFile : ImageResourcesFile
    {
        public FaceResourcesFile(string fileName) : base(fileName)
        {
            ImageWidth = 120;
            ImageHeight = 120;
        }

        public Image GetImage(int index)
        {
            // Index 0 passes through unchanged and any positive index is shifted by seven, so 1
            // becomes 8.
            if (index > 0)
            {
                index += 7;
            }

            return GetImage(index, 0);
        }
    }
}
