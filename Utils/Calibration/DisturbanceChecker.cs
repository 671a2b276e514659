/*
 * Watches the blob list the tracking engine last reported and, while a loading bar shows progress,
 * treats blobs found there as ambient-light disturbance. Persisting blobs raise the infrared
 * sensitivity step by step from Low through Middle to High; if they still remain, the user chooses
 * to abort, retry or ignore. The constructor subscribes engine_NewBlobs, which only replaces
 * Blobs. run removes that subscription when it returns a result, except on Retry, where the
 * recursive run does it.
 */
using System;
using VisualTouch.Tracking;
using System.Windows.Forms;
using System.Drawing;
using VisualTouch.Video;
using CNX.VideoDev;

namespace Utils.Calibration
{
    public class DisturbanceChecker
    {
        BlobList Blobs;
        AbstractTrackingEngine Engine;
        string ErrorText;
        int CheckDelay;
        VideoDevice CurrentDevice;
        bool ChangeSettings;

        InfraredSensitivity.Level InitialLevel;

        public DisturbanceChecker(AbstractTrackingEngine engine, VideoDevice dev, bool changesettings, InfraredSensitivity.Level initial)
            : this(engine, LangSource.Get("AmbientLightDisDet"), dev, changesettings, initial) { }
        public DisturbanceChecker(AbstractTrackingEngine engine, string errorText, VideoDevice dev, bool changesettings, InfraredSensitivity.Level initial)
            : this(engine, 20, errorText, dev, changesettings, initial) { }
        /// <summary>
        /// When false, the dialog offers Retry and Cancel instead of Abort, Retry and Ignore, so
        /// run cannot end through Ignore.
        /// </summary>
        public bool IgnoreEnabled=true ;
        public DisturbanceChecker(AbstractTrackingEngine engine, int checkDelay, string errorText, VideoDevice dev, bool changeSettings, InfraredSensitivity.Level initial)
        {
            InitialLevel = initial;
            ChangeSettings = changeSettings;
            Engine = engine;
            CheckDelay = checkDelay;
            ErrorText = errorText;
            engine.NewBlobs += new TrackingHandler(engine_NewBlobs);
            CurrentDevice = dev;
        }

        public bool Ignored
        {
            get;
            set;
        }

        private void engine_NewBlobs(object sender, VisualTouch.Tracking.TrackingEventArgs args)
        {
            Blobs = args.Blobs;

        }

        public bool run()
        {
            // Starting at High skips the sensitivity steps and leads straight to the dialog once
            // disturbances persist past check 80.
            InfraredSensitivity.Level level = InfraredSensitivity.Level.High;
            return run(ref level);
        }

        public bool run(ref InfraredSensitivity.Level newSens)
        {
            return run(ref newSens, null);
        }

        public bool run(ref InfraredSensitivity.Level newSens, Transform trans)
        {
            LoadingBar lb = new LoadingBar();
            lb.Show();
            // Waits up to 50 × 100 ms for the first blob list. If none arrives, reading
            // Blobs.Count below throws and the catch returns false.
            for (int wait = 0; (Blobs == null || lb == null) && wait < 50; wait++)
            {
                System.Threading.Thread.Sleep(100);
            }

            try
            {
                for (int i = 0; i < 100; i++)
                {
                    int disturbingBlobs = Blobs.Count;
                    // With a transform, only blobs that map inside the primary screen's bounds
                    // count; each blob mapped outside is subtracted.
                    if (trans != null)
                    {
                        for (int j = 0; j < Blobs.Count; j++)
                        {
                            Blob blob = Blobs.get(j);

                            PointF p = trans.TransformPoint(new PointF((float)blob.FCenterX, (float)blob.FCenterY));
                            if (!(p.X < 0 || p.X > Screen.PrimaryScreen.Bounds.Width || p.Y < 0 || p.Y > Screen.PrimaryScreen.Bounds.Height))
                            {
                                continue;
                            }
                            disturbingBlobs--;
                        }
                    }

                    // Checks 0 to 10 never escalate. After that, Low moves to Middle at once,
                    // Middle moves to High only after check 50, and any other level (High or
                    // Custom) opens the dialog only after check 80.
                    if (i > 10 && disturbingBlobs > 0)
                    {

                        if (newSens == InfraredSensitivity.Level.Low)
                        {
                            if (ChangeSettings)
                            {
                                // Device settings change only when ChangeSettings is set, but
                                // newSens always follows, so the caller learns the level reached.
                                SetSettings(InfraredSensitivity.Level.Middle);
                            }
                            newSens = InfraredSensitivity.Level.Middle;
                            System.Threading.Thread.Sleep(300);

                        }
                        else if (i > 50 && disturbingBlobs > 0)
                        {
                            if (newSens == InfraredSensitivity.Level.Middle)
                            {
                                if (ChangeSettings)
                                {
                                    SetSettings(InfraredSensitivity.Level.High);
                                }
                                newSens = InfraredSensitivity.Level.High;

                            }
                            else if (i > 80)
                            {
                                lb.Dispose();
                                MessageBoxButtons buttons = MessageBoxButtons.AbortRetryIgnore;
                                if (!IgnoreEnabled)
                                {
                                    buttons = MessageBoxButtons.RetryCancel;
                                }
                                DialogResult dr = MessageBox.Show(ErrorText, LangSource.Get("LightDisturbance"), buttons, MessageBoxIcon.Warning);
                                if (dr == DialogResult.Abort || dr == DialogResult.Cancel)
                                {
                                    // The initial level is restored on abort or retry even when
                                    // ChangeSettings is false.
                                    SetSettings(InitialLevel);
                                    newSens = InitialLevel;
                                    Engine.NewBlobs -= new TrackingHandler(engine_NewBlobs);
                                    return false;
                                }
                                else if (dr == DialogResult.Retry)
                                {
                                    SetSettings(InitialLevel);
                                    newSens = InitialLevel;
                                    // This loading bar is already disposed; the recursive call
                                    // shows a new one, and its result becomes this call's result.
                                    return run(ref newSens, trans);
                                }
                                else if (dr == DialogResult.Ignore)
                                {
                                    Ignored = true;
                                    Engine.NewBlobs -= new TrackingHandler(engine_NewBlobs);
                                    return true;
                                }
                            }
                        }
                    }
                    lb.Progress = i;
                    // With the default CheckDelay of 20 ms, the 100 checks take about two seconds,
                    // plus a 300 ms pause after a Low-to-Middle step.
                    System.Threading.Thread.Sleep(CheckDelay);
                }
                lb.Progress = 100;
                lb.Invalidate();
                // Refresh paints the full bar before it is closed.
                lb.Refresh();
                Engine.NewBlobs -= new TrackingHandler(engine_NewBlobs);
                lb.Close();
                return true;
            }
            catch (Exception)
            {
                lb.Dispose();
                Engine.NewBlobs -= new TrackingHandler(engine_NewBlobs);
                return false;
            }

        }

        private void SetSettings(InfraredSensitivity.Level lev)
        {

            if (lev != InfraredSensitivity.Level.Custom)
            {
                int[] current = InfraredSensitivity.GetValues(lev);
                // Element 7 of the level's values, divided by 100, becomes the engine threshold,
                // so 35 yields 0.35; the whole array then goes to the device. Custom leaves both
                // untouched.
                Engine.Threshold = current[7] / 100.0f;
                InfraredSensitivity.SetValues(CurrentDevice, current);
            }
        }
    }
}
