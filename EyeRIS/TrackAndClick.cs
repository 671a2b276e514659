/*
 * Turns tracking-engine blobs into mouse actions. After Start subscribes to NewBlobs, each event
 * maps the first blob to screen coordinates through the calibration transform. A point with
 * positive X and Y moves the cursor, and on the first frame of a touch it presses the primary
 * button or starts a double click. An event with no blobs ends the touch and releases the button
 * or performs a pending right click. IsTip, OneLeft, and the time and position of the last touch
 * carry state between events, and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using VisualTouch.Tracking;
using Utils;
using Utils.Calibration;
using System.Drawing;
using VisualTouch.Video;
using EyeRIS.MouseRightClickStrategies;
using Utils.Mouse.MouseButtonStates;
using EyeRIS.Settings.SaveFile;
using Utils.Settings;

namespace EyeRIS
{
    /// <summary>
    ///     Emulate mouse behavior using several parameters
    /// </summary>
    public class TrackAndClick : IDisposable
    {
        private Transform trans;
        /// <summary>
        /// True while a touch is in progress; it separates the first frame of a touch from later
        /// frames.
        /// </summary>
        private bool IsTip;

        private Point oldPos;

        private MouseRightClickStrategies.IRightClickStrategy RightClickStrategy;
        private VisualTouch.Tracking.AbstractTrackingEngine engine;
        private MainSettings Settings;
        private List<Point> PosBuffer = new List<Point>(5);
        private bool OneLeft;
        private double Time;
        private int ScreenWidth, ScreenHeight;

        private MouseButtonStatesHelper _StatesHelper = new MouseButtonStatesHelper(new LeftPrimaryMouseButton());

        public TrackAndClick(VisualTouch.Tracking.AbstractTrackingEngine engine,
            Utils.Calibration.Transform trans, MainSettings settings, MouseRightClickStrategies.IRightClickStrategy rightClickStrat)
        {            
            Time = Milliseconds.Current;
            this.Settings = settings;            
            this.engine = engine;
            this.trans = trans;
            this.RightClickStrategy = rightClickStrat;

            ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }

        public MouseButtonStatesHelper StatesHelper
        {
            get { return _StatesHelper; }
            set { _StatesHelper = value; }
        }

        /// <summary>
        /// Start track and click process
        /// it's in pause when camera is off
        /// </summary>
        public void Start()
        {
            engine.NewBlobs += this.engine_NewBlobs;
        }

        /// <summary>
        /// Emulate mouse depending tracking engine new blobs
        /// </summary>
        void engine_NewBlobs(object sender, VisualTouch.Tracking.TrackingEventArgs args)
        {
            if (args.Blobs.size() > 0)
            {             
                // Screen X and Y come from indexes 0 and 1 of the transformed blob and are
                // truncated toward zero.
                int x = (int)trans.TransformBlob(args.Blobs.get(0))[0];
                int y = (int)trans.TransformBlob(args.Blobs.get(0))[1];
                Point pos = new Point(x, y);             
                // Points at or beyond the top or left edge are dropped without a release, so an
                // ongoing touch stays pressed.
                if (pos.X > 0 && pos.Y > 0)
                {
                    EmulateMouse(pos);
                }
            }
            else
            {
                ReleaseMouse();
            }

        }

        public void ReleaseMouse()
        {
            PosBuffer.Clear();
            if (IsTip)
            {
                // When the strategy has flagged a right click, the primary button is not released
                // here; a secondary click is issued and the flag is cleared instead.
                if (!RightClickStrategy.IsRightClick)
                {
                    StatesHelper.State.ReleasePrimary();
                }
                else
                {
                    StatesHelper.State.InitiateSecondaryClick();
                    RightClickStrategy.IsRightClick = false;
                }

                IsTip = false;
                RightClickStrategy.Tip(false, default(Point));
            }
        }

        /// <summary>
        /// Actions involved in moving real mouse
        /// </summary>
        /// <param name="pos">where should the mouse be placed after emulation</param>
        public void EmulateMouse(Point pos)
        {
            RightClickStrategy.Refresh(pos);
            StatesHelper.State.MoveCursor(pos);

            if (!IsTip)
            {
                if (!RightClickStrategy.IsRightClick)
                {
                    RightClickStrategy.Tip(true, pos);

                    // A double click needs an earlier single press (OneLeft), a start within
                    // DoubleClickDelay of the previous touch start, and a move under
                    // DoubleClickTolerance on both axes. With the defaults 1000 and 10, a touch
                    // 400 ms later and 6 px away double-clicks, while one 12 px away presses
                    // again.
                    if (Milliseconds.Current - Time <= Settings.DoubleClickDelay &&
                    Math.Abs(oldPos.X - pos.X) < Settings.DoubleClickTolerance &&
                        Math.Abs(oldPos.Y - pos.Y) < Settings.DoubleClickTolerance &&
                        OneLeft)
                    {
                        StatesHelper.State.InitiateDoubleClick();
                        OneLeft = false;
                    }
                    else
                    {
                        StatesHelper.State.PressPrimary();
                        OneLeft = true;
                    }
                }

                // This runs even when the strategy reports a right click, so the double-click
                // window always counts from the last touch start.
                Time = Milliseconds.Current;
            }

            IsTip = true;
            // oldPos is updated on every frame, so the tolerance is measured from where the
            // previous touch ended, not where it began.
            oldPos = pos;
        }

        public void Dispose()
        {
            engine.NewBlobs -= this.engine_NewBlobs;
        }
    }
}
