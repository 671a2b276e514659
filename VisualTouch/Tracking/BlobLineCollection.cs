/*
 * Collects pixel runs and groups them into blobs. getBlobList starts a chain at the first
 * remaining run and repeatedly follows the first later run attached to the current one. Along the
 * way it accumulates the pixel count, the widest run and a length-weighted centre, and when no
 * attached run is found the chain becomes a Blob. Each visited run is removed, so the call
 * consumes the list. Blobs within the aspect-ratio limit go to the returned list when their pixel
 * count lies in MinBlobSize–MaxBlobSize, and to filteredBlobs otherwise.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using VisualLibrary.Tracking;

namespace VisualTouch.Tracking
{
    public class BlobLineCollection
    {
        /// <summary>
        /// These fields hold the running state of one chain inside getBlobList and are reset when
        /// it starts, so they carry nothing between calls.
        /// </summary>
        private short inc;
        private System.Collections.Generic.List<BlobLine> lineList = new System.Collections.Generic.List<BlobLine>();
 
        private short maxLineWidth;
        private short startY;
        private short endY;
        private short size;
        private short attachedIndex;
        private short i;
        private int bx;
        private int by;
       
        private int MinBlobSize;
        private int MaxBlobSize;
        private int TotalBlobs;
        private float MaxBlobSizeRatio;

        public BlobLineCollection(int minBlobSize, int maxBlobSize, float maxblobsizeratio, int totalBlobs)
        {
            MinBlobSize = minBlobSize;
            MaxBlobSize = maxBlobSize;
            TotalBlobs = totalBlobs;
            MaxBlobSizeRatio = maxblobsizeratio;
        }

        public void add(BlobLine b)
        {
            lineList.Add(b);
        }

        public BlobLine get(int index)
        {
            if (this.lineList.Count > index)
            {
                return lineList[index];
            }

            return null;
        }

        public void clear()
        {
            lineList.Clear();
        }

        public int getSize()
        {
            return lineList.Count;
        }

      

        public BlobList getBlobList(out BlobList filteredBlobs)
        {
            BlobList blobList = new BlobList(TotalBlobs);
            filteredBlobs = new BlobList(TotalBlobs);

            // With fewer than two runs nothing is grouped, both lists come back empty, and the
            // runs stay in the list.
            if (lineList.Count > 1)
            {
                bx = by = 0;
                inc = 0;
                maxLineWidth = 0;
                startY = -1;
                endY = -1;
                size = 0;
        
                attachedIndex = -1;

                // reading through the linelist
                for (i = 0; (i < lineList.Count) && (blobList.size() < TotalBlobs); )
                {
                    if (startY == -1)
                    {
                        startY = lineList[i].getY();
                    }

                    // Inclusive pixel count of the run; min 10 and max 20 give 11.
                    short localSize = (short)(lineList[i].getMax() + 1 - lineList[i].getMin());
                    attachedIndex = -1;

                    if (localSize > 0)
                    {
                        if (localSize > maxLineWidth)
                        {
                            maxLineWidth = localSize;
                        }
                        size += localSize;
                        // Weighting each run's centre by its length makes bx / size the
                        // pixel-weighted mean: runs centred at 15 (11 px) and 20 (5 px) give 265 /
                        // 16 ≈ 16.6. size is a short, so very large chains wrap around.
                        bx += lineList[i].getCenter() * localSize;
                        by += lineList[i].getY() * localSize;
                        inc++;

                        // Only runs after i are searched, and the first attached one continues the
                        // chain.
                        for (short j = (short)(i + 1); j < lineList.Count; j++)
                        {
                            if (lineList[i].isAttached(lineList[j]))
                            {
                                attachedIndex = j;
                                break;
                            }
                        }
                    }

                    if (attachedIndex == -1)
                    {

                        endY = lineList[i].getY();
                        // Height is the last run's row minus the first run's row, so a chain whose
                        // first and last runs share a row has height 0 and yields no blob.
                        if (endY - startY > 0)
                        {
                            short width = maxLineWidth;
                            short height = (short)(endY - startY);
                            float sizeRatio = 0;
                            // The ratio is always at least 1, so width 30 and height 10 give 3.
                            // Chains above MaxBlobSizeRatio are discarded, not filtered.
                            if (width > height)
                            {
                                sizeRatio = (float)width / height;
                            }
                            else
                            {
                                sizeRatio = (float)height / width;
                            }

                            if (sizeRatio <= MaxBlobSizeRatio)
                            {
                                double cx = (double)bx / size;
                                double cy = (double)by / size;

                                // The box's left edge is the weighted centre minus half the widest
                                // run, and its top is the first run's row.
                                Blob b = new Blob(width, height, (short)(cx - (maxLineWidth / 2)), startY, size);
                                b.FCenterX = cx;
                                b.FCenterY = cy;

                                if ((size >= MinBlobSize) && (size <= MaxBlobSize))
                                {
                                    blobList.add(b);
                                }
                                else
                                {
                                    filteredBlobs.add(b);
   
                                }

                            }

                        }

                        bx = by = 0;
                        inc = 0;
                        startY = -1;
                        endY = -1;
                        maxLineWidth = 0;
                        size = 0;
                    }

                    // After the removal every later index shifts down by one, so attachedIndex - 1
                    // points at the attached run. A finished chain restarts at index 0, the first
                    // run still unprocessed.
                    lineList.RemoveAt(i);
                    if (attachedIndex != -1)
                    {
                        i = (short)(attachedIndex - 1);

                    }

                    else
                    {
                        i = 0; // restart from beginning
                    }

                }

                if (inc > 0)
                {
                    endY = lineList[lineList.Count - 1].getY();

                    short width = maxLineWidth;
                    short height = (short)(endY - startY);

                    float sizeRatio = 0;
                    if (width > height)
                    {
                        sizeRatio = (float)width / height;
                    }
                    else
                    {
                        sizeRatio = (float)height / width;
                    }

                    if (sizeRatio <= MaxBlobSizeRatio)
                    {
                        if ((size >= MinBlobSize) && (size <= MaxBlobSize))
                        {
                            if (endY - startY > 0)
                            {
                                float cxf = (float)bx / size;
                                float cyf = (float)by / size;

                                Blob bf = new Blob(width, height, (short)(cxf - (maxLineWidth / 2)), startY, size);
                                bf.FCenterX = cxf;
                                bf.FCenterY = cyf;

                                blobList.add(bf);
                            }

                        }
                        else if (endY - startY > 0)
                        {
                            Blob bfiltered = new Blob(width, height, (short)((bx / inc) - (maxLineWidth / 2)), startY, size);
                            filteredBlobs.add(bfiltered);


                        }

                    }
                }

            }
            return blobList;
        }

    }
}
