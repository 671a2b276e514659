/*
 * Wraps a Transform and forwards its members to it, so subclasses can override the virtual members
 * to add behaviour around calibration calls while the wrapped object does the work. The
 * constructor stores the wrapped transform and the SrcPoints it reports at that moment in
 * originalSrc; later changes through SrcPoints or setTransform do not update that field. Update
 * passes notifications on only when the wrapped transform also listens for them.
 */
using VisualTouch.Tracking;

namespace Utils.Calibration
{
    public abstract class AbstractTransformDecorator
    {
        protected Transform InnerTransform;
        protected double[] originalSrc;
        public AbstractTransformDecorator(Transform transform)
        {
            this.InnerTransform = transform;
            this.originalSrc = InnerTransform.SrcPoints;
        }
        public virtual double[] TransformBlob(Blob blob)
        {
            // The center returned by getCenter is written back through setCenterX and setCenterY
            // before delegating, so the inner transform sees a blob whose center fields hold those
            // values.
            short[] blobcenter = blob.getCenter();
            blob.setCenterX(blobcenter[0]);
            blob.setCenterY(blobcenter[1]);
            return InnerTransform.TransformBlob(blob);
        }

        public virtual void setTransform(double[] src)
        {
            InnerTransform.setTransform(src);
        }
        public virtual void setTransform(double[] src, double[] dest)
        {
            InnerTransform.setTransform(src, dest);
        }
        public virtual void setTransform(double[] src, int offsetX, int offsetY)
        {
            InnerTransform.setTransform(src, offsetX, offsetY);
        }

        public virtual void Dispose()
        {
            InnerTransform.Dispose();
        }
        public virtual short VideoWidth
        {
            get { return InnerTransform.VideoWidth; }
            set { InnerTransform.VideoWidth = value; }
        }

        public virtual short VideoHeight
        {
            get { return InnerTransform.VideoHeight; }
            set { InnerTransform.VideoHeight = value; }
        }
        public virtual bool IsAvailable()
        {
            return InnerTransform.IsAvailable();
        }
        public virtual void Update(Notifier args)
        {
            // A wrapped transform that does not implement INotificationListener gets no
            // notification, and the call returns without effect.
            if (InnerTransform is INotificationListener)
            {
                (InnerTransform as INotificationListener).Update(args);
            }
        }

        public virtual double[] SrcPoints
        {
            get { return InnerTransform.SrcPoints; }
            set { InnerTransform.SrcPoints = value; }
        }

        /// <summary>
        /// Unlike most members, this method and the blob-size properties are not virtual, so
        /// subclasses cannot intercept them.
        /// </summary>
        public double[] SrcPointsWithOffset(float factor)
        {
            return InnerTransform.CreateSrcPointsWithOffset(factor);
        }


        public int MinBlobSize
        {
            get { return InnerTransform.MinBlobSize; }
            set { InnerTransform.MinBlobSize = value; }
        }
        public int MaxBlobSize
        {
            get { return InnerTransform.MaxBlobSize; }
            set { InnerTransform.MaxBlobSize = value; }
        }
    }
}
