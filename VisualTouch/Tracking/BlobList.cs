/*
 * An ordered list of blobs with lookup by session id and frame-to-frame tracking. merge pairs each
 * blob of a new frame with the nearest blob in this list by floating-point centre, and each old
 * blob gets at most one partner. Matched new blobs inherit session id and history through
 * Blob.merge, while unmatched ones get fresh session ids. The new frame's list then becomes the
 * contents of this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace VisualTouch.Tracking
{
    public class BlobList : IEnumerable<Blob>
    {

        public BlobList(int totalBlobs)
        {
            this.blobList = new List<Blob>(totalBlobs);
        }
        private List<Blob> blobList;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return blobList.GetEnumerator();
        }

        public void add(Blob blob)
        {
            blobList.Add(blob);
        }

        // add blob at specific index
        public void add(int index, Blob blob)
        {
            blobList.Insert(index, blob);
        }

        public Blob get(int index)
        {
            
            // An index at or past the end yields null, while a negative index throws from the List
            // indexer.
            if (blobList.Count > index)
            {
                return blobList[index];
            }

            return null;
        }

        public void clear()
        {
            blobList.Clear();
        }

        public void remove(int index)
        {
            blobList.RemoveAt(index);
        }

        public int size()
        {
            return blobList.Count;
        }

        public int Count
        {
          get { return(blobList.Count); }
        }
        
        /*
         * get all centers of the blobs as an int[] of x,y pairs
         */
        public int[] getPoints()
        {
            int[] points = new int[blobList.Count * 2];
            int inc = 0;
            // Integer centres are flattened into x,y pairs, so centres (3,4) and (7,8) give
            // [3,4,7,8].
            for (int i = 0; i < blobList.Count * 2; i += 2)
            {  
                points[i] = blobList[inc].getCenterX();
                points[i + 1] = blobList[inc].getCenterY();
                inc++;
            }

          
            return points;
        }

        public List<Blob> getBlobs()
        {
            // Returns the inner list itself, so changes to it change this BlobList.
            return blobList;
        }

        // this function is used on video streaming analysis to track blob in a session
        // by assigning a session ID to the new coming blob, the sessionID are transferred 
        // from the old blob 
        public void merge(BlobList bc, byte maxHistory)
        {
           
            // One row per new blob: column 0 holds the matched old index or -1, and column 1 the
            // rounded distance.
            int[,] smap = new int[bc.size(), 2];
            

            for (int i = 0; i < bc.size(); i++)
            {
                smap[i, 0] = -1;
                smap[i, 1] = -1;

            }

            // trying map between old blobs and new coming blobs
            if ((blobList.Count > 0) && (bc.size() > 0))
            {
                for (int i = 0; i < bc.size(); i++)
                {
                    int min_index = 0;
                    double min_dist = blobList[0].getDistance(bc.get(i));

                    for (int j = 1; j < blobList.Count; j++)
                    {

                        double dist = blobList[j].getDistance(bc.get(i));
                        if (dist < min_dist)
                        {
                            min_dist = dist;
                            min_index = j;
                        }
                    }

                    // dont allow to merge blob farer from 30 pixel
                    if (min_dist > 30)
                    {
                        min_index = -1;
                    }


                    // avoid multi mapping
                    bool conflicted = false;
                    // When an earlier new blob already holds the same old blob, the one with the
                    // strictly smaller rounded distance keeps it and the other becomes unmatched;
                    // ties keep the earlier one. For example, A at 12 px then B at 5 px to old
                    // blob 2 leaves B matched. A displaced blob is not tried against another old
                    // blob.
                    for (int j = 0; j < i; j++)
                    {
                        if (smap[j, 0] == min_index)
                        {
                            conflicted = true;
                            if (Math.Round(min_dist) < smap[j, 1])
                            {
                                smap[j, 0] = -1;
                                smap[j, 1] = -1;
                                smap[i, 0] = min_index;
                                smap[i, 1] = (int)Math.Round(min_dist);
                            }
                        
                        }    
                    }

                    //build map
                    if (!conflicted)
                    {
                        smap[i, 0] = min_index;
                        smap[i, 1] = (int)Math.Round(min_dist);
                    }
                }


                for (int i = 0; i < bc.size(); i++)
                {
                    if (smap[i, 0] != -1)
                    {
                        // Merging moves the old blob's history into the new blob and clears it on
                        // the old one.
                        bc.get(i).merge(blobList[smap[i, 0]], maxHistory);
                    }
                    else
                    {
                        bc.get(i).setSessionID();
                    }
                }

               // This list now shares bc's inner list, so later changes made through either object
               // affect both.
               blobList = bc.getBlobs();
            }

            else
            {
                // With no old blobs or no new ones, every new blob just gets a session id if it
                // has none.
                for (int i = 0; i < bc.size(); i++)
                    bc.get(i).setSessionID();
                
                blobList = bc.getBlobs();
            }
        }

        public void Remove(Blob blob)
        {
            // Only the first blob with a matching session id is removed. Breaking right after
            // Remove keeps the enumerator from continuing over the modified list.
            foreach (Blob b in blobList)
            {
                if (b.getSessionID() == blob.getSessionID())
                {
                    blobList.Remove(b);
                    break;
                }
            }
            
        }

        public bool Contains(Blob searchblob)
        {
            foreach (Blob b in blobList)
            {   
                if (b.getSessionID() == searchblob.getSessionID())
                {
                    return true;
                }
            }

            return false;  
        }

        public int IndexOf(Blob searchblob)
        {
            for (int i = 0; i < blobList.Count; i++)
            {
                if (blobList[i].getSessionID() == searchblob.getSessionID())
                {
                    return i;
                }
            }
            
            return -1; //Not Found
        }

        public BlobList Copy()
        {
            // Each blob is copied through Blob.Copy, which shares its history lists with the
            // original.
            BlobList result = new BlobList(blobList.Capacity);
            
            foreach (Blob b in blobList)
            {
                result.add(b.Copy());
            }

            return result;
        }

        #region IEnumerable<Blob> Members

        public IEnumerator<Blob> GetEnumerator()
        {
            return blobList.GetEnumerator();
        }

        #endregion
    }
}
